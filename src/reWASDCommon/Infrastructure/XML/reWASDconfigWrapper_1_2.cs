/*
 * Converts a parsed version 1.2 rewasd profile object into a MainXBBindingCollection and reports
 * whether anything in it departs from the defaults. ReadBindings drives the whole load: it sets
 * stick sensitivities, trigger deadzones, mouse values and profile text, builds the 18-slot
 * threshold array in two passes, then calls ReadBaseGamepadBindingCollection once for the common
 * node and once for each of up to four shift nodes. The Get* helpers look up child nodes by name
 * and return null on a miss when told not to create them, and the Read*KeyBytes helpers turn key
 * names into scan code table indexes, four at most per mapping. After every layer is read, stick
 * swaps and inversions from the main layer are carried into the shift layers. Only then are the
 * thresholds converted and written to the stick and trigger groups.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDConfigXML_1_2;
using XBEliteWPF;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    /// <summary>
    /// Loads a version 1.2 profile into a MainXBBindingCollection. The threshold array has 18
    /// slots: 0-5 are stick X low/med/high (left, then right), 6-11 are trigger low/med/high (left,
    /// then right), and 12-17 are stick Y, mirroring 0-5.
    /// </summary>
    public partial class reWASDconfigWrapper_1_2
    {
        /// <summary>
        /// Set by the constructor to a fresh 1.2 profile object. The reading path in ReadBindings
        /// works on the rewasd passed to it, not on this field.
        /// </summary>
        private reWASDConfigXML_1_2.rewasd _reWASDconfig;

        /// <summary>
        /// Each entry gives the first slot in the 18-slot threshold array and the largest accepted
        /// value. Stick values go up to 32768 and trigger values up to 1023.
        /// </summary>
        private THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = new[]
        {
            new THRESHOLD_DESCRIPTION(0, 32768, "LeftStickZones"),
            new THRESHOLD_DESCRIPTION(3, 32768, "RightStickZones"),
            new THRESHOLD_DESCRIPTION(6, 1023, "LeftTriggerZones"),
            new THRESHOLD_DESCRIPTION(9, 1023, "RightTriggerZones")
        };

        /// <summary>
        /// Builds a default profile object with version 1.2M and the four mouse settings stored as
        /// the decimal text of the same enum defaults that ReadBindings assigns before it parses a
        /// profile's config values.
        /// </summary>
        public reWASDconfigWrapper_1_2()
        {
            // Sized to the full 18 slots so both the X half (0-11) and the stick Y half (12-17)
            // can be indexed.
            ushort[] stickZonesThresholds = GeneratorUtils.CreateInitializedArray<ushort>(18);

            // The lines below dereference config and its four mouse child nodes straight after
            // construction, so new rewasd() must already create them or these assignments throw.
            _reWASDconfig = new rewasd();

            _reWASDconfig.version = 1.2M;

            // The model holds these values as text, which is why the enum value is cast to ushort
            // and written with ToString, and why ReadBindings parses them back with
            // Convert.ToUInt16.
            _reWASDconfig.config.mouse_sensitivity.value = ((ushort)MouseSensitivity.Default).ToString();

            _reWASDconfig.config.mouse_deflection.value = ((ushort)MouseDeflection.Defualt).ToString();

            _reWASDconfig.config.mouse_acceleration.value = ((ushort)MouseAcceleration.Defualt).ToString();

            _reWASDconfig.config.wheel_deflection.value = ((ushort)MouseWheelDeflection.Default).ToString();

            //dpad zones
            //left stick low
            stickZonesThresholds[0] = 7849;
            //left stick med
            stickZonesThresholds[1] = 16155;
            //left stick high
            stickZonesThresholds[2] = 24461;
            //right stick low
            stickZonesThresholds[3] = 8689;
            //right stick med
            stickZonesThresholds[4] = 16715;
            //right stick high
            stickZonesThresholds[5] = 24741;

            //trigger thresholds
            //left trigger low
            stickZonesThresholds[6] = 30;
            //left trigger med
            stickZonesThresholds[7] = 361;
            //left trigger high
            stickZonesThresholds[8] = 692;
            //right trigger low
            stickZonesThresholds[9] = 30;
            //right  trigger med
            stickZonesThresholds[10] = 361;
            //right trigger high
            stickZonesThresholds[11] = 692;

            //left stick low
            stickZonesThresholds[12] = 7849;
            //left stick med
            stickZonesThresholds[13] = 16155;
            //left stick high
            stickZonesThresholds[14] = 24461;
            //right stick low
            stickZonesThresholds[15] = 8689;
            //right stick med
            stickZonesThresholds[16] = 16715;
            //right stick high
            stickZonesThresholds[17] = 24741;
        }

        /// <summary>
        /// Creates one ShiftModificator for each value Enum.GetValues returns for
        /// ShiftModificatorNum, each holding a back reference to the dictionary it lives in.
        /// Dictionary.Add throws on a repeated key, so two enum names sharing one value would make
        /// this throw.
        /// </summary>
        private ShiftModificatorDictionary CreateDefaultShiftModificatorsCollection()
        {
            ShiftModificatorDictionary res = new ShiftModificatorDictionary();

            foreach (ShiftModificatorNum curShiftModificatorNum in Enum.GetValues(typeof(ShiftModificatorNum)))
            {
                res.Add(curShiftModificatorNum, new ShiftModificator(res, curShiftModificatorNum));
            }

            // ReadBindings later indexes this dictionary with (ShiftModificatorNum)0 to 3 for the
            // shift nodes, so those numeric values must be among the enum's members.
            return res;
        }

        /// <summary>
        /// A stick is radial when every Y threshold equals its X threshold. Any difference makes
        /// the zoning elliptic and marks the profile as changed.
        /// </summary>
        private bool IsLeftStickZonesRadial(ref ushort[] thresholds)
        {
            // Compares X slots 0-2 with Y slots 12-14 pair by pair. Example: X 7849/16155/24461
            // against Y 7849/16155/20000 fails on the high pair, so the method returns false and
            // the stick is treated as elliptic.
            if (thresholds[0] != thresholds[12] || thresholds[1] != thresholds[13] || thresholds[2] != thresholds[14])
                return false;
            else
                return true;
        }

        /// <summary>
        /// Same pairing for the right stick, slots 3-5 against 15-17. The ref parameter is only
        /// read, never written.
        /// </summary>
        private bool IsRightStickZonesRadial(ref ushort[] thresholds)
        {
            if (thresholds[3] != thresholds[15] || thresholds[4] != thresholds[16] || thresholds[5] != thresholds[17])
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns true when any X or Y slot differs from the enum default. Radial and elliptic
        /// sticks are compared the same way.
        /// </summary>
        private bool IsLeftStickZonesChanged(ushort[] thresholds)
        {
            // Checks stop at the first difference. Example: slots 0-2 equal to the defaults but Y
            // slot 14 different returns true at the sixth comparison. Each slot is compared with
            // the LeftStickZones member for its own zone.
            if (thresholds[0] != (ushort)LeftStickZones.Low)
                return true;
            if (thresholds[1] != (ushort)LeftStickZones.Med)
                return true;
            if (thresholds[2] != (ushort)LeftStickZones.High)
                return true;

            // The Y checks mean an elliptic stick whose X values match the defaults still counts
            // as changed as soon as one Y value differs.
            if (thresholds[12] != (ushort)LeftStickZones.Low)
                return true;
            if (thresholds[13] != (ushort)LeftStickZones.Med)
                return true;
            if (thresholds[14] != (ushort)LeftStickZones.High)
                return true;

            return false;
        }
        /// <summary>
        /// Right-stick version using slots 3-5 and 15-17. Each stick is compared against its own
        /// enum, RightStickZones here and LeftStickZones above.
        /// </summary>
        private bool IsRightStickZonesChanged(ushort[] thresholds)
        {
            if (thresholds[3] != (ushort)RightStickZones.Low)
                return true;
            if (thresholds[4] != (ushort)RightStickZones.Med)
                return true;
            if (thresholds[5] != (ushort)RightStickZones.High)
                return true;

            if (thresholds[15] != (ushort)RightStickZones.Low)
                return true;
            if (thresholds[16] != (ushort)RightStickZones.Med)
                return true;
            if (thresholds[17] != (ushort)RightStickZones.High)
                return true;

            return false;
        }
        /// <summary>
        /// Only X slots 6-8 are checked because triggers have no Y values. ReadBindings calls this
        /// before ConvertTriggerThresholdsToNewRange, so the comparison uses the values as read
        /// from the profile, in the 1..1023 range.
        /// </summary>
        private bool IsLeftTriggerZonesChanged(ushort[] thresholds)
        {
            if (thresholds[6] != (ushort)LeftTrigger.Low)
                return true;
            if (thresholds[7] != (ushort)LeftTrigger.Med)
                return true;
            if (thresholds[8] != (ushort)LeftTrigger.High)
                return true;

            return false;
        }
        /// <summary>
        /// Same test for the right trigger, slots 9-11 against RightTrigger.
        /// </summary>
        private bool IsRightTriggerZonesChanged(ushort[] thresholds)
        {
            if (thresholds[9] != (ushort)RightTrigger.Low)
                return true;
            if (thresholds[10] != (ushort)RightTrigger.Med)
                return true;
            if (thresholds[11] != (ushort)RightTrigger.High)
                return true;

            return false;
        }

        /// <summary>
        /// Maps each stickAxisMappingHardwareIdList member to a string spelled like the member.
        /// ReadBindings compares axis hardware ids from the profile with these strings to detect
        /// the four invert cases.
        /// </summary>
        private string GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList stickAxisMappingId)
        {
            switch(stickAxisMappingId)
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

            // Reached only for a value outside the eight cases, for example an integer cast to the
            // enum. The empty string then takes part in the caller's comparison.
            return "";
        }


        /// <summary>
        /// Fills the rumble outputs for one button. The caller resets every output to false or 0
        /// before each button, so an amplitude absent from the profile leaves its speed at 0 and
        /// its motor disabled.
        /// </summary>
        private void ReadButtonRumble(reWASDConfigXML_1_2.button buttomItem, ref bool isRumble, ref ushort rumbleDuration, ref ushort rumbleLeftMotorSpeed, ref ushort rumbleRightMotorSpeed,
                                        ref ushort rumbleLeftTriggerSpeed, ref ushort rumbleRightTriggerSpeed)
        {
            // Rumble is read only when the duration node and at least one amplitude are present.
            // Otherwise every output keeps the value the caller passed in.
            if (buttomItem.rumble?.duration != null)
            {
                if (buttomItem.rumble?.amplitude?.Count > 0)
                {
                    isRumble = true;

                    // Convert.ToUInt16 throws on non-numeric text or on values above 65535.
                    // Nothing here catches it, so the exception leaves ReadBindings and reaches
                    // its caller.
                    rumbleDuration = Convert.ToUInt16(buttomItem.rumble.duration.value);
                    // A zero duration clears isRumble, but the amplitudes are still read and
                    // clamped below.
                    if (rumbleDuration == 0)
                    {
                        isRumble = false;
                    }

                    //beyond the limit
                    if (rumbleDuration > 255)
                    {
                        // The cap applies before the caller multiplies by 10, so the stored
                        // RumbleDuration is never above 2550.
                        rumbleDuration = 255;
                    }

                    // GetRumbleAmplitude returns null when the node has no amplitude with this
                    // name, and the left motor speed then keeps the caller's 0.
                    var motorLeft = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.motor_left);
                    if (motorLeft != null)
                    {
                        rumbleLeftMotorSpeed = Convert.ToUInt16(motorLeft.value);

                        //beyond the limit
                        if (rumbleLeftMotorSpeed > 100)
                        {
                            // Each speed is capped at 100. Example: 150 in the profile becomes
                            // 100, and the caller later enables that motor because 100 lies within
                            // 1..100.
                            rumbleLeftMotorSpeed = 100;
                        }
                    }

                    var motorRight = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.motor_right);
                    if (motorRight != null)
                    {
                        rumbleRightMotorSpeed = Convert.ToUInt16(motorRight.value);

                        //beyond the limit
                        if (rumbleRightMotorSpeed > 100)
                        {
                            rumbleRightMotorSpeed = 100;
                        }
                    }

                    // Trigger motor amplitudes follow the same rule as the main motors: read when
                    // present, capped at 100, left at the caller's value when absent.
                    var triggerLeft = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.trigger_left);
                    if (triggerLeft != null)
                    {
                        rumbleLeftTriggerSpeed = Convert.ToUInt16(triggerLeft.value);
                        //beyond the limit
                        if (rumbleLeftTriggerSpeed > 100)
                        {
                            rumbleLeftTriggerSpeed = 100;
                        }
                    }

                    var triggerRight = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.trigger_right);
                    if (triggerRight != null)
                    {
                        rumbleRightTriggerSpeed = Convert.ToUInt16(triggerRight.value);
                        //beyond the limit
                        if (rumbleRightTriggerSpeed > 100)
                        {
                            rumbleRightTriggerSpeed = 100;
                        }
                    }

                    // Rumble with every motor at zero counts as off even when the duration is
                    // nonzero.
                    if (rumbleLeftTriggerSpeed == 0 && rumbleRightTriggerSpeed == 0 && rumbleLeftMotorSpeed == 0 && rumbleRightMotorSpeed == 0)
                    {
                        isRumble = false;
                    }
                }
            }
        }


        /// <summary>
        /// Builds a four-point response curve for each axis. Point 3 defaults to point 2, so a file
        /// giving only ids 1-3 yields a flat last segment.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(stick currStick)
        {
            // CreateBlankInstance supplies the four-slot horizontal and vertical point arrays
            // indexed below. Any point the profile does not name keeps whatever that blank
            // instance holds.
            JALRALIA_GAMEPAD_STICK_DEFLECTION res = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            //empty curves node
            if (currStick.curves.horizontal.Count == 0 && currStick.curves.vertical.Count == 0)
            {
                //default values
                res.HorizontalPoint[0].TravelDistance = 8190;
                // Used only when both point lists are empty. Points 0 and 1 share travel 8190 with
                // output 8195, and points 2 and 3 share travel and output 24575.
                res.HorizontalPoint[0].NewValue = 8195;
                res.HorizontalPoint[1] = res.HorizontalPoint[0];
                res.HorizontalPoint[2].TravelDistance = 24575;
                res.HorizontalPoint[2].NewValue = 24575;
                res.HorizontalPoint[3] = res.HorizontalPoint[2];

                // The vertical axis takes the same four points, so the fallback curve is identical
                // on both axes.
                res.VerticalPoint[0] = res.HorizontalPoint[0];
                res.VerticalPoint[1] = res.HorizontalPoint[1];
                res.VerticalPoint[2] = res.HorizontalPoint[2];
                res.VerticalPoint[3] = res.HorizontalPoint[3];

                return res;
            }

            //HORIZONTAL
            if (currStick.curves.horizontal.Exists(x => x.id == "1"))
            {
                // Points are matched by their id text, not by list order. Find returns the first
                // point with that id, so a later point repeating the id is ignored.
                point cur = currStick.curves.horizontal.Find(x => x.id == "1");
                // travel and value are parsed as 16-bit unsigned integers. Text above 65535, or
                // text that is not a number, throws and ends the whole load.
                res.HorizontalPoint[0].TravelDistance = Convert.ToUInt16(cur.travel);
                res.HorizontalPoint[0].NewValue = Convert.ToUInt16(cur.value);
            }

            // If id 2 appears without id 3, it is treated as the third point and point 1 copies
            // point 0, so a file with two inner points still fills four slots.
            if (currStick.curves.horizontal.Exists(x => x.id == "2"))
            {
                if (!currStick.curves.horizontal.Exists(x => x.id == "3"))
                {
                    res.HorizontalPoint[1] = res.HorizontalPoint[0];

                    point cur = currStick.curves.horizontal.Find(x => x.id == "2");
                    res.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(cur.travel);
                    res.HorizontalPoint[2].NewValue = Convert.ToUInt16(cur.value);
                }
                else
                {
                    // With both id 2 and id 3 present, id 2 fills point 1 here and id 3 fills
                    // point 2 in the next block.
                    point cur = currStick.curves.horizontal.Find(x => x.id == "2");
                    res.HorizontalPoint[1].TravelDistance = Convert.ToUInt16(cur.travel);
                    res.HorizontalPoint[1].NewValue = Convert.ToUInt16(cur.value);
                }
            }

            // This block runs after the id 2 block, so an id 3 point always overwrites point 2.
            // Example: ids 1, 2 and 3 fill points 0, 1 and 2 in order. With ids 1 and 2 only,
            // point 2 comes from id 2 and point 1 repeats point 0.
            if (currStick.curves.horizontal.Exists(x => x.id == "3"))
            {
                point cur = currStick.curves.horizontal.Find(x => x.id == "3");
                res.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(cur.travel);
                res.HorizontalPoint[2].NewValue = Convert.ToUInt16(cur.value);
            }

            // Copying point 2 here means id 4, when present, overrides it, and when absent the end
            // point equals point 2.
            res.HorizontalPoint[3] = res.HorizontalPoint[2];

            // Id 4 fills only the last point and is never moved down when ids 2 or 3 are missing.
            // With ids 1 and 4 only, points 1 and 2 keep their blank values and point 3 comes from
            // id 4.
            if (currStick.curves.horizontal.Exists(x => x.id == "4"))
            {
                point cur = currStick.curves.horizontal.Find(x => x.id == "4");
                res.HorizontalPoint[3].TravelDistance = Convert.ToUInt16(cur.travel);
                res.HorizontalPoint[3].NewValue = Convert.ToUInt16(cur.value);
            }


            //VERTICAL
            if (currStick.curves.vertical.Exists(x => x.id == "1"))
            {
                // The vertical list goes through the same steps as the horizontal list but
                // independently, so the two axes can name different sets of points.
                point cur = currStick.curves.vertical.Find(x => x.id == "1");
                res.VerticalPoint[0].TravelDistance = Convert.ToUInt16(cur.travel);
                res.VerticalPoint[0].NewValue = Convert.ToUInt16(cur.value);
            }

            if (currStick.curves.vertical.Exists(x => x.id == "2"))
            {
                if (!currStick.curves.vertical.Exists(x => x.id == "3"))
                {
                    res.VerticalPoint[1] = res.VerticalPoint[0];

                    point cur = currStick.curves.vertical.Find(x => x.id == "2");
                    res.VerticalPoint[2].TravelDistance = Convert.ToUInt16(cur.travel);
                    res.VerticalPoint[2].NewValue = Convert.ToUInt16(cur.value);
                }
                else
                {
                    point cur = currStick.curves.vertical.Find(x => x.id == "2");
                    res.VerticalPoint[1].TravelDistance = Convert.ToUInt16(cur.travel);
                    res.VerticalPoint[1].NewValue = Convert.ToUInt16(cur.value);
                }
            }

            if (currStick.curves.vertical.Exists(x => x.id == "3"))
            {
                point cur = currStick.curves.vertical.Find(x => x.id == "3");
                res.VerticalPoint[2].TravelDistance = Convert.ToUInt16(cur.travel);
                res.VerticalPoint[2].NewValue = Convert.ToUInt16(cur.value);
            }

            res.VerticalPoint[3] = res.VerticalPoint[2];

            if (currStick.curves.vertical.Exists(x => x.id == "4"))
            {
                point cur = currStick.curves.vertical.Find(x => x.id == "4");
                res.VerticalPoint[3].TravelDistance = Convert.ToUInt16(cur.travel);
                res.VerticalPoint[3].NewValue = Convert.ToUInt16(cur.value);
            }


            // The fallback curve applies only when both lists are empty. An empty vertical list
            // next to a non-empty horizontal one leaves the vertical points as CreateBlankInstance
            // made them.
            return res;
        }


        /// <summary>
        /// Reads only the zones that are present into the array. A missing Y value mirrors the X
        /// slot. This is why IsLeftStickZonesRadial treats files without y_value as radial.
        /// </summary>
        private void GetStickZones(common currNode, ref ushort[] thresholds)
        {
            // Passing false keeps the lookup read-only. A profile without a left stick node leaves
            // all six of that stick's slots (0-2 and 12-14) as they were.
            var leftStick = GetStick(currNode, stickName.left, false);
            if (leftStick != null)
            {
                //dpad zones
                //left stick low

                var low = GetStickZone(leftStick, zoneName.low,false);
                // An absent zone makes low null, and low?.value is then null too, so the X slot
                // keeps its earlier value while the Y slot below copies that unchanged X slot.
                if (!string.IsNullOrEmpty(low?.value))
                {
                    thresholds[0] = Convert.ToUInt16(low.value);
                }

                if (!string.IsNullOrEmpty(low?.y_value))
                {
                    thresholds[12] = Convert.ToUInt16(low.y_value);
                }
                else
                {
                    // The copy runs after the X slot is set, so it picks up the profile's X value
                    // or, failing that, whatever slot 0 already held.
                    thresholds[12] = thresholds[0];
                }

                //left stick med
                var med = GetStickZone(leftStick, zoneName.med, false);
                if (!string.IsNullOrEmpty(med?.value))
                {
                    thresholds[1] = Convert.ToUInt16(med.value);
                }

                if (!string.IsNullOrEmpty(med?.y_value))
                {
                    thresholds[13] = Convert.ToUInt16(med.y_value);
                }
                else
                {
                    thresholds[13] = thresholds[1];
                }

                //left stick high
                var high = GetStickZone(leftStick, zoneName.high, false);
                if (!string.IsNullOrEmpty(high?.value))
                {
                    thresholds[2] = Convert.ToUInt16(high.value);
                }

                if (!string.IsNullOrEmpty(high?.y_value))
                {
                    thresholds[14] = Convert.ToUInt16(high.y_value);
                }
                else
                {
                    thresholds[14] = thresholds[2];
                }
            }

            // The right stick uses slots 3-5 for X and 15-17 for Y under the same rules, again
            // only when its node exists.
            var rightStick = GetStick(currNode, stickName.right, false);
            if (rightStick != null)
            {
                //right stick low
                var low = GetStickZone(rightStick, zoneName.low, false);
                if (!string.IsNullOrEmpty(low?.value))
                {
                    thresholds[3] = Convert.ToUInt16(low.value);
                }

                if (!string.IsNullOrEmpty(low?.y_value))
                {
                    thresholds[15] = Convert.ToUInt16(low.y_value);
                }
                else
                {
                    thresholds[15] = thresholds[3];
                }

                //right stick med
                var med = GetStickZone(rightStick, zoneName.med, false);
                if (!string.IsNullOrEmpty(med?.value))
                {
                    thresholds[4] = Convert.ToUInt16(med.value);
                }

                if (!string.IsNullOrEmpty(med?.y_value))
                {
                    thresholds[16] = Convert.ToUInt16(med.y_value);
                }
                else
                {
                    thresholds[16] = thresholds[4];
                }

                //right stick high
                var high = GetStickZone(rightStick, zoneName.high, false);
                if (!string.IsNullOrEmpty(high?.value))
                {
                    thresholds[5] = Convert.ToUInt16(high.value);
                }

                if (!string.IsNullOrEmpty(high?.y_value))
                {
                    thresholds[17] = Convert.ToUInt16(high.y_value);
                }
                else
                {
                    thresholds[17] = thresholds[5];
                }
            }
        }

        /// <summary>
        /// Reads the left trigger's zones into slots 6-8 and the right trigger's into 9-11. No Y
        /// values and no range checks apply here, and a missing trigger or zone leaves its slot
        /// unchanged for the range-checked pass in ReadBindings.
        /// </summary>
        private void GetTriggerZones(common currNode, ref ushort[] thresholds)
        {
            //trigger thresholds
            var leftTrigger = GetTrigger(currNode, triggerName.left, false);
            if (leftTrigger != null)
            {
                //left trigger low
                var low = GetTriggerZone(leftTrigger, zoneName.low, false);
                if (!string.IsNullOrEmpty(low?.value))
                {
                    thresholds[6] = Convert.ToUInt16(low.value);
                }

                //left trigger med
                var med = GetTriggerZone(leftTrigger, zoneName.med, false);
                if (!string.IsNullOrEmpty(med?.value))
                {
                    thresholds[7] = Convert.ToUInt16(med.value);
                }

                //left trigger high
                var high = GetTriggerZone(leftTrigger, zoneName.high, false);
                if (!string.IsNullOrEmpty(high?.value))
                {
                    thresholds[8] = Convert.ToUInt16(high.value);
                }
            }

            var rightTrigger = GetTrigger(currNode, triggerName.right, false);
            if (rightTrigger != null)
            {
                //right trigger low
                var low = GetTriggerZone(rightTrigger, zoneName.low, false);
                if (!string.IsNullOrEmpty(low?.value))
                {
                    thresholds[9] = Convert.ToUInt16(low.value);
                }

                //right trigger med
                var med = GetTriggerZone(rightTrigger, zoneName.med, false);
                if (!string.IsNullOrEmpty(med?.value))
                {
                    thresholds[10] = Convert.ToUInt16(med.value);
                }

                //right trigger high
                var high = GetTriggerZone(rightTrigger, zoneName.high, false);
                if (!string.IsNullOrEmpty(high?.value))
                {
                    thresholds[11] = Convert.ToUInt16(high.value);
                }
            }
        }


        /// <summary>
        /// Finds the first trigger with this name. With createIfNotExist true, a missing trigger is
        /// added to the loaded profile before being returned, so the default argument changes the
        /// input object. Every trigger lookup in the reading code passes false.
        /// </summary>
        private trigger GetTrigger(common currNode, triggerName eTriggerName, bool createIfNotExist = true)
        {
            if (currNode.trigger.Exists(x => x.name == eTriggerName) == false)
            {
                if (createIfNotExist)
                {
                    currNode.trigger.Add(new trigger() { name = eTriggerName });
                }
                else
                {
                    return null;
                }
            }

            return currNode.trigger.Find(x => x.name == eTriggerName);
        }

        /// <summary>
        /// Same find-or-create pattern over a trigger's zone list, matched by zone name. With
        /// duplicate names the first zone wins.
        /// </summary>
        private zone GetTriggerZone(trigger currTrigger, zoneName eZoneName, bool createIfNotExist = true)
        {
            if (currTrigger.zones.Exists(x => x.name == eZoneName) == false)
            {
                if (createIfNotExist)
                {
                    currTrigger.zones.Add(new zone() { name = eZoneName });
                }
                else
                {
                    return null;
                }
            }

            return currTrigger.zones.Find(x => x.name == eZoneName);
        }

        /// <summary>
        /// Same pattern over the stick list of a common node. ReadBaseGamepadBindingCollection also
        /// passes shift nodes as common, so this lookup serves both the main profile and the shift
        /// layers.
        /// </summary>
        private stick GetStick(common currNode, stickName eStickName, bool createIfNotExist = true)
        {
            if (currNode.stick.Exists(x => x.name == eStickName) == false)
            {
                if (createIfNotExist)
                {
                    currNode.stick.Add(new stick() { name = eStickName });
                }
                else
                {
                    return null;
                }
            }

            return currNode.stick.Find(x => x.name == eStickName);
        }

        /// <summary>
        /// Searches stick.analog.axis by axis name. The analog node itself must exist, because only
        /// the axis entry is created on demand.
        /// </summary>
        private stickAxis GetStickAxis(stick currStick, axisName eAxisName, bool createIfNotExist = true)
        {
            if (currStick.analog.axis.Exists(x => x.name == eAxisName) == false)
            {
                if (createIfNotExist)
                {
                    currStick.analog.axis.Add(new stickAxis() { name = eAxisName });
                }
                else
                {
                    return null;
                }
            }

            return currStick.analog.axis.Find(x => x.name == eAxisName);
        }

        /// <summary>
        /// Searches a stick's zone list. GetStickZones, ReadStickZoneKeyBytes and the range-checked
        /// pass in ReadBindings all call it with false.
        /// </summary>
        private zone GetStickZone(stick currStick, zoneName eZoneName, bool createIfNotExist = true)
        {
            if (currStick.zones.Exists(x => x.name == eZoneName) == false)
            {
                if (createIfNotExist)
                {
                    currStick.zones.Add(new zone() { name = eZoneName });
                }
                else
                {
                    return null;
                }
            }

            return currStick.zones.Find(x => x.name == eZoneName);
        }


        /// <summary>
        /// Searches stick.analog.direction for up, down, left or right. ReadStickDirectionKeyBytes
        /// is its only caller, and it passes false.
        /// </summary>
        private direction GetStickDirection(stick currStick, directionName eDirectionName, bool createIfNotExist = true)
        {
            if (currStick.analog.direction.Exists(x => x.name == eDirectionName) == false)
            {
                if (createIfNotExist)
                {
                    currStick.analog.direction.Add(new direction() { name = eDirectionName });
                }
                else
                {
                    return null;
                }
            }

            return currStick.analog.direction.Find(x => x.name == eDirectionName);
        }

        /// <summary>
        /// Returns null before searching when there is no rumble node or the amplitude list is
        /// empty. Find returns null when no amplitude has this name, and ReadButtonRumble treats
        /// each null as a motor to leave unchanged.
        /// </summary>
        private rumbleAmplitude GetRumbleAmplitude(button currButton, rumbleAmplitudeName eRumbleAmplitudeName)
        {
            if (currButton.rumble == null)
            {
                return null;
            }

            if (currButton.rumble.amplitude.Count == 0)
            {
                return null;
            }
            return currButton.rumble.amplitude.Find(x => x.name == eRumbleAmplitudeName);
        }

        //reads no greater than first 4 paires of key/modifier
        private void ReadAnalogKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList)
        {
            // Each key name is matched against SCAN_CODE_TABLE by Description or AltDescription,
            // and the table position returned by GetIndex is stored as one byte. Keys after the
            // fourth are looped over but ignored, and slots left without a key keep the caller's
            // starting value.
            for(int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)(KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
                }
            }
        }

        /// <summary>
        /// Same lookup as ReadAnalogKeyBytes, applied to the trigger analog key list, whose element
        /// type is different. Only the first four keys are stored.
        /// </summary>
        private void ReadTriggerAnalogKeyBytes(ref byte[] keyBytes, List<triggerAnalogMappingKey> keyList)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)(KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
                }
            }
        }

        /// <summary>
        /// Same lookup for zone mapping keys. Stick zones and trigger zones both come through here.
        /// </summary>
        private void ReadZoneKeyBytes(ref byte[] keyBytes, List<zoneMappingKey> keyList)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)(KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
                }
            }
        }

        //reads no greater than first 4 paires of key/modifier
        private void ReadButtonKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList)
        {
            // y and i advance together, so this behaves like ReadAnalogKeyBytes: only the first
            // four keys are read.
            int y = 0;

            for (int i = 0; i < keyList.Count; i++)
            {
                if (y < 4)
                {
                    if (i < 4)
                    {
                        keyBytes[y] = (byte)(KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
                    }
                    y++;
                }
            }
        }

        /// <summary>
        /// Fills keyBytes and the description for one stick direction. When the stick or the
        /// direction node is missing, both keep the caller's values, which are four zeroed bytes
        /// and an empty string.
        /// </summary>
        private void ReadStickDirectionKeyBytes(ref byte[] keyBytes, common currNode, stickName eStickName, directionName eDirectionName, ref string mappingDescription)
        {
            var stick = GetStick(currNode, eStickName, false);
            if (stick != null)
            {
                var direction = GetStickDirection(stick, eDirectionName, false);
                if (direction != null)
                {
                    // disable_copying with no keys stores ScanCode170, which stands for "inherit".
                    // The change check below excludes it, so such an entry does not mark the
                    // profile as modified.
                    if (direction.mapping.disable_copying && direction.mapping.key.Count == 0)
                    {
                        keyBytes[0] = (byte)170;
                    }
                    else
                    {
                        ReadAnalogKeyBytes(ref keyBytes, direction.mapping.key);
                    }
                    // The description is copied even when the 170 marker was written, so an
                    // inherited mapping can still carry its own text.
                    mappingDescription = direction.mapping.description;
                }
            }
        }

        /// <summary>
        /// Same shape for one stick zone. The zone's mapping gives either the 170 marker or up to
        /// four key bytes through ReadZoneKeyBytes, plus its description.
        /// </summary>
        private void ReadStickZoneKeyBytes(ref byte[] keyBytes, common currNode, stickName eStickName, zoneName eZoneName, ref string mappingDescription)
        {
            var stick = GetStick(currNode, eStickName, false);
            if (stick != null)
            {
                var zone = GetStickZone(stick, eZoneName, false);
                if (zone != null)
                {
                    if (zone.mapping.disable_copying && zone.mapping.key.Count == 0)
                    {
                        keyBytes[0] = (byte)170;
                    }
                    else
                    {
                        ReadZoneKeyBytes(ref keyBytes, zone.mapping.key);
                    }

                    mappingDescription = zone.mapping.description;
                }
            }
        }

        /// <summary>
        /// Trigger counterpart, reading one zone of the named trigger. No hardware remap or rumble
        /// is read here, so a trigger zone button keeps itself as its remap target.
        /// </summary>
        private void ReadTriggerZoneKeyBytes(ref byte[] keyBytes, common currNode, triggerName eTriggerName, zoneName eZoneName, ref string mappingDescription)
        {
            var trigger = GetTrigger(currNode, eTriggerName, false);
            if (trigger != null)
            {
                var zone = GetTriggerZone(trigger, eZoneName, false);
                if (zone != null)
                {
                    if (zone.mapping.disable_copying && zone.mapping.key.Count == 0)
                    {
                        keyBytes[0] = (byte)170;
                    }
                    else
                    {
                        ReadZoneKeyBytes(ref keyBytes, zone.mapping.key);
                    }

                    mappingDescription = zone.mapping.description;
                }
            }
        }


        /// <summary>
        /// "unmap" always wins. Numeric remaps apply only to the main binding, so shift layers keep
        /// currDescr for anything other than unmap.
        /// </summary>
        private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, button currButton, bool mainBinding = true)
        {
            GamepadButtonDescription tempDescription = currDescr;

            // An empty or null hardware id means no remap, and currDescr comes back unchanged. The
            // mapping and hardware nodes themselves must exist, since they are dereferenced
            // without checks.
            if (!string.IsNullOrEmpty(currButton.mapping.hardware.id))
            {
                // "unmap" is tested first. Any other text reaches Convert.ToUInt16 inside the Find
                // predicate and throws if it is not a number, but only for the main binding,
                // because shift layers skip that branch.
                if (currButton.mapping.hardware.id == "unmap")
                {
                    tempDescription = GamepadButtonDescription.Unmapped;
                }
                else if (mainBinding)
                {
                    // Array.Find returns null when no description has this id, and the caller then
                    // receives null as the remap target.
                    tempDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (ushort)item.Button == Convert.ToUInt16(currButton.mapping.hardware.id));
                }
            }

            return tempDescription;
        }

        //check if there is remap
        private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription)
        {
            // Equals treats the same description, or two nulls, as no remap. A paddle counts as
            // remapped only when XBUtils.IsPaddleRemaped agrees. Any other button counts as
            // remapped as soon as its target differs from itself.
            if (!Equals(curButtonDescription, remappedToButtonDescription))
            {
                if (XBUtils.IsPaddle(curButtonDescription) && !XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription))
                {
                    return false;
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Rebuilds one binding layer from a common node, either the main profile or a shift, and
        /// returns true when anything in it departs from defaults. For each button it picks the
        /// profile source by button range, then gathers up to four key bytes, a description, a
        /// hardware remap and rumble, and turns the keys into one key or a macro. Stick unmap,
        /// hardware deadzone and response curves are handled after the loop.
        /// </summary>
        private bool ReadBaseGamepadBindingCollection(common currNode, BaseXBBindingCollection bindings,
                                                        ShiftModificatorDictionary shiftModificators, bool mainBinding = true)
        {
            bool binaryChanged = false;

            if (bindings.IsShiftCollection)
            {
                ShiftModificatorNum curShiftModificatorNum = (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1);
            }

            // Both sticks of every layer read here start out using the global mouse sensitivity,
            // and nothing later in this method turns it off.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;

            // Every GamepadButton except BTN_EMPTY is rebuilt, so the collection is fully
            // overwritten even for buttons absent from the file.
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))
            {
                if (button == GamepadButton.BTN_EMPTY)
                {
                    continue;
                }

                // Rumble values are reset for each button, so one button's rumble cannot carry
                // over to the next.
                bool isRumble = false;
                ushort rumbleDuration = 0;
                ushort rumbleLeftMotorSpeed = 0;
                ushort rumbleRightMotorSpeed = 0;
                ushort rumbleLeftTriggerSpeed = 0;
                ushort rumbleRightTriggerSpeed = 0;

                // A button with no entry in GAMEPAD_BUTTON_DESCRIPTIONS is skipped before
                // bindings[button] is assigned, so it keeps whatever binding the collection
                // already held.
                var curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == button);
                if (curButtonDescription == null)
                {
                    continue;
                }

                // Stays empty unless a mapping node is found, so a button the profile does not
                // mention gets an empty description.
                string mappingDescription = "";

                //if current gamepad button is in 37|38|39|40|41|42|43|44|45|46|47|48|49|50 32768-based, that is part of left or right stick
                //if current gamepad button is in 51|52|53|54|55|56|57|58 255-based, that is part of left or right trigger

                var mappedKeys = new byte[4];
                // The remap target starts as the button itself, which IsHardwareRemap reads as no
                // remap. Only the ReadButtonHardwareRemap calls below change it.
                GamepadButtonDescription remappedToButtonDescription = curButtonDescription;

                // Stick buttons (BUTTON_9, BUTTON_10), stick zones and stick directions are read
                // from the stick node rather than the flat button list. This branch relies on the
                // enum order from BTN_LEFT_THUMBSTICK to BTN_RIGHT_THUMBSTICK_RIGHT.
                if ((curButtonDescription.Button >= GamepadButton.BTN_LEFT_THUMBSTICK_LOW && curButtonDescription.Button <= GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                    || curButtonDescription.Button == GamepadButton.BUTTON_9 || curButtonDescription.Button == GamepadButton.BUTTON_10)
                {
                    // Stick clicks take their keys, remap, description and rumble from the stick's
                    // own button node, not from the flat button list.
                    if (curButtonDescription.Button == GamepadButton.BUTTON_9)
                    {
                        var leftStickNode = GetStick(currNode, stickName.left, false);
                        if (leftStickNode != null)
                        {
                            if (leftStickNode.button.mapping.disable_copying && leftStickNode.button.mapping.key.Count == 0)
                            {
                                mappedKeys[0] = (byte)170;
                            }
                            else
                            {
                                ReadButtonKeyBytes(ref mappedKeys, leftStickNode.button.mapping.key);
                            }
                            
                            remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, leftStickNode.button, mainBinding);

                            mappingDescription = leftStickNode.button.mapping.description;
                            ReadButtonRumble(leftStickNode.button, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                        }
                    }

                    // The right stick click follows the same steps using the right stick node.
                    // When that node is missing the button ends with no keys, no remap and no
                    // rumble.
                    if (curButtonDescription.Button == GamepadButton.BUTTON_10)
                    {
                        var rightStickNode = GetStick(currNode, stickName.right, false);
                        if (rightStickNode != null)
                        {
                            if (rightStickNode.button.mapping.disable_copying && rightStickNode.button.mapping.key.Count == 0)
                            {
                                mappedKeys[0] = (byte)170;
                            }
                            else
                            {
                                ReadButtonKeyBytes(ref mappedKeys, rightStickNode.button.mapping.key);
                            }
                            
                            remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, rightStickNode.button, mainBinding);

                            mappingDescription = rightStickNode.button.mapping.description;
                            ReadButtonRumble(rightStickNode.button, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                        }
                    }

                    // Zone and direction buttons get only keys and a description. Their remap
                    // target stays the button itself, and no rumble is read for them.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.left, zoneName.low, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.left, zoneName.med, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.left, zoneName.high, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.right, zoneName.low, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.right, zoneName.med, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                    {
                        ReadStickZoneKeyBytes(ref mappedKeys, currNode, stickName.right, zoneName.high, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.left, directionName.up, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.left, directionName.down, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.left, directionName.left, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.left, directionName.right, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.right, directionName.up, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.right, directionName.down, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.right, directionName.left, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                    {
                        ReadStickDirectionKeyBytes(ref mappedKeys, currNode, stickName.right, directionName.right, ref mappingDescription);
                    }
                }
                else if (curButtonDescription.Button >= GamepadButton.BTN_LEFT_TRIGGER && curButtonDescription.Button <= GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                {
                    // This range holds the two trigger buttons and their six zone buttons. It
                    // relies on the enum placing all of them between BTN_LEFT_TRIGGER and
                    // BTN_RIGHT_TRIGGER_HIGH.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER)
                    {
                        var leftTrigger = GetTrigger(currNode, triggerName.left, false);
                        if (leftTrigger != null)
                        {
                            // Analog trigger keys take priority. The button mapping and its
                            // description are used only when the analog list is empty, while the
                            // hardware remap always comes from the button node.
                            if (leftTrigger.analog.mapping.key.Count > 0)
                            {
                                ReadTriggerAnalogKeyBytes(ref mappedKeys, leftTrigger.analog.mapping.key);
                                mappingDescription = leftTrigger.analog.mapping.description;
                            }
                            else
                            {
                                // The 170 marker rule applies only to the trigger's button
                                // mapping. The analog branch above never writes it.
                                if (leftTrigger.button.mapping.disable_copying && leftTrigger.button.mapping.key.Count == 0)
                                {
                                    mappedKeys[0] = (byte)170;
                                }
                                else
                                {
                                    ReadButtonKeyBytes(ref mappedKeys, leftTrigger.button.mapping.key);
                                }
                                mappingDescription = leftTrigger.button.mapping.description;
                            }
                            
                            // No rumble is read for triggers, unlike stick clicks and flat-list
                            // buttons.
                            remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, leftTrigger.button, mainBinding);
                        }
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                    {
                        var rightTrigger = GetTrigger(currNode, triggerName.right, false);
                        if (rightTrigger != null)
                        {
                            if (rightTrigger.analog.mapping.key.Count > 0)
                            {
                                ReadTriggerAnalogKeyBytes(ref mappedKeys, rightTrigger.analog.mapping.key);
                                mappingDescription = rightTrigger.analog.mapping.description;
                            }
                            else
                            {
                                if (rightTrigger.button.mapping.disable_copying && rightTrigger.button.mapping.key.Count == 0)
                                {
                                    mappedKeys[0] = (byte)170;
                                }
                                else
                                {
                                    ReadButtonKeyBytes(ref mappedKeys, rightTrigger.button.mapping.key);
                                }

                                mappingDescription = rightTrigger.button.mapping.description;
                            }
                            remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, rightTrigger.button, mainBinding);
                        }
                    }

                    // Trigger zone buttons read through ReadTriggerZoneKeyBytes and keep their
                    // default remap target.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.left, zoneName.low, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.left, zoneName.med, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.left, zoneName.high, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.right, zoneName.low, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.right, zoneName.med, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                    {
                        ReadTriggerZoneKeyBytes(ref mappedKeys, currNode, triggerName.right, zoneName.high, ref mappingDescription);
                    }
                }
                else if (currNode.button.Exists(x => x.id == ((ushort)curButtonDescription.Button).ToString()))
                {
                    // Every other button is looked up by its numeric GamepadButton value written
                    // as text in the id attribute. A button with no such entry ends with zeroed
                    // keys and no remap.
                    var currButton = currNode.button.Find(x => x.id == ((ushort)curButtonDescription.Button).ToString());

                    // disable_copying counts only when the key list is empty. With keys present
                    // the flag is ignored and the keys are read as usual.
                    if (currButton.mapping.disable_copying && currButton.mapping.key.Count == 0)
                    {
                        mappedKeys[0] = (byte)170;
                    }
                    else
                    {
                        ReadButtonKeyBytes(ref mappedKeys, currButton.mapping.key);
                    }
                    remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currButton, mainBinding);

                    mappingDescription = currButton.mapping.description;

                    ReadButtonRumble(currButton, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                }

                // A button counts as changed when its first key byte is a real mapping, meaning
                // neither NoMap nor the 170 marker, or when its remap target differs under
                // IsHardwareRemap.
                if ((mappedKeys[0] != (int)KeyScanCodeNumbers.NoMap && mappedKeys[0] != (byte)170 /* 85 disable_copying/inherit */) || IsHardwareRemap(curButtonDescription, remappedToButtonDescription))
                {
                    binaryChanged = true;
                }

                // Keys 240-247 are treated as extended keys. If every mapped key except at most
                // one is extended, commonKeys holds that single plain key. With two or more plain
                // keys it becomes 0 and they go into a macro instead.
                byte commonKeys = mappedKeys[0];
                // Example: keys 30 and 31 in slots 0 and 1 with the other slots empty. commonKeys
                // starts at 30, meets 31 while not extended, and drops to 0, so both keys go into
                // the macro. Keys 240 then 30 instead give commonKeys 30, since the extended start
                // is replaced by the plain key.
                for (int i = 1; i < 4; i++)
                {
                    if (mappedKeys[i] != (int)KeyScanCodeNumbers.NoMap)
                    {
                        if (mappedKeys[i] >= 240 && mappedKeys[i] <= 247 /* extended key */)
                        {

                        }
                        else
                        {
                            if (commonKeys >= 240 && commonKeys <= 247)
                            {
                                commonKeys = mappedKeys[i];
                            }
                            else
                            {
                                commonKeys = 0;
                                break;
                            }
                        }
                    }
                }

                // command stays null only when commonKeys is extended. Example: keys 240 and 241
                // leave commonKeys at 240 because 241 is skipped as extended, and the activator
                // then gets key 240 alone with no macro.
                MacroSequence command = null;
                // No macro is built when commonKeys is extended. With a single plain key,
                // commonKeys is nonzero, so the loop adds nothing and the macro stays empty.
                if (!(commonKeys >= 240 && commonKeys <= 247))
                {
                    command = new MacroSequence(button, MacroSequenceType.HoldUntilRelease, ActivatorType.Single)
                    {
                        KeyDelaySilentChange = 10 // Milliseconds
                    };

                    for (int i = 0; i < 4; i++)
                    {
                        if ((mappedKeys[i] != (int)KeyScanCodeNumbers.NoMap) && commonKeys == 0)
                        {
                            if (!(mappedKeys[i] >= 240 && mappedKeys[i] <= 247)) //if key is excended dont add it
                            {
                                // Keys are added in slot order as Down events, and extended keys
                                // are skipped. For keys 30 and 31 the macro holds 30 Down, then 31
                                // Down.
                                command.Add(new MacroKeyBinding(mappedKeys[i], MacroKeyType.Down));
                                if (i > 0)
                                {
                                    command.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                }
                            }
                        }
                    }
                }

                // Replaces any earlier binding for this button with a new XBBinding built from the
                // source description and the remap target, then sets only its Single activator.
                bindings[button] = new XBBinding(bindings, curButtonDescription, remappedToButtonDescription);

                // The activator gets the macro, or null when commonKeys is extended, the scan code
                // at index commonKeys, and the description. In the multi-key case commonKeys is 0,
                // so the key comes from index 0 and the real keys live in the macro. The 170
                // marker passes through the same way, as index 170 with an empty macro.
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single,
                   command, KeyScanCodeV2.GetKeyScanCodeByIndex(commonKeys),
                   mappingDescription);

                if (isRumble)
                {
                    // Each motor flag is set only for a speed in 1..100. ReadButtonRumble has
                    // already capped the speeds at 100, so each flag comes down to whether that
                    // speed is nonzero.
                    bindings[button].SingleActivator.SetIsRumbleLocal(rumbleLeftMotorSpeed > 0 && rumbleLeftMotorSpeed <= 100,
                                                                    rumbleRightMotorSpeed > 0 && rumbleRightMotorSpeed <= 100,
                                                                    rumbleLeftTriggerSpeed > 0 && rumbleLeftTriggerSpeed <= 100,
                                                                    rumbleRightTriggerSpeed > 0 && rumbleRightTriggerSpeed <= 100);

                    // The file stores duration in tens of units. For example, 25 becomes 250.
                    bindings[button].SingleActivator.RumbleDuration = (ushort)(rumbleDuration * 10);
                    // These byte casts cannot lose data because every speed is at most 100 here.
                    // Duration times 10 is at most 2550 and fits its ushort.
                    bindings[button].SingleActivator.RumbleLeftMotorSpeed = (byte)rumbleLeftMotorSpeed;
                    bindings[button].SingleActivator.RumbleRightMotorSpeed = (byte)rumbleRightMotorSpeed;
                    bindings[button].SingleActivator.RumbleLeftTriggerSpeed = (byte)rumbleLeftTriggerSpeed;
                    bindings[button].SingleActivator.RumbleRightTriggerSpeed = (byte)rumbleRightTriggerSpeed;
                }
            }

            // Stick-level settings are applied only after the loop has rebuilt every button
            // binding in this layer.
            var leftStick = GetStick(currNode, stickName.left, false);
            if (leftStick != null)
            {
                // These calls use the default createIfNotExist, so reading adds empty x/y axis
                // nodes to the loaded object. axisX and axisY are therefore never null here.
                var axisX = GetStickAxis(leftStick, axisName.x);
                var axisY = GetStickAxis(leftStick, axisName.y);
                if (axisX != null && axisY != null)
                {
                    // Both axes must say unmap. A single unmapped axis leaves the stick as it is
                    // in this step.
                    if (axisX.mapping.hardware.id == "unmap" && axisY.mapping.hardware.id == "unmap")
                    {
                        bindings.LeftStickDirectionalGroup.Unmap();
                        binaryChanged = true;
                    }
                }

                // GetStickDeflection runs twice. One result is wrapped and stored as Sensitivity,
                // and the other is passed by ref to IsStickCurveDeflectionCustom, so that check
                // works on its own instance rather than on the stored curve.
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE leftStickDeflection =
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(leftStick));

                // A first point with nonzero travel but zero output is read as a hardware dead
                // zone, and its travel becomes XLow. The thresholds written at the end of
                // ReadBindingsFromFile leave this XLow as it is.
                if (leftStickDeflection.HorizontalPoint[0].TravelDistance != 0 && leftStickDeflection.HorizontalPoint[0].NewValue == 0)
                {
                    // Example: a first horizontal point with travel 3000 and output 0 sets XLow to
                    // 3000 and turns on the hardware deadzone. Only the horizontal first point is
                    // tested, so the vertical curve cannot trigger this.
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(leftStickDeflection.HorizontalPoint[0].TravelDistance);
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    binaryChanged = true;
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflecrionLeft = GetStickDeflection(leftStick);
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickDeflecrionLeft))
                {
                    binaryChanged = true;
                }

                bindings.LeftStickDirectionalGroup.Sensitivity = leftStickDeflection;
            }
            else
            {
                // With no left stick node the curve comes from
                // XBUtils.SetStickCurveDeflectionDefault instead of the fallback inside
                // GetStickDeflection, and no change is flagged.
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflecrionLeft = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickDeflecrionLeft);
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE leftStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(stickDeflecrionLeft);
                
                bindings.LeftStickDirectionalGroup.Sensitivity = leftStickDeflection;
            }

            var rightStick = GetStick(currNode, stickName.right, false);
            if (rightStick != null)
            {
                // The right stick goes through the same sequence: unmap when both axes say unmap,
                // a hardware deadzone from the first horizontal point, the custom-curve check,
                // then Sensitivity.
                var axisX = GetStickAxis(rightStick, axisName.x);
                var axisY = GetStickAxis(rightStick, axisName.y);
                if (axisX != null && axisY != null)
                {
                    if (axisX.mapping.hardware.id == "unmap" && axisY.mapping.hardware.id == "unmap")
                    {
                        bindings.RightStickDirectionalGroup.Unmap();
                        binaryChanged = true;
                    }
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE rightStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(rightStick));

                if (rightStickDeflection.HorizontalPoint[0].TravelDistance != 0 && rightStickDeflection.HorizontalPoint[0].NewValue == 0)
                {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(rightStickDeflection.HorizontalPoint[0].TravelDistance);
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    binaryChanged = true;
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflecrionLeft = GetStickDeflection(rightStick);
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickDeflecrionLeft))
                {
                    binaryChanged = true;
                }

                bindings.RightStickDirectionalGroup.Sensitivity = rightStickDeflection;
            }
            else
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflecrionRight = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickDeflecrionRight);
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE rightStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(stickDeflecrionRight);

                bindings.RightStickDirectionalGroup.Sensitivity = rightStickDeflection;
            }

            // True if any button changed, a stick was unmapped, a hardware deadzone was found or a
            // curve is custom. ReadBindings combines it into its own result with OR.
            return binaryChanged;
        }



        /// <summary>
        /// Applies a loaded profile to bindings and returns true when any setting departs from
        /// defaults. The common, config and shifts nodes are dereferenced without null checks, so
        /// all three must exist. Order matters: thresholds are gathered before the main layer, the
        /// shift layers follow it, shift stick fixes come next, and thresholds are converted and
        /// stored last.
        /// </summary>
        private bool ReadBindings(rewasd reWASDconfig, MainXBBindingCollection bindings)
        {
            bool xmlChanged = false;

            // New shift modifier objects are made for each call. Only their GamepadButton is set
            // below, and the same dictionary is handed to every layer read.
            ShiftModificatorDictionary shiftModificators = CreateDefaultShiftModificatorsCollection();
            
            // The range-checked pass below overwrites every X slot and the stick Y slots, so the
            // initial contents matter only to the first pass and to the radial checks.
            ushort[] thresholds = GeneratorUtils.CreateInitializedArray<ushort>(18);
            

            // 13573 is the default stick sensitivity. File values apply only within 1..32768, and
            // only values other than 13573 mark the profile as changed.
            bindings.LeftStickDirectionalGroup.XSensitivity =
bindings.LeftStickDirectionalGroup.YSensitivity =
bindings.RightStickDirectionalGroup.XSensitivity =
bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            stick leftStick = GetStick(reWASDconfig.common, stickName.left, false);
            stick rightStick = GetStick(reWASDconfig.common, stickName.right, false);

            if (leftStick != null)
            {
                if (!string.IsNullOrEmpty(leftStick.x_sensitivity))
                {
                    // Text that is not a number, or that is above 65535, throws from
                    // Convert.ToUInt16. A parsed 0, or any value from 32769 to 65535, is ignored
                    // and the axis keeps 13573.
                    ushort leftStickXSensitivity = Convert.ToUInt16(leftStick.x_sensitivity);

                    if (leftStickXSensitivity > 0 && leftStickXSensitivity <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.XSensitivity = leftStickXSensitivity;

                        if(leftStickXSensitivity != 13573)
                        {
                            xmlChanged = true;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(leftStick.y_sensitivity))
                {
                    ushort leftStickYSensitivity = Convert.ToUInt16(leftStick.y_sensitivity);

                    if (leftStickYSensitivity > 0 && leftStickYSensitivity <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.YSensitivity = leftStickYSensitivity;
                        if (leftStickYSensitivity != 13573)
                        {
                            xmlChanged = true;
                        }
                    }
                }
            }

            if (rightStick != null)
            {
                if (!string.IsNullOrEmpty(rightStick.x_sensitivity))
                {
                    ushort rightStickXSensitivity = Convert.ToUInt16(rightStick.x_sensitivity);

                    if (rightStickXSensitivity > 0 && rightStickXSensitivity <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.XSensitivity = rightStickXSensitivity;

                        if (rightStickXSensitivity != 13573)
                        {
                            xmlChanged = true;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(rightStick.y_sensitivity))
                {
                    ushort rightStickYSensitivity = Convert.ToUInt16(rightStick.y_sensitivity);

                    if (rightStickYSensitivity > 0 && rightStickYSensitivity <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.YSensitivity = rightStickYSensitivity;
                        if(rightStickYSensitivity != 13573)
                        {
                            xmlChanged = true;
                        }
                    }
                }
            }

            trigger leftTrigger = GetTrigger(reWASDconfig.common, triggerName.left, false);
            if (leftTrigger != null)
            {
                // hardware_apply on its own marks a change. It does not alter the trigger's
                // threshold values here.
                if (leftTrigger.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    xmlChanged = true;
                }

                if (!string.IsNullOrEmpty(leftTrigger.max))
                {
                    ushort maxDeadZone = Convert.ToUInt16(leftTrigger.max);
                    if (maxDeadZone > 0 && maxDeadZone < 1023)
                    {
                        // Trigger max is in a 0..1023 range and is multiplied by 32. For example,
                        // 1000 becomes 32000. 0 and 1023 or more keep the existing value.
                        bindings.LeftTrigger.RightDeadZone = (ushort)(maxDeadZone * 32); //R32 32x
                    }
                }
            }

            trigger rightTrigger = GetTrigger(reWASDconfig.common, triggerName.right, false);
            if (rightTrigger != null)
            {
                if (rightTrigger.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    xmlChanged = true;
                }

                if (!string.IsNullOrEmpty(rightTrigger.max))
                {
                    ushort maxDeadZone = Convert.ToUInt16(rightTrigger.max);
                    if (maxDeadZone > 0 && maxDeadZone < 1023)
                    {
                        bindings.RightTrigger.RightDeadZone = (ushort)(maxDeadZone * 32);
                    }
                }
            }
            
            // Mouse values are reset first, so a profile that lacks a value, or gives one out of
            // range, ends up with the default rather than a value from an earlier load.
            bindings.MouseSensitivity = (ushort)MouseSensitivity.Default;
            bindings.MouseDeflection = (ushort)MouseDeflection.Defualt;
            bindings.MouseAcceleration = (ushort)MouseAcceleration.Defualt;
            bindings.WheelDeflection = (ushort)MouseWheelDeflection.Default;

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_sensitivity?.value))
            {
                ushort mouseSensitivity = Convert.ToUInt16(reWASDconfig.config.mouse_sensitivity.value);
                // Sensitivity accepts 1..100, while mouse deflection and wheel deflection below
                // accept 1..16.
                if (mouseSensitivity > 0 && mouseSensitivity <= 100)
                {
                    bindings.MouseSensitivity = mouseSensitivity;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_deflection?.value))
            {
                ushort mouseDeflection = Convert.ToUInt16(reWASDconfig.config.mouse_deflection.value);
                if (mouseDeflection > 0 && mouseDeflection <= 16)
                {
                    bindings.MouseDeflection = mouseDeflection;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.wheel_deflection?.value))
            {
                ushort wheelDeflection = Convert.ToUInt16(reWASDconfig.config.wheel_deflection.value);
                if (wheelDeflection > 0 && wheelDeflection <= 16)
                {
                    bindings.WheelDeflection = wheelDeflection;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_acceleration?.value))
            {
                ushort mouseAcceleration = Convert.ToUInt16(reWASDconfig.config.mouse_acceleration.value);
                // Acceleration accepts 0, unlike the other mouse values, which must be at least 1.
                if (mouseAcceleration <= 16)
                {
                    bindings.MouseAcceleration = mouseAcceleration;
                }
            }


            // The list is cleared even when the profile has no process_name, so names from an
            // earlier load never survive into this one.
            if (bindings.ProcessNames == null)
            {
                bindings.ProcessNames = new List<string>();
            }

            bindings.ProcessNames.Clear();

            if (!string.IsNullOrEmpty(reWASDconfig.config.process_name?.Value))
            {
                string process_names = reWASDconfig.config.process_name.Value;
                int index = 0, separatorIndex;
                // Splits on ';' and trims each part. The loop runs until no separator remains, so a
                // leading ';' adds one empty name and parsing continues. Empty parts between
                // separators are kept.
                do
                {
                    // Example: "a.exe; b.exe" yields "a.exe" and then "b.exe". "a.exe;" yields
                    // only "a.exe", because index then equals the length and the last branch adds
                    // nothing.
                    separatorIndex = process_names.IndexOf(';', index);
                    if (separatorIndex >= 0)
                    {
                        bindings.ProcessNames.Add(process_names.Substring(index, separatorIndex - index).Trim());
                        index = separatorIndex + 1;
                    }
                    else if (index < process_names.Length)
                    {
                        bindings.ProcessNames.Add(process_names.Substring(index, process_names.Length - index).Trim());
                    }
                }
                while (separatorIndex >= 0);
            }

            // Comment and Author are set only when present, so values already on bindings stay
            // when the profile lacks them.
            if (!string.IsNullOrEmpty(reWASDconfig.config.comment?.Value))
            {
                bindings.Comment = reWASDconfig.config.comment.Value;
            }

            // AppName falls back in order: app_name, then the comment text after the "Custom
            // configuration to play " prefix, then "Game". Example: comment "Custom configuration
            // to play Chess" gives "Chess". The prefix test reads bindings.Comment, which may
            // still hold an earlier value when this profile has no comment.
            if (!string.IsNullOrEmpty(reWASDconfig.config.app_name?.Value))
            {
                bindings.AppName = reWASDconfig.config.app_name.Value;
            }
            else if (!string.IsNullOrEmpty(bindings.Comment)
                && bindings.Comment.StartsWith("Custom configuration to play "))
            {
                string appName = bindings.Comment;
                bindings.AppName = appName.Remove(0, "Custom configuration to play ".Length);
            }
            else
            {
                bindings.AppName = "Game";
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.author?.Value))
            {
                bindings.Author = reWASDconfig.config.author.Value;
            }

            // The file values are loaded first so the radial check sees the raw X/Y pairs. The
            // loop below then rebuilds the slots with range checks.
            GetStickZones(reWASDconfig.common, ref thresholds);
            GetTriggerZones(reWASDconfig.common, ref thresholds);

            // An elliptic result marks a change on its own, even when every zone value equals its
            // default.
            if (IsLeftStickZonesRadial(ref thresholds))
            {
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = false;
                bindings.LeftStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.LeftStickDirectionalGroup.IsRadialZoning = false;
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = true;
                xmlChanged = true;
            }

            if (IsRightStickZonesRadial(ref thresholds))
            {
                bindings.RightStickDirectionalGroup.IsEllipticZoning = false;
                bindings.RightStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.RightStickDirectionalGroup.IsRadialZoning = false;
                bindings.RightStickDirectionalGroup.IsEllipticZoning = true;
                xmlChanged = true;
            }

            // Second pass, one iteration per THRESHOLD_DESCRIPTIONS entry. The switch gathers up
            // to three X and three Y values, each checked against 1..MaxValue, and the loops after
            // it store them starting at the entry's Offset.
            for(int zoneDescriptionNum = 0; zoneDescriptionNum < THRESHOLD_DESCRIPTIONS.Length; zoneDescriptionNum++)
            {
                int xIndex = 0;
                int yIndex = 0;
                List<ushort> xThresholds = new List<ushort>(3);
                List<ushort> yThresholds = new List<ushort>(3);
                
                switch (THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Description)
                {
                    case "LeftStickZones":
                        #region

                        leftStick = GetStick(reWASDconfig.common, stickName.left, false);
                        if (leftStick != null)
                        {
                            //left stick low
                            var low = GetStickZone(leftStick, zoneName.low, false);

                            if (!string.IsNullOrEmpty(low?.value))
                            {
                                ushort cur = Convert.ToUInt16(low.value);
                                // Example with MaxValue 32768: a value of 0 or 40000 replaces this
                                // zone with LeftStickZones.Low on both axes and discards any
                                // y_value. A value of 9000 with y_value 0 stores X 9000 and Y
                                // 9000.
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(low?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(low.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftStickZones.Low);
                                    yThresholds.Add((ushort)LeftStickZones.Low);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)LeftStickZones.Low);
                                yThresholds.Add((ushort)LeftStickZones.Low);
                            }

                            //left stick med
                            var med = GetStickZone(leftStick, zoneName.med, false);

                            if (!string.IsNullOrEmpty(med?.value))
                            {
                                ushort cur = Convert.ToUInt16(med.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(med?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(med.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftStickZones.Med);
                                    yThresholds.Add((ushort)LeftStickZones.Med);
                                }
                            }
                            else {
                                xThresholds.Add((ushort)LeftStickZones.Med);
                                yThresholds.Add((ushort)LeftStickZones.Med);
                            }

                            //left stick high
                            var high = GetStickZone(leftStick, zoneName.high, false);

                            if (!string.IsNullOrEmpty(high?.value))
                            {
                                ushort cur = Convert.ToUInt16(high.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(high?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(high.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftStickZones.High);
                                    yThresholds.Add((ushort)LeftStickZones.High);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)LeftStickZones.High);
                                yThresholds.Add((ushort)LeftStickZones.High);
                            }
                        }

                        // When the stick node exists, each zone adds exactly one value, so the
                        // list already holds three. The defaults here apply only when the profile
                        // has no left stick.
                        if (xThresholds.Count == 0)
                        {
                            xThresholds.Add((ushort)LeftStickZones.Low);
                            xThresholds.Add((ushort)LeftStickZones.Med);
                            xThresholds.Add((ushort)LeftStickZones.High);
                        }

                        if (yThresholds.Count == 0)
                        {
                            yThresholds.Add((ushort)LeftStickZones.Low);
                            yThresholds.Add((ushort)LeftStickZones.Med);
                            yThresholds.Add((ushort)LeftStickZones.High);
                        }

                        #endregion
                        break;

                    // The right stick case repeats the left-stick rules with RightStickZones
                    // defaults and the same 32768 limit from its description entry.
                    case "RightStickZones":
                        #region

                        rightStick = GetStick(reWASDconfig.common, stickName.right, false);

                        if (rightStick != null)
                        {
                            //right stick low
                            var low = GetStickZone(rightStick, zoneName.low, false);
                            if (!string.IsNullOrEmpty(low?.value))
                            {
                                ushort cur = Convert.ToUInt16(low.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(low?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(low.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightStickZones.Low);
                                    yThresholds.Add((ushort)RightStickZones.Low);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightStickZones.Low);
                                yThresholds.Add((ushort)RightStickZones.Low);
                            }

                            //right stick med
                            var med = GetStickZone(rightStick, zoneName.med, false);

                            if (!string.IsNullOrEmpty(med?.value))
                            {
                                ushort cur = Convert.ToUInt16(med.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(med?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(med.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightStickZones.Med);
                                    yThresholds.Add((ushort)RightStickZones.Med);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightStickZones.Med);
                                yThresholds.Add((ushort)RightStickZones.Med);
                            }

                            //right stick high
                            var high = GetStickZone(rightStick, zoneName.high, false);

                            if (!string.IsNullOrEmpty(high?.value))
                            {
                                ushort cur = Convert.ToUInt16(high.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                    if (!string.IsNullOrEmpty(high?.y_value))
                                    {
                                        ushort curY = Convert.ToUInt16(high.y_value);
                                        if (curY > 0 && curY <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                        {
                                            yThresholds.Add(curY);
                                        }
                                        else
                                        {
                                            yThresholds.Add(cur);
                                        }
                                    }
                                    else
                                    {
                                        yThresholds.Add(cur);
                                    }
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightStickZones.High);
                                    yThresholds.Add((ushort)RightStickZones.High);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightStickZones.High);
                                yThresholds.Add((ushort)RightStickZones.High);
                            }
                        }

                        if (xThresholds.Count == 0)
                        {
                            xThresholds.Add((ushort)RightStickZones.Low);
                            xThresholds.Add((ushort)RightStickZones.Med);
                            xThresholds.Add((ushort)RightStickZones.High);
                        }

                        if (yThresholds.Count == 0)
                        {
                            yThresholds.Add((ushort)RightStickZones.Low);
                            yThresholds.Add((ushort)RightStickZones.Med);
                            yThresholds.Add((ushort)RightStickZones.High);
                        }

                        #endregion

                        break;
                    // The trigger cases collect X values only, limited to 1..1023. A value that is
                    // missing or out of range becomes the LeftTrigger default for that zone.
                    case "LeftTriggerZones":
                        #region

                        // curTrigger is declared in this case and reassigned in the
                        // RightTriggerZones case, which C# allows because all switch sections
                        // share one scope.
                        trigger curTrigger = GetTrigger(reWASDconfig.common, triggerName.left, false);
                        if (curTrigger != null)
                        {
                            //trigger thresholds

                            var low = GetTriggerZone(curTrigger, zoneName.low, false);
                            if (!string.IsNullOrEmpty(low?.value))
                            {
                                ushort cur = Convert.ToUInt16(low.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftTrigger.Low);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)LeftTrigger.Low);
                            }


                            var med = GetTriggerZone(curTrigger, zoneName.med, false);

                            if (!string.IsNullOrEmpty(med?.value))
                            {
                                ushort cur = Convert.ToUInt16(med.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftTrigger.Med);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)LeftTrigger.Med);
                            }


                            var high = GetTriggerZone(curTrigger, zoneName.high, false);
                            if (!string.IsNullOrEmpty(high?.value))
                            {
                                ushort cur = Convert.ToUInt16(high.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)LeftTrigger.High);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)LeftTrigger.High);
                            }
                        }

                        if(xThresholds.Count == 0)
                        {
                            xThresholds.Add((ushort)LeftTrigger.Low);
                            xThresholds.Add((ushort)LeftTrigger.Med);
                            xThresholds.Add((ushort)LeftTrigger.High);
                        }

                        #endregion

                        break;
                    // Same as the left trigger, using RightTrigger defaults and the right trigger
                    // node.
                    case "RightTriggerZones":
                        #region

                        curTrigger = GetTrigger(reWASDconfig.common, triggerName.right, false);
                        if (curTrigger != null)
                        {
                            //trigger thresholds

                            var low = GetTriggerZone(curTrigger, zoneName.low, false);
                            if (!string.IsNullOrEmpty(low?.value))
                            {
                                ushort cur = Convert.ToUInt16(low.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightTrigger.Low);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightTrigger.Low);
                            }


                            var med = GetTriggerZone(curTrigger, zoneName.med, false);
                            if (!string.IsNullOrEmpty(med?.value))
                            {
                                ushort cur = Convert.ToUInt16(med.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightTrigger.Med);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightTrigger.Med);
                            }


                            var high = GetTriggerZone(curTrigger, zoneName.high, false);
                            if (!string.IsNullOrEmpty(high?.value))
                            {
                                ushort cur = Convert.ToUInt16(high.value);
                                if (cur > 0 && cur <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                                {
                                    xThresholds.Add(cur);
                                }
                                else
                                {
                                    xThresholds.Add((ushort)RightTrigger.High);
                                }
                            }
                            else
                            {
                                xThresholds.Add((ushort)RightTrigger.High);
                            }
                        }

                        if (xThresholds.Count == 0)
                        {
                            xThresholds.Add((ushort)RightTrigger.Low);
                            xThresholds.Add((ushort)RightTrigger.Med);
                            xThresholds.Add((ushort)RightTrigger.High);
                        }

                        #endregion
                        break;


                    // Every entry in THRESHOLD_DESCRIPTIONS matches one of the cases above, so the
                    // current table never reaches this branch.
                    default:
                        break;
                }

                // Each case adds at most one value per zone and fills the defaults only when
                // empty, so more than three means the list was built wrongly.
                if (xThresholds.Count > 3)
                {
                    throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Description);
                }

                // Example: low 20000, med 10000 and high 30000 are stored as 10000, 20000 and
                // 30000 in the low, med and high slots.
                xThresholds.Sort();

                foreach (ushort curThreshold in xThresholds)
                {
                    // Thresholds are sorted ascending before storing, so the low/med/high slots
                    // always satisfy low <= med <= high on X. Y values are not sorted and keep
                    // their file order.
                    thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex] = curThreshold;
                    xIndex++;
                }

                foreach (ushort curThreshold in yThresholds)
                {
                    // Y values go 12 slots past X, so stick Y lives at 12..17 while triggers at
                    // 6..11 would write into 18..23. Trigger cases never add Y values, which keeps
                    // this in range.
                    thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + yIndex + 12] = curThreshold;
                    yIndex++;
                }

                // If fewer than three X values were gathered, the missing slots copy the previous
                // slot. This loop only runs when xIndex is already above zero, because every case
                // adds three or adds none.
                for(;xIndex < 3; xIndex++)
                {
                    // The copy is skipped when the previous slot is above MaxValue, and the slot
                    // then keeps what it held.
                    if(thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex - 1] <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex] = thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex - 1];

                    if(thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex - 1 + 12] <= THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex + 12] = thresholds[THRESHOLD_DESCRIPTIONS[zoneDescriptionNum].Offset + xIndex - 1 + 12];
                }
            }

            // These checks run after the second pass, so they see the range-checked values. A
            // profile value that was out of range and replaced by its default does not count as a
            // change.
            if (IsLeftStickZonesChanged(thresholds) || IsRightStickZonesChanged(thresholds) ||
                IsLeftTriggerZonesChanged(thresholds) || IsRightTriggerZonesChanged(thresholds))
            {
                xmlChanged = true;
            }


            //main
            if (ReadBaseGamepadBindingCollection(reWASDconfig.common, bindings, shiftModificators, true))
            {
                xmlChanged = true;
            }


            // Axis hardware ids are compared with the invert strings. A match swaps the remap
            // targets of that axis's two directions: for example, stick_left_invert_y sends Up to
            // LeftStickDown and Down to LeftStickUp.
            if (leftStick != null)
            {
                // This lookup passes false, but the earlier GetStickAxis call in
                // ReadBaseGamepadBindingCollection already added any missing axis node to this
                // same stick, so axisY is not null here.
                var axisY = GetStickAxis(leftStick, axisName.y, false);
                if (axisY != null)
                {
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_y))
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;

                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;

                        xmlChanged = true;
                    }
                }

                var axisX = GetStickAxis(leftStick, axisName.x, false);
                if (axisX != null)
                {
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_x))
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;

                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;

                        xmlChanged = true;
                    }
                }

            }

            // Right-stick inversion mirrors the left, using the right invert strings and the
            // RightStick descriptions.
            if (rightStick != null)
            {
                var axisY = GetStickAxis(rightStick, axisName.y, false);
                if (axisY != null)
                {
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_y))
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;

                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;

                        xmlChanged = true;
                    }
                }

                var axisX = GetStickAxis(rightStick, axisName.x, false);
                if (axisX != null)
                {
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_x))
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;

                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;

                        xmlChanged = true;
                    }
                }
            }

            #region Shift
            if (reWASDconfig.shifts.Count > 0)
            {
                int curShiftIndex = 0;
                foreach (shift currShift in reWASDconfig.shifts)
                {
                    // Only the first four shift layers are read. Later ones are skipped, but the
                    // index keeps counting.
                    if (curShiftIndex >= 4)
                    {
                        curShiftIndex++;
                        continue;
                    }

                    //set shift modificator button
                    if (!string.IsNullOrEmpty(currShift.button_id))
                    {
                        // button_id is parsed inside the predicate, so text that is not a number
                        // throws and ends the load.
                        GamepadButtonDescription selectedBtnDesc =
                            Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                        item => (ushort)item.Button == Convert.ToUInt16(currShift.button_id));

                        // An unknown button id, or a button that cannot act as a shift modifier,
                        // is replaced by NotSelected, and its button becomes the modifier instead.
                        if (selectedBtnDesc == null || !selectedBtnDesc.Button.IsShiftModifierable())
                        {
                            selectedBtnDesc = GamepadButtonDescription.NotSelected;
                        }

                        // The shift index doubles as the ShiftModificatorNum, so the first shift
                        // node sets modifier 0.
                        shiftModificators[(ShiftModificatorNum)curShiftIndex].GamepadButton = selectedBtnDesc.Button;
                        
                        // The button used as a shift modifier loses its main key mapping so it
                        // does not also send a key.
                        foreach (XBBinding curXbBinding in bindings.ButtonMappings)
                        {
                            // Bindings are matched by Equals between their GamepadButton
                            // description and the chosen one, and only bindings in the main layer
                            // are cleared.
                            if (Equals(curXbBinding.GamepadButton, selectedBtnDesc))
                            {
                                curXbBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoMap;
                            }
                        }
                    }

                    // The modifier button is assigned before this check, so a shift node beyond
                    // the layers bindings actually has still sets its modifier, even though no
                    // layer is read for it.
                    if (curShiftIndex >= bindings.ShiftXBBindingCollections.Count)
                    {
                        curShiftIndex++;
                        continue;
                    }

                    // Every button in the shift layer is rebuilt from the shift node. The result
                    // only adds to xmlChanged and never clears it.
                    if (ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[curShiftIndex], shiftModificators, true))
                    {
                        xmlChanged = true;
                    }

                    curShiftIndex++;
                }
            }
            #endregion

            // Swaps and inversions from the main layer are copied into a shift layer only when
            // that layer's stick and click still have default hardware mapping. The old left-stick
            // targets are saved first so a two-way swap does not read values already overwritten.
            foreach (ShiftXBBindingCollection curShiftCollection in bindings.ShiftXBBindingCollections)
            {
                // A stick counts as default only when both checks hold: its directions keep their
                // default hardware targets and its click still maps to its own click.
                bool isLeftStickHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(curShiftCollection.LeftStickDirectionalGroup,
                                            Stick.Left);

                bool isRightStickHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(curShiftCollection.RightStickDirectionalGroup,
                                            Stick.Right);

                bool isLeftStickButtonHwRemap = Equals(curShiftCollection[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick);
                bool isRightStickButtonHwRemap = Equals(curShiftCollection[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick);

                bool isLeftStickDefaultHarware = isLeftStickHwRemap && isLeftStickButtonHwRemap;
                bool isRightStickDefaultHarware = isRightStickHwRemap && isRightStickButtonHwRemap;

                if (isLeftStickDefaultHarware)
                {
                    // The copy happens only when the main layer swaps or inverts the left stick. A
                    // shift layer with its own hardware remap on that stick keeps it.
                    if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {
                        curShiftCollection.CopyInheritedValuesFromMainLeftStick();
                    }
                }

                if (isRightStickDefaultHarware)
                {
                    if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {
                        curShiftCollection.CopyInheritedValuesFromMainRightStick();
                    }
                }

                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped)
                {

                    var shiftLSDirectionalValues = curShiftCollection.LeftStickDirectionalGroup;
                    var shiftRSDirectionalValues = curShiftCollection.RightStickDirectionalGroup;

                    GamepadButtonDescription shiftOldLSLeftDirectionValue = shiftLSDirectionalValues.LeftDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftOldLSUpDirectionValue = shiftLSDirectionalValues.UpDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftOldLSRightDirectionValue = shiftLSDirectionalValues.RightDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftOldLSDownDirectionValue = shiftLSDirectionalValues.DownDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftOldLSClickValue = curShiftCollection[GamepadButton.BUTTON_9].RemapedTo;

                    if (bindings.IsLeftStickSwapped && isLeftStickDefaultHarware)
                    {
                        if (isRightStickDefaultHarware)
                        {
                            shiftLSDirectionalValues.LeftDirectionValue.RemapedTo = shiftRSDirectionalValues.LeftDirectionValue.RemapedTo;
                            shiftLSDirectionalValues.UpDirectionValue.RemapedTo = shiftRSDirectionalValues.UpDirectionValue.RemapedTo;
                            shiftLSDirectionalValues.RightDirectionValue.RemapedTo = shiftRSDirectionalValues.RightDirectionValue.RemapedTo;
                            shiftLSDirectionalValues.DownDirectionValue.RemapedTo = shiftRSDirectionalValues.DownDirectionValue.RemapedTo;
                            curShiftCollection[GamepadButton.BUTTON_9].RemapedTo = curShiftCollection[GamepadButton.BUTTON_10].RemapedTo;
                        }
                        else
                        {
                            // When the right stick is not default, the left stick is pointed at
                            // the right stick's plain directions and click instead of taking the
                            // right stick's custom remap.
                            shiftLSDirectionalValues.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            shiftLSDirectionalValues.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            shiftLSDirectionalValues.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            shiftLSDirectionalValues.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                            curShiftCollection[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }

                    // With the left stick default, the right stick takes the left stick's targets
                    // as they were before the swap above. Otherwise it takes the left stick's
                    // plain directions and click.
                    if (bindings.IsRightStickSwapped && isRightStickDefaultHarware)
                    {
                        if (isLeftStickDefaultHarware)
                        {
                            shiftRSDirectionalValues.LeftDirectionValue.RemapedTo = shiftOldLSLeftDirectionValue;
                            shiftRSDirectionalValues.UpDirectionValue.RemapedTo = shiftOldLSUpDirectionValue;
                            shiftRSDirectionalValues.RightDirectionValue.RemapedTo = shiftOldLSRightDirectionValue;
                            shiftRSDirectionalValues.DownDirectionValue.RemapedTo = shiftOldLSDownDirectionValue;
                            curShiftCollection[GamepadButton.BUTTON_10].RemapedTo = shiftOldLSClickValue;
                        }
                        else
                        {
                            shiftRSDirectionalValues.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            shiftRSDirectionalValues.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            shiftRSDirectionalValues.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            shiftRSDirectionalValues.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            curShiftCollection[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }


                }

                // Inversions run after the swap, so a stick that is both swapped and inverted
                // first takes the other stick's targets and is then inverted.
                if (isLeftStickDefaultHarware)
                {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {
                        if (bindings.IsLeftStickXInverted)
                        {
                            curShiftCollection.LeftStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsLeftStickYInverted)
                        {
                            curShiftCollection.LeftStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }

                if (isRightStickDefaultHarware)
                {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {
                        if (bindings.IsRightStickXInverted)
                        {
                            curShiftCollection.RightStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsRightStickYInverted)
                        {
                            curShiftCollection.RightStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
            }

            // This must run after all reading, since the converted trigger slots feed
            // LeftTrigger.Low and RightTrigger.Low. Only the low trigger thresholds are applied.
            XBUtils.ConvertTriggerThresholdsToNewRange(ref thresholds);

            // A hardware deadzone read from the stick curve keeps its travel in XLow.
            if (!bindings.LeftStickDirectionalGroup.IsHardwareDeadzone)
                bindings.LeftStickDirectionalGroup.XLow = thresholds[0];
            // Med and high come straight from the array. A stick with a hardware deadzone keeps
            // the XLow taken from its curve but still takes XMed and XHigh from the thresholds.
            bindings.LeftStickDirectionalGroup.XMed = thresholds[1];
            bindings.LeftStickDirectionalGroup.XHigh = thresholds[2];
            // YLow always comes from slot 12, even when the hardware deadzone has set XLow, so
            // XLow and YLow can differ.
            bindings.LeftStickDirectionalGroup.YLow = thresholds[12];
            bindings.LeftStickDirectionalGroup.YMed = thresholds[13];
            bindings.LeftStickDirectionalGroup.YHigh = thresholds[14];

            if (!bindings.RightStickDirectionalGroup.IsHardwareDeadzone)
                bindings.RightStickDirectionalGroup.XLow = thresholds[3];
            bindings.RightStickDirectionalGroup.XMed = thresholds[4];
            bindings.RightStickDirectionalGroup.XHigh = thresholds[5];
            bindings.RightStickDirectionalGroup.YLow = thresholds[15];
            bindings.RightStickDirectionalGroup.YMed = thresholds[16];
            bindings.RightStickDirectionalGroup.YHigh = thresholds[17];

            // Slots 6 and 9 are read after ConvertTriggerThresholdsToNewRange has run, so trigger
            // Low values are in the converted form, not the 1..1023 form checked earlier.
            bindings.LeftTrigger.Low = thresholds[6];

            bindings.RightTrigger.Low = thresholds[9];

            // The flag collects every change found above. Loading has finished by this point, so
            // the caller gets both the filled bindings and the flag.
            return xmlChanged;
        }

        /// <summary>
        /// Returns the inner text of the first element with this tag name. Any load or parse error
        /// yields false and an empty value.
        /// </summary>
        public bool GetNodeValue(string fileName, string nodeName, out string value)
        {
            value = "";
            try
            {
                XmlDocument docWrapper = new XmlDocument();
                // Load parses the whole document, so a missing or malformed document ends up in
                // the catch below.
                docWrapper.Load(fileName);

                // GetElementsByTagName matches by qualified name anywhere in the tree, in document
                // order, so the first match may be a deeply nested element.
                XmlNodeList matchingNodes = docWrapper.GetElementsByTagName(nodeName);

                if (matchingNodes.Count > 0)
                {
                    // InnerText joins the text of all descendants, so an element with child
                    // elements returns their combined text.
                    value = matchingNodes[0].InnerText;
                    return true;
                }
            }
            catch (Exception)
            {
            }

            // Reached both when nothing matches and after any exception. The caller cannot tell
            // the two apart.
            return false;
        }


        /// <summary>
        /// Adds a TryGetValue overload that returns the modifier, or null for a missing key,
        /// alongside Dictionary's own TryGetValue(key, out value).
        /// </summary>
        private class ShiftModificatorDictionary : Dictionary<ShiftModificatorNum, ShiftModificator>
        {
            public ShiftModificator TryGetValue(ShiftModificatorNum key)
            {
                return ContainsKey(key) ? this[key] : null;
            }
        }

        /// <summary>
        /// Per-modifier data: its number, the dictionary that owns it and, from
        /// AssociatedControllerButton, the GamepadButton that ReadBindings sets for each shift
        /// node.
        /// </summary>
        private class ShiftModificator : AssociatedControllerButton
        {
            public ShiftModificatorNum ShiftModificatorNum { get; set; }
            public ShiftModificatorDictionary HostCollection { get; set; }
            public string Description { get; set; }
            public bool IsToggle { get; set; }

            /// <summary>
            /// Stores only the owner and the number. GamepadButton keeps the base class's initial
            /// value until a shift node names a button.
            /// </summary>
            public ShiftModificator(ShiftModificatorDictionary hostCollection, ShiftModificatorNum shiftModificatorNum)
            {
                HostCollection = hostCollection;
                ShiftModificatorNum = shiftModificatorNum;
            }
        }
    }
}
