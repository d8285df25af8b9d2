/*
 * Maps each keyboard repeat setting to a fixed English description string.
 */
using System;
using reWASDCommon.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static class KeyboardRepeatTypeExtensions
    {
        public static String GetDescription(this KeyboardRepeatType krt)
        {
            switch (krt)
            {
                case KeyboardRepeatType.Disabled:
                    return "Do not repeat";

                case KeyboardRepeatType.Fast:
                    return "Fast";

                case KeyboardRepeatType.Native:
                    return "Keyboard native";

                case KeyboardRepeatType.Slow:
                    return "Slow";

                // Any value without its own case gets an empty string, not null and not an
                // exception.
                default:
                    return "";
            }
        }
    }
}
