/*
 * Supplies a fixed set of keys for one key group by overriding Keys from BaseKeyGroup, pairing
 * each chosen entry of KeyScanCodeV2.SCAN_CODE_TABLE with an icon name.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.SupportedControllers.Groups
{
    /// <summary>
    /// Several entries share the icon name "IcoKeyboard" while the rest use icon names of their
    /// own.
    /// </summary>
    class KeyboardConsumer : BaseKeyGroup
    {
        /// <summary>
        /// Being expression-bodied, every read builds a new list, so changes a caller makes to the
        /// returned list never reach later reads, and the order written here is the order callers
        /// get.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>()
        {
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[144],"IcoKeyScanCodePrevious"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[153],"IcoKeyScanCodeNext"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[160],"IcoKeyScanCodeMute"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[161],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[162],"IcoKeyScanCodePlay"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[164],"IcoKeyScanCodeStop"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[174],"IcoKeyScanCodeVolumeDown"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[176],"IcoKeyScanCodeVolumeUp"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[178],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[229],"IcoKeyScanCodeWeb"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[230],"IcoKeyScanCodeFavorites"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[231],"IcoKeyScanCodeRefresh"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[232],"IcoKeyScanCodeWebStop"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[233],"IcoKeyScanCodeForward"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[234],"IcoKeyScanCodeBack"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[235],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[236],"IcoKeyboard"),
new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[237],"IcoKeyboard"),
        };
    }
}
