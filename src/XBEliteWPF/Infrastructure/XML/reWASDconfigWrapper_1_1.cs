/*
 * Reads a version 1.1 XML configuration file into a gamepad binding collection and its shift
 * modificators. ReadBindingsFromFile loads the file into a generated model, resets mouse and stick
 * values to fixed defaults, copies the general settings, then builds an 18-slot threshold array
 * from the stick and trigger zones and assigns it. Per-button keys and remaps for the main layer
 * and each shift layer go through ReadBaseGamepadBindingCollection, which uses the Get lookup
 * helpers with creation turned off and the Read...KeyBytes helpers. Afterwards, main-stick swap
 * and inversion are carried into shift layers whose sticks still hold default remaps. GetNodeValue
 * separately reads one element's text straight from the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelsaZo;
using XBEliteWPF.Infrastructure;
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
using reWASDCommon.Enums;
using reWASDCommon;

namespace XBEliteWPF.Infrastructure.XML
{
    /// <summary>
    /// Holds no per-call state apart from the model built by the constructor and the fixed
    /// threshold layout. Each call to ReadBindingsFromFile loads its own model from disk and writes
    /// only into the collections passed to it, so calls for different files do not affect each
    /// other through this object.
    /// </summary>
    public class reWASDconfigWrapper_1_1
    {
        #region Private Fields

        /// <summary>
        /// Filled by the constructor with version 1.1 and default mouse values.
        /// ReadBindingsFromFile does not read this field; it works on the model it loads from the
        /// given file.
        /// </summary>
        private reWASDConfigXML_1_1.rewasd _reWASDconfig;

        /// <summary>
        /// Maps each zone group to its first slot in the 18-slot threshold array and its upper
        /// limit. Sticks have three slots each at 0 and 3, limited to 32768. Triggers have three
        /// slots each at 6 and 9, limited to 1023.
        /// </summary>
        private readonly THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = 
        {
            new THRESHOLD_DESCRIPTION(0, 32768, "LeftStickZones"),
            new THRESHOLD_DESCRIPTION(3, 32768, "RightStickZones"),
            new THRESHOLD_DESCRIPTION(6, 1023, "LeftTriggerZones"),
            new THRESHOLD_DESCRIPTION(9, 1023, "RightTriggerZones")
        };

        #endregion

        #region Public Constructors

        /// <summary>
        /// Sets up a version 1.1 model with the default mouse values, stored as strings the way the
        /// XML holds them.
        /// </summary>
        public reWASDconfigWrapper_1_1()
        {
            // Uses the same 18-slot layout as ReadBindingsFromFile: 0 to 2 left stick, 3 to 5
            // right stick, 6 to 8 left trigger, 9 to 11 right trigger, and 12 to 17 repeating 0 to
            // 5.
            UInt16[] STICK_THRESHOLDS = GeneratorUtils.CreateInitializedArray<UInt16>(18);

            _reWASDconfig = new reWASDConfigXML_1_1.rewasd();

            // The model stores the version as a decimal, so the literal carries the m suffix to
            // stay an exact 1.1 rather than a binary double.
            _reWASDconfig.version = 1.1m;

            // The model's value fields hold text, so each number is turned into a string. These
            // are the same four defaults, 4, 8, 8 and 13, that ReadBindingsFromFile writes before
            // reading the file.
            _reWASDconfig.config.mouse_sensitivity.value = ((ushort)4).ToString();
            _reWASDconfig.config.mouse_deflection.value = ((ushort)8).ToString();
            _reWASDconfig.config.mouse_acceleration.value = ((ushort)8).ToString();
            _reWASDconfig.config.wheel_deflection.value = ((ushort)13).ToString();

            // Left stick defaults for the low, medium and high zones. They are the same fallback
            // values ReadBindingsFromFile uses when the file's left stick zones are missing or out
            // of range.
            STICK_THRESHOLDS[0] = 7849;
            STICK_THRESHOLDS[1] = 16155;
            STICK_THRESHOLDS[2] = 24461;
            // Right stick defaults, which are the fallbacks used for the right stick group in
            // ReadBindingsFromFile.
            STICK_THRESHOLDS[3] = 8689;
            STICK_THRESHOLDS[4] = 16715;
            STICK_THRESHOLDS[5] = 24741;
            //Triggers
            STICK_THRESHOLDS[6] = 30;
            // Trigger defaults are far smaller than stick defaults because the trigger group is
            // limited to 1023 rather than 32768 in THRESHOLD_DESCRIPTIONS.
            STICK_THRESHOLDS[7] = 361;
            STICK_THRESHOLDS[8] = 692;
            STICK_THRESHOLDS[9] = 30;
            STICK_THRESHOLDS[10] = 361;
            STICK_THRESHOLDS[11] = 692;
            //Duplicates
            STICK_THRESHOLDS[12] = 7849;
            // These six slots repeat slots 0 to 5, matching the copy ReadBindingsFromFile makes
            // before the Y thresholds are assigned.
            STICK_THRESHOLDS[13] = 16155;
            STICK_THRESHOLDS[14] = 24461;
            STICK_THRESHOLDS[15] = 8689;
            STICK_THRESHOLDS[16] = 16715;
            STICK_THRESHOLDS[17] = 24741;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gives the text the file uses for an axis hardware id. Values not listed return an empty
        /// string.
        /// </summary>
        private string GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList stickAxisMappingId)
        {
            // For each listed member the returned text equals the member's own name. In this file
            // the method is called only with the four invert members, to compare against an axis
            // mapping's hardware id.
            switch (stickAxisMappingId)
            {
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_x:
                    {
                        return "stick_left_x";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_x:
                    {
                        return "stick_right_x";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_y:
                    {
                        return "stick_left_y";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_y:
                    {
                        return "stick_right_y";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_invert_x:
                    {
                        return "stick_left_invert_x";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_invert_x:
                    {
                        return "stick_right_invert_x";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_invert_y:
                    {
                        return "stick_left_invert_y";
                    }
                case reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_invert_y:
                    {
                        return "stick_right_invert_y";
                    }
                default:
                    {
                        // An empty result can match an axis whose hardware id is also empty, so
                        // callers should pass only listed members.
                        return "";
                    }
            }
        }

        /// <summary>
        /// Builds a curve with four points per axis. Only points 1 and 2 come from the file, from
        /// ids "1" and "2". Points at index 1 and 3 copy indices 0 and 2.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(reWASDConfigXML_1_1.stick currStick)
        {

            // Any index that the code below does not write keeps whatever the blank instance
            // starts with.
            JALRALIA_GAMEPAD_STICK_DEFLECTION Deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // A stick with no curve points at all gets a fixed default curve on both axes. The two
            // outer points are 8190 mapped to 8195, and 24575 mapped to 24575.
            if (currStick.curves.horizontal.Count == 0 && currStick.curves.vertical.Count == 0)
            {
                Deflection.HorizontalPoint[0].TravelDistance = 8190;
                Deflection.HorizontalPoint[0].NewValue = 8195;
                Deflection.HorizontalPoint[2].TravelDistance = 24575;
                Deflection.HorizontalPoint[2].NewValue = 24575;

                Deflection.HorizontalPoint[1] = Deflection.HorizontalPoint[0];
                Deflection.HorizontalPoint[3] = Deflection.HorizontalPoint[2];

                // The vertical axis receives the same four points as the horizontal axis, so both
                // axes share one default curve.
                Deflection.VerticalPoint[0] = Deflection.HorizontalPoint[0];
                Deflection.VerticalPoint[1] = Deflection.HorizontalPoint[1];
                Deflection.VerticalPoint[2] = Deflection.HorizontalPoint[2];
                Deflection.VerticalPoint[3] = Deflection.HorizontalPoint[3];

                return Deflection;
            }

            // An axis that has some points but lacks id "1" or "2" keeps the blank instance's
            // values at that index. Convert.ToUInt16 throws on values that are not numbers or are
            // above 65535.
            if (currStick.curves.horizontal.Exists(x => x.id == "1"))
            {
                // Exists and Find use the same test, so Find never returns null here. If the file
                // repeats id "1", only the first such point is used. Points with ids other than
                // "1" and "2" are never read.
                var orgPoint = currStick.curves.horizontal.Find(x => x.id == "1");

                Deflection.HorizontalPoint[0].TravelDistance = Convert.ToUInt16(orgPoint.travel);
                Deflection.HorizontalPoint[0].NewValue = Convert.ToUInt16(orgPoint.value);
            }

            if (currStick.curves.horizontal.Exists(x => x.id == "2"))
            {
                var orgPoint = currStick.curves.horizontal.Find(x => x.id == "2");

                // Point 2 lands at index 2, the second of the two outer points the curve keeps.
                Deflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(orgPoint.travel);
                Deflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(orgPoint.value);
            }

            if (currStick.curves.vertical.Exists(x => x.id == "1"))
            {
                var orgPoint = currStick.curves.vertical.Find(x => x.id == "1");

                // The vertical axis is read independently of the horizontal one, so a stick may
                // define a curve on one axis and leave the other with the blank instance's values.
                Deflection.VerticalPoint[0].TravelDistance = Convert.ToUInt16(orgPoint.travel);
                Deflection.VerticalPoint[0].NewValue = Convert.ToUInt16(orgPoint.value);
            }

            if (currStick.curves.vertical.Exists(x => x.id == "2"))
            {
                var orgPoint = currStick.curves.vertical.Find(x => x.id == "2");

                Deflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(orgPoint.travel);
                Deflection.VerticalPoint[2].NewValue = Convert.ToUInt16(orgPoint.value);
            }

            // Each stored point is repeated into the index after it. For example, horizontal id
            // "1" with travel 5000 and value 6000 fills index 0 and index 1 with 5000 and 6000; id
            // "2" likewise fills indices 2 and 3.
            Deflection.HorizontalPoint[1] = Deflection.HorizontalPoint[0];
            Deflection.HorizontalPoint[3] = Deflection.HorizontalPoint[2];

            // The vertical copies are taken after the file's values are written, so they reflect
            // the file and not the blank instance.
            Deflection.VerticalPoint[1] = Deflection.VerticalPoint[0];
            Deflection.VerticalPoint[3] = Deflection.VerticalPoint[2];

            return Deflection;
        }

        /// <summary>
        /// Copies raw zone values into slots 0 to 5. The values are not checked for range here, and
        /// ReadBindingsFromFile later overwrites these slots with checked values.
        /// </summary>
        private void GetStickZones(reWASDConfigXML_1_1.common currNode, ref UInt16[] thresholds)
        {
            #region Stick
            // Passing false keeps the loaded model unchanged when the stick is absent. The
            // null-conditional on value covers a missing zone, and an empty string is skipped too,
            // leaving the slot as it was.
            var currStick = GetStick(currNode, reWASDConfigXML_1_1.stickName.left, false);

            if (currStick != null)
            {
                var zStickLow = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.low, false);

                if (!string.IsNullOrEmpty(zStickLow?.value)) 
                    thresholds[0] = Convert.ToUInt16(zStickLow.value);

                var zStickMed = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.med, false);

                if (!string.IsNullOrEmpty(zStickMed?.value))
                    thresholds[1] = Convert.ToUInt16(zStickMed.value);

                var zStickHigh = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.high, false);

                if (!string.IsNullOrEmpty(zStickHigh?.value))
                    thresholds[2] = Convert.ToUInt16(zStickHigh.value);
            }

            // The right stick is looked up on its own, so a file with only one stick fills only
            // that stick's three slots.
            var currStickR = GetStick(currNode, reWASDConfigXML_1_1.stickName.right, false);

            if (currStickR != null)
            {
                var zStickLowR = GetStickZone(currStickR, reWASDConfigXML_1_1.zoneName.low, false);

                if (!string.IsNullOrEmpty(zStickLowR?.value)) 
                    thresholds[3] = Convert.ToUInt16(zStickLowR.value);

                var zStickMedR = GetStickZone(currStickR, reWASDConfigXML_1_1.zoneName.med, false);

                if (!string.IsNullOrEmpty(zStickMedR?.value))
                    thresholds[4] = Convert.ToUInt16(zStickMedR.value);

                var zStickHighR = GetStickZone(currStickR, reWASDConfigXML_1_1.zoneName.high, false);

                if (!string.IsNullOrEmpty(zStickHighR?.value))
                    thresholds[5] = Convert.ToUInt16(zStickHighR.value);
            }
            #endregion Stick
        }

        /// <summary>
        /// Copies raw trigger zone values into slots 6 to 11. Absent zones leave their slot
        /// unchanged.
        /// </summary>
        private void GetTriggerZones(reWASDConfigXML_1_1.common currNode, ref UInt16[] thresholds)
        {
            #region Triggers
            // Follows the same pattern as GetStickZones but through GetTrigger and GetTriggerZone,
            // writing the left trigger to slots 6 to 8 and the right trigger to slots 9 to 11.
            var currTrigger = GetTrigger(currNode, reWASDConfigXML_1_1.triggerName.left, false);

            if (currTrigger != null)
            {
                var zTriggerLow = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.low, false);

                if (!string.IsNullOrEmpty(zTriggerLow?.value)) 
                    thresholds[6] = Convert.ToUInt16(zTriggerLow.value);

                var zTriggerMed = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.med, false);

                if (!string.IsNullOrEmpty(zTriggerMed?.value))
                    thresholds[7] = Convert.ToUInt16(zTriggerMed.value);

                var zTriggerHigh = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.high, false);

                if (!string.IsNullOrEmpty(zTriggerHigh?.value))
                    thresholds[8] = Convert.ToUInt16(zTriggerHigh.value);
            }

            // The trigger values are raw here; the 1023 limit is applied only in the loop in
            // ReadBindingsFromFile.
            var currTriggerR = GetTrigger(currNode, reWASDConfigXML_1_1.triggerName.right, false);

            if (currTriggerR != null)
            {
                var zTriggerLowR = GetTriggerZone(currTriggerR, reWASDConfigXML_1_1.zoneName.low, false);

                if (!string.IsNullOrEmpty(zTriggerLowR?.value)) 
                    thresholds[9] = Convert.ToUInt16(zTriggerLowR.value);

                var zTriggerMedR = GetTriggerZone(currTriggerR, reWASDConfigXML_1_1.zoneName.med, false);

                if (!string.IsNullOrEmpty(zTriggerMedR?.value))
                    thresholds[10] = Convert.ToUInt16(zTriggerMedR.value);

                var zTriggerHighR = GetTriggerZone(currTriggerR, reWASDConfigXML_1_1.zoneName.high, false);

                if (!string.IsNullOrEmpty(zTriggerHighR?.value))
                    thresholds[11] = Convert.ToUInt16(zTriggerHighR.value);
            }

            #endregion Triggers
        }

        /// <summary>
        /// With createIfNotExist false, this returns null when the element is absent. With true, it
        /// adds a new element to the loaded model and returns it. If names repeat, the first match
        /// is returned.
        /// </summary>
        private reWASDConfigXML_1_1.trigger GetTrigger(reWASDConfigXML_1_1.common currNode, reWASDConfigXML_1_1.triggerName eTriggerName, 
            bool createIfNotExist = true)
        {

            // When the trigger is created, it is appended and no other element shares its name, so
            // the Find below returns the new element.
            if (currNode.trigger.Exists(x => x.name == eTriggerName) == false)
            {
                if (createIfNotExist)
                {
                    var newTrigger = new reWASDConfigXML_1_1.trigger();
                    newTrigger.name = eTriggerName;

                    currNode.trigger.Add(newTrigger);
                }
                else
                    return null;
            }

            return currNode.trigger.Find(x => x.name == eTriggerName);

        }
        /// <summary>
        /// Applies the same lookup rule as GetTrigger to the zone list of one trigger. With
        /// createIfNotExist false, an absent zone gives null; with true, a new zone with that name
        /// is added to the trigger and returned.
        /// </summary>
        private reWASDConfigXML_1_1.zone GetTriggerZone(reWASDConfigXML_1_1.trigger currTrigger, reWASDConfigXML_1_1.zoneName eZoneName, 
            bool createIfNotExist = true)
        {
            // Zones are matched by name only, so if the file lists the same zone name twice, the
            // Find below returns the first.
            if (currTrigger.zones.Exists(x => x.name == eZoneName) == false)
            {
                if (createIfNotExist)
                {
                    var newZone = new reWASDConfigXML_1_1.zone();
                    newZone.name = eZoneName;

                    currTrigger.zones.Add(newZone);
                }
                else
                    return null;
            }

            return currTrigger.zones.Find(x => x.name == eZoneName);

        }

        /// <summary>
        /// Same lookup rule as GetTrigger, for sticks. Readers here pass false so the loaded model
        /// is never changed.
        /// </summary>
        private reWASDConfigXML_1_1.stick GetStick(reWASDConfigXML_1_1.common currNode, reWASDConfigXML_1_1.stickName eStickName, 
            bool createIfNotExist = true)
        {

            if (currNode.stick.Exists(x => x.name == eStickName) == false)
            {
                if (createIfNotExist)
                {
                    var newStick = new reWASDConfigXML_1_1.stick();
                    newStick.name = eStickName;

                    currNode.stick.Add(newStick);
                }
                else
                    return null;
            }

            return currNode.stick.Find(x => x.name == eStickName);

        }

        /// <summary>
        /// Searches the stick's analog axis list by axis name. In this file it is called only with
        /// false, from the inversion checks in ReadBindingsFromFile, so a missing axis gives null
        /// and nothing is added.
        /// </summary>
        private reWASDConfigXML_1_1.stickAxis GetStickAxis(reWASDConfigXML_1_1.stick currStick, reWASDConfigXML_1_1.axisName eAxisName, 
            bool createIfNotExist = true)
        {
            // The lookup goes through currStick.analog, so the analog element must be present on
            // the stick model for this call to work.
            if (currStick.analog.axis.Exists(x => x.name == eAxisName) == false)
            {
                if (createIfNotExist)
                {
                    var newStickAxis = new reWASDConfigXML_1_1.stickAxis();
                    newStickAxis.name = eAxisName;

                    currStick.analog.axis.Add(newStickAxis);
                }
                else
                    return null;
            }

            return currStick.analog.axis.Find(x => x.name == eAxisName);

        }

        /// <summary>
        /// Looks up a stick's zone by name under the same rule as GetTrigger. The callers in this
        /// file pass false, so an absent zone returns null and the loaded model keeps its shape.
        /// </summary>
        private reWASDConfigXML_1_1.zone GetStickZone(reWASDConfigXML_1_1.stick currStick, reWASDConfigXML_1_1.zoneName eZoneName, 
            bool createIfNotExist = true)
        {
            if (currStick.zones.Exists(x => x.name == eZoneName) == false)
            {
                if (createIfNotExist)
                {
                    var newZone = new reWASDConfigXML_1_1.zone();
                    newZone.name = eZoneName;

                    currStick.zones.Add(newZone);
                }
                else
                    return null;
            }

            return currStick.zones.Find(x => x.name == eZoneName);
        }

        /// <summary>
        /// Looks up one direction of the stick's analog element by name, with the same
        /// create-or-null rule as the other lookups.
        /// </summary>
        private reWASDConfigXML_1_1.direction GetStickDirection(reWASDConfigXML_1_1.stick currStick, reWASDConfigXML_1_1.directionName eDirectionName,
            bool createIfNotExist = true)
        {
            if (currStick.analog.direction.Exists(x => x.name == eDirectionName) == false)
            {
                if (createIfNotExist)
                {
                    var newStickDirection = new reWASDConfigXML_1_1.direction();
                    newStickDirection.name = eDirectionName;

                    currStick.analog.direction.Add(newStickDirection);
                }
                else
                    return null;
            }

            return currStick.analog.direction.Find(x => x.name == eDirectionName);
        }

        /// <summary>
        /// Only the first four keys are converted, because the key buffer has four slots. A key
        /// name is matched against either Description or AltDescription in the scan code table.
        /// </summary>
        private void ReadAnalogKeyBytes(ref byte[] keyBytes, List<reWASDConfigXML_1_1.mappingKey> keyList)
        {
            // The loop walks the whole list but writes only the first four slots, so a fifth or
            // later key is read from the list and then ignored.
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    // The lambda reads i while Array.Find runs, so it compares against the key at
                    // the current position. A name is checked against both text forms, so either
                    // the main or the alternate spelling in the file finds the same table entry.
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())); 
                }
            }
        }

        /// <summary>
        /// Same conversion as ReadAnalogKeyBytes for the key type used by a trigger's analog
        /// mapping: the first four keys become scan code indices in slots 0 to 3.
        /// </summary>
        private void ReadTriggerAnalogKeyBytes(ref byte[] keyBytes, List<reWASDConfigXML_1_1.triggerAnalogMappingKey> keyList)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
                }
            }
        }

        /// <summary>
        /// Same conversion for the key type used in zone mappings. It serves both stick zones and
        /// trigger zones.
        /// </summary>
        private void ReadZoneKeyBytes(ref byte[] keyBytes, List<reWASDConfigXML_1_1.zoneMappingKey> keyList)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
                }
            }
        }

        /// <summary>
        /// Same conversion for the key type of a plain button mapping. It is also used for stick
        /// clicks and for triggers whose analog mapping has no keys.
        /// </summary>
        private void ReadButtonKeyBytes(ref byte[] keyBytes, List<reWASDConfigXML_1_1.mappingKey> keyList)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < 4)
                {
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
                }
            }
        }

        /// <summary>
        /// Leaves keyBytes and mappingDescription unchanged when the stick or the direction is
        /// absent, so the caller's defaults remain.
        /// </summary>
        private void ReadStickDirectionKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode, reWASDConfigXML_1_1.stickName eStickName, reWASDConfigXML_1_1.directionName eDirectionName,
            ref string mappingDescription)
        {
            // A missing stick returns before the direction lookup, since GetStickDirection needs a
            // stick to search.
            var currStick = GetStick(currNode, eStickName, false);

            if (currStick == null)
            {
                return;
            }

            var currStickDirection = GetStickDirection(currStick, eDirectionName, false);

            if (currStickDirection != null)
            {
                // Keys are written before the description, so when the direction exists both are
                // taken from the same mapping element.
                ReadAnalogKeyBytes(ref keyBytes, currStickDirection.mapping.key);
                mappingDescription = currStickDirection.mapping.description;
            }
        }

        /// <summary>
        /// Reads the key indices and description of one stick zone. As with directions, an absent
        /// stick or zone leaves both outputs unchanged, so the button keeps four zero bytes and an
        /// empty description.
        /// </summary>
        private void ReadStickZoneKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode, reWASDConfigXML_1_1.stickName eStickName, 
            reWASDConfigXML_1_1.zoneName eZoneName, ref string mappingDescription)
        {
            var currStick = GetStick(currNode, eStickName, false);

            if (currStick == null)
            {
                return;
            }

            var currStickZone = GetStickZone(currStick, eZoneName, false);

            if (currStickZone != null)
            {
                // Zone keys use ReadZoneKeyBytes because a zone mapping holds the zone key type,
                // not the plain mapping key type.
                ReadZoneKeyBytes(ref keyBytes, currStickZone.mapping.key);
                mappingDescription = currStickZone.mapping.description;
            }
            
        }

        /// <summary>
        /// Reads the key indices and description of one trigger zone through GetTrigger and
        /// GetTriggerZone, with the same early return on an absent trigger and the same untouched
        /// outputs on an absent zone.
        /// </summary>
        private void ReadTriggerZoneKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode, reWASDConfigXML_1_1.triggerName eTriggerName, 
            reWASDConfigXML_1_1.zoneName eZoneName, ref string mappingDescription)
        {
            var currTrigger = GetTrigger(currNode, eTriggerName, false);

            if (currTrigger == null)
            {
                return;
            }

            var currTriggerZone = GetTriggerZone(currTrigger, eZoneName, false);

            if (currTriggerZone != null)
            {
                ReadZoneKeyBytes(ref keyBytes, currTriggerZone.mapping.key);
                mappingDescription = currTriggerZone.mapping.description;
            }

        }

        /// <summary>
        /// Only the main layer takes hardware remaps from the file. The id "unmap" gives Unmapped.
        /// Any other id must be a button number, or Convert.ToUInt16 throws. A number with no
        /// matching description makes the result null.
        /// </summary>
        private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, reWASDConfigXML_1_1.button currButton, bool mainBinding = true)
        {
            // The default result is the button itself, meaning no remap. A shift layer, with
            // mainBinding false, always gets this default.
            GamepadButtonDescription retValue = currDescr;

            if (mainBinding == true && !string.IsNullOrEmpty(currButton.mapping.hardware.id))
            {
                if (currButton.mapping.hardware.id == "unmap")
                {
                    retValue = GamepadButtonDescription.Unmapped;
                }
                else
                {
                    // The id is parsed once for each table entry until a match is found. For
                    // example, id "5" matches the entry whose button has numeric value 5.
                    retValue = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, 
                        item => (UInt16)item.Button == Convert.ToUInt16(currButton.mapping.hardware.id));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Tells whether a button really points to another button. A paddle that differs from its
        /// target is still not counted unless IsPaddleRemaped accepts the pair.
        /// </summary>
        private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription)
        {
            // object.Equals also handles a null target from ReadButtonHardwareRemap; a null target
            // is unequal to the button, so for a button that is not a paddle it counts as a remap.
            if (!Equals(curButtonDescription, remappedToButtonDescription))
            {
                if (XBUtils.IsPaddle(curButtonDescription)
                    && !XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        //returns true - if NON DEFAULT mapping exists
        private bool ReadBaseGamepadBindingCollection(reWASDConfigXML_1_1.common currNode, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators,
            bool mainBinding = true)
        {

            // Set to true by the first button with a key or a remap and never reset, while the
            // loop still goes on to rebuild every remaining button.
            bool nonDefaultBinding = false;

            if (bindings.IsShiftCollection)
            {
                int shiftModificatorNumber = ((ShiftXBBindingCollection)bindings).ShiftModificatorNum;
            }

            // Both sticks are set to use the global mouse sensitivity on every layer read,
            // whatever they held before.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            // These two assignments run for the main layer and for each shift layer read from the
            // file.
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;

            // Enum.GetValues gives every GamepadButton value. Each one is routed by its numeric
            // value: 37 to 50 and the two stick clicks read stick data, 51 to 58 read trigger
            // data, and any other value reads the button element whose id is that number as text.
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))
            {
                if (button != GamepadButton.BTN_EMPTY)
                {
                    GamepadButtonDescription curButtonDescription =
                                Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                    item => item.Button == button);

                    // A button with no entry in GAMEPAD_BUTTON_DESCRIPTIONS skips all the steps
                    // below, so its binding in the collection is left as it was.
                    if (curButtonDescription != null)
                    {
                        // Each button starts with an empty description, four zero key bytes and a
                        // remap to itself. A branch that finds nothing in the file leaves these
                        // starting values, which then produce an unmapped binding.
                        string mappingDescription = "";

                        byte[] keyBytes = new byte[4];

                        GamepadButtonDescription remappedToDescr = curButtonDescription;

                        //Sticks
                        if (((UInt16)curButtonDescription.Button >= 37 && (UInt16)curButtonDescription.Button <= 50)
                            || curButtonDescription.Button == GamepadButton.BUTTON_9
                            || curButtonDescription.Button == GamepadButton.BUTTON_10)
                        {
                            // Only the two stick clicks take keys, description and hardware remap
                            // from the stick's own button element. The zone and direction buttons
                            // below read keys and description only, so their remap target always
                            // stays the button itself.
                            if (curButtonDescription.Button == GamepadButton.BUTTON_9)
                            {
                                var currStick = GetStick(currNode, reWASDConfigXML_1_1.stickName.left, false);

                                if (currStick != null)
                                {
                                    ReadButtonKeyBytes(ref keyBytes, currStick.button.mapping.key);
                                    remappedToDescr = ReadButtonHardwareRemap(curButtonDescription, currStick.button, mainBinding);
                                    mappingDescription = currStick.button.mapping.description;
                                }
                            }

                            if (curButtonDescription.Button == GamepadButton.BUTTON_10)
                            {
                                var currStick = GetStick(currNode, reWASDConfigXML_1_1.stickName.right, false);

                                if (currStick != null)
                                {
                                    ReadButtonKeyBytes(ref keyBytes, currStick.button.mapping.key);
                                    remappedToDescr = ReadButtonHardwareRemap(curButtonDescription, currStick.button, mainBinding);
                                    mappingDescription = currStick.button.mapping.description;
                                }
                            }

                            // The three zone buttons per stick map to the low, med and high zones
                            // of that stick's zones list.
                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.zoneName.low, ref mappingDescription);
                            }
                            
                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.zoneName.med, ref mappingDescription);

                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.zoneName.high, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.zoneName.low, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.zoneName.med, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                            {
                                ReadStickZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.zoneName.high, ref mappingDescription);
                            }

                            // The four direction buttons per stick map to the direction entries
                            // under the stick's analog element.
                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.directionName.up, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.directionName.down, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.directionName.left, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.left, reWASDConfigXML_1_1.directionName.right, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.directionName.up, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.directionName.down, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.directionName.left, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                            {
                                ReadStickDirectionKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.stickName.right, reWASDConfigXML_1_1.directionName.right, ref mappingDescription);
                            }

                        }
                        //Triggers
                        else if
                            ((UInt16)curButtonDescription.Button >= 51 && (UInt16)curButtonDescription.Button <= 58)
                        {
                            // The plain left and right trigger buttons are the only trigger values
                            // that can carry a hardware remap; the six trigger zone buttons below
                            // read keys and description only.
                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER)
                            {
                                var currTrigger = GetTrigger(currNode, reWASDConfigXML_1_1.triggerName.left, false);

                                if (currTrigger != null)
                                {
                                    // Analog trigger keys win over button keys when both are
                                    // present. The hardware remap is still read from the trigger's
                                    // button element.
                                    if (currTrigger.analog.mapping.key.Count > 0)
                                    {
                                        ReadTriggerAnalogKeyBytes(ref keyBytes, currTrigger.analog.mapping.key);
                                        mappingDescription = currTrigger.analog.mapping.description;
                                    }
                                    else
                                    {
                                        ReadButtonKeyBytes(ref keyBytes, currTrigger.button.mapping.key);
                                        mappingDescription = currTrigger.button.mapping.description;
                                    }
                                    remappedToDescr = ReadButtonHardwareRemap(curButtonDescription, currTrigger.button, mainBinding);
                                }
                            }

                            // Same handling as the left trigger, using the right trigger element.
                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                            {
                                var currTrigger = GetTrigger(currNode, reWASDConfigXML_1_1.triggerName.right, false);

                                if (currTrigger != null)
                                {
                                    if (currTrigger.analog.mapping.key.Count > 0)
                                    {
                                        ReadTriggerAnalogKeyBytes(ref keyBytes, currTrigger.analog.mapping.key);
                                        mappingDescription = currTrigger.analog.mapping.description;
                                    }
                                    else
                                    {
                                        ReadButtonKeyBytes(ref keyBytes, currTrigger.button.mapping.key);
                                        mappingDescription = currTrigger.button.mapping.description;
                                    }
                                    remappedToDescr = ReadButtonHardwareRemap(curButtonDescription, currTrigger.button, mainBinding);
                                }
                            }

                            // Each trigger zone button reads the matching zone of the trigger. An
                            // absent trigger or zone leaves the zero bytes, so the button gets no
                            // key.
                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.left, reWASDConfigXML_1_1.zoneName.low, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.left, reWASDConfigXML_1_1.zoneName.med, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.left, reWASDConfigXML_1_1.zoneName.high, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.right, reWASDConfigXML_1_1.zoneName.low, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.right, reWASDConfigXML_1_1.zoneName.med, ref mappingDescription);
                            }

                            if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                            {
                                ReadTriggerZoneKeyBytes(ref keyBytes, currNode, reWASDConfigXML_1_1.triggerName.right, reWASDConfigXML_1_1.zoneName.high, ref mappingDescription);
                            }
                        }
                        //Any other buttons 
                        else if (currNode.button.Exists(x => x.id == ((UInt16)curButtonDescription.Button).ToString()))
                        {
                            // Buttons are matched by id text, so the id must be the plain decimal
                            // form of the value; an id such as "05" does not match 5. If ids
                            // repeat, the first element wins.
                            var currButton = currNode.button.Find(x => x.id == ((UInt16)curButtonDescription.Button).ToString());

                            // Keys, remap and description all come from the same button element.
                            ReadButtonKeyBytes(ref keyBytes, currButton.mapping.key);
                            remappedToDescr = ReadButtonHardwareRemap(curButtonDescription, currButton, mainBinding);

                            mappingDescription = currButton.mapping.description;
                        }

                        // A binding counts as non-default if the file gives it any key in the
                        // first slot or a real hardware remap. This result is what
                        // ReadBindingsFromFile returns to its caller.
                        if (keyBytes[0] != 0 || IsHardwareRemap(curButtonDescription, remappedToDescr))
                        {
                            // A key only in a later slot with slot 0 empty does not set the flag,
                            // but it still builds a macro. For example, [0,30,0,0] leaves
                            // nonDefaultBinding unchanged but produces a macro with 30 Down.
                            nonDefaultBinding = true;
                        }

                        // Works out one mapped key from up to four key indices. Indices 240 to 247
                        // are treated as shift keys and may sit next to one plain key. Examples:
                        // [30,0,0,0] gives mapped key 30 and no macro keys. [241,30,0,0] gives
                        // mapped key 30. [241,0,0,0] gives mapped key 241 and no macro.
                        // [30,31,0,0] hits a second plain key, so shiftByte drops to 0.
                        byte shiftByte = keyBytes[0];

                        // A shift index found in a later slot is skipped and lost. For example,
                        // [30,241,0,0] leaves shiftByte at 30: the binding gets mapped key 30, and
                        // the 241 is not kept anywhere.
                        for (int i = 1; i < 4; i++)
                        {
                            if (keyBytes[i] != 0 && !(keyBytes[i] >= 240 && keyBytes[i] <= 247))
                            {
                                if (shiftByte >= 240 && shiftByte <= 247)
                                {
                                    // Replaces a leading shift index with the first plain key
                                    // found. For [241,242,30,0], 242 is skipped and 30 replaces
                                    // 241, giving mapped key 30.
                                    shiftByte = keyBytes[i];
                                }
                                else
                                {
                                    // Breaking stops the scan, since once shiftByte is 0 no later
                                    // key can change the result.
                                    shiftByte = 0;
                                    break;
                                }
                            }
                        }

                        // A macro is built only when shiftByte is outside 240 to 247. Key-down
                        // entries are added only when shiftByte is 0, which is the case of two or
                        // more plain keys. For [30,31,0,0] the macro gets 30 Down and 31 Down, and
                        // the mapped key is index 0.
                        MacroSequence currMacroSequence = null;

                        if (!(shiftByte >= 240 && shiftByte <= 247))
                        {
                            // Each macro is created as a hold-until-release sequence on the single
                            // activator of this button, with a key delay of 10.
                            currMacroSequence = new MacroSequence(button, MacroSequenceType.HoldUntilRelease, ActivatorType.Single);
                            currMacroSequence.KeyDelaySilentChange = 10;

                            for (int i = 0; i < 4; i++)
                            {
                                // Only key-down entries are added, one per plain key, in slot
                                // order; shift indices in the list are left out of the macro. When
                                // shiftByte is not 0, the macro stays empty, as in [30,0,0,0].
                                if (keyBytes[i] != 0 && shiftByte == 0)
                                {
                                    if (!(keyBytes[i] >= 240 && keyBytes[i] <= 247))
                                    {
                                        currMacroSequence.Add(new MacroKeyBinding(keyBytes[i], MacroKeyType.Down));
                                        if (i > 0)
                                        {
                                            currMacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                        }
                                    }
                                }
                            }
                        }

                        // Every button except BTN_EMPTY gets a fresh binding, even with nothing in
                        // the file. This overwrites whatever the collection held before, so the
                        // file fully replaces the earlier state.
                        bindings[button] = new XBBinding(bindings, curButtonDescription, remappedToDescr);
                        // The activator receives the macro, which is null when shiftByte is a
                        // shift index, and the key for shiftByte. When shiftByte is 0, as with two
                        // or more plain keys, the mapped key is the one at index 0.
                        bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] =
                            new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, currMacroSequence,
                            KeyScanCodeV2.GetKeyScanCodeByIndex(shiftByte), mappingDescription);
                    }
                    
                }
            }

            // The result covers only this layer; ReadBindingsFromFile combines it with the results
            // of the other layers.
            return nonDefaultBinding;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Fills bindings and shiftModificators from a version 1.1 file and returns true if any
        /// layer has a key or a real hardware remap. The steps run in a fixed order: modificators,
        /// load, general settings, thresholds, main layer, axis inversion, shift layers,
        /// shift-layer stick inheritance, then threshold conversion and assignment. A load failure,
        /// or a number field whose text is not a valid UInt16, throws out of the method, leaving
        /// any earlier changes in place.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators)
        {
            //Ret value
            bool nonDefaultBinding = false;

            // Adds modificators until there are exactly four, numbered after the ones already
            // there. For example, with 1 existing, numbers 1, 2 and 3 are added. If more than four
            // already exist, the method returns false before reading the file.
            if (shiftModificators.Count < 4)
            {
                // The count is read once before the loop because each Add raises it. With 2
                // existing modificators, the loop runs twice and adds numbers 2 and 3.
                int existingCount = shiftModificators.Count;

                for (int i = 0; i < 4 - existingCount; i++)
                {
                    ShiftModificatorNum shiftModificator = (ShiftModificatorNum)(existingCount + i);

                    shiftModificators.Add(shiftModificator, new ShiftModificator(shiftModificators, shiftModificator));
                }
            }

            if (shiftModificators.Count != 4)
            {
                return false;
            }

            // Starts as the array from CreateInitializedArray; the zone loop below writes slots 0
            // to 11, and slots 12 to 17 are copied from 0 to 5 afterwards, so every slot is
            // written before it is assigned.
            UInt16[] STICK_THRESHOLDS = GeneratorUtils.CreateInitializedArray<UInt16>(18);

            // The whole file is loaded before any binding changes. A load failure therefore throws
            // with the bindings untouched, apart from missing modificators added above.
            reWASDConfigXML_1_1.rewasd reWASDconfig = reWASDConfigXML_1_1.rewasd.LoadFromFile(fileName);

            // Fixed defaults are written before the file is read. Values the file omits or that
            // fall out of range keep these defaults, not the earlier state of the bindings.
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            // Both sticks are looked up once and reused for the deflection curves here and the
            // axis inversion checks later.
            var sl = GetStick(reWASDconfig.common, reWASDConfigXML_1_1.stickName.left, false);
            var sr = GetStick(reWASDconfig.common, reWASDConfigXML_1_1.stickName.right, false);

            if (sl != null)
            {
                // The curve is replaced only when the stick exists. A file without a stick element
                // leaves that group's Sensitivity as the collection held it before the call.
                bindings.LeftStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(sl));
            }

            if (sr != null)
            {
                bindings.RightStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(sr));
            }
            

            // Mouse values from the file are accepted only in 1 to 16. Zero or larger values leave
            // these defaults in place.
            bindings.MouseSensitivity = 4;
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_sensitivity?.value))
            {
                // For example, "12" sets 12, while "0" or "17" keeps 4. Text that is not a number,
                // or is above 65535, throws before the range check.
                UInt16 val = Convert.ToUInt16(reWASDconfig.config.mouse_sensitivity.value);

                if (val > 0 && val <= 16)
                {
                    bindings.MouseSensitivity = val;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_deflection?.value))
            {
                // Same rule as mouse sensitivity: a value from 1 to 16 replaces the default 8.
                UInt16 val = Convert.ToUInt16(reWASDconfig.config.mouse_deflection.value);

                if (val > 0 && val <= 16)
                {
                    bindings.MouseDeflection = val;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.wheel_deflection?.value))
            {
                // A wheel deflection from 1 to 16 replaces the default 13.
                UInt16 val = Convert.ToUInt16(reWASDconfig.config.wheel_deflection.value);

                if (val > 0 && val <= 16)
                {
                    bindings.WheelDeflection = val;
                }
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_acceleration?.value))
            {

                // A mouse acceleration from 1 to 16 replaces the default 8. Each of these four
                // settings is read independently, so one bad value does not change the others.
                UInt16 val = Convert.ToUInt16(reWASDconfig.config.mouse_acceleration.value);

                if (val > 0 && val <= 16)
                {
                    bindings.MouseAcceleration = val;
                }
            }

            if (bindings.ProcessNames == null)
            {
                // Creating the list here lets the Clear and Add calls below run on every
                // collection.
                bindings.ProcessNames = new System.Collections.Generic.List<string>();
            }

            // Clearing the list first means the process names reflect only this file.
            bindings.ProcessNames.Clear();

            // Splits the process name text on ';' and trims each part. For example, "a.exe; b.exe"
            // gives "a.exe" and "b.exe". The text after the last ';' is added only if it is not
            // empty.
            if (!string.IsNullOrEmpty(reWASDconfig.config.process_name?.Value))
            {
                // offsetToParse marks the start of the name being cut, and tmpPosIdx holds the
                // position of the next ';' found from there.
                var offsetToParse = 0;
                var tmpPosIdx = 0;
                do
                {
                    // Each pass searches from just after the previous ';', so "a;;b" gives "a", an
                    // empty entry and "b".
                    tmpPosIdx = reWASDconfig.config.process_name.Value.IndexOf(';', offsetToParse);
                    if (tmpPosIdx >= 0)
                    {
                        bindings.ProcessNames.Add(reWASDconfig.config.process_name.Value.Substring(offsetToParse, tmpPosIdx - offsetToParse).Trim());
                        // Moves past the ';' so the next search does not find the same separator
                        // again.
                        offsetToParse = tmpPosIdx + 1;
                    }
                    else
                    {
                        // With "x;" the offset equals the length after the last ';', so nothing
                        // more is added and the list holds only "x". The loop ends on this pass
                        // because tmpPosIdx is negative.
                        if (offsetToParse < reWASDconfig.config.process_name.Value.Length)
                        {
                            bindings.ProcessNames.Add(reWASDconfig.config.process_name.Value.Substring(offsetToParse, reWASDconfig.config.process_name.Value.Length - offsetToParse).Trim());
                        }
                    }
                }
                while (tmpPosIdx >= 0);
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.comment?.Value))
            {
                // The comment is only replaced, never cleared, so a file without a comment leaves
                // the collection's earlier comment in place.
                bindings.Comment = reWASDconfig.config.comment.Value;
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.app_name?.Value))
            {
                // An app name in the file takes priority over anything derived from the comment.
                bindings.AppName = reWASDconfig.config.app_name.Value;
            }
            else if (!string.IsNullOrEmpty(bindings.Comment) && bindings.Comment.StartsWith("Custom configuration to play "))
            {
                string parce = bindings.Comment;
                // Removes the fixed prefix and keeps the rest. For example, the comment "Custom
                // configuration to play Racing" gives the app name "Racing". The comment tested
                // here may be one kept from before this call when the file has none.
                bindings.AppName = parce.Remove(0, "Custom configuration to play ".Length);
            }
            else
            {
                // "Game" is the fallback when the file has no app name and the comment does not
                // start with the prefix.
                bindings.AppName = "Game";
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.author?.Value))
            {
                // As with the comment, a missing author keeps the collection's earlier author.
                bindings.Author = reWASDconfig.config.author.Value;
            }

            // These calls run before the checked loop, so an unparsable zone value throws here
            // first. Any values they write to slots 0 to 11 are overwritten by the loop below,
            // which writes three values for each group.
            GetStickZones(reWASDconfig.common, ref STICK_THRESHOLDS);
            GetTriggerZones(reWASDconfig.common, ref STICK_THRESHOLDS);

            // Builds three ascending thresholds per group, in the slot layout of
            // THRESHOLD_DESCRIPTIONS. A value is kept only if it is in 1 to MaxValue. A missing,
            // zero or too-large value falls back to that group's default. Convert.ToUInt16 throws
            // on text that is not a number or is above 65535.
            for (int i = 0; i < THRESHOLD_DESCRIPTIONS.Length; i++)
            {
                // Counts how many of this group's three slots have been written, so the padding
                // loop can tell where to continue.
                int currIdx = 0;

                var currThresholds = new List<UInt16>(3);

                // The case is chosen by the description text, which must match one of the four
                // strings in THRESHOLD_DESCRIPTIONS exactly.
                switch (THRESHOLD_DESCRIPTIONS[i].Description)
                {
                    #region LeftStickZones
                    case "LeftStickZones":
                        {
                            // With the stick present, each of low, med and high adds either its
                            // file value or its default, so the list ends with exactly three
                            // entries. For example, low "0", med "40000" and high missing give
                            // 7849, 16155 and 24461, since 0 and 40000 both fall outside 1 to
                            // 32768.
                            var currStick = GetStick(reWASDconfig.common, reWASDConfigXML_1_1.stickName.left, false);

                            if (currStick != null)
                            {
                                var zStickLow = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.low, false);

                                if (!string.IsNullOrEmpty(zStickLow?.value))
                                {
                                    var val = Convert.ToUInt16(zStickLow.value);

                                    // The check allows values up to and including MaxValue, so
                                    // 32768 is kept while 32769 falls back to the default.
                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(7849);
                                    }
                                }
                                else
                                {
                                    currThresholds.Add(7849);
                                }

                                var zStickMed = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.med, false);

                                if (!string.IsNullOrEmpty(zStickMed?.value))
                                {
                                    var val = Convert.ToUInt16(zStickMed.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(16155);
                                    }
                                }
                                else
                                {
                                    currThresholds.Add(16155);
                                }

                                var zStickHigh = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.high, false);

                                if (!string.IsNullOrEmpty(zStickHigh?.value))
                                {
                                    var val = Convert.ToUInt16(zStickHigh.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(24461);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(24461);
                                }
                            }

                            //parce thresholds
                            if (currThresholds.Count == 0)
                            {
                                // An absent left stick leaves the list empty, so all three
                                // defaults are used.
                                currThresholds.Add(7849);
                                currThresholds.Add(16155);
                                currThresholds.Add(24461);
                            }

                            break;
                        }
                    #endregion

                    #region RightStickZones
                    case "RightStickZones":
                        {
                            //LeftStick, RightStick, LeftTrigger, RightTrigger
                            var currStick = GetStick(reWASDconfig.common, reWASDConfigXML_1_1.stickName.right, false);

                            // The right stick branch follows the left one exactly, with the right
                            // stick defaults 8689, 16715 and 24741 as fallbacks.
                            if (currStick != null)
                            {
                                var zStickLow = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.low, false);

                                if (!string.IsNullOrEmpty(zStickLow?.value))
                                {
                                    var val = Convert.ToUInt16(zStickLow.value);

                                    // Uses the same 32768 limit as the left stick, taken from this
                                    // group's entry in THRESHOLD_DESCRIPTIONS.
                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(8689);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(8689);
                                }

                                var zStickMed = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.med, false);

                                if (!string.IsNullOrEmpty(zStickMed?.value))
                                {
                                    var val = Convert.ToUInt16(zStickMed.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(16715);
                                    }
                                }
                                else
                                {
                                    currThresholds.Add(16715);
                                }

                                var zStickHigh = GetStickZone(currStick, reWASDConfigXML_1_1.zoneName.high, false);

                                if (!string.IsNullOrEmpty(zStickHigh?.value))
                                {
                                    var val = Convert.ToUInt16(zStickHigh.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(24741);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(24741);
                                }
                            }

                            //parce thresholds
                            if (currThresholds.Count == 0)
                            {
                                // An absent right stick gives all three right stick defaults.
                                currThresholds.Add(8689);
                                currThresholds.Add(16715);
                                currThresholds.Add(24741);
                            }

                            break;
                        }
                    #endregion

                    #region LeftTriggerZones
                    case "LeftTriggerZones":
                        {
                            //LeftStick, RightStick, LeftTrigger, RightTrigger
                            var currTrigger = GetTrigger(reWASDconfig.common, reWASDConfigXML_1_1.triggerName.left, false);

                            // Trigger zones use the 1023 limit of this group. For example, low
                            // "1023" is kept, while "1024" falls back to 30.
                            if (currTrigger != null)
                            {
                                var ztriggerLow = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.low, false);

                                if (!string.IsNullOrEmpty(ztriggerLow?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerLow.value);

                                    // Any value from 1 to 1023 is accepted here before the later
                                    // conversion to the new range.
                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(30);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(30);
                                }

                                var ztriggerMed = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.med, false);

                                if (!string.IsNullOrEmpty(ztriggerMed?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerMed.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(361);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(361);
                                }

                                var ztriggerHigh = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.high, false);

                                if (!string.IsNullOrEmpty(ztriggerHigh?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerHigh.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(692);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(692);
                                }
                            }

                            //parce thresholds
                            if (currThresholds.Count == 0)
                            {
                                // An absent left trigger gives the defaults 30, 361 and 692.
                                currThresholds.Add(30);
                                currThresholds.Add(361);
                                currThresholds.Add(692);
                            }

                            break;
                        }
                    #endregion

                    #region RightTriggerZones
                    case "RightTriggerZones":
                        {
                            var currTrigger = GetTrigger(reWASDconfig.common, reWASDConfigXML_1_1.triggerName.right, false);

                            // The right trigger case matches the left one and uses the same
                            // defaults 30, 361 and 692, so both triggers start alike.
                            if (currTrigger != null)
                            {
                                var ztriggerLow = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.low, false);

                                if (!string.IsNullOrEmpty(ztriggerLow?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerLow.value);

                                    // Each zone is checked on its own, so one bad value falls back
                                    // to its default while the others stay from the file.
                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(30);
                                    }

                                }
                                else
                                {
                                    currThresholds.Add(30);
                                }

                                var ztriggerMed = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.med, false);

                                if (!string.IsNullOrEmpty(ztriggerMed?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerMed.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(361);
                                    }
                                }
                                else
                                {
                                    currThresholds.Add(361);
                                }

                                var ztriggerHigh = GetTriggerZone(currTrigger, reWASDConfigXML_1_1.zoneName.high, false);

                                if (!string.IsNullOrEmpty(ztriggerHigh?.value))
                                {
                                    var val = Convert.ToUInt16(ztriggerHigh.value);

                                    if (val > 0 && val <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                                    {
                                        currThresholds.Add(val);
                                    }
                                    else
                                    {
                                        currThresholds.Add(692);
                                    }
                                }
                                else
                                {
                                    currThresholds.Add(692);
                                }
                            }

                            //parce thresholds
                            if (currThresholds.Count == 0)
                            {
                                // An absent right trigger gives all three defaults.
                                currThresholds.Add(30);
                                currThresholds.Add(361);
                                currThresholds.Add(692);
                            }

                            break;
                        }
                        #endregion
                }

                // A group holds at most three values at offsets Offset to Offset+2. A fourth value
                // would overwrite the first slot of the next group, so that case throws instead.
                if (currThresholds.Count > 3)
                {
                    throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[i].Description);
                }

                // Sorting makes the slots ascend no matter what order the file gives. For example,
                // zones low 20000, med 9000 and high 30000 are stored as 9000, 20000, 30000. After
                // sorting, a slot no longer has to hold the zone whose name it had in the file.
                currThresholds.Sort();

                // Writes the sorted values from the group's first slot onward. For the right
                // trigger, with Offset 9, they go to slots 9, 10 and 11.
                foreach (var curr in currThresholds)
                {
                    STICK_THRESHOLDS[THRESHOLD_DESCRIPTIONS[i].Offset + currIdx] = curr;
                    currIdx++;
                }

                // Pads the group to three slots by repeating the last value when fewer than three
                // thresholds were collected. Each case above adds exactly three, so the loop
                // starts at currIdx 3 and does nothing. The check against MaxValue stops an
                // out-of-range value from being repeated.
                for (; currIdx < 3; currIdx++)
                {
                    if (STICK_THRESHOLDS[THRESHOLD_DESCRIPTIONS[i].Offset + currIdx - 1] <= THRESHOLD_DESCRIPTIONS[i].MaxValue)
                    {
                        STICK_THRESHOLDS[THRESHOLD_DESCRIPTIONS[i].Offset + currIdx] =
                                                STICK_THRESHOLDS[THRESHOLD_DESCRIPTIONS[i].Offset + currIdx - 1];
                    }
                }
            }

            //Duplicates
            STICK_THRESHOLDS[12] = STICK_THRESHOLDS[0];
            // The copy runs after slots 0 to 5 are checked and sorted, so the Y thresholds
            // assigned later equal the X thresholds of the same stick.
            STICK_THRESHOLDS[13] = STICK_THRESHOLDS[1];
            STICK_THRESHOLDS[14] = STICK_THRESHOLDS[2];
            STICK_THRESHOLDS[15] = STICK_THRESHOLDS[3];
            STICK_THRESHOLDS[16] = STICK_THRESHOLDS[4];
            STICK_THRESHOLDS[17] = STICK_THRESHOLDS[5];


            // The main layer is read with mainBinding true, so only its buttons can take hardware
            // remaps from the file.
            if (ReadBaseGamepadBindingCollection(reWASDconfig.common, bindings, shiftModificators, true))
            {
                nonDefaultBinding = true;
            }

            //Stick Axis check invert X/Y
            if (sl != null)
            {
                // An inverted Y axis is recognised only by the exact hardware id text
                // "stick_left_invert_y"; any other id leaves the up and down remaps as the main
                // layer read set them.
                var stickAxis = GetStickAxis(sl, reWASDConfigXML_1_1.axisName.y, false);

                if (stickAxis != null
                    && stickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_invert_y))
                {
                    // Up and down swap targets, so pushing up reports down and the reverse.
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                }

                // The X axis is checked separately from Y, so a stick can be inverted on either
                // axis, on both, or on neither.
                var stickAxisX = GetStickAxis(sl, reWASDConfigXML_1_1.axisName.x, false);

                if (stickAxisX != null
                    && stickAxisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_left_invert_x))
                {
                    // Left and right swap targets for an inverted left stick X axis.
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                }
            }

            if (sr != null)
            {
                // The right stick uses the same checks with the right-stick id texts and
                // right-stick targets.
                var stickAxis = GetStickAxis(sr, reWASDConfigXML_1_1.axisName.y, false);

                if (stickAxis != null
                    && stickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_invert_y))
                {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                }

                var stickAxisX = GetStickAxis(sr, reWASDConfigXML_1_1.axisName.x, false);

                if (stickAxisX != null
                    && stickAxisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList.stick_right_invert_x))
                {
                    // Left and right swap targets for an inverted right stick X axis.
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                }
            }

            // Only the first four shift entries are read, matching the four shift modificators
            // guaranteed above. Entries past the fourth are skipped, but the index still advances.
            if (reWASDconfig.shifts.Count > 0)
            {
                // The position of each shift entry in the file selects its modificator number, so
                // the first entry configures modificator 0.
                int currIdx = 0;

                foreach (var currShift in reWASDconfig.shifts)
                {
                    if (currIdx < 4)
                    {
                        if (!string.IsNullOrEmpty(currShift.button_id))
                        {
                            // The button id is parsed once per table entry until a match is found,
                            // and text that is not a number throws.
                            GamepadButtonDescription currShiftButtonTmp =
                                Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                    item => (UInt16)item.Button == Convert.ToUInt16(currShift.button_id));

                            // A button that cannot act as a shift modifier, or an unknown button
                            // id (Array.Find returns null), is stored as NotSelected.
                            if (currShiftButtonTmp == null || !currShiftButtonTmp.Button.IsShiftModifierable())
                            {
                                currShiftButtonTmp = GamepadButtonDescription.NotSelected;
                            }

                            // The modificator gets the chosen button, or the button of NotSelected
                            // when the id was unknown or not allowed.
                            shiftModificators[(ShiftModificatorNum)currIdx].GamepadButton = currShiftButtonTmp.Button;

                            // The shift button's key mapping is cleared in the main layer, so
                            // pressing it only activates the shift layer.
                            foreach (var btn in bindings.ButtonMappings)
                            {
                                if (Equals(btn.GamepadButton, currShiftButtonTmp))
                                {
                                    // Replacing the key with NoMap on the main-layer button keeps
                                    // the shift button from also sending a key.
                                    btn.SingleActivator.MappedKey = KeyScanCodeV2.NoMap;
                                }
                            }
                        }

                        // A shift layer is read only if the bindings already have a collection at
                        // that index. Shift layers are read with mainBinding false, so they never
                        // take hardware remaps.
                        if (currIdx < bindings.ShiftXBBindingCollections.Count
                            && ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[currIdx], shiftModificators, false))
                        {
                            // The Count check is evaluated first, so
                            // ReadBaseGamepadBindingCollection is never called with an index past
                            // the end of ShiftXBBindingCollections.
                            nonDefaultBinding = true;
                        }
                    }
                    // The index advances even for skipped entries, so it always equals the entry's
                    // position in the file.
                    currIdx++;
                }
            }

            // This loop covers every shift collection in bindings, including layers the file did
            // not describe.
            foreach (var currShiftModificatorCollection in bindings.ShiftXBBindingCollections)
            {
                // Records whether each stick's directions still hold their default remaps before
                // any of the copying below changes them.
                bool currCollectionLeftStickDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(currShiftModificatorCollection.LeftStickDirectionalGroup, Stick.Left);
                bool currCollectionRightStickDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(currShiftModificatorCollection.RightStickDirectionalGroup, Stick.Right);

                // BUTTON_9 and BUTTON_10 are the stick clicks, so a click remapped elsewhere in
                // this layer also stops inheritance for that stick.
                bool isLeftStickClickDefaultHwRemap = Equals(currShiftModificatorCollection[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick);
                bool isRightStickClickDefaultHwRemap = Equals(currShiftModificatorCollection[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick);

                // A shift layer stick counts as parsed only if all its directions and its click
                // still hold their default hardware remap. Only such sticks inherit the main
                // stick's swap and inversion, so remaps the layer set itself are not overwritten.
                bool leftStickGroupParsed = currCollectionLeftStickDefaultHwRemap && isLeftStickClickDefaultHwRemap;
                bool rightStickGroupParsed = currCollectionRightStickDefaultHwRemap && isRightStickClickDefaultHwRemap;

                if (leftStickGroupParsed)
                {
                    if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {
                        // Copying happens only when the main left stick is swapped or inverted;
                        // otherwise the layer keeps its values.
                        currShiftModificatorCollection.CopyInheritedValuesFromMainLeftStick();
                    }
                }

                if (rightStickGroupParsed)
                {
                    if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {
                        // The same copy for the right stick, under the same condition.
                        currShiftModificatorCollection.CopyInheritedValuesFromMainRightStick();
                    }
                }

                // Stick swapping is applied to every shift layer. The left-stick values are saved
                // first because the left group is overwritten before the right group reads them.
                // Without the saved copy, the right stick would receive its own values back.
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped)
                {
                    // These hold the layer's groups, so the assignments below change the shift
                    // layer in place.
                    LeftStickDirectionalGroup currLeftStickGroup = currShiftModificatorCollection.LeftStickDirectionalGroup;
                    RightStickDirectionalGroup currRightStickGroup = currShiftModificatorCollection.RightStickDirectionalGroup;

                    // save current values
                    GamepadButtonDescription leftStickLeftGamepadButton = currLeftStickGroup.LeftDirectionValue.RemapedTo;
                    // The saved values are read before any assignment in this block, so they hold
                    // the left stick's state as it was on entering the block.
                    GamepadButtonDescription leftStickUpGamepadButton = currLeftStickGroup.UpDirectionValue.RemapedTo;
                    GamepadButtonDescription leftStickRightGamepadButton = currLeftStickGroup.RightDirectionValue.RemapedTo;
                    GamepadButtonDescription leftStickDownGamepadButton = currLeftStickGroup.DownDirectionValue.RemapedTo;
                    GamepadButtonDescription leftStickClickGamepadButton = currShiftModificatorCollection[GamepadButton.BUTTON_9].RemapedTo;

                    // A parsed group swaps with the other stick's current values only if that
                    // stick was also parsed. Otherwise it gets the other stick's plain default
                    // directions and click.
                    if (bindings.IsLeftStickSwapped && leftStickGroupParsed)
                    {
                        if (rightStickGroupParsed)
                        {
                            // With both sticks parsed, the left group takes the right group's
                            // current values, directions and click together.
                            currLeftStickGroup.LeftDirectionValue.RemapedTo = currRightStickGroup.LeftDirectionValue.RemapedTo;
                            currLeftStickGroup.UpDirectionValue.RemapedTo = currRightStickGroup.UpDirectionValue.RemapedTo;
                            currLeftStickGroup.RightDirectionValue.RemapedTo = currRightStickGroup.RightDirectionValue.RemapedTo;
                            currLeftStickGroup.DownDirectionValue.RemapedTo = currRightStickGroup.DownDirectionValue.RemapedTo;

                            currShiftModificatorCollection[GamepadButton.BUTTON_9].RemapedTo = currShiftModificatorCollection[GamepadButton.BUTTON_10].RemapedTo;

                        }
                        else
                        {
                            // When the right stick holds its own remaps, the left group gets plain
                            // right-stick defaults rather than copying them.
                            currLeftStickGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            currLeftStickGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            currLeftStickGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            currLeftStickGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;

                            currShiftModificatorCollection[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }


                    if (bindings.IsRightStickSwapped && rightStickGroupParsed)
                    {
                        if (leftStickGroupParsed)
                        {
                            // The right group takes the saved left values. When both flags are
                            // set, the two sticks fully exchange their directions and clicks.
                            currRightStickGroup.LeftDirectionValue.RemapedTo = leftStickLeftGamepadButton;
                            currRightStickGroup.UpDirectionValue.RemapedTo = leftStickUpGamepadButton;
                            currRightStickGroup.RightDirectionValue.RemapedTo = leftStickRightGamepadButton;
                            currRightStickGroup.DownDirectionValue.RemapedTo = leftStickDownGamepadButton;
                            currShiftModificatorCollection[GamepadButton.BUTTON_10].RemapedTo = leftStickClickGamepadButton;

                        }
                        else
                        {
                            // When the left stick holds its own remaps, the right group gets plain
                            // left-stick defaults.
                            currRightStickGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            currRightStickGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            currRightStickGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            currRightStickGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            currShiftModificatorCollection[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }

                // InvertStickX and InvertStickY take two flag arguments, and their order matters,
                // as the original comment warns. X and Y are applied separately so a stick
                // inverted on one axis only keeps the other axis unchanged.
                if (leftStickGroupParsed)
                {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {
                        //carefull X and Y true/false orders
                        if (bindings.IsLeftStickXInverted)
                        {
                            // Inversion is applied only to a parsed stick, and after the swap
                            // step, so the inversion acts on the swapped directions.
                            currShiftModificatorCollection.LeftStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsLeftStickYInverted)
                        {
                            // The Y flag is checked separately, so a stick inverted only on Y
                            // keeps its X directions.
                            currShiftModificatorCollection.LeftStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }

                if (rightStickGroupParsed)
                {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {
                        //carefull X and Y true/false orders
                        if (bindings.IsRightStickXInverted)
                        {
                            // The right stick applies X inversion under the same conditions as the
                            // left.
                            currShiftModificatorCollection.RightStickDirectionalGroup.InvertStickX(false, true);
                        }

                        if (bindings.IsRightStickYInverted)
                        {
                            // The right stick applies Y inversion under the same conditions.
                            currShiftModificatorCollection.RightStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
            }

            // The trigger thresholds are converted only after every slot is final. Any later write
            // to slots 6 to 11 would skip this conversion.
            XBUtils.ConvertTriggerThresholdsToNewRange(ref STICK_THRESHOLDS);

            // Left stick X thresholds come from slots 0 to 2.
            bindings.LeftStickDirectionalGroup.XLow = STICK_THRESHOLDS[0];
            bindings.LeftStickDirectionalGroup.XMed = STICK_THRESHOLDS[1];
            bindings.LeftStickDirectionalGroup.XHigh = STICK_THRESHOLDS[2];

            // Left stick Y thresholds come from the copies in slots 12 to 14.
            bindings.LeftStickDirectionalGroup.YLow = STICK_THRESHOLDS[12];
            bindings.LeftStickDirectionalGroup.YMed = STICK_THRESHOLDS[13];
            bindings.LeftStickDirectionalGroup.YHigh = STICK_THRESHOLDS[14];

            // Right stick X thresholds come from slots 3 to 5, and Y from slots 15 to 17 below.
            bindings.RightStickDirectionalGroup.XLow = STICK_THRESHOLDS[3];
            bindings.RightStickDirectionalGroup.XMed = STICK_THRESHOLDS[4];
            bindings.RightStickDirectionalGroup.XHigh = STICK_THRESHOLDS[5];

            bindings.RightStickDirectionalGroup.YLow = STICK_THRESHOLDS[15];
            bindings.RightStickDirectionalGroup.YMed = STICK_THRESHOLDS[16];
            bindings.RightStickDirectionalGroup.YHigh = STICK_THRESHOLDS[17];


            // Only the low trigger threshold is applied to the bindings. Slots 7, 8, 10 and 11 are
            // computed but not assigned here.
            bindings.LeftTrigger.Low = STICK_THRESHOLDS[6];

            bindings.RightTrigger.Low = STICK_THRESHOLDS[9];

            // True if the main layer or any shift layer read from the file had a key or a real
            // hardware remap.
            return nonDefaultBinding;
        }

        /// <summary>
        /// Returns the inner text of the first element with this tag anywhere in the file. Any load
        /// or parse error gives false with an empty value. Setting XmlResolver to null stops
        /// external resources from being resolved while loading.
        /// </summary>
        public bool GetNodeValue(string fileName, string nodeName, out string value)
        {
            // Setting value first means it is assigned on every path, including the one that
            // returns from inside the try.
            value = "";

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                // Any exception from loading or parsing is caught below, and the method then
                // returns false.
                xmlDocument.Load(fileName);

                // The element is matched by its exact name, anywhere in the document, and XML
                // names are case-sensitive.
                XmlNodeList nodes = xmlDocument.GetElementsByTagName(nodeName);

                if (nodes.Count > 0)
                {
                    // InnerText joins the text of the element and all its child elements, so a
                    // nested element's text is included in the result.
                    value = nodes[0].InnerText;
                    return true;
                }
            }
            catch (Exception)
            {
            }

            // Reached when no element has that name or when an exception was caught; value is
            // still the empty string set at the start.
            return false;
        }

        #endregion
    }
}
