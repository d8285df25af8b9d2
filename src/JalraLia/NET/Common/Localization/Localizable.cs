/*
 * A text given by its id: Value (and ToString) looks the text up each time, and PropertyChanged
 * reports Value when the language changes, so a label bound to it follows the language.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Localization;

namespace JalraLia.NET.Common.Localization
{
    public class Localizable : ILocalizable, ILocalizableEvents, INotifyPropertyChanged
    {
        private readonly int _stringId;

        public Localizable(int stringId)
        {
            _stringId = stringId;
            TranslationManager.Instance.Register(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Value => DTLocalization.GetString(_stringId);

        public void OnLanguageChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        public override string ToString() => Value;
    }
}
