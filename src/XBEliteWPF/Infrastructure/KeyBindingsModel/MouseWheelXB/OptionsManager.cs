using System.Collections.Generic;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MouseWheelXB
{
    /// <summary>
    /// Checks on the legacy shift modifiers a profile may still carry (a button that switched to a
    /// shift layer while held or toggled).
    /// </summary>
    public static class OptionsManager
    {
        /// <summary>
        /// True when the modifier was given a button, so loading the profile turns it into
        /// jump-to-layer activators and changes the profile.
        /// </summary>
        public static bool IsLeftOptionKeyModified(KeyValuePair<ShiftModificatorNum, ShiftModificator> shiftModificator)
        {
            return shiftModificator.Value != null && shiftModificator.Value.IsSet;
        }
    }
}
