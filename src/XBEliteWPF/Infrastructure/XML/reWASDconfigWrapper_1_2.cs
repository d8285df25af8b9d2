/*
 * Reads a version 1.2 rewasd XML profile from disk into a MainXBBindingCollection and its shift
 * modificators. ReadBindingsFromFile is the entry point. It makes sure there are four shift
 * modificators and loads the file. It then reads stick sensitivity, trigger, mouse and profile
 * metadata, and builds an 18-slot zone threshold array. Next it fills the main button bindings and
 * each shift layer through ReadBaseGamepadBindingCollection, adjusts the shift layers' stick
 * remaps against the main layer, and writes the thresholds last. The many Get… helpers share one
 * find-or-create pattern over the loaded node tree. The boolean result reports whether anything in
 * the file differs from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelsaZo;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDConfigXML_1_2;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.XML
{
    /// <summary>
    /// Reading keeps all working data in locals and writes only into the caller's collections, so
    /// one instance can read several files in turn. The only fields are the constructor's default
    /// document and the fixed threshold layout table.
    /// </summary>
    public class reWASDconfigWrapper_1_2 {
        /// <summary>
        /// Built by the constructor with default config values; ReadBindingsFromFile works on a
        /// document it loads itself and does not read or write this field.
        /// </summary>
        private rewasd _reWASDconfig;

        /// <summary>
        /// Each entry gives the first slot in the 18-slot thresholds array, the largest accepted
        /// zone value, and the text the switch in ReadBindingsFromFile matches on. Sticks use
        /// Offset to Offset+2 for the first axis and Offset+12 to Offset+14 for the second axis, so
        /// left stick is 0-2 and 12-14 and right stick is 3-5 and 15-17. Triggers use only 6-8 and
        /// 9-11.
        /// </summary>
        private THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = {
            new THRESHOLD_DESCRIPTION(0, 32768, "LeftStickZones"),
            new THRESHOLD_DESCRIPTION(3, 32768, "RightStickZones"),
            new THRESHOLD_DESCRIPTION(6, 1023, "LeftTriggerZones"),
            new THRESHOLD_DESCRIPTION(9, 1023, "RightTriggerZones")
        };

        #region GENERAL

        /// <summary>
        /// Creates an in-memory version 1.2 document holding the same mouse and zone defaults that
        /// ReadBindingsFromFile falls back to when a file leaves them out.
        /// </summary>
        public reWASDconfigWrapper_1_2()
        {
            // 18 slots, laid out as described on THRESHOLD_DESCRIPTIONS.
            ushort[] thresholds = GeneratorUtils.CreateInitializedArray<ushort>(18);

            // Create new config with default values
            _reWASDconfig = new rewasd();
            _reWASDconfig.version = (decimal) 1.2;
            // The mouse values are kept as decimal strings because the reading path parses config
            // values back with Convert.ToUInt16. These 4, 8, 8 and 13 are the same defaults
            // ReadBindingsFromFile assigns before it looks at a file's config.
            _reWASDconfig.config.mouse_sensitivity.value = ((ushort) 4).ToString();
            _reWASDconfig.config.mouse_deflection.value = ((ushort) 8).ToString();
            _reWASDconfig.config.mouse_acceleration.value = ((ushort) 8).ToString();
            _reWASDconfig.config.wheel_deflection.value = ((ushort) 13).ToString();

            // Default per-slot zone values in the THRESHOLD_DESCRIPTIONS layout. The second-axis
            // stick slots 12 to 17 repeat slots 0 to 5, which is the equal-axes case the Is…Radial
            // checks treat as radial.
            thresholds[0] = 7849;
            thresholds[1] = 16155;
            thresholds[2] = 24461;
            thresholds[3] = 8689;
            thresholds[4] = 16715;
            thresholds[5] = 24741;
            thresholds[6] = 30;
            thresholds[7] = 361;
            thresholds[8] = 692;
            thresholds[9] = 30;
            thresholds[10] = 361;
            thresholds[11] = 692;
            thresholds[12] = 7849;
            thresholds[13] = 16155;
            thresholds[14] = 24461;
            thresholds[15] = 8689;
            thresholds[16] = 16715;
            thresholds[17] = 24741;
        }

        /// <summary>
        /// Left stick zoning counts as radial when every first-axis slot (0, 1, 2) equals its
        /// second-axis slot (12, 13, 14). For example, 7849/16155/24461 on both axes gives true,
        /// and a second-axis med of 17000 against a first-axis med of 16155 gives false.
        /// </summary>
        private bool IsLeftStickZonesRadial(ref ushort[] thresholds) {
            if (thresholds[0] != thresholds[12] || thresholds[1] != thresholds[13] || thresholds[2] != thresholds[14]) return false;
            return true;
        }

        /// <summary>
        /// Same rule for the right stick, comparing slots 3, 4 and 5 with 15, 16 and 17.
        /// </summary>
        private bool IsRightStickZonesRadial(ref ushort[] thresholds) {
            if (thresholds[3] != thresholds[15] || thresholds[4] != thresholds[16] || thresholds[5] != thresholds[17]) return false;
            return true;
        }

        /// <summary>
        /// True as soon as any left stick slot, on either axis, differs from the constructor
        /// defaults. ReadBindingsFromFile uses this only to decide whether the file changed
        /// anything.
        /// </summary>
        private bool IsLeftStickZonesChanged(ushort[] thresholds) {
            if (thresholds[0] != 7849) return true;
            if (thresholds[1] != 16155) return true;
            if (thresholds[2] != 24461) return true;
            if (thresholds[12] != 7849) return true;
            if (thresholds[13] != 16155) return true;
            if (thresholds[14] != 24461) return true;
            return false;
        }

        /// <summary>
        /// Right stick version of the default check, over slots 3-5 and 15-17.
        /// </summary>
        private bool IsRightStickZonesChanged(ushort[] thresholds) {
            if (thresholds[3] != 8689) return true;
            if (thresholds[4] != 16715) return true;
            if (thresholds[5] != 24741) return true;
            if (thresholds[15] != 8689) return true;
            if (thresholds[16] != 16715) return true;
            if (thresholds[17] != 24741) return true;
            return false;
        }

        /// <summary>
        /// Triggers have no second axis, so only the three first-axis slots 6-8 are compared with
        /// 30, 361 and 692.
        /// </summary>
        private bool IsLeftTriggerZonesChanged(ushort[] thresholds) {
            if (thresholds[6] != 30) return true;
            if (thresholds[7] != 361) return true;
            if (thresholds[8] != 692) return true;
            return false;
        }

        /// <summary>
        /// Right trigger default check over slots 9-11.
        /// </summary>
        private bool IsRightTriggerZonesChanged(ushort[] thresholds) {
            if (thresholds[9] != 30) return true;
            if (thresholds[10] != 361) return true;
            if (thresholds[11] != 692) return true;
            return false;
        }

        /// <summary>
        /// Returns the enum member's own name, which ReadBindingsFromFile compares with an axis
        /// mapping's hardware id text. An axis whose id reads stick_left_invert_y is therefore
        /// recognised as inverted. Any value outside the eight listed members yields an empty
        /// string.
        /// </summary>
        private string GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList stickAxisMappingId) {
            switch (stickAxisMappingId) {
                case stickAxisMappingHardwareIdList.stick_left_x:
                    return stickAxisMappingHardwareIdList.stick_left_x.ToString();
                case stickAxisMappingHardwareIdList.stick_right_x:
                    return stickAxisMappingHardwareIdList.stick_right_x.ToString();
                case stickAxisMappingHardwareIdList.stick_left_y:
                    return stickAxisMappingHardwareIdList.stick_left_y.ToString();
                case stickAxisMappingHardwareIdList.stick_right_y:
                    return stickAxisMappingHardwareIdList.stick_right_y.ToString();
                case stickAxisMappingHardwareIdList.stick_left_invert_x:
                    return stickAxisMappingHardwareIdList.stick_left_invert_x.ToString();
                case stickAxisMappingHardwareIdList.stick_right_invert_x:
                    return stickAxisMappingHardwareIdList.stick_right_invert_x.ToString();
                case stickAxisMappingHardwareIdList.stick_left_invert_y:
                    return stickAxisMappingHardwareIdList.stick_left_invert_y.ToString();
                case stickAxisMappingHardwareIdList.stick_right_invert_y:
                    return stickAxisMappingHardwareIdList.stick_right_invert_y.ToString();
            }

            return "";
        }

        #endregion

        #region BUTTON HELPERS

        /// <summary>
        /// Fills the rumble ref values from a button's rumble element. When the element has no
        /// duration or no amplitudes, every ref keeps what the caller passed in, which is false and
        /// zeros in ReadBaseGamepadBindingCollection.
        /// </summary>
        private void ReadButtonRumble(button buttomItem, ref bool isRumble, ref ushort rumbleDuration, ref ushort rumbleLeftMotorSpeed, ref ushort rumbleRightMotorSpeed,
            ref ushort rumbleLeftTriggerSpeed, ref ushort rumbleRightTriggerSpeed) {
            if (buttomItem.rumble?.duration != null) {
                if (buttomItem.rumble?.amplitude?.Count > 0) {
                    isRumble = true;
                    rumbleDuration = Convert.ToUInt16(buttomItem.rumble.duration.value);
                    // A zero duration turns rumble off. The cap of 255 keeps the later duration
                    // times 10 within 2550.
                    if (rumbleDuration == 0) isRumble = false;
                    if (rumbleDuration > 255) rumbleDuration = 255;

                    // Each amplitude is optional, and a missing one leaves its ref unchanged.
                    // Values above 100 are capped, so an amplitude of 150 is stored as 100.
                    // Convert.ToUInt16 throws on text that is not a number or is above 65535.
                    rumbleAmplitude motorLeft = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.motor_left);
                    if (motorLeft != null) {
                        rumbleLeftMotorSpeed = Convert.ToUInt16(motorLeft.value);
                        if (rumbleLeftMotorSpeed > 100) rumbleLeftMotorSpeed = 100;
                    }

                    rumbleAmplitude motoryRight = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.motor_right);
                    if (motoryRight != null) {
                        rumbleRightMotorSpeed = Convert.ToUInt16(motoryRight.value);
                        if (rumbleRightMotorSpeed > 100) rumbleRightMotorSpeed = 100;
                    }

                    rumbleAmplitude triggerLeft = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.trigger_left);
                    if (triggerLeft != null) {
                        rumbleLeftTriggerSpeed = Convert.ToUInt16(triggerLeft.value);
                        if (rumbleLeftTriggerSpeed > 100) rumbleLeftTriggerSpeed = 100;
                    }

                    rumbleAmplitude triggerRight = GetRumbleAmplitude(buttomItem, rumbleAmplitudeName.trigger_right);
                    if (triggerRight != null) {
                        rumbleRightTriggerSpeed = Convert.ToUInt16(triggerRight.value);
                        if (rumbleRightTriggerSpeed > 100) rumbleRightTriggerSpeed = 100;
                    }

                    // A duration with all four amplitudes at zero still counts as no rumble.
                    if (rumbleLeftTriggerSpeed == 0 && rumbleRightTriggerSpeed == 0 && rumbleLeftMotorSpeed == 0 && rumbleRightMotorSpeed == 0) isRumble = false;
                }
            }
        }

        /// <summary>
        /// Builds a four-point response curve per axis from the stick's curve points, which are
        /// matched by string id "1" to "4". The points go to indexes 0 to 3, and missing ids leave
        /// the blank-instance values or copies of a neighbour as traced below. Convert.ToUInt16
        /// throws if a travel or value is not a number within 0 to 65535.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(stick currStick) {
            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // Create default Deflection if none specified
            if (currStick.curves.horizontal.Count == 0 && currStick.curves.vertical.Count == 0) {
                deflection.HorizontalPoint[0].TravelDistance = 8190;
                deflection.HorizontalPoint[0].NewValue = 8195;
                deflection.HorizontalPoint[1] = deflection.HorizontalPoint[0];
                deflection.HorizontalPoint[2].TravelDistance = 24575;
                deflection.HorizontalPoint[2].NewValue = 24575;
                deflection.HorizontalPoint[3] = deflection.HorizontalPoint[2];
                deflection.VerticalPoint[0] = deflection.HorizontalPoint[0];
                deflection.VerticalPoint[1] = deflection.HorizontalPoint[1];
                deflection.VerticalPoint[2] = deflection.HorizontalPoint[2];
                deflection.VerticalPoint[3] = deflection.HorizontalPoint[3];
                return deflection;
            }

            // Horizontal HALF-UP
            if (currStick.curves.horizontal.Exists(x => x.id == "1")) {
                point p = currStick.curves.horizontal.Find(x => x.id == "1");
                deflection.HorizontalPoint[0].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.HorizontalPoint[0].NewValue = Convert.ToUInt16(p.value);
            }

            // Horizontal UP
            if (currStick.curves.horizontal.Exists(x => x.id == "2")) {
                if (!currStick.curves.horizontal.Exists(x => x.id == "3")) // if not specified - same for UP
                {
                    deflection.HorizontalPoint[1] = deflection.HorizontalPoint[0];
                    point p = currStick.curves.horizontal.Find(x => x.id == "2");
                    deflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(p.travel);
                    deflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(p.value);
                }
                else {
                    point p = currStick.curves.horizontal.Find(x => x.id == "2");
                    deflection.HorizontalPoint[1].TravelDistance = Convert.ToUInt16(p.travel);
                    deflection.HorizontalPoint[1].NewValue = Convert.ToUInt16(p.value);
                }
            }

            // Horizontal FULL-UP
            if (currStick.curves.horizontal.Exists(x => x.id == "3")) {
                point p = currStick.curves.horizontal.Find(x => x.id == "3");
                deflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(p.value);
            }

            // This copy runs after id "3" is applied, so index 3 equals the final index 2 unless
            // id "4" overrides it next.
            deflection.HorizontalPoint[3] = deflection.HorizontalPoint[2];

            // Horizontal OVERFLOW-UP
            if (currStick.curves.horizontal.Exists(x => x.id == "4")) {
                point p = currStick.curves.horizontal.Find(x => x.id == "4");
                deflection.HorizontalPoint[3].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.HorizontalPoint[3].NewValue = Convert.ToUInt16(p.value);
            }

            // Vertical HALF-UP
            if (currStick.curves.vertical.Exists(x => x.id == "1")) {
                point p = currStick.curves.vertical.Find(x => x.id == "1");
                deflection.VerticalPoint[0].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.VerticalPoint[0].NewValue = Convert.ToUInt16(p.value);
            }

            // Vertical UP
            if (currStick.curves.vertical.Exists(x => x.id == "2")) {
                if (!currStick.curves.vertical.Exists(x => x.id == "3")) // if not specified - same for UP
                {
                    deflection.VerticalPoint[1] = deflection.VerticalPoint[0];
                    point p = currStick.curves.vertical.Find(x => x.id == "2");
                    deflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(p.travel);
                    deflection.VerticalPoint[2].NewValue = Convert.ToUInt16(p.value);
                }
                else {
                    point p = currStick.curves.vertical.Find(x => x.id == "2");
                    deflection.VerticalPoint[1].TravelDistance = Convert.ToUInt16(p.travel);
                    deflection.VerticalPoint[1].NewValue = Convert.ToUInt16(p.value);
                }
            }

            // Vertical FULL-UP
            if (currStick.curves.vertical.Exists(x => x.id == "3")) {
                point p = currStick.curves.vertical.Find(x => x.id == "3");
                deflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.VerticalPoint[2].NewValue = Convert.ToUInt16(p.value);
            }

            // As on the horizontal axis, index 3 copies the final index 2 before id "4" is
            // checked.
            deflection.VerticalPoint[3] = deflection.VerticalPoint[2];

            // Vertical OVERFLOW-UP
            if (currStick.curves.vertical.Exists(x => x.id == "4")) {
                point p = currStick.curves.vertical.Find(x => x.id == "4");
                deflection.VerticalPoint[3].TravelDistance = Convert.ToUInt16(p.travel);
                deflection.VerticalPoint[3].NewValue = Convert.ToUInt16(p.value);
            }

            return deflection;
        }

        /// <summary>
        /// Copies the raw stick zone values into the threshold slots without any range check.
        /// ReadBindingsFromFile uses the result only for the radial and elliptic test. For example,
        /// a low zone with value 8000 and no y_value sets both slot 0 and slot 12 to 8000. When the
        /// stick node is missing, no slot is written.
        /// </summary>
        private void GetStickZones(common currNode, ref ushort[] thresholds) {
            // Save all stick zones values
            stick nodeLeftStick = GetStick(currNode, stickName.left, false);
            if (nodeLeftStick != null) {
                zone zoneLow = GetStickZone(nodeLeftStick, zoneName.low, false);
                if (!String.IsNullOrEmpty(zoneLow?.value)) thresholds[0] = Convert.ToUInt16(zoneLow.value);
                // The else branch also runs when the whole zone is missing. In that case slot 12
                // mirrors whatever slot 0 already holds, so a missing zone never breaks the radial
                // test on its own.
                if (!String.IsNullOrEmpty(zoneLow?.y_value)) thresholds[12] = Convert.ToUInt16(zoneLow.y_value);
                else thresholds[12] = thresholds[0];

                zone zoneMed = GetStickZone(nodeLeftStick, zoneName.med, false);
                if (!String.IsNullOrEmpty(zoneMed?.value)) thresholds[1] = Convert.ToUInt16(zoneMed.value);
                if (!String.IsNullOrEmpty(zoneMed?.y_value)) thresholds[13] = Convert.ToUInt16(zoneMed.y_value);
                else thresholds[13] = thresholds[1];

                zone zoneHigh = GetStickZone(nodeLeftStick, zoneName.high, false);
                if (!String.IsNullOrEmpty(zoneHigh?.value)) thresholds[2] = Convert.ToUInt16(zoneHigh.value);
                if (!String.IsNullOrEmpty(zoneHigh?.y_value)) thresholds[14] = Convert.ToUInt16(zoneHigh.y_value);
                else thresholds[14] = thresholds[2];
            }

            stick nodeRightStick = GetStick(currNode, stickName.right, false);
            if (nodeRightStick != null) {
                zone zoneLow = GetStickZone(nodeRightStick, zoneName.low, false);
                if (!String.IsNullOrEmpty(zoneLow?.value)) thresholds[3] = Convert.ToUInt16(zoneLow.value);
                if (!String.IsNullOrEmpty(zoneLow?.y_value)) thresholds[15] = Convert.ToUInt16(zoneLow.y_value);
                else thresholds[15] = thresholds[3];

                zone zoneMed = GetStickZone(nodeRightStick, zoneName.med, false);
                if (!String.IsNullOrEmpty(zoneMed?.value)) thresholds[4] = Convert.ToUInt16(zoneMed.value);
                if (!String.IsNullOrEmpty(zoneMed?.y_value)) thresholds[16] = Convert.ToUInt16(zoneMed.y_value);
                else thresholds[16] = thresholds[4];

                zone zoneHigh = GetStickZone(nodeRightStick, zoneName.high, false);
                if (!String.IsNullOrEmpty(zoneHigh?.value)) thresholds[5] = Convert.ToUInt16(zoneHigh.value);
                if (!String.IsNullOrEmpty(zoneHigh?.y_value)) thresholds[17] = Convert.ToUInt16(zoneHigh.y_value);
                else thresholds[17] = thresholds[5];
            }
        }

        /// <summary>
        /// Writes raw trigger zone values into slots 6 to 11. The later per-description loop in
        /// ReadBindingsFromFile writes these same slots again with range-checked values or
        /// defaults.
        /// </summary>
        private void GetTriggerZones(common currNode, ref ushort[] thresholds) {
            // Save all trigger zones values
            trigger nodeLeftTrigger = GetTrigger(currNode, triggerName.left, false);
            if (nodeLeftTrigger != null) {
                zone zoneLow = GetTriggerZone(nodeLeftTrigger, zoneName.low, false);
                if (!String.IsNullOrEmpty(zoneLow?.value)) thresholds[6] = Convert.ToUInt16(zoneLow.value);

                zone zoneMed = GetTriggerZone(nodeLeftTrigger, zoneName.med, false);
                if (!String.IsNullOrEmpty(zoneMed?.value)) thresholds[7] = Convert.ToUInt16(zoneMed.value);

                zone zoneHigh = GetTriggerZone(nodeLeftTrigger, zoneName.high, false);
                if (!String.IsNullOrEmpty(zoneHigh?.value)) thresholds[8] = Convert.ToUInt16(zoneHigh.value);
            }

            trigger nodeRightTrigger = GetTrigger(currNode, triggerName.right, false);
            if (nodeRightTrigger != null) {
                zone zoneLow = GetTriggerZone(nodeRightTrigger, zoneName.low, false);
                if (!String.IsNullOrEmpty(zoneLow?.value)) thresholds[9] = Convert.ToUInt16(zoneLow.value);

                zone zoneMed = GetTriggerZone(nodeRightTrigger, zoneName.med, false);
                if (!String.IsNullOrEmpty(zoneMed?.value)) thresholds[10] = Convert.ToUInt16(zoneMed.value);

                zone zoneHigh = GetTriggerZone(nodeRightTrigger, zoneName.high, false);
                if (!String.IsNullOrEmpty(zoneHigh?.value)) thresholds[11] = Convert.ToUInt16(zoneHigh.value);
            }
        }

        /// <summary>
        /// Finds the trigger entry with the given name. When there is none, it either appends a new
        /// entry to the loaded document or returns null, depending on createIfNotExist. With
        /// duplicate names, Find returns the first one. Every call on the reading path passes
        /// false, so a read does not add triggers.
        /// </summary>
        private trigger GetTrigger(common currNode, triggerName eTriggerName, bool createIfNotExist = true) {
            if (!currNode.trigger.Exists(x => x.name == eTriggerName)) {
                if (createIfNotExist) currNode.trigger.Add(new trigger() {name = eTriggerName});
                else return null;
            }

            return currNode.trigger.Find(x => x.name == eTriggerName);
        }

        /// <summary>
        /// Same find-or-create rule for a trigger's zone list.
        /// </summary>
        private zone GetTriggerZone(trigger currTrigger, zoneName eZoneName, bool createIfNotExist = true) {
            if (!currTrigger.zones.Exists(x => x.name == eZoneName)) {
                if (createIfNotExist) currTrigger.zones.Add(new zone() {name = eZoneName});
                else return null;
            }

            return currTrigger.zones.Find(x => x.name == eZoneName);
        }

        /// <summary>
        /// Same find-or-create rule for the stick list.
        /// </summary>
        private stick GetStick(common currNode, stickName eStickName, bool createIfNotExist = true) {
            if (!currNode.stick.Exists(x => x.name == eStickName)) {
                if (createIfNotExist) currNode.stick.Add(new stick() {name = eStickName});
                else return null;
            }

            return currNode.stick.Find(x => x.name == eStickName);
        }

        /// <summary>
        /// Same find-or-create rule for a stick's analog axis list. The default is to create, and
        /// the unmap check in ReadBaseGamepadBindingCollection uses that default, so it appends
        /// missing x and y axes to the loaded stick node.
        /// </summary>
        private stickAxis GetStickAxis(stick currStick, axisName eAxisName, bool createIfNotExist = true) {
            if (!currStick.analog.axis.Exists(x => x.name == eAxisName)) {
                if (createIfNotExist) currStick.analog.axis.Add(new stickAxis() {name = eAxisName});
                else return null;
            }

            return currStick.analog.axis.Find(x => x.name == eAxisName);
        }

        /// <summary>
        /// Same find-or-create rule for a stick's zone list.
        /// </summary>
        private zone GetStickZone(stick currStick, zoneName eZoneName, bool createIfNotExist = true) {
            if (!currStick.zones.Exists(x => x.name == eZoneName)) {
                if (createIfNotExist) currStick.zones.Add(new zone() {name = eZoneName});
                else return null;
            }

            return currStick.zones.Find(x => x.name == eZoneName);
        }

        /// <summary>
        /// Same find-or-create rule for a stick's analog direction list; only the reading helpers
        /// call it, with false.
        /// </summary>
        private direction GetStickDirection(stick currStick, directionName eDirectionName, bool createIfNotExist = true) {
            if (!currStick.analog.direction.Exists(x => x.name == eDirectionName)) {
                if (createIfNotExist) currStick.analog.direction.Add(new direction() {name = eDirectionName});
                else return null;
            }

            return currStick.analog.direction.Find(x => x.name == eDirectionName);
        }

        /// <summary>
        /// Returns null when the button has no rumble element, when the amplitude list is empty, or
        /// when no amplitude carries the requested name.
        /// </summary>
        private rumbleAmplitude GetRumbleAmplitude(button currButton, rumbleAmplitudeName eRumbleAmplitudeName) {
            if (currButton.rumble == null) return null;
            if (currButton.rumble.amplitude.Count == 0) return null;
            return currButton.rumble.amplitude.Find(x => x.name == eRumbleAmplitudeName);
        }

        /// <summary>
        /// Writes the scan code table index of each key name into keyBytes, in list order. The
        /// first key goes to byte 0 and the rest follow, up to four keys; keys past the fourth are
        /// ignored. A name matches a table entry by either its Description or its AltDescription.
        /// Bytes for absent keys keep the caller's values, which are zeros from a fresh array.
        /// </summary>
        private void ReadAnalogKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList) {
            for (int i = 0; i < keyList.Count; i ++) {
                if (i < 4)
                    keyBytes[i] = (byte) KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item =>
                                                                item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
            }
        }

        /// <summary>
        /// Same lookup as ReadAnalogKeyBytes, for a trigger's analog mapping keys.
        /// </summary>
        private void ReadTriggerAnalogKeyBytes(ref byte[] keyBytes, List<triggerAnalogMappingKey> keyList) {
            for (int i = 0; i < keyList.Count; i ++) {
                if (i < 4)
                    keyBytes[i] = (byte) KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item =>
                                                                   item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
            }
        }

        /// <summary>
        /// Same lookup, for stick or trigger zone mapping keys.
        /// </summary>
        private void ReadZoneKeyBytes(ref byte[] keyBytes, List<zoneMappingKey> keyList) {
            for (int i = 0; i < keyList.Count; i ++) {
                if (i < 4)
                    keyBytes[i] = (byte) KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item =>
                                                                item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
            }
        }

        /// <summary>
        /// Same lookup, for plain button mapping keys.
        /// </summary>
        private void ReadButtonKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList) {
            for (int i = 0; i < keyList.Count; i ++) {
                if (i < 4 && i < 4)
                    keyBytes[i] = (byte) KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item =>
                                                                item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
            }
        }

        /// <summary>
        /// Reads the key bytes and description for one stick direction. A missing stick or
        /// direction leaves keyBytes and mappingDescription as they were. When copying is disabled
        /// and no keys are listed, the first byte becomes 85, and the caller does not count that
        /// value as a binding.
        /// </summary>
        private void ReadStickDirectionKeyBytes(ref byte[] keyBytes, common currNode, stickName eStickName, directionName eDirectionName, ref String mappingDescription) {
            stick nodeStick = GetStick(currNode, eStickName, false);
            if (nodeStick != null) {
                direction nodeDirection = GetStickDirection(nodeStick, eDirectionName, false);
                if (nodeDirection != null) {
                    if (nodeDirection.mapping.disable_copying && nodeDirection.mapping.key.Count == 0) keyBytes[0] = 85;
                    else ReadAnalogKeyBytes(ref keyBytes, nodeDirection.mapping.key);
                    mappingDescription = nodeDirection.mapping.description;
                }
            }
        }

        /// <summary>
        /// Same as the direction reader, for a stick zone entry.
        /// </summary>
        private void ReadStickZoneKeyBytes(ref byte[] keyBytes, common currNode, stickName eStickName, zoneName eZoneName, ref String mappingDescription) {
            stick nodeStick = GetStick(currNode, eStickName, false);
            if (nodeStick != null) {
                zone nodeZone = GetStickZone(nodeStick, eZoneName, false);
                if (nodeZone != null) {
                    if (nodeZone.mapping.disable_copying && nodeZone.mapping.key.Count == 0) keyBytes[0] = 85;
                    else ReadZoneKeyBytes(ref keyBytes, nodeZone.mapping.key);
                    mappingDescription = nodeZone.mapping.description;
                }
            }
        }

        /// <summary>
        /// Same as the stick zone reader, but it looks the zone up under a trigger node.
        /// </summary>
        private void ReadTriggerZoneKeyBytes(ref byte[] keyBytes, common currNode, triggerName eTriggerName, zoneName eZoneName, ref String mappingDescription) {
            trigger nodeTrigger = GetTrigger(currNode, eTriggerName, false);
            if (nodeTrigger != null) {
                zone nodeZone = GetTriggerZone(nodeTrigger, eZoneName, false);
                if (nodeZone != null) {
                    if (nodeZone.mapping.disable_copying && nodeZone.mapping.key.Count == 0) keyBytes[0] = 85;
                    else ReadZoneKeyBytes(ref keyBytes, nodeZone.mapping.key);
                    mappingDescription = nodeZone.mapping.description;
                }
            }
        }

        /// <summary>
        /// Finds what the button is hardware-remapped to. An empty id keeps currDescr. The text
        /// unmap gives Unmapped on every layer. A numeric id is looked up only when mainBinding is
        /// true, and the result is null when no description carries that number. A non-numeric id
        /// other than unmap makes Convert.ToUInt16 throw.
        /// </summary>
        private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, button currButton, bool mainBinding = true) {
            GamepadButtonDescription newDescr = currDescr;
            if (!String.IsNullOrEmpty(currButton.mapping.hardware.id))
                if (currButton.mapping.hardware.id == "unmap")
                    newDescr = GamepadButtonDescription.Unmapped;
                else if (mainBinding)
                    newDescr = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (UInt16) item.Button == Convert.ToUInt16(currButton.mapping.hardware.id));

            return newDescr;
        }

        /// <summary>
        /// Any change of target counts as a hardware remap, except for a paddle. A paddle counts
        /// only when XBUtils.IsPaddleRemaped also agrees.
        /// </summary>
        private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription) {
            if (!Equals(curButtonDescription, remappedToButtonDescription)) {
                if (XBUtils.IsPaddle(curButtonDescription) && !(XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription))) {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills one binding collection, main or shift, from a common or shift node. It gives one
        /// XBBinding per described gamepad button, with key bytes, mapping description, hardware
        /// remap and rumble. It then sets each stick's unmap state, deadzone and response curve. It
        /// returns true when any button carries a real key or a hardware remap, or when a stick is
        /// unmapped, has a curve deadzone or has a custom curve.
        /// </summary>
        private bool ReadBaseGamepadBindingCollection(common currNode, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators, bool mainBinding = true) {
            bool isSomethingSet = false;
            if (bindings.IsShiftCollection) {
                var baseBindings = (ShiftXBBindingCollection) bindings;
                int shiftModificatorNum = baseBindings.ShiftModificatorNum;
            }

            // Both stick groups are switched to the global mouse sensitivity on every collection
            // this method fills.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;

            #region BUTTONS

            // Walks every GamepadButton value, so every described button gets a fresh binding,
            // even one with nothing in the file.
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton))) {
                if (button == GamepadButton.BTN_EMPTY) continue;

                bool isRumble = false;
                ushort rumbleDuration = 0;
                ushort rumbleLeftMotorSpeed = 0;
                ushort rumbleRightMotorSpeed = 0;
                ushort rumbleLeftTriggerSpeed = 0;
                ushort rumbleRightTriggerSpeed = 0;

                // Array.Find returns null when no description exists for the button, and such a
                // button is skipped and gets no binding at all.
                GamepadButtonDescription curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == button);

                if (curButtonDescription != null) {
                    // Per-button defaults: no description text, four zero key bytes, and a remap
                    // that points back to the button itself, which IsHardwareRemap reads as no
                    // remap.
                    String mappingDescription = "";
                    byte[] keyBytes = new byte[4];
                    GamepadButtonDescription remappedToButtonDescription = curButtonDescription;

                    // Since && binds tighter than ||, this branch takes the thumbstick value range
                    // plus BUTTON_9 and BUTTON_10. Zone and direction buttons are told apart by
                    // their enum value. A button lands here only if its number lies inside this
                    // range, so renumbering the enum changes which branch reads it.
                    if ((UInt16) curButtonDescription.Button >= (UInt16) GamepadButton.BTN_LEFT_THUMBSTICK_LOW &&
                        (UInt16) curButtonDescription.Button <= (UInt16) GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
                        curButtonDescription.Button == GamepadButton.BUTTON_9 || curButtonDescription.Button == GamepadButton.BUTTON_10) {
                        // BUTTON_9 and BUTTON_10 are read from the button element of the left and
                        // right stick node, including its hardware remap and rumble. Zone and
                        // direction entries below carry neither, so their remap stays the button
                        // itself.
                        if (curButtonDescription.Button == GamepadButton.BUTTON_9) {
                            stick nodeStick = GetStick(currNode, stickName.left, false);
                            if (nodeStick != null) {
                                if (nodeStick.button.mapping.disable_copying && nodeStick.button.mapping.key.Count == 0)
                                    keyBytes[0] = 85;
                                else ReadButtonKeyBytes(ref keyBytes, nodeStick.button.mapping.key);
                                remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, nodeStick.button, mainBinding);
                                mappingDescription = nodeStick.button.mapping.description;
                                ReadButtonRumble(nodeStick.button, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed,
                                    ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                            }
                        }

                        if (curButtonDescription.Button == GamepadButton.BUTTON_10) {
                            stick nodeStick = GetStick(currNode, stickName.right, false);
                            if (nodeStick != null) {
                                if (nodeStick.button.mapping.disable_copying && nodeStick.button.mapping.key.Count == 0)
                                    keyBytes[0] = 85;
                                else ReadButtonKeyBytes(ref keyBytes, nodeStick.button.mapping.key);
                                remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, nodeStick.button, mainBinding);
                                mappingDescription = nodeStick.button.mapping.description;
                                ReadButtonRumble(nodeStick.button, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed,
                                    ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                            }
                        }

                        // Thumbstick zone buttons take their keys and description from the
                        // matching stick zone mapping.
                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.low, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.med, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.high, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.low, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.med, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                            ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.high, ref mappingDescription);

                        // Thumbstick direction buttons take their keys and description from the
                        // stick's analog direction mapping.
                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.up, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.down, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.left, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.right, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.up, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.down, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.left, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                            ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.right, ref mappingDescription);
                    }
                    else if ((UInt16) curButtonDescription.Button >= (UInt16) GamepadButton.BTN_LEFT_TRIGGER_LOW &&
                             (UInt16) curButtonDescription.Button <= (UInt16) GamepadButton.BTN_RIGHT_TRIGGER_HIGH) {
                        // The whole triggers are handled inside the trigger value range, so they
                        // rely on lying between the left trigger low and right trigger high
                        // values. A non-empty analog key list wins over the trigger's button
                        // mapping, and the disable-copying rule is then not checked. The hardware
                        // remap always comes from the trigger's button element, and triggers read
                        // no rumble.
                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER) {
                            trigger nodeTrigger = GetTrigger(currNode, triggerName.left, false);
                            if (nodeTrigger != null) {
                                if (nodeTrigger.analog.mapping.key.Count > 0) {
                                    ReadTriggerAnalogKeyBytes(ref keyBytes, nodeTrigger.analog.mapping.key);
                                    mappingDescription = nodeTrigger.analog.mapping.description;
                                }
                                else {
                                    if (nodeTrigger.button.mapping.disable_copying && nodeTrigger.button.mapping.key.Count == 0)
                                        keyBytes[0] = 85;
                                    else ReadButtonKeyBytes(ref keyBytes, nodeTrigger.button.mapping.key);
                                    mappingDescription = nodeTrigger.button.mapping.description;
                                }

                                remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, nodeTrigger.button, mainBinding);
                            }
                        }

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER) {
                            trigger nodeTrigger = GetTrigger(currNode, triggerName.right, false);
                            if (nodeTrigger != null) {
                                if (nodeTrigger.analog.mapping.key.Count > 0) {
                                    ReadTriggerAnalogKeyBytes(ref keyBytes, nodeTrigger.analog.mapping.key);
                                    mappingDescription = nodeTrigger.analog.mapping.description;
                                }
                                else {
                                    if (nodeTrigger.button.mapping.disable_copying && nodeTrigger.button.mapping.key.Count == 0)
                                        keyBytes[0] = 85;
                                    else ReadButtonKeyBytes(ref keyBytes, nodeTrigger.button.mapping.key);
                                    mappingDescription = nodeTrigger.button.mapping.description;
                                }

                                remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, nodeTrigger.button, mainBinding);
                            }
                        }

                        // Trigger zone buttons take their keys and description from the trigger's
                        // zone mapping.
                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.low, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.med, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.high, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.low, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.med, ref mappingDescription);

                        if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                            ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.high, ref mappingDescription);
                    }
                    else if (currNode.button.Exists(x => x.id == ((UInt16) curButtonDescription.Button).ToString())) {
                        // Other buttons match a button element whose id is the decimal enum value,
                        // so a value of 12 would match id "12". Buttons with no such element keep
                        // their zero key bytes and self remap.
                        button nodeButton = currNode.button.Find(x => x.id == ((UInt16) curButtonDescription.Button).ToString());
                        if (nodeButton.mapping.disable_copying && nodeButton.mapping.key.Count == 0) keyBytes[0] = 85;
                        else ReadButtonKeyBytes(ref keyBytes, nodeButton.mapping.key);
                        remappedToButtonDescription = ReadButtonHardwareRemap(curButtonDescription, nodeButton, mainBinding);
                        mappingDescription = nodeButton.mapping.description;
                        ReadButtonRumble(nodeButton, ref isRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed,
                            ref rumbleRightTriggerSpeed);
                    }

                    // Since && binds first, the binding counts as set when byte 0 is a real key
                    // (neither 0 nor 85) or when the button is hardware-remapped.
                    if (keyBytes[0] != 0 && keyBytes[0] != 85 || IsHardwareRemap(curButtonDescription, remappedToButtonDescription))
                        isSomethingSet = true;

                    // Reduces the four bytes to a single key, treating 240 to 247 as a separate
                    // range. Byte 0 is the start, and each later non-zero byte outside that range
                    // replaces a start inside the range; otherwise the result becomes 0 and the
                    // scan stops. Examples: [241,0,0,0] gives 241; [241,30,0,0] gives 30;
                    // [30,31,0,0] and [241,30,31,0] give 0; [241,242,0,0] stays 241 because bytes
                    // inside the range are skipped.
                    byte lastModificatorKeyBytes = keyBytes[0];
                    for (int i = 1; i < 4; i ++) {
                        if (keyBytes[i] != 0) {
                            if (keyBytes[i] < 240 || keyBytes[i] > 247) {
                                if (lastModificatorKeyBytes >= 240 && lastModificatorKeyBytes <= 247) lastModificatorKeyBytes = keyBytes[i];
                                else {
                                    lastModificatorKeyBytes = 0;
                                    break;
                                }
                            }
                        }
                    }

                    // Stays null when the reduced key is in 240 to 247, so such a binding carries
                    // only that key and no macro.
                    MacroSequence macroSequence = null;

                    // Outside that range a hold-until-release macro is created. Keys are added to
                    // it only when the scan ended at 0, and then only bytes outside 240 to 247,
                    // each as a key-down. So [241,30,31,0] yields a macro of 30 and 31, and
                    // [241,30,0,0] yields an empty macro with key 30.
                    if (lastModificatorKeyBytes < 240 || lastModificatorKeyBytes > 247) {
                        macroSequence = new MacroSequence(button, MacroSequenceType.HoldUntilRelease, ActivatorType.Single) {
                                                              KeyDelaySilentChange = 10
                                                          };

                        for (int i = 0; i < 4; i ++) {
                            if (keyBytes[i] != 0 && lastModificatorKeyBytes == 0) {
                                if (keyBytes[i] < 240 || keyBytes[i] > 247) {
                                    macroSequence.Add(new MacroKeyBinding(keyBytes[i], MacroKeyType.Down));
                                    if (i > 0) macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                }
                            }
                        }
                    }

                    // Each read replaces the button's binding outright, so nothing from an earlier
                    // read of this collection survives. The Single activator gets the macro and
                    // the scan code found at the reduced index.
                    bindings[button] = new XBBinding(bindings, curButtonDescription, remappedToButtonDescription);
                    bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, macroSequence,
                        KeyScanCodeV2.GetKeyScanCodeByIndex(lastModificatorKeyBytes), mappingDescription);

                    // Rumble values were already capped at 100, so each motor flag is simply
                    // whether its speed is above zero. Duration is stored times 10, so a file
                    // duration of 50 becomes 500 and the cap of 255 gives at most 2550.
                    if (isRumble) {
                        bindings[button].SingleActivator.SetIsRumbleLocal(rumbleLeftMotorSpeed > 0 && !(rumbleLeftMotorSpeed > 100),
                            rumbleRightMotorSpeed > 0 && !(rumbleRightMotorSpeed > 100), rumbleLeftTriggerSpeed > 0 && !(rumbleLeftTriggerSpeed > 100),
                            rumbleRightTriggerSpeed > 0 && !(rumbleRightTriggerSpeed > 100));

                        bindings[button].SingleActivator.RumbleDuration = (UInt16) (rumbleDuration * 10);
                        bindings[button].SingleActivator.RumbleLeftMotorSpeed = rumbleLeftMotorSpeed;
                        bindings[button].SingleActivator.RumbleRightMotorSpeed = rumbleRightMotorSpeed;
                        bindings[button].SingleActivator.RumbleLeftTriggerSpeed = rumbleLeftTriggerSpeed;
                        bindings[button].SingleActivator.RumbleRightTriggerSpeed = rumbleRightTriggerSpeed;
                    }
                }
            }

            #endregion

            #region STICK AXIS INVERT

            // GetStickAxis is called here with its create default, so missing x and y axes are
            // added to the loaded stick node and are never null. The stick group is unmapped only
            // when both axes' hardware id is unmap.
            stick nodeLeftStick = GetStick(currNode, stickName.left, false);
            if (nodeLeftStick != null) {
                stickAxis nodeAxisX = GetStickAxis(nodeLeftStick, axisName.x);
                stickAxis nodeAxisY = GetStickAxis(nodeLeftStick, axisName.y);
                if (nodeAxisX != null && nodeAxisY != null && nodeAxisX.mapping.hardware.id == "unmap" && nodeAxisY.mapping.hardware.id == "unmap") {
                    bindings.LeftStickDirectionalGroup.Unmap();
                    isSomethingSet = true;
                }

                // If DeadZone isn't 0 - Convert to StickDeflection as it represents the new way in reWASD.exe
                var stickDeflectionPropChange =
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(nodeLeftStick));
                // A first point with travel but no output value is read as a deadzone. For
                // example, travel 3000 with value 0 sets XLow to 3000 and a hardware deadzone. The
                // later thresholds step in ReadBindingsFromFile leaves this XLow as it is.
                if (stickDeflectionPropChange.HorizontalPoint[0].TravelDistance != 0 && stickDeflectionPropChange.HorizontalPoint[0].NewValue == 0) {
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(stickDeflectionPropChange.HorizontalPoint[0].TravelDistance);
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    isSomethingSet = true;
                }

                // The curve is built a second time so the by-reference customisation check runs on
                // its own result, not the one already wrapped for Sensitivity. A custom curve only
                // flags a change; Sensitivity is assigned either way.
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickCurve = GetStickDeflection(nodeLeftStick);
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickCurve)) {
                    isSomethingSet = true;
                }
                
                bindings.LeftStickDirectionalGroup.Sensitivity = stickDeflectionPropChange;
            }
            else {
                // Without a stick node the group gets the XBUtils default curve, and nothing is
                // flagged as changed.
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickClearCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickClearCurve);
                var stickDeflectionPropChange = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(stickClearCurve);
                bindings.LeftStickDirectionalGroup.Sensitivity = stickDeflectionPropChange;
            }

            // Right stick: same unmap, deadzone and curve rules as the left stick.
            stick nodeRightStick = GetStick(currNode, stickName.right, false);
            if (nodeRightStick != null) {
                stickAxis nodeAxisX = GetStickAxis(nodeRightStick, axisName.x);
                stickAxis nodeAxisY = GetStickAxis(nodeRightStick, axisName.y);
                if (nodeAxisX != null && nodeAxisY != null && nodeAxisX.mapping.hardware.id == "unmap" && nodeAxisY.mapping.hardware.id == "unmap") {
                    bindings.RightStickDirectionalGroup.Unmap();
                    isSomethingSet = true;
                }

                // If DeadZone isn't 0 - Convert to StickDeflection as it represents the new way in reWASD.exe
                var stickDeflectionPropChange =
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(nodeRightStick));
                // As on the left stick, a first horizontal point with travel and no output value
                // becomes XLow and a hardware deadzone.
                if (stickDeflectionPropChange.HorizontalPoint[0].TravelDistance != 0 && stickDeflectionPropChange.HorizontalPoint[0].NewValue == 0) {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(stickDeflectionPropChange.HorizontalPoint[0].TravelDistance);
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    isSomethingSet = true;
                }
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickCurve = GetStickDeflection(nodeRightStick);
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickCurve)) {
                    isSomethingSet = true;
                }
                bindings.RightStickDirectionalGroup.Sensitivity = stickDeflectionPropChange;
            }
            else {
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickClearCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickClearCurve);
                var stickDeflectionPropChange = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(stickClearCurve);
                bindings.RightStickDirectionalGroup.Sensitivity = stickDeflectionPropChange;
            }

            #endregion

            // True if any button, unmap, deadzone or custom curve in this node was set.
            return isSomethingSet;
        }

        #endregion

        #region GENERAL

        /// <summary>
        /// Reads one profile into bindings and shiftModificators, running every step in the fixed
        /// order below. Only GetNodeValue catches errors. Here, a load failure or a non-numeric
        /// value in a field read with Convert.ToUInt16 throws out of the call, and bindings may
        /// then be only partly filled. It returns false when the shift dictionary cannot hold
        /// exactly four entries or when the file matches the defaults.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators) {
            bool isSomethingSet = false;

            // Tops the dictionary up to four entries, numbering the new ones from the current
            // count. With one entry present, modificators 1, 2 and 3 are added.
            if (shiftModificators.Count < 4) {
                int existingCount = shiftModificators.Count;
                for (int i = 0; i < (4 - existingCount); i ++) {
                    var number = (ShiftModificatorNum) (existingCount + i);
                    shiftModificators.Add(number, new ShiftModificator(shiftModificators, number));
                }
            }

            // More than four entries returns false before the file is even loaded, so bindings are
            // left untouched.
            if (shiftModificators.Count != 4) {
                return false;
            }

            // Slot layout follows THRESHOLD_DESCRIPTIONS; the stick and trigger nodes fill the
            // array step by step below.
            ushort[] thresholds = GeneratorUtils.CreateInitializedArray<ushort>(18);
            rewasd currCommon = rewasd.LoadFromFile(fileName);

            // The default sensitivity is set first so that an absent or rejected file value leaves
            // 13573 in place.
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            stick nodeLeftStick = GetStick(currCommon.common, stickName.left, false);
            stick nodeRightStick = GetStick(currCommon.common, stickName.right, false);

            #region STICK SENSITVITY

            if (nodeLeftStick != null) {
                // Accepted values run from 1 to 32768, and anything outside that range is silently
                // ignored. Only a value other than 13573 flags a change. Convert.ToUInt16 throws
                // for non-numeric text or values above 65535.
                if (!String.IsNullOrEmpty(nodeLeftStick.x_sensitivity)) {
                    UInt16 sensitivity = Convert.ToUInt16(nodeLeftStick.x_sensitivity);
                    if (sensitivity > 0 && sensitivity <= 32768) {
                        bindings.LeftStickDirectionalGroup.XSensitivity = sensitivity;
                        if (sensitivity != 13573) isSomethingSet = true;
                    }
                }

                if (!String.IsNullOrEmpty(nodeLeftStick.y_sensitivity)) {
                    UInt16 sensitivity = Convert.ToUInt16(nodeLeftStick.y_sensitivity);
                    if (sensitivity > 0 && sensitivity <= 32768) {
                        bindings.LeftStickDirectionalGroup.YSensitivity = sensitivity;
                        if (sensitivity != 13573) isSomethingSet = true;
                    }
                }
            }

            if (nodeRightStick != null) {
                if (!String.IsNullOrEmpty(nodeRightStick.x_sensitivity)) {
                    UInt16 sensitivity = Convert.ToUInt16(nodeRightStick.x_sensitivity);
                    if (sensitivity > 0 && sensitivity <= 32768) {
                        bindings.RightStickDirectionalGroup.XSensitivity = sensitivity;
                        if (sensitivity != 13573) isSomethingSet = true;
                    }
                }

                if (!String.IsNullOrEmpty(nodeRightStick.y_sensitivity)) {
                    UInt16 sensitivity = Convert.ToUInt16(nodeRightStick.y_sensitivity);
                    if (sensitivity > 0 && sensitivity <= 32768) {
                        bindings.RightStickDirectionalGroup.YSensitivity = sensitivity;
                        if (sensitivity != 13573) isSomethingSet = true;
                    }
                }
            }

            #endregion

            #region TRIGGER SENSITVITY

            trigger nodeLeftTrigger = GetTrigger(currCommon.common, triggerName.left, false);
            trigger nodeRightTrigger = GetTrigger(currCommon.common, triggerName.right, false);

            if (nodeLeftTrigger != null) {
                // A hardware-applied trigger sets the collection's hardware deadzone flag and
                // always counts as a change.
                if (nodeLeftTrigger.hardware_apply) {
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    isSomethingSet = true;
                }

                // A max from 1 to 1022 is scaled by 32, so 1000 gives 32000 and 1022 gives 32704.
                // Other values leave RightDeadZone as it was, and neither case flags a change.
                if (!String.IsNullOrEmpty(nodeLeftTrigger.max)) {
                    var maxVal = Convert.ToUInt16(nodeLeftTrigger.max);
                    if (maxVal > 0 && maxVal < 1023) {
                        bindings.LeftTrigger.RightDeadZone = (ushort) (maxVal * 32);
                    }
                }
            }

            if (nodeRightTrigger != null) {
                if (nodeRightTrigger.hardware_apply) {
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    isSomethingSet = true;
                }

                if (!String.IsNullOrEmpty(nodeRightTrigger.max)) {
                    var maxVal = Convert.ToUInt16(nodeRightTrigger.max);
                    if (maxVal > 0 && maxVal < 1023) {
                        bindings.RightTrigger.RightDeadZone = (ushort) (maxVal * 32);
                    }
                }
            }

            #endregion

            #region COMMON SETTINGS

            // These mouse defaults are set first and a file value overrides them only within
            // range. No mouse setting ever marks the profile as changed.
            bindings.MouseSensitivity = 4;
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;

            if (!String.IsNullOrEmpty(currCommon.config.mouse_sensitivity?.value)) {
                UInt16 sensitivity = Convert.ToUInt16(currCommon.config.mouse_sensitivity.value);
                // Sensitivity is accepted from 1 to 100. Mouse and wheel deflection are accepted
                // from 1 to 16, and acceleration from 0 to 16, so zero acceleration is kept.
                if (sensitivity > 0 && sensitivity <= 100) {
                    bindings.MouseSensitivity = sensitivity;
                }
            }

            if (!String.IsNullOrEmpty(currCommon.config.mouse_deflection?.value)) {
                UInt16 deflection = Convert.ToUInt16(currCommon.config.mouse_deflection.value);
                if (deflection > 0 && deflection <= 16) {
                    bindings.MouseDeflection = deflection;
                }
            }

            if (!String.IsNullOrEmpty(currCommon.config.wheel_deflection?.value)) {
                UInt16 deflection = Convert.ToUInt16(currCommon.config.wheel_deflection.value);
                if (deflection > 0 && deflection <= 16) {
                    bindings.WheelDeflection = deflection;
                }
            }

            if (!String.IsNullOrEmpty(currCommon.config.mouse_acceleration?.value)) {
                UInt16 acceleration = Convert.ToUInt16(currCommon.config.mouse_acceleration.value);
                if (acceleration <= 16) {
                    bindings.MouseAcceleration = acceleration;
                }
            }

            // The list is created if needed and always cleared, so names from an earlier profile
            // never carry over, even when this file has none.
            if (bindings.ProcessNames == null) {
                bindings.ProcessNames = new List<string>();
            }
            
            bindings.ProcessNames.Clear();
            if (currCommon.config.process_name != null && !string.IsNullOrEmpty(currCommon.config.process_name.Value))
            {
                string processNames = currCommon.config.process_name.Value;
                int separatorPos;
                int tokenPos = 0;
                // This splits on ';' and trims each part. The loop continues while a separator
                // is found. A string that starts with ';' adds one empty entry and goes on.
                // "a;b" gives {"a","b"}, and "a;" gives {"a"}.
                do {
                    // Find semicolon separator.
                    separatorPos = processNames.IndexOf(';', tokenPos);

                    // If found, get token.
                    if (separatorPos >= 0)
                    {
                        bindings.ProcessNames.Add(processNames.Substring(tokenPos, separatorPos - tokenPos).Trim());
                        tokenPos = separatorPos + 1;
                    }
                    //Else this is the last token, so read it.
                    else if (tokenPos < processNames.Length)
                    {
                        bindings.ProcessNames.Add(processNames.Substring(tokenPos, processNames.Length - tokenPos).Trim());
                    }
                } while (separatorPos >= 0);
            }
            
            // An empty or missing comment leaves whatever Comment the collection already had.
            if (!String.IsNullOrEmpty(currCommon.config.comment?.Value)) {
                bindings.Comment = currCommon.config.comment.Value;
            }
            
            // The app name comes from app_name if present. Otherwise it comes from a Comment that
            // starts with the fixed prefix, minus that prefix, so "Custom configuration to play
            // Racer" gives "Racer". Failing both it is "Game". The Comment used here may be one
            // left from before this read.
            if (currCommon.config.app_name != null && !String.IsNullOrEmpty(currCommon.config.app_name.Value)) {
                bindings.AppName = currCommon.config.app_name.Value;
            }
            else if (!String.IsNullOrEmpty(bindings.Comment) && bindings.Comment.StartsWith("Custom configuration to play ")) {
                var newProfileName = bindings.Comment;
                bindings.AppName = newProfileName.Remove(0, "Custom configuration to play ".Length);
            }
            else {
                bindings.AppName = "Game";
            }
            
            // An empty or missing author leaves the existing Author.
            if (!String.IsNullOrEmpty(currCommon.config.author?.Value)) {
                bindings.Author = currCommon.config.author.Value;
            }
            
            #endregion

            #region ZONES/THRESHOLDS

            // These raw reads exist only for the radial test just below; the loop after it writes
            // the threshold values that are finally used.
            GetStickZones(currCommon.common, ref thresholds);
            GetTriggerZones(currCommon.common, ref thresholds);

            // Unequal axes mean elliptic zoning, and that always counts as a change; equal axes
            // give radial zoning with no change flagged.
            if (IsLeftStickZonesRadial(ref thresholds)) {
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = false;
                bindings.LeftStickDirectionalGroup.IsRadialZoning = true;
            }
            else {
                bindings.LeftStickDirectionalGroup.IsRadialZoning = false;
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = true;
                isSomethingSet = true;
            }

            if (IsRightStickZonesRadial(ref thresholds)) {
                bindings.RightStickDirectionalGroup.IsEllipticZoning = false;
                bindings.RightStickDirectionalGroup.IsRadialZoning = true;
            }
            else {
                bindings.RightStickDirectionalGroup.IsRadialZoning = false;
                bindings.RightStickDirectionalGroup.IsEllipticZoning = true;
                isSomethingSet = true;
            }

            // For each of the four zone groups, this builds tvalues (first axis) and rvalues
            // (second axis) with one entry per low, med and high zone, filling defaults where the
            // file gives none. Each list is then written into the group's slots.
            for (int descNum = 0; descNum < THRESHOLD_DESCRIPTIONS.Length; descNum ++) {
                int tcnt = 0;
                int rcnt = 0;
                List<UInt16> tvalues = new List<UInt16>(3);
                List<UInt16> rvalues = new List<UInt16>(3);

                switch (THRESHOLD_DESCRIPTIONS[descNum].Description) {
                    #region STICK THRESHOLDS/ZONES

                    case "LeftStickZones":
                        // This is the same node found earlier; the lookup is repeated inside the
                        // case.
                        nodeLeftStick = GetStick(currCommon.common, stickName.left, false);
                        if (nodeLeftStick != null) {
                            zone zoneLow = GetStickZone(nodeLeftStick, zoneName.low, false);
                            // A value from 1 to MaxValue is kept. Its y_value is kept when it is
                            // also in range, and otherwise the second axis reuses the first axis
                            // value. A missing, zero or too-large value puts the default on both
                            // axes, even if y_value is valid. So a low value of 40000 with a
                            // y_value of 9000 stores 7849 twice.
                            if (!String.IsNullOrEmpty(zoneLow?.value)) {
                                var thVal = Convert.ToUInt16(zoneLow.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneLow?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneLow.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 7849);
                                    rvalues.Add((ushort) 7849);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 7849);
                                rvalues.Add((ushort) 7849);
                            }

                            zone zoneMed = GetStickZone(nodeLeftStick, zoneName.med, false);
                            if (!String.IsNullOrEmpty(zoneMed?.value)) {
                                var thVal = Convert.ToUInt16(zoneMed.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneMed?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneMed.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 16155);
                                    rvalues.Add((ushort) 16155);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 16155);
                                rvalues.Add((ushort) 16155);
                            }

                            zone zoneHigh = GetStickZone(nodeLeftStick, zoneName.high, false);
                            if (!String.IsNullOrEmpty(zoneHigh?.value)) {
                                var thVal = Convert.ToUInt16(zoneHigh.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneHigh?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneHigh.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 24461);
                                    rvalues.Add((ushort) 24461);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 24461);
                                rvalues.Add((ushort) 24461);
                            }
                        }
                        else {
                            // With no left stick node only tvalues is filled here; the
                            // empty-rvalues block below supplies the second-axis defaults.
                            tvalues.Add((ushort) 7849);
                            tvalues.Add((ushort) 16155);
                            tvalues.Add((ushort) 24461);
                        }

                        // This only fills rvalues when the stick node was missing, since each zone
                        // above always adds one entry to it.
                        if (rvalues.Count == 0) {
                            rvalues.Add((ushort) 7849);
                            rvalues.Add((ushort) 16155);
                            rvalues.Add((ushort) 24461);
                        }
                        
                        break;

                    case "RightStickZones":
                        // Right stick: the same acceptance and default rules with 8689, 16715 and
                        // 24741. A missing node fills both lists directly.
                        nodeRightStick = GetStick(currCommon.common, stickName.right, false);
                        if (nodeRightStick != null) {
                            zone zoneLow = GetStickZone(nodeRightStick, zoneName.low, false);
                            if (!String.IsNullOrEmpty(zoneLow?.value)) {
                                var thVal = Convert.ToUInt16(zoneLow.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneLow?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneLow.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 8689);
                                    rvalues.Add((ushort) 8689);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 8689);
                                rvalues.Add((ushort) 8689);
                            }

                            zone zoneMed = GetStickZone(nodeRightStick, zoneName.med, false);
                            if (!String.IsNullOrEmpty(zoneMed?.value)) {
                                var thVal = Convert.ToUInt16(zoneMed.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneMed?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneMed.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 16715);
                                    rvalues.Add((ushort) 16715);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 16715);
                                rvalues.Add((ushort) 16715);
                            }

                            zone zoneHigh = GetStickZone(nodeRightStick, zoneName.high, false);
                            if (!String.IsNullOrEmpty(zoneHigh?.value)) {
                                var thVal = Convert.ToUInt16(zoneHigh.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                    if (!String.IsNullOrEmpty(zoneHigh?.y_value)) {
                                        var rVal = Convert.ToUInt16(zoneHigh.y_value);
                                        if (rVal > 0 && rVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                            rvalues.Add(rVal);
                                        }
                                        else rvalues.Add(thVal);
                                    }
                                    else rvalues.Add(thVal);
                                }
                                else {
                                    tvalues.Add((ushort) 24741);
                                    rvalues.Add((ushort) 24741);
                                }
                            }
                            else {
                                tvalues.Add((ushort) 24741);
                                rvalues.Add((ushort) 24741);
                            }
                        }
                        else {
                            tvalues.Add((ushort) 8689);
                            rvalues.Add((ushort) 8689);
                            tvalues.Add((ushort) 16715);
                            rvalues.Add((ushort) 16715);
                            tvalues.Add((ushort) 24741);
                            rvalues.Add((ushort) 24741);
                        }

                        if (rvalues.Count == 0) {
                            rvalues.Add((ushort) 8689);
                            rvalues.Add((ushort) 16715);
                            rvalues.Add((ushort) 24741);
                        }
                        
                        break;

                    #endregion

                    #region TRIGGER THRESHOLDS/ZONES

                    // Triggers have no second axis, so rvalues stays empty and the second-axis
                    // write below skips them. The defaults 30, 361 and 692 replace any missing,
                    // zero or out-of-range value, with 1023 as the limit.
                    case "LeftTriggerZones":
                        nodeLeftTrigger = GetTrigger(currCommon.common, triggerName.left, false);
                        if (nodeLeftTrigger != null) {
                            zone zoneLow = GetTriggerZone(nodeLeftTrigger, zoneName.low, false);
                            if (!String.IsNullOrEmpty(zoneLow?.value)) {
                                var thVal = Convert.ToUInt16(zoneLow.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 30);
                            }
                            else tvalues.Add((ushort) 30);

                            zone zoneMed = GetTriggerZone(nodeLeftTrigger, zoneName.med, false);
                            if (!String.IsNullOrEmpty(zoneMed?.value)) {
                                var thVal = Convert.ToUInt16(zoneMed.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 361);
                            }
                            else tvalues.Add((ushort) 361);

                            zone zoneHigh = GetTriggerZone(nodeLeftTrigger, zoneName.high, false);
                            if (!String.IsNullOrEmpty(zoneHigh?.value)) {
                                var thVal = Convert.ToUInt16(zoneHigh.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 692);
                            }
                            else tvalues.Add((ushort) 692);
                        }
                        else {
                            tvalues.Add((ushort) 30);
                            tvalues.Add((ushort) 361);
                            tvalues.Add((ushort) 692);
                        }
                        
                        if (tvalues.Count == 0) {
                            tvalues.Add((ushort) 30);
                            tvalues.Add((ushort) 361);
                            tvalues.Add((ushort) 692);
                        }
                        break;

                    case "RightTriggerZones":
                        // Right trigger: same rules and defaults as the left trigger.
                        nodeRightTrigger = GetTrigger(currCommon.common, triggerName.right, false);
                        if (nodeRightTrigger != null) {
                            zone zoneLow = GetTriggerZone(nodeRightTrigger, zoneName.low, false);
                            if (!String.IsNullOrEmpty(zoneLow?.value)) {
                                var thVal = Convert.ToUInt16(zoneLow.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 30);
                            }
                            else tvalues.Add((ushort) 30);

                            zone zoneMed = GetTriggerZone(nodeRightTrigger, zoneName.med, false);
                            if (!String.IsNullOrEmpty(zoneMed?.value)) {
                                var thVal = Convert.ToUInt16(zoneMed.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 361);
                            }
                            else tvalues.Add((ushort) 361);

                            zone zoneHigh = GetTriggerZone(nodeRightTrigger, zoneName.high, false);
                            if (!String.IsNullOrEmpty(zoneHigh?.value)) {
                                var thVal = Convert.ToUInt16(zoneHigh.value);
                                if (thVal > 0 && thVal <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue) {
                                    tvalues.Add(thVal);
                                }
                                else tvalues.Add((ushort) 692);
                            }
                            else tvalues.Add((ushort) 692);
                        }
                        else {
                            tvalues.Add((ushort) 30);
                            tvalues.Add((ushort) 361);
                            tvalues.Add((ushort) 692);
                        }
                        
                        if (tvalues.Count == 0) {
                            tvalues.Add((ushort) 30);
                            tvalues.Add((ushort) 361);
                            tvalues.Add((ushort) 692);
                        }
                        
                        break;

                    #endregion
                }

                // A group with more than three zone limits aborts the whole read with an exception
                // naming that group.
                if (tvalues.Count > 3) throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[descNum].Description);
                // Only the first-axis values are sorted, so file order does not matter there. Low
                // 20000, med 10000 and high 25000 are stored as 10000, 20000 and 25000. The
                // second-axis values keep file order.
                tvalues.Sort();

                foreach (UInt16 val in tvalues) {
                    thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt] = val;
                    ++ tcnt;
                }

                // Second-axis values go twelve slots further on, which is 12-14 for the left stick
                // and 15-17 for the right.
                foreach (UInt16 val in rvalues) {
                    thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + rcnt + 12] = val;
                    ++ rcnt;
                }

                // When fewer than three values were written, each remaining slot copies the one
                // before it, but only if that value is within the group's MaxValue; this is done
                // for both axes.
                for (; tcnt < 3; ++ tcnt) {
                    if (thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt - 1] <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt] = thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt - 1];
                    if (thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt - 1 + 12] <= THRESHOLD_DESCRIPTIONS[descNum].MaxValue)
                        thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt + 12] = thresholds[THRESHOLD_DESCRIPTIONS[descNum].Offset + tcnt - 1 + 12];
                }
            }

            // Compares the final, range-checked slots with the defaults before the trigger range
            // conversion further down changes them.
            if (IsLeftStickZonesChanged(thresholds) || IsRightStickZonesChanged(thresholds) || IsLeftTriggerZonesChanged(thresholds) || IsRightTriggerZonesChanged(thresholds))
                isSomethingSet = true;

            #endregion

            #region BASE BINDINGS

            // The main layer is read from the common node with hardware remaps enabled.
            if (ReadBaseGamepadBindingCollection(currCommon.common, bindings, shiftModificators, true)) isSomethingSet = true;

            // Axis inversion is applied after the main collection is built, by swapping the remap
            // targets of opposite directions. A y axis with the stick_left_invert_y id maps up to
            // down and down to up. The stick node may by now include x and y axes added during the
            // unmap check.
            if (nodeLeftStick != null) {
                stickAxis nodeAxisY = GetStickAxis(nodeLeftStick, axisName.y, false);
                if (nodeAxisY != null && nodeAxisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_y)) {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    isSomethingSet = true;
                }

                stickAxis nodeAxisX = GetStickAxis(nodeLeftStick, axisName.x, false);
                if (nodeAxisX != null && nodeAxisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_x)) {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    isSomethingSet = true;
                }
            }

            if (nodeRightStick != null) {
                stickAxis nodeAxisY = GetStickAxis(nodeRightStick, axisName.y, false);
                if (nodeAxisY != null && nodeAxisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_y)) {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    isSomethingSet = true;
                }

                stickAxis nodeAxisX = GetStickAxis(nodeRightStick, axisName.x, false);
                if (nodeAxisX != null && nodeAxisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_x)) {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    isSomethingSet = true;
                }
            }

            #endregion

            #region SHIFT BINDINGS

            // Only the first four shift nodes are used, matching the four modificators; the
            // counter still advances for every node, so later ones are skipped.
            if (currCommon.shifts.Count > 0) {
                int shiftModNum = 0;
                foreach (shift currShift in currCommon.shifts) {
                    if (shiftModNum < 4) {
                        if (!String.IsNullOrEmpty(currShift.button_id)) {
                            // An id with no matching description falls back to NotSelected.
                            GamepadButtonDescription modificatorDescription =
                                Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (UInt16) item.Button == Convert.ToUInt16(currShift.button_id)) ?? GamepadButtonDescription.NotSelected;
                            // A button that cannot act as a shift modifier is stored as
                            // NotSelected instead.
                            if (!modificatorDescription.Button.IsShiftModifierable()) modificatorDescription = GamepadButtonDescription.NotSelected;
                            shiftModificators[(ShiftModificatorNum) shiftModNum].GamepadButton = modificatorDescription.Button;

                            // Every main binding on the modifier button loses its mapped key, so
                            // pressing it only switches layers. When the button is NotSelected,
                            // only bindings equal to NotSelected would match.
                            foreach (XBBinding mapping in bindings.ButtonMappings) {
                                if (Equals(mapping.GamepadButton, modificatorDescription)) {
                                    mapping.SingleActivator.MappedKey = KeyScanCodeV2.NoMap;
                                }
                            }
                        }

                        // A shift node is read only when the collection has a shift layer at that
                        // index, and with mainBinding true so numeric hardware remaps are kept.
                        if (shiftModNum < bindings.ShiftXBBindingCollections.Count)
                            if (ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[shiftModNum], shiftModificators, true)) isSomethingSet = true;
                    }

                    ++ shiftModNum;
                }
            }

            // Each shift layer is adjusted to the main layer's stick swap and inversion. This
            // happens only where that layer still uses the default hardware remap for a stick's
            // directions, per XBUtils, and its stick click still targets that stick's own click.
            foreach (ShiftXBBindingCollection shiftBaseBindings in bindings.ShiftXBBindingCollections) {
                bool hasLeftStickDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(shiftBaseBindings.LeftStickDirectionalGroup, Stick.Left);
                bool hasRightStickDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(shiftBaseBindings.RightStickDirectionalGroup, Stick.Right);
                bool hasLeftStickHwRemap = Equals(shiftBaseBindings[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick);
                bool hasRightStickHwRemap = Equals(shiftBaseBindings[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick);
                bool isLeftStickDefaultHwRemapForButton = hasLeftStickDefaultHwRemap && hasLeftStickHwRemap;
                bool isRightStickDefaultHwRemapForButton = hasRightStickDefaultHwRemap && hasRightStickHwRemap;

                // A default left stick in the shift layer copies the main layer's left stick
                // values when the main stick is swapped or inverted.
                if (isLeftStickDefaultHwRemapForButton) {
                    if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted) {
                        shiftBaseBindings.CopyInheritedValuesFromMainLeftStick();
                    }
                }

                if (isRightStickDefaultHwRemapForButton) {
                    if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted) {
                        shiftBaseBindings.CopyInheritedValuesFromMainRightStick();
                    }
                }

                // The shift layer's left stick targets are saved first. The left side is
                // overwritten before the right side is set, and the right side must receive the
                // left stick's original targets when both are exchanged.
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped) {
                    LeftStickDirectionalGroup shiftLeft = shiftBaseBindings.LeftStickDirectionalGroup;
                    RightStickDirectionalGroup shiftRight = shiftBaseBindings.RightStickDirectionalGroup;
                    GamepadButtonDescription shiftLeftLeftBinding = shiftLeft.LeftDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftLeftUpBinding = shiftLeft.UpDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftLeftRightBinding = shiftLeft.RightDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftLeftDownBinding = shiftLeft.DownDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftLeftClickBinding = shiftBaseBindings[GamepadButton.BUTTON_9].RemapedTo;

                    // When both sticks are still default the left side takes the right side's
                    // current targets. Otherwise it is pointed at the right stick's fixed
                    // directions and click.
                    if (bindings.IsLeftStickSwapped && isLeftStickDefaultHwRemapForButton) {
                        if (isRightStickDefaultHwRemapForButton) {
                            shiftLeft.LeftDirectionValue.RemapedTo = shiftRight.LeftDirectionValue.RemapedTo;
                            shiftLeft.UpDirectionValue.RemapedTo = shiftRight.UpDirectionValue.RemapedTo;
                            shiftLeft.RightDirectionValue.RemapedTo = shiftRight.RightDirectionValue.RemapedTo;
                            shiftLeft.DownDirectionValue.RemapedTo = shiftRight.DownDirectionValue.RemapedTo;
                            shiftBaseBindings[GamepadButton.BUTTON_9].RemapedTo = shiftBaseBindings[GamepadButton.BUTTON_10].RemapedTo;
                        }
                        else {
                            shiftLeft.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            shiftLeft.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            shiftLeft.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            shiftLeft.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                            shiftBaseBindings[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }

                    // Uses the saved left targets, so an exchange still works after the left side
                    // was overwritten above.
                    if (bindings.IsRightStickSwapped && isRightStickDefaultHwRemapForButton) {
                        if (isLeftStickDefaultHwRemapForButton) {
                            shiftRight.LeftDirectionValue.RemapedTo = shiftLeftLeftBinding;
                            shiftRight.UpDirectionValue.RemapedTo = shiftLeftUpBinding;
                            shiftRight.RightDirectionValue.RemapedTo = shiftLeftRightBinding;
                            shiftRight.DownDirectionValue.RemapedTo = shiftLeftDownBinding;
                            shiftBaseBindings[GamepadButton.BUTTON_10].RemapedTo = shiftLeftClickBinding;
                        }
                        else {
                            shiftRight.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            shiftRight.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            shiftRight.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            shiftRight.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            shiftBaseBindings[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }

                // Main-layer inversion is repeated on a shift layer's stick only where that stick
                // is still at its default remap.
                if (isLeftStickDefaultHwRemapForButton) {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted) {
                        if (bindings.IsLeftStickXInverted) {
                            shiftBaseBindings.LeftStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsLeftStickYInverted) {
                            shiftBaseBindings.LeftStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }

                if (isRightStickDefaultHwRemapForButton) {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted) {
                        if (bindings.IsRightStickXInverted) {
                            shiftBaseBindings.RightStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsRightStickYInverted) {
                            shiftBaseBindings.RightStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
            }

            #endregion

            #region THRESHOLDS/ZONES FINISH

            // The trigger range conversion runs on the whole array before any slot is copied into
            // bindings, so every value below is read after it.
            XBUtils.ConvertTriggerThresholdsToNewRange(ref thresholds);

            // Left
            // A hardware deadzone read from the stick curve keeps its travel in XLow.
            if (!bindings.LeftStickDirectionalGroup.IsHardwareDeadzone)
                bindings.LeftStickDirectionalGroup.XLow = thresholds[0];
            bindings.LeftStickDirectionalGroup.XMed = thresholds[1];
            bindings.LeftStickDirectionalGroup.XHigh = thresholds[2];
            // Second-axis stick slots 12 to 14 feed the Y zones; the right stick's come from 15 to
            // 17.
            bindings.LeftStickDirectionalGroup.YLow = thresholds[12];
            bindings.LeftStickDirectionalGroup.YMed = thresholds[13];
            bindings.LeftStickDirectionalGroup.YHigh = thresholds[14];

            // Right
            if (!bindings.RightStickDirectionalGroup.IsHardwareDeadzone)
                bindings.RightStickDirectionalGroup.XLow = thresholds[3];
            // Right stick med and high always come from the threshold slots, whatever the deadzone
            // state.
            bindings.RightStickDirectionalGroup.XMed = thresholds[4];
            bindings.RightStickDirectionalGroup.XHigh = thresholds[5];
            bindings.RightStickDirectionalGroup.YLow = thresholds[15];
            bindings.RightStickDirectionalGroup.YMed = thresholds[16];
            bindings.RightStickDirectionalGroup.YHigh = thresholds[17];

            // Left
            bindings.LeftTrigger.Low = thresholds[6];

            // Right
            bindings.RightTrigger.Low = thresholds[9];

            #endregion

            // True when any read step found a value different from the defaults.
            return isSomethingSet;
        }

        /// <summary>
        /// Loads the XML file and returns the inner text of the first element named nodeName. This
        /// works on any file and does not go through the rewasd model.
        /// </summary>
        public bool GetNodeValue(string fileName, string nodeName, out string value) {
            value = "";
            try {
                var doc = new System.Xml.XmlDocument();
                // A null XmlResolver keeps Load from fetching external DTDs or entities while
                // parsing.
                doc.XmlResolver = null;
                doc.Load(fileName);
                // GetElementsByTagName searches the whole document by qualified name, in document
                // order, so only the first match anywhere is returned.
                System.Xml.XmlNodeList nodes = doc.GetElementsByTagName(nodeName);
                if (nodes.Count > 0) {
                    value = nodes[0].InnerText;
                    return true;
                }
            }
            catch (Exception) {
                
            }

            // Reached both when no element matches and when loading throws, since the catch
            // swallows every exception; value is then the empty string.
            return false;
        }

        #endregion
    }
}
