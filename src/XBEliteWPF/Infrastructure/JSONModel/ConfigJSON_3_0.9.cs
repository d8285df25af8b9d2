/*
 * Turns the in-memory configuration data into a versioned JSON configuration object and saves it
 * to disk. WriteBindingsToFile fetches the object with its shift, mask, device and group lists,
 * stamps the schema and config metadata, adds one shift entry per modificator, then writes
 * gamepad, keyboard and mouse sub-configs in that order using running slot and group indices.
 * After the devices it writes masks, mask bindings and shift triggers, then prunes unused shifts,
 * groups and gamepad devices and nulls empty collections before serializing. SaveToFile opens the
 * target with exclusive access, writes the text, and asks a service to grant users full access to
 * the file. The device writers share uId by reference and the cleared
 * _maskItemConditionDictionary, so their call order determines the ids they produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Json;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Services;
using XBEliteWPF.Infrastructure.Extensibility;
using XBEliteWPF.Infrastructure.Extensibility.Backup;
using XBEliteWPF.Infrastructure.Interfaces;
using XBEliteWPF.Infrastructure.JSONModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.UserCommands;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {

        #region WRITE to file with serializing

        /// <summary>
        /// Write bindings to the file in json format (v.3.0)
        /// </summary>
        /// <param name="fileName">Output file name</param>
        /// <param name="exception">Exception if thrown</param>
        /// <returns>True if written sucessfully</returns>
        public bool WriteBindingsToFile(string fileName, ConfigData bindingsCollections, ShiftModificatorDictionary shiftModificators, out Exception exception)
        {
            // The exception stays null on every early false return; only the final save step can
            // fill it.
            exception = null;
            // Exactly four modificators are required, because later steps index shifts by
            // modificator key and scan shift ids 1 to 4. Any other count returns false before the
            // configuration object is touched.
            if (shiftModificators.Count != 4)
            {
                return false;
            }

            // Get the configuration object to rewrite data
            reWASDConfigJSON_3_0.RewasdJson configJson = JsonGet(true);
            // If the configuration object can't be obtained, the method returns false and nothing
            // is written to disk.
            if (configJson == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json object is NULL (error, skip saving config file)");
                return false;
            }

            #region SHIFTS are Presets (local shifts, local masks)

            // Later steps append to this list and also remove entries from it, and that decides
            // whether Shifts is written at all. A null list stops the save.
            List<reWASDConfigJSON_3_0.Shift> shifts = JsonGetShiftList(ref configJson, true); /// keep global shifts
            if (shifts == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shifts failed");
                return false;
            }

            #endregion


            #region MASKS (global)

            // The same mask list is passed by reference to WriteMasks. It is also read when
            // deciding whether a gamepad device can be dropped.
            List<reWASDConfigJSON_3_0.Mask> masks = JsonGetMaskList(ref configJson, true); /// keep global masks

            if (masks == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing masks failed");
                return false;
            }

            #endregion


            #region Collecting JSON gamepad items

            // The schema version is set to 3 on every save, whatever the loaded object held.
            configJson.SchemaVersion = 3;


            // The application version is overwritten with a fixed string on every save.
            configJson.AppVersion = "6.0.1";

            // Get the configuration config structure to rewrite data
            reWASDConfigJSON_3_0.RewasdJsonConfig configJsonConfig = JsonGetConfig(ref configJson, true);
            if (configJsonConfig == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json config is NULL (error, skip saving config file)");
                return false;
            }
            // Each metadata loop takes the value from the first sub-config whose main collection
            // has a non-empty value, then stops. For example, if the first sub-config's AppName is
            // empty and the second's is "Game", AppName becomes "Game". Null sub-configs and null
            // collections are skipped through the null-conditional chain.
            foreach (SubConfigData bindings in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindings?.MainXBBindingCollection?.AppName))
                {
                    configJsonConfig.AppName = bindings.MainXBBindingCollection.AppName;
                    break;
                }
            }
            // When no sub-config has a value, the field is not assigned and keeps whatever the
            // configuration object already held.
            foreach (SubConfigData bindings in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindings?.MainXBBindingCollection?.Comment))
                {
                    configJsonConfig.Comment = bindings.MainXBBindingCollection.Comment;
                    break;
                }
            }
            foreach (SubConfigData bindings in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindings?.MainXBBindingCollection?.Author))
                {
                    configJsonConfig.Author = bindings.MainXBBindingCollection.Author;
                    break;
                }
            }
            // Process names come only from the first sub-config that has a non-empty list. The
            // JSON list is fetched only in that case, so a null result there fails the save. Empty
            // or null names are skipped and the others are appended to the returned list.
            foreach (SubConfigData bindings in bindingsCollections)
            {
                if (bindings?.MainXBBindingCollection?.ProcessNames?.Count > 0)
                {
                    List<string> configJsonProcessNames = JsonGetConfigProcessNames(ref configJsonConfig, true);
                    if (configJsonProcessNames == null)
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json process names is NULL (error, skip saving config file)");
                        return false;
                    }
                    foreach (string bindingsProcessName in bindings.MainXBBindingCollection.ProcessNames)
                    {
                        if (!string.IsNullOrEmpty(bindingsProcessName))
                        {
                            configJsonProcessNames.Add(bindingsProcessName);
                        }
                    }

                    break;
                }
            }

            // The minimum time unit is set to 1 on every save.
            configJsonConfig.MinTimeUnit = 1;

            #endregion


            #region Collecting JSON peripheral items

            // This devices container is where Groups is set to null near the end if no hardware
            // group survives pruning.
            reWASDConfigJSON_3_0.Devices devices = JsonGetDevices(ref configJson, true);
            if (devices == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json devices is NULL (error, skip saving config file)");
                return false;
            }
            List<reWASDConfigJSON_3_0.HardwareGroup> groupsHardwareList = JsonGetGroupsHardwareList(ref configJson, true);
            if (groupsHardwareList == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral groups hardware is NULL (error, skip saving config file)");
                return false;
            }
            List<reWASDConfigJSON_3_0.HardwareDevice> devicesHardwareList = JsonGetDevicesHardwareList(ref configJson, true);
            if (devicesHardwareList == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json hardware is NULL (error, skip saving config file)");
                return false;
            }
            // The device list is emptied so the device entries are rebuilt entirely from the
            // current bindings during this save.
            devicesHardwareList.Clear();

            #region SHIFT Modificators

            // Each modificator adds one shift entry whose Id is the numeric key plus one, so a key
            // with value 2 gets Id 3. The entry is created as Toggle when the modificator is a
            // toggle and as Default otherwise; its trigger Set is attached later, once device ids
            // are known.
            foreach (KeyValuePair<reWASDCommon.Enums.ShiftModificatorNum, ShiftModificator> shiftModificator in shiftModificators)
            {
                reWASDConfigJSON_3_0.ShiftType shiftType = reWASDConfigJSON_3_0.ShiftType.Default;
                if (shiftModificator.Value.IsToggle)
                {
                    shiftType = reWASDConfigJSON_3_0.ShiftType.Toggle; // toggle or default in regular shifts
                }

                reWASDConfigJSON_3_0.Shift shiftFirstItemShift = new reWASDConfigJSON_3_0.ShiftShift()
                {
                    Id = (long)shiftModificator.Key + 1,
                    Type = shiftType
                };
                shifts.Add(shiftFirstItemShift);
            }

            #endregion

            // A failure or exception while writing virtual device settings is only traced, and the
            // save continues.
            try
            {
                if (!WriteVirtualDeviceSettings(bindingsCollections)) // Local settings (ConvertToVirtual)
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing virtual gamepad settings failed");
                    // no return
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "WriteBindingsToFile");
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing virtual gamepad settings failed");
            }

            // LED settings are handled the same way: a failure is traced and does not stop the
            // save.
            try
            {
                if (!WriteLedSettings(bindingsCollections))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing LED settings failed");
                    // no return
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "WriteBindingsToFile");
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing LED settings failed");
            }

            #region GAMEPAD

            // gamepadIndex is the running device slot shared across the gamepad, keyboard and
            // mouse sections. gamepadMouseIndex numbers the peripheral hardware groups, and each
            // group Id is that index plus one. uId is passed by reference, so every writer
            // continues the same id sequence.
            byte gamepadIndex = 0x00;
            byte gamepadMouseIndex = 0x00;
            uint uId = 0x01; // kbd/mouse

            // The dictionary is emptied here so this save starts with no conditions left from an
            // earlier call.
            _maskItemConditionDictionary.Clear();

            // These counters record how many gamepad slots, peripheral groups and companion
            // keyboards were written. The starting slots of the keyboard and mouse ranges are
            // derived from them.
            byte gamepadDevicesCount = 0x00;
            byte peripheralDevicesCount = 0x00;
            byte gamepadKeyboardDevicesCount = 0x00;
            foreach (SubConfigData bindings in bindingsCollections.GetSubConfigGamepadList())
            {
                if (bindings?.MainXBBindingCollection != null) // write only main. shift will be inside each binding
                {
                    // A gamepad sub-config needs a companion keyboard device when its main
                    // collection or any shift collection holds keyboard consumer bindings. Only
                    // then is the group index passed to the gamepad writer; otherwise it gets -1.
                    bool isGamepadWithPeripheralBindings = bindings.MainXBBindingCollection.IsControllerBindingsKeyboardConsumerPresent ||
                                                           bindings.MainXBBindingCollection.ShiftXBBindingCollections.Any(x => x.IsControllerBindingsKeyboardConsumerPresent);

                    if (!WriteGamepadBindingsToFile(gamepadIndex, ref uId, bindings.MainXBBindingCollection,
                        shiftModificators, isGamepadWithPeripheralBindings ? gamepadMouseIndex : -1))

                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write gamepad failed");
                        return false;
                    }
                    
                    // The gamepad takes the current slot, and a companion keyboard takes the next
                    // slot and the next group. With two gamepads where only the first has
                    // peripheral bindings: gamepad at slot 0, keyboard at slot 1 in group Id 1,
                    // second gamepad at slot 2. That gives gamepadDevicesCount 2 and
                    // gamepadKeyboardDevicesCount 1.
                    gamepadIndex++; // global variables for mapping
                    gamepadDevicesCount++;
                    if (isGamepadWithPeripheralBindings)
                    {
                        reWASDConfigJSON_3_0.HardwareGroup hardwareGroupKeyboardItem = new reWASDConfigJSON_3_0.HardwareGroup()
                        {
                            Id = gamepadMouseIndex + 1,
                            Name = "gamepad"
                        };

                        groupsHardwareList.Add(hardwareGroupKeyboardItem);

                        if (!WritePeripheralBindingsToFile(gamepadMouseIndex, gamepadIndex, false, ref uId, ControllerFamily.Keyboard,
                            bindings.MainXBBindingCollection, shiftModificators))
                        {
                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard (gamepad subconfig) failed");
                            return false;
                        }
                        
                        gamepadMouseIndex++; // global variables for storing mapping
                        gamepadIndex++;
                        peripheralDevicesCount++;
                        gamepadKeyboardDevicesCount++;
                    }
                }
            }
            // Mask devices for gamepads are written from offset 0. gamepadDevicesCount is passed
            // by reference and may change, and the keyboard range below is computed from the
            // resulting value.
            if (!WriteMaskDevices(bindingsCollections, 0x00, 0x00, ControllerFamily.Gamepad, ref gamepadDevicesCount)) // not depends on using peripherals in gamepad
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write gamepad mask devices failed");
                return false;
            }
            #endregion


            // The keyboard range starts right after all gamepad slots and their companion
            // keyboards. In the example above that is 2 + 1 = 3.
            byte keyboardGamepadDevicesCount = (byte)(gamepadDevicesCount + gamepadKeyboardDevicesCount);

            #region KEYBOARD

            gamepadIndex = keyboardGamepadDevicesCount;
            // Each keyboard sub-config adds a "keyboard" group whose Id continues the group
            // numbering after any companion keyboards. It then writes the device at the next slot
            // with the mouse flag false.
            foreach (SubConfigData bindings in bindingsCollections.GetSubConfigKeyboardList())
            {
                if (bindings?.MainXBBindingCollection != null)
                {
                    reWASDConfigJSON_3_0.HardwareGroup hardwareGroupKeyboardItem = new reWASDConfigJSON_3_0.HardwareGroup()
                    {
                        Id = gamepadMouseIndex + 1,
                        Name = "keyboard"
                    };

                    groupsHardwareList.Add(hardwareGroupKeyboardItem);

                    if (!WritePeripheralBindingsToFile(gamepadMouseIndex, gamepadIndex, false, ref uId, bindings.ControllerFamily,
                        bindings.MainXBBindingCollection, shiftModificators))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard failed");
                        return false;
                    }

                    gamepadMouseIndex++; // global for mapping
                    gamepadIndex++;
                }
            }

            // This is the number of keyboard slots written in this section. For example, slots 3
            // and 4 leave gamepadIndex at 5, giving 5 - 3 = 2. The count may then be changed by
            // reference through WriteMaskDevices.
            byte keyboardDevicesCount = (byte)(gamepadIndex - keyboardGamepadDevicesCount);
            if (!WriteMaskDevices(bindingsCollections, 0x00, keyboardGamepadDevicesCount, ControllerFamily.Keyboard, ref keyboardDevicesCount))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard mask devices failed");
                return false;
            }
            
            #endregion


            // Mouse group numbering resumes after the keyboard and companion keyboard groups: two
            // keyboards plus one companion gives index 3, so the first mouse group gets Id 4. The
            // mouse slot range starts after the gamepad, companion and keyboard slots.
            gamepadMouseIndex = (byte)(keyboardDevicesCount + peripheralDevicesCount);
            byte mouseGamepadDevicesCount = (byte)(gamepadDevicesCount + gamepadKeyboardDevicesCount + keyboardDevicesCount);

            #region MOUSE

            gamepadIndex = mouseGamepadDevicesCount;
            foreach (SubConfigData bindings in bindingsCollections.GetSubConfigMouseList())
            {
                if (bindings?.MainXBBindingCollection != null)
                {
                    reWASDConfigJSON_3_0.HardwareGroup hardwareGroupKeyboardItem = new reWASDConfigJSON_3_0.HardwareGroup()
                    {
                        Id = gamepadMouseIndex + 1,
                        Name = "mouse"
                    };

                    groupsHardwareList.Add(hardwareGroupKeyboardItem);

                    // The writer receives true here, where the keyboard calls pass false, together
                    // with the sub-config's own controller family.
                    if (!WritePeripheralBindingsToFile(gamepadMouseIndex, gamepadIndex, true, ref uId, bindings.ControllerFamily,
                        bindings.MainXBBindingCollection, shiftModificators))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write mouse failed");
                        return false;
                    }

                    gamepadMouseIndex++; // global variables for mapping
                    gamepadIndex++;
                }
            }

            // The mouse count is derived from the slots used, the same way as for keyboards. The
            // mask-device call receives the keyboard count as its first offset and the mouse range
            // start as its second.
            byte mouseDevicesCount = (byte)(gamepadIndex - mouseGamepadDevicesCount);
            byte mousePeripheralDevicesCount = keyboardDevicesCount;
            if (!WriteMaskDevices(bindingsCollections, mousePeripheralDevicesCount, mouseGamepadDevicesCount, ControllerFamily.Mouse, ref mouseDevicesCount))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write mouse mask devices failed");
                return false;
            }
            #endregion

            #endregion


            #region === SET MASKS (defined in each keyBinding!) Selected mask || shift || mapping || prefer peripheral mask === 

            // Masks are written only after every device exists. WriteMasks receives the starting
            // slots of the keyboard and mouse ranges and continues the shared uId sequence.
            if (!WriteMasks(ref masks, bindingsCollections, ref uId, keyboardGamepadDevicesCount, mouseGamepadDevicesCount))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write masks failed");
                return false;
            }

            #endregion


            // Mask states and mask selectors are written after the mask list is complete, using
            // the same modificators as the shift entries.
            WriteMasksBinding(bindingsCollections, shiftModificators); // write mask states and mask selectors
 


            #region SHIFT Modificator ( set control triggers )

            // Shift triggers can only be attached once device entries exist. For each category the
            // first matching device with a positive Id is used, and an Id of 0 means no device of
            // that kind, so that category's triggers are skipped. With several gamepads, the
            // trigger goes to the first one found.
            if (devicesHardwareList.Count > 0) // after write GamePad,MouseKeyboard to JSON devices
            {
                long gamepadDeviceIndex = 0;
                long keyboardDeviceIndex = 0;
                long keyboardMultimediaDeviceIndex = 0;
                long mouseDeviceIndex = 0;
                if (devicesHardwareList.Exists(x => x.Name.ToString() == "gamepad" && x.Id > 0))
                {
                    gamepadDeviceIndex = devicesHardwareList.Find(x => x.Name.ToString() == "gamepad" && x.Id > 0).Id;
                }
                
                if (devicesHardwareList.Exists(x => x.Name.ToString() == "keyboard" && (x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Standard && x.Id > 0)))
                {
                    keyboardDeviceIndex = devicesHardwareList.Find(x => x.Name.ToString() == "keyboard" && (x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Standard && x.Id > 0)).Id;
                }
                if (devicesHardwareList.Exists(x => x.Name.ToString() == "keyboard" && (x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Multimedia && x.Id > 0)))
                {
                    keyboardMultimediaDeviceIndex = devicesHardwareList.Find(x => x.Name.ToString() == "keyboard" && (x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Multimedia && x.Id > 0)).Id;
                }
                if (devicesHardwareList.Exists(x => x.Name.ToString() == "mouse" && x.Id > 0))
                {
                    mouseDeviceIndex = devicesHardwareList.Find(x => x.Name.ToString() == "mouse" && x.Id > 0).Id;
                }

                // This list holds the modificators already handled. A later modificator with the
                // same gamepad button or key scan code is skipped, so its shift gets no trigger of
                // its own.
                List<ShiftModificator> keyContains = new List<ShiftModificator>();
                foreach (KeyValuePair<reWASDCommon.Enums.ShiftModificatorNum, ShiftModificator> shiftModificator in shiftModificators)
                {
                    // Only keys whose numeric value is inside the shift list are used as indices,
                    // which keeps the indexing within range.
                    if ((int)shiftModificator.Key < shifts.Count)
                    {
                        //Find gamepad Shifts with same Button id's (to not duplicate Shifts for single button)
                        if (shiftModificator.Value.IsGamepad && !shiftModificator.Value.IsMouseButton && gamepadDeviceIndex > 0)
                        {
                            if (keyContains.Exists(x => x.IsGamepad && x.GamepadButton == shiftModificator.Value.GamepadButton))
                            {
                                continue;
                            }

                            // The trigger is a single Set holding the device id and button id,
                            // with a description only when one is available. The assignment
                            // replaces any Set list the shift already had.
                            reWASDConfigJSON_3_0.Set set = new reWASDConfigJSON_3_0.Set() { DeviceId = gamepadDeviceIndex, ButtonId = shiftModificator.Value.GetButtonId() };
                            string gamepadButtonDescription = XBUtils.GetGamepadButtonDescription(shiftModificator.Value.GamepadButton);
                            if (!string.IsNullOrEmpty(gamepadButtonDescription))
                            {
                                set.Description = gamepadButtonDescription;
                            }

                            shifts[(int)shiftModificator.Key].ShiftShift.Set = new List<reWASDConfigJSON_3_0.Set>()
                            {
                                set
                            };

                            if (shiftModificator.Value.IsToggle)
                            {
                                shifts[(int)shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftType.Toggle;
                            }
                        }

                        // A scan-code modificator is tested against the standard, consumer and
                        // digital mouse categories in that order. Each match replaces the Set
                        // list, so the last matching category wins.
                        if (shiftModificator.Value.IsKeyScanCode)
                        {
                            //Find keyboard Shifts with same Key codes (to not duplicate Shifts for single button)
                            if (keyContains.Exists(x => x.IsKeyScanCode && x.KeyScanCode == shiftModificator.Value.KeyScanCode))
                            {
                                continue;
                            }

                            if (shiftModificator.Value.KeyScanCode.IsCategoryKeyboardStandartOrSystem && keyboardDeviceIndex > 0)
                            {
                                reWASDConfigJSON_3_0.Set set = new reWASDConfigJSON_3_0.Set() { DeviceId = keyboardDeviceIndex, ButtonId = shiftModificator.Value.GetButtonId() };
                                string keyDescription = shiftModificator.Value.KeyScanCode.Description;
                                if (!string.IsNullOrEmpty(keyDescription))
                                {
                                    set.Description = keyDescription;
                                }

                                shifts[(int)shiftModificator.Key].ShiftShift.Set = new List<reWASDConfigJSON_3_0.Set>()
                                {
                                    set
                                };

                                if (shiftModificator.Value.IsToggle)
                                {
                                    shifts[(int)shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftType.Toggle;
                                }
                            }

                            if (shiftModificator.Value.KeyScanCode.IsCategoryKeyboardConsumer && keyboardMultimediaDeviceIndex > 0)
                            {
                                reWASDConfigJSON_3_0.Set set = new reWASDConfigJSON_3_0.Set() { DeviceId = keyboardMultimediaDeviceIndex, ButtonId = shiftModificator.Value.GetButtonId() };
                                string keyDescription = shiftModificator.Value.KeyScanCode.Description;
                                if (!string.IsNullOrEmpty(keyDescription))
                                {
                                    set.Description = keyDescription;
                                }

                                shifts[(int)shiftModificator.Key].ShiftShift.Set = new List<reWASDConfigJSON_3_0.Set>()
                                {
                                    set
                                };

                                if (shiftModificator.Value.IsToggle)
                                {
                                    shifts[(int)shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftType.Toggle;
                                }
                            }

                            if (shiftModificator.Value.KeyScanCode.IsCategoryMouseDigital && mouseDeviceIndex > 0)
                            {
                                long keyScanCodeId = shiftModificator.Value.GetButtonId();
                                // Mouse button ids are rebased so that 248 maps to 1. For example,
                                // 250 becomes 250 - 248 + 1 = 3.
                                keyScanCodeId = (int)(keyScanCodeId - 248 + 1);

                                reWASDConfigJSON_3_0.Set set = new reWASDConfigJSON_3_0.Set() { DeviceId = mouseDeviceIndex, ButtonId = keyScanCodeId };
                                string keyScanCodeDescription = shiftModificator.Value.KeyScanCode.Description;
                                if (!string.IsNullOrEmpty(keyScanCodeDescription))
                                {
                                    set.Description = keyScanCodeDescription;
                                }

                                shifts[(int)shiftModificator.Key].ShiftShift.Set = new List<reWASDConfigJSON_3_0.Set>()
                                {
                                    set
                                };

                                if (shiftModificator.Value.IsToggle)
                                {
                                    shifts[(int)shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftType.Toggle;
                                }
                            }
                        }

                        // A modificator is recorded here even when no branch gave it a Set, so a
                        // later duplicate is still skipped.
                        keyContains.Add(shiftModificator.Value);
                    }
                }
                keyContains.Clear();


            }

            #endregion


            #region DELETE unused SHIFTS (no masks, mappings, device shifts or trigger set)
            // The mouse range start plus the mouse count (mask devices included) equals the
            // total number of devices written across all three sections.
            byte totalDevicesCount = (byte)(mouseGamepadDevicesCount + mouseDevicesCount);
            // A shift entry is removed only when all of these hold: it has no unheritable masks,
            // no mapping condition uses its id, no written device slot has a shift with that id,
            // and it has no trigger Set. Ids 1 to 4 are checked, one per possible modificator.
            for (int shiftIndex = 0; shiftIndex < 4; shiftIndex++)
            {
                if (shifts.Exists(x => x.ShiftShift.Id == shiftIndex + 1))
                {
                    reWASDConfigJSON_3_0.Shift jsonShiftShiftSelector = shifts.Find(x => x.ShiftShift.Id == shiftIndex + 1);
                    bool isShiftMaskFound = jsonShiftShiftSelector.ShiftShift?.UnheritableMasks?.Count > 0;

                    if (!isShiftMaskFound)
                    {
                        bool isMaskFound = false;
                        // The mapping list is fetched with false, so a null result means there are
                        // no mappings to check.
                        List<reWASDConfigJSON_3_0.Mapping> jsonMappingMaskList = JsonGetMappingList(ref configJson, false);
                        if (jsonMappingMaskList != null && jsonMappingMaskList.Exists(x => x.Condition.ShiftId == shiftIndex + 1))
                        {
                            isMaskFound = true;
                        }
                        // Every device index written so far is checked. totalDevicesCount covers
                        // gamepads, keyboards and mice, including their mask devices.
                        for (int deviceIndex = 0; deviceIndex < totalDevicesCount; deviceIndex++)
                        {
                            // A slot with no device entry returns null and is skipped; it does not
                            // count as a use of the shift.
                            reWASDConfigJSON_3_0.HardwareDevice deviceSelector = JsonGetDeviceHardware(deviceIndex, ref devicesHardwareList);
                            if (deviceSelector != null)
                            {
                                if (JsonGetDeviceHardwareShift(ref deviceSelector, shiftIndex + 1, false) != null)
                                {
                                    isMaskFound = true;
                                }
                            }
                        }

                        if (!isMaskFound)
                        {
                            // Even an otherwise unused shift is kept when it has a trigger Set.
                            if (jsonShiftShiftSelector.ShiftShift?.Set == null)
                            {
                                shifts.Remove(jsonShiftShiftSelector);
                            }
                        }
                    }
                }
            }
            #endregion


            #region CORRECT JSON nulls (JSON string is empty when json returns 0 elements after the base update)

            // after updating the base structure, it may be empty, in such cases we move to nulls (empty keys are not written)
            if (shifts.Count == 0) 
            {
                configJson.Shifts = null;
            }
            // Masks, mappings and user commands are checked on the configuration object itself. A
            // null collection is left unchanged, and only an empty one is nulled.
            if (configJson.Masks != null && configJson.Masks.Count == 0)
            {
                configJson.Masks = null;
            }
            if (configJson.Mappings != null && configJson.Mappings.Count == 0)
            {
                configJson.Mappings = null;
            }
            if (configJson.UserCommands != null && configJson.UserCommands.Count == 0)
            {
                configJson.UserCommands = null;
            }

            // A group is marked for removal when no device references its Id, or when there are no
            // devices at all. Removal happens after the loop because removing items from a list
            // while enumerating it with foreach throws InvalidOperationException.
            if (groupsHardwareList.Count > 0)
            {
                List<long> removeGroupItemsList = new List<long>();
                foreach (var groupItem in groupsHardwareList)
                {
                    long groupItemId = groupItem.Id;
                    if (devicesHardwareList.Count > 0)
                    {
                        if (!devicesHardwareList.Exists(x => x.GroupId == groupItemId))
                        {
                            removeGroupItemsList.Add(groupItemId);
                        }
                    }
                    else
                    {
                        removeGroupItemsList.Add(groupItemId);
                    }
                }
                if (removeGroupItemsList.Count > 0)
                {
                    foreach (long removeGroupItem in removeGroupItemsList)
                    {
                        if (groupsHardwareList.Exists(x => x.Id == removeGroupItem))
                        {
                            groupsHardwareList.Remove(groupsHardwareList.Find(x => x.Id == removeGroupItem));
                        }
                    }
                }
                
            }

            // When no groups remain, the Groups property is set to null so the key is left out of
            // the output.
            if (groupsHardwareList.Count == 0)
            {
                devices.Groups = null;
            }
                        

            // The filter runs over a copy of the device list, which allows gamepads to be removed
            // from the real list during the loop. A gamepad is dropped only when no mask Set,
            // shift Set or mapping condition references its Id. It must also have no default,
            // keyboard or mouse bindings, must not have ConvertToVirtual set to true, and must
            // have no group. Finally, none of its shift triggers may carry an adaptive description
            // other than empty or "None".
            List<reWASDConfigJSON_3_0.Mapping> mappingsList = JsonGetMappingList(ref configJson, false);
            foreach (reWASDConfigJSON_3_0.HardwareDevice jsonHardwareGamepad in new List<reWASDConfigJSON_3_0.HardwareDevice>(devicesHardwareList).Where(x=>x.Name.ToString() == "gamepad"))
            {
                if (masks == null || !masks.Any(ml => ml.MaskMask.Set != null && ml.MaskMask.Set.Exists(mms => mms.DeviceId == jsonHardwareGamepad.Id)))
                {
                    if (configJson.Shifts == null || !configJson.Shifts.Any(sh => sh.ShiftShift.Set != null && sh.ShiftShift.Set.Exists(sss => sss.DeviceId == jsonHardwareGamepad.Id)))
                    {
                        if (mappingsList == null || !mappingsList.Any(ml => ml.Condition.Hardware != null && ml.Condition.Hardware.DeviceId == jsonHardwareGamepad.Id))
                        {
                            if (jsonHardwareGamepad.Default == null
                                && jsonHardwareGamepad.Keyboard == null
                                && jsonHardwareGamepad.Mouse == null
                                && jsonHardwareGamepad.ConvertToVirtual != true
                                && !jsonHardwareGamepad.GroupId.HasValue
                                && (jsonHardwareGamepad.Shifts == null 
                                || !jsonHardwareGamepad.Shifts.Any(hardwareDeviceShift => hardwareDeviceShift.Triggers != null 
                                && hardwareDeviceShift.Triggers.Any(hardwareDeviceShiftTrigger => hardwareDeviceShiftTrigger.AdaptiveDescription != null
                                && !string.IsNullOrEmpty(hardwareDeviceShiftTrigger.AdaptiveDescription) && hardwareDeviceShiftTrigger.AdaptiveDescription != "None"))))
                            {
                                devicesHardwareList.Remove(jsonHardwareGamepad);
                            }
                        }
                    }

                }

            }
            #endregion


            // Serialization happens after all pruning, so removed shifts, groups and devices do
            // not appear in the file.
            string jsonString = reWASDConfigJSON_3_0.Serialize.ToJson(configJson);

            // The method returns true only when the save succeeds. Otherwise any exception the
            // save reported is traced and the method returns false.
            if (SaveToFile(fileName, jsonString, out exception))
            {
                return true;
            }
            if (exception != null)
            {
                Tracer.TraceException(exception, "WriteBindingsToFile");
            }

            return false;
        }

        /// <summary>
        /// Saving json string in the file
        /// </summary>
        /// <param name="fileName">Output file name</param>
        /// <param name="jsonString">String to save</param>
        private async Task SaveToFile(string fileName, string jsonString)
        {
            // Both handles are declared outside the try so the finally block can dispose whichever
            // of them was actually opened.
            StreamWriter streamWriter = null;
            FileStream file = null;
            
            try
            {
                // The file is opened with exclusive write access. Opening is retried with the
                // given count and delay, and a null result fails the save.
                file = DSUtils.WaitForFile(fileName, FileMode.Create, FileAccess.Write, FileShare.None, 50, 100);

                if (file == null)
                {
                    // A null stream after the retries is turned into an IOException, which the
                    // catch block traces and rethrows.
                    throw new IOException($"{fileName} cannot be opened for writing");
                }

                // The writer appends a line terminator after the JSON. It is closed before the
                // file is closed so the buffered text is flushed, and both are closed before the
                // service is asked to change access.
                streamWriter = new StreamWriter(file);
                streamWriter.WriteLine(jsonString);
                streamWriter.Close();
                file.Close();

                
                // The service instance is obtained asynchronously and then asked to give users
                // full access to the saved file. A failure here comes after the file is already
                // written, but it still faults the task.
                XBServiceCommunicatorLite xbServiceCommunicatorLite = await reWASDCommon.Services.XBServiceCommunicatorLite.GetInstance();
                await xbServiceCommunicatorLite.SetFileUsersFullAccess(fileName);
            }
            catch (Exception exception)
            {
                // Any exception during writing or granting access is traced and thrown on, so it
                // faults the returned task.
                Tracer.TraceException(exception, "SaveToFile");
                throw;
            }
            finally
            {
                // Dispose is called even after a successful Close, which has no further effect. On
                // an exception it releases a writer or stream that was left open.
                if (streamWriter != null)
                {
                    streamWriter.Dispose();
                }

                if (file != null)
                {
                    file.Dispose();
                }

            }
        }



        #endregion
    }
}
