/*
 * Supplies the standard mouse-button key group: five SupportedKey entries taken from consecutive
 * SCAN_CODE_TABLE indices 248 to 252, each with its own icon name.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
#nullable enable

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
    class MouseStandardKeys : BaseKeyGroup
    {
        public override List<SupportedKey> Keys
        {
            get
            {
                // The first two entries, indices 248 and 249 with the same icons, are repeated in
                // EngineController_MouseTouchpad.Keys, so a change here may need the same change
                // there.
                List<SupportedKey> retList = new List<SupportedKey>()
                { new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[248],"IcoKeyScanCodeLMB"),
                  new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[249],"IcoKeyScanCodeRMB"),
                  new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[250],"IcoKeyScanCodeMMB"),
                  new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[251],"IcoKeyScanCodeX1Mouse"),
                  new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[252],"IcoKeyScanCodeX2Mouse")};
                return retList;
            }
        }
    }
}
