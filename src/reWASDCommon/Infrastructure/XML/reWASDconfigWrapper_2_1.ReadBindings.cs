/*
 * Translates a deserialized version 2.1 profile into the bindings model in several passes over one
 * bindings object. It first sets fixed defaults for stick sensitivity, triggers and mouse, then
 * replaces each with a file value that passes its range check, and it collects the profile's
 * process names, comment, app name and author. Zone thresholds are gathered into an 18-slot array.
 * Helper reads fill that array to choose radial or elliptic zoning, the per-description loop then
 * rewrites it from the stick and trigger zone entries, and after a range conversion the slots are
 * copied into the stick and trigger groups. Gamepad bindings are read for the main layer and up to
 * four shift layers through one shared shift modifier dictionary, and shift layers whose sticks
 * still hold default remaps then take on the main layer's stick swap and inversion.
 */
using BelsaZo;
using reWASDCommon.Enums;
using reWASDConfigXML_2_1;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// Reads a loaded version 2.1 profile into bindings and returns true when any loaded
        /// setting differs from the defaults this method assumes. Values that are missing, zero or
        /// out of range are ignored and the default stays in place. A text value that is not a
        /// number, or is larger than a ushort can hold, makes Convert.ToUInt16 throw, and the
        /// bindings are then left partly filled.
        /// </summary>
        private bool ReadBindings(rewasd data, MainXBBindingCollection bindings)
        {
            // Starts false and is only ever set to true below. A single non-default finding
            // anywhere in the method is therefore enough to make it return true.
            bool isModified = false;
            // One dictionary of shift modifiers is built here and handed to every
            // ReadBaseGamepadBindingCollection call. The shift loop further down writes a button
            // and a toggle flag into it, keyed by each shift's position.
            ShiftModificatorDictionary shiftModificators = CreateDefaultShiftModificatorsCollection();
            // Eighteen threshold slots. The final assignments read the left stick X values from
            // slots 0 to 2 and the right stick X values from 3 to 5. The matching Y values sit 12
            // slots higher, at 12 to 14 and 15 to 17, and the trigger low values come from slots 6
            // and 9.
            ushort[] thresholds = GeneratorUtils.CreateInitializedArray<ushort>(18);


            // Sticks sensitivity
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            // All four axis sensitivities start at 13573 before the file is read, so an axis the
            // file leaves out keeps that value. The same constant is what each read value is
            // compared against when deciding isModified.
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            // Both sticks are looked up once here for sensitivity. The zone loop below looks them
            // up again separately. The null checks skip any stick that GetStick does not return.
            stick leftStick = GetStick(data.common, stickName.left);
            stick rightStick = GetStick(data.common, stickName.right);

            if (leftStick != null)
            {
                if (!string.IsNullOrEmpty(leftStick.x_sensitivity))
                {
                    // The accepted range is 1 to 32768. For example, "20000" is stored and sets
                    // isModified, "13573" is stored without touching the flag, and "0" or "40000"
                    // are dropped, leaving 13573 in place.
                    ushort value = Convert.ToUInt16(leftStick.x_sensitivity);

                    if (value > 0 && value <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.XSensitivity = value;

                        // Only a value that differs from the starting default counts as a change;
                        // rewriting the default value does not.
                        if (value != 13573)
                            isModified = true;
                    }
                }

                if (!string.IsNullOrEmpty(leftStick.y_sensitivity))
                {
                    // The Y axis follows the same 1 to 32768 rule independently of X, so a file
                    // can change just one axis of a stick.
                    ushort value = Convert.ToUInt16(leftStick.y_sensitivity);

                    if (value > 0 && value <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.YSensitivity = value;

                        if (value != 13573)
                            isModified = true;
                    }
                }
            }

            // The right stick repeats the left stick's checks on its own pair of values, with the
            // same range and the same default comparison.
            if (rightStick != null)
            {
                if (!string.IsNullOrEmpty(rightStick.x_sensitivity))
                {
                    ushort value = Convert.ToUInt16(rightStick.x_sensitivity);

                    if (value > 0 && value <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.XSensitivity = value;

                        if (value != 13573)
                            isModified = true;
                    }
                }

                if (!string.IsNullOrEmpty(rightStick.y_sensitivity))
                {
                    ushort value = Convert.ToUInt16(rightStick.y_sensitivity);

                    if (value > 0 && value <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.YSensitivity = value;

                        if (value != 13573)
                            isModified = true;
                    }
                }
            }

            // Triggers hardware mapping flag
            trigger leftTrigger = GetTrigger(data.common, triggerName.left);

            if (leftTrigger != null)
            {
                // hardware_apply by itself marks the profile as modified. The max value below is
                // applied either way, but it never affects the return value.
                if (leftTrigger.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    isModified = true;
                }

                if (!string.IsNullOrEmpty(leftTrigger.max))
                {
                    ushort value = Convert.ToUInt16(leftTrigger.max);

                    // Only 1 to 1022 is accepted, and the value is scaled by 32 into
                    // RightDeadZone. For example, a max of 512 becomes 16384, and the largest
                    // accepted value, 1022, gives 32704, which still fits a ushort. A value of 0,
                    // or 1023 and above, leaves RightDeadZone as it was.
                    if (value > 0 && value < 1023)
                        bindings.LeftTrigger.RightDeadZone = (ushort)(value * 32);
                }
            }

            // The right trigger gets the same handling as the left trigger and writes its own
            // hardware flag and RightDeadZone.
            trigger rightTrigger = GetTrigger(data.common, triggerName.right);

            if (rightTrigger != null)
            {
                if (rightTrigger.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    isModified = true;
                }

                if (!string.IsNullOrEmpty(rightTrigger.max))
                {
                    ushort value = Convert.ToUInt16(rightTrigger.max);

                    if (value > 0 && value < 1023)
                        bindings.RightTrigger.RightDeadZone = (ushort)(value * 32);
                }
            }

            // Mouse
            bindings.MouseSensitivity = 4;
            // These mouse and wheel defaults are set unconditionally before the file values are
            // read. Unlike stick sensitivity, none of the mouse reads below changes isModified.
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;

            bindings.WheelDeflection = 13;

            // The null-conditional access makes a missing mouse_sensitivity element behave like an
            // empty value. Accepted values are 1 to 100; anything else keeps the default of 4.
            if (!string.IsNullOrEmpty(data.config.mouse_sensitivity?.value))
            {
                ushort value = Convert.ToUInt16(data.config.mouse_sensitivity.value);

                if (value > 0 && value <= 100)
                    bindings.MouseSensitivity = value;
            }

            // Mouse deflection accepts 1 to 16 and otherwise keeps the default of 8.
            if (!string.IsNullOrEmpty(data.config.mouse_deflection?.value))
            {
                ushort value = Convert.ToUInt16(data.config.mouse_deflection.value);

                if (value > 0 && value <= 16)
                    bindings.MouseDeflection = value;
            }

            // Wheel deflection uses the same 1 to 16 range and otherwise keeps its default of 13.
            if (!string.IsNullOrEmpty(data.config.wheel_deflection?.value))
            {
                ushort value = Convert.ToUInt16(data.config.wheel_deflection.value);

                if (value > 0 && value <= 16)
                    bindings.WheelDeflection = value;
            }

            if (!string.IsNullOrEmpty(data.config.mouse_acceleration?.value))
            {
                ushort value = Convert.ToUInt16(data.config.mouse_acceleration.value);

                // Acceleration has no lower bound check, so 0 is accepted here even though the
                // other mouse values reject it. Anything up to 16 replaces the default of 8.
                if (value <= 16)
                    bindings.MouseAcceleration = value;
            }

            // Process name

            if (bindings.ProcessNames == null)
                bindings.ProcessNames = new List<string>();

            // Any names already in the list are dropped, even when the file has no process name,
            // so the result holds only what this profile lists.
            bindings.ProcessNames.Clear();

            if (!string.IsNullOrEmpty(data.config.process_name?.Value))
            {
                string str = data.config.process_name.Value;
                // Splits the value on ';' and trims each piece. Tracing "a.exe; b.exe;": the ';'
                // at index 5 adds "a.exe" and moves firstIndex to 6. The ';' at 12 adds "b.exe"
                // and moves it to 13. IndexOf then returns -1, and since 13 equals the length,
                // nothing more is added.
                int firstIndex = 0;
                int i;

                do
                {
                    i = str.IndexOf(';', firstIndex);

                    if (i >= 0)
                    {
                        // The piece between separators is added even when it is empty, so "a;;b"
                        // yields "a", an empty string and "b".
                        bindings.ProcessNames.Add(str.Substring(firstIndex, i - firstIndex).Trim());
                        firstIndex = i + 1;
                    }
                    else if (firstIndex < str.Length)
                    {
                        // The tail after the last ';', or the whole string when there is no
                        // separator, is added only when characters remain. firstIndex is not moved
                        // here because i is negative, which ends the loop.
                        bindings.ProcessNames.Add((str.Substring(firstIndex, str.Length - firstIndex)).Trim());
                    }
                } while (i >= 0);
            }

            // Comment

            if (!string.IsNullOrEmpty(data.config.comment?.Value))
                bindings.Comment = data.config.comment.Value;

            // App Name

            if (!string.IsNullOrEmpty(data.config.app_name?.Value))
            {
                // An explicit app_name always wins over the comment-based fallback below.
                bindings.AppName = data.config.app_name.Value;
            }
            else
            {
                // This fallback relies on Comment having been read just above, so the order of
                // these two blocks matters. A comment of "Custom configuration to play Racer"
                // yields the app name "Racer".
                if (!string.IsNullOrEmpty(bindings.Comment) && bindings.Comment.StartsWith("Custom configuration to play "))
                {
                    string origAppName = bindings.Comment;
                    bindings.AppName = origAppName.Remove(0, "Custom configuration to play ".Length);
                }
                else
                {
                    // With no app name and no recognised comment prefix, the name is set to
                    // "Game", replacing any value already on the bindings.
                    bindings.AppName = "Game";
                }
            }

            // Author

            if (!string.IsNullOrEmpty(data.config.author?.Value))
                bindings.Author = data.config.author.Value;

            // Zones

            GetStickZones(data.common, ref thresholds);
            // GetStickZones and GetTriggerZones both take the array by ref, and the radial tests
            // right after read it. These calls must therefore stay ahead of those tests, even
            // though the per-description loop later overwrites the same slots.
            GetTriggerZones(data.common, ref thresholds);

            // Each stick ends up with exactly one of radial or elliptic zoning. Elliptic counts as
            // a change and sets isModified; radial does not.
            if (IsLeftStickZonesRadial(ref thresholds))
            {
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = false;
                bindings.LeftStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.LeftStickDirectionalGroup.IsRadialZoning = false;
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = true;

                isModified = true;
            }
            
            // The right stick is classified from the same array by its own test, independently of
            // the left stick's result.
            if (IsRightStickZonesRadial(ref thresholds))
            {
                bindings.RightStickDirectionalGroup.IsEllipticZoning = false;
                bindings.RightStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.RightStickDirectionalGroup.IsRadialZoning = false;
                bindings.RightStickDirectionalGroup.IsEllipticZoning = true;

                isModified = true;
            }

            // For each threshold description, the matching stick or trigger entry is parsed into
            // an X list and a Y list of up to three values. These are then written into the array
            // starting at the description's Offset.
            for (int i = 0; i < THRESHOLD_DESCRIPTIONS.Length; i++)
            {
                // Write positions within the description's slots. currentIndex also drives the
                // fill loop after the switch, so it must end up equal to the number of X values
                // written.
                int currentIndex = 0;
                int currentIndex_YAxis = 0;
                List<ushort> thr = new List<ushort>(3);
                List<ushort> thrYAxis = new List<ushort>(3);

                // Any description other than the four cases below leaves both lists empty.
                switch (THRESHOLD_DESCRIPTIONS[i].Description)
                {
                    case "LeftStickZones":

                        // Each of low, med and high contributes exactly one value. That is the
                        // file value when it is between 1 and MaxValue, otherwise the left stick
                        // default for that zone: 7849, 16155 or 24461.
                        stick currentLeftStick = GetStick(data.common, stickName.left);

                        #region "LeftStickZones"

                        if (currentLeftStick != null)
                        {
                            var xZone = GetStickZone(currentLeftStick, zoneName.low);

                            if (!string.IsNullOrEmpty(xZone?.value))
                            {
                                ushort value = Convert.ToUInt16(xZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    // The Y value is considered only after the X value has been
                                    // accepted. A missing or out-of-range y_value copies the X
                                    // value, so value 9000 with y_value 0 puts 9000 in both lists.
                                    if (!string.IsNullOrEmpty(xZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(xZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    // An out-of-range X value falls back to the default on both
                                    // axes and ignores any y_value the zone carries.
                                    thr.Add((ushort)7849);
                                    thrYAxis.Add((ushort)7849);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)7849);
                                thrYAxis.Add((ushort)7849);
                            }

                            // The med zone repeats the low zone's rules, with 16155 as its
                            // default.
                            var yZone = GetStickZone(currentLeftStick, zoneName.med);
                            if (!string.IsNullOrEmpty(yZone?.value))
                            {
                                ushort value = Convert.ToUInt16(yZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    if (!string.IsNullOrEmpty(yZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(yZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    thr.Add((ushort)16155);
                                    thrYAxis.Add((ushort)16155);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)16155);
                                thrYAxis.Add((ushort)16155);
                            }

                            // The high zone repeats the same rules, with 24461 as its default.
                            var zzZone = GetStickZone(currentLeftStick, zoneName.high);
                            if (!string.IsNullOrEmpty(zzZone?.value))
                            {
                                ushort value = Convert.ToUInt16(zzZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    if (!string.IsNullOrEmpty(zzZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(zzZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    thr.Add((ushort)24461);
                                    thrYAxis.Add((ushort)24461);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)24461);
                                thrYAxis.Add((ushort)24461);
                            }
                        }

                        // The lists are empty here only when the left stick is absent, and this
                        // gives it the three default values on both axes.
                        if (thr.Count == 0)
                        {
                            thr.Add((ushort)7849);
                            thr.Add((ushort)16155);
                            thr.Add((ushort)24461);
                        }

                        if (thrYAxis.Count == 0)
                        {
                            thrYAxis.Add((ushort)7849);
                            thrYAxis.Add((ushort)16155);
                            thrYAxis.Add((ushort)24461);
                        }

                        #endregion

                        break;

                    case "RightStickZones":

                        // The right stick follows the left stick's rules exactly, but with its own
                        // defaults: 8689, 16715 and 24741.
                        stick currentRightStick = GetStick(data.common, stickName.right);

                        #region "RightStickZones"

                        if (currentRightStick != null)
                        {
                            var xZone = GetStickZone(currentRightStick, zoneName.low);
                            if (!string.IsNullOrEmpty(xZone?.value))
                            {
                                ushort value = Convert.ToUInt16(xZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    if (!string.IsNullOrEmpty(xZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(xZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    thr.Add((ushort)8689);
                                    thrYAxis.Add((ushort)8689);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)8689);
                                thrYAxis.Add((ushort)8689);
                            }

                            var yZone = GetStickZone(currentRightStick, zoneName.med);
                            if (!string.IsNullOrEmpty(yZone?.value))
                            {
                                ushort value = Convert.ToUInt16(yZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    if (!string.IsNullOrEmpty(yZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(yZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    thr.Add((ushort)16715);
                                    thrYAxis.Add((ushort)16715);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)16715);
                                thrYAxis.Add((ushort)16715);
                            }

                            var zzZone = GetStickZone(currentRightStick, zoneName.high);
                            if (!string.IsNullOrEmpty(zzZone?.value))
                            {
                                ushort value = Convert.ToUInt16(zzZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                {
                                    thr.Add(value);

                                    if (!string.IsNullOrEmpty(zzZone?.y_value))
                                    {
                                        ushort yValue = Convert.ToUInt16(zzZone.y_value);

                                        if (yValue > 0 && yValue <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            thrYAxis.Add(yValue);
                                        else
                                            thrYAxis.Add(value);
                                    }
                                    else
                                    {
                                        thrYAxis.Add(value);
                                    }
                                }
                                else
                                {
                                    thr.Add((ushort)24741);
                                    thrYAxis.Add((ushort)24741);
                                }
                            }
                            else
                            {
                                thr.Add((ushort)24741);
                                thrYAxis.Add((ushort)24741);
                            }
                        }

                        // The lists are empty only when the right stick entry is absent.
                        if (thr.Count == 0)
                        {
                            thr.Add((ushort)8689);
                            thr.Add((ushort)16715);
                            thr.Add((ushort)24741);
                        }

                        if (thrYAxis.Count == 0)
                        {
                            thrYAxis.Add((ushort)8689);
                            thrYAxis.Add((ushort)16715);
                            thrYAxis.Add((ushort)24741);
                        }

                        #endregion

                        break;

                    case "LeftTriggerZones":

                        // Trigger zones fill only the X list. thrYAxis stays empty, so no slot 12
                        // places above a trigger's Offset is written.
                        trigger currentLeftTrigger = GetTrigger(data.common, triggerName.left);

                        #region "LeftTriggerZones"

                        if (currentLeftTrigger != null)
                        {
                            reWASDConfigXML_2_1.zone currentLeftTriggerLowZone = GetTriggerZone(currentLeftTrigger, zoneName.low);
                            if (!string.IsNullOrEmpty(currentLeftTriggerLowZone?.value))
                            {
                                ushort value = Convert.ToUInt16(currentLeftTriggerLowZone.value);

                                // The accepted range is 1 to MaxValue. A value outside it, or a
                                // missing one, gives the default for that zone: 30, 361 or 692.
                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)30);
                            }
                            else
                            {
                                thr.Add((ushort)30);
                            }

                            reWASDConfigXML_2_1.zone currentLeftTriggerMedZone = GetTriggerZone(currentLeftTrigger, zoneName.med);
                            if (!string.IsNullOrEmpty(currentLeftTriggerMedZone?.value))
                            {
                                ushort value = Convert.ToUInt16(currentLeftTriggerMedZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)361);
                            }
                            else
                            {
                                thr.Add((ushort)361);
                            }

                            reWASDConfigXML_2_1.zone currentLeftTriggerHighZone = GetTriggerZone(currentLeftTrigger, zoneName.high);
                            if (!string.IsNullOrEmpty(currentLeftTriggerHighZone?.value))
                            {
                                ushort value = Convert.ToUInt16(currentLeftTriggerHighZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)692);
                            }
                            else
                            {
                                thr.Add((ushort)692);
                            }
                        }

                        // The list is empty here only when the left trigger itself is absent.
                        if (thr.Count == 0)
                        {
                            thr.Add((ushort)30);
                            thr.Add((ushort)361);
                            thr.Add((ushort)692);
                        }

                        #endregion

                        break;

                    case "RightTriggerZones":

                        // The right trigger uses the same rules and the same 30, 361 and 692
                        // defaults as the left trigger.
                        trigger currentRightTrigger = GetTrigger(data.common, triggerName.right);

                        #region "RightTriggerZones"

                        if (currentRightTrigger != null)
                        {
                            reWASDConfigXML_2_1.zone currentRightTriggerLowZone = GetTriggerZone(currentRightTrigger, zoneName.low);
                            if (!string.IsNullOrEmpty(currentRightTriggerLowZone?.value))
                            {
                                var value = Convert.ToUInt16(currentRightTriggerLowZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)30);
                            }
                            else
                            {
                                thr.Add((ushort)30);
                            }

                            reWASDConfigXML_2_1.zone currentRightTriggerMedZone = GetTriggerZone(currentRightTrigger, zoneName.med);
                            if (!string.IsNullOrEmpty(currentRightTriggerMedZone?.value))
                            {
                                var value = Convert.ToUInt16(currentRightTriggerMedZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)361);
                            }
                            else
                            {
                                thr.Add((ushort)361);
                            }

                            reWASDConfigXML_2_1.zone currentRightTriggerHighZone = GetTriggerZone(currentRightTrigger, zoneName.high);
                            if (!string.IsNullOrEmpty(currentRightTriggerHighZone?.value))
                            {
                                var value = Convert.ToUInt16(currentRightTriggerHighZone.value);

                                if (value > 0 && value <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    thr.Add(value);
                                else
                                    thr.Add((ushort)692);
                            }
                            else
                            {
                                thr.Add((ushort)692);
                            }
                        }

                        if (thr.Count == 0)
                        {
                            thr.Add((ushort)30);
                            thr.Add((ushort)361);
                            thr.Add((ushort)692);
                        }

                        #endregion

                        break;
                }

                // This guards the list size, since each description owns three X slots. The four
                // cases above add at most three values each.
                if (thr.Count > 3)
                    throw new Exception($"Too many zone limits specified for key {THRESHOLD_DESCRIPTIONS[i].Description}");

                // sorting thrsholds
                thr.Sort();

                // Only the X list is sorted, and the Y list keeps the low, med, high order in
                // which it was read. X values of 20000, 8000 and 15000 are written as 8000, 15000
                // and 20000.
                foreach (var item in thr)
                {
                    thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex++] = item;
                }

                foreach (var item in thrYAxis)
                {
                    // Y values go 12 slots above the X slots. For example, a description at Offset
                    // 3 writes its Y values into slots 15 to 17.
                    thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex_YAxis++
                        + 12] = item;
                }

                // Fill missing thresholds if any
                while (currentIndex < 3)
                {
                    // When fewer than three X values were written, each empty slot takes the
                    // previous slot's value, provided that value does not exceed MaxValue. The Y
                    // slots are filled the same way, 12 places higher.
                    if (thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex - 1]
                        <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex]
                            = thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex - 1];

                    if (thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex - 1
                        + 12]
                        <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex
                            + 12]
                                = thresholds[THRESHOLD_DESCRIPTIONS[i].Offset + currentIndex - 1
                                    + 12];

                    // currentIndex advances even if the copy was skipped, so the loop always stops
                    // after slot three of the description.
                    currentIndex++;
                }
            }

            // These comparisons run on the array as read from the file, before
            // ConvertTriggerThresholdsToNewRange is applied further down.
            if (IsLeftStickZonesChanged(thresholds) || IsRightStickZonesChanged(thresholds)
                || IsLeftTriggerZonesChanged(thresholds) || IsRightTriggerZonesChanged(thresholds))
            {
                isModified = true;
            }

            // The main layer is read from the common section using the shared shift modifier
            // dictionary. The shift layers below use the same dictionary.
            if (ReadBaseGamepadBindingCollection(data.common, bindings, shiftModificators, true))
                isModified = true;

            if (data.shifts.Count > 0)
            {
                // i counts every shift entry, but only the first four are read. Later entries are
                // skipped while i keeps counting.
                int i = 0;

                foreach (var currShift in data.shifts)
                {
                    if (i < 4)
                    {
                        #region "ShiftButtons"

                        if (!string.IsNullOrEmpty(currShift.button_id))
                        {
                            // Array.Find returns null when nothing matches; an unknown button_id
                            // then becomes NotSelected like a button that cannot be a modifier.
                            GamepadButtonDescription shiftModif = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                                                        item => (int)item.Button == Convert.ToUInt16(currShift.button_id));

                            // A button that IsShiftModifierable rejects is stored as NotSelected,
                            // so that shift slot gets no modifier button.
                            if (shiftModif == null || !shiftModif.Button.IsShiftModifierable())
                                shiftModif = GamepadButtonDescription.NotSelected;

                            // The entry's position in data.shifts chooses the modifier slot, by
                            // casting i to ShiftModificatorNum.
                            shiftModificators[(ShiftModificatorNum)i].GamepadButton = shiftModif.Button;
                        }

                        #endregion

                        // A shift entry with no matching collection still sets its modifier
                        // button, but its bindings and its toggle flag are not read.
                        if (i < bindings.ShiftXBBindingCollections.Count)
                        {
                            if (ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[i], shiftModificators, true))
                                isModified = true;

                            // Toggle is only set to true here and never cleared, so the
                            // dictionary's starting value stands for shifts without the flag.
                            if (currShift.toggle)
                                shiftModificators[(ShiftModificatorNum)i].IsToggle = true;
                        }
                    }
                    i++;
                }
            }

            // Post-processing runs for every shift collection. A stick whose four directions and
            // click still hold the default hardware remap takes on the main layer's swap and
            // inversion. A shift layer that remaps either part of a stick keeps its own bindings
            // for that stick.
            foreach (var shiftItem in bindings.ShiftXBBindingCollections)
            {
                bool isLeftStickDirectionalsDefault = XBUtils.IsStickDirectionDefaultHwRemap(shiftItem.LeftStickDirectionalGroup, Stick.Left);
                bool isRightStickDirectionalsDefault = XBUtils.IsStickDirectionDefaultHwRemap(shiftItem.RightStickDirectionalGroup, Stick.Right);
                bool isLeftDefaultClick = object.Equals(shiftItem[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick);
                bool isRightDefaultClick = object.Equals(shiftItem[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick);
                // A stick counts as default only when both its direction group and its click
                // button match: BUTTON_9 for the left stick and BUTTON_10 for the right.
                bool isLeftStickInDefaultState = isLeftStickDirectionalsDefault & isLeftDefaultClick;
                bool isRightStickInDefaultState = isRightStickDirectionalsDefault & isRightDefaultClick;

                if (isLeftStickInDefaultState)
                {
                    // Copying from the main stick runs before the swap and inversion steps below,
                    // and those steps then act on the collection as it stands after the copy.
                    if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                        shiftItem.CopyInheritedValuesFromMainLeftStick();
                }

                if (isRightStickInDefaultState)
                {
                    if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                        shiftItem.CopyInheritedValuesFromMainRightStick();
                }

                // Check swaps
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped)
                {
                    var shiftLeftStickBindings = shiftItem.LeftStickDirectionalGroup;
                    var shiftRightStickBindings = shiftItem.RightStickDirectionalGroup;
                    // The left stick's remaps and click are saved before the left swap overwrites
                    // them. This lets the right swap below still take the left stick's values from
                    // before this block.
                    var shiftLeftStickLeftDirectionRemap = shiftLeftStickBindings.LeftDirectionValue.RemapedTo;
                    var shiftLeftStickUpDirectionRemap = shiftLeftStickBindings.UpDirectionValue.RemapedTo;
                    var shiftLeftStickRightDirectionRemap = shiftLeftStickBindings.RightDirectionValue.RemapedTo;
                    var shiftLeftStickDownDirectionRemap = shiftLeftStickBindings.DownDirectionValue.RemapedTo;
                    var leftShiftStickClick = shiftItem[GamepadButton.BUTTON_9].RemapedTo;

                    if (bindings.IsLeftStickSwapped & isLeftStickInDefaultState)
                    {
                        // When both sticks are default, the left stick takes the right stick's
                        // current remaps. Otherwise it is pointed directly at the right stick's
                        // directions and click.
                        if (isRightStickInDefaultState)
                        {
                            shiftLeftStickBindings.LeftDirectionValue.RemapedTo = shiftRightStickBindings.LeftDirectionValue.RemapedTo;
                            shiftLeftStickBindings.UpDirectionValue.RemapedTo = shiftRightStickBindings.UpDirectionValue.RemapedTo;
                            shiftLeftStickBindings.RightDirectionValue.RemapedTo = shiftRightStickBindings.RightDirectionValue.RemapedTo;
                            shiftLeftStickBindings.DownDirectionValue.RemapedTo = shiftRightStickBindings.DownDirectionValue.RemapedTo;

                            shiftItem[GamepadButton.BUTTON_9].RemapedTo = shiftItem[GamepadButton.BUTTON_10].RemapedTo;
                        }
                        else
                        {
                            shiftLeftStickBindings.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            shiftLeftStickBindings.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            shiftLeftStickBindings.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            shiftLeftStickBindings.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;

                            shiftItem[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }

                    if (bindings.IsRightStickSwapped & isRightStickInDefaultState)
                    {
                        // Uses the saved left values, because shiftLeftStickBindings may already
                        // hold the right stick's remaps from the swap above.
                        if (isLeftStickInDefaultState)
                        {
                            shiftRightStickBindings.LeftDirectionValue.RemapedTo = shiftLeftStickLeftDirectionRemap;
                            shiftRightStickBindings.UpDirectionValue.RemapedTo = shiftLeftStickUpDirectionRemap;
                            shiftRightStickBindings.RightDirectionValue.RemapedTo = shiftLeftStickRightDirectionRemap;
                            shiftRightStickBindings.DownDirectionValue.RemapedTo = shiftLeftStickDownDirectionRemap;

                            shiftItem[GamepadButton.BUTTON_10].RemapedTo = leftShiftStickClick;
                        }
                        else
                        {
                            shiftRightStickBindings.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            shiftRightStickBindings.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            shiftRightStickBindings.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            shiftRightStickBindings.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;

                            shiftItem[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }

                // Inversion runs after the swap, so it acts on whatever remaps the swap has set.
                // isLeftStickInDefaultState was computed before the swap and is not recomputed.
                if (isLeftStickInDefaultState)
                {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {

                        if (bindings.IsLeftStickXInverted)
                            shiftItem.LeftStickDirectionalGroup.InvertStickX(false, true);

                        if (bindings.IsLeftStickYInverted)
                            shiftItem.LeftStickDirectionalGroup.InvertStickY(false, true);
                    }
                }

                // The right stick is inverted under the same conditions, using its default state
                // from before the swap.
                if (isRightStickInDefaultState)
                {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {

                        if (bindings.IsRightStickXInverted)
                            shiftItem.RightStickDirectionalGroup.InvertStickX(false, true);
                        if (bindings.IsRightStickYInverted)
                            shiftItem.RightStickDirectionalGroup.InvertStickY(false, true);
                    }
                }

            }

            // Called after the change checks above, so isModified reflects the unconverted values.
            // The copy into the groups below receives the converted values.
            XBUtils.ConvertTriggerThresholdsToNewRange(ref thresholds);

            // Apply mapReWASD thresholds to current stick zones
            // A hardware deadzone read from the stick curve keeps its travel in XLow.
            if (!bindings.LeftStickDirectionalGroup.IsHardwareDeadzone)
                bindings.LeftStickDirectionalGroup.XLow = thresholds[0];
            // Med and high are always copied, even when XLow is kept.
            bindings.LeftStickDirectionalGroup.XMed = thresholds[1];
            bindings.LeftStickDirectionalGroup.XHigh = thresholds[2];
            // Y values come from the slots 12 above the matching X slots.
            bindings.LeftStickDirectionalGroup.YLow = thresholds[12];
            bindings.LeftStickDirectionalGroup.YMed = thresholds[13];
            bindings.LeftStickDirectionalGroup.YHigh = thresholds[14];

            if (!bindings.RightStickDirectionalGroup.IsHardwareDeadzone)
                bindings.RightStickDirectionalGroup.XLow = thresholds[3];
            // The right stick reads slots 3 to 5 for X and 15 to 17 for Y, with XLow again held
            // back for a hardware deadzone.
            bindings.RightStickDirectionalGroup.XMed = thresholds[4];
            bindings.RightStickDirectionalGroup.XHigh = thresholds[5];
            bindings.RightStickDirectionalGroup.YLow = thresholds[15];
            bindings.RightStickDirectionalGroup.YMed = thresholds[16];
            bindings.RightStickDirectionalGroup.YHigh = thresholds[17];

            // Only the low value of each trigger is copied. Slots 7, 8, 10 and 11, which were
            // filled above for med and high, are not applied here.
            bindings.LeftTrigger.Low = thresholds[6];

            bindings.RightTrigger.Low = thresholds[9];

            // True when any of the checks above found a non-default value. The bindings have been
            // filled either way.
            return isModified;
        }
    }
}
