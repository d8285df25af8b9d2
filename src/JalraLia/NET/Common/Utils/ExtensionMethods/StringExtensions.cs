/*
 * Removes every occurrence of the given characters from a string.
 */
using System.Linq;

namespace JalraLia.NET.Common.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        public static string RemoveCharacters(this string text, params char[] characters)
        {
            return new string(text.Where(c => !characters.Contains(c)).ToArray());
        }
    }
}
