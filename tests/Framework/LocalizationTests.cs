/*
 * Checks that a Localizable made before localization starts gets its text once InitLocalization
 * receives the LocalizationManager instance, and that texts are looked up by numeric id.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Localization;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Infrastructure.Enums;
using Xunit;

namespace Tests.Framework
{
    public class LocalizationTests
    {
        [Fact]
        public void TextsComeFromTheLanguageFileByIdAndAMissingIdShowsItself()
        {
            // As the application starts: the language file's provider is handed to the manager.
            var label = new Localizable(11047);
            string changed = null;
            // Keeps the last property name raised, to show the label announces its Value change
            // during initialisation.
            label.PropertyChanged += (s, e) => changed = e.PropertyName;

            TranslationManager.InitLocalization(LocalizationManager.Instance);

            Assert.True(TranslationManager.Instance.IsFullyInitialized);
            Assert.Equal("Value", changed);
            Assert.Equal("Up", label.ToString());
            Assert.Equal("Lean Right", Direction.LeanRight.TryGetLocalizedDescription());
            // An id with no text comes back as # followed by the id.
            Assert.Equal("#11396", DTLocalization.GetString(11396));
        }
    }
}
