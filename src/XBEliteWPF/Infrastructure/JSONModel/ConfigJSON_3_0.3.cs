/*
 * Finds and, on request, builds the nodes of the nested 3.0 JSON config: a device's hardware, its
 * default or shift layers, and the triggers, sticks, analog buttons, vibration and zones under
 * them, plus the virtual gamepad, stick and mouse nodes. Most getters share one contract: with
 * createOnDemand true, any missing container or element is created and stored on its parent; with
 * false, the first missing level returns null. The Get*Hardware wrappers chain these getters with
 * createOnDemand false, so they only look things up. The last methods compute peripheral device
 * indexes and add single-button masks, recording each mask's condition in the shared
 * _maskItemConditionDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        ///     Get Device Hardware Trigger
        ///     LT or RT triggers
        /// </summary>
        /// <param name="defaultHardware">Hardware<see cref="reWASDConfigJSON_3_0.HardwareDeviceDefault" /></param>
        /// <param name="name">trigger name</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.TriggerElement JsonGetDeviceHardwareTrigger(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware
            , reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            // The non-short-circuit & joins two plain booleans, so it acts like && here. When the
            // caller passed null and creation is allowed, the new object goes back only through
            // the ref parameter; it is attached to nothing else, so the caller has to store it
            // where it belongs.
            if (defaultHardware == null & createOnDemand)
            {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }

            // Null can reach this point only when createOnDemand is false, so a read-only lookup
            // stops at the first missing level instead of throwing.
            if (defaultHardware == null)
            {
                return null;
            }

            // The list is stored on the hardware object itself, so later lookups on the same
            // object see it and any trigger added to it.
            if (defaultHardware.Triggers == null & createOnDemand)
            {
                defaultHardware.Triggers = new List<reWASDConfigJSON_3_0.TriggerElement>();
            }

            if (defaultHardware.Triggers == null)
            {
                return null;
            }

            // Trigger names act as keys. This method adds at most one element per name, and if the
            // list already holds several with one name, the Find below returns the first.
            if (!defaultHardware.Triggers.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                {
                    // Only Name is set. Every other trigger setting keeps its default until the
                    // caller fills it in.
                    defaultHardware.Triggers.Add(new reWASDConfigJSON_3_0.TriggerElement {Name = name});
                }
                else
                {
                    return null;
                }
            }

            // After the branch above, a matching element exists whenever createOnDemand is true,
            // so this Find cannot return null in that case.
            return defaultHardware.Triggers.Find(x => x.Name == name);
        }

        /// <summary>
        ///     Get Device Hardware Trigger
        ///     LT or RT triggers
        /// </summary>
        /// <param name="shiftHardware">Hardware<see cref="reWASDConfigJSON_3_0.HardwareDeviceShift"/></param>
        /// <param name="name">trigger name</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.TriggerElement JsonGetDeviceHardwareTrigger(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware,
            reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            // Same steps as the default-hardware overload, applied to a shift layer. A shift
            // object made here reaches the caller only through ref.
            if (shiftHardware == null & createOnDemand)
            {
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();
            }

            if (shiftHardware == null)
            {
                return null;
            }

            if (shiftHardware.Triggers == null & createOnDemand)
            {
                shiftHardware.Triggers = new List<reWASDConfigJSON_3_0.TriggerElement>();
            }

            if (shiftHardware.Triggers == null)
            {
                return null;
            }

            // As with the default layer, at most one trigger per name is added, and duplicates
            // already in the list resolve to the first match.
            if (!shiftHardware.Triggers.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                {
                    shiftHardware.Triggers.Add(new reWASDConfigJSON_3_0.TriggerElement {Name = name});
                }
                else
                {
                    return null;
                }
            }

            return shiftHardware.Triggers.Find(x => x.Name == name);
        }

        /// <summary>
        ///     Get trigger element at the specific device
        /// </summary>
        private reWASDConfigJSON_3_0.TriggerElement GetTriggerHardware(byte deviceIndex
            , ref reWASDConfigJSON_3_0.RewasdJson json, reWASDConfigJSON_3_0.LeftRightEnum leftRightName, bool isShift,
            ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            // Every helper below is called with createOnDemand false. A missing hardware list,
            // device, layer or trigger therefore yields null rather than a new node.
            if (json == null)
            {
                return null;
            }

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);
            if (devicesHardwareList != null)
            {
                var hardwareDevice = JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList);

                if (hardwareDevice != null)
                {
                    // isShift picks the branch: false reads the default layer and ignores
                    // shiftNum, true reads the shift layer chosen by shiftNum.
                    if (!isShift)
                    {
                        var defaultHardware = JsonGetDeviceHardwareDefault(ref hardwareDevice, false);

                        if (defaultHardware != null)
                        {
                            return JsonGetDeviceHardwareTrigger(ref defaultHardware, leftRightName, false);
                        }
                    }
                    else
                    {
                        // The shift number passed on is the enum's integer value plus one, so a
                        // value of 0 asks for shift 1. Every shift lookup in this file applies the
                        // same plus-one offset.
                        var shiftHardware = JsonGetDeviceHardwareShift(ref hardwareDevice, (int)shiftNum + 1, false);

                        if (shiftHardware != null)
                        {
                            return JsonGetDeviceHardwareTrigger(ref shiftHardware, leftRightName, false);
                        }
                    }
                }
            }

            // Every missing level on either branch falls through to this null.
            return null;
        }

        #region Vibration Calculate

        /// <summary>
        ///     Get Device Hardware Vibration List
        /// </summary>
        /// <param name="defaultHardware">Hardware <see cref="reWASDConfigJSON_3_0.HardwareDeviceDefault" /></param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.Vibration> JsonGetDeviceHardwareVibrationSettingsList
            (ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware
                , bool createOnDemand = true)
        {
            // A hardware object created here reaches the caller only through ref, as in the
            // trigger getters.
            if (defaultHardware == null & createOnDemand)
            {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }

            if (defaultHardware == null)
            {
                return null;
            }

            // The vibration list is stored on the hardware object, so entries the caller adds to
            // the returned list stay in the config.
            if (defaultHardware.Vibration == null & createOnDemand)
            {
                defaultHardware.Vibration = new List<reWASDConfigJSON_3_0.Vibration>();
            }

            if (defaultHardware.Vibration == null)
            {
                return null;
            }

            // The live list is returned, not a copy, so changes to it change the config.
            return defaultHardware.Vibration;
        }

        /// <summary>
        ///     Get Vibration Settings at the specific device
        /// </summary>
        private List<reWASDConfigJSON_3_0.Vibration> GetVibrationSettingsHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json)
        {
            // Read-only chain: each step passes createOnDemand false, and any gap in device,
            // hardware list or default layer returns null.
            if (json == null)
            {
                return null;
            }

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);
            if (devicesHardwareList != null)
            {
                var hardwareDevice = JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList);

                if (hardwareDevice != null)
                {
                    var defaultHardware = JsonGetDeviceHardwareDefault(ref hardwareDevice, false);

                    if (defaultHardware != null)
                    {
                        // Vibration is read only from the default layer; this method has no shift
                        // branch.
                        return JsonGetDeviceHardwareVibrationSettingsList(ref defaultHardware, false);
                    }
                }
            }

            return null;
        }

        #endregion

        #region Analog Button Calculate

        /// <summary>
        ///     Get Device Hardware AnalogButton
        /// </summary>
        /// <param name="defaultHardware">Hardware<see cref="reWASDConfigJSON_3_0.HardwareDeviceDefault" /></param>
        /// <param name="buttonId">AnalogButton ID</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.AnalogButtonElement JsonGetDeviceHardwareAnalogButton(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware
            , long buttonId, bool createOnDemand = true)
        {
            // A default hardware object created here is handed back only through ref and must be
            // stored by the caller.
            if (defaultHardware == null & createOnDemand)
            {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }

            if (defaultHardware == null)
            {
                return null;
            }

            if (defaultHardware.AnalogButtons == null & createOnDemand)
            {
                defaultHardware.AnalogButtons = new List<reWASDConfigJSON_3_0.AnalogButtonElement>();
            }

            if (defaultHardware.AnalogButtons == null)
            {
                return null;
            }

            // Buttons are matched by their long ButtonId. At most one element is added per id, and
            // with duplicates the Find below returns the first.
            if (!defaultHardware.AnalogButtons.Exists(x => x.ButtonId == buttonId))
            {
                if (createOnDemand)
                {
                    // The id is cast to GamepadButton only to look up a readable name. A null or
                    // empty result leaves Description unset.
                    var analogButton = new reWASDConfigJSON_3_0.AnalogButtonElement { ButtonId = buttonId };
                    var description =
                        XBUtils.GetGamepadButtonDescription((GamepadButton)buttonId);
                    if (!string.IsNullOrEmpty(description))
                    {
                        analogButton.Description = description;
                    }

                    // The new element goes into the live list, so the Find below returns this same
                    // instance.
                    defaultHardware.AnalogButtons.Add(analogButton);
                }
                else
                {
                    return null;
                }
            }

            return defaultHardware.AnalogButtons.Find(x => x.ButtonId == buttonId);
        }

        /// <summary>
        ///     Get Device Hardware AnalogButton
        /// </summary>
        /// <param name="shiftHardware">Hardware<see cref="reWASDConfigJSON_3_0.HardwareDeviceShift" /></param>
        /// <param name="buttonId">AnalogButton ID</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.AnalogButtonElement JsonGetDeviceHardwareAnalogButton(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware
            , long buttonId, bool createOnDemand = true)
        {
            if (shiftHardware == null & createOnDemand)
            {
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();
            }

            if (shiftHardware == null)
            {
                return null;
            }

            // The list is created on the shift object, so later lookups on it reuse it.
            if (shiftHardware.AnalogButtons == null & createOnDemand)
            {
                shiftHardware.AnalogButtons = new List<reWASDConfigJSON_3_0.AnalogButtonElement>();
            }

            if (shiftHardware.AnalogButtons == null)
            {
                return null;
            }

            // Unlike the default-layer overload, a button created here gets only its ButtonId and
            // no Description.
            if (!shiftHardware.AnalogButtons.Exists(x => x.ButtonId == buttonId))
            {
                if (createOnDemand)
                {
                    shiftHardware.AnalogButtons.Add(new reWASDConfigJSON_3_0.AnalogButtonElement { ButtonId = buttonId });
                }
                else
                {
                    return null;
                }
            }

            return shiftHardware.AnalogButtons.Find(x => x.ButtonId == buttonId);
        }

        /// <summary>
        ///     Get AnalogButton element at the specific device
        /// </summary>
        private reWASDConfigJSON_3_0.AnalogButtonElement GetAnalogButtonHardware(byte deviceIndex
            , ref reWASDConfigJSON_3_0.RewasdJson json, long buttonId, bool isShift,
            ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            // Read-only lookup: every helper is called with createOnDemand false, so nothing is
            // added to the config on this path.
            if (json == null)
            {
                return null;
            }

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);
            if (devicesHardwareList != null)
            {
                var hardwareDevice = JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList);

                if (hardwareDevice != null)
                {
                    if (!isShift)
                    {
                        var defaultHardware = JsonGetDeviceHardwareDefault(ref hardwareDevice, false);

                        if (defaultHardware != null)
                        {
                            return JsonGetDeviceHardwareAnalogButton(ref defaultHardware, buttonId, false);
                        }
                    }
                    else
                    {
                        // Same plus-one shift offset as in GetTriggerHardware: an enum value of 0
                        // selects shift 1.
                        var shiftHardware = JsonGetDeviceHardwareShift(ref hardwareDevice, (int)shiftNum + 1, false);

                        if (shiftHardware != null)
                        {
                            return JsonGetDeviceHardwareAnalogButton(ref shiftHardware, buttonId, false);
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region Sticks Calculate

        /// <summary>
        ///     Get Stick element at the specific device
        /// </summary>
        private reWASDConfigJSON_3_0.StickElement GetStickHardware(byte deviceIndex
            , ref reWASDConfigJSON_3_0.RewasdJson json, reWASDConfigJSON_3_0.StickEnum stickName, bool isShift,
            ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            // Mirrors GetTriggerHardware and GetAnalogButtonHardware, but resolves a stick by
            // StickEnum, still without creating anything.
            if (json == null)
            {
                return null;
            }

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);
            if (devicesHardwareList != null)
            {
                var hardwareDevice = JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList);

                if (hardwareDevice != null)
                {
                    if (!isShift)
                    {
                        var defaultHardware = JsonGetDeviceHardwareDefault(ref hardwareDevice, false);

                        if (defaultHardware != null)
                        {
                            // Both layer branches end in the matching JsonGetDeviceHardwareStick
                            // overload with createOnDemand false.
                            return JsonGetDeviceHardwareStick(ref defaultHardware, stickName, false);
                        }
                    }
                    else
                    {
                        var shiftHardware = JsonGetDeviceHardwareShift(ref hardwareDevice, (int)shiftNum + 1, false);

                        if (shiftHardware != null)
                        {
                            return JsonGetDeviceHardwareStick(ref shiftHardware, stickName, false);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        ///     Get Stick Element
        /// </summary>
        /// <param name="defaultHardware">Hardware <see cref="reWASDConfigJSON_3_0.HardwareDeviceDefault" /></param>
        /// <param name="name">stick name</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.StickElement JsonGetDeviceHardwareStick(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware
                    , reWASDConfigJSON_3_0.StickEnum name, bool createOnDemand = true)
        {
            // A hardware object created when null is returned only through ref.
            if (defaultHardware == null & createOnDemand)
            {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }

            if (defaultHardware == null)
            {
                return null;
            }

            if (defaultHardware.Sticks == null & createOnDemand)
            {
                defaultHardware.Sticks = new List<reWASDConfigJSON_3_0.StickElement>();
            }

            if (defaultHardware.Sticks == null)
            {
                return null;
            }

            // Sticks are keyed by Name. One element is added per missing name, and with duplicates
            // Find returns the first.
            if (!defaultHardware.Sticks.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                {
                    defaultHardware.Sticks.Add(new reWASDConfigJSON_3_0.StickElement { Name = name });
                }
                else
                {
                    return null;
                }
            }

            return defaultHardware.Sticks.Find(x => x.Name == name);
        }

        /// <summary>
        ///     Get Stick Element
        /// </summary>
        /// <param name="shiftHardware">Hardware<see cref="reWASDConfigJSON_3_0.HardwareDeviceShift" /></param>
        /// <param name="name">stick name</param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.StickElement JsonGetDeviceHardwareStick(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware
            , reWASDConfigJSON_3_0.StickEnum name, bool createOnDemand = true)
        {
            // Same flow as the default-layer stick getter, applied to a shift layer object.
            if (shiftHardware == null & createOnDemand)
            {
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();
            }

            if (shiftHardware == null)
            {
                return null;
            }

            if (shiftHardware.Sticks == null & createOnDemand)
            {
                shiftHardware.Sticks = new List<reWASDConfigJSON_3_0.StickElement>();
            }

            if (shiftHardware.Sticks == null)
            {
                return null;
            }

            // Missing names are created only when allowed; otherwise the lookup ends with null.
            if (!shiftHardware.Sticks.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                {
                    shiftHardware.Sticks.Add(new reWASDConfigJSON_3_0.StickElement { Name = name });
                }
                else
                {
                    return null;
                }
            }

            return shiftHardware.Sticks.Find(x => x.Name == name);
        }

        /// <summary>
        ///     Get Sticks class at the specific controller
        /// </summary>
        /// <param name="defaultHardware"><see cref="reWASDConfigJSON_3_0.HardwareDeviceDefault" /></param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.StickClass JsonGetDeviceHardwareStickClass
            (ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, bool createOnDemand = true)
        {
            // Unlike the list-based getters, a hardware layer holds a single StickClass, so no
            // name matching is needed.
            if (defaultHardware == null & createOnDemand)
            {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }

            if (defaultHardware == null)
            {
                return null;
            }

            // An existing StickClass is returned as is, whatever createOnDemand says.
            if (defaultHardware.Stick != null)
            {
                return defaultHardware.Stick;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The new StickClass is stored on the layer, so later calls return this same instance.
            defaultHardware.Stick = new reWASDConfigJSON_3_0.StickClass();
            return defaultHardware.Stick;
        }

        /// <summary>
        ///     Get Sticks class at the specific controller
        /// </summary>
        /// <param name="shiftHardware"><see cref="reWASDConfigJSON_3_0.HardwareDeviceShift" /></param>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.StickClass JsonGetDeviceHardwareStickClass
            (ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, bool createOnDemand = true)
        {
            // Same logic as the default-layer overload: one StickClass per shift layer, created
            // only on demand.
            if (shiftHardware == null & createOnDemand)
            {
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();
            }

            if (shiftHardware == null)
            {
                return null;
            }

            if (shiftHardware.Stick != null)
            {
                return shiftHardware.Stick;
            }

            if (!createOnDemand)
            {
                return null;
            }

            shiftHardware.Stick = new reWASDConfigJSON_3_0.StickClass();
            return shiftHardware.Stick;
        }

        /// <summary>
        ///     Get Sensitivity settings for the specific stick
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.Sensitivity JsonGetDeviceHardwareStickSensivity
            (ref reWASDConfigJSON_3_0.StickElement stick, bool createOnDemand = true)
        {
            // A null stick returns null even when createOnDemand is true, because there is no
            // parent to hold new settings.
            if (stick == null)
            {
                return null;
            }

            // Existing sensitivity settings are reused, so repeated calls return the same object.
            if (stick.Sensitivity != null)
            {
                return stick.Sensitivity;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The new Sensitivity is stored on the stick, so later calls find it.
            stick.Sensitivity = new reWASDConfigJSON_3_0.Sensitivity();
            return stick.Sensitivity;
        }

        #endregion

        #region Select Zone Calculate

        //Zone Lists Get/Create
        /// <summary>
        ///     Get Zone List for the specific trigger
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareTriggerZoneList
            (ref reWASDConfigJSON_3_0.TriggerElement trigger, bool createOnDemand = true)
        {
            // A null trigger always gives null, since a zone list cannot be created without its
            // owner.
            if (trigger == null)
            {
                return null;
            }

            if (trigger.Zones != null)
            {
                return trigger.Zones;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // Stored on the trigger, so zones the caller adds through the returned list stay in
            // the config.
            trigger.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
            return trigger.Zones;
        }

        /// <summary>
        ///     Get Zone List for the specific analog button
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareAnalogButtonZoneList
            (ref reWASDConfigJSON_3_0.AnalogButtonElement analogButton, bool createOnDemand = true)
        {
            // A null analog button always gives null, whatever createOnDemand says.
            if (analogButton == null)
            {
                return null;
            }

            if (analogButton.Zones != null)
            {
                return analogButton.Zones;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // Stored on the button, so later calls and JsonGetZone work on this same list.
            analogButton.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
            return analogButton.Zones;
        }

        /// <summary>
        ///     Get Zone List for the specific Stick
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareStickZoneList
            (ref reWASDConfigJSON_3_0.StickElement stick, bool createOnDemand = true)
        {
            // Overload for a single named stick element; a null stick yields null.
            if (stick == null)
            {
                return null;
            }

            if (stick.Zones != null)
            {
                return stick.Zones;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The new list belongs to the stick element, so later calls return it.
            stick.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
            return stick.Zones;
        }

        /// <summary>
        ///     Get Zone List for the Stick Class
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareStickZoneList
            (ref reWASDConfigJSON_3_0.StickClass stick, bool createOnDemand = true)
        {
            // Overload for the per-layer StickClass, which carries its own zone list apart from
            // the named stick elements.
            if (stick == null)
            {
                return null;
            }

            if (stick.Zones != null)
            {
                return stick.Zones;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The list is kept on the StickClass, so it survives across calls.
            stick.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
            return stick.Zones;
        }

        /// <summary>
        ///     Get an Zone element in the specific list
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement JsonGetZone(ref List<reWASDConfigJSON_3_0.ZoneElement> zones, reWASDConfigJSON_3_0.ZoneName name,
            bool createOnDemand = true)
        {
            // A list created here reaches the caller only through ref. Unless the caller stores it
            // on a trigger, stick or button, it is not part of the config.
            if (zones == null & createOnDemand)
            {
                zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
            }

            if (zones == null)
            {
                return null;
            }

            // Zone names act as keys. At most one element is added per name, and with duplicates
            // the Find below returns the first.
            if (!zones.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                {
                    zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = name });
                }
                else
                {
                    return null;
                }
            }

            // With createOnDemand true an element with this name now exists, so the result cannot
            // be null.
            return zones.Find(x => x.Name == name);
        }

        #endregion

        #region Virtual layer Methods

        /// <summary>
        ///     Get JSON Virtual at the specific controller
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.Virtual JsonGetDevicesVirtual(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            // A null root cannot be repaired here, so null is returned even when creation is
            // allowed.
            if (json == null)
            {
                return null;
            }

            // createOnDemand is passed down, so with false a missing devices node ends the lookup
            // here.
            var devices = JsonGetDevices(ref json, createOnDemand);

            if (devices == null)
            {

                return null;
            }

            // An existing Virtual node is reused, so every caller shares one instance per config.
            if (devices.Virtual != null)
            {

                return devices.Virtual;
            }

            if (!createOnDemand)
            {

                return null;
            }

            // Stored on the devices node, so later calls and the gamepad and mouse getters find
            // it.
            devices.Virtual = new reWASDConfigJSON_3_0.Virtual();

            return devices.Virtual;
        }

        /// <summary>
        ///     Get Device Virtual Gamepads
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private List<reWASDConfigJSON_3_0.GamepadElement> JsonGetDevicesVirtualGamepad(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            // Only the root must exist. Every level below can be created when createOnDemand is
            // true.
            if (json == null)
            {

                return null;
            }

            var virtualConfig = JsonGetDevicesVirtual(ref json, createOnDemand);

            // With createOnDemand true, this branch can be reached only when JsonGetDevices
            // returned null, because JsonGetDevicesVirtual creates the Virtual node whenever it
            // has a devices node.
            if (virtualConfig == null)
            {
                if (!createOnDemand)
                {
                    return null;
                }

                virtualConfig = new reWASDConfigJSON_3_0.Virtual();
            }

            // An existing list is returned unchanged, so gamepads added through it stay in the
            // config.
            if (virtualConfig.Gamepads != null)
            {
                //return list
                return virtualConfig.Gamepads;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The list is stored on virtualConfig, which is the config's own Virtual node whenever
            // JsonGetDevicesVirtual returned one.
            virtualConfig.Gamepads = new List<reWASDConfigJSON_3_0.GamepadElement>();

            return virtualConfig.Gamepads;
        }

        /// <summary>
        ///     Get Device Default Virtual Stick
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.VirtualStick JsonGetDeviceDefaultVirtualStick(ref reWASDConfigJSON_3_0.GamepadElement gamepad, reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            // A null gamepad cannot be filled in, so the result is null in both modes.
            if (gamepad == null)
            {
                return null;
            }

            // The negated flag with && means a missing Default section ends a read-only lookup.
            // With creation allowed, the next step builds it.
            if (gamepad.Default == null && !createOnDemand)
            {
                return null;
            }

            if (gamepad.Default == null)
            {
                gamepad.Default = new reWASDConfigJSON_3_0.GamepadDefault();
            }

            // Same pattern one level down: a missing stick list is fatal only to read-only calls.
            if (gamepad.Default.Sticks == null && !createOnDemand)
            {
                return null;
            }

            if (gamepad.Default.Sticks == null)
            {
                gamepad.Default.Sticks = new List<reWASDConfigJSON_3_0.VirtualStick>();
            }

            // Virtual sticks are keyed by Name. The first match is returned if the list holds
            // duplicates.
            if (gamepad.Default.Sticks.Exists(x => x.Name == name))
            {
                return gamepad.Default.Sticks.Find(x => x.Name == name);
            }

            if (!createOnDemand)
            {
                return null;
            }

            // Only Name is set on the new virtual stick, and it is added to the gamepad's default
            // layer before it is returned.
            var virtualStick = new reWASDConfigJSON_3_0.VirtualStick { Name = name };
            gamepad.Default.Sticks.Add(virtualStick);
            return virtualStick;
        }

        /// <summary>
        ///     Get Device Shift Virtual Stick
        /// </summary>
        /// <param name="createOnDemand">Create new objects if they don't exists </param>
        private reWASDConfigJSON_3_0.VirtualStick JsonGetDeviceShiftVirtualStick(ref reWASDConfigJSON_3_0.GamepadElement gamepad, ShiftModificatorNum shiftIndex, 
            reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            // A null gamepad yields null. Every other missing level is created when createOnDemand
            // is true.
            if (gamepad == null)
            {
                return null;
            }

            if (gamepad.Shifts == null && !createOnDemand)
            {
                return null;
            }

            if (gamepad.Shifts == null)
            {
                gamepad.Shifts = new List<reWASDConfigJSON_3_0.GamepadShift>();
            }

            // Shift ids are stored as the enum value plus one, cast to byte. For example, an enum
            // value of 2 is stored and searched as ShiftId 3.
            if (!gamepad.Shifts.Exists(x => x.ShiftId == (byte)((int)shiftIndex + 1)))
            {
                if (!createOnDemand)
                {
                    return null;
                }

                // The new shift entry carries only its ShiftId. Its stick list is created further
                // down if needed.
                gamepad.Shifts.Add(new reWASDConfigJSON_3_0.GamepadShift { ShiftId = (byte)((int)shiftIndex + 1) });
            }

            // The same id test as above picks the first shift entry with this id.
            var gamepadShift = gamepad.Shifts.Find(x => x.ShiftId == (byte)((int)shiftIndex + 1));
            if (gamepadShift == null)
            {
                return null;
            }

            // A shift layer without sticks ends a read-only lookup; otherwise an empty list is
            // created.
            if (gamepadShift.Sticks == null && !createOnDemand)
            {
                return null;
            }

            if (gamepadShift.Sticks == null)
            {
                gamepadShift.Sticks = new List<reWASDConfigJSON_3_0.VirtualStick>();
            }

            // Sticks within a shift layer are matched by Name; the first match wins.
            if (gamepadShift.Sticks.Exists(x => x.Name == name))
            {
                return gamepadShift.Sticks.Find(x => x.Name == name);
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The stick is added to this shift layer only, not to the default layer.
            var virtualStick = new reWASDConfigJSON_3_0.VirtualStick { Name = name };
            gamepadShift.Sticks.Add(virtualStick);
            return virtualStick;
        }

        /// <summary>
        /// Returns the mouse node of the virtual section, building it on demand the same way as the
        /// gamepad list.
        /// </summary>
        private reWASDConfigJSON_3_0.VirtualMouse JsonGetDevicesVirtualMouse(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json == null)
            {

                return null;
            }

            // Passing createOnDemand through lets this call build the devices and Virtual nodes
            // first when they are missing.
            var virtualConfig = JsonGetDevicesVirtual(ref json, createOnDemand);

            if (virtualConfig == null)
            {
                if (!createOnDemand)
                {
                    return null;
                }

                virtualConfig = new reWASDConfigJSON_3_0.Virtual();
            }

            // An existing mouse node is reused, so settings written through it stay in the config.
            if (virtualConfig.Mouse != null)
            {
                return virtualConfig.Mouse;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The new mouse node is stored on virtualConfig, so later calls return it.
            virtualConfig.Mouse = new reWASDConfigJSON_3_0.VirtualMouse();

            return virtualConfig.Mouse;
        }

        /// <summary>
        /// Follows the chain root, devices, Virtual, mouse, config, creating each missing link only
        /// when createOnDemand is true.
        /// </summary>
        private reWASDConfigJSON_3_0.MouseConfig JsonGetDevicesVirtualMouseConfig(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json == null)
            {

                return null;
            }

            // Delegates the upper levels to JsonGetDevicesVirtualMouse with the same flag, so a
            // read-only call creates nothing.
            var virtualConfig = JsonGetDevicesVirtualMouse(ref json, createOnDemand);

            if (virtualConfig == null)
            {
                if (!createOnDemand)
                {
                    return null;
                }

                virtualConfig = new reWASDConfigJSON_3_0.VirtualMouse();
            }

            // The existing mouse config is returned as is, with no defaults applied.
            if (virtualConfig.Config != null)
            {
                return virtualConfig.Config;
            }

            if (!createOnDemand)
            {
                return null;
            }

            // The new config is stored on the mouse node, so later calls find it.
            virtualConfig.Config = new reWASDConfigJSON_3_0.MouseConfig();

            return virtualConfig.Config;
        }

        #endregion

        /// <summary>
        /// Accepts exactly the range of a byte, 0 to 255, so the -1 that
        /// CalculatePeripheralDeviceIndex returns on failure is rejected.
        /// </summary>
        private bool IsValidPeripheralDeviceIndex(int peripheralDeviceIndex)
        {
            return peripheralDeviceIndex >= 0 && peripheralDeviceIndex <= byte.MaxValue;
        }

        /// <summary>
        /// Gives each device a block of ten indexes and uses its first three slots: keyboard keys,
        /// consumer keys and mouse.
        /// </summary>
        private int CalculatePeripheralDeviceIndex(byte deviceIndex, KeyScanCodeCategory keyScanCodeCategory)
        {
            // Indexes above 25 are rejected. The largest accepted result is 25 * 10 + 2 = 252,
            // which fits in a byte, so the byte casts below never wrap.
            if (deviceIndex > 25)
            {
                return -1;
            }

            switch (keyScanCodeCategory)
            {
                case KeyScanCodeCategory.KeyboardStandart:
                case KeyScanCodeCategory.KeyboardSystem:
                    // Each + n - 1 pair reduces to an offset of 0, 1 or 2. For deviceIndex 3:
                    // standard or system keyboard gives 30, consumer keys give 31, and either
                    // mouse category gives 32.
                    return (byte)((deviceIndex * 10) + 1 - 1);
                case KeyScanCodeCategory.KeyboardConsumer:
                    return (byte)((deviceIndex * 10) + 2 - 1);
                case KeyScanCodeCategory.MouseDigital:
                case KeyScanCodeCategory.MouseAnalog:
                    return (byte)((deviceIndex * 10) + 3 - 1);
                // Any other category returns -1, which IsValidPeripheralDeviceIndex rejects.
                default:
                    return -1;
            }

        }

        /// <summary>
        /// Builds a one-entry mask for a single keyboard or mouse key. The mask is appended to
        /// jsonMaskList unless an equal mask is already there, and its condition is recorded under
        /// maskCounter.
        /// </summary>
        private bool JsonAddPeripheralSingleButtonMask(ControllerFamily controllerFamily, byte deviceIndex, ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList,
            uint maskCounter, reWASDMapping.KeyScanCodes.KeyScanCodeV2 keyScanCode)
        {
            // A null list returns false before anything is built or recorded.
            if ((jsonMaskList == null))
            {
                return false;
            }
            // maskCounter serves both as the JSON mask Id and as the key of the condition entry,
            // linking the two.
            var jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask
            {
                Id = maskCounter
            };

            // The condition keeps deviceIndex as given, while the JSON Set below writes
            // deviceIndex + 1.
            var conditionItem = new MaskItemCondition(deviceIndex, keyScanCode, controllerFamily);

            // Mouse digital codes are renumbered so that index 248 becomes button 1; for example,
            // index 250 becomes 250 - 248 + 1 = 3. Other codes keep their raw index.
            int buttonId = KeyScanCodeV2.GetIndex(keyScanCode);
            if (keyScanCode.IsMouseDigital)
            {
                buttonId = buttonId - 248 + 1;
            }

            // DeviceId is one-based in the JSON: deviceIndex 0 is written as device 1.
            var jsonSetElemItem = new reWASDConfigJSON_3_0.Set
            {
                DeviceId = deviceIndex + 1,
                ButtonId = buttonId
            };

            // The description is copied only when it is non-empty, so Description stays unset
            // otherwise.
            string description = keyScanCode.Description;
            if (!string.IsNullOrEmpty(description))
            {
                jsonSetElemItem.Description = description;
            }

            jsonMaskItem.Set = new List<reWASDConfigJSON_3_0.Set>
            {
                jsonSetElemItem
            };

            // Duplicates are detected with MaskMask.Equals. When an equal mask already exists,
            // nothing is added or recorded and the method still returns true.
            if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
            {
                jsonMaskList.Add(jsonMaskItem);
                // This check runs after the mask was appended. If a condition with the same key
                // scan code and a ControllerFamilyIndex equal to deviceIndex is already recorded,
                // the new mask stays in the list without a condition entry, and false is returned.
                if (_maskItemConditionDictionary.Values.Count(x => (x.KeyScanCode == conditionItem.KeyScanCode) && (x.ControllerFamilyIndex == deviceIndex)) > 0)
                {
                    return false;
                }

                _maskItemConditionDictionary.Add(maskCounter, conditionItem);
            }
            return true;
        }

        /// <summary>
        /// Gamepad counterpart of JsonAddPeripheralSingleButtonMask: it builds a one-entry mask for
        /// a single gamepad button and records its condition under maskCounter.
        /// </summary>
        private bool JsonAddGamepadSingleButtonMask(byte deviceIndex, ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList,
            uint maskCounter, GamepadButton button)
        {
            // A null list returns false, and nothing is recorded in the condition dictionary.
            if ((jsonMaskList == null))
            {
                return false;
            }
            var jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask
            {
                Id = maskCounter
            };
            // ControllerFamily is set to Gamepad in the initializer, after the constructor has
            // run.
            var conditionItem = new MaskItemCondition(deviceIndex, button)
                                                        {
                                                            ControllerFamily = ControllerFamily.Gamepad
                                                        };
            // The button's enum value is written directly as ButtonId, without the renumbering
            // applied to mouse codes; DeviceId is again deviceIndex + 1.
            var jsonSetElemItem = new reWASDConfigJSON_3_0.Set
            {
                DeviceId = deviceIndex + 1,
                ButtonId = (int)button
            };

            // The description comes from XBUtils and is set only when non-empty.
            var description = XBUtils.GetGamepadButtonDescription(button);
            if (!string.IsNullOrEmpty(description))
            {
                jsonSetElemItem.Description = description;
            }
            jsonMaskItem.Set = new List<reWASDConfigJSON_3_0.Set>
            {
                jsonSetElemItem
            };

            // As in the peripheral version, an equal mask already in the list means no change and
            // a true result.
            if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
            {
                jsonMaskList.Add(jsonMaskItem);
                // Runs after the append: an existing condition for the same gamepad button with
                // ControllerFamilyIndex equal to deviceIndex leaves the new mask unrecorded and
                // returns false.
                if (_maskItemConditionDictionary.Values.Count(x => (x.GamepadButton == conditionItem.GamepadButton) && (x.ControllerFamilyIndex == deviceIndex)) > 0)
                {
                    return false;
                }
                _maskItemConditionDictionary.Add(maskCounter, conditionItem);
            }
            return true;
        }

    }

}
