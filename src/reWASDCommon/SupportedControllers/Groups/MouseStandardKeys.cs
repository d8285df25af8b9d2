/*
 * Lists the five mouse-button keys, each pairing an entry of KeyScanCodeV2.SCAN_CODE_TABLE with an
 * icon name.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.SupportedControllers.Groups
{
    class MouseStandardKeys : BaseKeyGroup
    {
        /// <summary>
        /// Built anew on each read; the order here sets which copy MaxMouse's Union keeps.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>
        {
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[248], "IcoKeyScanCodeLMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[249], "IcoKeyScanCodeRMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[250], "IcoKeyScanCodeMMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[251], "IcoKeyScanCodeX2Mouse"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[252], "IcoKeyScanCodeX1Mouse"),
        };
    }
}
