/*
 * Supplies a keyboard key group of three system keys, each a SupportedKey built from a
 * KeyScanCodeV2.SCAN_CODE_TABLE entry (indices 222, 223 and 227) and paired with an icon name.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
    class KeyboardSystem : BaseKeyGroup
    {
        public override List<SupportedKey> Keys
        {
            get
            {
                // A new list is built on every read of Keys, so a caller may change the returned
                // list without affecting later reads.
                List<SupportedKey> retList = new List<SupportedKey>()
                { new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[222],"IcoKeyboard"),
                  new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[223],"IcoKeyboard"),
                  new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[227],"IcoKeyScanCodeWake")};
                return retList;
            }
        }
    }
}
