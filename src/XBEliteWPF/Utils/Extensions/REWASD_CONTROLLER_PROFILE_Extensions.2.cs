/*
 * Converts a reWASD controller profile to and from its flat byte form and decodes the packed bit
 * fields it carries. FillWithBytes splits the input at a fixed offset: the leading part is
 * marshalled into the struct, and the tail fills the remap array entry by entry. GetBytes does the
 * reverse, joining the truncated marshalled header with each remap entry's serialized bytes. The
 * GuiContext and VirtualFlags accessors read single bits or byte ranges. FillControllerInfos
 * writes controller Ids, types and masks into the profile's slot arrays, then appends duplicate
 * gamepads after the real entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.MacroCompilers;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions;

public static class REWASD_CONTROLLER_PROFILE_Extensions
{
    /// <summary>
    /// Size of the remap block: 30 * 64 = 1920 bytes. This equals the 15 remap entries of 128 bytes
    /// each that FillKernelRemapUnionWithByteArray reads.
    /// </summary>
    private static readonly int JALRALIA_KERNEL_REMAP_ARRAY_SIZE = 30 * 64;
    /// <summary>
    /// 405216 - 1920 = 403296 bytes before the remap block. FillWithBytes splits its input at this
    /// offset and GetBytes truncates the marshalled struct to it, so both directions share the same
    /// boundary.
    /// </summary>
    private static readonly int REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS = 405216 - JALRALIA_KERNEL_REMAP_ARRAY_SIZE;

    /// <summary>
    /// Rebuilds a profile from bytes and returns a new instance rather than changing the receiver.
    /// Bytes up to offset 403296 go through normal marshalling, and everything after that goes to
    /// the remap entries.
    /// </summary>
    public static REWASD_CONTROLLER_PROFILE FillWithBytes(
        this REWASD_CONTROLLER_PROFILE instance, byte[] bytes)
    {
        var profilePart = bytes.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();
        var kernelRemapBytes = bytes.Skip(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();

        // The buffer is zero-filled and sized to the full marshalled struct, so any fields past
        // the copied header part start as zeros. Array.Copy needs the header part to fit in this
        // buffer.
        var tempBytes = new byte[Marshal.SizeOf<REWASD_CONTROLLER_PROFILE>()];
        Array.Copy(profilePart, tempBytes, profilePart.Length);
        var tempInstance = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_PROFILE>(tempBytes);
        // The remap array is replaced with 15 freshly initialized entries, and whatever
        // marshalling produced for that region is dropped. Only the tail bytes from the split
        // decide the remap contents.
        tempInstance.Remap = GeneratorUtils.CreateInitializedArray<JALRALIA_KERNEL_REMAP>(15);
        tempInstance.FillKernelRemapUnionWithByteArray(kernelRemapBytes);

        return tempInstance;
    }

    /// <summary>
    /// Hands each remap entry the next 128-byte slice. For example, entry 0 gets bytes 0-127 and
    /// entry 1 gets bytes 128-255. If the array is short, Skip/Take give later entries fewer or no
    /// bytes.
    /// </summary>
    private static void FillKernelRemapUnionWithByteArray(
        this REWASD_CONTROLLER_PROFILE instance, byte[] array)
    {
        var count = 0;
        foreach (var item in instance.Remap)
        {
            item.FillWithBytes(array.Skip(count).Take(64 * 2).ToArray());
            count += 64 * 2;
        }
    }

    /// <summary>
    /// Serializes the profile using one controller type for every remap entry. The result is the
    /// 403296-byte header followed by a 1920-byte remap block.
    /// </summary>
    public static byte[] GetBytes(this REWASD_CONTROLLER_PROFILE instance, ControllerTypeEnum controllerType)
    {
        // header block
        var headerPartArray = XBUtils.ObjectToByteArray(instance);
        // Marshalling also writes the remap region, so it is cut off here. The remap block is then
        // rebuilt from each entry's own GetBytes output.
        headerPartArray = headerPartArray.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();

        // JALRALIA_KERNEL_REMAP array block
        var remapArray = new byte[JALRALIA_KERNEL_REMAP_ARRAY_SIZE];
        // Write offset in the remap block. Each entry's bytes are placed right after the previous
        // entry's bytes.
        var current = 0;
        foreach (var item in instance.Remap)
        {
            var remapPartArray = item.GetBytes(controllerType);
            Buffer.BlockCopy(remapPartArray, 0, remapArray, current, remapPartArray.Length);
            current += remapPartArray.Length;
        }

        // Any part of the 1920-byte block that the entries did not fill stays zero.
        return headerPartArray.Concat(remapArray).ToArray();
    }

    /// <summary>
    /// Works like the single-type overload, but remap entry i is serialized with
    /// controllerTypes[i]. The array must have at least as many elements as Remap, or indexing
    /// throws.
    /// </summary>
    public static byte[] GetBytes(this REWASD_CONTROLLER_PROFILE instance, ControllerTypeEnum[] controllerTypes)
    {
        // header block
        var headerPartArray = XBUtils.ObjectToByteArray(instance);
        headerPartArray = headerPartArray.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();

        // JALRALIA_KERNEL_REMAP array block
        var remapArray = new byte[JALRALIA_KERNEL_REMAP_ARRAY_SIZE];
        var current = 0;
        for (var i = 0; i < instance.Remap.Length; i++)
        {
            var remapPartArray = instance.Remap[i].GetBytes(controllerTypes[i]);
            Buffer.BlockCopy(remapPartArray, 0, remapArray, current, remapPartArray.Length);
            current += remapPartArray.Length;
        }

        return headerPartArray.Concat(remapArray).ToArray();
    }

    /// <summary>
    /// GuiContext packs several fields into one value. Bits 0-7 are flags, bits 8-15 the slot
    /// index, bits 16-23 the extended flags, and bits 32-63 this wrapper id. For example,
    /// 0x0000000500020301 gives wrapper id 5, slot index 3, extended flags 0x02 and the
    /// slot-manager bit set.
    /// </summary>
    public static uint GetSlotsWrapperId(this REWASD_CONTROLLER_PROFILE instance)
    {
        return (uint)((instance.GuiContext >> 32) & 0xFFFFFFFF);
    }

    public static Slot GetSlot(this REWASD_CONTROLLER_PROFILE instance)
    {
        // Slot index from bits 8-15. Any value not below the number of names in Slot, such as
        // 0xFF, falls back to Slot.Slot1.
        var rez = (int)((instance.GuiContext >> 8) & 0xFF);
        if (rez < Enum.GetNames(typeof(Slot)).Length)
        {
            return (Slot)rez;
        }

        return Slot.Slot1;
    }

    public static byte GetExtendedFlags(this REWASD_CONTROLLER_PROFILE instance)
    {
        // Bits 16-23 of GuiContext, shifted down to a byte. IsUdpPresent and
        // IsNintendoConsoleHoneypotPresent test bits of this byte.
        return (byte)((instance.GuiContext & 0xFF0000) >> 16);
    }

    /// <summary>
    /// Bluetooth is checked first, so a profile that also has GIMX data still reports "Bluetooth".
    /// A GIMX id is "GIMX" plus the port name with NUL characters trimmed and upper-cased. When
    /// neither is present, the result is an empty string.
    /// </summary>
    public static string GetExternalDeviceId(this REWASD_CONTROLLER_PROFILE instance)
    {
        if (instance.IsExternalBluetoothPresent())
        {
            return "Bluetooth";
        }

        if (instance.IsExternalGIMXPresent())
        {
            return "GIMX" + new string(instance.GimxPortName).Trim('\0').ToUpper();
        }

        return "";
    }

    public static bool IsExternalBluetoothPresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        // Requires both a nonzero remote address and bit 0 of VirtualFlags. Either one alone is
        // not enough.
        return (instance.RemoteBthAddr != 0) &&
               Convert.ToBoolean(instance.VirtualFlags & 0x1);
    }

    public static bool IsExternalConsoleFlagPresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.VirtualFlags & 0x40);
    }

    public static bool IsExternalGIMXPresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        // Requires a nonzero baud rate and at least one non-NUL character in the port name buffer.
        return (instance.GimxBaudRate != 0) && instance.GimxPortName.Any(x => x != '\0');
    }

    public static bool IsExternalGIMXEqual(this REWASD_CONTROLLER_PROFILE instance, string externalDeviceId)
    {
        // Compares the full generated id, including the upper-cased port name, so the caller's
        // string must use the same "GIMX" + upper-case form.
        return (instance.GimxBaudRate != 0) && (GetExternalDeviceId(instance) == externalDeviceId);
    }


    public static bool IsExternalDevicePresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        return IsExternalBluetoothPresent(instance) || IsExternalGIMXPresent(instance);
    }

    public static bool IsExternalDeviceEqual(this REWASD_CONTROLLER_PROFILE instance, string externalDeviceId)
    {
        // A present Bluetooth device makes this true whatever externalDeviceId holds. Only the
        // GIMX branch compares the id.
        return IsExternalBluetoothPresent(instance) || IsExternalGIMXEqual(instance, externalDeviceId);
    }

    public static bool IsSlotManagerProfile(this REWASD_CONTROLLER_PROFILE instance)
    {
        // GuiContext flag bits used below: 0x1 slot manager, 0x2 exclusive capture, 0x4 user
        // config, 0x8 advanced mapping, 0x10 macro, 0x20 rapid fire, 0x40 left and 0x80 right
        // adaptive trigger.
        return Convert.ToBoolean(instance.GuiContext & 0x1);
    }

    public static bool IsExclusiveCaptureProfile(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x2);
    }

    public static bool IsSlotWithUserConfig(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x4);
    }

    public static bool IsSlotWithLeftAdaptiveTriggerSettings(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x40);
    }

    public static bool IsSlotWithRightAdaptiveTriggerSettings(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x80);
    }

    public static bool IsSlotWithAdaptiveTriggerSettings(this REWASD_CONTROLLER_PROFILE instance)
    {
        return instance.IsSlotWithLeftAdaptiveTriggerSettings() ||
               instance.IsSlotWithRightAdaptiveTriggerSettings();
    }

    public static bool IsUdpPresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GetExtendedFlags() & 0x01);
    }

    public static bool IsNintendoConsoleHoneypotPresent(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GetExtendedFlags() & 0x02);
    }

    public static bool IsNeedAnyFeature(this REWASD_CONTROLLER_PROFILE instance)
    {
        return instance.IsNeedMacroFeature() || instance.IsNeedAdvancedMappingFeature() ||
               instance.IsNeedRapidFireFeature();
    }

    public static bool IsNeedMacroFeature(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x10);
    }

    public static bool IsNeedAdvancedMappingFeature(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x8);
    }

    public static bool IsNeedRapidFireFeature(this REWASD_CONTROLLER_PROFILE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x20);
    }

    /// <summary>
    /// Fills the profile's Id/Type slot arrays in two passes and returns the profile. The first
    /// pass assigns real controllers, plus a consumer device for gamepads with a keypad. The second
    /// pass appends duplicate entries for those controllers. In both passes, isSlotManager chooses
    /// between tracing and setting WriteControllersMask bits. If controllerInfos is null, the
    /// profile comes back unchanged.
    /// </summary>
    public static REWASD_CONTROLLER_PROFILE FillControllerInfos(
        this REWASD_CONTROLLER_PROFILE instance,
        ControllerProfileInfoCollection[] controllerInfos,
        IUserSettingsService userSettingsService,
        List<Tuple<ulong, uint>> duplicateGamepadCollection,
        bool isSlotManager = false,
        List<REWASD_CONTROLLER_INFO> fullControllersList = null,
        bool hideGamepad = false,
        JALRALIA_KERNEL_REMAP[,] remap = null)
    {
        var profile = instance;
        if (controllerInfos == null)
        {
            Tracer.TraceWrite("FillControllerInfos: controllerInfos is null");
            return profile;
        }

        // Next free slot index. It is shared by both passes and only increases, so later entries
        // never overwrite earlier ones.
        var counter = 0;
        foreach (var controllerProfileInfoCollection in controllerInfos)
        {
            if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.NotAssigned)
            {
                continue;
            }

            foreach (var controllerProfileInfo in controllerProfileInfoCollection.ControllerProfileInfos)
            {
                // Entries with Id 0 or an unknown type are skipped and do not take a slot.
                if (controllerProfileInfo.Id == 0 || controllerProfileInfo.ControllerType == ControllerTypeEnum.Unknown)
                {
                    continue;
                }

                // This leaves only the inner loop. Since counter never drops, every later
                // collection also breaks at its first valid entry, so nothing is written past the
                // limit.
                if (counter >= REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT)
                {
                    break;
                }

                profile.Id[counter] = controllerProfileInfo.Id;
                profile.Type[counter] = controllerProfileInfo.ControllerType.ConvertEnumToPhysicalType();
                // A zero physical type is only traced. The entry keeps its slot and its mask bit.
                if (profile.Type[counter] == 0)
                {
                    Tracer.TraceWrite($"FillControllerInfos Error: invalid Type! " +
                                      $"Id[{counter}]: 0x{profile.Id[counter]:X} / " +
                                      $"Type[{counter}]: {profile.Type[counter]}");
                }

                if (isSlotManager)
                {
                    Tracer.TraceWrite($"FillControllerInfos Id[{counter}]: 0x{profile.Id[counter]:X} / " +
                                      $"Type[{counter}]: {profile.Type[counter]} 0x{profile.Type[counter]:X} " +
                                      $"\"{controllerProfileInfo.ControllerType.GetDescription()}\"");
                }

                if (!isSlotManager)
                {
                    // One mask bit per slot; for example, slot 2 sets 0b100. Slot-manager profiles
                    // leave this mask untouched.
                    profile.WriteControllersMask |= (ushort)(1 << counter);
                }

                // Prepare stats for keyboard/mouse
                if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Keyboard)
                {
                    // Keyboards set bit 1 and mice set bit 0 of DeviceStatFlags. Gamepads OR in
                    // the value from ConvertEnumToStatsType instead.
                    profile.DeviceStatFlags |= 0b10;
                }
                else if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                {
                    profile.DeviceStatFlags |= 0b01;
                }
                // Prepare stats for gamepads
                else
                {
                    var controllerType = controllerProfileInfo.ControllerType;
                    var vid = controllerProfileInfo.VendorId;
                    var pid = controllerProfileInfo.ProductId;

                    // Listed vendor/product pairs, reported as either their own type or Xbox360,
                    // are reclassified. This reclassification only changes the stats flags,
                    // because Type[counter] was already written above.
                    var isLogitech =
                        controllerType is ControllerTypeEnum.Logitech or ControllerTypeEnum.Xbox360 &&
                        (vid == 0x046D && pid is 0xC216 or 0xC218 or 0xC219 or 0xC21d or 0xC21e or 0xC21f);

                    var isPowerA =
                        controllerType is ControllerTypeEnum.PowerAMOGAXP5AP or ControllerTypeEnum.Xbox360 &&
                        (vid == 0x24C6 && pid is 0x891A or 0x891B or 0x891D);

                    if (isLogitech)
                    {
                        controllerType = ControllerTypeEnum.Logitech;
                    }

                    if (isPowerA)
                    {
                        controllerType = ControllerTypeEnum.PowerAMOGAXP5AP;
                    }

                    profile.DeviceStatFlags |= controllerType.ConvertEnumToStatsType();

                    // A keypad gamepad pulls in the consumer device (type 0x80000002) with the
                    // same ContainerId and puts it in the next slot, only when that slot is still
                    // below REWASD_CONTROLLERS_MAX_COUNT.
                    if (controllerType.IsGamepadWithBuiltInAnyKeypad())
                    {
                        if ((counter + 1 < REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT) &&
                            (fullControllersList != null) && fullControllersList.Exists(x =>
                                (x.Type == 0x80000002u) &&
                                (x.ContainerId == controllerProfileInfo.ContainerId)))
                        {
                            // The consumer device takes the next slot. With the counter++ at the
                            // end of the loop, the gamepad and its consumer occupy two consecutive
                            // slots.
                            counter++;
                            // Find uses the same predicate that Exists has just confirmed, so a
                            // matching entry is present.
                            var keyboard = fullControllersList.Find(x =>
                                (x.Type == 0x80000002u) &&
                                (x.ContainerId == controllerProfileInfo.ContainerId));
                            profile.Id[counter] = keyboard.Id;
                            profile.Type[counter] = keyboard.Type;
                            if (!isSlotManager)
                            {
                                profile.WriteControllersMask |= (ushort)(1 << counter);
                            }

                            if (isSlotManager)
                            {
                                Tracer.TraceWrite($"FillControllerInfos Id[{counter}]: 0x{profile.Id[counter]:X} / " +
                                                  $"Type[{counter}]: {profile.Type[counter]} 0x{profile.Type[counter]:X} " +
                                                  $"\"{controllerType.GetDescription()} consumer\"");
                            }
                        }
                    }
                }

                counter++;
            }  
        }

        if (isSlotManager)
        {
            MacroCompiler.PrintDeviceStatFlagsStatistics(profile.DeviceStatFlags);
        }

        // Add duplicate gamepads
        if ((duplicateGamepadCollection != null) && (duplicateGamepadCollection.Count > 0))
        {
            // The number of slots filled by real controllers is frozen here, so duplicates
            // appended in this pass are not themselves searched for duplicates.
            var realSize = counter;
            // If any controller is already hidden, or hideGamepad is set, every appended duplicate
            // that is a gamepad is hidden too.
            var isPresentHide = profile.HiddenControllersMask != 0 || hideGamepad;

            for (var i = 0; i < realSize; i++)
            {
                // A duplicate has the same Id as slot i but a different physical type.
                var duplicates =
                    duplicateGamepadCollection.FindAll(x => (x.Item1 == profile.Id[i]) && (x.Item2 != profile.Type[i]));

                if (duplicates.Count <= 0)
                {
                    continue;
                }

                foreach (var (deviceId, physicalDeviceType) in duplicates)
                {
                    if (counter >= REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT)
                    {
                        // This uses continue rather than break, so once the slots are full, the
                        // remaining duplicates are skipped one by one without being added.
                        continue;
                    }

                    var physicalDeviceTypeCurrent = physicalDeviceType;
                    // For a DS4V1 slot with a DS4V2 duplicate, the two types swap. Slot i becomes
                    // DS4V2 and the appended slot gets DS4V1. The DualSense check below does the
                    // same for DualSenseOriginal and DualSense.
                    if ((profile.Type[i] == (uint)ControllerTypeEnum.DS4V1) &&
                        (physicalDeviceType == (uint)ControllerTypeEnum.DS4V2))
                    {
                        profile.Type[i] = (uint)ControllerTypeEnum.DS4V2;
                        physicalDeviceTypeCurrent = (uint)ControllerTypeEnum.DS4V1;

                        if (isSlotManager)
                        {
                            Tracer.TraceWrite($"FillControllerInfos hidden change duplicate DS4 to " +
                                              $"Type[{i}]: {profile.Type[i]} / 0x{profile.Type[i]:X}");
                        }
                    }

                    if ((profile.Type[i] == (uint)ControllerTypeEnum.DualSenseOriginal) &&
                        (physicalDeviceType == (uint)ControllerTypeEnum.DualSense))
                    {
                        profile.Type[i] = (uint)ControllerTypeEnum.DualSense;
                        physicalDeviceTypeCurrent = (uint)ControllerTypeEnum.DualSenseOriginal;

                        if (isSlotManager)
                        {
                            Tracer.TraceWrite($"FillControllerInfos hidden change duplicate DualSense to " +
                                              $"Type[{i}]: {profile.Type[i]} / 0x{profile.Type[i]:X}");
                        }
                    }

                    profile.Id[counter] = deviceId;
                    profile.Type[counter] = (uint)physicalDeviceTypeCurrent;

                    if (isSlotManager)
                    {
                        Tracer.TraceWrite($"FillControllerInfos hidden add duplicate Id[{counter}]: 0x{profile.Id[counter]:X} / " +
                                          $"Type[{counter}]: {profile.Type[counter]} / " +
                                          $"0x{profile.Type[counter]:X}");
                    }

                    if (!isSlotManager)
                    {
                        profile.WriteControllersMask |= (ushort)(1 << counter);
                    }

                    // The stored physical type is converted back to the enum so that the gamepad
                    // and Sony checks can use it.
                    var typeOfGamepad = ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(profile.Type[counter]);
                    if (isPresentHide && typeOfGamepad.IsGamepad())
                    {
                        profile.HiddenControllersMask |= (ushort)(1 << counter);
                    }

                    // DS4 & DualSense: apply LED flags when the LED settings use exclusive access.
                    if ((remap != null) && typeOfGamepad.IsSonyDS4OrDualSense())
                    {
                        // Stays false unless the type maps to an LED-supported device and a
                        // settings service was passed. Only that device's IsExclusiveAccess
                        // setting can turn it on.
                        var isExclusiveAccess_led_not_supported_inconsistent_expected_mode = false;
                        var testLedDeviceType = typeOfGamepad.ConvertEnumToLEDSupportedType();
                        if (testLedDeviceType != null && userSettingsService != null)
                        {
                            isExclusiveAccess_led_not_supported_inconsistent_expected_mode = 
                                userSettingsService.PerDeviceGlobalLedSettings[(LEDSupportedDevice)testLedDeviceType].IsExclusiveAccess;
                        }

                        if (isExclusiveAccess_led_not_supported_inconsistent_expected_mode)
                        {
                            // Sets the LED flag on the first five remap entries of row counter.
                            // The remap array must have more rows than counter and at least five
                            // columns.
                            for (var j = 0; j < 5; j++)
                            {
                                MacroCompiler.SetRemapFlagLeds(ref remap[counter, j].Gamepad.Flags);
                            }
                        }
                    }

                    counter++;
                }
            }
        }

        return profile;
    }
}
