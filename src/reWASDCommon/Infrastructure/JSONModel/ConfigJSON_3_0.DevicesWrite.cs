/*
 * Adds device entries to a version 3.0 JSON config taken from a ConfigData profile.
 * WriteVirtualDeviceSettings adds a virtual gamepad element with Id 1 when none exists. It sets
 * that element's type, its external and UDP flags and any non-default virtual stick settings for
 * each layer. WriteMaskDevices walks the mask collection of the main layer and of each shift layer
 * the profile holds, calling WriteMaskDevicesInternal for one controller family. For each matching
 * mask condition, that method finds or creates gamepad hardware, or a peripheral group and its
 * devices, and writes keyboard repeat and mouse settings from the matching sub-config. The writers
 * report failure by returning false, and any changes made before a failure stay in the JSON
 * object.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;


namespace reWASDCommon.Infrastructure.JSONModel
{
    /// <summary>
    /// Config - Reader / Writer for JSON
    /// </summary>
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Returns false only when JsonGet or the virtual gamepad list lookup yields null. When the
        /// list already holds an element with Id 1, nothing is changed and true is returned, so an
        /// existing entry is never overwritten or merged.
        /// </summary>
        private bool WriteVirtualDeviceSettings(XBEliteWPF.Infrastructure.KeyBindingsModel.ConfigData bindingsCollections)
        {
            reWASDConfigJSON_3_0.RewasdJson json = JsonGet(false);
            if (json == null)
            {
                return false;
            }

            // A null list fails the whole write, unlike a null stick lookup further down, which
            // only skips that stick.
            List<reWASDConfigJSON_3_0.GamepadElement> list = JsonGetDevicesVirtualGamepad(ref json, true);
            if (list == null)
            {
                return false;
            }

            // True only for an external Switch Pro profile. The flag goes only to the main layer's
            // two sticks, both to the non-default test and to the stick writer.
            bool isVirtualKeyboardSkip =
                bindingsCollections.IsExternal && bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.NintendoSwitchPro;

            // The new element is built only when the list lacks an element with Id 1, and an empty
            // list is one such case.
            if (list.Count == 0 || (list.Count > 0 && !list.Exists(x => x.Id == 1)))
            {
                // Xbox360, and any type not matched below, keeps The360. Each if tests a different
                // enum value, so at most one of them overrides it. For example, SonyDualshock3
                // gives Ds3 and XboxOneBT gives XboxOneBT.
                reWASDConfigJSON_3_0.GamepadType gamepadType = reWASDConfigJSON_3_0.GamepadType.The360;
                if (bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.SonyDualshock4)
                {
                    gamepadType = reWASDConfigJSON_3_0.GamepadType.Ds4;
                }
                if (bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.SonyDualshock3)
                {
                    gamepadType = reWASDConfigJSON_3_0.GamepadType.Ds3;
                }
                if (bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.XboxOneBT)
                {
                    gamepadType = reWASDConfigJSON_3_0.GamepadType.XboxOneBT;
                }
                if (bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.NintendoSwitchPro)
                {
                    gamepadType = reWASDConfigJSON_3_0.GamepadType.NintendoSwitchPro;
                }

                // The element stays local while both sticks of every layer are attached to it, and
                // it joins the list only at the end of this block.
                reWASDConfigJSON_3_0.GamepadElement defaultDeviceElement = new reWASDConfigJSON_3_0.GamepadElement()
                {
                    Id = 1,
                    Type = gamepadType,
                };

                if (bindingsCollections.IsExternal)
                {
                    // External is assigned only for these five types. For any other virtual
                    // gamepad type it is not set, even when the profile is external.
                    if (bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.SonyDualshock4 ||
                        bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.SonyDualshock3 ||
                        bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.XboxOneBT ||
                        bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.NintendoSwitchPro ||
                        bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.Xbox360)
                    {
                        defaultDeviceElement.External = true;
                    }
                }
                // UDP is flagged only for a non-external DualShock 4 profile. An external profile
                // never gets Udp, even when IsUdpPresent is true.
                if (bindingsCollections.IsUdpPresent && !bindingsCollections.IsExternal && bindingsCollections.VirtualGamepadType == reWASDProtocol.Infrastructure.Enums.VirtualGamepadType.SonyDualshock4)
                {
                    defaultDeviceElement.Udp = true;
                }

                // The main left stick is written only when it differs from its defaults under the
                // keyboard skip rule. If JsonGetDeviceDefaultVirtualStick returns null, the stick
                // is skipped and the method still returns true.
                if (bindingsCollections.MainVirtualSticks?.VirtualLeftStick != null && bindingsCollections.MainVirtualSticks.VirtualLeftStick.IsVirtualStickSettingsNonDefault(isVirtualKeyboardSkip))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickLeft = JsonGetDeviceDefaultVirtualStick(ref defaultDeviceElement, reWASDConfigJSON_3_0.LeftRightEnum.Left, true);
                    if (jsonVirtualStickLeft != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickLeft, bindingsCollections.MainVirtualSticks.VirtualLeftStick, isVirtualKeyboardSkip);
                    }
                }

                // Shift layers always pass false to the non-default check, so the keyboard skip
                // rule never affects them. Only the layers the profile holds are written.
                if (bindingsCollections.LayersCount > 1 && bindingsCollections.GetShiftVirtualSticks(1)?.VirtualLeftStick != null && bindingsCollections.GetShiftVirtualSticks(1).VirtualLeftStick.IsVirtualStickSettingsNonDefault(false))
                {
                    // Shift sticks go through JsonGetDeviceShiftVirtualStick with the matching
                    // ShiftModificatorNum, so layer index n in GetShiftVirtualSticks maps to Shift
                    // n in the JSON.
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickLeft = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift1, reWASDConfigJSON_3_0.LeftRightEnum.Left, true);
                    if (jsonVirtualStickLeft != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickLeft, bindingsCollections.GetShiftVirtualSticks(1).VirtualLeftStick, false);
                    }
                }

                // Each shift layer n needs LayersCount > n. For example, LayersCount 3 writes
                // Shift1 and Shift2, and this block and the two after it are skipped.
                if (bindingsCollections.LayersCount > 2 && bindingsCollections.GetShiftVirtualSticks(2)?.VirtualLeftStick != null && bindingsCollections.GetShiftVirtualSticks(2).VirtualLeftStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickLeft = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift2, reWASDConfigJSON_3_0.LeftRightEnum.Left, true);
                    if (jsonVirtualStickLeft != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickLeft, bindingsCollections.GetShiftVirtualSticks(2).VirtualLeftStick, false);
                    }
                }

                if (bindingsCollections.LayersCount > 3 && bindingsCollections.GetShiftVirtualSticks(3)?.VirtualLeftStick != null && bindingsCollections.GetShiftVirtualSticks(3).VirtualLeftStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickLeft = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift3, reWASDConfigJSON_3_0.LeftRightEnum.Left, true);
                    if (jsonVirtualStickLeft != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickLeft, bindingsCollections.GetShiftVirtualSticks(3).VirtualLeftStick, false);
                    }
                }

                if (bindingsCollections.LayersCount > 4 && bindingsCollections.GetShiftVirtualSticks(4)?.VirtualLeftStick != null && bindingsCollections.GetShiftVirtualSticks(4).VirtualLeftStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickLeft = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift4, reWASDConfigJSON_3_0.LeftRightEnum.Left, true);
                    if (jsonVirtualStickLeft != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickLeft, bindingsCollections.GetShiftVirtualSticks(4).VirtualLeftStick, false);
                    }
                }

                // The right sticks repeat the left-stick sequence after all left sticks are done:
                // first the main layer with the skip flag, then Shift1 to Shift4 with false.
                if (bindingsCollections.MainVirtualSticks?.VirtualRightStick != null && bindingsCollections.MainVirtualSticks.VirtualRightStick.IsVirtualStickSettingsNonDefault(isVirtualKeyboardSkip))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickRight = JsonGetDeviceDefaultVirtualStick(ref defaultDeviceElement, reWASDConfigJSON_3_0.LeftRightEnum.Right, true);
                    if (jsonVirtualStickRight != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickRight, bindingsCollections.MainVirtualSticks.VirtualRightStick, isVirtualKeyboardSkip);
                    }
                }

                if (bindingsCollections.LayersCount > 1 && bindingsCollections.GetShiftVirtualSticks(1)?.VirtualRightStick != null && bindingsCollections.GetShiftVirtualSticks(1).VirtualRightStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickRight = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift1, reWASDConfigJSON_3_0.LeftRightEnum.Right, true);
                    if (jsonVirtualStickRight != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickRight, bindingsCollections.GetShiftVirtualSticks(1).VirtualRightStick, false);
                    }
                }

                if (bindingsCollections.LayersCount > 2 && bindingsCollections.GetShiftVirtualSticks(2)?.VirtualRightStick != null && bindingsCollections.GetShiftVirtualSticks(2).VirtualRightStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickRight = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift2, reWASDConfigJSON_3_0.LeftRightEnum.Right, true);
                    if (jsonVirtualStickRight != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickRight, bindingsCollections.GetShiftVirtualSticks(2).VirtualRightStick, false);
                    }
                }

                if (bindingsCollections.LayersCount > 3 && bindingsCollections.GetShiftVirtualSticks(3)?.VirtualRightStick != null && bindingsCollections.GetShiftVirtualSticks(3).VirtualRightStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickRight = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift3, reWASDConfigJSON_3_0.LeftRightEnum.Right, true);
                    if (jsonVirtualStickRight != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickRight, bindingsCollections.GetShiftVirtualSticks(3).VirtualRightStick, false);
                    }
                }

                if (bindingsCollections.LayersCount > 4 && bindingsCollections.GetShiftVirtualSticks(4)?.VirtualRightStick != null && bindingsCollections.GetShiftVirtualSticks(4).VirtualRightStick.IsVirtualStickSettingsNonDefault(false))
                {
                    reWASDConfigJSON_3_0.VirtualStick jsonVirtualStickRight = JsonGetDeviceShiftVirtualStick(ref defaultDeviceElement, reWASDCommon.Enums.ShiftModificatorNum.Shift4, reWASDConfigJSON_3_0.LeftRightEnum.Right, true);
                    if (jsonVirtualStickRight != null)
                    {
                        WriteVirtualDeviceSticksSettings(ref jsonVirtualStickRight, bindingsCollections.GetShiftVirtualSticks(4).VirtualRightStick, false);
                    }
                }

                // No statement inside this block returns early, so once the element is built it is
                // always added, exactly once.
                list.Add(defaultDeviceElement);
            }

            // Also reached when an element with Id 1 already existed, so true does not mean that
            // anything was written.
            return true;
        }

        /// <summary>
        /// Returns false only for a null device or null bindings. On success device.Keyboard.Config
        /// is never null, because missing objects are created first.
        /// </summary>
        private bool WriteKeyboardSettings(reWASDConfigJSON_3_0.HardwareDevice device, MainXBBindingCollection bindings)
        {
            if (device == null)
            {
                return false;
            }

            if (bindings == null)
            {
                return false;
            }

            // These objects are created even when the repeat type is Native. Native writes no
            // RepeatMode or RepeatValue, which is why callers skip this method for Native.
            if (device.Keyboard == null)
            {
                // Created only when absent, so an existing Keyboard or Config keeps its other
                // fields.
                device.Keyboard = new reWASDConfigJSON_3_0.VirtualKeyboard();
            }
            if (device.Keyboard.Config == null)
            {
                device.Keyboard.Config = new reWASDConfigJSON_3_0.KeyboardConfig();
            }

            // All three handled repeat types use Fixed mode, with values Fast 10, Slow 50 and
            // Disabled 0. Each if tests a different value, so at most one applies. Any other
            // repeat type leaves RepeatMode and RepeatValue as they were.
            if (bindings.VirtualKeyboardRepeatRate == Enums.KeyboardRepeatType.Fast)
            {
                device.Keyboard.Config.RepeatMode = reWASDConfigJSON_3_0.RepeatMode.Fixed;
                device.Keyboard.Config.RepeatValue = 10;
            }

            if (bindings.VirtualKeyboardRepeatRate == Enums.KeyboardRepeatType.Slow)
            {
                device.Keyboard.Config.RepeatMode = reWASDConfigJSON_3_0.RepeatMode.Fixed;
                device.Keyboard.Config.RepeatValue = 50;
            }

            if (bindings.VirtualKeyboardRepeatRate == Enums.KeyboardRepeatType.Disabled)
            {
                device.Keyboard.Config.RepeatMode = reWASDConfigJSON_3_0.RepeatMode.Fixed;
                device.Keyboard.Config.RepeatValue = 0;
            }

            return true;
        }

        /// <summary>
        /// Same null rules as WriteKeyboardSettings. Each of the four fields is set only when its
        /// value passes a range test and differs from one excluded value. A field that fails its
        /// test keeps whatever the config already held, but the Mouse and Config objects are
        /// created either way.
        /// </summary>
        private bool WriteMouseSettings(reWASDConfigJSON_3_0.HardwareDevice device, MainXBBindingCollection bindings)
        {
            if (device == null)
            {
                return false;
            }

            if (bindings == null)
            {
                return false;
            }

            if (device.Mouse == null)
            {
                // Created only when absent, so fields already present in an existing Mouse or
                // Config survive.
                device.Mouse = new reWASDConfigJSON_3_0.VirtualMouse();
            }
            if (device.Mouse.Config == null)
            {
                device.Mouse.Config = new reWASDConfigJSON_3_0.MouseConfig();
            }

            // Sensitivity is written for 1 to 100 except 4. For example, 5 writes 5, while 4, 0
            // and 101 write nothing.
            if (bindings.MouseSensitivity > 0 && bindings.MouseSensitivity <= 100 && bindings.MouseSensitivity != 4)
            {
                device.Mouse.Config.Sensitivity = (long)bindings.MouseSensitivity;
            }
            // Deflection is written for 1 to 16 except 8. Wheel deflection below uses the same
            // range but excludes 13 instead.
            if (bindings.MouseDeflection > 0 && bindings.MouseDeflection <= 16 && bindings.MouseDeflection != 8)
            {
                device.Mouse.Config.Deflection = (long)bindings.MouseDeflection;
            }
            if (bindings.WheelDeflection > 0 && bindings.WheelDeflection <= 16 && bindings.WheelDeflection != 13)
            {
                device.Mouse.Config.WheelDeflection = (long)bindings.WheelDeflection;
            }
            // Acceleration has no lower bound here. Any value up to 16 other than 8 is written, so
            // 0 writes 0, while 8 and 17 write nothing.
            if (bindings.MouseAcceleration <= 16 && bindings.MouseAcceleration != 8)
            {
                device.Mouse.Config.Acceleration = (long)bindings.MouseAcceleration;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when none of the four tests in WriteMouseSettings would pass, meaning
        /// that method would write no field. The conditions mirror that method one for one. If a
        /// range changes in one method but not the other, callers would either skip real settings
        /// or create Mouse objects with no values set.
        /// </summary>
        private bool IsMouseSettingsDefaults(MainXBBindingCollection bindings)
        {
            if (bindings == null)
            {
                // A null bindings counts as not default. The callers in this document check
                // bindings for null before calling, so they never reach this return.
                return false;
            }

            if (bindings.MouseSensitivity > 0 && bindings.MouseSensitivity <= 100 && bindings.MouseSensitivity != 4)
            {
                return false;
            }
            if (bindings.MouseDeflection > 0 && bindings.MouseDeflection <= 16 && bindings.MouseDeflection != 8)
            {
                return false;
            }
            if (bindings.WheelDeflection > 0 && bindings.WheelDeflection <= 16 && bindings.WheelDeflection != 13)
            {
                return false;
            }
            // Acceleration 0 makes the settings non-default, because 0 passes this test just as it
            // does in WriteMouseSettings.
            if (bindings.MouseAcceleration <= 16 && bindings.MouseAcceleration != 8)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds to the JSON the hardware needed by every mask condition of one controller family in
        /// one mask collection. totalDevices is raised to the highest ControllerFamilyIndex plus
        /// one seen, without adding deviceIndexStart, and is never lowered. Returns false on the
        /// first lookup or settings failure, or for any family other than Gamepad, Keyboard or
        /// Mouse.
        /// </summary>
        private bool WriteMaskDevicesInternal(XBEliteWPF.Infrastructure.KeyBindingsModel.ConfigData bindingsCollections, XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection maskItemCollection, byte groupIndexStart, byte deviceIndexStart, ControllerFamily controllerFamily, ref byte totalDevices)
        {
            // Fetched before the family is checked, so even an unsupported family calls
            // JsonGet(true) before returning false.
            reWASDConfigJSON_3_0.RewasdJson json = JsonGet(true);
            if (json == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json object is NULL (error, skip saving config file)");
                return false;
            }

            switch (controllerFamily)
            {
                case ControllerFamily.Gamepad:
                    {
                        // Holds the offset indices already handled in this call, so a gamepad
                        // named by several conditions is looked up and configured only once. The
                        // list is local, so each layer call from WriteMaskDevices starts with it
                        // empty.
                        List<byte> gamepadsMaskToSave = new List<byte>();
                        foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItem maskItem in maskItemCollection)
                        {
                            foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition condition in maskItem.MaskConditions)
                            {
                                if (condition.ControllerFamily == controllerFamily)
                                {
                                    byte controllerFamilyIndex = condition.ControllerFamilyIndex;
                                    // Compared as deviceIndexStart plus the condition's index, the
                                    // same value passed to GetGamepadHardware and stored below.
                                    // For example, deviceIndexStart 4 and index 1 give 5.
                                    if (!gamepadsMaskToSave.Exists(x => x == (deviceIndexStart + controllerFamilyIndex)))
                                    {
                                        reWASDConfigJSON_3_0.HardwareDevice device = GetGamepadHardware(ref json, (byte)(deviceIndexStart + controllerFamilyIndex), true, -1);
                                        if (device == null)
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get gamepad device for mask failed");
                                            return false;
                                        }

                                        // Sub-configs are looked up by the index without the
                                        // offset. With no sub-config, the gamepad entry is still
                                        // created and recorded but gets no keyboard or mouse
                                        // settings.
                                        if (bindingsCollections.IsSubConfigGamepadExist(controllerFamilyIndex))
                                        {
                                            SubConfigData sub = bindingsCollections.FindSubConfigGamepad(controllerFamilyIndex, false);
                                            MainXBBindingCollection bindings = sub?.MainXBBindingCollection;

                                            if (bindings != null)
                                            {
                                                // KEYBOARD SETTINGS
                                                if (bindings.VirtualKeyboardRepeatRate != Enums.KeyboardRepeatType.Native)
                                                {
                                                    // Native repeat skips this call entirely, so Native
                                                    // never creates a Keyboard object on the device.
                                                    if (!WriteKeyboardSettings(device, bindings))
                                                    {
                                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                                        return false;
                                                    }
                                                }

                                                // MOUSE SETTINGS
                                                if (!IsMouseSettingsDefaults(bindings))
                                                {
                                                    // Mouse settings are written only when at least one
                                                    // value differs from its default, so an all-default
                                                    // profile adds no Mouse object.
                                                    if (!WriteMouseSettings(device, bindings))
                                                    {
                                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                                        return false;
                                                    }
                                                }
                                            }
                                        }

                                        gamepadsMaskToSave.Add((byte)(deviceIndexStart + controllerFamilyIndex));
                                        // Uses the index without deviceIndexStart. For example,
                                        // index 2 raises totalDevices from 1 to 3, and a later
                                        // index 0 leaves it at 3.
                                        if (totalDevices < (controllerFamilyIndex + 1))
                                        {
                                            totalDevices = (byte)(controllerFamilyIndex + 1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case ControllerFamily.Keyboard:
                case ControllerFamily.Mouse:
                    {
                        // This string is the device type passed to JsonGetGroup. The device
                        // lookups below pass their own type strings.
                        string json_peripheral_group_device_type = controllerFamily == ControllerFamily.Keyboard ? "keyboard" : "mouse";

                        foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItem maskItem in maskItemCollection)
                        {
                            foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition condition in maskItem.MaskConditions)
                            {
                                if (condition.ControllerFamily == controllerFamily)
                                {
                                    byte controllerFamilyIndex = condition.ControllerFamilyIndex;
                                    // There is no dedupe list in this branch. The group is looked
                                    // up with the create flag for every matching condition,
                                    // including one whose scan code fits none of the device
                                    // categories below.
                                    reWASDConfigJSON_3_0.HardwareGroup group = JsonGetGroup(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), json_peripheral_group_device_type, true);
                                    if (group == null)
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral group is NULL (error, skip saving config file)");
                                        return false;
                                    }

                                    // bindings stays null when no sub-config exists for this
                                    // family and index. The devices are then still obtained but
                                    // get no settings.
                                    MainXBBindingCollection bindings = null;
                                    if (controllerFamily == ControllerFamily.Keyboard)
                                    {
                                        if (bindingsCollections.IsSubConfigKeyboardExist(controllerFamilyIndex))
                                        {
                                            SubConfigData sub = bindingsCollections.FindSubConfigKeyboard(controllerFamilyIndex, false);
                                            bindings = sub?.MainXBBindingCollection;
                                        }
                                    }
                                    if (controllerFamily == ControllerFamily.Mouse)
                                    {
                                        if (bindingsCollections.IsSubConfigMouseExist(controllerFamilyIndex))
                                        {
                                            SubConfigData sub = bindingsCollections.FindSubConfigMouse(controllerFamilyIndex, false);
                                            bindings = sub?.MainXBBindingCollection;
                                        }
                                    }

                                    // Each category flag is tested on its own, so the three device
                                    // blocks below run independently of one another.
                                    bool isMouseDevicePresent = condition.KeyScanCode.IsCategoryMouseDigital || condition.KeyScanCode.IsCategoryMouseAnalog;
                                    bool isKeyboardDevice1Present = condition.KeyScanCode.IsCategoryKeyboardStandartOrSystem;
                                    bool isKeyboardDevice2Present = condition.KeyScanCode.IsCategoryKeyboardConsumer;

                                    // FIRST KEYBOARD DEVICE
                                    if (isKeyboardDevice1Present)
                                    {
                                        // Device ids are (deviceIndexStart + index) * 10, plus 1
                                        // for the standard keyboard, 2 for the multimedia keyboard
                                        // and 3 for the mouse. For example, deviceIndexStart 0 and
                                        // index 1 give 11, 12 and 13. The byte casts keep the ids
                                        // intact only while the sum is at most 25 (25 * 10 + 3 =
                                        // 253).
                                        reWASDConfigJSON_3_0.HardwareDevice device1 = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)(((deviceIndexStart + condition.ControllerFamilyIndex) * 10) + 1), "keyboard", reWASDConfigJSON_3_0.HardwareDeviceType.Standard, true);
                                        if (device1 == null)
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                            return false;
                                        }

                                        // Keyboard repeat and mouse settings are both written onto
                                        // every device kind here, not only the matching one, using
                                        // the same rules as the gamepad branch.
                                        if (bindings != null)
                                        {
                                            // KEYBOARD SETTINGS
                                            if (bindings.VirtualKeyboardRepeatRate != Enums.KeyboardRepeatType.Native)
                                            {
                                                if (!WriteKeyboardSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                                    return false;
                                                }
                                            }

                                            // MOUSE SETTINGS
                                            if (!IsMouseSettingsDefaults(bindings))
                                            {
                                                if (!WriteMouseSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                                    return false;
                                                }
                                            }
                                        }
                                    }

                                    // SECOND KEYBOARD DEVICE
                                    if (isKeyboardDevice2Present)
                                    {
                                        // Consumer keys use the Multimedia device type and the id
                                        // ending in 2. The variable name repeats the one in the
                                        // block above, but it refers to a separate device.
                                        reWASDConfigJSON_3_0.HardwareDevice device1 = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)(((deviceIndexStart + condition.ControllerFamilyIndex) * 10) + 2), "keyboard", reWASDConfigJSON_3_0.HardwareDeviceType.Multimedia, true);
                                        if (device1 == null)
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                            return false;
                                        }

                                        if (bindings != null)
                                        {
                                            // KEYBOARD SETTINGS
                                            if (bindings.VirtualKeyboardRepeatRate != Enums.KeyboardRepeatType.Native)
                                            {
                                                if (!WriteKeyboardSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                                    return false;
                                                }
                                            }

                                            // MOUSE SETTINGS
                                            if (!IsMouseSettingsDefaults(bindings))
                                            {
                                                if (!WriteMouseSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                                    return false;
                                                }
                                            }
                                        }
                                    }

                                    // MOUSE DEVICE
                                    if (isMouseDevicePresent)
                                    {
                                        // Unlike the two keyboard devices, the mouse device passes
                                        // "mouse" as its type string and null as its
                                        // HardwareDeviceType.
                                        reWASDConfigJSON_3_0.HardwareDevice device1 = GetPeripheralHardware(ref json, (byte)(groupIndexStart + condition.ControllerFamilyIndex), (byte)(((deviceIndexStart + condition.ControllerFamilyIndex) * 10) + 3), "mouse", null, true);
                                        if (device1 == null)
                                        {
                                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device for mask failed");
                                            return false;
                                        }

                                        if (bindings != null)
                                        {
                                            // KEYBOARD SETTINGS
                                            if (bindings.VirtualKeyboardRepeatRate != Enums.KeyboardRepeatType.Native)
                                            {
                                                if (!WriteKeyboardSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                                                    return false;
                                                }
                                            }

                                            // MOUSE SETTINGS
                                            if (!IsMouseSettingsDefaults(bindings))
                                            {
                                                if (!WriteMouseSettings(device1, bindings))
                                                {
                                                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                                                    return false;
                                                }
                                            }
                                        }
                                    }

                                    // Updated for every matching condition, whether or not any
                                    // device was obtained for it.
                                    if (totalDevices < (condition.ControllerFamilyIndex + 1))
                                    {
                                        totalDevices = (byte)(condition.ControllerFamilyIndex + 1);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Other families write nothing and report failure.
                default:
                    return false;
            }

            // Reached only after every matching condition in the collection was processed without
            // a failure.
            return true;

        }

        /// <summary>
        /// Writes the mask devices of the main layer and then Shift1 to Shift4 in that order (the
        /// layers the profile holds), sharing one totalDevices. The first failure stops the sequence, and layers already
        /// written remain in the JSON.
        /// </summary>
        private bool WriteMaskDevices(XBEliteWPF.Infrastructure.KeyBindingsModel.ConfigData bindingsCollections, byte groupIndexStart, byte deviceIndexStart, ControllerFamily controllerFamily, ref byte totalDevices)
        {
            // The main layer, index 0, is always written whatever LayersCount is. Each later index
            // n needs LayersCount > n, so LayersCount 3 writes layers 0, 1 and 2.
            if (!WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.GetShiftMaskBindingCollection(0), groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices))
            {
                return false;
            }

            // The && short-circuits, so a layer beyond LayersCount is never fetched or written and
            // does not count as a failure.
            if (bindingsCollections.LayersCount > 1 && !WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.GetShiftMaskBindingCollection(1), groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices))
            {
                return false;
            }

            if (bindingsCollections.LayersCount > 2 && !WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.GetShiftMaskBindingCollection(2), groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices))
            {
                return false;
            }

            if (bindingsCollections.LayersCount > 3 && !WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.GetShiftMaskBindingCollection(3), groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices))
            {
                return false;
            }

            if (bindingsCollections.LayersCount > 4 && !WriteMaskDevicesInternal(bindingsCollections, bindingsCollections.GetShiftMaskBindingCollection(4), groupIndexStart, deviceIndexStart, controllerFamily, ref totalDevices))
            {
                return false;
            }

            // Because totalDevices goes by ref into every call, it ends at the largest index plus
            // one over all written layers, or at its incoming value if that was larger.
            return true;

        }
    }
}
