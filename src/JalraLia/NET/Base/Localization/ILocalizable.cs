/*
 * Makes ToString an explicit interface member for localizable objects.
 */
namespace JalraLia.NET.Base.Localization;

public interface ILocalizable
{
    string ToString();
}
