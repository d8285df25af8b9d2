/*
 * Copies settings from a parsed RewasdJson configuration into the program's binding collections:
 * mouse and keyboard tuning, config metadata, virtual gamepad type and stick tuning, LED colors
 * per layer, and the single and other activators of a mapping. ReadSettings first writes fixed
 * defaults, then applies the global virtual-mouse block, then the selected hardware device's mouse
 * and keyboard blocks, and reads the config metadata last, so a later valid value overwrites an
 * earlier one. Every numeric field is copied only when it is present and inside a fixed range; a
 * missing or out-of-range value leaves the value already in place. Stick reading copies each X
 * value into its Y twin before reading the Y field, so a missing Y means "same as X".
 * Layer-indexed data uses slot 0 for the default layer and slots 1 to 4 for shift layers.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Common;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Interfaces;
using reWASDCommon.Utils;
using reWASDConfigJSON_3_0;
using ActivatorType = reWASDCommon.Enums.ActivatorType;
using reWASDEngine;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping;
using Condition = reWASDConfigJSON_3_0.Condition;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Builds a MacroSequence for a non-single activator from the mapping's condition mask
        /// (mode, times, pause, delay) and hands it to ReadOtherActivatorsContent, which fills in
        /// the mapped key, jump-to-layer and description through the ref arguments. The method
        /// returns without creating a sequence when the mapping is null, has no mode, converts to
        /// an empty mode name, or pairs hold-until-release or turbo with an activator type other
        /// than Long, Double, Triple or Start. The ref turbo and toggle flags may already have been
        /// written by the mode conversion when the turbo check returns.
        /// </summary>
        private void ReadOtherActivators(ref RewasdJson rewasdJson,
            ActivatorType activatorType,
            Mapping refActivator,
            GamepadButton currButton,
            ref MacroSequence macroSequence,
            ref BaseRewasdMapping mappedKey,
            ref JumpToLayer jumpToLayer,
            ref Boolean turboFlag,
            ref Boolean toggleFlag,
            ref String mappingDescription)
        {
            if (refActivator == null)
            {
                return;
            }

            // The mode is the only mask field required here; times, pause and delay may be absent,
            // and the defaults below then stand.
            if (refActivator.Condition?.Mask?.Activator?.Mode == null)
            {
                return;
            }

            var convertModeToString = ConvertModeToString(refActivator.Condition?.Mask?.Activator?.Mode);
            // An empty string from the conversion ends reading, so a mode that maps to no name
            // yields no sequence and leaves every ref output untouched.
            if (convertModeToString == "")
            {
                return;
            }

            // Decided once per call from the whole document and applied below to the timing values
            // returned by the conversion.
            var isConvertPauseUnitsToMs = IsConvertPauseUnitsToMs(ref rewasdJson);

            // Starting values for a sequence that runs once with no pause;
            // ConvertToMacroSequenceType overwrites them through ref when the params supply times,
            // pause or delay.
            var repeatCount = 1;
            var repeatInterval = 0;
            var turboDelay = 0;
            // Hold-until-release is allowed only for Long, Double, Triple and Start; for example,
            // a Release activator with this mode produces no sequence at all.
            if (convertModeToString == "hold_until_release")
            {
                if (activatorType != ActivatorType.Long
                    && activatorType != ActivatorType.Double
                    && activatorType != ActivatorType.Triple
                    && activatorType != ActivatorType.Start)
                {
                    return;
                }
            }

            var macroSequenceType = ConvertToMacroSequenceType(refActivator.Condition?.Mask?.Activator?.Mode,
                refActivator.Condition?.Mask?.Activator?.Params?.times,
                refActivator.Condition?.Mask?.Activator?.Params?.pause,
                refActivator.Condition?.Mask?.Activator?.Params?.delay,
                ref turboFlag,
                ref toggleFlag,
                ref repeatCount,
                ref repeatInterval,
                ref turboDelay);

            // Multiplies both timing values by ten, so a stored pause of 5 becomes a
            // RepeatInterval of 50.
            if (isConvertPauseUnitsToMs)
            {
                repeatInterval *= 10;
                turboDelay *= 10;
            }

            // Start and Release activators never keep the toggle flag, whatever the mode
            // conversion set.
            if (activatorType == ActivatorType.Start || activatorType == ActivatorType.Release)
            {
                toggleFlag = false;
            }

            // Turbo has the same activator limit as hold-until-release; on return the turbo flag
            // stays true in the caller's variable even though no sequence was built.
            if (turboFlag)
            {
                if (activatorType != ActivatorType.Long
                    && activatorType != ActivatorType.Double
                    && activatorType != ActivatorType.Triple
                    && activatorType != ActivatorType.Start)
                {
                    return;
                }
            }

            // Stores an empty string rather than null, so later IsNullOrEmpty checks and writes
            // see a defined value.
            mappingDescription = !String.IsNullOrEmpty(refActivator.Description) ? refActivator.Description : "";
            // The sequence is created before the content is read so ReadOtherActivatorsContent can
            // fill this object; RepeatCount and RepeatInterval carry the converted and, when
            // requested, scaled values.
            macroSequence = new MacroSequence(currButton, macroSequenceType, activatorType)
            {
                RepeatCount = repeatCount,
                RepeatInterval = repeatInterval
            };

            // The sequence is passed as an object reference while the key, layer jump, flags and
            // description go by ref, so the content reader can replace them for the caller.
            ReadOtherActivatorsContent(ref rewasdJson, activatorType, refActivator, macroSequence,
                ref mappedKey,
                ref jumpToLayer,
                ref turboFlag, ref toggleFlag,
                ref mappingDescription);

        }
        /// <summary>
        /// Maps the device keyboard repeat block onto the virtual keyboard repeat settings using
        /// only four exact pairs: Fixed 0 gives Disabled, Fixed 50 gives Slow, Fixed 10 gives Fast,
        /// Random 30 gives Native. Both mode and value must be present; any other pair leaves rate
        /// and value as they were, which after ReadSettings means Native with 10.
        /// </summary>
        private void FillKeyboardSettings(KeyboardConfig jsonKeyboardConfig, MainXBBindingCollection bindings)
        {
            if (jsonKeyboardConfig != null)
            {
                if (jsonKeyboardConfig.RepeatMode != null && jsonKeyboardConfig.RepeatValue != null)
                {
                    var repeatMode = jsonKeyboardConfig.RepeatMode.GetValueOrDefault();
                    var repeatValue = jsonKeyboardConfig.RepeatValue.GetValueOrDefault();
                    // For example, Fixed with a value of 25 matches none of the three tests below,
                    // so nothing is written.
                    if (repeatMode == RepeatMode.Fixed)
                    {
                        if (repeatValue == 0)
                        {
                            bindings.VirtualKeyboardRepeatRate = KeyboardRepeatType.Disabled;
                            // The matched value is stored next to the rate so the two always agree
                            // for the recognized pairs.
                            bindings.VirtualKeyboardRepeatValue = (ushort)repeatValue;
                        }
                        if (repeatValue == 50)
                        {
                            bindings.VirtualKeyboardRepeatRate = KeyboardRepeatType.Slow;
                            bindings.VirtualKeyboardRepeatValue = (ushort)repeatValue;
                        }
                        if (repeatValue == 10)
                        {
                            bindings.VirtualKeyboardRepeatRate = KeyboardRepeatType.Fast;
                            bindings.VirtualKeyboardRepeatValue = (ushort)repeatValue;
                        }
                    }
                    else
                    if (repeatMode == RepeatMode.Random && repeatValue == 30)
                    {
                        // Random mode is recognized only with the value 30; Random with any other
                        // value changes nothing.
                        bindings.VirtualKeyboardRepeatRate = KeyboardRepeatType.Native;
                        bindings.VirtualKeyboardRepeatValue = (ushort)repeatValue;
                    }
                }
            }
        }
        /// <summary>
        /// Copies four mouse values, each tested on its own so one bad field does not block the
        /// others. Sensitivity must be 1 to 100, deflection and wheel deflection 1 to 16, and
        /// acceleration 0 to 16. A null config or a missing field keeps the current value, which is
        /// either a ReadSettings default or a value set by an earlier call.
        /// </summary>
        private void FillMouseSettings(MouseConfig jsonMouseConfig, MainXBBindingCollection bindings)
        {
            if (jsonMouseConfig != null)
            {
                {
                    // The bare braces scope each block so every field can reuse the name _tmp.
                    var _tmp  = jsonMouseConfig.Sensitivity;
                    if (_tmp != null)
                    {
                        var curInt = _tmp.GetValueOrDefault();
                        var curValue = (UInt16) curInt;
                        // The range is tested on the value after the UInt16 cast; 0 and 101 are
                        // ignored, while 1 and 100 are stored.
                        if (curValue > 0 && curValue <= 100)
                        {
                            bindings.MouseSensitivity = curValue;
                        }
                    }
                }
                {
                    var _tmp  = jsonMouseConfig.Deflection;
                    if (_tmp != null)
                    {
                        var curInt = _tmp.GetValueOrDefault();
                        var curValue = (UInt16)curInt;
                        // Zero deflection is rejected, so a stored deflection is never 0.
                        if (curValue > 0 && curValue <= 16)
                        {
                            bindings.MouseDeflection = curValue;
                        }
                    }
                }
                {
                    var _tmp  = jsonMouseConfig.WheelDeflection;
                    if (_tmp != null)
                    {
                        var curInt = _tmp.GetValueOrDefault();
                        var curValue = (UInt16)curInt;
                        if (curValue > 0 && curValue <= 16)
                        {
                            bindings.WheelDeflection = curValue;
                        }
                    }
                }
                {
                    var _tmp  = jsonMouseConfig.Acceleration;
                    if (_tmp != null)
                    {
                        var curInt = _tmp.GetValueOrDefault();
                        var curValue = (UInt16) curInt;
                        // Unlike the other three fields, zero is accepted here, so acceleration
                        // can be switched off.
                        if (curValue <= 16)
                        {
                            bindings.MouseAcceleration = curValue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the config metadata block (process names, comment, app name, author, description)
        /// into the bindings. If the block is missing nothing changes. Process names are replaced
        /// as a whole, while comment, author and description are overwritten only by non-empty
        /// values.
        /// </summary>
        private void ReadConfigSettings(ref RewasdJson rewasdJson, MainXBBindingCollection bindings)
        {
            var jsonConfig = JsonGetConfig(ref rewasdJson);
            if (jsonConfig != null)
            {
                // Creates the list when absent so the Clear and Add calls below cannot hit null.
                if (bindings.ProcessNames == null)
                {
                    bindings.ProcessNames = new List<String>();
                }
                // Names from any earlier load are dropped even when the JSON list turns out to be
                // empty.
                bindings.ProcessNames.Clear();
                // A null list makes the null-conditional count null, the comparison false, and the
                // loop is skipped.
                if (jsonConfig.ProcessNames?.Count > 0)
                {
                    foreach (var currProcessName in jsonConfig.ProcessNames)
                    {
                        // Null or empty entries are skipped, so the resulting list holds only
                        // non-empty names.
                        if (!String.IsNullOrEmpty(currProcessName))
                        {
                            bindings.ProcessNames.Add(currProcessName);
                        }
                    }
                }
                if (!String.IsNullOrEmpty(jsonConfig.Comment))
                {
                    bindings.Comment = jsonConfig.Comment;
                }
                if (!String.IsNullOrEmpty(jsonConfig.AppName))
                {
                    bindings.AppName = jsonConfig.AppName;
                }
                else
                if (!String.IsNullOrEmpty(bindings.Comment) && bindings.Comment.StartsWith("Custom configuration to play "))
                {
                    // Reads bindings.Comment, which at this point is either the JSON comment just
                    // copied or the value already held if the JSON comment was empty.
                    var convertedAppName = bindings.Comment;
                    // Strips the fixed prefix by its length; for example, "Custom configuration to
                    // play Racer" yields the app name "Racer".
                    bindings.AppName = convertedAppName.Remove(0, "Custom configuration to play ".Length);  
                }
                else
                {
                    // Used when there is neither a JSON app name nor a comment with the prefix.
                    bindings.AppName = "Game";
                }
                if (!String.IsNullOrEmpty(jsonConfig.Author))
                {
                    bindings.Author = jsonConfig.Author;
                }
                if (!String.IsNullOrEmpty(jsonConfig.Description))
                {
                    bindings.Description = jsonConfig.Description;
                }
            }
        }
        /// <summary>
        /// Resets the mouse and keyboard values to defaults, then applies the global mouse block,
        /// then the mouse and keyboard blocks of the hardware device chosen by deviceIndex, then
        /// the metadata. A null document or null bindings returns before any default is written.
        /// </summary>
        private void ReadSettings(Byte deviceIndex, ref RewasdJson rewasdJson, MainXBBindingCollection bindings)
        {
            if (rewasdJson == null || bindings == null)
            {
                return;
            }

            // Defaults are rewritten on each call so values from an earlier load do not survive,
            // because the Fill methods only overwrite on valid input; each default lies inside the
            // range its Fill method accepts.
            bindings.MouseSensitivity = 4;
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;
            bindings.VirtualKeyboardRepeatRate = KeyboardRepeatType.Native;
            bindings.VirtualKeyboardRepeatValue = 10;

            //Global mouse setting
            var jsonMouseConfig = JsonGetDevicesVirtualMouseConfig(ref rewasdJson);
            // Global values go first so that a valid per-device value read afterwards overwrites
            // them.
            FillMouseSettings(jsonMouseConfig, bindings);

            //Per-device mouse settings
            var jsonDevicesHardwareList = JsonGetDevicesHardwareList(ref rewasdJson);
            if (jsonDevicesHardwareList != null && jsonDevicesHardwareList.Count > 0)
            {
                // If no device matches deviceIndex the result is null and both per-device blocks
                // below are skipped.
                var jsonCurrentHardwareDevice = JsonGetDeviceHardware(deviceIndex, ref jsonDevicesHardwareList);
                if (jsonCurrentHardwareDevice?.Mouse?.Config != null)
                {
                    var mouseConfig = jsonCurrentHardwareDevice?.Mouse?.Config;
                    FillMouseSettings(mouseConfig, bindings);
                }

                if (jsonCurrentHardwareDevice?.Keyboard?.Config != null)
                {
                    var keyboardConfig = jsonCurrentHardwareDevice?.Keyboard?.Config;
                    // Keyboard repeat is read only from the per-device block; there is no global
                    // keyboard step.
                    FillKeyboardSettings(keyboardConfig, bindings);
                }
            }

            // Metadata does not depend on the device and is read even when the hardware list is
            // empty.
            ReadConfigSettings(ref rewasdJson, bindings);
        }
        /// <summary>
        /// Copies the tuning of one virtual stick with fixed upper bounds: deflections up to 32768,
        /// initial speed up to 16, acceleration up to 4, multipliers up to 5, and flash deadzone up
        /// to 1500 only when externalNintendoSwitchPro is true. Each Y value starts as a copy of
        /// its X value and is replaced only by a Y field that differs from X and is in range; a
        /// replacement also clears IsRadial. For example, InitialDeflection 1000 with
        /// InitialDeflectionY 2000 gives Y 2000 and IsRadial false, while Y 1000 leaves IsRadial
        /// unchanged. IsRadial is never set to true here.
        /// </summary>
        private void ReadVirtualDeviceStickSettingsInternal(VirtualStick jsonVirtualStick, VirtualStickSettings virtualStickSettings, Boolean externalNintendoSwitchPro)
        {
            if (jsonVirtualStick == null || virtualStickSettings == null)
            {
                return;
            }

            {
                var _tmp  = jsonVirtualStick.InitialDeflection;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.InitialDeflection;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt <= 32768)
                        {
                            virtualStickSettings.InitialDeflection = (UInt32) tmpUInt;
                        }
                    }
                }
            }

            // The copy comes after the X read, so if the X field was missing or out of range, Y
            // takes the X value already held.
            virtualStickSettings.InitialDeflectionY = virtualStickSettings.InitialDeflection;
            {
                var _tmp  = jsonVirtualStick.InitialDeflectionY;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.InitialDeflectionY;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        // A Y equal to X is skipped because the copy above already produced that
                        // value and it should not clear IsRadial.
                        if (tmpUInt != virtualStickSettings.InitialDeflection && tmpUInt <= 32768)
                        {
                            virtualStickSettings.InitialDeflectionY = (UInt32)tmpUInt;
                            if (tmpUInt != virtualStickSettings.InitialDeflection)
                            {
                                virtualStickSettings.IsRadial = false;
                            }
                        }
                    }
                }
            }

            {
                var _tmp  = jsonVirtualStick.MaxDeflection;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.MaxDeflection;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt <= 32768)
                        {
                            virtualStickSettings.MaxDeflection = (UInt32)tmpUInt;
                        }
                    }
                }
            }

            // No Y field is read for maximum deflection, so its Y twin always equals the X value.
            virtualStickSettings.MaxDeflectionY = virtualStickSettings.MaxDeflection;

            {
                var _tmp  = jsonVirtualStick.InitialSpeed;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.InitialSpeed;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt <= 16)
                        {
                            virtualStickSettings.InitialSpeed = (UInt32)tmpUInt;
                        }
                    }
                }
            }

            // Same X-then-Y rule as deflection, with speeds limited to 0 to 16.
            virtualStickSettings.InitialSpeedY = virtualStickSettings.InitialSpeed;
            {
                var _tmp  = jsonVirtualStick.InitialSpeedY;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.InitialSpeedY;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt != virtualStickSettings.InitialSpeed && tmpUInt <= 16)
                        {
                            virtualStickSettings.InitialSpeedY = (UInt32)tmpUInt;
                            if (tmpUInt != virtualStickSettings.InitialSpeed)
                            {
                                virtualStickSettings.IsRadial = false;
                            }
                        }
                    }
                }
            }

            {
                var _tmp  = jsonVirtualStick.Acceleration;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.Acceleration;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt <= 4)
                        {
                            virtualStickSettings.Acceleration = (UInt32)tmpUInt;
                        }
                    }
                }
            }
            // Same X-then-Y rule, with acceleration limited to 0 to 4.
            virtualStickSettings.AccelerationY = virtualStickSettings.Acceleration;
            {
                var _tmp  = jsonVirtualStick.AccelerationY;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.AccelerationY;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt != virtualStickSettings.Acceleration && tmpUInt <= 4)
                        {
                            virtualStickSettings.AccelerationY = (UInt32)tmpUInt;
                            if (tmpUInt != virtualStickSettings.Acceleration)
                            {
                                virtualStickSettings.IsRadial = false;
                            }
                        }
                    }
                }
            }

            {
                var _tmp  = jsonVirtualStick.MultiplierX;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.MultiplierX;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt <= 5)
                        {
                            virtualStickSettings.MultiplierX = (UInt32)tmpUInt;
                        }
                    }
                }
            }

            // Same X-then-Y rule, with multipliers limited to 0 to 5.
            virtualStickSettings.MultiplierY = virtualStickSettings.MultiplierX;
            {
                var _tmp  = jsonVirtualStick.MultiplierY;
                if (_tmp != null)
                {
                    _tmp = jsonVirtualStick.MultiplierY;
                    if (_tmp != null)
                    {
                        var tmpUInt = _tmp.GetValueOrDefault();
                        if (tmpUInt != virtualStickSettings.MultiplierX && tmpUInt <= 5)
                        {
                            virtualStickSettings.MultiplierY = (UInt32)tmpUInt;
                            if (tmpUInt != virtualStickSettings.MultiplierX)
                            {
                                virtualStickSettings.IsRadial = false;
                            }
                        }
                    }
                }
            }

            // The flash deadzone is read only for an external Switch Pro pad; in every other case
            // the current setting is kept.
            if (externalNintendoSwitchPro)
            {
                {
                    var _tmp  = jsonVirtualStick.FlashDeadzone;
                    if (_tmp != null)
                    {
                        _tmp = jsonVirtualStick.FlashDeadzone;
                        if (_tmp != null)
                        {
                            var tmpUShort = _tmp.GetValueOrDefault();
                            if (tmpUShort <= 1500)
                            {
                                virtualStickSettings.NintendoSwitchProStickFlashDeadzone = (UInt16)tmpUShort;
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Picks the first stick named Left and the first named Right from the JSON list and reads
        /// each into the matching virtual stick. Later duplicates of a side are ignored, and a side
        /// missing from the list keeps its current settings.
        /// </summary>
        private void ReadVirtualDeviceSticksSettingsInternal(List<VirtualStick> jsonVirtualSticks, VirtualSticks virtualSticks, Boolean externalNintendoSwitchPro = false)
        {
            if (jsonVirtualSticks == null || virtualSticks == null)
            {
                return;
            }

            var jsonVirtualStickLeft = jsonVirtualSticks.Find(delegate(VirtualStick x) { return x.Name == LeftRightEnum.Left; });
            var jsonVirtualStickRight = jsonVirtualSticks.Find(delegate(VirtualStick x) { return x.Name == LeftRightEnum.Right; });

            if (jsonVirtualStickLeft != null)
            {
                ReadVirtualDeviceStickSettingsInternal(jsonVirtualStickLeft, virtualSticks.VirtualLeftStick, externalNintendoSwitchPro);
            }

            if (jsonVirtualStickRight != null)
            {
                ReadVirtualDeviceStickSettingsInternal(jsonVirtualStickRight, virtualSticks.VirtualRightStick, externalNintendoSwitchPro);
            }
        }
        /// <summary>
        /// Reads the default layer's sticks into MainVirtualSticks and each shift layer 1 to 4 into
        /// GetShiftVirtualSticks of that number. Only the default layer passes
        /// externalNintendoSwitchPro; shift layers use the false default, so the flash deadzone is
        /// read only for the default layer.
        /// </summary>
        private void ReadVirtualDeviceSticksSettings(ref GamepadElement virtualGamepad, ConfigData bindingsCollections, Boolean externalNintendoSwitchPro)
        {
            // virtualGamepad is not null-checked here; ReadVirtualDeviceSettings calls this only
            // after finding a gamepad.
            if (virtualGamepad.Default != null)
            {
                if (virtualGamepad.Default.Sticks?.Count > 0)
                {
                    ReadVirtualDeviceSticksSettingsInternal(virtualGamepad.Default.Sticks, bindingsCollections.MainVirtualSticks, externalNintendoSwitchPro);
                }
            }
            if (virtualGamepad.Shifts != null)
            {
                //Shift 1
                var jsonVirtualSticksForShift1 = virtualGamepad.Shifts.Find(delegate(GamepadShift x) { return x.ShiftId == 1 && x.Sticks?.Count > 0; })?.Sticks;
                if (jsonVirtualSticksForShift1 != null)
                {
                    ReadVirtualDeviceSticksSettingsInternal(jsonVirtualSticksForShift1, bindingsCollections.GetShiftVirtualSticks(1));
                }
                
                //Shift 2
                var jsonVirtualSticksForShift2 = virtualGamepad.Shifts.Find(delegate (GamepadShift x) { return x.ShiftId == 2 && x.Sticks?.Count > 0; })?.Sticks;
                if (jsonVirtualSticksForShift2 != null)
                {
                    ReadVirtualDeviceSticksSettingsInternal(jsonVirtualSticksForShift2, bindingsCollections.GetShiftVirtualSticks(2));
                }
                
                //Shift 3
                var jsonVirtualSticksForShift3 = virtualGamepad.Shifts.Find(delegate (GamepadShift x) { return x.ShiftId == 3 && x.Sticks?.Count > 0; })?.Sticks;
                if (jsonVirtualSticksForShift3 != null)
                {
                    ReadVirtualDeviceSticksSettingsInternal(jsonVirtualSticksForShift3, bindingsCollections.GetShiftVirtualSticks(3));
                }

                //Shift 4
                var jsonVirtualSticksForShift4 = virtualGamepad.Shifts.Find(delegate (GamepadShift x) { return x.ShiftId == 4 && x.Sticks?.Count > 0; })?.Sticks;
                if (jsonVirtualSticksForShift4 != null)
                {
                    ReadVirtualDeviceSticksSettingsInternal(jsonVirtualSticksForShift4, bindingsCollections.GetShiftVirtualSticks(4));
                }
            }
        }
        /// <summary>
        /// Converts the JSON LED mode to the program's mode one to one for six values; any other
        /// value falls back to Solid.
        /// </summary>
        private LEDColorMode LedConvertMode(LedDefaultMode ledColorMode)
        {
            switch (ledColorMode)
            {
                case LedDefaultMode.Solid:
                    return LEDColorMode.Solid;
                case LedDefaultMode.Shimmer:
                    return LEDColorMode.Shimmer;
                case LedDefaultMode.Heartbeat:
                    return LEDColorMode.Heartbeat;
                case LedDefaultMode.Stroboscope:
                    return LEDColorMode.Stroboscope;
                case LedDefaultMode.Rainbow:
                    return LEDColorMode.Rainbow;
                case LedDefaultMode.Breath:
                    return LEDColorMode.Breath;
                default:
                    return LEDColorMode.Solid;
            }
        }
        /// <summary>
        /// Applies one shift layer's LED entry: mode, loop (a missing loop means false) and the
        /// first color. The color is used only when the first entry has exactly three components in
        /// R, G, B order, each cast to Byte; otherwise the current color is kept.
        /// </summary>
        private void ReadLEDSettingsInternal(LED.Settings.LEDSettingsBasic ledSettingsPerCollection, LedShiftElement ledShiftElement)
        {
            ledSettingsPerCollection.LEDColorMode = LedConvertMode(ledShiftElement.Mode);
            ledSettingsPerCollection.IsLoop = ledShiftElement.Loop != null && ledShiftElement.Loop.GetValueOrDefault();
            if (ledShiftElement.Colors?.Count > 0)
            {
                if (ledShiftElement.Colors[0]?.Count == 3)
                {
                    var colorR = ledShiftElement.Colors[0][0];
                    var colorG = ledShiftElement.Colors[0][1];
                    var colorB = ledShiftElement.Colors[0][2];
                    // Built as a WPF Color and then wrapped in zColor, the type the LED settings
                    // store.
                    System.Windows.Media.Color curColor = System.Windows.Media.Color.FromRgb((Byte)colorR, (Byte)colorG, (Byte)colorB);
                    ledSettingsPerCollection.LEDColor = new zColor(curColor);
                }
            }
        }
        /// <summary>
        /// Reads the LED block into AdditionalData, using slot 0 for the default layer and slots 1
        /// to 4 for shifts 1 to 4, so the collection is indexed up to 4. The default layer uses the
        /// same mode, loop and three-component color rules as ReadLEDSettingsInternal. Shift
        /// entries with other ids are skipped, and a later entry with the same id overwrites an
        /// earlier one.
        /// </summary>
        private void ReadLEDSettings(ref RewasdJson rewasdJson, ConfigData bindingsCollections)
        {
            if (rewasdJson == null || bindingsCollections == null)
            {
                return;
            }

            var jsonLedConfig = JsonGetConfigLedClass(ref rewasdJson);
            if (jsonLedConfig == null)
            {
                return;
            }

            //Default led
            var ledDefault = JsonGetConfigLedDefaultClass(ref jsonLedConfig);
            if (ledDefault != null)
            {
                // Default-layer mode and loop are set whenever the default block exists, even if
                // it carries no usable color.
                bindingsCollections.AdditionalData[0].LEDSettings.LEDColorMode = LedConvertMode(ledDefault.Mode);
                bindingsCollections.AdditionalData[0].LEDSettings.IsLoop = ledDefault.Loop != null && ledDefault.Loop.GetValueOrDefault();
                if (ledDefault.Colors?.Count > 0)
                {
                    if (ledDefault.Colors[0]?.Count == 3)
                    {
                        var colorR = ledDefault.Colors[0][0];
                        var colorG = ledDefault.Colors[0][1];
                        var colorB = ledDefault.Colors[0][2];
                        System.Windows.Media.Color curColor = System.Windows.Media.Color.FromRgb((Byte)colorR, (Byte)colorG, (Byte)colorB);
                        bindingsCollections.AdditionalData[0].LEDSettings.LEDColor = new zColor(curColor);
                    }
                }
            }

            // A missing shift list ends reading after the default layer has been applied.
            var jsonLedShiftElementList = JsonGetConfigLedShiftElementList(ref jsonLedConfig);
            if (jsonLedShiftElementList == null)
            {
                return;
            }

            //Shifts
            foreach (var currShiftLed in jsonLedShiftElementList)
            {
                var shiftNumber = currShiftLed.ShiftId;
                switch (shiftNumber)
                {
                    case 1:
                        ReadLEDSettingsInternal(bindingsCollections.AdditionalData[1].LEDSettings, currShiftLed);
                        break;
                    case 2:
                        ReadLEDSettingsInternal(bindingsCollections.AdditionalData[2].LEDSettings, currShiftLed);
                        break;
                    case 3:
                        ReadLEDSettingsInternal(bindingsCollections.AdditionalData[3].LEDSettings, currShiftLed);
                        break;
                    case 4:
                        ReadLEDSettingsInternal(bindingsCollections.AdditionalData[4].LEDSettings, currShiftLed);
                        break;
                }
            }
        }
        /// <summary>
        /// Reads the virtual gamepad with Id 1 only: its type, its external and UDP flags, and then
        /// its stick tuning. A type outside the five handled cases leaves VirtualGamepadType as it
        /// was.
        /// </summary>
        private void ReadVirtualDeviceSettings(ref RewasdJson rewasdJson, ConfigData bindingsCollections)
        {
            if (rewasdJson == null || bindingsCollections == null)
            {
                return;
            }
            var jsonDevicesVirtualGamepadList = JsonGetDevicesVirtualGamepad(ref rewasdJson);
            if (jsonDevicesVirtualGamepadList != null && jsonDevicesVirtualGamepadList.Count > 0)
            {
                var virtualGamepad = jsonDevicesVirtualGamepadList.Find(delegate (GamepadElement x) { return x.Id == 1; });
                if (virtualGamepad != null)
                {
                    switch (virtualGamepad.Type)
                    {
                        case GamepadType.The360:
                            bindingsCollections.VirtualGamepadType = VirtualGamepadType.Xbox360;
                            break;
                        case GamepadType.Ds4:
                            bindingsCollections.VirtualGamepadType = VirtualGamepadType.SonyDualshock4;
                            break;
                        case GamepadType.Ds3:
                            bindingsCollections.VirtualGamepadType = VirtualGamepadType.SonyDualshock3;
                            break;
                        case GamepadType.XboxOneBT:
                            bindingsCollections.VirtualGamepadType = VirtualGamepadType.XboxOneBT;
                            break;
                        case GamepadType.NintendoSwitchPro:
                            bindingsCollections.VirtualGamepadType = VirtualGamepadType.NintendoSwitchPro;
                            break;
                    }
                    if (virtualGamepad.External != null && virtualGamepad.External.GetValueOrDefault() == true)
                    {
                        // External is honored only when the resulting type is one of the five set
                        // above; IsExternal is never reset to false here.
                        if (bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock4
                            || bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock3
                            || bindingsCollections.VirtualGamepadType == VirtualGamepadType.XboxOneBT
                            || bindingsCollections.VirtualGamepadType == VirtualGamepadType.NintendoSwitchPro
                            || bindingsCollections.VirtualGamepadType == VirtualGamepadType.Xbox360
                            )
                        {
                            bindingsCollections.IsExternal = true;
                        }
                    }
                    // UDP is accepted only for a non-external DualShock 4; for example, a DS4
                    // marked both external and UDP gets IsExternal true and IsUdpPresent left
                    // untouched.
                    if (virtualGamepad.Udp != null && virtualGamepad.Udp.GetValueOrDefault() == true)
                    {
                        if (!bindingsCollections.IsExternal)
                        {
                            if (bindingsCollections.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                            {
                                bindingsCollections.IsUdpPresent = true;
                            }
                        }
                    }

                    // A failure while reading sticks is traced and swallowed, so type and flags
                    // already read stay in place and loading goes on.
                    try
                    {
                        // The Switch Pro flag is computed after IsExternal is settled, so only an
                        // external Switch Pro pad gets its flash deadzone read.
                        ReadVirtualDeviceSticksSettings(ref virtualGamepad, bindingsCollections, 
                                bindingsCollections.IsExternal && bindingsCollections.VirtualGamepadType == VirtualGamepadType.NintendoSwitchPro);
                    }
                    catch (Exception exc)
                    {
                        Tracer.TraceException(exc, "ReadVirtualDeviceSettings");
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: ReadVirtualDeviceSticksSettings failed", false);
                    }
                }
            }
        }
        /// <summary>
        /// Reads one stick zone or direction mapping as the Single activator of a button.
        /// ReadSingleActivator fills fresh locals; the sequence keys are then fixed up and the
        /// flags optionally forced off. A binding is stored only when there is a mapped key or a
        /// valid macro sequence, and any earlier Single binding for the button is then replaced.
        /// </summary>
        private void ReadStickZoneAndDirectionSingleActivator(ref RewasdJson rewasdJson, ref BaseXBBindingCollection bindings, 
            Mapping mapping, 
            GamepadButton button, GamepadButtonDescription curButtonDescription,
            String mappingDescription,
            Boolean resetTurboFlag = false, Boolean resetToggleFlag = false)
        {
            BaseRewasdMapping mappedKey = null;
            MacroSequence macroSequence = null;
            JumpToLayer jumpToLayer = null;

            var turboFlag = false;
            var toggleFlag = false;

            ReadSingleActivator(ref rewasdJson, mapping, 
                                button, ref macroSequence, ref mappedKey, ref jumpToLayer, 
                                ref turboFlag, ref toggleFlag,
                                ref mappingDescription);

            // Runs before the validity test below, so IsMacroSequenceValid judges the fixed-up
            // sequence.
            macroSequence?.FixMacroSequenceKeys();

            // Lets the caller strip turbo or toggle even when the mapping's mode set them.
            if (resetTurboFlag)
            {
                turboFlag = false;
            }

            if (resetToggleFlag)
            {
                toggleFlag = false;
            }

            //No JumpToLayer binding in universal !
            if (mappedKey != null || (macroSequence != null && macroSequence.IsMacroSequenceValid()))
            {
                var curBinding = bindings[button];
                curBinding.ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button,
                                                                                                            ActivatorType.Single,
                                                                                                            macroSequence,
                                                                                                            mappedKey,
                                                                                                            mappingDescription);

                if (mappedKey != null)
                {
                    // A null sequence makes the test false; only a key paired with an existing
                    // empty sequence is switched to hold-until-release.
                    if (macroSequence?.Count == 0)
                    {
                        curBinding.ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                    }
                }

                // The same flag values go to both the local setters and the compiler fields, so
                // the two agree after loading.
                curBinding.SingleActivator.SetIsTurboLocal(turboFlag);
                curBinding.SingleActivator.SetIsToggleLocal(toggleFlag);
                curBinding.SingleActivator.turboFlagForCompiler = turboFlag;
                curBinding.SingleActivator.toggleFlagForCompiler = toggleFlag;

                if (turboFlag || toggleFlag)
                {
                    if (turboFlag && macroSequence != null)
                    {
                        // The turbo delay comes from the sequence and is cast to UInt32; with no
                        // sequence the activator's TurboDelay keeps its current value.
                        curBinding.SingleActivator.TurboDelay = (UInt32)macroSequence.TurboDelay;
                    }
                    // A turbo or toggle binding gets a count of 1 and an interval of 0, so no
                    // repeat values from the mode params remain on it.
                    curBinding.SingleActivator.MacroSequence.RepeatCount = 1;
                    curBinding.SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            // mappingDescription may have been replaced through ref by ReadSingleActivator, so the
            // text written here is the one the mapping supplied; this step runs whether or not a
            // binding was stored above.
            if (!String.IsNullOrEmpty(mappingDescription))
            {
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
            }
        }
    }
}
