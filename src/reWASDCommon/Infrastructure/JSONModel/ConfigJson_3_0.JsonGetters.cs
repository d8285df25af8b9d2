/*
 * Private lookup helpers for the version 3.0 JSON config model walk from the root RewasdJson down
 * through devices, hardware default or shift sections, and on to triggers, sticks, analog buttons,
 * zones, vibration and virtual gamepad or mouse nodes. Most getters share one pattern: with
 * createOnDemand true they fill in any missing container or named element and return it, and with
 * false they return null at the first missing level and leave the tree unchanged. The
 * Get...Hardware methods chain these getters with createOnDemand false, except GetStickHardware,
 * which forwards its own flag. They pick either the default section or a shift section whose JSON
 * id is the ShiftModificatorNum value plus one. The last two methods build single-button masks for
 * peripheral keys and gamepad buttons, append them to a mask list and record their conditions in
 * _maskItemConditionDictionary keyed by the mask counter.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        #region Private Methods
        /// <summary>
        /// Finds the trigger named name in the default hardware section. With createOnDemand true,
        /// a null section, a null Triggers list and a missing trigger are each created in turn, so
        /// the result is not null. A section created here is written back only through the ref
        /// variable; this method does not link it into any device. With false, null comes back at
        /// the first missing level. Exists followed by Find scans the list twice, and if names
        /// repeat the first match is returned.
        /// </summary>
        private reWASDConfigJSON_3_0.TriggerElement JsonGetDeviceHardwareTrigger(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            if (defaultHardware.Triggers is null && createOnDemand)
                defaultHardware.Triggers = new List<reWASDConfigJSON_3_0.TriggerElement>();

            if (defaultHardware.Triggers is null)
                return null;

            if (!defaultHardware.Triggers.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                    defaultHardware.Triggers.Add(new reWASDConfigJSON_3_0.TriggerElement { Name = name });
                else
                    return null;
            }

            return defaultHardware.Triggers.Find(x => x.Name == name);
        }

        /// <summary>
        /// Same lookup as the default-section overload, applied to a shift section. The two
        /// overloads differ only in the container type, so a change to one usually needs the same
        /// change to the other.
        /// </summary>
        private reWASDConfigJSON_3_0.TriggerElement JsonGetDeviceHardwareTrigger(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            if (shiftHardware is null && createOnDemand)
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();

            if (shiftHardware is null)
                return null;

            if (shiftHardware.Triggers is null && createOnDemand)
                shiftHardware.Triggers = new List<reWASDConfigJSON_3_0.TriggerElement>();

            if (shiftHardware.Triggers is null)
                return null;

            if (!shiftHardware.Triggers.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                    shiftHardware.Triggers.Add(new reWASDConfigJSON_3_0.TriggerElement { Name = name });
                else
                    return null;
            }

            return shiftHardware.Triggers.Find(x => x.Name == name);
        }

        /// <summary>
        /// Read-only path to a trigger: root, hardware device list, the device at deviceIndex, then
        /// either the default section or a shift section, then the trigger. Every helper that takes
        /// a flag is called with createOnDemand false. Null comes back when json is null or when
        /// any level is absent.
        /// </summary>
        private reWASDConfigJSON_3_0.TriggerElement GetTriggerHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, reWASDConfigJSON_3_0.LeftRightEnum leftRightName, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            if (json is null)
                return null;

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);

            if (!(devicesHardwareList is null) && JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList) is var device && !(device is null))
            {
                if (!isShift)
                {
                    if (JsonGetDeviceHardwareDefault(ref device, false) is var defaultHardware && !(defaultHardware is null) &&
                        JsonGetDeviceHardwareTrigger(ref defaultHardware, leftRightName, false) is var trigger && !(trigger is null))
                    {
                        return trigger;
                    }
                }
                else
                {
                    // JSON shift ids are offset by one from ShiftModificatorNum, so the enum value
                    // plus one selects the shift section. The analog button lookup, the stick
                    // lookup and the virtual stick getter below use the same offset.
                    if (JsonGetDeviceHardwareShift(ref device, (int)shiftNum + 1, false) is var shiftHardware && !(shiftHardware is null) &&
                        JsonGetDeviceHardwareTrigger(ref shiftHardware, leftRightName, false) is var trigger && !(trigger is null))
                    {
                        return trigger;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the default section's Vibration list, creating the section and the list when
        /// createOnDemand is true. Unlike the element getters, it hands back the whole list rather
        /// than one entry.
        /// </summary>
        private List<reWASDConfigJSON_3_0.Vibration> JsonGetDeviceHardwareVibrationSettingsList(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            if (defaultHardware.Vibration is null && createOnDemand)
                defaultHardware.Vibration = new List<reWASDConfigJSON_3_0.Vibration>();

            if (defaultHardware.Vibration is null)
                return null;

            return defaultHardware.Vibration;
        }

        /// <summary>
        /// Read-only path from the root to the vibration list of the device at deviceIndex, with
        /// createOnDemand false at every step. Vibration is read only from the default section, so
        /// there is no shift branch and no isShift parameter.
        /// </summary>
        private List<reWASDConfigJSON_3_0.Vibration> GetVibrationSettingsHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json)
        {
            if (json is null)
                return null;

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);

            if (!(devicesHardwareList is null) && JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList) is var device && !(device is null))
            {
                if (JsonGetDeviceHardwareDefault(ref device, false) is var defaultHardware && !(defaultHardware is null))
                {
                    if (JsonGetDeviceHardwareVibrationSettingsList(ref defaultHardware, false) is var vibrationSettingsList && !(vibrationSettingsList is null))
                    {
                        return vibrationSettingsList;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the analog button with buttonId in the default section, creating the section, the
        /// AnalogButtons list and the button in turn when createOnDemand is true. A section created
        /// here reaches only the caller's ref variable.
        /// </summary>
        private reWASDConfigJSON_3_0.AnalogButtonElement JsonGetDeviceHardwareAnalogButton(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, long buttonId, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            if (defaultHardware.AnalogButtons is null && createOnDemand)
                defaultHardware.AnalogButtons = new List<reWASDConfigJSON_3_0.AnalogButtonElement>();

            if (defaultHardware.AnalogButtons is null)
                return null;

            if (!defaultHardware.AnalogButtons.Exists(x => x.ButtonId == buttonId))
            {
                if (createOnDemand)
                {
                    var analogButton = new reWASDConfigJSON_3_0.AnalogButtonElement { ButtonId = buttonId };

                    // A newly created default-section button takes its Description from the
                    // gamepad button that buttonId names when cast to GamepadButton. A null or
                    // empty description leaves the field unset.
                    if (XBUtils.GetGamepadButtonDescription((GamepadButton)buttonId) is string description && !string.IsNullOrEmpty(description))
                        analogButton.Description = description;

                    defaultHardware.AnalogButtons.Add(analogButton);
                }
                else
                    return null;
            }

            return defaultHardware.AnalogButtons.Find(x => x.ButtonId == buttonId);
        }

        /// <summary>
        /// Shift-section counterpart of the analog button getter. Buttons it creates carry only
        /// ButtonId and get no Description, unlike those created by the default overload.
        /// </summary>
        private reWASDConfigJSON_3_0.AnalogButtonElement JsonGetDeviceHardwareAnalogButton(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, long buttonId, bool createOnDemand = true)
        {
            if (shiftHardware is null && createOnDemand)
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();

            if (shiftHardware is null)
                return null;

            if (shiftHardware.AnalogButtons is null && createOnDemand)
                shiftHardware.AnalogButtons = new List<reWASDConfigJSON_3_0.AnalogButtonElement>();

            if (shiftHardware.AnalogButtons is null)
                return null;

            if (!shiftHardware.AnalogButtons.Exists(x => x.ButtonId == buttonId))
            {
                if (createOnDemand)
                    shiftHardware.AnalogButtons.Add(new reWASDConfigJSON_3_0.AnalogButtonElement { ButtonId = buttonId });
                else
                    return null;
            }

            return shiftHardware.AnalogButtons.Find(x => x.ButtonId == buttonId);
        }

        /// <summary>
        /// Read-only path to an analog button that follows the same route as GetTriggerHardware.
        /// isShift chooses between the default and shift sections, and shiftNum is ignored when
        /// isShift is false.
        /// </summary>
        private reWASDConfigJSON_3_0.AnalogButtonElement GetAnalogButtonHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, long buttonId, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            if (json is null)
                return null;

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, false);

            if (!(devicesHardwareList is null) && JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList) is var device && !(device is null))
            {
                if (!isShift)
                {
                    if (JsonGetDeviceHardwareDefault(ref device, false) is var defaultHardware && !(defaultHardware is null) &&
                        JsonGetDeviceHardwareAnalogButton(ref defaultHardware, buttonId, false) is var analogButton && !(analogButton is null))
                    {
                        return analogButton;
                    }
                }
                else
                {
                    if (JsonGetDeviceHardwareShift(ref device, (int)shiftNum + 1, false) is var shiftHardware && !(shiftHardware is null) &&
                        JsonGetDeviceHardwareAnalogButton(ref shiftHardware, buttonId, false) is var analogButton && !(analogButton is null))
                    {
                        return analogButton;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the trigger and analog button lookups, this method forwards createOnDemand to the
        /// hardware list, section and stick getters. With true it can fill those levels along the
        /// way, although JsonGetDeviceHardware itself receives no flag. The default of false keeps
        /// the call a pure lookup.
        /// </summary>
        private reWASDConfigJSON_3_0.StickElement GetStickHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, reWASDConfigJSON_3_0.StickEnum stickName, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1, bool createOnDemand = false)
        {
            if (json is null)
                return null;

            var devicesHardwareList = JsonGetDevicesHardwareList(ref json, createOnDemand);

            if (!(devicesHardwareList is null) && JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList) is var device && !(device is null))
            {
                if (!isShift)
                {
                    if (JsonGetDeviceHardwareDefault(ref device, createOnDemand) is var defaultHardware && !(defaultHardware is null) &&
                        JsonGetDeviceHardwareStick(ref defaultHardware, stickName, createOnDemand) is var stick && !(stick is null))
                    {
                        return stick;
                    }
                }
                else
                {
                    if (JsonGetDeviceHardwareShift(ref device, (int)shiftNum + 1, createOnDemand) is var shiftHardware && !(shiftHardware is null) &&
                        JsonGetDeviceHardwareStick(ref shiftHardware, stickName, createOnDemand) is var stick && !(stick is null))
                    {
                        return stick;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the stick element named name in the default section's Sticks list. With
        /// createOnDemand true, a missing section, list or stick is created; otherwise null marks
        /// the first missing level.
        /// </summary>
        private reWASDConfigJSON_3_0.StickElement JsonGetDeviceHardwareStick(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, reWASDConfigJSON_3_0.StickEnum name, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            if (defaultHardware.Sticks is null && createOnDemand)
                defaultHardware.Sticks = new List<reWASDConfigJSON_3_0.StickElement>();

            if (defaultHardware.Sticks is null)
                return null;

            if (!defaultHardware.Sticks.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                    defaultHardware.Sticks.Add(new reWASDConfigJSON_3_0.StickElement { Name = name });
                else
                    return null;
            }

            return defaultHardware.Sticks.Find(x => x.Name == name);
        }

        /// <summary>
        /// Shift-section counterpart of the named stick getter, with the same creation and null
        /// rules.
        /// </summary>
        private reWASDConfigJSON_3_0.StickElement JsonGetDeviceHardwareStick(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, reWASDConfigJSON_3_0.StickEnum name, bool createOnDemand = true)
        {
            if (shiftHardware is null && createOnDemand)
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();

            if (shiftHardware is null)
                return null;

            if (shiftHardware.Sticks is null && createOnDemand)
                shiftHardware.Sticks = new List<reWASDConfigJSON_3_0.StickElement>();

            if (shiftHardware.Sticks is null)
                return null;

            if (!shiftHardware.Sticks.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                    shiftHardware.Sticks.Add(new reWASDConfigJSON_3_0.StickElement { Name = name });
                else
                    return null;
            }

            return shiftHardware.Sticks.Find(x => x.Name == name);
        }

        /// <summary>
        /// Returns the section's single Stick object rather than an entry from a named list. With
        /// createOnDemand true, a null section and a null Stick are created; otherwise null is
        /// returned.
        /// </summary>
        private reWASDConfigJSON_3_0.StickClass JsonGetDeviceHardwareStickClass(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            // An existing Stick is returned before the flag is checked, so createOnDemand only
            // matters when Stick is null.
            if (!(defaultHardware.Stick is null))
                return defaultHardware.Stick;

            if (createOnDemand)
            {
                defaultHardware.Stick = new reWASDConfigJSON_3_0.StickClass();
                return defaultHardware.Stick;
            }
            else
                return null;
        }

        /// <summary>
        /// Shift-section counterpart of the single Stick getter, with the same rules.
        /// </summary>
        private reWASDConfigJSON_3_0.StickClass JsonGetDeviceHardwareStickClass(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, bool createOnDemand = true)
        {
            if (shiftHardware is null && createOnDemand)
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();

            if (shiftHardware is null)
                return null;

            if (!(shiftHardware.Stick is null))
                return shiftHardware.Stick;

            if (createOnDemand)
            {
                shiftHardware.Stick = new reWASDConfigJSON_3_0.StickClass();
                return shiftHardware.Stick;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the stick element's Sensitivity and creates it only when createOnDemand is true.
        /// A null stick always gives null, whatever the flag, because this method never creates the
        /// stick itself.
        /// </summary>
        private reWASDConfigJSON_3_0.Sensitivity JsonGetDeviceHardwareStickSensivity(ref reWASDConfigJSON_3_0.StickElement stick, bool createOnDemand = true)
        {
            if (stick is null)
                return null;

            if (!(stick.Sensitivity is null))
                return stick.Sensitivity;

            if (createOnDemand)
            {
                stick.Sensitivity = new reWASDConfigJSON_3_0.Sensitivity();
                return stick.Sensitivity;
            }

            return null;
        }

        /// <summary>
        /// Returns the trigger's Zones list and creates an empty one on demand. A null trigger
        /// always yields null, so callers must first obtain the trigger, for example through
        /// JsonGetDeviceHardwareTrigger.
        /// </summary>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareTriggerZoneList(ref reWASDConfigJSON_3_0.TriggerElement trigger, bool createOnDemand = true)
        {
            if (trigger is null)
                return null;

            if (!(trigger.Zones is null))
                return trigger.Zones;

            if (createOnDemand)
            {
                trigger.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
                return trigger.Zones;
            }

            return null;
        }

        /// <summary>
        /// Same pattern for an analog button's Zones list. A null button always yields null.
        /// </summary>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareAnalogButtonZoneList(ref reWASDConfigJSON_3_0.AnalogButtonElement analogButton, bool createOnDemand = true)
        {
            if (analogButton is null)
                return null;

            if (!(analogButton.Zones is null))
                return analogButton.Zones;

            if (createOnDemand)
            {
                analogButton.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
                return analogButton.Zones;
            }

            return null;
        }

        /// <summary>
        /// Zones list of a named stick element. The overload below serves the section's single
        /// StickClass instead.
        /// </summary>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareStickZoneList(ref reWASDConfigJSON_3_0.StickElement stick, bool createOnDemand = true)
        {
            if (stick is null)
                return null;

            if (!(stick.Zones is null))
                return stick.Zones;

            if (createOnDemand)
            {
                stick.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
                return stick.Zones;
            }

            return null;
        }

        /// <summary>
        /// Zones list of the section's single StickClass. A null stick always yields null.
        /// </summary>
        private List<reWASDConfigJSON_3_0.ZoneElement> JsonGetDeviceHardwareStickZoneList(ref reWASDConfigJSON_3_0.StickClass stick, bool createOnDemand = true)
        {
            if (stick is null)
                return null;

            if (!(stick.Zones is null))
                return stick.Zones;

            if (createOnDemand)
            {
                stick.Zones = new List<reWASDConfigJSON_3_0.ZoneElement>();
                return stick.Zones;
            }

            return null;
        }

        /// <summary>
        /// Finds the zone named name. With createOnDemand true, a null list is replaced through the
        /// ref parameter and a missing zone is appended. When zones is a list returned by one of
        /// the ZoneList getters above, the added zone lands directly in that trigger, button or
        /// stick, because the list object is shared. With false, null marks a missing list or zone.
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement JsonGetZone(ref List<reWASDConfigJSON_3_0.ZoneElement> zones, reWASDConfigJSON_3_0.ZoneName name, bool createOnDemand = true)
        {
            if (zones is null && createOnDemand)
                zones = new List<reWASDConfigJSON_3_0.ZoneElement>();

            if (zones is null)
                return null;

            if (!zones.Exists(x => x.Name == name))
            {
                if (createOnDemand)
                    zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = name });
                else
                    return null;
            }

            return zones.Find(x => x.Name == name);
        }

        /// <summary>
        /// Returns the Virtual node under the devices node, which comes from JsonGetDevices with
        /// the same flag, and creates Virtual on demand. A null json or a null devices node gives
        /// null.
        /// </summary>
        private reWASDConfigJSON_3_0.Virtual JsonGetDevicesVirtual(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            var devices = JsonGetDevices(ref json, createOnDemand);

            if (devices is null)
                return null;

            if (!(devices.Virtual is null))
                return devices.Virtual;

            if (createOnDemand)
            {
                devices.Virtual = new reWASDConfigJSON_3_0.Virtual();
                return devices.Virtual;
            }

            return null;
        }

        /// <summary>
        /// Returns the virtual gamepad list under the Virtual node, creating the list when
        /// createOnDemand is true.
        /// </summary>
        private List<reWASDConfigJSON_3_0.GamepadElement> JsonGetDevicesVirtualGamepad(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            var virtualDevices = JsonGetDevicesVirtual(ref json, createOnDemand);

            if (virtualDevices is null)
            {
                if (createOnDemand)
                    virtualDevices = new reWASDConfigJSON_3_0.Virtual();
                else
                    return null;
            }

            if (!(virtualDevices.Gamepads is null))
                return virtualDevices.Gamepads;

            if (createOnDemand)
            {
                virtualDevices.Gamepads = new List<reWASDConfigJSON_3_0.GamepadElement>();
                return virtualDevices.Gamepads;
            }

            return null;
        }

        /// <summary>
        /// Finds the named virtual stick in the gamepad's Default section. With createOnDemand
        /// false, each missing level returns null before anything is created, so the gamepad is
        /// left unchanged. With true, Default, its Sticks list and the stick are created as needed.
        /// A null gamepad gives null either way.
        /// </summary>
        private reWASDConfigJSON_3_0.VirtualStick JsonGetDeviceDefaultVirtualStick(ref reWASDConfigJSON_3_0.GamepadElement gamepad, reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            if (gamepad is null)
                return null;

            if (gamepad.Default is null && !createOnDemand)
                return null;

            if (gamepad.Default is null)
                gamepad.Default = new reWASDConfigJSON_3_0.GamepadDefault();

            if (gamepad.Default.Sticks is null && !createOnDemand)
                return null;

            if (gamepad.Default.Sticks is null)
                gamepad.Default.Sticks = new List<reWASDConfigJSON_3_0.VirtualStick>();

            // An existing stick is returned before the flag is checked. A newly created stick is
            // returned directly rather than searched for again.
            if (gamepad.Default.Sticks.Exists(x => x.Name == name))
                return gamepad.Default.Sticks.Find(x => x.Name == name);

            if (!createOnDemand)
                return null;

            var item = new reWASDConfigJSON_3_0.VirtualStick { Name = name };
            gamepad.Default.Sticks.Add(item);

            return item;
        }

        /// <summary>
        /// Same walk as the default virtual stick getter, but it goes through the Shifts list. The
        /// shift entry whose ShiftId equals shiftIndex plus one is found or, on demand, appended,
        /// and its Sticks list is then searched for name.
        /// </summary>
        private reWASDConfigJSON_3_0.VirtualStick JsonGetDeviceShiftVirtualStick(ref reWASDConfigJSON_3_0.GamepadElement gamepad, ShiftModificatorNum shiftIndex, reWASDConfigJSON_3_0.LeftRightEnum name, bool createOnDemand = true)
        {
            if (gamepad is null)
                return null;

            if (gamepad.Shifts is null && !createOnDemand)
                return null;

            if (gamepad.Shifts is null)
                gamepad.Shifts = new List<reWASDConfigJSON_3_0.GamepadShift>();

            // The byte cast applies to the enum value plus one. For example, a shiftIndex whose
            // value is 0 matches ShiftId 1.
            if (!gamepad.Shifts.Exists(x => x.ShiftId == (byte)(shiftIndex + 1)))
            {
                if (!createOnDemand)
                    return null;
                gamepad.Shifts.Add(new reWASDConfigJSON_3_0.GamepadShift { ShiftId = (byte)(shiftIndex + 1) });
            }

            var shift = gamepad.Shifts.Find(x => x.ShiftId == (byte)(shiftIndex + 1));

            if (shift is null)
                return null;

            if (shift.Sticks is null && !createOnDemand)
                return null;

            if (shift.Sticks is null)
                shift.Sticks = new List<reWASDConfigJSON_3_0.VirtualStick>();

            if (shift.Sticks.Exists(x => x.Name == name))
                return shift.Sticks.Find(x => x.Name == name);

            if (!createOnDemand)
                return null;

            var item = new reWASDConfigJSON_3_0.VirtualStick { Name = name };
            shift.Sticks.Add(item);

            return item;
        }

        /// <summary>
        /// Returns the virtual mouse under the Virtual node, creating it when createOnDemand is
        /// true. A null json gives null.
        /// </summary>
        private reWASDConfigJSON_3_0.VirtualMouse JsonGetDevicesVirtualMouse(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            var virtualDevices = JsonGetDevicesVirtual(ref json, createOnDemand);

            if (virtualDevices is null)
            {
                if (createOnDemand)
                    virtualDevices = new reWASDConfigJSON_3_0.Virtual();
                else
                    return null;
            }

            if (!(virtualDevices.Mouse is null))
                return virtualDevices.Mouse;

            if (createOnDemand)
            {
                virtualDevices.Mouse = new reWASDConfigJSON_3_0.VirtualMouse();
                return virtualDevices.Mouse;
            }

            return null;
        }

        /// <summary>
        /// Returns the virtual mouse Config, reaching it through JsonGetDevicesVirtualMouse with
        /// the same flag and creating Config on demand. A null json gives null.
        /// </summary>
        private reWASDConfigJSON_3_0.MouseConfig JsonGetDevicesVirtualMouseConfig(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            var virtualMouse = JsonGetDevicesVirtualMouse(ref json, createOnDemand);

            if (virtualMouse is null)
            {
                if (createOnDemand)
                    virtualMouse = new reWASDConfigJSON_3_0.VirtualMouse();
                else
                    return null;
            }

            if (!(virtualMouse.Config is null))
                return virtualMouse.Config;

            if (createOnDemand)
            {
                virtualMouse.Config = new reWASDConfigJSON_3_0.MouseConfig();
                return virtualMouse.Config;
            }

            return null;
        }

        /// <summary>
        /// Accepts only values that fit in a byte, 0 through 255. The -1 that
        /// CalculatePeripheralDeviceIndex returns for unsupported input fails this check.
        /// </summary>
        private bool IsValidPeripheralDeviceIndex(int peripheralDeviceIndex)
        {
            return peripheralDeviceIndex >= Byte.MinValue && peripheralDeviceIndex <= Byte.MaxValue;
        }

        /// <summary>
        /// Maps a device index and key category to a combined index with ten slots per device.
        /// Keyboard standard and system keys use slot 0, consumer keys slot 1 and mouse keys slot
        /// 2. For example, deviceIndex 3 with MouseAnalog gives 3 * 10 + 3 - 1 = 32. Indexes above
        /// 25 and any other category return -1, and the largest result, 25 * 10 + 2 = 252, stays
        /// within a byte.
        /// </summary>
        private int CalculatePeripheralDeviceIndex(byte deviceIndex, KeyScanCodeCategory keyScanCodeCategory)
        {
            if (deviceIndex > 25)
                return -1;

            switch (keyScanCodeCategory)
            {
                case KeyScanCodeCategory.KeyboardStandart:
                case KeyScanCodeCategory.KeyboardSystem:
                    return (deviceIndex * 10) + 1 - 1;

                case KeyScanCodeCategory.KeyboardConsumer:
                    return (deviceIndex * 10) + 2 - 1;

                case KeyScanCodeCategory.MouseDigital:
                case KeyScanCodeCategory.MouseAnalog:
                    return (deviceIndex * 10) + 3 - 1;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Builds a one-entry mask for a peripheral key on the device at deviceIndex and appends it
        /// to jsonMaskList unless an equal mask is already there, as judged by MaskMask.Equals.
        /// Returns false for a null list. It also returns false when the mask was appended but a
        /// condition with the same key scan code and a ControllerFamilyIndex equal to deviceIndex
        /// is already recorded; in that case no condition is stored for maskCounter. An existing
        /// equal mask returns true without touching the dictionary.
        /// </summary>
        private bool JsonAddPeripheralSingleButtonMask(ControllerFamily controllerFamily, byte deviceIndex, ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList, uint maskCounter, KeyScanCodeV2 keyScanCode)
        {
            if (jsonMaskList is null)
                return false;

            var jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask { Id = maskCounter };
            var conditionItem = new MaskItemCondition(deviceIndex, keyScanCode, controllerFamily);

            var keyScanCodeIndex = KeyScanCodeV2.GetIndex(keyScanCode);

            // Mouse digital buttons are rebased so that scan code index 248 becomes 1. For
            // example, index 250 is written as 3.
            if (keyScanCode.IsMouseDigital)
                keyScanCodeIndex = keyScanCodeIndex - 248 + 1;

            // DeviceId in the JSON is one-based, so device 0 is written as 1.
            var setItem = new reWASDConfigJSON_3_0.Set { DeviceId = deviceIndex + 1, ButtonId = keyScanCodeIndex };

            var keyDescription = keyScanCode.Description;
            if (!string.IsNullOrEmpty(keyDescription))
                setItem.Description = keyDescription;

            jsonMaskItem.Set = new List<reWASDConfigJSON_3_0.Set> { setItem };

            if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
            {
                jsonMaskList.Add(jsonMaskItem);

                // This condition check runs after the mask has been added, so a false result still
                // leaves the new mask in jsonMaskList.
                if (_maskItemConditionDictionary.Values.Count
                                (x => x.KeyScanCode == conditionItem.KeyScanCode &&
                                 x.ControllerFamilyIndex == deviceIndex) > 0)
                    return false;

                // Dictionary.Add throws if maskCounter is already a key, so each call that reaches
                // this line needs a counter that has not been used before.
                _maskItemConditionDictionary.Add(maskCounter, conditionItem);
            }

            return true;
        }

        /// <summary>
        /// Gamepad counterpart of the peripheral mask builder. The ButtonId is the GamepadButton
        /// value itself with no rebasing, and the condition is marked with
        /// ControllerFamily.Gamepad. Duplicates in the condition dictionary are matched on
        /// GamepadButton and deviceIndex, and the return values and list handling follow the
        /// peripheral version.
        /// </summary>
        private bool JsonAddGamepadSingleButtonMask(byte deviceIndex, ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList, uint maskCounter, GamepadButton button)
        {
            if (jsonMaskList is null)
                return false;

            var jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask { Id = maskCounter };
            var conditionItem = new MaskItemCondition(deviceIndex, button) { ControllerFamily = ControllerFamily.Gamepad };
            var setItem = new reWASDConfigJSON_3_0.Set { DeviceId = deviceIndex + 1, ButtonId = (int)button };

            var gamepadButtonDescription = XBUtils.GetGamepadButtonDescription(button);
            if (!string.IsNullOrEmpty(gamepadButtonDescription))
                setItem.Description = gamepadButtonDescription;

            jsonMaskItem.Set = new List<reWASDConfigJSON_3_0.Set> { setItem };

            if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
            {
                jsonMaskList.Add(jsonMaskItem);

                // As in the peripheral version, the mask is already in jsonMaskList when this
                // check returns false, and no condition is recorded for maskCounter.
                if (_maskItemConditionDictionary.Values.Count
                                (x => x.GamepadButton == conditionItem.GamepadButton &&
                                 x.ControllerFamilyIndex == deviceIndex) > 0)
                    return false;

                _maskItemConditionDictionary.Add(maskCounter, conditionItem);
            }

            return true;
        }
        #endregion
    }
}
