/*
 * Writes virtual gamepad, keyboard and mouse settings and mask-device entries into the JSON config
 * object returned by JsonGet. WriteVirtualDeviceSettings adds a virtual gamepad with Id 1 when
 * none exists yet. It picks the gamepad's type and flags from ConfigData and fills stick settings
 * for the main layer and four shift layers. WriteMaskDevices runs WriteMaskDevicesInternal over
 * the main and four shift mask collections. For each mask condition of the requested controller
 * family, that method fetches hardware device entries and applies keyboard-repeat and mouse
 * settings from the matching sub-config, skipping values that count as defaults. A ref byte
 * totalDevices is carried through every call and raised to the highest family index plus one; any
 * failure returns false at once, and changes already made to the JSON object stay.
 */
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

using reWASDConfigJSON_3_0;
using System;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using static XBEliteWPF.Infrastructure.KeyBindingsModel.ConfigData;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Returns false only when the JSON object or its virtual gamepad list cannot be obtained.
        /// Otherwise it returns true, including when a gamepad with Id 1 is already present, in
        /// which case nothing is changed.
        /// </summary>
        private bool WriteVirtualDeviceSettings(ConfigData bindingsCollections)
        {
            RewasdJson json = JsonGet(false);
            if (json == null)
                return false;
            List<GamepadElement> gamepads = JsonGetDevicesVirtualGamepad(ref json, true);
            if (gamepads == null)
                return false;
            // A new entry is built only when no gamepad has Id 1. An existing Id 1 entry is left
            // as it is, so calling this again does not refresh its type, flags or sticks.
            if (gamepads.Count == 0 || (gamepads.Count > 0 && !gamepads.Exists((x) => x.Id == 1)))
            {
                // The type falls back to The360 for any VirtualGamepadType other than the three
                // tested below, Xbox360 included. For example, SonyDualshock4 maps to Ds4, while
                // an unlisted value stays The360.
                GamepadType type = GamepadType.The360;
                if (bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                    type = GamepadType.Ds4;
                if (bindingsCollections.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                    type = GamepadType.XboxOneBT;
                if (bindingsCollections.VirtualGamepadType == VirtualGamepadType.NintendoSwitchPro)
                    type = GamepadType.NintendoSwitchPro;
                GamepadElement target = new GamepadElement
                {
                    Id = 1,
                    Type = type
                };
                // External is set only when the config is external and the type is one of the four
                // listed. Any other type leaves External unset even when IsExternal is true.
                if (bindingsCollections.IsExternal)
                {
                    if (   (bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                        || (bindingsCollections.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                        || (bindingsCollections.VirtualGamepadType == VirtualGamepadType.NintendoSwitchPro)
                        || (bindingsCollections.VirtualGamepadType == VirtualGamepadType.Xbox360))
                        target.External = true;
                }
                // Udp requires a non-external DualShock 4 config, so this method never sets both
                // Udp and External on the same entry.
                if (bindingsCollections.IsUdpPresent && !bindingsCollections.IsExternal && bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                    target.Udp = true;
                // Each of the ten stick blocks (left and right stick, across the main layer and
                // four shift layers) is written only when that layer's stick exists and differs
                // from defaults. The null-conditional guards against a missing layer object. The
                // helper returns a stick slot tied to target, and that slot is filled in place; a
                // null slot skips the write without failing the method.
                if (bindingsCollections.MainVirtualSticks?.VirtualLeftStick != null && bindingsCollections.MainVirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceDefaultVirtualStick(ref target, LeftRightEnum.Left);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.MainVirtualSticks.VirtualLeftStick);
                }
                if (bindingsCollections.Shift1VirtualSticks?.VirtualLeftStick != null && bindingsCollections.Shift1VirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault())
                {
                    // Shift-layer sticks use a separate getter that takes the shift number, so
                    // each layer gets its own slot on target.
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift1, LeftRightEnum.Left);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift1VirtualSticks.VirtualLeftStick);
                }
                if (bindingsCollections.Shift2VirtualSticks?.VirtualLeftStick != null && bindingsCollections.Shift2VirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift2, LeftRightEnum.Left);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift2VirtualSticks.VirtualLeftStick);
                }
                if (bindingsCollections.Shift3VirtualSticks?.VirtualLeftStick != null && bindingsCollections.Shift3VirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift3, LeftRightEnum.Left);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift3VirtualSticks.VirtualLeftStick);
                }
                if (bindingsCollections.Shift4VirtualSticks?.VirtualLeftStick != null && bindingsCollections.Shift4VirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift4, LeftRightEnum.Left);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift4VirtualSticks.VirtualLeftStick);
                }
                // Right-stick blocks repeat the left-stick pattern in the same layer order: main,
                // then Shift1 to Shift4.
                if (bindingsCollections.MainVirtualSticks?.VirtualRightStick != null && bindingsCollections.MainVirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceDefaultVirtualStick(ref target, LeftRightEnum.Right);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.MainVirtualSticks.VirtualRightStick);
                }
                if (bindingsCollections.Shift1VirtualSticks?.VirtualRightStick != null && bindingsCollections.Shift1VirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift1, LeftRightEnum.Right);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift1VirtualSticks.VirtualRightStick);
                }
                if (bindingsCollections.Shift2VirtualSticks?.VirtualRightStick != null && bindingsCollections.Shift2VirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift2, LeftRightEnum.Right);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift2VirtualSticks.VirtualRightStick);
                }
                if (bindingsCollections.Shift3VirtualSticks?.VirtualRightStick != null && bindingsCollections.Shift3VirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift3, LeftRightEnum.Right);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift3VirtualSticks.VirtualRightStick);
                }
                if (bindingsCollections.Shift4VirtualSticks?.VirtualRightStick != null && bindingsCollections.Shift4VirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault())
                {
                    VirtualStick stick = JsonGetDeviceShiftVirtualStick(ref target, ShiftModificatorNum.Shift4, LeftRightEnum.Right);
                    if (stick != null)
                        WriteVirtualDeviceSticksSettings(ref stick, bindingsCollections.Shift4VirtualSticks.VirtualRightStick);
                }
                // target is appended only after all its stick slots are filled, so the list never
                // holds a half-built gamepad.
                gamepads.Add(target);
            }
            return true;
        }
        /// <summary>
        /// Creates the Keyboard and Config objects when missing, then maps the repeat rate: Slow
        /// becomes Fixed/50, Native becomes Random/30 and Disabled becomes Fixed/0. Any other rate
        /// leaves RepeatMode and RepeatValue as they were but still returns true. In this file,
        /// every caller skips the call when the rate is Native.
        /// </summary>
        private bool WriteKeyboardSettings(HardwareDevice device, MainXBBindingCollection bindings)
        {
            if (device == null || bindings == null)
                return false;
            if (device.Keyboard == null)
                device.Keyboard = new VirtualKeyboard();
            if (device.Keyboard.Config == null)
                device.Keyboard.Config = new KeyboardConfig();
            if (bindings.VirtualKeyboardRepeatRate == KeyboardRepeatType.Slow)
            {
                device.Keyboard.Config.RepeatMode = RepeatMode.Fixed;
                device.Keyboard.Config.RepeatValue = 50;
            }
            if (bindings.VirtualKeyboardRepeatRate == KeyboardRepeatType.Native)
            {
                device.Keyboard.Config.RepeatMode = RepeatMode.Random;
                device.Keyboard.Config.RepeatValue = 30;
            }
            if (bindings.VirtualKeyboardRepeatRate == KeyboardRepeatType.Disabled)
            {
                device.Keyboard.Config.RepeatMode = RepeatMode.Fixed;
                device.Keyboard.Config.RepeatValue = 0;
            }
            return true;
        }
        /// <summary>
        /// Each field is copied only when it lies in range and differs from the value this code
        /// treats as default. Sensitivity must be 1..100 and not 4; Deflection 1..16 and not 8;
        /// WheelDeflection 1..16 and not 13; Acceleration at most 16 and not 8. For example,
        /// sensitivity 10 is written, while 4 or 150 leaves the field unset. The Mouse and Config
        /// objects are created even if no field ends up written.
        /// </summary>
        private bool WriteMouseSettings(HardwareDevice device, MainXBBindingCollection bindings)
        {
            if (device == null || bindings == null)
                return false;
            if (device.Mouse == null)
                device.Mouse = new VirtualMouse();
            if (device.Mouse.Config == null)
                device.Mouse.Config = new MouseConfig();
            if (bindings.MouseSensitivity > 0 && bindings.MouseSensitivity <= 100 && bindings.MouseSensitivity != 4)
                device.Mouse.Config.Sensitivity = bindings.MouseSensitivity;
            if (bindings.MouseDeflection > 0 && bindings.MouseDeflection <= 16 && bindings.MouseDeflection != 8)
                device.Mouse.Config.Deflection = bindings.MouseDeflection;
            if (bindings.WheelDeflection > 0 && bindings.WheelDeflection <= 16 && bindings.WheelDeflection != 13)
                device.Mouse.Config.WheelDeflection = bindings.WheelDeflection;
            if (bindings.MouseAcceleration <= 16 && bindings.MouseAcceleration != 8)
                device.Mouse.Config.Acceleration = bindings.MouseAcceleration;
            return true;
        }
        /// <summary>
        /// Applies exactly the same tests as WriteMouseSettings. It returns true only when none of
        /// the four values would be written, so the two methods must be changed together. A null
        /// bindings returns false, meaning "not defaults".
        /// </summary>
        private bool IsMouseSettingsDefaults(MainXBBindingCollection bindings)
        {
            if (bindings == null)
                return false;
            if (bindings.MouseSensitivity > 0 && bindings.MouseSensitivity <= 100 && bindings.MouseSensitivity != 4)
                return false;
            if (bindings.MouseDeflection > 0 && bindings.MouseDeflection <= 16 && bindings.MouseDeflection != 8)
                return false;
            if (bindings.WheelDeflection > 0 && bindings.WheelDeflection <= 16 && bindings.WheelDeflection != 13)
                return false;
            if (bindings.MouseAcceleration <= 16 && bindings.MouseAcceleration != 8)
                return false;
            return true;
        }
        /// <summary>
        /// groupIndexStart and deviceIndexStart offset every family index taken from the mask
        /// conditions. totalDevices is raised using the raw family index, not the offset one. For
        /// example, with conditions at indexes 0 and 2 and totalDevices starting at 1, it ends at
        /// 3. A family other than Gamepad, Keyboard or Mouse returns false without touching
        /// anything.
        /// </summary>
        private bool WriteMaskDevicesInternal(ConfigData bindingsCollections, MaskItemCollection maskItemCollection, byte groupIndexStart, byte deviceIndexStart, ControllerFamily controllerFamily, ref byte totalDevices)
        {
            // A null JSON object aborts the method before any device is touched, and the failure
            // is traced.
            RewasdJson json = JsonGet(true);
            if (json == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json object is NULL (error, skip saving config file)");
                return false;
            }
            if (controllerFamily == ControllerFamily.Gamepad)
            {
                // Holds the device indexes already handled in this call, so each gamepad is
                // processed once per mask collection. The list is local, so each of
                // WriteMaskDevices' five calls visits the same gamepads again and re-applies their
                // settings.
                List<byte> exists = new List<byte>();

                foreach (MaskItem item in maskItemCollection)
                {
                    foreach (var condition in item.MaskConditions)
                    {
                        if (condition.ControllerFamily == controllerFamily)
                        {
                            Byte controllerFamilyIndex = condition.ControllerFamilyIndex;
                            // Two conditions with the same family index, in the same or different
                            // mask items, match here, and only the first fetches the device and
                            // writes settings.
                            if (!exists.Exists(x => x == (deviceIndexStart + controllerFamilyIndex)))
                            {
                                // The sum is cast to byte and wraps above 255; for example, 250 +
                                // 10 gives 4.
                                HardwareDevice device = GetGamepadHardware(ref json, (byte)(deviceIndexStart + controllerFamilyIndex), true);
                                if (device == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get gamepad device for mask failed");
                                    return false;
                                }
                                // When no sub-config exists for this index, the device entry is
                                // still fetched, recorded and counted, but no keyboard or mouse
                                // settings are written.
                                if (bindingsCollections.IsSubConfigGamepadExist(controllerFamilyIndex))
                                {
                                    MainXBBindingCollection bindings = bindingsCollections.FindSubConfigGamepad(controllerFamilyIndex)?.MainXBBindingCollection;
                                    if (bindings != null)
                                    {
                                        // A Native repeat rate skips WriteKeyboardSettings, so no
                                        // Keyboard object is created for it. Mouse settings are
                                        // written only when at least one value is non-default.
                                        if (bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native && !WriteKeyboardSettings(device, bindings))
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                            return false;
                                        }
                                        if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(device, bindings))
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                            return false;
                                        }
                                    }
                                }
                                // The offset index is recorded, matching the value checked above.
                                exists.Add((byte)(deviceIndexStart + controllerFamilyIndex));
                                if (totalDevices < controllerFamilyIndex + 1)
                                    totalDevices = (byte)(controllerFamilyIndex + 1);
                            }
                        }
                    }
                }
            }
            else if (controllerFamily == ControllerFamily.Keyboard || controllerFamily == ControllerFamily.Mouse)
            {
                // The kind string is passed to the group lookup. Unlike the gamepad branch, there
                // is no de-duplication here: every matching condition looks up its group and
                // devices again and re-applies its settings.
                string peripheralKind = (controllerFamily == ControllerFamily.Keyboard ? "keyboard" : "mouse");
                foreach (MaskItem item in maskItemCollection)
                {
                    foreach (var condition in item.MaskConditions)
                    {
                        if (condition.ControllerFamily == controllerFamily)
                        {
                            Byte controllerFamilyIndex = condition.ControllerFamilyIndex;
                            // The group index is groupIndexStart plus the family index. A null
                            // group stops the whole write.
                            if (JsonGetGroup(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), peripheralKind) == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral group is NULL (error, skip saving config file)");
                                return false;
                            }
                            MainXBBindingCollection bindings = null;
                            // Keyboard conditions read the keyboard sub-config and mouse
                            // conditions read the mouse sub-config. bindings stays null when that
                            // sub-config is absent, and the device entries are then fetched
                            // without any settings.
                            if   (controllerFamily == ControllerFamily.Keyboard && bindingsCollections.IsSubConfigKeyboardExist(controllerFamilyIndex))
                                bindings = bindingsCollections.FindSubConfigKeyboard(controllerFamilyIndex)?.MainXBBindingCollection;
                            if (controllerFamily == ControllerFamily.Mouse && bindingsCollections.IsSubConfigMouseExist(controllerFamilyIndex))
                                bindings = bindingsCollections.FindSubConfigMouse(controllerFamilyIndex)?.MainXBBindingCollection;

                            // The three category flags are tested independently. One condition can
                            // therefore produce up to three device entries, or none, in which case
                            // only the group check and the totalDevices update take effect.
                            bool isMouse = (condition.KeyScanCode.IsCategoryMouseDigital || condition.KeyScanCode.IsCategoryMouseAnalog ? true : false);
                            bool isStandartOrSystem = (condition.KeyScanCode.IsCategoryKeyboardStandartOrSystem ? true : false);
                            bool isConsumer = (condition.KeyScanCode.IsCategoryKeyboardConsumer ? true : false);

                            if (isStandartOrSystem)
                            {
                                // The device id is (deviceIndexStart + family index) * 10 plus a
                                // suffix: 1 for the standard keyboard, 2 for multimedia and 3 for
                                // the mouse. For example, start 0 and index 2 give ids 21, 22 and
                                // 23. The byte cast wraps past 255, so index 26 gives 261, which
                                // becomes 5.
                                HardwareDevice device = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)((deviceIndexStart + condition.ControllerFamilyIndex) * 10 + 1), "keyboard", HardwareDeviceType.Standard);
                                if (device == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                    return false;
                                }
                                if (bindings != null)
                                {
                                    // The same settings rules as the gamepad branch apply:
                                    // keyboard repeat unless Native, mouse only when non-default.
                                    if (bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native && !WriteKeyboardSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                        return false;
                                    }
                                    if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                        return false;
                                    }
                                }
                            }
                            if (isConsumer)
                            {
                                // Consumer-category keys go to a separate multimedia keyboard
                                // entry (suffix 2) in the same group as the standard one.
                                HardwareDevice device = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)((deviceIndexStart + condition.ControllerFamilyIndex) * 10 + 2), "keyboard", HardwareDeviceType.Multimedia);
                                if (device == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                    return false;
                                }
                                if (bindings != null)
                                {
                                    if (bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native && !WriteKeyboardSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                        return false;
                                    }
                                    if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                        return false;
                                    }
                                }
                            }
                            if (isMouse)
                            {
                                // The mouse entry passes no HardwareDeviceType. The keyboard
                                // repeat settings below are still written to it whenever the rate
                                // is not Native.
                                HardwareDevice device = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)((deviceIndexStart + condition.ControllerFamilyIndex) * 10 + 3), "mouse");
                                if (device == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                    return false;
                                }
                                if (bindings != null)
                                {
                                    if (bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native && !WriteKeyboardSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                        return false;
                                    }
                                    if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(device, bindings))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                        return false;
                                    }
                                }
                            }
                            // Applies the same rule as the gamepad branch, using the raw family
                            // index without deviceIndexStart.
                            if (totalDevices < condition.ControllerFamilyIndex + 1)
                                totalDevices = (byte)(condition.ControllerFamilyIndex + 1);
                        }
                    }
                }
            }
            else
                return false;
            // This is also reached when the collection has no condition of the requested family;
            // totalDevices is then unchanged.
            return true;
        }
        /// <summary>
        /// Processes the main mask collection, then Shift1 to Shift4, stopping at the first
        /// failure. Devices written for earlier collections stay in the JSON object. totalDevices
        /// accumulates across all five calls, so it ends as the highest family index plus one found
        /// in any layer.
        /// </summary>
        private bool WriteMaskDevices(ConfigData bindingsCollections, byte groupIndexStart, byte deviceIndexStart, ControllerFamily controllerFamily, ref byte totalDevices)
        {
            if (WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.MainMaskBindingCollection, groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices) == false)
                return false;
            if (WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.Shift1MaskBindingCollection, groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices) == false)
                return false;
            if (WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.Shift2MaskBindingCollection, groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices) == false)
                return false;
            if (WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.Shift3MaskBindingCollection, groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices) == false)
                return false;
            if (WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.Shift4MaskBindingCollection, groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices) == false)
                return false;
            return true;
        }
    }
}
