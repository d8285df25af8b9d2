/*
 * Classifies LED color modes: every mode except Rainbow and None counts as color dependant,
 * including any enum value that is not named here.
 */
using reWASDCommon.Enums;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class LEDColorModeExtensions
    {
        public static bool IsColorDependant(this LEDColorMode l)
        {
            return l != LEDColorMode.Rainbow && l != LEDColorMode.None;
        }
    }
}
