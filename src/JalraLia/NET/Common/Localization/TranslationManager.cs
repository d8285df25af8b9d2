/*
 * Holds the text provider of the running application and tells text holders when the texts
 * change: InitLocalization sets the provider, then raises LanguageChanged and calls
 * OnLanguageChanged on every live Localizable (they are held weakly, so a Localizable nobody keeps
 * is not kept alive by being registered here).
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JalraLia.NET.Base.Interfaces;
using JalraLia.NET.Base.Localization;

namespace JalraLia.NET.Common.Localization
{
    public class TranslationManager
    {
        public static TranslationManager Instance { get; } = new TranslationManager();

        private readonly ConditionalWeakTable<ILocalizableEvents, object> _localizables = new ConditionalWeakTable<ILocalizableEvents, object>();

        public event EventHandler LanguageChanged;

        internal ILocalizationProvider Provider { get; private set; }

        /// <summary>
        /// True once a provider is set and has loaded its texts.
        /// </summary>
        public bool IsFullyInitialized => Provider != null && Provider.IsInitialized;

        public static void InitLocalization(ILocalizationProvider provider)
        {
            Instance.Provider = provider;
            Instance.NotifyLanguageChanged();
        }

        internal void Register(ILocalizableEvents localizable)
        {
            _localizables.AddOrUpdate(localizable, null);
        }

        private void NotifyLanguageChanged()
        {
            List<ILocalizableEvents> live = new List<ILocalizableEvents>();
            foreach (KeyValuePair<ILocalizableEvents, object> entry in _localizables)
                live.Add(entry.Key);

            foreach (ILocalizableEvents localizable in live)
                localizable.OnLanguageChanged();

            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
