/*
 * The program's text lookup: GetString(id) gives the text with that numeric id from the provider
 * the application handed to TranslationManager.InitLocalization (LocalizationManager, which reads
 * the language file). An id the provider doesn't have, or any id before the provider is set, gives
 * "#" followed by the id, so a missing text shows which one it is.
 */
namespace JalraLia.NET.Common.Localization
{
    public static class DTLocalization
    {
        public static string GetString(int strId)
        {
            TranslationManager manager = TranslationManager.Instance;
            string text = manager.IsFullyInitialized ? manager.Provider.GetString(strId) : null;
            return text ?? "#" + strId;
        }
    }
}
