/*
 * Supplies localized strings by numeric id and reports whether it is ready.
 */
namespace JalraLia.NET.Base.Interfaces;

public interface ILocalizationProvider
{
    string GetString(int strId);

    bool IsInitialized { get; }
}
