/*
 * Lists the five standard mouse buttons as SupportedKey entries, each pairing a KeyScanCodeV2
 * table entry with its own string.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    internal class MouseStandardKeys : BaseKeyGroup
    {
        /// <summary>
        /// The order is left, right, middle, then X2 before X1. The List keeps this order for
        /// callers, and a new list is built on each read.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>
        {
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int)KeyScanCodeV2.KeyScanCode.KEY_LMOUSEBUTTON], "IcoKeyScanCodeLMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_RMOUSEBUTTON], "IcoKeyScanCodeRMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_MMOUSEBUTTON], "IcoKeyScanCodeMMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_X2MOUSEBUTTON], "IcoKeyScanCodeX2Mouse"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_X1MOUSEBUTTON], "IcoKeyScanCodeX1Mouse")
        };
    }
}
