using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDConfigXML_1_1;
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
    public partial class reWASDconfigWrapper_1_1
    {
        class ShiftModificatorDictionary : Dictionary<ShiftModificatorNum, ShiftModificator>
        {
            public ShiftModificator TryGetValue(ShiftModificatorNum key)
            {
                return ContainsKey(key) ? this[key] : null;
            }
        }
        /// <summary>
        /// Shift Modifier
        /// </summary>
        class ShiftModificator : AssociatedControllerButton
        {
            /// <summary>
            /// SHIFT modifier number
            /// </summary>
            public ShiftModificatorNum ShiftModificatorNum { get; set; }

            public ShiftModificatorDictionary HostCollection { get; set; }

            /// <summary>
            /// SHIFT modificator description
            /// </summary>
            public string Description { get; set; }

            public bool IsToggle { get; set; }

            /// <summary>
            /// SHIFT modificator class plays the role of the type of collection items (2-nd parameter
            /// of clas Dictionary)
            /// </summary>
            /// <param name="hostCollection">Host collection of this Shift Modifier</param>
            /// <param name="shiftModificatorNum">SHIFT modifier number</param>
            public ShiftModificator(ShiftModificatorDictionary hostCollection, ShiftModificatorNum shiftModificatorNum) : base()
            {
                HostCollection = hostCollection;
                ShiftModificatorNum = shiftModificatorNum;
            }

        }

        private reWASDConfigXML_1_1.rewasd _reWASDconfig;

        private THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = new THRESHOLD_DESCRIPTION[]
        {
            new THRESHOLD_DESCRIPTION(0, 32768, "LeftStickZones"),
            new THRESHOLD_DESCRIPTION(3, 32768, "RightStickZones"),
            new THRESHOLD_DESCRIPTION(6, 1023, "LeftTriggerZones"),
            new THRESHOLD_DESCRIPTION(9, 1023, "RightTriggerZones")
        };

        public reWASDconfigWrapper_1_1()
        {
            _reWASDconfig = new reWASDConfigXML_1_1.rewasd();
            _reWASDconfig.version = 1.1m;

            _reWASDconfig.config.mouse_sensitivity.value = "4";
            _reWASDconfig.config.mouse_deflection.value = "8";
            _reWASDconfig.config.mouse_acceleration.value = "8";
            _reWASDconfig.config.wheel_deflection.value = "13";
        }

        /// <summary>
        /// Create default bindings collecton
        /// </summary>
        /// <returns></returns>
        private ShiftModificatorDictionary CreateDefaultShiftModificatorsCollection()
        {
            var collection = new ShiftModificatorDictionary();

            foreach (ShiftModificatorNum item in Enum.GetValues(typeof(ShiftModificatorNum)))
            {
                collection.Add(item, new ShiftModificator(collection, item));
            }
            return collection;
        }


        private string GetStickAxisMappingHardwareIdString(reWASDConfigXML_1_1.stickAxisMappingHardwareIdList stickAxisMappingId)
        {
            string strStickAxisMappingHardwareId = "";

            switch (stickAxisMappingId)
            {
                case stickAxisMappingHardwareIdList.stick_left_x:
                    strStickAxisMappingHardwareId = "stick_left_x";
                    break;
                case stickAxisMappingHardwareIdList.stick_right_x:
                    strStickAxisMappingHardwareId = "stick_right_x";
                    break;
                case stickAxisMappingHardwareIdList.stick_left_y:
                    strStickAxisMappingHardwareId = "stick_left_y";
                    break;
                case stickAxisMappingHardwareIdList.stick_right_y:
                    strStickAxisMappingHardwareId = "stick_right_y";
                    break;
                case stickAxisMappingHardwareIdList.stick_left_invert_x:
                    strStickAxisMappingHardwareId = "stick_left_invert_x";
                    break;
                case stickAxisMappingHardwareIdList.stick_right_invert_x:
                    strStickAxisMappingHardwareId = "stick_right_invert_x";
                    break;
                case stickAxisMappingHardwareIdList.stick_left_invert_y:
                    strStickAxisMappingHardwareId = "stick_left_invert_y";
                    break;
                case stickAxisMappingHardwareIdList.stick_right_invert_y:
                    strStickAxisMappingHardwareId = "stick_right_invert_y";
                    break;
                default:
                    break;
            }
            return strStickAxisMappingHardwareId;
        }


        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(reWASDConfigXML_1_1.stick currStick)
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            if ((currStick.curves.horizontal.Count == 0) && (currStick.curves.vertical.Count == 0)) // default settings
            {
                deflection.HorizontalPoint[0].TravelDistance = 8190;
                deflection.HorizontalPoint[0].NewValue = 8195;
                deflection.HorizontalPoint[2].TravelDistance = 24575;
                deflection.HorizontalPoint[2].NewValue = 24575;

                deflection.HorizontalPoint[1] = deflection.HorizontalPoint[0];      // duplicate coordinates of the previous point
                deflection.HorizontalPoint[3] = deflection.HorizontalPoint[2];      // duplicate coordinates of the previous point

                deflection.VerticalPoint[0] = deflection.HorizontalPoint[0];        // duplicate coordinates of the X axis
                deflection.VerticalPoint[1] = deflection.HorizontalPoint[1];        // duplicate coordinates of the X axis
                deflection.VerticalPoint[2] = deflection.HorizontalPoint[2];        // duplicate coordinates of the X axis
                deflection.VerticalPoint[3] = deflection.HorizontalPoint[3];        // duplicate coordinates of the X axis

                return deflection;
            }

            if (currStick.curves.horizontal.Exists(x => x.id == "1"))           // point id=1
            {
                reWASDConfigXML_1_1.point point = currStick.curves.horizontal.Find(x => x.id == "1");
                deflection.HorizontalPoint[0].TravelDistance = Convert.ToUInt16(point.travel);      // travel distance
                deflection.HorizontalPoint[0].NewValue = Convert.ToUInt16(point.value);             // new value
            }

            if (currStick.curves.horizontal.Exists(x => x.id == "2"))           // point id=2
            {
                reWASDConfigXML_1_1.point point = currStick.curves.horizontal.Find(x => x.id == "2");
                deflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16(point.travel);      // travel distance
                deflection.HorizontalPoint[2].NewValue = Convert.ToUInt16(point.value);             // new value
            }

            if (currStick.curves.vertical.Exists(x => x.id == "1"))           // point id=1
            {
                reWASDConfigXML_1_1.point point = currStick.curves.vertical.Find(x => x.id == "1");
                deflection.VerticalPoint[0].TravelDistance = Convert.ToUInt16(point.travel);     // travel distance
                deflection.VerticalPoint[0].NewValue = Convert.ToUInt16(point.value);            // new value
            }

            if (currStick.curves.vertical.Exists(x => x.id == "2"))           // point id=2
            {
                reWASDConfigXML_1_1.point point = currStick.curves.vertical.Find(x => x.id == "2");
                deflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16(point.travel);     // travel distance
                deflection.VerticalPoint[2].NewValue = Convert.ToUInt16(point.value);            // new value
            }


            deflection.HorizontalPoint[1] = deflection.HorizontalPoint[0];      // duplicate coordinates of the previous point
            deflection.HorizontalPoint[3] = deflection.HorizontalPoint[2];      // duplicate coordinates of the previous point

            deflection.VerticalPoint[1] = deflection.VerticalPoint[0];          // duplicate coordinates of the previous point
            deflection.VerticalPoint[3] = deflection.VerticalPoint[2];          // duplicate coordinates of the previous point

            return deflection;
        }

        /// <summary>
        /// Get stick zone threshold values
        /// </summary>
        private void GetStickZones(reWASDConfigXML_1_1.common currNode, ref ushort[] thresholds)
        {
            reWASDConfigXML_1_1.stick currStick;
            reWASDConfigXML_1_1.zone currZone;

            #region STICK LEFT
            currStick = GetStick(currNode, stickName.left, false);
            if (currStick != null)
            {
                ushort zoneValue;

                currZone = GetStickZone(currStick, zoneName.low, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[0].Offset + 0] = zoneValue;
                }

                currZone = GetStickZone(currStick, zoneName.med, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[0].Offset + 1] = zoneValue;
                }

                currZone = GetStickZone(currStick, zoneName.high, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[0].Offset + 2] = zoneValue;
                }
            }
            #endregion

            #region STICK RIGHT
            currStick = GetStick(currNode, stickName.right, false);
            if (currStick != null)
            {
                ushort zoneValue;

                currZone = GetStickZone(currStick, zoneName.low, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[1].Offset + 0] = zoneValue;
                }

                currZone = GetStickZone(currStick, zoneName.med, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[1].Offset + 1] = zoneValue;
                }

                currZone = GetStickZone(currStick, zoneName.high, false);       // Y - default null, no created
                if (!string.IsNullOrEmpty(currZone?.value))
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[1].Offset + 2] = zoneValue;
                }
            }
            #endregion
        }

        /// <summary>
        /// Get trigger zone threshold values
        /// </summary>
        private void GetTriggerZones(reWASDConfigXML_1_1.common currNode, ref ushort[] thresholds)
        {
            reWASDConfigXML_1_1.trigger currTrigger;
            reWASDConfigXML_1_1.zone currZone;

            #region LEFT TRIGGER
            currTrigger = GetTrigger(currNode, triggerName.left, false);
            if (currTrigger != null)
            {
                ushort zoneValue;

                currZone = GetTriggerZone(currTrigger, zoneName.low, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_low_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[2].Offset + 0] = zoneValue;
                }

                currZone = GetTriggerZone(currTrigger, zoneName.med, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_med_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[2].Offset + 1] = zoneValue;
                }

                currZone = GetTriggerZone(currTrigger, zoneName.high, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_high_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[2].Offset + 2] = zoneValue;
                }
            }
            #endregion

            #region RIGHT TRIGGER
            currTrigger = GetTrigger(currNode, triggerName.right, false);
            if (currTrigger != null)
            {
                ushort zoneValue;
                currZone = GetTriggerZone(currTrigger, zoneName.low, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_low_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[3].Offset + 0] = zoneValue;
                }

                currZone = GetTriggerZone(currTrigger, zoneName.med, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_med_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[3].Offset + 1] = zoneValue;
                }

                currZone = GetTriggerZone(currTrigger, zoneName.high, false);   // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_high_dual. See also BDD text.
                {
                    zoneValue = Convert.ToUInt16(currZone.value);
                    thresholds[(int)THRESHOLD_DESCRIPTIONS[3].Offset + 2] = zoneValue;
                }
            }
            #endregion
        }

        private reWASDConfigXML_1_1.trigger GetTrigger(reWASDConfigXML_1_1.common currNode, triggerName eTriggerName, bool createIfNotExist = true)
        {
            if (!currNode.trigger.Exists(x => x.name == eTriggerName))
            {
                if (createIfNotExist)
                    currNode.trigger.Add(new trigger() { name = eTriggerName });
                else
                    return null;    // nothing to return                
            }

            return currNode.trigger.Find(x => x.name == eTriggerName);
        }

        private reWASDConfigXML_1_1.zone GetTriggerZone(reWASDConfigXML_1_1.trigger currTrigger, zoneName eZoneName, bool createIfNotExist = true)
        {
            if (!currTrigger.zones.Exists(x => x.name == eZoneName))
            {
                if (createIfNotExist)
                    currTrigger.zones.Add(new zone() { name = eZoneName });
                else
                    return null;    // nothing to return                
            }

            return currTrigger.zones.Find(x => x.name == eZoneName);
        }

        private reWASDConfigXML_1_1.stick GetStick(reWASDConfigXML_1_1.common currNode, stickName eStickName, bool createIfNotExist = true)
        {
            if (!currNode.stick.Exists(x => x.name == eStickName))
            {
                if (createIfNotExist)
                    currNode.stick.Add(new stick() { name = eStickName });
                else
                    return null;    // nothing to return                
            }

            return currNode.stick.Find(x => x.name == eStickName);
        }

        private reWASDConfigXML_1_1.stickAxis GetStickAxis(reWASDConfigXML_1_1.stick currStick, axisName eAxisName, bool createIfNotExist = true)
        {
            if (!currStick.analog.axis.Exists(x => x.name == eAxisName))
                if (createIfNotExist)
                    currStick.analog.axis.Add(new stickAxis() { name = eAxisName });
                else
                    return null;    // nothing to return

            return currStick.analog.axis.Find(x => x.name == eAxisName);
        }

        private reWASDConfigXML_1_1.zone GetStickZone(reWASDConfigXML_1_1.stick currStick, zoneName eZoneName, bool createIfNotExist = true)
        {
            if (!currStick.zones.Exists(x => x.name == eZoneName))
                if (createIfNotExist)
                    currStick.zones.Add(new zone() { name = eZoneName });
                else
                    return null;    // nothing to return

            return currStick.zones.Find(x => x.name == eZoneName);
        }

        private reWASDConfigXML_1_1.direction GetStickDirection(reWASDConfigXML_1_1.stick currStick, directionName eDirectionName, bool createIfNotExist = true)
        {
            if (!currStick.analog.direction.Exists(x => x.name == eDirectionName))
                if (createIfNotExist)
                    currStick.analog.direction.Add(new direction() { name = eDirectionName });
                else
                    return null;    // nothing to return

            return currStick.analog.direction.Find(x => x.name == eDirectionName);
        }

        private void ReadAnalogKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList)
        {

            for (int nKey = 0; nKey < keyList.Count; nKey++)
            {
                if (nKey < 4)   // protect from many keys on one button - MUST BE NO MORE THEN MAX AMOUNT OF CODES SUPPORTED (4) - OTHER WILL BE IGNORED
                {
                    keyBytes[nKey] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[nKey].name.ToString()
                                                                                                       || item.AltDescription == keyList[nKey].name.ToString()));
                }
            }

        }

        private void ReadTriggerAnalogKeyBytes(ref byte[] keyBytes, List<triggerAnalogMappingKey> keyList)
        {

            for (int nKey = 0; nKey < keyList.Count; nKey++)
            {
                if (nKey < 4)   // protect from many keys on one button - MUST BE NO MORE THEN MAX AMOUNT OF CODES SUPPORTED (4) - OTHER WILL BE IGNORED
                {
                    keyBytes[nKey] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[nKey].name.ToString()
                                                                                                       || item.AltDescription == keyList[nKey].name.ToString()));
                }
            }

        }

        private void ReadZoneKeyBytes(ref byte[] keyBytes, List<zoneMappingKey> keyList)
        {

            for (int nKey = 0; nKey < keyList.Count; nKey++)
            {
                if (nKey < 4)   // protect from many keys on one button - MUST BE NO MORE THEN MAX AMOUNT OF CODES SUPPORTED (4) - OTHER WILL BE IGNORED
                {
                    keyBytes[nKey] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[nKey].name.ToString()
                                                                                                       || item.AltDescription == keyList[nKey].name.ToString()));
                }
            }

        }

        private void ReadButtonKeyBytes(ref byte[] keyBytes, List<mappingKey> keyList)
        {

            for (int nKey = 0; nKey < keyList.Count; nKey++)
            {
                if (nKey < 4)   // protect from many keys on one button - MUST BE NO MORE THEN MAX AMOUNT OF CODES SUPPORTED (4) - OTHER WILL BE IGNORED
                {
                    keyBytes[nKey] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == keyList[nKey].name.ToString()
                                                                                                       || item.AltDescription == keyList[nKey].name.ToString()));
                }
            }
        }

        private void ReadStickDirectionKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode,
            stickName eStickName, directionName eDirectionName,
            ref string mappingDescription)
        {
            reWASDConfigXML_1_1.stick currStick;
            reWASDConfigXML_1_1.direction currDirection;

            currStick = GetStick(currNode, eStickName, false); // not create if not exist
            if (currStick != null)
            {
                currDirection = GetStickDirection(currStick, eDirectionName, false);
                if (currDirection != null)
                {
                    ReadAnalogKeyBytes(ref keyBytes, currDirection.mapping.key);
                    mappingDescription = currDirection.mapping.description;
                }
            }
        }

        private void ReadStickZoneKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode,
            stickName eStickName, zoneName eZoneName,
            ref string mappingDescription)
        {
            reWASDConfigXML_1_1.stick currStick;
            reWASDConfigXML_1_1.zone currZone;

            currStick = GetStick(currNode, eStickName, false); // not create if not exist
            if (currStick != null)
            {
                currZone = GetStickZone(currStick, eZoneName, false);
                if (currZone != null)
                {
                    ReadZoneKeyBytes(ref keyBytes, currZone.mapping.key);
                    mappingDescription = currZone.mapping.description;
                }
            }
        }

        private void ReadTriggerZoneKeyBytes(ref byte[] keyBytes, reWASDConfigXML_1_1.common currNode,
            triggerName eTriggerName, zoneName eZoneName,
            ref string mappingDescription)
        {
            reWASDConfigXML_1_1.trigger currTrigger;
            reWASDConfigXML_1_1.zone currZone;

            currTrigger = GetTrigger(currNode, eTriggerName, false);   // not create if not exist
            if (currTrigger != null)
            {
                currZone = GetTriggerZone(currTrigger, eZoneName, false);
                if (currZone != null)
                {
                    ReadZoneKeyBytes(ref keyBytes, currZone.mapping.key);
                    mappingDescription = currZone.mapping.description;
                }
            }
        }

        private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, reWASDConfigXML_1_1.button currButton, bool mainBinding = true)
        {
            GamepadButtonDescription result = currDescr;

            if (mainBinding && !string.IsNullOrEmpty(currButton.mapping.hardware.id)) // mainBinding
            {
                if (currButton.mapping.hardware.id == "unmap") // map to unmapped button
                {
                    result = GamepadButtonDescription.Unmapped;
                }
                else // Note: In case we read config from the file, we have just a button code, but not the description, should find ID 
                {
                    result = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (ushort)item.Button == Convert.ToUInt16(currButton.mapping.hardware.id));
                }
            }

            return result;
        }

        private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription)
        {
            bool isRemap = !curButtonDescription.Equals(remappedToButtonDescription);

            // NOTE: a paddle that is not actually remapped is not counted as a remap
            if (isRemap && (XBUtils.IsPaddle(curButtonDescription) && !XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription)))
            {
                isRemap = false;
            }

            return isRemap;
        }

        private bool ReadBaseGamepadBindingCollection(reWASDConfigXML_1_1.common currNode, BaseXBBindingCollection bindings,
                                                ShiftModificatorDictionary shiftModificators, bool mainBinding = true)
        {
            bool dataExists = false;

            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;   // DEFAULT is used in old presets
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;   // DEFAULT is used in old presets

            // All buttons exist in XML file,so read them all
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))
            {
                if (button == GamepadButton.BTN_EMPTY) // Null button skipped
                    continue;

                GamepadButtonDescription curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                                                            item => item.Button == button);
                if (curButtonDescription == null)
                    continue;

                string mappingDescription = "";
                byte[] keyBytes = new byte[4];   // KEY_COUNT = 4

                GamepadButtonDescription controllerButtonDescription = curButtonDescription;   // hardware button REMAP may be readed below

                if ((curButtonDescription.Button >= GamepadButton.BTN_LEFT_THUMBSTICK_UP) &&
                    (curButtonDescription.Button <= GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                    ||
                    (curButtonDescription.Button == GamepadButton.BUTTON_9) ||
                    (curButtonDescription.Button == GamepadButton.BUTTON_10)
                    )
                {
                    if (curButtonDescription.Button == GamepadButton.BUTTON_9)
                    {
                        reWASDConfigXML_1_1.stick currStick = GetStick(currNode, stickName.left, false);   // do not create if not exist
                        if (currStick != null)
                        {
                            ReadButtonKeyBytes(ref keyBytes, currStick.button.mapping.key);
                            mappingDescription = currStick.button.mapping.description;

                            controllerButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currStick.button, mainBinding);
                        };
                    }

                    if (curButtonDescription.Button == GamepadButton.BUTTON_10)
                    {
                        reWASDConfigXML_1_1.stick currStick = GetStick(currNode, stickName.right, false);   // do not create if not exist
                        if (currStick != null)
                        {
                            ReadButtonKeyBytes(ref keyBytes, currStick.button.mapping.key);
                            mappingDescription = currStick.button.mapping.description;

                            controllerButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currStick.button, mainBinding);
                        }
                    }

                    // Thresholds
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.low, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.med, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.left, zoneName.high, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.low, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.med, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                    {
                        ReadStickZoneKeyBytes(ref keyBytes, currNode, stickName.right, zoneName.high, ref mappingDescription);
                    }
                    // Directions
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.up, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.down, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.left, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.left, directionName.right, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.up, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.down, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.left, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                    {
                        ReadStickDirectionKeyBytes(ref keyBytes, currNode, stickName.right, directionName.right, ref mappingDescription);
                    }

                } else if (
                      (curButtonDescription.Button >= GamepadButton.BTN_LEFT_TRIGGER_LOW) &&
                      (curButtonDescription.Button <= GamepadButton.BTN_RIGHT_TRIGGER)
                    )
                {
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER)
                    {
                        reWASDConfigXML_1_1.trigger currTrigger = GetTrigger(currNode, triggerName.left, false);   // do not create if not exist
                        if (currTrigger != null)
                        {
                            if (currTrigger.analog.mapping.key.Count > 0)   // analog mode, UseAnalog = true
                            {
                                ReadTriggerAnalogKeyBytes(ref keyBytes, currTrigger.analog.mapping.key);
                                mappingDescription = currTrigger.analog.mapping.description;
                            }
                            else
                            {
                                ReadButtonKeyBytes(ref keyBytes, currTrigger.button.mapping.key);
                                mappingDescription = currTrigger.button.mapping.description;
                            }
                            controllerButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currTrigger.button, mainBinding);
                        }
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                    {
                        reWASDConfigXML_1_1.trigger currTrigger = GetTrigger(currNode, triggerName.right, false);   // do not create if not exist
                        if (currTrigger != null)
                        {
                            if (currTrigger.analog.mapping.key.Count > 0)   // analog mode, UseAnalog = true
                            {
                                ReadTriggerAnalogKeyBytes(ref keyBytes, currTrigger.analog.mapping.key);
                                mappingDescription = currTrigger.analog.mapping.description;
                            }
                            else
                            {
                                ReadButtonKeyBytes(ref keyBytes, currTrigger.button.mapping.key);
                                mappingDescription = currTrigger.button.mapping.description;
                            }

                            controllerButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currTrigger.button, mainBinding);
                        }
                    }

                    // Trigger zones
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.low, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.med, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.left, zoneName.high, ref mappingDescription);
                    }

                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.low, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.med, ref mappingDescription);
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                    {
                        ReadTriggerZoneKeyBytes(ref keyBytes, currNode, triggerName.right, zoneName.high, ref mappingDescription);
                    }

                }
                else if (
                      currNode.button.Exists(x => x.id == ((ushort)curButtonDescription.Button).ToString())
                      )
                {
                    reWASDConfigXML_1_1.button currButton = currNode.button.Find(x => x.id == ((ushort)curButtonDescription.Button).ToString());

                    ReadButtonKeyBytes(ref keyBytes, currButton.mapping.key);
                    mappingDescription = currButton.mapping.description;
                    controllerButtonDescription = ReadButtonHardwareRemap(curButtonDescription, currButton, mainBinding);
                }

                if ((keyBytes[0] != 0) || // the actual design (it may be changed later) designates that if the first key is 0, the key combination is NOT MAPPED at all, so to read the info we check the first key
                    IsHardwareRemap(curButtonDescription, controllerButtonDescription)) // or hardware remaped, so to read the info we check the RemappedTo
                {
                    dataExists = true; // a remap required
                }

                // Converting key codes to the Macro
                // Important note: it is assumed that mixing modifiers (codes 240-247) and
                // key codes is not allowed so the macro that will result from this method will contain EITHER
                // only modifiers OR non-modifier keys  
                byte first = keyBytes[0];
                for (int nKey = 1; nKey < 4; nKey++) // Check all keys except the first
                {
                    if (keyBytes[nKey] != 0)
                    {
                        if ((keyBytes[nKey] < 240)   // a non-modifier key
                            || (keyBytes[nKey] > 247))
                        {
                            if ((first >= 240)
                                && (first <= 247)) // the key before was a modifier
                            {
                                first = keyBytes[nKey];
                            }
                            else // more than one non-modifier key
                            {
                                first = 0;
                                break;
                            }
                        }
                    }
                }

                MacroSequence macro = null;
                if ((first < 240)
                    || (first > 247))
                {
                    macro = new MacroSequence(button, MacroSequenceType.HoldUntilRelease, ActivatorType.Single);
                    macro.KeyDelaySilentChange = 10;

                    for (int nKey = 0; nKey < 4; nKey++)
                    {
                        if (keyBytes[nKey] != 0)
                        {
                            if (first == 0)
                            {
                                if ((keyBytes[nKey] < 240)
                                    || (keyBytes[nKey] > 247))
                                {
                                    macro.Add(new MacroKeyBinding(keyBytes[nKey], MacroKeyType.Down));
                                    if (nKey > 0)
                                    {
                                        macro.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    }
                                }
                            }
                        }
                    }
                }

                // MUST BE CREATED BEFORE the activator is assigned
                bindings[button] = new XBBinding(bindings, curButtonDescription, controllerButtonDescription);

                // Single activator is used by default
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] =
                    new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, macro,
                    KeyScanCodeV2.GetKeyScanCodeByIndex(first), mappingDescription);

            } // foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))

            return dataExists;
        }

        private bool ReadBindings(reWASDConfigXML_1_1.rewasd reWASDconfig, MainXBBindingCollection bindings)
        {
            bool dataExists = false;

            // Creation of the default shift modificators collection - it corresponds the MainXBBindingCollection.ShiftXBBindingCollections.Count
            ShiftModificatorDictionary shiftModificators = CreateDefaultShiftModificatorsCollection();

            ushort[] TRIGGERTHRESHOLD = GeneratorUtils.CreateInitializedArray<ushort>(18);


            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            #region STICKS DEFLECTION
            reWASDConfigXML_1_1.stick currStick = GetStick(reWASDconfig.common, stickName.left, false);   // LEFT
            reWASDConfigXML_1_1.stick currStickRight = GetStick(reWASDconfig.common, stickName.right, false);   // RIGHT

            if (currStick != null)
            {
                bindings.LeftStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(currStick));
            }

            if (currStickRight != null)
            {
                bindings.RightStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(currStickRight));
            }
            #endregion

            #region XINPUT values
            bindings.MouseSensitivity = 4;
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_sensitivity?.value))
            {
                ushort mouseSesitivity = Convert.ToUInt16(reWASDconfig.config.mouse_sensitivity.value);
                if ((mouseSesitivity > 0) && (mouseSesitivity <= 16))
                    bindings.MouseSensitivity = mouseSesitivity;
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_deflection?.value))
            {
                ushort mouseDefl = Convert.ToUInt16(reWASDconfig.config.mouse_deflection.value);
                if ((mouseDefl > 0) && (mouseDefl <= 16))
                    bindings.MouseDeflection = mouseDefl;
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.wheel_deflection?.value))
            {
                ushort wheelDefl = Convert.ToUInt16(reWASDconfig.config.wheel_deflection.value);
                if ((wheelDefl > 0) && (wheelDefl <= 16))
                    bindings.WheelDeflection = wheelDefl;
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.mouse_acceleration?.value))
            {
                ushort mouseAccl = Convert.ToUInt16(reWASDconfig.config.mouse_acceleration.value);
                if ((mouseAccl > 0) && (mouseAccl <= 16))
                    bindings.MouseAcceleration = mouseAccl;
            }

            if (bindings.ProcessNames == null)
            {
                bindings.ProcessNames = new List<string>();
            }

            // Getting exe name from the preset
            bindings.ProcessNames.Clear();
            if (!string.IsNullOrEmpty(reWASDconfig.config.process_name?.Value))
            {
                string buffer = reWASDconfig.config.process_name.Value;
                int start = 0;
                int end = 0;

                do
                {
                    end = buffer.IndexOf(';', start);

                    if (end >= 0)
                    {
                        bindings.ProcessNames.Add(buffer.Substring(start, end - start).Trim());
                        start = end + 1;
                    }
                    else
                    {
                        if (start < buffer.Length)
                            bindings.ProcessNames.Add(buffer.Substring(start, buffer.Length - start).Trim());
                    }
                } while (end >= 0);
            }

            if (!string.IsNullOrEmpty(reWASDconfig.config.comment?.Value))
                bindings.Comment = reWASDconfig.config.comment.Value;

            if (!string.IsNullOrEmpty(reWASDconfig.config.app_name?.Value))
            {
                bindings.AppName = reWASDconfig.config.app_name.Value;
            }
            else
            {
                if (!string.IsNullOrEmpty(bindings.Comment) &&
                    bindings.Comment.StartsWith("Custom configuration to play "))
                {
                    string buffer = bindings.Comment;
                    bindings.AppName = buffer.Remove(0, "Custom configuration to play ".Length);
                }
                else
                {
                    bindings.AppName = "Game";
                }
            }
            if (!string.IsNullOrEmpty(reWASDconfig.config.author?.Value))
                bindings.Author = reWASDconfig.config.author.Value;
            #endregion

            #region THRESHOLD VALUES READING
            #region THRESHOLD VALUES READING
            GetStickZones(reWASDconfig.common, ref TRIGGERTHRESHOLD);
            GetTriggerZones(reWASDconfig.common, ref TRIGGERTHRESHOLD);
            #endregion
            /*
            Triggers and sticks share the same range of values from 0 to 32767.
            1. On left stick and right stick, the configurator elements should have a different range - from 0 to 16000, since for game/startup 
            pad it is just noticeable that a stick has worked. We already have this implemented and calculate values between 0 to 16000.
            2. For triggers, on the other hand, this range is not suitable.It is necessary to use the full 0 - 32767 range here.
            */

            // V2 - if any zone is not set - assuming default value

            for (int n = 0; n < THRESHOLD_DESCRIPTIONS.Length; n++)
            {
                int m = 0;
                List<ushort> x = new List<ushort>(3);

                switch (THRESHOLD_DESCRIPTIONS[n].Description)
                {
                    case "LeftStickZones":
                        currStick = GetStick(reWASDconfig.common, stickName.left, false);
                        if (currStick != null)
                        {
                            reWASDConfigXML_1_1.zone currZone;
                            currZone = GetStickZone(currStick, zoneName.low, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(7849);
                            }
                            else
                                x.Add(7849);

                            currZone = GetStickZone(currStick, zoneName.med, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(16155);
                            }
                            else
                                x.Add(16155);

                            currZone = GetStickZone(currStick, zoneName.high, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(24461);
                            }
                            else
                                x.Add(24461);
                        }
                        if (x.Count == 0)
                        {
                            x.Add(7849);
                            x.Add(16155);
                            x.Add(24461);
                        }
                        break;

                    case "RightStickZones":
                        currStickRight = GetStick(reWASDconfig.common, stickName.right, false);
                        if (currStickRight != null)
                        {
                            reWASDConfigXML_1_1.zone currZone;
                            currZone = GetStickZone(currStickRight, zoneName.low, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(8689);
                            }
                            else
                                x.Add(8689);

                            currZone = GetStickZone(currStickRight, zoneName.med, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(16715);
                            }
                            else
                                x.Add(16715);

                            currZone = GetStickZone(currStickRight, zoneName.high, false);       // Y - default null, no created
                            if (!string.IsNullOrEmpty(currZone?.value))
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(24741);
                            }
                            else
                                x.Add(24741);
                        }
                        if (x.Count == 0)
                        {
                            x.Add(8689);
                            x.Add(16715);
                            x.Add(24741);
                        }
                        break;

                    case "LeftTriggerZones":
                        reWASDConfigXML_1_1.trigger currTrigger;
                        currTrigger = GetTrigger(reWASDconfig.common, triggerName.left, false);
                        if (currTrigger != null)
                        {
                            reWASDConfigXML_1_1.zone currZone;
                            currZone = GetTriggerZone(currTrigger, zoneName.low, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_low_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(30);
                            }
                            else
                                x.Add(30);

                            currZone = GetTriggerZone(currTrigger, zoneName.med, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_med_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(361);
                            }
                            else
                                x.Add(361);

                            currZone = GetTriggerZone(currTrigger, zoneName.high, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_high_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(692);
                            }
                            else
                                x.Add(692);
                        }
                        if (x.Count == 0)
                        {
                            x.Add(30);
                            x.Add(361);
                            x.Add(692);
                        }
                        break;

                    case "RightTriggerZones":
                        currTrigger = GetTrigger(reWASDconfig.common, triggerName.right, false);
                        if (currTrigger != null)
                        {
                            reWASDConfigXML_1_1.zone currZone;
                            currZone = GetTriggerZone(currTrigger, zoneName.low, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_low_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(30);
                            }
                            else
                                x.Add(30);

                            currZone = GetTriggerZone(currTrigger, zoneName.med, false);    // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_med_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(361);
                            }
                            else
                                x.Add(361);

                            currZone = GetTriggerZone(currTrigger, zoneName.high, false);   // Note: if there is no such xml node - that means the value is default and in this case the UseAnalog value is false.
                            if (!string.IsNullOrEmpty(currZone?.value))                     // Note: if there is such an xml node - it means that the value has been set by the user and in this case we know that the master or dual mode has been used, the settings will look like this: analog_trigger_threshold_high_dual. See also BDD text.
                            {
                                ushort zoneValue = Convert.ToUInt16(currZone.value);
                                if (zoneValue > 0 && zoneValue <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                                    x.Add(zoneValue);
                                else
                                    x.Add(692);
                            }
                            else
                                x.Add(692);
                        }
                        if (x.Count == 0)
                        {
                            x.Add(30);
                            x.Add(361);
                            x.Add(692);
                        }
                        break;
                    default:
                        break;
                }

                if (x.Count > 3)
                    throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[n].Description);
                x.Sort();
                foreach (ushort i in x)
                {
                    TRIGGERTHRESHOLD[THRESHOLD_DESCRIPTIONS[n].Offset + m] = i;
                    m++;
                }
                for (; m < 3; m++)
                {
                    if (TRIGGERTHRESHOLD[THRESHOLD_DESCRIPTIONS[n].Offset +
                        m - 1] <= THRESHOLD_DESCRIPTIONS[n].MaxValue)
                    {
                        TRIGGERTHRESHOLD[THRESHOLD_DESCRIPTIONS[n].Offset +
                            m] = TRIGGERTHRESHOLD[THRESHOLD_DESCRIPTIONS[n].Offset +
                            m - 1];
                    }
                }
            }
            TRIGGERTHRESHOLD[12] = TRIGGERTHRESHOLD[0];
            TRIGGERTHRESHOLD[13] = TRIGGERTHRESHOLD[1];
            TRIGGERTHRESHOLD[14] = TRIGGERTHRESHOLD[2];
            TRIGGERTHRESHOLD[15] = TRIGGERTHRESHOLD[3];
            TRIGGERTHRESHOLD[16] = TRIGGERTHRESHOLD[4];
            TRIGGERTHRESHOLD[17] = TRIGGERTHRESHOLD[5];
            #endregion

            #region BINDINGS LIST READING
            if (ReadBaseGamepadBindingCollection(reWASDconfig.common, bindings, shiftModificators, true))
                dataExists = true;
            #endregion

            #region INVERT VALUES READING
            if (currStick != null)
            {
                reWASDConfigXML_1_1.stickAxis currStickAxis = GetStickAxis(currStick, axisName.y, false);
                if (currStickAxis != null)
                {
                    if (currStickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_y))
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    }
                }
                currStickAxis = GetStickAxis(currStick, axisName.x, false);
                if (currStickAxis != null)
                {
                    if (currStickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_x))
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    }
                }
            }
            if (currStickRight != null)
            {
                reWASDConfigXML_1_1.stickAxis currStickAxis = GetStickAxis(currStickRight, axisName.y, false);
                if (currStickAxis != null)
                {
                    if (currStickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_y))
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    }
                }
                currStickAxis = GetStickAxis(currStickRight, axisName.x, false);
                if (currStickAxis != null)
                {
                    if (currStickAxis.mapping.hardware.id == GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_x))
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    }
                }
            }
            #endregion

            #region SHIFT BINDINGS
            //MUST BE HERE AFTER bindings.LeftStickDirectionalGroup and bindings.RightStickDirectionalGroup readed


            if (reWASDconfig.shifts.Count > 0)
            {
                int nBindings = 0;

                foreach (shift currShift in reWASDconfig.shifts)
                {
                    if (nBindings >= 4)     // only 4 shift sets are allowed
                        break;

                    // Reading gamepad button ID
                    if (!string.IsNullOrEmpty(currShift.button_id))
                    {
                        GamepadButtonDescription controllerButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (ushort)item.Button == Convert.ToUInt16(currShift.button_id));
                        if (controllerButtonDescription == null || !controllerButtonDescription.Button.IsShiftModifierable()) // a button that cannot be a shift modifier becomes NotSelected
                            controllerButtonDescription = GamepadButtonDescription.NotSelected;

                        shiftModificators[(ShiftModificatorNum)nBindings].GamepadButton = controllerButtonDescription.Button;

                        // As soon as the Shift Modifier in use assignment initiated - unassign it from the buttons in Non-shift settings
                        foreach (XBBinding item in bindings.ButtonMappings)
                        {
                            if (item.GamepadButton.Equals(controllerButtonDescription.Button))
                            {
                                // unasign the modifier with the scan key
                                item.SingleActivator.MappedKey = KeyScanCodeV2.NoMap;
                            }
                        }
                    }

                    if (nBindings < bindings.ShiftXBBindingCollections.Count)
                    {
                        // Reading other buttons, axes, zones
                        if (ReadBaseGamepadBindingCollection(currShift, bindings.ShiftXBBindingCollections[nBindings], shiftModificators, false))
                            dataExists = true;
                    }

                    nBindings++;
                } // / foreach (shift currShift in Shifts)
            } // if (rewasd.shifts.Count > 0)


            foreach (ShiftXBBindingCollection item in bindings.ShiftXBBindingCollections)
            {
                bool isLeftStickDirectionsDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(item.LeftStickDirectionalGroup, Stick.Left);
                bool isRightStickDirectionsDefaultHwRemap = XBUtils.IsStickDirectionDefaultHwRemap(item.RightStickDirectionalGroup, Stick.Right);
                bool isLeftButtonDefaultRemap = item[GamepadButton.BUTTON_9].RemapedTo.Equals(GamepadButtonDescription.LeftStickClick);
                bool isRightButtonDefaultRemap = item[GamepadButton.BUTTON_10].RemapedTo.Equals(GamepadButtonDescription.RightStickClick);

                bool isLeftWasdToHWRemap = isLeftStickDirectionsDefaultHwRemap && isLeftButtonDefaultRemap;
                bool isRightWasdToHwRemap = isRightStickDirectionsDefaultHwRemap && isRightButtonDefaultRemap;

                if (isLeftWasdToHWRemap)
                {
                    // We don't copy L & R
                    if (bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                        item.CopyInheritedValuesFromMainLeftStick();
                }
                if (isRightWasdToHwRemap)
                {
                    if (bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                        item.CopyInheritedValuesFromMainRightStick();
                }

                #region SHIFT INVERSION
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped)
                {
                    LeftStickDirectionalGroup leftGroup = item.LeftStickDirectionalGroup;
                    RightStickDirectionalGroup rightGroup = item.RightStickDirectionalGroup;

                    // Taking temporary values
                    GamepadButtonDescription originalLeftStickLeftValue = leftGroup.LeftDirectionValue.RemapedTo;
                    GamepadButtonDescription originalLeftStickUpValue = leftGroup.UpDirectionValue.RemapedTo;
                    GamepadButtonDescription originalLeftStickRightValue = leftGroup.RightDirectionValue.RemapedTo;
                    GamepadButtonDescription originalLeftStickDownValue = leftGroup.DownDirectionValue.RemapedTo;
                    GamepadButtonDescription originalLeftStickClickValue = item[GamepadButton.BUTTON_9].RemapedTo;

                    if (bindings.IsLeftStickSwapped && isLeftWasdToHWRemap)
                    {
                        if (isRightWasdToHwRemap)
                        {
                            // Changing the directions of the Left stick
                            leftGroup.LeftDirectionValue.RemapedTo = rightGroup.LeftDirectionValue.RemapedTo;
                            leftGroup.UpDirectionValue.RemapedTo = rightGroup.UpDirectionValue.RemapedTo;
                            leftGroup.RightDirectionValue.RemapedTo = rightGroup.RightDirectionValue.RemapedTo;
                            leftGroup.DownDirectionValue.RemapedTo = rightGroup.DownDirectionValue.RemapedTo;
                            item[GamepadButton.BUTTON_9].RemapedTo = item[GamepadButton.BUTTON_10].RemapedTo;
                        }
                        else
                        {
                            // Changing the directions of the Left stick
                            leftGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            leftGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            leftGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            leftGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                            item[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }

                    if (bindings.IsRightStickSwapped && isRightWasdToHwRemap)
                    {
                        if (isLeftWasdToHWRemap)
                        {
                            // Changing the directions of the Right stick
                            rightGroup.LeftDirectionValue.RemapedTo = originalLeftStickLeftValue;
                            rightGroup.UpDirectionValue.RemapedTo = originalLeftStickUpValue;
                            rightGroup.RightDirectionValue.RemapedTo = originalLeftStickRightValue;
                            rightGroup.DownDirectionValue.RemapedTo = originalLeftStickDownValue;
                            item[GamepadButton.BUTTON_10].RemapedTo = originalLeftStickClickValue;
                        }
                        else
                        {
                            // Changing the directions of the Right stick
                            rightGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            rightGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            rightGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            rightGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            item[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }

                // Inversion is applied only when the stick keeps its default hardware remap
                if (isLeftWasdToHWRemap)
                {
                    if (bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted)
                    {
                        // Changing the directions of the Left stick
                        if (bindings.IsLeftStickXInverted)
                        {
                            item.LeftStickDirectionalGroup.InvertStickX(false, true);
                        }
                        if (bindings.IsLeftStickYInverted)
                        {
                            item.LeftStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }
                if (isRightWasdToHwRemap)
                {
                    if (bindings.IsRightStickXInverted || bindings.IsRightStickYInverted)
                    {
                        // Changing the directions of the Right stick
                        if (bindings.IsRightStickXInverted)
                        {
                            item.RightStickDirectionalGroup.InvertStickX(false, true);
                        }
                        if (bindings.IsRightStickYInverted)
                        {
                            item.RightStickDirectionalGroup.InvertStickY(false, true);
                        }
                    }
                }

                #endregion
            }
            #endregion

            #region UNNECESSARY VALUES CONVERSIONS
            XBUtils.ConvertTriggerThresholdsToNewRange(ref TRIGGERTHRESHOLD);
            #endregion

            bindings.LeftStickDirectionalGroup.XLow = TRIGGERTHRESHOLD[0];    // Write XMl readed zones data to the Bindings object
            bindings.LeftStickDirectionalGroup.XMed = TRIGGERTHRESHOLD[1];
            bindings.LeftStickDirectionalGroup.XHigh = TRIGGERTHRESHOLD[2];
            bindings.LeftStickDirectionalGroup.YLow = TRIGGERTHRESHOLD[12];
            bindings.LeftStickDirectionalGroup.YMed = TRIGGERTHRESHOLD[13];
            bindings.LeftStickDirectionalGroup.YHigh = TRIGGERTHRESHOLD[14];

            bindings.RightStickDirectionalGroup.XLow = TRIGGERTHRESHOLD[3];
            bindings.RightStickDirectionalGroup.XMed = TRIGGERTHRESHOLD[4];
            bindings.RightStickDirectionalGroup.XHigh = TRIGGERTHRESHOLD[5];
            bindings.RightStickDirectionalGroup.YLow = TRIGGERTHRESHOLD[15];
            bindings.RightStickDirectionalGroup.YMed = TRIGGERTHRESHOLD[16];
            bindings.RightStickDirectionalGroup.YHigh = TRIGGERTHRESHOLD[17];

            bindings.LeftTrigger.Low = TRIGGERTHRESHOLD[6];
            bindings.RightTrigger.Low = TRIGGERTHRESHOLD[9];

            return dataExists;
        }



        /// <summary>
        /// Get overall value of the node node (no parameters, included options or anything else)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="nodeName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetNodeValue(string fileName, string nodeName, out string value)
        {
            value = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(fileName);

                XmlNodeList list = doc.GetElementsByTagName(nodeName);
                if (list.Count > 0)
                {
                    value = list[0].InnerText;
                    return true;
                }
            }
            catch (Exception)
            {

            }

            return false;
        }


    }
}
