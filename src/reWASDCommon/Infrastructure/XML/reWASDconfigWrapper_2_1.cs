/*
 * Wraps a version 2.1 XML configuration object and provides the conversion and checking helpers
 * used to move settings between it and the in-memory binding model. The constructor creates the
 * config with its version and default mouse values. The macro helpers translate between activator
 * types, sequence types and the XML mode strings in both directions. The threshold helpers work on
 * an 18-value zone array: indices 0–2 are the left stick, 3–5 the right stick, 6–8 the left
 * trigger, 9–11 the right trigger, 12–14 the left stick radial zones and 15–17 the right stick
 * radial zones. GetStickDeflection turns the XML curve points of a stick into fixed four-point
 * horizontal and vertical curves.
 */
using BelsaZo;
using reWASDCommon.Enums;
using reWASDConfigXML_2_1;
using System;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    /// <summary>
    ///  wrapper class for XML configuration 2.1
    /// </summary>
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// XML configuration object created in the constructor, with its version set and default
        /// mouse settings written into it.
        /// </summary>
        private rewasd _reWASDconfig;

        /// <summary>
        /// The first argument of each entry is the start index of that group's three values in the
        /// zone array (0, 3, 6, 9), matching the indices the Is...ZonesChanged checks read; the
        /// sticks are paired with 32768 and the triggers with 1023.
        /// </summary>
        private XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = new XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION[]
        {
            new XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION(0u, 32768, "LeftStickZones"),
            new XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION(3u, 32768, "RightStickZones"),
            new XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION(6u, 1023, "LeftTriggerZones"),
            new XBEliteWPF.Infrastructure.THRESHOLD_DESCRIPTION(9u, 1023, "RightTriggerZones")
        };

        public reWASDconfigWrapper_2_1()
        {
            UInt16[] defaultRadialStickZones = GeneratorUtils.CreateInitializedArray<UInt16>(18);
            // decimal(21, 0, 0, false, 1) is 21 scaled down by one decimal place, so the version
            // is 2.1.
            _reWASDconfig = new rewasd() { version = new decimal(21, 0, 0, false, 1) };
            // The mouse settings are stored as strings, so the byte 4 is written as "4".
            _reWASDconfig.config.mouse_sensitivity.value = ((byte)4).ToString();
            _reWASDconfig.config.mouse_deflection.value = ((byte)8).ToString();
            _reWASDconfig.config.mouse_acceleration.value = ((byte)8).ToString();
            _reWASDconfig.config.wheel_deflection.value = ((byte)13).ToString();

            // The stick groups hold the same default values that IsLeftStickZonesChanged and
            // IsRightStickZonesChanged compare against, and the radial groups at 12–17 repeat the
            // stick values at 0–5.
            defaultRadialStickZones[0] = 7849;
            defaultRadialStickZones[1] = 16155;
            defaultRadialStickZones[2] = 24461;

            defaultRadialStickZones[3] = 8689;
            defaultRadialStickZones[4] = 16715;
            defaultRadialStickZones[5] = 24741;

            defaultRadialStickZones[6] = 30;
            defaultRadialStickZones[7] = 361;
            defaultRadialStickZones[8] = 692;

            defaultRadialStickZones[9] = 30;
            defaultRadialStickZones[10] = 361;
            defaultRadialStickZones[11] = 692;

            defaultRadialStickZones[12] = 7849;
            defaultRadialStickZones[13] = 16155;
            defaultRadialStickZones[14] = 24461;

            defaultRadialStickZones[15] = 8689;
            defaultRadialStickZones[16] = 16715;
            defaultRadialStickZones[17] = 24741;
        }

        #region Shift modificators

        /// <summary>
        /// Creates new shift modificators dictionary with defaults
        /// </summary>
        /// <returns>created collection</returns>
        private ShiftModificatorDictionary CreateDefaultShiftModificatorsCollection()
        {
            ShiftModificatorDictionary shiftModificators = new ShiftModificatorDictionary();

            foreach (ShiftModificatorNum shiftModKey in Enum.GetValues(typeof(ShiftModificatorNum)))
            {
                // Each ShiftModificator is given the dictionary it is added to and its own key, so
                // every value of ShiftModificatorNum gets exactly one entry.
                shiftModificators.Add(shiftModKey, new ShiftModificator(shiftModificators, shiftModKey));
            }

            return shiftModificators;
        }

        #endregion Shift modificators

        #region Macros Sequence Type

        /// <summary>
        /// Maps the XML key action of an activator onto the macro key type used by the binding
        /// model.
        /// </summary>
        private MacroKeyType ConvertActivatorKeyAction(activatorKeyAction action)
        {
            switch (action)
            {
                case activatorKeyAction.down:
                    {
                        return MacroKeyType.Down;
                    }
                case activatorKeyAction.up:
                    {
                        return MacroKeyType.Up;
                    }
                case activatorKeyAction.single_down:
                    {
                        return MacroKeyType.SingleDown;
                    }
                // Any XML action other than down, up or single_down gives InvalidType rather than
                // an exception.
                default:
                    {
                        return MacroKeyType.InvalidType;
                    }
            }
        }

        /// <summary>
        /// The single (the old name Released), long, double and triple activators, and turbo, always give onetime. Toggle
        /// is ignored for Start and Release activators. Repeat is chosen only for a plain Onetime
        /// sequence with a repeatCount above 1. For example, Single with Onetime and repeatCount 3
        /// gives repeat.
        /// </summary>
        private activatorBaseModes ConvertMacroSequenceTypeActivator(ActivatorType activatorType, MacroSequenceType macroSequenceType, bool isTurbo, bool isToggle, int repeatCount = 1)
        {
            if (activatorType == ActivatorType.Single || activatorType == ActivatorType.Long || activatorType == ActivatorType.Double || activatorType == ActivatorType.Triple || isTurbo)
            {
                return activatorBaseModes.onetime;
            }

            // Clearing toggle here means Start and Release only reach repeat or onetime; for
            // example Start with toggle set and HoldUntilRelease skips both later branches and
            // ends as onetime.
            if (activatorType == ActivatorType.Start || activatorType == ActivatorType.Release)
            {
                isToggle = false;
            }

            if (!isTurbo && !isToggle && macroSequenceType == MacroSequenceType.Onetime)
            {
                if (repeatCount > 1)
                {
                    return activatorBaseModes.repeat;
                }

                return activatorBaseModes.onetime;
            }

            // Only activators outside the Single, Long, Double, Triple and Start/Release cases can
            // get here with toggle still set.
            if (isToggle)
            {
                return activatorBaseModes.toggle;
            }

            // Reached when toggle is off and the sequence is not Onetime, such as
            // HoldUntilRelease, which has no base mode of its own.
            return activatorBaseModes.onetime;
        }

        private string ConvertMacroSequenceType(ActivatorType activatorType, MacroSequenceType macroSequenceType, bool isTurbo, bool isToggle, int repeatCount = 1)
        {
            // Outside the single, long, double and triple activators, a hold-until-release or
            // turbo sequence has no mode string and gives an empty string. Turbo gets its own
            // string only for those four activators.
            if (activatorType != ActivatorType.Single && activatorType != ActivatorType.Long && activatorType != ActivatorType.Double && activatorType != ActivatorType.Triple && (macroSequenceType == MacroSequenceType.HoldUntilRelease || isTurbo))
            {
                return "";
            }

            // With both flags clear, Single with Onetime and repeatCount 3 gives "repeat", while a
            // repeatCount of 1 gives "onetime".
            if (!isTurbo && !isToggle)
            {
                switch (macroSequenceType)
                {
                    case MacroSequenceType.HoldUntilRelease:
                        {
                            return "hold_until_release";
                        }
                    case MacroSequenceType.Onetime:
                        {
                            if (repeatCount > 1)
                            {
                                return "repeat";
                            }

                            return "onetime";
                        }
                }
            }

            // Unlike the base mode, which is onetime for these four activators, the mode string
            // keeps turbo; Double with turbo gives base mode onetime and string "turbo".
            if (isTurbo)
            {
                return "turbo";
            }

            // Toggle is not cleared for Start and Release here, so Start with Onetime and toggle
            // gives "toggle" while its base mode is onetime.
            if (isToggle)
            {
                return "toggle";
            }

            // Fallback when neither flag is set and the sequence type is neither HoldUntilRelease
            // nor Onetime.
            return "onetime";
        }

        /// <summary>
        /// Reads an XML mode and its optional settings back into a sequence type plus ref outputs.
        /// Turbo, toggle and repeat exclude each other, and the flags are only ever set to true, so
        /// callers must pass them in as false. Example: mode "repeat" with count "12000" and
        /// interval "300" gives repeatCount 9999, repeatInterval 255 and returns Onetime;
        /// ConvertMacroSequenceType then turns that count back into "repeat".
        /// </summary>
        private MacroSequenceType ConvertToMacroSequenceType(string xmlMode, string xmlRepeatCount, string xmlRepeatInterval, string xmlKeyDelay, ref bool isTurbo, ref bool isToggle, ref int repeatCount, ref int repeatInterval, ref int keyDelay)
        {
            // With no mode, the method returns before the interval and delay are read, so every
            // ref output keeps the caller's value.
            if (string.IsNullOrEmpty(xmlMode))
            {
                return MacroSequenceType.Onetime;
            }

            // The comparisons are exact, so a mode in other letter case sets no flag and falls
            // through to Onetime.
            if (IsTurboMacroSequenceType(xmlMode))
            {
                isTurbo = true;
            }
            else if (IsToggleMacroSequenceType(xmlMode))
            {
                isToggle = true;
            }
            else if (IsRepeatMacroSequenceType(xmlMode) && !string.IsNullOrEmpty(xmlRepeatCount))
            {
                // Convert.ToInt32 throws on text that is not a whole number or doesn't fit an int;
                // only an upper cap is applied, so negative counts pass through. A repeat mode
                // without a count leaves repeatCount as passed in.
                repeatCount = Convert.ToInt32(xmlRepeatCount);

                if (repeatCount > 9999)
                {
                    repeatCount = 9999;
                }
            }

            // Interval and delay are read for every non-empty mode, not only for repeat, each
            // capped from above only (255 and 50).
            if (!string.IsNullOrEmpty(xmlRepeatInterval))
            {
                repeatInterval = Convert.ToInt32(xmlRepeatInterval);

                if (repeatInterval > 255)
                {
                    repeatInterval = 255;
                }
            }

            if (!string.IsNullOrEmpty(xmlKeyDelay))
            {
                keyDelay = Convert.ToInt32(xmlKeyDelay);

                if (keyDelay > 50)
                {
                    keyDelay = 50;
                }
            }

            // Only this exact string gives HoldUntilRelease; turbo, toggle, repeat and unknown
            // modes all return Onetime, carrying their meaning in the ref outputs.
            if (xmlMode == "hold_until_release")
            {
                return MacroSequenceType.HoldUntilRelease;
            }

            return MacroSequenceType.Onetime;
        }

        /// <summary>
        /// Case-sensitive exact match against the XML mode string, as in the toggle and turbo
        /// checks below.
        /// </summary>
        private bool IsRepeatMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "repeat")
            {
                return true;
            }

            return false;
        }

        private bool IsToggleMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "toggle")
            {
                return true;
            }

            return false;
        }

        private bool IsTurboMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "turbo")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The left stick zones count as radial when the radial group at 12–14 equals the stick
        /// group at 0–2; the array needs at least 15 values or indexing throws.
        /// </summary>
        private bool IsLeftStickZonesRadial(ref UInt16[] thresholds)
        {
            if (!(thresholds[0] == thresholds[12] && thresholds[1] == thresholds[13] && thresholds[2] == thresholds[14]))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same test for the right stick, comparing 15–17 with 3–5, so the array needs all 18
        /// values.
        /// </summary>
        private bool IsRightStickZonesRadial(ref UInt16[] thresholds)
        {
            if (!(thresholds[3] == thresholds[15] && thresholds[4] == thresholds[16] && thresholds[5] == thresholds[17]))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Edits the array in place. A radial group is filled from its stick group only when all
        /// three of its values are zero; a group with only some zeros is left as it is.
        /// </summary>
        private void CheckZones(ref ushort[] thresholds)
        {
            // Add radial stickZones if they equal zero
            if ((thresholds[12] == 0 &&
                thresholds[13] == 0 &&
                thresholds[14] == 0))
            {
                // For example, with 12–14 all zero and 0–2 at 7849, 16155 and 24461, the radial
                // group becomes 7849, 16155 and 24461, and IsLeftStickZonesRadial then returns
                // true.
                thresholds[12] = thresholds[0];
                thresholds[13] = thresholds[1];
                thresholds[14] = thresholds[2];
            }

            if ((thresholds[15] == 0 &&
                thresholds[16] == 0 &&
                thresholds[17] == 0))
            {
                thresholds[15] = thresholds[3];
                thresholds[16] = thresholds[4];
                thresholds[17] = thresholds[5];
            }
        }

        /// <summary>
        /// Returns true at the first value that differs from the default; both the stick group and
        /// its radial copy must match the defaults, so changing thresholds[13] alone to 16000
        /// already gives true.
        /// </summary>
        private bool IsLeftStickZonesChanged(UInt16[] thresholds)
        {
            if (thresholds[0] != 7849)
            {
                return true;
            }

            if (thresholds[1] != 16155)
            {
                return true;
            }

            if (thresholds[2] != 24461)
            {
                return true;
            }

            if (thresholds[12] != 7849)
            {
                return true;
            }

            if (thresholds[13] != 16155)
            {
                return true;
            }

            if (thresholds[14] != 24461)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same default check for the right stick group at 3–5 and its radial copy at 15–17.
        /// </summary>
        private bool IsRightStickZonesChanged(UInt16[] thresholds)
        {
            if (thresholds[3] != 8689)
            {
                return true;
            }

            if (thresholds[4] != 16715)
            {
                return true;
            }

            if (thresholds[5] != 24741)
            {
                return true;
            }

            if (thresholds[15] != 8689)
            {
                return true;
            }

            if (thresholds[16] != 16715)
            {
                return true;
            }

            if (thresholds[17] != 24741)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Trigger zones have no radial copy, so only the three values at 6–8 are compared.
        /// </summary>
        private bool IsLeftTriggerZonesChanged(UInt16[] thresholds)
        {
            if (thresholds[6] != 30)
            {
                return true;
            }

            if (thresholds[7] != 361)
            {
                return true;
            }

            if (thresholds[8] != 692)
            {
                return true;
            }

            return false;
        }

        private bool IsRightTriggerZonesChanged(UInt16[] thresholds)
        {
            if (thresholds[9] != 30)
            {
                return true;
            }

            if (thresholds[10] != 361)
            {
                return true;
            }

            if (thresholds[11] != 692)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts are never negative, so the sum is zero only when keys, rumbles, pauses and breaks
        /// are all empty; a null list would throw.
        /// </summary>
        private static bool IsActivatorEmpty(activator refActivator)
        {
            if (refActivator.key.Count + refActivator.rumble.Count + refActivator.pause.Count + refActivator.@break.Count == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the XML spelling of each listed axis id and an empty string for any other value.
        /// </summary>
        private string GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList stickAxisMappingId)
        {
            switch (stickAxisMappingId)
            {
                case stickAxisMappingHardwareIdList.stick_left_x:
                    {
                        return "stick_left_x";
                    }
                case stickAxisMappingHardwareIdList.stick_right_x:
                    {
                        return "stick_right_x";
                    }
                case stickAxisMappingHardwareIdList.stick_left_y:
                    {
                        return "stick_left_y";
                    }
                case stickAxisMappingHardwareIdList.stick_right_y:
                    {
                        return "stick_right_y";
                    }
                case stickAxisMappingHardwareIdList.stick_left_invert_x:
                    {
                        return "stick_left_invert_x";
                    }
                case stickAxisMappingHardwareIdList.stick_right_invert_x:
                    {
                        return "stick_right_invert_x";
                    }
                case stickAxisMappingHardwareIdList.stick_left_invert_y:
                    {
                        return "stick_left_invert_y";
                    }
                case stickAxisMappingHardwareIdList.stick_right_invert_y:
                    {
                        return "stick_right_invert_y";
                    }
            }

            return "";
        }

        /// <summary>
        /// True only when the single activator has rumble on, a duration above zero whose tenth
        /// fits in a byte, and at least one of the four speeds in the range 1 to 100.
        /// </summary>
        private bool IsZeroRumbleExist(XBBinding binding)
        {
            bool isZeroRumbleDurationExist = false;
            bool isZeroRumbleForceExist = false;

            if (binding.SingleActivator.IsRumble)
            {
                if (binding.SingleActivator.RumbleDuration > 0)
                {
                    // The duration is divided by 10 before the byte check: 2500 gives 250 and
                    // passes, while 2560 gives 256 and fails.
                    UInt32 newTime = binding.SingleActivator.RumbleDuration / 10;
                    // When no speed lies in 1 to 100, neither flag is set, so the method returns
                    // false whatever the duration is.
                    if ((binding.SingleActivator.RumbleLeftTriggerSpeed > 0 && binding.SingleActivator.RumbleLeftTriggerSpeed <= 100) ||
                        (binding.SingleActivator.RumbleRightTriggerSpeed > 0 && binding.SingleActivator.RumbleRightTriggerSpeed <= 100) ||
                        (binding.SingleActivator.RumbleLeftMotorSpeed > 0 && binding.SingleActivator.RumbleLeftMotorSpeed <= 100) ||
                        (binding.SingleActivator.RumbleRightMotorSpeed > 0 && binding.SingleActivator.RumbleRightMotorSpeed <= 100))
                    {
                        if (newTime <= Byte.MaxValue)
                        {
                            isZeroRumbleDurationExist = true;
                        }

                        if (binding.SingleActivator.RumbleLeftTriggerSpeed > 0 && binding.SingleActivator.RumbleLeftTriggerSpeed <= 100)
                        {
                            isZeroRumbleForceExist = true;
                        }

                        if (binding.SingleActivator.RumbleRightTriggerSpeed > 0 && binding.SingleActivator.RumbleRightTriggerSpeed <= 100)
                        {
                            isZeroRumbleForceExist = true;
                        }

                        if (binding.SingleActivator.RumbleLeftMotorSpeed > 0 && binding.SingleActivator.RumbleLeftMotorSpeed <= 100)
                        {
                            isZeroRumbleForceExist = true;
                        }

                        if (binding.SingleActivator.RumbleRightMotorSpeed > 0 && binding.SingleActivator.RumbleRightMotorSpeed <= 100)
                        {
                            isZeroRumbleForceExist = true;
                        }
                    }
                }
            }

            if (isZeroRumbleDurationExist && isZeroRumbleForceExist)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks run in order: any virtual mapping on an activator, then an explicit Unmapped
        /// target, then a hardware remap only when checkHardware is true; without it a plain remap
        /// gives false.
        /// </summary>
        private bool IsMappingExist(XBBinding binding, bool checkHardware)
        {
            if (binding.IsAnyActivatorVirtualMappingPresent)
            {
                return true;
            }

            // object.Equals also handles a null RemapedTo, which simply fails this test.
            if (object.Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                return true;
            }

            if (checkHardware && binding.RemapedTo != null && binding.IsRemaped)
            {
                // A paddle counts as mapped only when XBUtils reports it as remapped to this
                // target; any other remapped button counts at once.
                if (XBUtils.IsPaddle(binding.GamepadButtonDescription) && !XBUtils.IsPaddleRemaped(binding.GamepadButtonDescription, binding.RemapedTo))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds four-point horizontal and vertical curves from XML points with ids "1" to "4";
        /// when an id appears twice, the first match is used. Convert.ToUInt16 throws when a travel
        /// or value does not fit a 16-bit unsigned number.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(stick currStick)
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection =
                    JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // Defaults apply only when both curve lists are empty: slots 0 and 1 get travel 8190
            // and value 8195, slots 2 and 3 get 24575 for both, and the vertical curve takes the
            // same four points. If only one list is empty, that axis keeps its blank instance
            // values.
            if ((currStick.curves.horizontal.Count == 0) && (currStick.curves.vertical.Count == 0))
            {
                // Default
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 8195;

                stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];

                stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
                stickDeflection.HorizontalPoint[2].NewValue = 24575;

                stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

                stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
                stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
                stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
                stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];
                return stickDeflection;
            }

            // Id "1" always goes to slot 0.
            if (currStick.curves.horizontal.Exists(x => x.id == "1"))
            {
                point horPoint1 = currStick.curves.horizontal.Find(x => x.id == "1");
                stickDeflection.HorizontalPoint[0].TravelDistance = Convert.ToUInt16(horPoint1.travel);
                stickDeflection.HorizontalPoint[0].NewValue = Convert.ToUInt16(horPoint1.value);
            }

            // With ids 1 and 2 only, the curve becomes (p1, p1, p2, p2): slot 1 repeats slot 0, id
            // 2 goes to slot 2, and slot 3 is later set from slot 2.
            if (currStick.curves.horizontal.Exists(x => x.id == "2"))
            {
                if (!currStick.curves.horizontal.Exists(x => x.id == "3"))
                {
                    stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                    point horPoint2 = currStick.curves.horizontal.Find(x => x.id == "2");
                    stickDeflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(horPoint2.travel);
                    stickDeflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(horPoint2.value);
                }
                else
                {
                    // When id 3 is also present, id 2 is the second point and fills slot 1; id 3
                    // then goes to slot 2.
                    point horPoint2 = currStick.curves.horizontal.Find(x => x.id == "2");
                    stickDeflection.HorizontalPoint[1].TravelDistance = Convert.ToUInt16(horPoint2.travel);
                    stickDeflection.HorizontalPoint[1].NewValue = Convert.ToUInt16(horPoint2.value);
                }
            }

            if (currStick.curves.horizontal.Exists(x => x.id == "3"))
            {
                point horPoint3 = currStick.curves.horizontal.Find(x => x.id == "3");
                stickDeflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(horPoint3.travel);
                stickDeflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(horPoint3.value);
            }

            // Slot 3 is first set from slot 2 so a curve without id "4" ends flat, then it is
            // overwritten when id "4" exists.
            stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

            if (currStick.curves.horizontal.Exists(x => x.id == "4"))
            {
                point horPoint4 = currStick.curves.horizontal.Find(x => x.id == "4");
                stickDeflection.HorizontalPoint[3].TravelDistance = Convert.ToUInt16(horPoint4.travel);
                stickDeflection.HorizontalPoint[3].NewValue = Convert.ToUInt16(horPoint4.value);
            }

            // vertical modifier
            if (currStick.curves.vertical.Exists(x => x.id == "1"))
            {
                point vertPoint1 = currStick.curves.vertical.Find(x => x.id == "1");
                stickDeflection.VerticalPoint[0].TravelDistance = Convert.ToUInt16(vertPoint1.travel);
                stickDeflection.VerticalPoint[0].NewValue = Convert.ToUInt16(vertPoint1.value);
            }

            if (currStick.curves.vertical.Exists(x => x.id == "2"))
            {
                if (!currStick.curves.vertical.Exists(x => x.id == "3"))
                {
                    stickDeflection.VerticalPoint[1] = stickDeflection.VerticalPoint[0];
                    point vertPoint2 = currStick.curves.vertical.Find(x => x.id == "2");
                    stickDeflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(vertPoint2.travel);
                    stickDeflection.VerticalPoint[2].NewValue = Convert.ToUInt16(vertPoint2.value);
                }
                else
                {
                    point vertPoint2 = currStick.curves.vertical.Find(x => x.id == "2");
                    stickDeflection.VerticalPoint[1].TravelDistance = Convert.ToUInt16(vertPoint2.travel);
                    stickDeflection.VerticalPoint[1].NewValue = Convert.ToUInt16(vertPoint2.value);
                }
            }

            if (currStick.curves.vertical.Exists(x => x.id == "3"))
            {
                point vertPoint3 = currStick.curves.vertical.Find(x => x.id == "3");
                stickDeflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(vertPoint3.travel);
                stickDeflection.VerticalPoint[2].NewValue = Convert.ToUInt16(vertPoint3.value);
            }

            // The vertical curve follows the same id-to-slot rules as the horizontal one,
            // including setting slot 3 from slot 2 before id "4" is applied.
            stickDeflection.VerticalPoint[3] = stickDeflection.VerticalPoint[2];

            if (currStick.curves.vertical.Exists(x => x.id == "4"))
            {
                point vertPoint4 = currStick.curves.vertical.Find(x => x.id == "4");
                stickDeflection.VerticalPoint[3].TravelDistance = Convert.ToUInt16(vertPoint4.travel);
                stickDeflection.VerticalPoint[3].NewValue = Convert.ToUInt16(vertPoint4.value);
            }

            return stickDeflection;
        }

        #endregion Macros Sequence Type
    }
}
