/*
 * Converts a profile struct to and from a flat buffer of 422448 bytes: a header of 420528 bytes
 * followed by 15 remap entries of 128 bytes each, where each entry is written according to a
 * controller type. The bit-reading helpers decode the packed fields GuiContext,
 * GuiContextExtended, VirtualFlags and the serial port fields into slot, feature and external
 * adapter answers. Several helpers build on GetFlags2 or on each other, so moving one bit changes
 * every check that depends on it. FillControllerInfos fills the parallel Id and Type slot arrays
 * and the write, hidden and stat masks from the caller's device lists, placing companion devices
 * and same-Id duplicates after the main entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using XBEliteWPF.Infrastructure;
using BelsaZo;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.MacroCompilers;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Services.Interfaces;
using reWASDCommon.Utils.Converters;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Utils;

namespace XBEliteWPF.Utils.Extensions
{
    /// <summary>
    /// Extends the BelsaZo REWASD_CONTROLLER_PROFILE class.
    /// </summary>
    public static class REWASD_CONTROLLER_PROFILE_Extensions
    {
        // The size of the JALRALIA_HID_REMAP structure is 128.
        // JALRALIA_KERNEL_REMAP_ARRAY_SIZE = GAMEPAD_REMAP_ARRAY_SIZE(15) * 128 = 1920
        static readonly int JALRALIA_KERNEL_REMAP_ARRAY_SIZE = 1920; // GAMEPAD_REMAP_ARRAY_SIZE(15) * 128
        // Exclude the size of the Remap array. 422448 - 1920 = 420528.
        static readonly int REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS = 422448 - JALRALIA_KERNEL_REMAP_ARRAY_SIZE;

        /// <summary>
        /// Builds and returns a new profile from a buffer laid out the way GetBytes writes it. The
        /// caller must keep the returned value.
        /// </summary>
        public static REWASD_CONTROLLER_PROFILE FillWithBytes(this ref REWASD_CONTROLLER_PROFILE instance, byte[] bytes)
        {
            // Bytes 0 to 420527 are the header and everything after them is the remap area. A
            // buffer of 422448 bytes therefore gives exactly 1920 remap bytes.
            byte[] headerBytes = bytes.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();
            byte[] remapBytes = bytes.Skip(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();
            // The marshalled struct size must be at least the header length, or Array.Copy throws.
            // Any bytes past the header stay zero before the struct is parsed.
            byte[] fixedBuffer = new byte[Marshal.SizeOf(typeof(REWASD_CONTROLLER_PROFILE))];
            Array.Copy(headerBytes, fixedBuffer, headerBytes.Length);

            REWASD_CONTROLLER_PROFILE ret = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_PROFILE>(fixedBuffer);
            ret.Remap = BelsaZo.GeneratorUtils.CreateInitializedArray<JALRALIA_KERNEL_REMAP>(15);  // Prevent exception in FillKernelRemapUnionWithByteArray ( kernelRemap memcpy ). Can not put this logic in constructor, because XBUtils.ByteArrayToStructure will not execute it.
            // This must run after Remap is replaced, because it writes into the entries created by
            // the previous line.
            FillKernelRemapUnionWithByteArray(ref ret, remapBytes);
            return ret;
        }

        /// <summary>
        /// Each remap entry takes the next 128-byte slice, so entry 3 reads bytes 384 to 511 of the
        /// remap area.
        /// </summary>
        static void FillKernelRemapUnionWithByteArray(this ref REWASD_CONTROLLER_PROFILE instance, byte[] array)
        {
            int currentOffset = 0;
            for (int i = 0; i < instance.Remap.Length; i++)
            {
                instance.Remap[i].FillWithBytes(array.Skip(currentOffset).Take(128).ToArray());
                currentOffset += 128;
            }
        }

        /// <summary>
        /// Produces the layout that FillWithBytes reads: the marshalled struct cut to its first
        /// 420528 bytes, then every remap entry serialized for the same controller type. The result
        /// is 422448 bytes long.
        /// </summary>
        public static byte[] GetBytes(this ref REWASD_CONTROLLER_PROFILE instance, ControllerType controllerType)
        {
            byte[] headerBytes = XBUtils.ObjectToByteArray(instance);
            headerBytes = headerBytes.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();
            // The remap area has a fixed size of 1920 bytes and is zero-filled. The offset
            // advances by the length each entry actually returns, so the entries are packed one
            // after another.
            byte[] remapBytes = new byte[JALRALIA_KERNEL_REMAP_ARRAY_SIZE];
            int currentOffset = 0;
            for (int i = 0; i < instance.Remap.Length; i++)
            {
                byte[] remapData = instance.Remap[i].GetBytes(controllerType);
                System.Buffer.BlockCopy(remapData, 0, remapBytes, currentOffset, remapData.Length);
                currentOffset += remapData.Length;
            }
            return headerBytes.Concat(remapBytes).ToArray();
        }

        /// <summary>
        /// Same layout as the single-type overload, except that entry i is serialized for
        /// controllerTypes[i]. The array needs at least as many items as Remap has entries.
        /// </summary>
        public static byte[] GetBytes(this ref REWASD_CONTROLLER_PROFILE instance, ControllerType[] controllerTypes)
        {
            byte[] headerBytes = XBUtils.ObjectToByteArray(instance);
            headerBytes = headerBytes.Take(REWASD_CONTROLLER_PROFILE_SIZE_WITHOUT_UNIONS).ToArray();
            byte[] remapBytes = new byte[JALRALIA_KERNEL_REMAP_ARRAY_SIZE];
            int currentOffset = 0;
            for (int i = 0; i < instance.Remap.Length; i++)
            {
                byte[] remapData = instance.Remap[i].GetBytes(controllerTypes[i]);
                System.Buffer.BlockCopy(remapData, 0, remapBytes, currentOffset, remapData.Length);
                currentOffset += remapData.Length;
            }
            return headerBytes.Concat(remapBytes).ToArray();
        }

        /// <summary>
        /// The upper 32 bits of GuiContext hold this id. For GuiContext 0x0000000500000211 the
        /// result is 5.
        /// </summary>
        public static uint GetSlotsWrapperId(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return (uint)((instance.GuiContext >> 32) & 0xFFFFFFFF);
        }

        /// <summary>
        /// Bits 8 to 15 of GuiContext hold the slot number. With 0x0000000500000211 the byte is
        /// 0x02, giving slot 2. A value that is not below the number of Slot names falls back to
        /// default(Slot).
        /// </summary>
        public static Slot GetSlot(this REWASD_CONTROLLER_PROFILE instance)
        {
            int slot = (int)((instance.GuiContext >> 8) & 0xFF);
            if (slot < Enum.GetNames(typeof(Slot)).Length)
                return (Slot)slot;
            return default(Slot);
        }

        /// <summary>
        /// Bits 16 to 23 of GuiContext form a second flag byte. IsUdpPresent reads bit 0 of it,
        /// IsSpecialProfilePresent bit 1, IsHiddenAppliedConfig bit 2 and IsNeedRadialMenuFeature
        /// bit 3.
        /// </summary>
        public static byte GetFlags2(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return (byte)((instance.GuiContext & 0x00FF0000ul) >> 16 & 0xFF);
        }

        /// <summary>
        /// The order of the checks matters. Bluetooth alone gives "Bluetooth", Bluetooth together
        /// with a serial port gives "ESP32" plus the port, a serial port alone gives "GIMX" plus
        /// the port, and no adapter gives an empty string.
        /// </summary>
        public static string GetExternalDeviceId(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            if (instance.IsExternalBluetoothAdapterPresent())
                return "Bluetooth";
            // The port name is cut at trailing NUL characters and upper-cased, so a port field
            // holding "com3" followed by zeros gives "ESP32COM3".
            if (instance.IsExternalDeviceWithBluetoothPresent() && instance.IsExternalDeviceWithSerialPortPresent())
                return "ESP32" + new string(instance.GimxPortName).Trim('\0').ToUpper();
            if (instance.IsExternalDeviceWithSerialPortPresent())
                return "GIMX" + new string(instance.GimxPortName).Trim('\0').ToUpper();
            return "";
        }

        /// <summary>
        /// This is true only when the Bluetooth condition holds and no serial port is configured.
        /// If both are present, the profile counts as the combined case in GetExternalDeviceId.
        /// </summary>
        public static bool IsExternalBluetoothAdapterPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return instance.IsExternalDeviceWithBluetoothPresent() && !instance.IsExternalDeviceWithSerialPortPresent();
        }

        public static bool IsExternalDeviceWithBluetoothPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            // Both a nonzero remote address and bit 0x01 of VirtualFlags are needed.
            return instance.RemoteBthAddr != 0 && Convert.ToBoolean(instance.VirtualFlags & 0x01);
        }

        public static bool IsExternalConsoleFlagPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.VirtualFlags & 0x40);
        }

        public static bool IsExternalDeviceWithSerialPortPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            // A serial adapter counts as present only when the baud rate is nonzero and the port
            // name holds at least one non-NUL character.
            return instance.GimxBaudRate != 0 && instance.GimxPortName.Any(x => x != 0);
        }

        public static bool IsExternalDevicePresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return IsExternalDeviceWithBluetoothPresent(ref instance) || IsExternalDeviceWithSerialPortPresent(ref instance);
        }

        public static bool IsExternalDeviceEqual(this ref REWASD_CONTROLLER_PROFILE instance, string externalDeviceId)
        {
            // Compares ids built by GetExternalDeviceId, so two profiles without any adapter both
            // give an empty id and count as equal.
            return instance.GetExternalDeviceId() == externalDeviceId;
        }

        /// <summary>
        /// An all-NUL port name returns an empty string. Otherwise the name is NUL-trimmed and
        /// upper-cased, the same form GetExternalDeviceId uses.
        /// </summary>
        public static string GetPortName(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            if (!instance.GimxPortName.Any(x => x != 0))
                return "";
            return new string(instance.GimxPortName).Trim('\0').ToUpper();
        }

        /// <summary>
        /// GuiContext low-byte flags used by the checks below: bit 0 slot manager, bit 1 exclusive
        /// capture, bit 2 user config, bit 3 advanced mapping, bit 4 macro, bit 5 rapid fire, bit 6
        /// left adaptive trigger, bit 7 right adaptive trigger.
        /// </summary>
        public static bool IsSlotManagerProfile(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x01ul);
        }

        public static bool IsExclusiveCaptureProfile(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x02ul);
        }

        public static bool IsHiddenAppliedConfig(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GetFlags2() & 0x04);
        }

        public static bool IsSlotWithUserConfig(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x04ul);
        }

        public static bool IsSlotWithLeftAdaptiveTriggerSettings(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x40ul);
        }

        public static bool IsSlotWithRightAdaptiveTriggerSettings(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x80ul);
        }

        public static bool IsSlotWithAdaptiveTriggerSettings(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return IsSlotWithLeftAdaptiveTriggerSettings(ref instance) || IsSlotWithRightAdaptiveTriggerSettings(ref instance);
        }

        public static bool IsUdpPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GetFlags2() & 0x01);
        }

        public static bool IsSpecialProfilePresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GetFlags2() & 0x02);
        }

        /// <summary>
        /// The lower 16 bits of GuiContextExtended form a mask in which bit i selects slot i of the
        /// Id and Type arrays.
        /// </summary>
        private static ushort GetApplyToPhysicalBitmask(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return (ushort)(instance.GuiContextExtended & 0xFFFF);
        }

        public static bool IsApplyToPhysicalPresent(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return instance.GetApplyToPhysicalBitmask() != 0;
        }

        /// <summary>
        /// Only the lowest set bit is used. For a mask of 0x0014 this returns Id[2] and Type[2],
        /// and bit 4 is ignored.
        /// </summary>
        public static bool GetApplyToPhysicalGamepadIdAndType(this ref REWASD_CONTROLLER_PROFILE instance, out KeyValuePair<ulong, uint> gamepad)
        {
            if (instance.IsApplyToPhysicalPresent())
            {
                // The ushort becomes two bytes. BitArray reads the first byte's bits first, least
                // significant first, so index i matches bit i of the mask on a little-endian
                // machine.
                System.Collections.BitArray bitArray = new System.Collections.BitArray(BitConverter.GetBytes(instance.GetApplyToPhysicalBitmask()));
                for (int i = 0; i < bitArray.Length; i++)
                {
                    if (bitArray.Get(i))
                    {
                        // If the first set bit points past either array, the search stops and the
                        // method falls through to return false.
                        if (i >= instance.Id.Length || i >= instance.Type.Length) break;
                        gamepad = new KeyValuePair<ulong, uint>(instance.Id[i], instance.Type[i]);
                        return true;
                    }
                }
            }
            // When no usable bit is found, the out value is (0, 0).
            gamepad = new KeyValuePair<ulong, uint>(0, 0);
            return false;
        }

        /// <summary>
        /// True if any of the macro, advanced mapping, rapid fire or radial menu flags is set.
        /// </summary>
        public static bool IsNeedAnyFeature(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return IsNeedMacroFeature(ref instance) || IsNeedAdvancedMappingFeature(ref instance) || IsNeedRapidFireFeature(ref instance) || IsNeedRadialMenuFeature(ref instance);
        }

        public static bool IsNeedMacroFeature(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x10ul);
        }

        public static bool IsNeedAdvancedMappingFeature(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x08ul);
        }

        public static bool IsNeedRapidFireFeature(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GuiContext & 0x20ul);
        }
        public static bool IsNeedRadialMenuFeature(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            return Convert.ToBoolean(instance.GetFlags2() & 0x08);
        }

        /// <summary>
        /// Looks for a slot where both Id and Type match. The uint Type is widened for the
        /// comparison with the ulong argument. The loop stops at the shorter of the two arrays.
        /// </summary>
        public static bool IsControllerPresent(this ref REWASD_CONTROLLER_PROFILE instance, ulong id, ulong type)
        {
            for (int i = 0; i < instance.Id.Length; i++)
            {
                if (i >= instance.Type.Length) break;
                if (instance.Id[i] == id && instance.Type[i] == type)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the id of each physical device utilized.
        /// in hex format. The IDs can be the same for multiple devices if they were not paired properly.
        /// </summary>
        public static string GetID(this ref REWASD_CONTROLLER_PROFILE instance)
        {
            // Ids are joined in slot order. Zero ids and repeats are skipped, so {0x1A, 0, 0x1A,
            // 0x2B} gives "0x1A;0x2B". Any exception during the loop gives an empty string
            // instead.
            string local1 = "";
            List<ulong> tmpIdList = new List<ulong>();

            if (instance.Id == null)
                return "";
            try
            {
                foreach (var item in instance.Id)
                {
                    if (item == 0 || tmpIdList.Contains(item))
                        continue;
                    local1 += ($"0x{item:X}" + ";");
                    tmpIdList.Add(item);
                }
                return local1.TrimEnd(';');
            }
            catch (Exception) { }
            return "";
        }

        /// <summary>
        /// Fill gamepads info.
        /// </summary>
        public static REWASD_CONTROLLER_PROFILE FillControllerInfos(this ref REWASD_CONTROLLER_PROFILE instance, ControllerProfileInfoCollection[] controllerInfos, IUserSettingsService userSettingsService, List<Tuple<ulong, uint>> duplicateGamepadCollection, bool isSlotManager = false, List<REWASD_CONTROLLER_INFO> fullControllersList = null, bool hideGamepad = false, bool exclusiveHideXboxOrEliteGamepad = false, JALRALIA_KERNEL_REMAP[,] remap = null, List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null)
        {
            // All writes go to this copy, which is returned. The caller takes the result rather
            // than relying on changes to the ref argument.
            REWASD_CONTROLLER_PROFILE rInstance = instance;
            if (controllerInfos == null)
            {
                Tracer.TraceWrite("FillControllerInfos: controllerInfos is null");
                return rInstance;
            }
            // This is the next free slot index shared by main devices, their companion devices and
            // the duplicates added later.
            var controllersCount = 0;
            foreach (var controllerInfo in controllerInfos)
            {
                if (controllerInfo.ControllerFamily == ControllerFamily.VIDEO)
                    continue;

                foreach (var info in controllerInfo.ControllerProfileInfos)
                {
                    // Entries with a zero Id or a default ControllerType are skipped, as is
                    // everything once 15 slots are in use. Skipped entries do not take a slot.
                    if (info.Id == 0 || info.ControllerType == default(ControllerType) || controllersCount >= 15)
                        continue;

                    rInstance.Id[controllersCount] = info.Id;
                    // A physical type of 0 is only traced and is still kept in the slot.
                    rInstance.Type[controllersCount] = info.ControllerType.ConvertEnumToPhysicalType();
                    if (rInstance.Type[controllersCount] == 0)
                    {
                        Tracer.TraceWrite($"FillControllerInfos Error: invalid Type! " +
                                          $"Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                                          $"Type[{controllersCount}]: {rInstance.Type[controllersCount]}");
                    }
                    if (isSlotManager)
                    {
                        Tracer.TraceWrite($"FillControllerInfos Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                            $"Type[{controllersCount}]: {rInstance.Type[controllersCount]} 0x{rInstance.Type[controllersCount]:X} " +
                            $"\"{info.ControllerType.GetDescription()}\"");
                    }
                    // Outside slot-manager mode, each filled slot i sets bit i of
                    // WriteControllersMask, so slot 3 sets 0x0008.
                    if (!isSlotManager)
                    {
                        // Add an gamepad to usual device.
                        rInstance.WriteControllersMask |= (ushort)(1 << controllersCount);
                    }
                    if (controllerInfo.ControllerFamily == ControllerFamily.MOUSE)
                    {
                        // Set flag for single mouse input only.
                        rInstance.DeviceStatFlags |= 0x02ul;
                    }
                    else if (controllerInfo.ControllerFamily == ControllerFamily.KEYBOARD)
                    {
                        // Set flag for single keyboard input only.
                        rInstance.DeviceStatFlags |= 0x01ul;
                    }
                    else
                    {
                        ControllerType addedType = info.ControllerType;

                        ushort vid = info.VendorId;
                        ushort pid = info.ProductId;
                        
                        bool isLogitechGamepad = false;
                        // A device reported as Unknown, or as the named type, is re-checked by its
                        // vendor and product ids. A match forces the named type, which then
                        // decides the stat flags and the companion checks below.
                        if (addedType == ControllerType.LogitechG920 || addedType == ControllerType.Unknown)
                            isLogitechGamepad = UtilsCommon.IsVidPidLogitechDirectInput(vid, pid) || UtilsCommon.IsVidPidLogitechXinput(vid, pid);
                        
                        bool isAMOGA_XP5 = false;
                        if (addedType == ControllerType.PowerA_Ambernic_GP || addedType == ControllerType.Unknown)
                            isAMOGA_XP5 = UtilsCommon.IsVidPidPowerAMOGAXP5AP(vid, pid);

                        if (isLogitechGamepad)
                            addedType = ControllerType.LogitechG920;

                        if (isAMOGA_XP5)
                            addedType = ControllerType.PowerA_Ambernic_GP;

                        // DeviceStatFlags collects the flags of every non-mouse, non-keyboard
                        // device with OR, so it only gains bits.
                        rInstance.DeviceStatFlags |= (addedType).ConvertEnumToStatsType();

                        // A companion entry of type 0x80000002u with the same ContainerId goes
                        // into the next slot, when one of the 15 is left. A gamepad at slot 0 puts
                        // it at slot 1, and the count reaches 2 after the increment at the end of
                        // the loop.
                        if (controllersCount + 1 < 15 && addedType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null && fullControllersList.Exists(x => x.Type == 0x80000002u && x.ContainerId == info.ContainerId))
                        {
                            controllersCount++;
                            var consumerInfo = fullControllersList.Find(x => x.Type == 0x80000002u && x.ContainerId == info.ContainerId);
                            rInstance.Id[controllersCount] = consumerInfo.Id;
                            rInstance.Type[controllersCount] = consumerInfo.Type;
                            if (!isSlotManager)
                            {
                                // Add an gamepad to usual device.
                                rInstance.WriteControllersMask |= (ushort)(1 << controllersCount);
                            }
                            if (isSlotManager)
                            {
                                Tracer.TraceWrite($"FillControllerInfos Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                                    $"Type[{controllersCount}]: {rInstance.Type[controllersCount]} 0x{rInstance.Type[controllersCount]:X} " +
                                    $"\"{addedType.GetDescription()} consumer\"");
                            }
                        }

                        // Same pattern for an entry of type 0x80000001u in the same container.
                        if (controllersCount + 1 < 15 && addedType.IsGamepadWithBuiltInMouse() && fullControllersList != null && fullControllersList.Exists(x => x.Type == 0x80000001u && x.ContainerId == info.ContainerId))
                        {
                            controllersCount++;
                            var consumerInfo = fullControllersList.Find(x => x.Type == 0x80000001u && x.ContainerId == info.ContainerId);
                            rInstance.Id[controllersCount] = consumerInfo.Id;
                            rInstance.Type[controllersCount] = consumerInfo.Type;
                            if (!isSlotManager)
                            {
                                // Add an gamepad to usual device.
                                rInstance.WriteControllersMask |= (ushort)(1 << controllersCount);
                            }
                            if (isSlotManager)
                            {
                                Tracer.TraceWrite($"FillControllerInfos Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                                    $"Type[{controllersCount}]: {rInstance.Type[controllersCount]} 0x{rInstance.Type[controllersCount]:X} " +
                                    $"\"{addedType.GetDescription()} mouse\"");
                            }
                        }

                        // Unlike the cases above, this takes the first entry of type 0x60000000u
                        // in the whole list, without matching the ContainerId. It also sets that
                        // slot's bit in HiddenControllersMask.
                        if (controllersCount + 1 < 15 && addedType.IsHandheldDeviceWithSensor() && fullControllersList != null)
                        {
                            if (fullControllersList.Exists(x => x.Type == 0x60000000u))
                            {
                                controllersCount++;
                                var consumerInfo = fullControllersList.Find(x => x.Type == 0x60000000u);
                                rInstance.Id[controllersCount] = consumerInfo.Id;
                                rInstance.Type[controllersCount] = consumerInfo.Type;
                                if (!isSlotManager)
                                {
                                    // Add an gamepad to usual device.
                                    rInstance.WriteControllersMask |= (ushort)(1 << controllersCount);
                                }
                                rInstance.HiddenControllersMask |= (ushort)(1 << controllersCount);
                                if (isSlotManager)
                                {
                                    Tracer.TraceWrite($"FillControllerInfos Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                                        $"Type[{controllersCount}]: {rInstance.Type[controllersCount]} 0x{rInstance.Type[controllersCount]:X} " +
                                        $"\"{addedType.GetDescription()} sensor\"");
                                }
                            }
                        }
                    }
                    // This advances past the main device's slot. Any companions were counted by
                    // their own increments before this.
                    controllersCount++;
                }
            }

            // The stat flag summary is printed only in slot-manager mode, matching the tracing
            // above.
            if (isSlotManager)
                MacroCompiler.PrintDeviceStatFlagsStatistics(rInstance.DeviceStatFlags);

            // In addition to the main device we need to include the hidden device if the emulated device already exists in the profile for some other device.
            if (duplicateGamepadCollection?.Count > 0)
            {
                // The number of main slots is frozen here, so duplicates appended below are never
                // scanned as main devices themselves.
                int lastMainIndex = controllersCount;
                // This is worked out once, from the masks as they stand after the main pass or
                // from the hideGamepad argument.
                bool isHideGamepad = (rInstance.HiddenControllersMask != 0 || rInstance.ExclusiveControllersMask != 0) || hideGamepad;

                for (int i = 0; i < lastMainIndex; i++)
                {
                    // A duplicate is an entry with the same Id as main slot i but a different
                    // Type.
                    List<Tuple<ulong, uint>> tmp = duplicateGamepadCollection.FindAll(x => (x.Item1 == rInstance.Id[i] && x.Item2 != rInstance.Type[i]));
                    if (tmp.Count > 0)
                    {
                        foreach (var (id, type) in tmp)
                        {
                            if (controllersCount < 15)
                            {
                                // By default the appended slot takes the duplicate's type. The two
                                // checks below swap types instead: a main of 23 with a duplicate
                                // of 24 becomes 24 and the appended slot gets 23. The same happens
                                // for 25 and 26.
                                uint typeAlza = type;

                                if (rInstance.Type[i] == 23u && type == 24u)
                                {
                                    rInstance.Type[i] = 24u;
                                    typeAlza = 23u;
                                    if (isSlotManager)
                                    {
                                        Tracer.TraceWrite($"FillControllerInfos hidden change duplicate DS4 to " +
                                            $"Type[{i}]: {rInstance.Type[i]} / 0x{rInstance.Type[i]:X}");
                                    }
                                }

                                if (rInstance.Type[i] == 25u && type == 26u)
                                {
                                    rInstance.Type[i] = 26u;
                                    typeAlza = 25u;
                                    if (isSlotManager)
                                    {
                                        Tracer.TraceWrite($"FillControllerInfos hidden change duplicate DualSense to " +
                                            $"Type[{i}]: {rInstance.Type[i]} / 0x{rInstance.Type[i]:X}");
                                    }
                                }

                                // The duplicate is appended at the next free slot. In the
                                // non-slot-manager case it gets a write mask bit like a main
                                // device.
                                rInstance.Id[controllersCount] = id;
                                rInstance.Type[controllersCount] = typeAlza;

                                if (isSlotManager)
                                {
                                    Tracer.TraceWrite($"FillControllerInfos hidden add duplicate Id[{controllersCount}]: 0x{rInstance.Id[controllersCount]:X} / " +
                                        $"Type[{controllersCount}]: {rInstance.Type[controllersCount]} / 0x{rInstance.Type[controllersCount]:X}");
                                }
                                if (!isSlotManager)
                                {
                                    // Add an gamepad to usual device.
                                    rInstance.WriteControllersMask |= (ushort)(1 << controllersCount);
                                }
                                // The controller type for the hidden and LED steps comes from the
                                // stored physical type and Id, so it reflects any swap above.
                                ControllerType ct = ControllerTypeConverter.FromPhysicalType(rInstance.Type[controllersCount], rInstance.Id[controllersCount]);

                                // Add controller in hiddenmask for the Dualshock/Dualsense duplicates.
                                if (isHideGamepad && ct.IsGamepad())
                                {
                                    // This marks the returned copy, passing the new
                                    // slot index, the duplicate's Id and its type.
                                    MacroCompiler.FillHiddenControllersMask(ref rInstance, rInstance.Id[controllersCount], (byte)controllersCount, ct, exclusiveHideXboxOrEliteGamepad, simpleDeviceInfoList, instance.AuthControllerId);
                                }

                                // For a DS4 or DualSense duplicate whose LED adapter type the user
                                // settings mark for exclusive access, every remap entry in the
                                // duplicate's row gets the LED flag.
                                if (remap != null && ct.IsSonyDS4OrDualSense())
                                {
                                    bool isLEDExclusive = false;
                                    var ledSupportedAdapterType = ControllerTypeExtensions.ConvertEnumToLEDSupportedType(ct);
                                    if (ledSupportedAdapterType.HasValue &&
                                        userSettingsService?.PerDeviceGlobalLedSettings != null &&
                                        userSettingsService.PerDeviceGlobalLedSettings[ledSupportedAdapterType.Value].IsExclusiveAccess)
                                    {
                                        isLEDExclusive = true;
                                    }

                                    if (isLEDExclusive)
                                    {
                                        // The second dimension of remap is the number of entries
                                        // per slot, and the first dimension is indexed by the
                                        // duplicate's slot.
                                        var entriesCount = remap.GetLength(1);
                                        for (int j = 0; j < entriesCount; j++)
                                        {
                                            MacroCompiler.SetRemapFlagLeds(ref remap[controllersCount, j].Gamepad.Flags);
                                        }
                                    }
                                }

                                // The count rises only for duplicates actually added, so once 15
                                // slots are filled the remaining duplicates are skipped.
                                controllersCount++;
                            }
                        }
                    }

                }
            }

            // Returns the filled copy. Slots that were not written keep the values they had before
            // the call.
            return rInstance;
        }

    }
}
