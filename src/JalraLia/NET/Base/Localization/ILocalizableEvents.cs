/*
 * Callback contract for objects that react when the display language changes.
 */
namespace JalraLia.NET.Base.Localization;

public interface ILocalizableEvents
{
    void OnLanguageChanged();
}
