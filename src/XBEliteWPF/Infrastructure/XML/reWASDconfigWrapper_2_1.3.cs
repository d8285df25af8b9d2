/*
 * Loads a version 2.1 XML profile from disk into a main binding collection and a dictionary of
 * four shift modifiers. It returns true when a setting read from the file differs from its
 * built-in default or needs converting, and false otherwise. Values are applied in a fixed order:
 * defaults first, then file values that pass range checks, then stick and trigger zone thresholds
 * gathered in an 18-slot array, then the main and shift-layer button bindings. After that,
 * main-stick swap and inversion are pushed into untouched shift layers, and the thresholds are
 * copied into the stick and trigger objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Utils;
using BelsaZo;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using reWASDCommon.Threading;
using XBEliteWPF.Utils.Extensions;
using System.Security.Cryptography;
using System.Xml.Serialization;
using reWASDCommon.Infrastructure.Results;
using System.Xml.Schema;
using reWASDCommon.Databases;
using reWASDCommon.Services.Interfaces;
using BelsaZo.Interface;
using reWASDCommon.Extensions.Base;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using reWASDCommon.Utils.ProfileUtils;
using reWASDCommon.Enums;
using XBEliteWPF.Extensions;

namespace XBEliteWPF.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// Returns false without reading the file if the dictionary cannot hold exactly four
        /// entries after padding. Otherwise it returns the accumulated change flag. A non-numeric
        /// value, or one outside 0..65535, in any numeric field reaches Convert.ToUInt16, which
        /// throws; nothing here catches that.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators)
        {
            // Make sure we have entries for all 4. The entries might not be in the config file
            // if they were not modified outside of the default settings.
            if (shiftModificators.Count < 4)
            {
                // The count is taken once, before the loop, because each Add grows
                // shiftModificators.Count. Using the live count in the loop bound would stop the
                // padding early. For example, with one entry the loop runs three times and adds
                // numbers 1, 2 and 3.
                int existingCount = shiftModificators.Count;
                for (int i = 0; i < 4 - existingCount; i++)
                {
                    // New numbers continue from the existing count. With two entries present, i =
                    // 0 and 1 give ShiftModificatorNum 2 and 3.
                    var num = (ShiftModificatorNum)(existingCount + i);
                    shiftModificators.Add(num, new ShiftModificator(shiftModificators, num));
                }
            }

            // Reached only when the dictionary started with more than four entries, since padding
            // brings a smaller one up to exactly four.
            if (shiftModificators.Count != 4)
            {
                // Returns before the file is loaded, so bindings are left exactly as the caller
                // passed them.
                return false;
            }

            // Set to true by any deviation found below and never reset. The result is true if at
            // least one step reported a change.
            bool isChanged = false;

            // Slot layout as used by the final copy: 0-2 left stick X, 3-5 right stick X, 6 and 9
            // the trigger low values, and Y thresholds twelve slots above their X slot (12-14
            // left, 15-17 right).
            ushort[] tholds = GeneratorUtils.CreateInitializedArray<ushort>(18);

            // All later reads come from this object: common for sticks, triggers and main
            // bindings, config for mouse and text fields, shifts for the shift layers.
            reWASDConfigXML_2_1.rewasd Config = reWASDConfigXML_2_1.rewasd.LoadFromFile(fileName);

            // Sensitivities are reset to 13573 before the file is read. A stick or attribute
            // missing from the file leaves this value and does not count as a change.
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            // Either stick element may be absent, in which case its sensitivities stay at the
            // default set just above.
            var stickLeft = GetStick(Config.common, reWASDConfigXML_2_1.stickName.left, false);
            var stickRight = GetStick(Config.common, reWASDConfigXML_2_1.stickName.right, false);
            if (stickLeft != null)
            {
                if (!string.IsNullOrEmpty(stickLeft.x_sensitivity))
                {
                    // Parsed as an unsigned 16-bit value. For example "20000" is accepted and
                    // flags a change, while "0" or "40000" fails the 1..32768 check and leaves
                    // 13573.
                    var v = Convert.ToUInt16(stickLeft.x_sensitivity);
                    // Only 1..32768 is accepted. Storing the default value itself, 13573, is
                    // accepted but is not treated as a change.
                    if (v > 0 && v <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.XSensitivity = v;
                        if (v != 13573)
                        {
                            isChanged = true;
                        }
                    }
                }

                // The Y axis is checked on its own, so a file can change only one axis and keep
                // the default on the other.
                if (!string.IsNullOrEmpty(stickLeft.y_sensitivity))
                {
                    var v = Convert.ToUInt16(stickLeft.y_sensitivity);
                    if (v > 0 && v <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.YSensitivity = v;
                        if (v != 13573)
                        {
                            isChanged = true;
                        }
                    }
                }
            }
            // Same rules as the left stick: range 1..32768, and a change only when the value
            // differs from 13573.
            if (stickRight != null)
            {
                if (!string.IsNullOrEmpty(stickRight.x_sensitivity))
                {
                    var v = Convert.ToUInt16(stickRight.x_sensitivity);
                    if (v > 0 && v <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.XSensitivity = v;
                        if (v != 13573)
                        {
                            isChanged = true;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(stickRight.y_sensitivity))
                {
                    var v = Convert.ToUInt16(stickRight.y_sensitivity);
                    if (v > 0 && v <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.YSensitivity = v;
                        if (v != 13573)
                        {
                            isChanged = true;
                        }
                    }
                }
            }

            // Trigger settings have no default reset here. An absent trigger element leaves the
            // hardware deadzone flag and RightDeadZone as they were on entry.
            var triggerLeft = GetTrigger(Config.common, reWASDConfigXML_2_1.triggerName.left, false);
            if (triggerLeft != null)
            {
                // A true attribute sets the flag and counts as a change. A false attribute does
                // not clear a flag that is already set.
                if (triggerLeft.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    isChanged = true;
                }

                if (!string.IsNullOrEmpty(triggerLeft.max))
                {
                    // The file holds max on a smaller scale, and multiplying by 32 moves it into
                    // the 16-bit range. For example 1000 becomes 32000, and the largest accepted
                    // value, 1022, becomes 32704, so the product still fits a ushort. Setting
                    // RightDeadZone does not mark the profile as changed.
                    var v = Convert.ToUInt16(triggerLeft.max);
                    if (v > 0 && v < 1023)
                    {
                        bindings.LeftTrigger.RightDeadZone = (ushort)(v * 32);
                    }
                }
            }
            // Same handling as the left trigger, including the ×32 scaling of max and the
            // exclusive upper bound of 1023.
            var triggerRight = GetTrigger(Config.common, reWASDConfigXML_2_1.triggerName.right, false);
            if (triggerRight != null)
            {
                if (triggerRight.hardware_apply)
                {
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    isChanged = true;
                }

                if (!string.IsNullOrEmpty(triggerRight.max))
                {
                    var v = Convert.ToUInt16(triggerRight.max);
                    if (v > 0 && v < 1023)
                    {
                        bindings.RightTrigger.RightDeadZone = (ushort)(v * 32);
                    }
                }
            }

            // Mouse values get defaults first, so each missing config element falls back to them.
            // Accepted ranges differ: sensitivity 1..100, mouse and wheel deflection 1..16, and
            // acceleration 0..16, where zero is allowed. None of these fields sets the change
            // flag.
            bindings.MouseSensitivity = 4;
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;
            // The null-conditional read makes a missing mouse_sensitivity element behave like an
            // empty value, which keeps the default of 4.
            if (!String.IsNullOrEmpty(Config.config.mouse_sensitivity?.value))
            {
                var v = Convert.ToUInt16(Config.config.mouse_sensitivity.value);

                if (v > 0 && v <= 100)
                {
                    bindings.MouseSensitivity = v;
                }
            }
            if (!String.IsNullOrEmpty(Config.config.mouse_deflection?.value))
            {
                var v = Convert.ToUInt16(Config.config.mouse_deflection.value);

                if (v > 0 && v <= 16)
                {
                    bindings.MouseDeflection = v;
                }
            }
            if (!String.IsNullOrEmpty(Config.config.wheel_deflection?.value))
            {
                var v = Convert.ToUInt16(Config.config.wheel_deflection.value);

                if (v > 0 && v <= 16)
                {
                    bindings.WheelDeflection = v;
                }
            }
            // Unlike the others, this check has no lower bound, so a stored 0 replaces the default
            // 8.
            if (!String.IsNullOrEmpty(Config.config.mouse_acceleration?.value))
            {
                var v = Convert.ToUInt16(Config.config.mouse_acceleration.value);

                if (v <= 16)
                {
                    bindings.MouseAcceleration = v;
                }
            }

            // The list is created if missing and always cleared. A collection reused from an
            // earlier load therefore does not keep stale process names when this file has none.
            if (bindings.ProcessNames == null)
            {
                bindings.ProcessNames = new List<string>();
            }
            bindings.ProcessNames.Clear();
            // Splits on ';' and trims each piece. "a.exe; b.exe" gives "a.exe", then start moves
            // past the separator, IndexOf returns -1 and the tail " b.exe" is trimmed to "b.exe".
            // A trailing ';' leaves start equal to Length, so no empty tail is added. An empty
            // middle piece such as "a;;b" adds an empty string.
            if (!String.IsNullOrEmpty(Config.config.process_name?.Value))
            {
                string processName = Config.config.process_name.Value;
                int index;
                int start = 0;
                do
                {
                    //«VALORANT-Win64-Shipping.exe; anotherprocess.exe; someprocessname.exe»
                    index = processName.IndexOf(';', start);
                    // The loop condition repeats only while a separator was found. The else-branch
                    // handles the text after the last ';', or the whole string when it has no ';'.
                    if (index >= 0)
                    {
                        bindings.ProcessNames.Add(processName.Substring(start, index - start).Trim());
                        start = index + 1;
                    }
                    else if (start < processName.Length)
                    {
                        bindings.ProcessNames.Add(processName.Substring(start, processName.Length - start).Trim());
                    }
                }
                while (index >= 0);
            }


            // Comment is read before AppName because the fallback below reads bindings.Comment.
            // When the file has no comment, the value already in bindings is kept and can still
            // feed that fallback.
            if (!String.IsNullOrEmpty(Config.config.comment?.Value))
            {
                // Maintain 2.2 compatibility.
                // Some profiles use this field for the app name.
                bindings.Comment = Config.config.comment.Value;
            }

            // Precedence for AppName: an explicit app_name, then a comment with the fixed prefix,
            // then "Game".
            if (!String.IsNullOrEmpty(Config.config.app_name?.Value))
            {
                bindings.AppName = Config.config.app_name.Value;
            }
            else if (!String.IsNullOrEmpty(bindings.Comment) && bindings.Comment.StartsWith("Custom configuration to play "))
            {
                // Strips the prefix by its length. For example "Custom configuration to play
                // Racer" yields "Racer". The prefix match in StartsWith uses the current culture
                // comparison.
                var name = bindings.Comment;
                bindings.AppName = name.Remove(0, "Custom configuration to play ".Length);
            }
            else
            {
                // Both missing, or a comment without the prefix, fall back to the literal "Game".
                bindings.AppName = "Game";
            }
                
            // Author is only overwritten when present. Otherwise the value already in bindings is
            // kept.
            if (!String.IsNullOrEmpty(Config.config.author?.Value))
            {
                bindings.Author = Config.config.author.Value;
            }

            // Both calls take tholds by ref and run before the radial checks, so those checks see
            // the array as these calls leave it. The per-description loop further down may
            // overwrite the same slots.
            GetStickZones(Config.common, ref tholds);
            GetTriggerZones(Config.common, ref tholds);

            // Radial and elliptic are set as an exclusive pair. A non-radial result selects
            // elliptic zoning and always counts as a change.
            if (IsLeftStickZonesRadial(ref tholds))
            {
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = false;
                bindings.LeftStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.LeftStickDirectionalGroup.IsRadialZoning = false;
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = true;
                isChanged = true;
            }

            // The right stick is decided independently of the left, from the same tholds array.
            if (IsRightStickZonesRadial(ref tholds))
            {
                bindings.RightStickDirectionalGroup.IsEllipticZoning = false;
                bindings.RightStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.RightStickDirectionalGroup.IsRadialZoning = false;
                bindings.RightStickDirectionalGroup.IsEllipticZoning = true;
                isChanged = true;
            }

            // For each threshold description, X values (and for sticks also Y values) are
            // collected in low, med, high order. They are then written at the description's
            // Offset, with Y written twelve slots higher. A description not matched below leaves
            // both lists empty.
            for (var i = 0; i < THRESHOLD_DESCRIPTIONS.Length; i++)
            {
                int index = 0;
                int indexY = 0;
                // The capacity of 3 is only an initial size. The real limit on entries is the
                // check after the switch.
                List<ushort> threshArrayX = new List<ushort>(3);
                List<ushort> threshArrayY = new List<ushort>(3);
                switch (THRESHOLD_DESCRIPTIONS[i].Description)
                {
                    case "LeftStickZones":
                        {
                            // The stick element is looked up again here, separately from the
                            // sensitivity read above.
                            var stick = GetStick(Config.common, reWASDConfigXML_2_1.stickName.left, false);
                            if (stick != null)
                            {
                                // Each of the three zones adds exactly one X and one Y entry. The
                                // file value is used when it is 1..MaxValue, otherwise the
                                // per-zone default is used. Y falls back to the accepted X value
                                // when y_value is missing or out of range.
                                var zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.low, false);
                                if (zone?.value != null && !string.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        // An out-of-range X value replaces both axes with the
                                        // default, even if y_value was valid.
                                        threshArrayX.Add((ushort)7849);
                                        threshArrayY.Add((ushort)7849);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)7849);
                                    threshArrayY.Add((ushort)7849);
                                }

                                // The med zone follows the same pattern, with 16155 as the
                                // fallback for both axes.
                                zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.med, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)16155);
                                        threshArrayY.Add((ushort)16155);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)16155);
                                    threshArrayY.Add((ushort)16155);
                                }

                                // The high zone follows the same pattern, with 24461 as the
                                // fallback for both axes.
                                zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.high, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)24461);
                                        threshArrayY.Add((ushort)24461);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)24461);
                                    threshArrayY.Add((ushort)24461);
                                }
                            }
                            
                            // The lists can only be empty here when the stick element is absent,
                            // because a present stick always adds three entries. In that case both
                            // axes get the full default set.
                            if (threshArrayX.Count == 0)
                            {
                                threshArrayX.Add((ushort)7849);
                                threshArrayX.Add((ushort)16155);
                                threshArrayX.Add((ushort)24461);
                            }

                            if (threshArrayY.Count == 0)
                            {
                                threshArrayY.Add((ushort)7849);
                                threshArrayY.Add((ushort)16155);
                                threshArrayY.Add((ushort)24461);
                            }

                            break;
                        }

                    // Same structure as the left stick, but with its own defaults: 8689, 16715 and
                    // 24741 instead of 7849, 16155 and 24461.
                    case "RightStickZones":
                        {
                            var stick = GetStick(Config.common, reWASDConfigXML_2_1.stickName.right, false);
                            if (stick != null)
                            {
                                // The low zone: a file value in 1..MaxValue is used, otherwise
                                // 8689 on both axes. Y falls back to X as on the left stick.
                                var zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.low, false);
                                if (zone?.value != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)8689);
                                        threshArrayY.Add((ushort)8689);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)8689);
                                    threshArrayY.Add((ushort)8689);
                                }

                                zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.med, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)16715);
                                        threshArrayY.Add((ushort)16715);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)16715);
                                    threshArrayY.Add((ushort)16715);
                                }

                                zone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.high, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);

                                        if (!String.IsNullOrEmpty(zone?.y_value))
                                        {
                                            var vy = Convert.ToUInt16(zone.y_value);
                                            if (vy > 0 && vy <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                            {
                                                threshArrayY.Add(vy);
                                            }
                                            else
                                            {
                                                // Use the X value in place of the missing y_value.
                                                threshArrayY.Add(v);
                                            }
                                        }
                                        else
                                        {
                                            // Use the X value in place of the missing y_value.
                                            threshArrayY.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)24741);
                                        threshArrayY.Add((ushort)24741);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)24741);
                                    threshArrayY.Add((ushort)24741);
                                }
                            }

                            // Only reached with an absent right stick element. Both axes then
                            // receive the right-stick defaults.
                            if (threshArrayX.Count == 0)
                            {
                                threshArrayX.Add((ushort)8689);
                                threshArrayX.Add((ushort)16715);
                                threshArrayX.Add((ushort)24741);
                            }

                            if (threshArrayY.Count == 0)
                            {
                                threshArrayY.Add((ushort)8689);
                                threshArrayY.Add((ushort)16715);
                                threshArrayY.Add((ushort)24741);
                            }

                            break;
                        }

                    // Triggers have a single axis, so only threshArrayX is filled and the Y list
                    // stays empty. The Y slots of this entry are then set only by the fill loop
                    // below.
                    case "LeftTriggerZones":
                        {
                            var trigger = GetTrigger(Config.common, reWASDConfigXML_2_1.triggerName.left, false);
                            if (trigger != null)
                            {
                                // Trigger zones use the same 1..MaxValue rule, with defaults 30,
                                // 361 and 692 for low, med and high.
                                var zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.low, false);
                                if (zone?.value != null && !string.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)30);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)30);
                                }

                                zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.med, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)361);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)361);
                                }

                                zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.high, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)692);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)692);
                                }
                            }

                            // Reached only when the trigger element is absent. The three defaults
                            // are then used in order.
                            if (threshArrayX.Count == 0)
                            {
                                threshArrayX.Add((ushort)30);
                                threshArrayX.Add((ushort)361);
                                threshArrayX.Add((ushort)692);
                            }

                            break;
                        }

                    // Identical to the left trigger apart from the element looked up. The defaults
                    // are shared between both triggers.
                    case "RightTriggerZones":
                        {
                            var trigger = GetTrigger(Config.common, reWASDConfigXML_2_1.triggerName.right, false);
                            if (trigger != null)
                            {
                                var zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.low, false);
                                if (zone?.value != null && !string.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)30);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)30);
                                }

                                zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.med, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)361);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)361);
                                }

                                zone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.high, false);
                                if (zone != null && !String.IsNullOrEmpty(zone.value))
                                {
                                    var v = Convert.ToUInt16(zone.value);
                                    if (v > 0 && v <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        threshArrayX.Add(v);
                                    }
                                    else
                                    {
                                        threshArrayX.Add((ushort)692);
                                    }
                                }
                                else
                                {
                                    threshArrayX.Add((ushort)692);
                                }
                            }

                            if (threshArrayX.Count == 0)
                            {
                                threshArrayX.Add((ushort)30);
                                threshArrayX.Add((ushort)361);
                                threshArrayX.Add((ushort)692);
                            }

                            break;
                        }

                    // Unknown descriptions add nothing, so the writes below store no values for
                    // them.
                    default:
                        break;
                }

                // Each description owns three slots per axis, so a fourth X entry would write into
                // the next description's slots. Only X is checked here.
                if (threshArrayX.Count > 3)
                {
                    throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[i].Description);
                }

                // Only X is sorted. For example low 20000, med 10000, high 30000 is stored as
                // 10000, 20000, 30000 on X, while Y keeps file order 20000, 10000, 30000.
                threshArrayX.Sort();
                foreach (ushort auxThresh in threshArrayX)
                {
                    // X values go to Offset, Offset+1 and Offset+2 in ascending order.
                    tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index] = auxThresh;
                    ++index;
                }
                // Y-Axis
                foreach (ushort auxThresh in threshArrayY)
                {
                    // Y values are written twelve slots above the matching X slot. Because Y is
                    // unsorted, its order there matches the file.
                    tholds[THRESHOLD_DESCRIPTIONS[i].Offset + indexY + 12] = auxThresh;
                    ++indexY;
                }

                // Pads unused slots by repeating the previous slot, but only if that value does
                // not exceed MaxValue. With three X entries, index is already 3 and this loop does
                // nothing. The Y padding uses the X index as its counter.
                for (; index < 3; ++index)
                {
                    if (tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index - 1] <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                    {
                        tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index] = tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index - 1];
                    }
                    // Y-Axis
                    if (tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index - 1 + 12] <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                    {
                        tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index + 12] = tholds[THRESHOLD_DESCRIPTIONS[i].Offset + index - 1 + 12];
                    }
                }
            }

            // Any zone set that differs, according to these helpers, marks the profile as changed.
            // The checks see the thresholds before the trigger range conversion further down.
            if (IsLeftStickZonesChanged(tholds) ||
                IsRightStickZonesChanged(tholds) ||
                IsLeftTriggerZonesChanged(tholds) ||
                IsRightTriggerZonesChanged(tholds))
            {
                isChanged = true;
            }

            // Reads the main layer's bindings from the common section. The true result from this
            // helper is treated as a change.
            if (ReadBaseGamepadBindingCollection(Config.common, bindings, shiftModificators, true))
            {
                isChanged = true;
            }

            // Shift layers are matched by position in the file, not by any number stored in it.
            // The first entry configures modifier 0, the second modifier 1, and so on.
            if (Config.shifts.Count > 0)
            {
                int dir = 0;
                foreach (var currShift in Config.shifts)
                {
                    // At most four shift entries are read, one per modifier. Any further entries
                    // are ignored.
                    if (dir >= 4)
                    {
                        break;
                    }

                    // An empty button_id leaves the modifier's current button unchanged.
                    if (!String.IsNullOrEmpty(currShift.button_id))
                    {
                        // The button is looked up by its numeric id. An unknown id, or any button
                        // that cannot act as a shift modifier, is replaced with NotSelected.
                        var button = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (int)item.Button == Convert.ToUInt16(currShift.button_id));
                        // An unknown id returns null from Array.Find, and a button that cannot act
                        // as a modifier is rejected too. Both end up as NotSelected rather than
                        // leaving the old button.
                        if (button == null || !button.Button.IsShiftModifierable()) {
                            button = GamepadButtonDescription.NotSelected;
                        }
                        // dir is below 4 here, so the cast always names one of the four entries
                        // guaranteed at the top of the method.
                        shiftModificators[(ShiftModificatorNum) dir].GamepadButton = button.Button;
                    }

                    // Bindings and the toggle flag are read only when the main collection has a
                    // shift collection at this index. Otherwise the entry only sets the modifier
                    // button.
                    if (dir < bindings.ShiftXBBindingCollections.Count)
                    {
                        if (ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[dir], shiftModificators, true))
                        {
                            isChanged = true;
                        }

                        // Only a true value is applied, so a modifier already marked as toggle
                        // stays so when the file says false.
                        if (currShift.toggle)
                        {
                            shiftModificators[(ShiftModificatorNum) dir].IsToggle = true;
                        }
                    }

                    // dir advances for every shift entry, including ones without a button_id, so
                    // positions stay aligned with the file order.
                    ++dir;
                }
            }

            // Each shift layer whose stick is still at its default mapping receives the main
            // layer's swap and inversion, so the stick behaves the same while the shift is held.
            foreach (var shiftXBBinding in bindings.ShiftXBBindingCollections)
            {
                // A stick counts as untouched in this layer only when its four directions are the
                // default hardware remap and its click button still maps to its own click. Both
                // tests are combined in IsLS_Remap and IsRS_Remap below.
                bool isLeftStickDefault = shiftXBBinding.LeftStickDirectionalGroup.IsStickDirectionDefaultHwRemap(Stick.Left);
                bool isRightStickDefault = shiftXBBinding.RightStickDirectionalGroup.IsStickDirectionDefaultHwRemap(Stick.Right);
                var IsLS_Press = Equals(shiftXBBinding[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick); // LS
                var IsRS_Press = Equals(shiftXBBinding[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick); // RS
                var IsLS_Remap = isLeftStickDefault && IsLS_Press;
                var IsRS_Remap = isRightStickDefault && IsRS_Press;

                // The inherited values are copied only when the main left stick is swapped or
                // inverted on some axis.
                if (IsLS_Remap) {
                    if (bindings.IsLeftStickSwapped
                            || bindings.IsLeftStickXInverted
                            || bindings.IsLeftStickYInverted
                            )
                    {
                        shiftXBBinding.CopyInheritedValuesFromMainLeftStick();
                    }
                }

                // Same rule for the right stick, keyed on the main right stick's swap and
                // inversion flags.
                if  (IsRS_Remap) {
                    if (bindings.IsRightStickSwapped
                            || bindings.IsRightStickXInverted
                            || bindings.IsRightStickYInverted
                            )
                    {
                        shiftXBBinding.CopyInheritedValuesFromMainRightStick();
                    }
                }

                // The left stick's original targets are saved before the left side is overwritten.
                // When both sticks are untouched and both are swapped, the right side can then
                // receive the left's former values, giving a true exchange.
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped) 
                {
                    var shiftLeft = shiftXBBinding.LeftStickDirectionalGroup;
                    var shiftRight = shiftXBBinding.RightStickDirectionalGroup;

                    var shiftLeftDirectionValue_LEFT = shiftLeft.LeftDirectionValue.RemapedTo;
                    var shiftLeftDirectionValue_UP = shiftLeft.UpDirectionValue.RemapedTo;
                    var shiftLeftDirectionValue_RIGHT = shiftLeft.RightDirectionValue.RemapedTo;
                    var shiftLeftDirectionValue_DOWN = shiftLeft.DownDirectionValue.RemapedTo;
                    var shiftLeft_LeftStickClick = shiftXBBinding[GamepadButton.BUTTON_9].RemapedTo;

                    // With both sticks untouched, the left takes the right's current targets. With
                    // only the left untouched, it is pointed directly at the right stick's
                    // directions and click.
                    if (bindings.IsLeftStickSwapped && IsLS_Remap) {
                        if (IsRS_Remap) {
                            shiftLeft.LeftDirectionValue.RemapedTo = shiftRight.LeftDirectionValue.RemapedTo;
                            shiftLeft.UpDirectionValue.RemapedTo = shiftRight.UpDirectionValue.RemapedTo;
                            shiftLeft.RightDirectionValue.RemapedTo = shiftRight.RightDirectionValue.RemapedTo;
                            shiftLeft.DownDirectionValue.RemapedTo = shiftRight.DownDirectionValue.RemapedTo;
                            shiftXBBinding[GamepadButton.BUTTON_9].RemapedTo = shiftXBBinding[GamepadButton.BUTTON_10].RemapedTo;
                        } else {
                            shiftLeft.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            shiftLeft.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            shiftLeft.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            shiftLeft.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                            shiftXBBinding[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }

                    // Uses the saved left values, not shiftLeft's current ones, which may already
                    // hold the right stick's targets from the block above.
                    if (bindings.IsRightStickSwapped && IsRS_Remap) {
                        if (IsLS_Remap) {
                            shiftRight.LeftDirectionValue.RemapedTo = shiftLeftDirectionValue_LEFT;
                            shiftRight.UpDirectionValue.RemapedTo = shiftLeftDirectionValue_UP;
                            shiftRight.RightDirectionValue.RemapedTo = shiftLeftDirectionValue_RIGHT;
                            shiftRight.DownDirectionValue.RemapedTo = shiftLeftDirectionValue_DOWN;
                            shiftXBBinding[GamepadButton.BUTTON_10].RemapedTo = shiftLeft_LeftStickClick;
                        } else {
                            shiftRight.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            shiftRight.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            shiftRight.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            shiftRight.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            shiftXBBinding[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }
                // Inversion runs after the swap, so it acts on the layer's stick as it stands once
                // any swap has been applied.
                if (IsLS_Remap) {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted) {
                        if (bindings.IsLeftStickXInverted) {
                            shiftXBBinding.LeftStickDirectionalGroup.InvertStickX(false, true);
                        }
                        if (bindings.IsLeftStickYInverted) {
                            shiftXBBinding.LeftStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
                // Same as the left side, driven by the main right stick's X and Y inversion flags.
                if (IsRS_Remap) {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted) {
                        if (bindings.IsRightStickXInverted) {
                            shiftXBBinding.RightStickDirectionalGroup.InvertStickX(false, true);
                        }
                        if (bindings.IsRightStickYInverted) {
                            shiftXBBinding.RightStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
            }

            // Converts the trigger thresholds in tholds in place. This must run after the zone
            // checks above and before the trigger slots are copied into the bindings below.
            Utils.XBUtilModel.XBUtils.ConvertTriggerThresholdsToNewRange(ref tholds);

            // A hardware deadzone read from the stick curve keeps its travel in XLow.
            if (!bindings.LeftStickDirectionalGroup.IsHardwareDeadzone)
                bindings.LeftStickDirectionalGroup.XLow = tholds[0];
            // Med, High and all three Y values are copied whatever the hardware deadzone state.
            // Only XLow depends on it.
            bindings.LeftStickDirectionalGroup.XMed = tholds[1];
            bindings.LeftStickDirectionalGroup.XHigh = tholds[2];
            bindings.LeftStickDirectionalGroup.YLow = tholds[12 + 0];
            bindings.LeftStickDirectionalGroup.YMed = tholds[12 + 1];
            bindings.LeftStickDirectionalGroup.YHigh = tholds[12 + 2];

            // Same rule as the left stick, using right-stick slots 3-5 for X and 15-17 for Y.
            if (!bindings.RightStickDirectionalGroup.IsHardwareDeadzone)
                bindings.RightStickDirectionalGroup.XLow = tholds[3];
            bindings.RightStickDirectionalGroup.XMed = tholds[4];
            bindings.RightStickDirectionalGroup.XHigh = tholds[5];
            bindings.RightStickDirectionalGroup.YLow = tholds[12 + 3];
            bindings.RightStickDirectionalGroup.YMed = tholds[12 + 4];
            bindings.RightStickDirectionalGroup.YHigh = tholds[12 + 5];

            // Only the low threshold of each trigger is copied, from slots 6 and 9. The other
            // trigger slots are not read here, and RightDeadZone keeps the value scaled from max
            // earlier.
            bindings.LeftTrigger.Low = tholds[6];

            bindings.RightTrigger.Low = tholds[9];

            // True if any of the flagged steps above found a change, including the shift-layer
            // reads.
            return isChanged;
        }
    }
}
