/*
 * Supplies three keys for another group, taking table entries 222, 223 and 227, with two of them
 * given the shared "IcoKeyboard" icon.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.SupportedControllers.Groups
{
    class KeyboardSystem : BaseKeyGroup
    {
        public override List<SupportedKey> Keys => new List<SupportedKey>()
        {
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[222],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[223],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[227],"IcoKeyScanCodeWake"),
        };
    }
}
