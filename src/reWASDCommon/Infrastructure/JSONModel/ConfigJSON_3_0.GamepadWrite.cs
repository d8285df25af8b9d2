/*
 * The gamepad parts of the 3.0 writer that WriteGamepadBindingsToFile and the mouse writer call:
 * the layer's button mappings, the hardware remaps and unmaps, and the device settings (vibration,
 * gyro, stick curves and sensitivities, adaptive triggers). Each writes what the matching reader
 * reads back, and only what differs from the defaults.
 */
using BelsaZo;
using reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using AdaptiveTriggerSettings = reWASDCommon.Infrastructure.KeyBindingsModel.AdaptiveTriggerSettings;
using VibrationSettings = reWASDCommon.Infrastructure.KeyBindingsModel.VibrationSettings;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes the mapping and activators of every button of the layer that has a mapping, a
        /// zero rumble or a description (the buttons WriteGamepadBindingsToFile gave a mask). A
        /// shift layer skips what it inherits from the main layer: bindings marked inherited and,
        /// when the flags say they equal the main layer's, the stick clicks, the stick zones and
        /// the stick directions. Mouse stick and wheel bindings belong to the mouse writer.
        /// </summary>
        private bool WriteBaseGamepadBindingCollection(byte deviceIndex, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators,
            bool isClickActivatorsEqual = false, bool isAltClickActivatorsAllEqual = false, bool isLeftStickDirectionalGroupEqual = false,
            bool isRightClickActivatorsEqual = false, bool isRightAltClickActivatorsAllEqual = false, bool isRightStickDirectionalGroupEqual = false)
        {
            if (bindings == null)
            {
                return false;
            }

            var isShift = bindings.IsShiftCollection;
            var shiftNum = isShift ? (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1) : ShiftModificatorNum.Shift1;

            // A copy, because the writers look bindings up through the layer's indexer, which adds
            // a binding for a button it does not hold yet.
            foreach (XBBinding binding in bindings.ToList())
            {
                var button = binding.GamepadButton;
                if (button == GamepadButton.BTN_EMPTY || button.IsMouseStick() || button.IsMouseScroll())
                {
                    continue;
                }

                if (isShift)
                {
                    if (binding.IsInheritedBinding ||
                        button == GamepadButton.BUTTON_9 && isClickActivatorsEqual ||
                        button == GamepadButton.BUTTON_10 && isRightClickActivatorsEqual ||
                        IsLeftStickZone(button) && isAltClickActivatorsAllEqual ||
                        IsRightStickZone(button) && isRightAltClickActivatorsAllEqual ||
                        IsLeftStickDirection(button) && isLeftStickDirectionalGroupEqual ||
                        IsRightStickDirection(button) && isRightStickDirectionalGroupEqual)
                    {
                        continue;
                    }
                }

                if (!IsMappingExist(binding, true) && !IsZeroRumbleExist(binding) && !binding.IsAnyActivatorDescriptionPresent)
                {
                    continue;
                }

                if (button >= GamepadButton.BTN_LEFT_TRIGGER && button <= GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                {
                    WriteGamepadMappedTrigger(deviceIndex, binding, isShift, shiftNum);
                }
                else
                {
                    WriteGamepadMappedButton(deviceIndex, binding, isShift, shiftNum);
                    WriteGamepadMappedButtonActivators(deviceIndex, binding, isShift, shiftNum);
                }
            }

            return true;
        }

        private static bool IsLeftStickZone(GamepadButton button) =>
            button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW || button == GamepadButton.BTN_LEFT_THUMBSTICK_MED || button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH;

        private static bool IsRightStickZone(GamepadButton button) =>
            button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW || button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED || button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH;

        private static bool IsLeftStickDirection(GamepadButton button) =>
            button >= GamepadButton.BTN_LEFT_THUMBSTICK_UP && button <= GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT;

        private static bool IsRightStickDirection(GamepadButton button) =>
            button >= GamepadButton.BTN_RIGHT_THUMBSTICK_UP && button <= GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT;

        /// <summary>
        /// Writes the layer's hardware changes: each button remapped to another or unmapped (stick
        /// directions are left to the stick entries), a stick switched off as a whole, and a stick
        /// axis inverted. A shift layer skips the bindings it inherits.
        /// </summary>
        private bool WriteHardware(byte deviceIndex, BaseXBBindingCollection bindings)
        {
            var json = JsonGet(true);
            var mappingList = json == null ? null : JsonGetMappingList(ref json, true);
            if (mappingList == null)
            {
                return false;
            }

            var isShift = bindings.IsShiftCollection;
            var shiftNum = isShift ? (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1) : ShiftModificatorNum.Shift1;

            foreach (XBBinding binding in bindings.ToList())
            {
                var button = binding.GamepadButton;
                if (button == GamepadButton.BTN_EMPTY || button.IsMouseStick() || button.IsMouseScroll() ||
                    IsLeftStickDirection(button) || IsRightStickDirection(button) || isShift && binding.IsInheritedBinding)
                {
                    continue;
                }

                if (IsHWMappingExist(binding))
                {
                    WriteGamepadButtonHardware(deviceIndex, binding, isShift, shiftNum);
                }
            }

            WriteStickHardware(deviceIndex, bindings.LeftStickDirectionalGroup, StickEnum.Left, "stick-left", Element.StickLeftUp, Element.StickLeftLeft, isShift, shiftNum, mappingList);
            WriteStickHardware(deviceIndex, bindings.RightStickDirectionalGroup, StickEnum.Right, "stick-right", Element.StickRightUp, Element.StickRightLeft, isShift, shiftNum, mappingList);
            return true;
        }

        /// <summary>
        /// A stick switched off becomes the two axis unmaps the reader looks for; an inverted axis
        /// becomes its up (or left) direction switched off.
        /// </summary>
        private void WriteStickHardware(byte deviceIndex, BaseDirectionalGroup stick, StickEnum stickEnum, string stickElement, Element upElement, Element leftElement,
            bool isShift, ShiftModificatorNum shiftNum, List<Mapping> mappingList)
        {
            if (stick.IsUnmapped)
            {
                mappingList.Add(PrepareStickAxisUnmapMapping(deviceIndex, stickEnum, reWASDCommon.Infrastructure.Enums.Axis.X, isShift, shiftNum));
                mappingList.Add(PrepareStickAxisUnmapMapping(deviceIndex, stickEnum, reWASDCommon.Infrastructure.Enums.Axis.Y, isShift, shiftNum));
                return;
            }

            if (Equals(stick.UpDirectionValue.RemapedTo, stick.DownDirectionValue.GamepadButtonDescription) &&
                Equals(stick.DownDirectionValue.RemapedTo, stick.UpDirectionValue.GamepadButtonDescription))
            {
                mappingList.Add(PrepareDisabledSourceMapping(deviceIndex, null, upElement, isShift, shiftNum));
            }

            if (Equals(stick.LeftDirectionValue.RemapedTo, stick.RightDirectionValue.GamepadButtonDescription) &&
                Equals(stick.RightDirectionValue.RemapedTo, stick.LeftDirectionValue.GamepadButtonDescription))
            {
                mappingList.Add(PrepareDisabledSourceMapping(deviceIndex, null, leftElement, isShift, shiftNum));
            }
        }

        /// <summary>
        /// One axis of a stick switched off: the X axis names the stick ("stick-left", "stick-mouse"
        /// ...), the Y axis names no element, as the reader pairs them. The source device is the
        /// config's device index.
        /// </summary>
        private Mapping PrepareStickAxisUnmapMapping(byte deviceIndex, StickEnum stick, reWASDCommon.Infrastructure.Enums.Axis axis, bool isShift, ShiftModificatorNum shiftNum)
        {
            var stickElement = axis == reWASDCommon.Infrastructure.Enums.Axis.X ? "stick-" + stick.ToString().ToLowerInvariant() : null;
            return PrepareDisabledSourceMapping(deviceIndex, stickElement, null, isShift, shiftNum);
        }

        private static Mapping PrepareDisabledSourceMapping(byte deviceIndex, string element, Element? itemElement, bool isShift, ShiftModificatorNum shiftNum)
        {
            // Every mapping carries a condition (the readers pick layers by Condition.ShiftId); on
            // the main layer it is empty.
            var mapping = new Mapping
            {
                Condition = new Condition(),
                Source = new MappingSource { DeviceId = deviceIndex, Element = element, ItemElement = itemElement },
                Action = new MappingAction { IsDisabled = true }
            };
            if (isShift)
            {
                mapping.Condition.ShiftId = (int)shiftNum + 1;
            }

            return mapping;
        }

        /// <summary>
        /// A gamepad button's hardware remap, in the form ReadButtonHardwareRemap reads: the
        /// condition names the device (counted from 1) and the button, the hardware part says
        /// Unmap or gives the button it is sent as.
        /// </summary>
        private void WriteGamepadButtonHardware(byte deviceIndex, XBBinding binding, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            var json = JsonGet(true);
            var mappingList = json == null ? null : JsonGetMappingList(ref json, true);
            if (mappingList == null)
            {
                return;
            }

            var mapping = new Mapping
            {
                Condition = new Condition
                {
                    Hardware = new ConditionHardware { DeviceId = deviceIndex + 1, ButtonId = (int)binding.GamepadButton }
                },
                Hardware = new MappingHardware()
            };
            if (isShift)
            {
                mapping.Condition.ShiftId = (int)shiftNum + 1;
            }

            var description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
            if (!string.IsNullOrEmpty(description))
            {
                mapping.Condition.Hardware.Description = description;
            }

            if (Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                mapping.Hardware.Unmap = true;
            }
            else
            {
                mapping.Hardware.ButtonId = (int)binding.RemapedTo.Button;
            }

            mappingList.Add(mapping);
        }

        private bool IsVibrationSettingsDefaults(MainXBBindingCollection bindings)
        {
            return !bindings.IsVibrationSettingsSet;
        }

        /// <summary>
        /// One vibration entry per motor or trigger channel that differs from the defaults, on the
        /// device's default layer.
        /// </summary>
        private void WriteVibrationSettings(byte deviceIndex, MainXBBindingCollection bindings)
        {
            var json = JsonGet(true);
            var device = json == null ? null : GetGamepadHardware(ref json, deviceIndex, true, -1);
            var deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
            var vibrations = JsonGetDeviceHardwareVibrationSettingsList(ref deviceDefault, true);
            if (vibrations == null)
            {
                return;
            }

            if (!bindings.GamepadVibrationMainLeft.IsDefault())
                vibrations.Add(new Vibration { Motor = ToVibrationChannel(LeftRightEnum.Left, bindings.GamepadVibrationMainLeft) });
            if (!bindings.GamepadVibrationMainRight.IsDefault())
                vibrations.Add(new Vibration { Motor = ToVibrationChannel(LeftRightEnum.Right, bindings.GamepadVibrationMainRight) });
            if (!bindings.GamepadVibrationTriggerLeft.IsDefault())
                vibrations.Add(new Vibration { Trigger = ToVibrationChannel(LeftRightEnum.Left, bindings.GamepadVibrationTriggerLeft) });
            if (!bindings.GamepadVibrationTriggerRight.IsDefault())
                vibrations.Add(new Vibration { Trigger = ToVibrationChannel(LeftRightEnum.Right, bindings.GamepadVibrationTriggerRight) });
        }

        /// <summary>
        /// The reader takes an amplitude below 100 (100 is full strength, the default).
        /// </summary>
        private static VibrationChannel ToVibrationChannel(LeftRightEnum name, VibrationSettings settings)
        {
            return new VibrationChannel
            {
                Name = name,
                Amplitude = settings.Intensivity < 100 ? settings.Intensivity : null,
                TurnedOff = settings.TurnedOn ? null : true,
                InsteadMotorLeft = settings.InsteadOfMainLeft ? true : null,
                InsteadMotorRight = settings.InsteadOfMainRight ? true : null,
                InsteadTriggerLeft = settings.InsteadOfTriggerLeft ? true : null,
                InsteadTriggerRight = settings.InsteadOfTriggerRight ? true : null
            };
        }

        /// <summary>
        /// The gyro is default with the default gyro curve and the global mouse settings.
        /// </summary>
        private bool IsGyroSettingsDefault(MainXBBindingCollection bindings)
        {
            var gyro = bindings.GyroTiltDirectionalGroup;
            return IsCurveDefault(gyro.Sensitivity, true) && gyro.IsUseGlobalMouseSensitivity && gyro.MouseSmoothing == Constants.GyroVirtualMouseSmoothing;
        }

        /// <summary>
        /// The gyro entry of the device's default layer: its curve and, when set apart from the
        /// global ones, its mouse sensitivities and smoothing.
        /// </summary>
        private bool WriteGyroSettings(byte deviceIndex, MainXBBindingCollection bindings)
        {
            var json = JsonGet(true);
            var device = json == null ? null : GetGamepadHardware(ref json, deviceIndex, true, -1);
            var deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
            var gyroElement = JsonGetDeviceHardwareStick(ref deviceDefault, StickEnum.Gyro, true);
            if (gyroElement == null)
            {
                return false;
            }

            var gyro = bindings.GyroTiltDirectionalGroup;
            if (!IsCurveDefault(gyro.Sensitivity, true))
            {
                gyroElement.Curves ??= new Curves();
                FillStickDeflection(gyroElement.Curves, gyro.Sensitivity, gyro);
            }

            WriteStickMouseSettings(gyroElement, gyro);
            if (gyro.MouseSmoothing != Constants.GyroVirtualMouseSmoothing)
            {
                gyroElement.Mouse.Smoothing = gyro.MouseSmoothing;
            }

            return true;
        }

        /// <summary>
        /// Per layer and stick (left, right, additional): the sensitivities, the rotation (main
        /// layer only, as SaveDirectionalGroupStickRotation writes it), a curve other than the
        /// default, the diagonal zones and the mouse settings.
        /// </summary>
        private bool WriteStickDeflectionsAndSensitivity(MainXBBindingCollection bindings, ref HardwareDevice jsonDeviceHardware)
        {
            if (!WriteLayerSticks(bindings, ref jsonDeviceHardware, false, ShiftModificatorNum.Shift1))
            {
                return false;
            }

            foreach (var shift in bindings.ShiftXBBindingCollections)
            {
                if (!WriteLayerSticks(shift, ref jsonDeviceHardware, true, (ShiftModificatorNum)(shift.ShiftModificatorNum - 1)))
                {
                    return false;
                }
            }

            return true;
        }

        private bool WriteLayerSticks(BaseXBBindingCollection bindings, ref HardwareDevice device, bool isShift, ShiftModificatorNum shiftNum)
        {
            var sticks = new (BaseDirectionalAnalogGroup Group, StickEnum Name)[]
            {
                (bindings.LeftStickDirectionalGroup, StickEnum.Left),
                (bindings.RightStickDirectionalGroup, StickEnum.Right),
                (bindings.AdditionalStickDirectionalGroup, StickEnum.Additional)
            };

            foreach (var (group, name) in sticks)
            {
                if (!SaveDirectionalGroupStickSensitivity(ref device, group, name, isShift, shiftNum))
                {
                    return false;
                }

                if (!isShift && !SaveDirectionalGroupStickRotation(ref device, group, name))
                {
                    return false;
                }

                var isCurveDefault = IsCurveDefault(group.Sensitivity, false);
                var isMouseDefault = IsStickMouseSettingsDefault(group);
                if (isCurveDefault && isMouseDefault && !group.IsDiagonalDirections)
                {
                    continue;
                }

                StickElement stickElement;
                if (isShift)
                {
                    var deviceShift = JsonGetDeviceHardwareShift(ref device, (int)shiftNum + 1, true);
                    stickElement = JsonGetDeviceHardwareStick(ref deviceShift, name, true);
                }
                else
                {
                    var deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
                    stickElement = JsonGetDeviceHardwareStick(ref deviceDefault, name, true);
                }

                if (stickElement == null)
                {
                    return false;
                }

                if (group.IsDiagonalDirections)
                {
                    stickElement.DiagonalZones = true;
                }

                if (!isCurveDefault)
                {
                    stickElement.Curves ??= new Curves();
                    FillStickDeflection(stickElement.Curves, group.Sensitivity, group);
                }

                if (!isMouseDefault)
                {
                    WriteStickMouseSettings(stickElement, group);
                }
            }

            return true;
        }

        private static bool IsStickMouseSettingsDefault(BaseDirectionalAnalogGroup group)
        {
            return group.IsUseGlobalMouseSensitivity &&
                   group.FlickStickSensitivity == Constants.FlickStickSensitivity &&
                   group.FlickStickDuration == (ushort)Constants.FlickStickDuration &&
                   group.FlickStickThreshold == Constants.FlickStickThreshold &&
                   group.MouseFlickSmoothing == Constants.MouseFlickSmoothingOnStick;
        }

        /// <summary>
        /// The mouse part of a stick or gyro entry, in the ranges its reader accepts.
        /// </summary>
        private static void WriteStickMouseSettings(StickElement stickElement, BaseDirectionalAnalogGroup group)
        {
            var mouse = stickElement.Mouse ?? new MouseConfig();
            if (!group.IsUseGlobalMouseSensitivity)
            {
                mouse.Sensitivity = group.MouseSensitivity;
                mouse.SensitivityY = group.MouseSensitivityY;
            }

            if (group.FlickStickSensitivity != Constants.FlickStickSensitivity)
                mouse.FlickSensitivity = group.FlickStickSensitivity;
            if (group.FlickStickDuration != (ushort)Constants.FlickStickDuration)
                mouse.FlickDuration = group.FlickStickDuration;
            if (group.FlickStickThreshold != Constants.FlickStickThreshold)
                mouse.FlickThreshold = group.FlickStickThreshold;
            if (group.MouseFlickSmoothing != Constants.MouseFlickSmoothingOnStick)
                mouse.FlickSmoothing = group.MouseFlickSmoothing;

            stickElement.Mouse = mouse;
        }

        /// <summary>
        /// A missing curve counts as default.
        /// </summary>
        private static bool IsCurveDefault(XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE curve, bool gyro)
        {
            if (curve == null)
            {
                return true;
            }

            var deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.CopyStickDeflectionFromBinding(curve, ref deflection);
            var defaultDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            if (gyro)
                XBUtils.SetGyroCurveDeflectionDefault(ref defaultDeflection);
            else
                XBUtils.SetStickCurveDeflectionDefault(ref defaultDeflection);
            return XBUtils.IsStickCurveDeflectionEqual(ref deflection, ref defaultDeflection);
        }

        /// <summary>
        /// The left and right adaptive trigger effects, on the main layer and on each shift layer
        /// that has its own (or switches the main one off), in the fields the reader takes.
        /// </summary>
        private void WriteAdaptiveTriggerSettings(MainXBBindingCollection bindings, ref HardwareDevice jsonDeviceHardware)
        {
            if (bindings.IsMainAdaptiveLeftTriggerSettingsPresent() || bindings.IsMainAdaptiveRightTriggerSettingsPresent())
            {
                var deviceDefault = JsonGetDeviceHardwareDefault(ref jsonDeviceHardware, true);
                if (bindings.IsMainAdaptiveLeftTriggerSettingsPresent())
                    FillAdaptiveTrigger(JsonGetDeviceHardwareTrigger(ref deviceDefault, LeftRightEnum.Left, true), bindings.AdaptiveLeftTriggerSettings);
                if (bindings.IsMainAdaptiveRightTriggerSettingsPresent())
                    FillAdaptiveTrigger(JsonGetDeviceHardwareTrigger(ref deviceDefault, LeftRightEnum.Right, true), bindings.AdaptiveRightTriggerSettings);
            }

            foreach (var shift in bindings.ShiftXBBindingCollections)
            {
                var left = IsShiftAdaptiveTriggerPresent(shift.AdaptiveLeftTriggerSettings);
                var right = IsShiftAdaptiveTriggerPresent(shift.AdaptiveRightTriggerSettings);
                if (!left && !right)
                {
                    continue;
                }

                var deviceShift = JsonGetDeviceHardwareShift(ref jsonDeviceHardware, shift.ShiftModificatorNum, true);
                if (left)
                    FillAdaptiveTrigger(JsonGetDeviceHardwareTrigger(ref deviceShift, LeftRightEnum.Left, true), shift.AdaptiveLeftTriggerSettings);
                if (right)
                    FillAdaptiveTrigger(JsonGetDeviceHardwareTrigger(ref deviceShift, LeftRightEnum.Right, true), shift.AdaptiveRightTriggerSettings);
            }
        }

        private static bool IsShiftAdaptiveTriggerPresent(AdaptiveTriggerSettings settings)
        {
            return settings != null && !settings.IsInherited && (settings.IsDoNotInherit || settings.AdaptiveTriggerSettingsNonDefault());
        }

        private static void FillAdaptiveTrigger(TriggerElement trigger, AdaptiveTriggerSettings settings)
        {
            if (trigger == null)
            {
                return;
            }

            trigger.AdaptiveDescription = settings.Name ?? AdaptiveTriggerPresetExtensions.GetDescription(settings.Preset);
            trigger.AdaptiveMode = settings.Mode;
            trigger.AdaptiveStartResistance = settings.StartResistance;
            trigger.AdaptiveEndResistance = settings.EndResistance;
            trigger.AdaptiveForce = settings.Force;
            trigger.AdaptiveStrength = settings.Strength;
            trigger.AdaptiveFrequency = settings.Frequency;
        }
    }
}
