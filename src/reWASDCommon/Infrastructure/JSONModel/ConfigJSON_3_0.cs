/*
 * Converts parts of a version 3.0 JSON profile: a macro mode with its timings becomes a
 * MacroSequenceType plus flags and clamped values, and JSON curve points become a four-point stick
 * deflection per axis. The rest is a set of get-or-create accessors over the JSON tree, from the
 * root held in _reWASDconfigJson down through Config, LED, shifts, mappings, user commands, masks,
 * devices, groups, per-device default or shift nodes and touchpads. Each accessor takes
 * createOnDemand. When it is false a missing node yields null and the tree is left as it was. When
 * it is true the missing node is created and attached to its parent. Device, group and shift Ids
 * stored in the JSON are one-based, while most callers pass zero-based indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using reWASDCommon.Enums;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Turns a JSON macro mode and its optional timings into a MacroSequenceType, and passes
        /// extra behaviour back through the ref arguments. A ref argument is written only when its
        /// input passes its check, so in every other case the caller's value stays as it was passed
        /// in.
        /// </summary>
        MacroSequenceType ConvertToMacroSequenceType(reWASDConfigJSON_3_0.Mode? jsonmode, long? jsonRepeatCount, long? jsonRepeatInterval, long? jsonKeyDelay, ref bool turboFlag, ref bool toggleFlag, ref int repeatCount, ref int repeatInterval, ref int keyDelay) {
            // A missing mode returns before any timing is read, so the ref arguments keep the
            // caller's values even when a count, interval or delay is supplied.
            if (jsonmode == null) {
                return MacroSequenceType.Onetime;
            }
            // The mode is mapped to a string because the IsTurbo, IsToggle and IsRepeat checks
            // below take a string. A mode value outside the five listed ones returns Onetime at
            // once and also skips all timings.
            string jsonString = null;
            if (jsonmode == reWASDConfigJSON_3_0.Mode.HoldUntilRelease) {
                jsonString = "hold_until_release";
            }
            else if (jsonmode == reWASDConfigJSON_3_0.Mode.Onetime) {
                jsonString = "onetime";
            }
            else if (jsonmode == reWASDConfigJSON_3_0.Mode.Repeat) {
                jsonString = "repeat";
            }
            else if (jsonmode == reWASDConfigJSON_3_0.Mode.Toggle) {
                jsonString = "toggle";
            }
            else if (jsonmode == reWASDConfigJSON_3_0.Mode.Turbo) {
                jsonString = "turbo";
            }
            else {
                return MacroSequenceType.Onetime;
            }
            // The checks run in turbo, toggle, repeat order and only the first match acts, so at
            // most one of turboFlag, toggleFlag or repeatCount changes in this block.
            if (IsTurboMacroSequenceType(jsonString)) {
                turboFlag = true;
            }
            else if (IsToggleMacroSequenceType(jsonString)) {
                toggleFlag = true;
            }
            else if (IsRepeatMacroSequenceType(jsonString)) {
                // A count that is null, zero or negative leaves repeatCount unchanged, and larger
                // counts are capped, e.g. 12000 becomes 9999. Convert.ToInt32 throws
                // OverflowException for a long outside the int range, before the cap is reached.
                if (jsonRepeatCount != null && jsonRepeatCount > 0) {
                    repeatCount = Convert.ToInt32(jsonRepeatCount);
                    if (repeatCount > 9999) {
                        repeatCount = 9999;
                    }
                }
            }
            // The interval is read for every mode, not only repeat. Its cap depends on turboFlag,
            // which may already be true from the caller: 3000 stays 3000 with turbo and becomes
            // 2550 without it, and 70000 becomes 60000 with turbo.
            if (jsonRepeatInterval != null && jsonRepeatInterval > 0) {
                repeatInterval = Convert.ToInt32(jsonRepeatInterval);
                if (turboFlag) {
                    if (repeatInterval > 60000) {
                        repeatInterval = 60000;
                    }
                }
                else {
                    if (repeatInterval > 2550) {
                        repeatInterval = 2550;
                    }
                }
            }
            // Unlike count and interval, zero is accepted here, so an explicit 0 sets keyDelay to
            // 0, while 800 is capped to 500.
            if (jsonKeyDelay != null && jsonKeyDelay >= 0) {
                keyDelay = Convert.ToInt32(jsonKeyDelay);
                if (keyDelay > 500) {
                    keyDelay = 500;
                }
            }

            // Only hold_until_release returns a type other than Onetime. Turbo, toggle and repeat
            // all fall through to Onetime, and they differ only in the ref values set above.
            if (jsonString == "hold_until_release") {
                return MacroSequenceType.HoldUntilRelease;
            }
            if (jsonString == "onetime") {
                return MacroSequenceType.Onetime;
            }
            return MacroSequenceType.Onetime;
        }

        /// <summary>
        /// Builds a four-point deflection curve for each axis of the given stick: first a preset
        /// chosen by stick kind, then overrides from any points in curves. JSON point Ids 1 to 4 go
        /// to slots 0 to 3 of HorizontalPoint and VerticalPoint.
        /// </summary>
        BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection([CanBeNull] reWASDConfigJSON_3_0.Curves curves, reWASDCommon.Infrastructure.Enums.Stick stick) {
            var stickDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            // The gyro preset maps travel 8000 to 16000 and travel 16384 to 32768, so the output
            // is twice the travel at both points.
            if (stick == reWASDCommon.Infrastructure.Enums.Stick.Gyro) {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8000;
                stickDeflection.HorizontalPoint[0].NewValue = 16000;
                stickDeflection.HorizontalPoint[2].TravelDistance = 16384;
                stickDeflection.HorizontalPoint[2].NewValue = 32768;
            }
            else if (stick == reWASDCommon.Infrastructure.Enums.Stick.TrackPad1 || stick == reWASDCommon.Infrastructure.Enums.Stick.TrackPad2) {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 9584;
                stickDeflection.HorizontalPoint[2].TravelDistance = 32767 - 4767;
                stickDeflection.HorizontalPoint[2].NewValue = 32768;
            }
            else {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 8195;
                stickDeflection.HorizontalPoint[2].TravelDistance = 32767 - 8192;
                stickDeflection.HorizontalPoint[2].NewValue = 32767 - 8192;
            }
            // Slot 1 is set from slot 0 and slot 3 from slot 2, so a preset defines only two
            // distinct points. The vertical axis then takes the same four slots, so both axes
            // start identical.
            stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
            stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

            stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
            stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
            stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
            stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];


            // With no curves object the preset is returned as it is.
            if (curves == null) {
                return stickDeflection;
            }

            // The vertical slots were filled before this point, so horizontal overrides do not
            // reach the vertical axis. An empty or missing horizontal list leaves that axis at its
            // preset.
            var horizontalValues = curves.Points?.Horizontal;
            if (horizontalValues != null && horizontalValues.Count > 0) {
                if (horizontalValues.Exists(x => x.Id == 1)) {
                    var point = horizontalValues.Find(x => x.Id == 1);
                    stickDeflection.HorizontalPoint[0].NewValue = (ushort)point.Value;
                    stickDeflection.HorizontalPoint[0].TravelDistance = (ushort)point.Travel;
                }

                // Id 2 without Id 3 means a three-point curve: slot 1 is set from slot 0, and Id
                // 2's values go to slot 2 instead of slot 1. With only Ids 1 and 2: slot0 = Id1,
                // slot1 = slot0, slot2 = Id2, and below slot3 = slot2.
                if (horizontalValues.Exists(x => x.Id == 2)) {
                    if (!horizontalValues.Exists(x => x.Id == 3)) {
                        stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];

                        var point = horizontalValues.Find(x => x.Id == 2);
                        stickDeflection.HorizontalPoint[2].NewValue = (ushort)point.Value;
                        stickDeflection.HorizontalPoint[2].TravelDistance = (ushort)point.Travel;
                    }
                    else {
                        // When Id 3 is also present, Id 2 takes slot 1 as expected, and Id 3 fills
                        // slot 2 next.
                        var point = horizontalValues.Find(x => x.Id == 2);
                        stickDeflection.HorizontalPoint[1].NewValue = (ushort)point.Value;
                        stickDeflection.HorizontalPoint[1].TravelDistance = (ushort)point.Travel;
                    }
                }

                if (horizontalValues.Exists(x => x.Id == 3)) {
                    var point = horizontalValues.Find(x => x.Id == 3);
                    stickDeflection.HorizontalPoint[2].NewValue = (ushort)point.Value;
                    stickDeflection.HorizontalPoint[2].TravelDistance = (ushort)point.Travel;
                }
                // Slot 3 is reset from slot 2 after the Id 3 step, replacing the preset, so
                // without an Id 4 the last slot repeats slot 2.
                stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];
                if (horizontalValues.Exists(x => x.Id == 4)) {
                    var point = horizontalValues.Find(x => x.Id == 4);
                    stickDeflection.HorizontalPoint[3].NewValue = (ushort)point.Value;
                    stickDeflection.HorizontalPoint[3].TravelDistance = (ushort)point.Travel;
                }
            }

            // The vertical list follows the same Id 1 to 4 rules, including the three-point case,
            // and uses only its own points.
            var verticalValues = curves.Points?.Vertical;

            if (verticalValues != null && verticalValues.Count > 0) {
                if (verticalValues.Exists(x => x.Id == 1)) {
                    var point = verticalValues.Find(x => x.Id == 1);
                    stickDeflection.VerticalPoint[0].NewValue = (ushort)point.Value;
                    stickDeflection.VerticalPoint[0].TravelDistance = (ushort)point.Travel;
                }

                if (verticalValues.Exists(x => x.Id == 2)) {
                    if (!verticalValues.Exists(x => x.Id == 3)) {
                        stickDeflection.VerticalPoint[1] = stickDeflection.VerticalPoint[0];

                        var point = verticalValues.Find(x => x.Id == 2);
                        stickDeflection.VerticalPoint[2].NewValue = (ushort)point.Value;
                        stickDeflection.VerticalPoint[2].TravelDistance = (ushort)point.Travel;
                    }
                    else {
                        var point = verticalValues.Find(x => x.Id == 2);
                        stickDeflection.VerticalPoint[1].NewValue = (ushort)point.Value;
                        stickDeflection.VerticalPoint[1].TravelDistance = (ushort)point.Travel;
                    }
                }

                if (verticalValues.Exists(x => x.Id == 3)) {
                    var point = verticalValues.Find(x => x.Id == 3);
                    stickDeflection.VerticalPoint[2].NewValue = (ushort)point.Value;
                    stickDeflection.VerticalPoint[2].TravelDistance = (ushort)point.Travel;
                }
                stickDeflection.VerticalPoint[3] = stickDeflection.VerticalPoint[2];
                if (verticalValues.Exists(x => x.Id == 4)) {
                    var point = verticalValues.Find(x => x.Id == 4);
                    stickDeflection.VerticalPoint[3].NewValue = (ushort)point.Value;
                    stickDeflection.VerticalPoint[3].TravelDistance = (ushort)point.Travel;
                }
            }

            return stickDeflection;
        }

        reWASDConfigJSON_3_0.RewasdJson JsonCreate() {
            return new reWASDConfigJSON_3_0.RewasdJson();
        }

        /// <summary>
        /// Returns the root cached in _reWASDconfigJson. When createOnDemand is false a missing
        /// root gives null and nothing is cached, so a later call with true still creates one. Once
        /// set, the same root is returned to every caller, and the ref-based helpers below edit it
        /// in place.
        /// </summary>
        reWASDConfigJSON_3_0.RewasdJson JsonGet(bool createOnDemand = false) {
            if (_reWASDconfigJson != null) {
                return _reWASDconfigJson;
            }
            if (!createOnDemand) {
                return null;
            }
            _reWASDconfigJson = JsonCreate();
            return _reWASDconfigJson;
        }

        /// <summary>
        /// This is the get-or-create pattern the later accessors repeat. An existing node is
        /// returned; a missing one gives null when createOnDemand is false, and otherwise a new
        /// empty node is attached to its parent and returned. A null json always gives null because
        /// there is no parent to attach to.
        /// </summary>
        reWASDConfigJSON_3_0.RewasdJsonConfig JsonGetConfig(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.Config != null) {
                return json.Config;
            }
            if (!createOnDemand) {
                return null;
            }
            json.Config = new reWASDConfigJSON_3_0.RewasdJsonConfig();
            return json.Config;
        }

        /// <summary>
        /// Returns false only when Config.MinTimeUnit is exactly 1. A null root, a missing Config
        /// or an unset MinTimeUnit all give true. Config is looked up with createOnDemand false, so
        /// this check never adds a node.
        /// </summary>
        bool IsConvertPauseUnitsToMs(ref reWASDConfigJSON_3_0.RewasdJson json) {
            if (json == null) {
                return true;
            }
            var jsonConfig = JsonGetConfig(ref json, false);
            if (jsonConfig == null) {
                return true;
            }
            if (jsonConfig.MinTimeUnit != null && jsonConfig.MinTimeUnit == 1) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// createOnDemand is passed on to JsonGetConfig, so requesting the LED node with creation
        /// on can also add an empty Config to the root.
        /// </summary>
        reWASDConfigJSON_3_0.LedClass JsonGetConfigLedClass(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            var jsonConfig = JsonGetConfig(ref json, createOnDemand);
            if (jsonConfig == null) {
                return null;
            }
            if (jsonConfig.Led != null) {
                return jsonConfig.Led;
            }
            if (!createOnDemand) {
                return null;
            }
            jsonConfig.Led = new reWASDConfigJSON_3_0.LedClass();
            return jsonConfig.Led;
        }

        /// <summary>
        /// Unlike the root-based accessors, a null ledClass is replaced when createOnDemand is
        /// true. The new LedClass reaches the caller only through the ref argument and is not
        /// linked into any config here.
        /// </summary>
        reWASDConfigJSON_3_0.LedDefaultClass JsonGetConfigLedDefaultClass(ref reWASDConfigJSON_3_0.LedClass ledClass, bool createOnDemand = true) {
            if (ledClass == null) {
                if (!createOnDemand) {
                    return null;
                }
                ledClass = new reWASDConfigJSON_3_0.LedClass();
            }
            if (ledClass.Default != null) {
                return ledClass.Default;
            }
            if (!createOnDemand) {
                return null;
            }
            ledClass.Default = new reWASDConfigJSON_3_0.LedDefaultClass();
            return ledClass.Default;
        }

        /// <summary>
        /// A null ledClass is replaced through the ref in the same way as in
        /// JsonGetConfigLedDefaultClass, again without attaching it to a config.
        /// </summary>
        List<reWASDConfigJSON_3_0.LedShiftElement> JsonGetConfigLedShiftElementList(ref reWASDConfigJSON_3_0.LedClass ledClass, bool createOnDemand = true) {
            if (ledClass == null) {
                if (!createOnDemand) {
                    return null;
                }
                ledClass = new reWASDConfigJSON_3_0.LedClass();
            }
            if (ledClass.Shifts != null) {
                return ledClass.Shifts;
            }
            if (!createOnDemand) {
                return null;
            }
            ledClass.Shifts = new List<reWASDConfigJSON_3_0.LedShiftElement>();
            return ledClass.Shifts;
        }

        List<reWASDConfigJSON_3_0.Shift> JsonGetShiftList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.Shifts != null) {
                return json.Shifts;
            }
            if (!createOnDemand) {
                return null;
            }
            json.Shifts = new List<reWASDConfigJSON_3_0.Shift>();
            return json.Shifts;
        }

        List<reWASDConfigJSON_3_0.Mapping> JsonGetMappingList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.Mappings != null) {
                return json.Mappings;
            }
            if (!createOnDemand) {
                return null;
            }
            json.Mappings = new List<reWASDConfigJSON_3_0.Mapping>();
            return json.Mappings;
        }

        List<reWASDConfigJSON_3_0.UserCommandElement> JsonGetUserCommandsList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.UserCommands != null) {
                return json.UserCommands;
            }
            if (!createOnDemand) {
                return null;
            }
            json.UserCommands = new List<reWASDConfigJSON_3_0.UserCommandElement>();
            return json.UserCommands;
        }

        /// <summary>
        /// Finds the numeric Id of a user command by matching Type against ruc.CommandId. It
        /// returns 0 when json or ruc is null, when the list is missing, or when there is no match
        /// and createOnDemand is false. Ids created here start at 1, so 0 never names a stored
        /// entry from this method.
        /// </summary>
        long GetUserCommandId(ref reWASDConfigJSON_3_0.RewasdJson json, BaseRewasdUserCommand ruc, bool createOnDemand = true) {
            if (json == null || ruc is null) {
                return 0;
            }
            var userCommandsList = JsonGetUserCommandsList(ref json, createOnDemand);
            if (userCommandsList == null) {
                return 0;
            }
            var foundItem = userCommandsList.Find(x => x.Type == ruc.CommandId);
            if (foundItem == null) {
                if (!createOnDemand) {
                    return 0;
                }
                // A new Id is one more than the largest existing Id, not the count: with Ids 1, 2
                // and 5 the new entry gets 6, and an empty list starts at 1. The entry's Name is
                // taken from ruc.Description.
                long id = userCommandsList.Count == 0 ? 1 : (userCommandsList.Max(x => x.Id) + 1);
                foundItem = new reWASDConfigJSON_3_0.UserCommandElement() { Id = id, Type = ruc.CommandId, Name = ruc.Description };
                userCommandsList.Add(foundItem);
            }
            return foundItem.Id;
        }

        List<reWASDConfigJSON_3_0.Mask> JsonGetMaskList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.Masks != null) {
                return json.Masks;
            }
            if (!createOnDemand) {
                return null;
            }
            json.Masks = new List<reWASDConfigJSON_3_0.Mask>();
            return json.Masks;
        }

        /// <summary>
        /// When creating, a null jsonConfig is replaced through the ref, as with the LED accessors;
        /// the new config is not attached to a root here.
        /// </summary>
        List<string> JsonGetConfigProcessNames(ref reWASDConfigJSON_3_0.RewasdJsonConfig jsonConfig, bool createOnDemand = true) {
            if (jsonConfig == null) {
                if (!createOnDemand) {
                    return null;
                }
                jsonConfig = new reWASDConfigJSON_3_0.RewasdJsonConfig();
            }
            if (jsonConfig.ProcessNames != null) {
                return jsonConfig.ProcessNames;
            }
            if (!createOnDemand) {
                return null;
            }
            jsonConfig.ProcessNames = new List<string>();
            return jsonConfig.ProcessNames;
        }

        reWASDConfigJSON_3_0.Devices JsonGetDevices(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            if (json.Devices != null) {
                return json.Devices;
            }
            if (!createOnDemand) {
                return null;
            }
            json.Devices = new reWASDConfigJSON_3_0.Devices();
            return json.Devices;
        }

        /// <summary>
        /// createOnDemand is also passed to JsonGetDevices, so creating the hardware list can add
        /// the Devices node as well.
        /// </summary>
        List<reWASDConfigJSON_3_0.HardwareDevice> JsonGetDevicesHardwareList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            var jsonDevices = JsonGetDevices(ref json, createOnDemand);
            if (jsonDevices == null) {
                return null;
            }
            if (jsonDevices.Hardware != null) {
                return jsonDevices.Hardware;
            }
            if (!createOnDemand) {
                return null;
            }
            jsonDevices.Hardware = new List<reWASDConfigJSON_3_0.HardwareDevice>();
            return jsonDevices.Hardware;
        }

        /// <summary>
        /// Device Ids in the profile are one-based, so deviceIndex 0 is stored as Id 1. The
        /// hardware list is fetched with the same createOnDemand, so a Devices node and list are
        /// not added when createOnDemand is false.
        /// </summary>
        reWASDConfigJSON_3_0.HardwareDevice GetGamepadHardware(ref reWASDConfigJSON_3_0.RewasdJson json, byte deviceIndex, bool createOnDemand = true, int groupIndex = -1) {
            var hardwareDevices = JsonGetDevicesHardwareList(ref json, createOnDemand);
            if (hardwareDevices == null) {
                return null;
            }
            var device = JsonGetDeviceHardware(deviceIndex, ref hardwareDevices);
            if (device != null) {
                return device;
            }
            if (!createOnDemand) {
                return null;
            }

            device = new reWASDConfigJSON_3_0.HardwareDevice();
            device.Id = deviceIndex + 1;
            device.Name = "gamepad";
            // A groupIndex of -1 leaves GroupId unset. Any other index is stored one-based, e.g.
            // groupIndex 0 gives GroupId 1.
            if (groupIndex != -1) {
                device.GroupId = groupIndex + 1;
            }
            hardwareDevices.Add(device);
            return device;
        }

        /// <summary>
        /// Here deviceIndex is already the one-based Id. The lookup passes deviceIndex - 1 so that
        /// JsonGetDeviceHardware's + 1 matches Id == deviceIndex, and a new device is stored with
        /// Id = deviceIndex. The hardware list is fetched with its default createOnDemand of true,
        /// so Devices and Hardware are added even when this method's createOnDemand is false; only
        /// the new device is then withheld.
        /// </summary>
        reWASDConfigJSON_3_0.HardwareDevice GetPeripheralHardware(ref reWASDConfigJSON_3_0.RewasdJson json, byte groupIndex, byte deviceIndex, string name, reWASDConfigJSON_3_0.HardwareDeviceType? type, bool createOnDemand = true) {
            var hardwareDevices = JsonGetDevicesHardwareList(ref json);
            if (hardwareDevices == null) {
                return null;
            }
            // deviceIndex is a byte but the subtraction is done in int, so an index of 0 becomes
            // -1 and is looked up as Id 0.
            var device = JsonGetDeviceHardware(deviceIndex - 1, ref hardwareDevices);
            if (device != null) {
                return device;
            }
            if (!createOnDemand) {
                return null;
            }
            // Type is set only when a value is given. GroupId is groupIndex plus one.
            if (type != null) {
                device = new reWASDConfigJSON_3_0.HardwareDevice() { Id = deviceIndex, Name = name, Type = type, GroupId = groupIndex + 1 };
            }
            else {
                device = new reWASDConfigJSON_3_0.HardwareDevice() { Id = deviceIndex, Name = name, GroupId = groupIndex + 1 };
            }

            hardwareDevices.Add(device);
            return device;
        }

        /// <summary>
        /// A group matches only when both Id (groupIndex + 1) and Name equal the arguments. A group
        /// with that Id but a different name is not matched, so with createOnDemand a second entry
        /// with the same Id is added. The groups list is fetched with creation on, whatever
        /// createOnDemand is.
        /// </summary>
        reWASDConfigJSON_3_0.HardwareGroup JsonGetGroup(ref reWASDConfigJSON_3_0.RewasdJson json, byte groupIndex, string description, bool createOnDemand = true) {
            var groups = JsonGetGroupsHardwareList(ref json);
            if (groups == null) {
                return null;
            }
            if (groups.Exists(x => x.Id == groupIndex + 1 && x.Name == description)) {
                return groups.Find(x => x.Id == groupIndex + 1 && x.Name == description);
            }
            if (!createOnDemand) {
                return null;
            }
            var group = new reWASDConfigJSON_3_0.HardwareGroup() { Id = groupIndex + 1, Name = description };
            groups.Add(group);
            return group;
        }

        List<reWASDConfigJSON_3_0.HardwareGroup> JsonGetGroupsHardwareList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true) {
            if (json == null) {
                return null;
            }
            var jsonDevices = JsonGetDevices(ref json, createOnDemand);
            if (jsonDevices == null) {
                return null;
            }
            if (jsonDevices.Groups != null) {
                return jsonDevices.Groups;
            }
            if (!createOnDemand) {
                return null;
            }
            jsonDevices.Groups = new List<reWASDConfigJSON_3_0.HardwareGroup>();
            return jsonDevices.Groups;
        }

        /// <summary>
        /// Converts a zero-based deviceIndex to the stored one-based Id, e.g. index 2 finds Id 3. A
        /// null or empty list, or no match, gives null. If several entries share the Id, List.Find
        /// returns the first in list order.
        /// </summary>
        reWASDConfigJSON_3_0.HardwareDevice JsonGetDeviceHardware(int deviceIndex, ref List<reWASDConfigJSON_3_0.HardwareDevice> hardwareDevices) {
            if (hardwareDevices == null || hardwareDevices.Count == 0 || !hardwareDevices.Exists(x => x.Id == (deviceIndex + 1))) {
                return null;
            }
            return hardwareDevices.Find(x => x.Id == (deviceIndex + 1));
        }

        /// <summary>
        /// Shift entries are keyed by ShiftId. With createOnDemand, the Shifts list and a bare
        /// entry for shiftId are added to the device when missing. The first entry with that
        /// ShiftId is returned.
        /// </summary>
        reWASDConfigJSON_3_0.HardwareDeviceShift JsonGetDeviceHardwareShift(ref reWASDConfigJSON_3_0.HardwareDevice hardwareDevice, int shiftId, bool createOnDemand = true) {
            if (hardwareDevice == null) {
                return null;
            }
            if (hardwareDevice.Shifts == null) {
                if (!createOnDemand) {
                    return null;
                }
                hardwareDevice.Shifts = new List<reWASDConfigJSON_3_0.HardwareDeviceShift>();
            }
            if (!hardwareDevice.Shifts.Exists(x => x.ShiftId == shiftId)) {
                if (createOnDemand) {
                    hardwareDevice.Shifts.Add(new reWASDConfigJSON_3_0.HardwareDeviceShift() { ShiftId = shiftId });
                }
                else {
                    return null;
                }
            }
            return hardwareDevice.Shifts.Find(x => x.ShiftId == shiftId);
        }

        reWASDConfigJSON_3_0.HardwareDeviceDefault JsonGetDeviceHardwareDefault(ref reWASDConfigJSON_3_0.HardwareDevice hardwareDevice, bool createOnDemand = true) {
            if (hardwareDevice == null) {
                return null;
            }
            if (hardwareDevice.Default != null) {
                return hardwareDevice.Default;
            }
            if (!createOnDemand) {
                return null;
            }
            hardwareDevice.Default = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            return hardwareDevice.Default;
        }

        /// <summary>
        /// Touchpad entries are keyed by Id, and a newly created entry starts in Analog mode. When
        /// creating, a null defaultHardware is replaced through the ref without being attached to
        /// any device. The &amp; operator evaluates both operands, but neither has side effects
        /// here.
        /// </summary>
        reWASDConfigJSON_3_0.TouchpadElement JsonGetDeviceHardwareTouchpad(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, int id, bool createOnDemand = true) {
            if ((defaultHardware == null) & createOnDemand) {
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            }
            if (defaultHardware == null) {
                return null;
            }
            if ((defaultHardware.Touchpads == null) & createOnDemand) {
                defaultHardware.Touchpads = new List<reWASDConfigJSON_3_0.TouchpadElement>();
            }
            if (defaultHardware.Touchpads == null) {
                return null;
            }
            if (!defaultHardware.Touchpads.Exists(x => x.Id == id)) {
                if (createOnDemand) {
                    defaultHardware.Touchpads.Add(new reWASDConfigJSON_3_0.TouchpadElement() { Id = id, Mode = reWASDConfigJSON_3_0.TouchpadMode.Analog });
                }
                else {
                    return null;
                }
            }
            return defaultHardware.Touchpads.Find(x => x.Id == id);
        }

        /// <summary>
        /// Same rules as the overload above, applied to a shift's Touchpads. A HardwareDeviceShift
        /// created here for a null argument gets no ShiftId from this method.
        /// </summary>
        reWASDConfigJSON_3_0.TouchpadElement JsonGetDeviceHardwareTouchpad(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, int id, bool createOnDemand = true) {
            if ((shiftHardware == null) & createOnDemand) {
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();
            }
            if (shiftHardware == null) {
                return null;
            }
            if ((shiftHardware.Touchpads == null) & createOnDemand) {
                shiftHardware.Touchpads = new List<reWASDConfigJSON_3_0.TouchpadElement>();
            }
            if (shiftHardware.Touchpads == null) {
                return null;
            }

            if (!shiftHardware.Touchpads.Exists(x => x.Id == id)) {
                if (createOnDemand) {
                    shiftHardware.Touchpads.Add(new reWASDConfigJSON_3_0.TouchpadElement() { Id = id, Mode = reWASDConfigJSON_3_0.TouchpadMode.Analog });
                }
                else {
                    return null;
                }
            }
            return shiftHardware.Touchpads.Find(x => x.Id == id);
        }

        /// <summary>
        /// Looks up a touchpad entry without changing the tree: every call in the chain passes
        /// createOnDemand false. A missing hardware list, device, default or shift node, or
        /// touchpad gives null. deviceIndex is zero-based, as in JsonGetDeviceHardware.
        /// </summary>
        reWASDConfigJSON_3_0.TouchpadElement GetTouchpadHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, int id, bool isShift, reWASDCommon.Enums.ShiftModificatorNum shiftNum = reWASDCommon.Enums.ShiftModificatorNum.Shift1) {
            if (json == null) {
                return null;
            }
            var hardwareDevices = JsonGetDevicesHardwareList(ref json, false);
            if (hardwareDevices != null) {
                var device = JsonGetDeviceHardware(deviceIndex, ref hardwareDevices);
                if (device != null) {
                    if (isShift == false) {
                        var defaultHardware = JsonGetDeviceHardwareDefault(ref device, false);
                        if (defaultHardware != null) {
                            return JsonGetDeviceHardwareTouchpad(ref defaultHardware, id, false);
                        }
                    }
                    else {
                        // Shift entries are looked up by the ShiftModificatorNum value plus one,
                        // matching the one-based ShiftId used for stored shifts.
                        var shiftHardware = JsonGetDeviceHardwareShift(ref device, (int)shiftNum + 1, false);
                        if (shiftHardware != null) {
                            return JsonGetDeviceHardwareTouchpad(ref shiftHardware, id, false);
                        }
                    }
                }
            }
            return null;
        }
    }
}
