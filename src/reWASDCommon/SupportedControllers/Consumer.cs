/*
 * Describes a peripheral of type Consumer. Its key list is built from entries taken by index from
 * KeyScanCodeV2.SCAN_CODE_TABLE, each paired with an icon name, followed by the keys of a standard
 * keyboard.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers
{
	class Consumer : SupportedPeripheral
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Consumer;
		public override string Icon => "MiniGamepadPlain";
		public override string IconBT => null;
		/// <summary>
		/// Each read of Keys builds a new list, and every index used here must exist in
		/// SCAN_CODE_TABLE. Several entries share the generic IcoKeyboard icon name. Union keeps
		/// these entries first, then appends the KeyboardStandard keys, dropping any key that
		/// compares equal to an earlier one under SupportedKey's equality.
		/// </summary>
		public override List<SupportedKey> Keys => new List<SupportedKey>
			{
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[144], "IcoKeyScanCodePrevious"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[153], "IcoKeyScanCodeNext"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[160], "IcoKeyScanCodeMute"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[161], "IcoKeyboard"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[162], "IcoKeyScanCodePlay"),

				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[164], "IcoKeyScanCodeStop"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[174], "IcoKeyScanCodeVolumeDown"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[176], "IcoKeyScanCodeVolumeUp"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[178], "IcoKeyboard"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[229], "IcoKeyScanCodeWeb"),

				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[230], "IcoKeyScanCodeFavorites"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[231], "IcoKeyScanCodeRefresh"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[232], "IcoKeyScanCodeWebStop"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[233], "IcoKeyScanCodeForward"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[234], "IcoKeyScanCodeBack"),

				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[235], "IcoKeyboard"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[236], "IcoKeyboard"),
				new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[237], "IcoKeyboard"),
			}
			.Union(new KeyboardStandard().Keys)
			.ToList();
	}
}
