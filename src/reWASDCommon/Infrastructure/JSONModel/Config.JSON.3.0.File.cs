/*
 * Reads one gamepad's settings out of a parsed RewasdJson config and writes them into a
 * MainXBBindingCollection, which is changed in place. ReadGamepadBindingsFromFile is the entry
 * point. It applies the virtual-gamepad flag, default stick sensitivity, gyro tilt mode and
 * trigger dead zones. It then calls the zone and vibration helpers in this file. Next it reads the
 * main mapping layer and up to four shift layers. Last, it copies the main collection's stick swap
 * and inversion onto each shift collection. It returns true when any of several checks shows
 * something was read or differs, so callers can tell whether the file carried settings for this
 * device.
 */
using XBEliteWPF.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using reWASDCommon.Enums;
using reWASDConfigJSON_3_0;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Copies the Low, Med and High zone X values of both triggers, taken with
        /// ShiftModificatorNum.Shift1, into bindings.LeftTrigger and bindings.RightTrigger. A
        /// trigger with no hardware element, or a zone with no X, leaves the existing value
        /// untouched, so the defaults survive. The method returns nothing. Its effect reaches the
        /// caller's result only through the trigger zone checks that run later.
        /// </summary>
        private void GetTriggerZones(byte deviceIndex, ref RewasdJson json, MainXBBindingCollection bindings)
        {
            TriggerElement leftTrigger = GetTriggerHardware(deviceIndex, ref json, LeftRightEnum.Left, false, ShiftModificatorNum.Shift1);

            if (leftTrigger != null)
            {
                // The ?. chain gives null both when the zone element is missing and when its X is
                // missing, so one null check covers both cases. The long-to-ushort cast below
                // keeps only the low 16 bits in an unchecked context, so 70000 would be stored as
                // 4464.
                long? valy = GetTriggerZone(leftTrigger, ZoneName.Low, false)?.X;

                if (valy != null)
                {
                    bindings.LeftTrigger.Low = (ushort)valy;
                }

                valy = GetTriggerZone(leftTrigger, ZoneName.Med, false)?.X;

                if (valy != null)
                {
                    bindings.LeftTrigger.Med = (ushort)valy;
                }

                valy = GetTriggerZone(leftTrigger, ZoneName.High, false)?.X;

                if (valy != null)
                {
                    bindings.LeftTrigger.High = (ushort)valy;
                }
            }

            // The right trigger goes through the same three zone steps as the left one, but into
            // bindings.RightTrigger.
            TriggerElement rightTrigger = GetTriggerHardware(deviceIndex, ref json, LeftRightEnum.Right, false, ShiftModificatorNum.Shift1);

            if (rightTrigger != null)
            {
                long? valy = GetTriggerZone(rightTrigger, ZoneName.Low, false)?.X;

                if (valy != null)
                {
                    bindings.RightTrigger.Low = (ushort)valy;
                }

                valy = GetTriggerZone(rightTrigger, ZoneName.Med, false)?.X;

                if (valy != null)
                {
                    bindings.RightTrigger.Med = (ushort)valy;
                }

                valy = GetTriggerZone(rightTrigger, ZoneName.High, false)?.X;

                if (valy != null)
                {
                    bindings.RightTrigger.High = (ushort)valy;
                }
            }

        }

        /// <summary>
        /// Each Vibration entry may carry a Motor part (main rumble) and a Trigger part, handled on
        /// their own, so one entry can update both. The Name of each part picks the left or right
        /// target. Flags are only ever applied when true: a false or missing flag leaves the
        /// binding as it was. If several entries name the same motor, the last amplitude read wins,
        /// and flags set by earlier entries stay set.
        /// </summary>
        private bool GetVibrationSettings(byte deviceIndex, ref RewasdJson json, MainXBBindingCollection bindings)
        {
            bool result = false; // true if at least one vibration value was read and applied

            List<Vibration> vibrations = GetVibrationSettingsHardware(deviceIndex, ref json);

            // When there are no entries, the bindings are left untouched and false is returned.
            if (vibrations == null || vibrations.Count == 0)
            {
                return false;
            }

            foreach (Vibration vibration in vibrations)
            {
                if (vibration.Motor != null)
                {
                    switch (vibration.Motor.Name)
                    {
                        case LeftRightEnum.Left:
                            {
                                long? value = vibration.Motor.Amplitude;

                                if (value != null)
                                {
                                    long valy = (long)value;
                                    // Only amplitudes below 100 are stored. A value of 100 or more
                                    // is ignored and the previous intensity stays, so an amplitude
                                    // of 150 changes nothing and does not set result.
                                    if (valy < 100)
                                    {
                                        bindings.GamepadVibrationMainLeft.Intensivity = (ushort)valy;
                                        result = true;
                                    }
                                }
                            }
                            {
                                // TurnedOff = true switches the motor off. TurnedOff = false does
                                // not switch it back on, so reading can only disable.
                                bool? value = vibration.Motor.TurnedOff;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainLeft.TurnedOn = false;
                                    result = true;
                                }
                            }
                            

                            {
                                // The left main motor reads InsteadMotorRight and both trigger
                                // redirections, but never InsteadMotorLeft, which would name
                                // itself.
                                bool? value = vibration.Motor.InsteadMotorRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainLeft.InsteadOfMainRight = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Motor.InsteadTriggerLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainLeft.InsteadOfTriggerLeft = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Motor.InsteadTriggerRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainLeft.InsteadOfTriggerRight = true;
                                    result = true;
                                }
                            }

                            break;
                        // The right main motor follows the left case, with InsteadMotorLeft in
                        // place of InsteadMotorRight.
                        case LeftRightEnum.Right:
                            {
                                long? value = vibration.Motor.Amplitude;

                                if (value != null)
                                {
                                    long valy = (long)value;
                                    if (valy < 100)
                                    {
                                        bindings.GamepadVibrationMainRight.Intensivity = (ushort)valy;
                                        result = true;
                                    }
                                }
                            }
                            {
                                bool? value = vibration.Motor.TurnedOff;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainRight.TurnedOn = false;
                                    result = true;
                                }
                            }

                            

                            {
                                bool? value = vibration.Motor.InsteadMotorLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainRight.InsteadOfMainLeft = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Motor.InsteadTriggerLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainRight.InsteadOfTriggerLeft = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Motor.InsteadTriggerRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationMainRight.InsteadOfTriggerRight = true;
                                    result = true;
                                }
                            }

                            break;
                    }

                }

                // The trigger part is checked even when a Motor part was present in the same
                // entry.
                if (vibration.Trigger != null)
                {
                    switch (vibration.Trigger.Name)
                    {
                        case LeftRightEnum.Left:

                            {
                                long? value = vibration.Trigger.Amplitude;

                                if (value != null)
                                {
                                    long valy = (long)value;
                                    if (valy < 100)
                                    {
                                        bindings.GamepadVibrationTriggerLeft.Intensivity = (ushort)valy;
                                        result = true;
                                    }
                                }
                            }

                            {
                                bool? value = vibration.Trigger.TurnedOff;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerLeft.TurnedOn = false;
                                    result = true;
                                }
                            }

                            

                            {
                                // For trigger motors, the file's InsteadMotorLeft and
                                // InsteadMotorRight set the InsteadOfMainLeft and
                                // InsteadOfMainRight properties. The left trigger never reads
                                // InsteadTriggerLeft.
                                bool? value = vibration.Trigger.InsteadMotorLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerLeft.InsteadOfMainLeft = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Trigger.InsteadMotorRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerLeft.InsteadOfMainRight = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Trigger.InsteadTriggerRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerLeft.InsteadOfTriggerRight = true;
                                    result = true;
                                }
                            }

                            break;
                        // The right trigger follows the left case, reading InsteadTriggerLeft and
                        // skipping InsteadTriggerRight.
                        case LeftRightEnum.Right:
                            {
                                long? value = vibration.Trigger.Amplitude;

                                if (value != null)
                                {
                                    long valy = (long)value;

                                    if (valy < 100)
                                    {
                                        bindings.GamepadVibrationTriggerRight.Intensivity = (ushort)valy;
                                        result = true;
                                    }
                                }
                            }

                            {
                                bool? value = vibration.Trigger.TurnedOff;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerRight.TurnedOn = false;
                                    result = true;
                                }
                            }


                            {
                                bool? value = vibration.Trigger.InsteadMotorLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerRight.InsteadOfMainLeft = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Trigger.InsteadMotorRight;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerRight.InsteadOfMainRight = true;
                                    result = true;
                                }
                            }

                            {
                                bool? value = vibration.Trigger.InsteadTriggerLeft;

                                if (value != null && (bool)value)
                                {
                                    bindings.GamepadVibrationTriggerRight.InsteadOfTriggerLeft = true;
                                    result = true;
                                }
                            }

                            break;
                    }
                }
            }
            // The result is true if any single amplitude or flag in any entry was applied.
            return result;
        }

        /// <summary>
        /// Fills the ZoneValues object it is given, changing it in place, from the analog button
        /// element that buttonId names. It uses ShiftModificatorNum.Shift1 and the same per-zone
        /// rule as the triggers: a missing element, zone or X keeps the current value. Nothing is
        /// returned, so the caller cannot tell whether any zone was found.
        /// </summary>
        private void GetAnalogButtonZones(byte deviceIndex, ref RewasdJson json, ZoneValues analogButtonZoneValues, long buttonId)
        {
            AnalogButtonElement xboxPad = GetAnalogButtonHardware(deviceIndex, ref json, buttonId, false, ShiftModificatorNum.Shift1);

            if (xboxPad != null)
            {
                long? value = GetAnalogButtonZone(xboxPad, ZoneName.Low, false)?.X;

                if (value != null)
                {
                    analogButtonZoneValues.Low = (ushort)value;
                }

                value = GetAnalogButtonZone(xboxPad, ZoneName.Med, false)?.X;

                if (value != null)
                {
                    analogButtonZoneValues.Med = (ushort)value;
                }

                value = GetAnalogButtonZone(xboxPad, ZoneName.High, false)?.X;

                if (value != null)
                {
                    analogButtonZoneValues.High = (ushort)value;
                }
            }
        }

        /// <summary>
        /// Pairs each numeric file button id with the binding property that receives its zones: 5
        /// and 6 for the bumpers, 1 to 4 for the four DS3 face buttons, 33 to 36 for the DS3 D-pad
        /// directions. Changing a number would read another button's zones into that property. None
        /// of these calls affect the value ReadGamepadBindingsFromFile returns.
        /// </summary>
        private void GetAnalogButtonsZones(byte deviceIndex, ref RewasdJson json, MainXBBindingCollection bindings)
        {
            GetAnalogButtonZones(deviceIndex, ref json, bindings.LeftBumper, 5);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.RightBumper, 6);

            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3CrossAnalog, 1);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3CircleAnalog, 2);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3SquareAnalog, 3);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3TriangleAnalog, 4);

            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3DPADUpAnalog, 33);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3DPADDownAnalog, 34);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3DPADLeftAnalog, 35);
            GetAnalogButtonZones(deviceIndex, ref json, bindings.DS3DPADRightAnalog, 36);
        }

        /// <summary>
        /// Mutates bindings and its shift collections, and returns true when any of several checks
        /// finds that something was read. Order matters here. Defaults are written before file
        /// values. Zones are read before the zone-change checks that report them. The main
        /// collection's stick swap and inversion flags are used only after every layer has been
        /// read, in the final loop.
        /// </summary>
        private bool ReadGamepadBindingsFromFile(ref RewasdJson rewasdJson, byte deviceIndex, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators)
        {
            // With a null bindings or config, nothing is changed and false is returned.
            if (bindings == null || rewasdJson == null)
            {
                return false;
            }

            bool wasSettingsProperlyRead = false;

            List<Mask> masks = JsonGetMaskList(ref rewasdJson, true);
            // Keeps only the masks that have an entry for this device. Device ids in the file are
            // one higher than deviceIndex, so deviceIndex 0 matches DeviceId 1. If masks is null,
            // gpmasks is null too.
            List<Mask> gpmasks = masks?.Where(x => x.MaskMask.Set.Any(b => b.DeviceId == deviceIndex + 1)).ToList();
            List<Mapping> bindigs = JsonGetMappingList(ref rewasdJson, true);
            HardwareDevice gp = GetGamepadHardware(ref rewasdJson, deviceIndex, false, -1);

            // Only ConvertToVirtual == true has an effect: it sets IsBoundToGamepad. It counts
            // toward the result only when the flag was false before, so a config already bound
            // adds nothing.
            if (gp != null && gp.ConvertToVirtual != null)
            {
                if (bindings.SubConfigData?.ConfigData != null)
                {
                    if (gp.ConvertToVirtual == true)
                    {
                        if (!bindings.SubConfigData.ConfigData.IsBoundToGamepad)
                        {
                            bindings.SubConfigData.ConfigData.IsBoundToGamepad = true;
                            wasSettingsProperlyRead = true;
                        }
                    }
                }
            }

            //setting default sensitivity
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            // These defaults are written before any zone reading and do not set
            // wasSettingsProperlyRead, so they alone never make the method return true.
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;

            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            // Any non-null Tilt element turns on tilt mode, whatever it contains. This step does
            // not affect the result.
            StickElement gyroHardwareStick = GetStickHardware(deviceIndex, ref rewasdJson, StickEnum.Gyro, false, ShiftModificatorNum.Shift1);

            if (gyroHardwareStick?.Tilt != null)
            {
                bindings.GyroTiltDirectionalGroup.IsTiltMode = true;
            }


            // The same trigger elements are looked up again inside GetTriggerZones. Here they
            // serve only for the hardware dead zone flags and HighZoneMax.
            TriggerElement leftTrigger = GetTriggerHardware(deviceIndex, ref rewasdJson, LeftRightEnum.Left, false, ShiftModificatorNum.Shift1);
            TriggerElement rightTrigger = GetTriggerHardware(deviceIndex, ref rewasdJson, LeftRightEnum.Right, false, ShiftModificatorNum.Shift1);

            if (leftTrigger != null)
            {
                // Only the presence of AffectHardware is checked, not its value.
                if (leftTrigger.AffectHardware != null)
                {
                    //Applying left trigger hardware deadzone
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    wasSettingsProperlyRead = true;
                }

                // HighZoneMax becomes RightDeadZone only when the cast value lies between 1 and
                // 32767. For example, 20000 is stored, while 0 and 32768 both leave the existing
                // dead zone. This step does not set the result itself; a change may show up later
                // through IsLeftTriggerZonesChanged.
                long? valy = leftTrigger.HighZoneMax;

                if (valy != null)
                {
                    ushort val = (ushort)(long)valy;
                    if (val > 0 && val < 32768)
                    {
                        bindings.LeftTrigger.RightDeadZone = val;
                    }
                }
            }

            if (rightTrigger != null)
            {
                if (rightTrigger.AffectHardware != null)
                {
                    //Applying right trigger hardware deadzone
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    wasSettingsProperlyRead = true;
                }

                // The right trigger's HighZoneMax follows the same 1 to 32767 rule as the left
                // one, and is stored in RightTrigger.RightDeadZone.
                long? valy = rightTrigger.HighZoneMax;

                if (valy != null)
                {
                    ushort val = (ushort)(long)valy;
                    if (val > 0 && val < 32768)
                    {
                        bindings.RightTrigger.RightDeadZone = val;
                    }
                }
            }

            // The zone helpers return nothing, so any zones they read are picked up by the
            // elliptic-zoning and zone-change checks below. Those checks must stay after these
            // calls.
            GetAnalogGroupZones(deviceIndex, ref rewasdJson, StickEnum.Left, bindings.LeftStickDirectionalGroup);
            GetAnalogGroupZones(deviceIndex, ref rewasdJson, StickEnum.Right, bindings.RightStickDirectionalGroup);
            GetAnalogGroupZones(deviceIndex, ref rewasdJson, StickEnum.Gyro, bindings.GyroTiltDirectionalGroup);
            GetTriggerZones(deviceIndex, ref rewasdJson, bindings);

            // Vibration is the only helper here that returns a flag, and true from it marks the
            // read as meaningful.
            if (GetVibrationSettings(deviceIndex, ref rewasdJson, bindings))
            {
                wasSettingsProperlyRead = true;
            }

            GetAnalogButtonsZones(deviceIndex, ref rewasdJson, bindings);



            // Elliptic zoning on either stick is enough on its own to count as settings read.
            if (bindings.LeftStickDirectionalGroup.IsEllipticZoning || bindings.RightStickDirectionalGroup.IsEllipticZoning)
            {
                wasSettingsProperlyRead = true;
            }

            // These checks make zone values read by the helpers above count toward the result,
            // whether they came from a stick, a trigger or the gyro.
            if (
                bindings.LeftStickDirectionalGroup.IsZoneChangesPresent()
                    || bindings.RightStickDirectionalGroup.IsZoneChangesPresent()
                    || IsLeftTriggerZonesChanged(bindings)
                    || IsRightTriggerZonesChanged(bindings)
                    || bindings.GyroTiltDirectionalGroup.IsZoneChangesPresent())
            {
                wasSettingsProperlyRead = true;
            }

            // Mappings without a ShiftId form the main layer. If the mapping list is null, null is
            // passed on by ref.
            List<Mapping> mainMappations = bindigs?.FindAll(x => x.Condition.ShiftId == null);

            // The last argument is null because the main layer has no shift definition. The masks
            // and mappings go by ref, so this call may replace them before the shift loop uses
            // them.
            if (ReadBaseGamepadBindingCollection(deviceIndex, bindings, shiftModificators, ref rewasdJson, ref gpmasks, ref mainMappations, null))
            {
                wasSettingsProperlyRead = true;
            }

            //read shift collections
            if (bindings.ShiftXBBindingCollections != null)
            {
                // Only shift ids 1 to 4 are read: index shiftId 0 to 3 maps to Id shiftId + 1. A
                // shift in the config is skipped when the bindings have fewer shift collections
                // than its index.
                for (int shiftId = 0; shiftId < 4; shiftId++)
                {
                    if (rewasdJson.Shifts != null && rewasdJson.Shifts.Count > 0 && rewasdJson.Shifts.Exists(x => x.ShiftShift.Id == shiftId + 1))
                    {
                        // Find is called only after Exists succeeded, so its result is never null
                        // here.
                        ShiftShift shift = rewasdJson.Shifts.Find(x => x.ShiftShift.Id == shiftId + 1).ShiftShift;

                        if (shiftId < bindings.ShiftXBBindingCollections.Count)
                        {
                            // Each shift layer receives only the mappings whose ShiftId matches
                            // its Id, for example ShiftId 2 for index 1.
                            List<Mapping> shiftedMappations = bindigs?.FindAll(x => x.Condition.ShiftId == shiftId + 1);

                            if (ReadBaseGamepadBindingCollection(deviceIndex, bindings.ShiftXBBindingCollections[shiftId], shiftModificators, ref rewasdJson, ref gpmasks, ref shiftedMappations, shift))
                            {
                                wasSettingsProperlyRead = true;
                            }
                        }
                    }
                }
            }

            //Match parameters altering
            if (bindings.ShiftXBBindingCollections != null)
            {
                // Brings the main collection's stick swap and inversion into each shift
                // collection. This happens only for a stick whose directions still use the default
                // hardware remap and whose click still maps to its own stick click, so a shift
                // layer that remapped that stick keeps its own mapping.
                foreach (ShiftXBBindingCollection sh in bindings.ShiftXBBindingCollections)
                {
                    bool isInLeftStickInputMode = XBUtils.IsStickDirectionDefaultHwRemap(sh.LeftStickDirectionalGroup, Stick.Left);
                    bool isInRightStickInputMode = XBUtils.IsStickDirectionDefaultHwRemap(sh.RightStickDirectionalGroup, Stick.Right);

                    bool doesLeftStickClickHaveDefaultRemap = object.Equals(sh[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick);
                    bool doesRightStickClickHaveDefaultRemap = object.Equals(sh[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick);

                    // A stick counts as untouched only when both its directions and its click are
                    // default. Changing only the click takes the stick out of this handling.
                    bool isInLeftStickMode = isInLeftStickInputMode && doesLeftStickClickHaveDefaultRemap;
                    bool isInRightStickMode = isInRightStickInputMode && doesRightStickClickHaveDefaultRemap;


                    if (isInLeftStickMode)
                    {
                        // When the main left stick is swapped or inverted, the inherited values
                        // are copied first, so the swap and invert steps below work on the shift's
                        // copy.
                        if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                        {
                            sh.CopyInheritedValuesFromMainLeftStick();
                        }
                    }

                    if (isInRightStickMode)
                    {
                        if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                        {
                            sh.CopyInheritedValuesFromMainRightStick();
                        }
                    }


                    // The swap runs before the inversion below, so inverting an axis acts on
                    // directions that have already been swapped.
                    if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped)
                    {
                        XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups.LeftStickDirectionalGroup main_lg = sh.LeftStickDirectionalGroup;
                        XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups.RightStickDirectionalGroup main_rg = sh.RightStickDirectionalGroup;

                        GamepadButtonDescription left_l, top_l, right_l, bottom_l, left_click_l;

                        // The left stick's current remaps are saved before the left side is
                        // overwritten, because a right-stick swap needs the original left values.
                        left_l = main_lg.LeftDirectionValue.RemapedTo;
                        top_l = main_lg.UpDirectionValue.RemapedTo;
                        right_l = main_lg.RightDirectionValue.RemapedTo;
                        bottom_l = main_lg.DownDirectionValue.RemapedTo;
                        left_click_l = sh[GamepadButton.BUTTON_9].RemapedTo;

                        // Both operands are bool, so & gives the same result as &&, except that
                        // the right side is always evaluated.
                        if (bindings.IsLeftStickSwapped & isInLeftStickMode)
                        {
                            if (isInRightStickMode)
                            {
                                // When the right stick is also untouched, the left side takes the
                                // right side's current remaps. Otherwise it gets the fixed right
                                // stick directions and right stick click.
                                main_lg.LeftDirectionValue.RemapedTo = main_rg.LeftDirectionValue.RemapedTo;
                                main_lg.UpDirectionValue.RemapedTo = main_rg.UpDirectionValue.RemapedTo;
                                main_lg.RightDirectionValue.RemapedTo = main_rg.RightDirectionValue.RemapedTo;
                                main_lg.DownDirectionValue.RemapedTo = main_rg.DownDirectionValue.RemapedTo;

                                sh[GamepadButton.BUTTON_9].RemapedTo = sh[GamepadButton.BUTTON_10].RemapedTo;
                            }
                            else
                            {
                                main_lg.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                                main_lg.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                                main_lg.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                                main_lg.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;

                                sh[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                            }                            
                        }

                        if (bindings.IsRightStickSwapped & isInRightStickMode)
                        {
                            if (isInLeftStickMode)
                            {
                                // Here the saved left values are used, not main_lg, which may
                                // already hold right stick values. For example, with both sticks
                                // swapped, the left side gets the right side's directions and the
                                // right side gets the original left ones, a true exchange.
                                main_rg.LeftDirectionValue.RemapedTo = left_l;
                                main_rg.UpDirectionValue.RemapedTo = top_l;
                                main_rg.RightDirectionValue.RemapedTo = right_l;
                                main_rg.DownDirectionValue.RemapedTo = bottom_l;

                                sh[GamepadButton.BUTTON_10].RemapedTo = left_click_l;
                            }
                            else
                            {
                                // When the left stick is not untouched, the right side falls back
                                // to the fixed left stick directions and the left stick click.
                                main_rg.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                                main_rg.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                                main_rg.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                                main_rg.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;

                                sh[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                            }                            
                        }

                    }

                    // Inversion is applied per axis, and only to a stick that is untouched. A
                    // swapped but otherwise custom stick is neither swapped nor inverted.
                    if (isInLeftStickMode)
                    {
                        if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                        {
                            if (bindings.IsLeftStickXInverted)
                            {
                                sh.LeftStickDirectionalGroup.InvertStickX(false, true);
                            }

                            if (bindings.IsLeftStickYInverted)
                            {
                                sh.LeftStickDirectionalGroup.InvertStickY(false, true);
                            }
                        }
                    }

                    // The right stick's X and Y inversion follow the same rule as the left
                    // stick's.
                    if (isInRightStickMode)
                    {
                        if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                        {
                            if (bindings.IsRightStickXInverted)
                            {
                                sh.RightStickDirectionalGroup.InvertStickX(false, true);
                            }

                            if (bindings.IsRightStickYInverted)
                            {
                                sh.RightStickDirectionalGroup.InvertStickY(false, true);
                            }
                        }
                    }                                        
                }
            }

            // True when any check above found something; the defaults written earlier never count.
            return wasSettingsProperlyRead;
        }
    }
}
