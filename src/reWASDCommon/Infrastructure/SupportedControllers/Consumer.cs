/*
 * Describes a consumer-control peripheral: its type and service type, a plain icon name, and the
 * keys it can send.
 * Keys is rebuilt on every read from fixed entries of KeyScanCodeV2.SCAN_CODE_TABLE, each paired
 * with an icon resource name. The standard keyboard keys from a fresh KeyboardStandard group
 * follow.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class Consumer : SupportedPeripheral
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Consumer;
    public override uint ServiceControllerType => 0x80000002;

    public override string Icon => "MiniGamepadPlain";

    public override string IconBT => null;

    /// <summary>
    /// A new list is built on every read. The table is indexed directly, so an index outside its
    /// bounds throws when Keys is read, not when the peripheral is created. Several entries share
    /// the generic IcoKeyboard icon. Union keeps these entries first, then adds the keyboard keys
    /// that its default comparer does not find equal to an earlier item.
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
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[237], "IcoKeyboard")
        }.Union(new reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups.KeyboardStandard().Keys).ToList();
}
