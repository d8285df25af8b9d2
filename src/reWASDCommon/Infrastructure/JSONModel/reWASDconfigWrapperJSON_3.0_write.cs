/*
 * Builds a schema-3 JSON configuration from a ConfigData set and saves it to a file, returning
 * false with a trace message at the first required step that fails. It first gets the root, shift,
 * mask, config and device containers, copies descriptive metadata and creates one shift entry per
 * default shift modificator. It then writes gamepad, keyboard and mouse sub-configs in that fixed
 * order, carrying running slot indexes, hardware-group ids and a combo counter through every
 * writer by reference, and adds mask devices after each family. Finally it attaches trigger
 * buttons to shifts, prunes unused shifts, empty collections, unused groups and idle gamepad
 * entries, then serializes and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using JalraLia.NET.Common.Utils;
using reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Utils.XBUtilModel;
using static XBEliteWPF.Utils.XBUtilModel.XBUtils;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes the whole configuration in one pass; any failure before serialization returns
        /// false with exception still null, so a non-null exception only comes from SaveToFile.
        /// </summary>
        public bool WriteBindingsToFile(string fileName, ConfigData bindingsCollections, out Exception exception)
        {   
            // Slot index of the next device entry; gamepads, keyboard-consumer peripherals,
            // keyboards and mice take consecutive slots from this one counter.
            byte gamepadIndex = 0;
            // Zero-based index of the next peripheral; the hardware group written for it gets Id
            // peripheralIndex + 1.
            byte peripheralIndex = 0;    
            // Starts at 1 and is passed by ref to every writer so combo numbering continues across
            // devices instead of restarting per device.
            uint comboBindingCount = 1;      
            // Counts gamepad sub-configs only, unlike gamepadIndex, which also advances for the
            // keyboard peripheral that a gamepad with consumer keys adds.
            byte gamepadCount = 0;
            // devicePeripheralCount and deviceGroupPeripheralCount both count those extra gamepad
            // keyboard peripherals and stay equal through the gamepad loop.
            byte devicePeripheralCount = 0;
            byte deviceGroupPeripheralCount = 0;
            ShiftModificatorDictionary shiftModificatorsCollection = CreateDefaultShiftModificatorsCollection();
            // An out parameter must be assigned before any return, and the early returns below
            // come before SaveToFile sets it.
            exception = null;
            // Each JsonGet... accessor below is called with true; a null result from any of them
            // stops the save.
            reWASDConfigJSON_3_0.RewasdJson jsonConfig = JsonGet(true);
            if(jsonConfig == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json object is NULL (error, skip saving config file)");
                return false;                
            }

            var jsonShiftList = JsonGetShiftList(ref jsonConfig, true);
            if (jsonShiftList == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shifts failed");
                return false;                
            }
            var jsonMaskList = JsonGetMaskList(ref jsonConfig, true);
            if (jsonMaskList == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing masks failed");
                return false;               
            }
            // Schema and application version are fixed values stamped on every written file.
            jsonConfig.SchemaVersion = 3;
            jsonConfig.AppVersion = "6.2.1";
            
            var jsonConfigItem = JsonGetConfig(ref jsonConfig, true);
            if (jsonConfigItem == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json config is NULL (error, skip saving config file)");
                return false;                
            }
            
            // Each of these metadata loops takes the value from the first collection whose field
            // is non-empty and ignores the rest; null collections are skipped by the ?. chain.
            foreach (var bindingsCollection in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindingsCollection?.MainXBBindingCollection?.AppName))
                {
                    jsonConfigItem.AppName = bindingsCollection.MainXBBindingCollection.AppName;
                    break;
                }
            }

            foreach (var bindingsCollection in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindingsCollection?.MainXBBindingCollection?.Comment))
                {
                    jsonConfigItem.Comment = bindingsCollection.MainXBBindingCollection.Comment;
                    break;
                }
            }
            
            foreach (var bindingsCollection in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindingsCollection?.MainXBBindingCollection?.Author))
                {
                    jsonConfigItem.Author = bindingsCollection.MainXBBindingCollection.Author;
                    break;
                }
            }
            
            foreach (var bindingsCollection in bindingsCollections)
            {
                if (!string.IsNullOrEmpty(bindingsCollection?.MainXBBindingCollection?.Description))
                {
                    jsonConfigItem.Description = bindingsCollection.MainXBBindingCollection.Description;
                    break;
                }
            }
            
            // Process names come only from the first collection that has any; empty names are
            // dropped and later collections are not merged in.
            foreach (var bindingsCollection in bindingsCollections)
            {
                if (bindingsCollection?.MainXBBindingCollection?.ProcessNames?.Count > 0)
                {
                    // The process-name list is only requested when there is something to add, so a
                    // config without process names never triggers this call.
                    var jsonProcessNames = JsonGetConfigProcessNames(ref jsonConfigItem, true);
                    if (jsonProcessNames == null)
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json process names is NULL (error, skip saving config file)");
                        return false;                        
                    }
                    foreach (var processName in bindingsCollection.MainXBBindingCollection.ProcessNames)
                    {
                        if (!string.IsNullOrEmpty(processName))
                        {
                            jsonProcessNames.Add(processName);
                        }
                    }                    
                    break;
                }
            }
            
            jsonConfigItem.MinTimeUnit = 1;

            var jsonDevices = JsonGetDevices(ref jsonConfig, true);
            if (jsonDevices == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json devices is NULL (error, skip saving config file)");
                return false;                    
            }
            var jsonHardwareGroups = JsonGetGroupsHardwareList(ref jsonConfig, true);
            if(jsonHardwareGroups == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral groups hardware is NULL (error, skip saving config file)");
                return false;                    
            }
            var jsonHardware = JsonGetDevicesHardwareList(ref jsonConfig, true);
            if (jsonHardware == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json hardware is NULL (error, skip saving config file)");
                return false;                    
            }

            // The hardware list is emptied so the device entries in the file come only from the
            // writers called below.
            jsonHardware.Clear();

            // Every default shift modificator gets a shift entry here; unused ones are pruned near
            // the end.
            foreach (var shiftModificators in shiftModificatorsCollection)
            {
                reWASDConfigJSON_3_0.ShiftTypeJson shiftType = reWASDConfigJSON_3_0.ShiftTypeJson.Default;
                
                if (shiftModificators.Value.IsToggle)
                {
                    shiftType = reWASDConfigJSON_3_0.ShiftTypeJson.Toggle;
                }
                
                // The JSON shift id is the modificator key plus one, so key 0 is written as shift
                // 1.
                var jsonShift = new reWASDConfigJSON_3_0.ShiftShift
                {
                    Id = (int)shiftModificators.Key + 1,
                    Type = shiftType
                };
                
                // The Where checks Count > key before indexing, so collections with fewer shift
                // collections are skipped instead of throwing; the first non-empty description
                // wins.
                foreach (var shiftBindingsCollection in bindingsCollections
                    .Where(
                        bindingsCollection =>
                            bindingsCollection?.MainXBBindingCollection?.ShiftXBBindingCollections?.Count > (int)shiftModificators.Key &&
                            !string.IsNullOrEmpty(bindingsCollection?.MainXBBindingCollection?.ShiftXBBindingCollections[(int)shiftModificators.Key].Description)
                    )
                )
                {
                    jsonShift.Description = shiftBindingsCollection?.MainXBBindingCollection?.ShiftXBBindingCollections[(int)shiftModificators.Key].Description;
                    break;
                }
                
                jsonShiftList.Add(jsonShift);
                
            }

            // Virtual-device and LED settings are best effort: a false result or exception is only
            // traced and the save continues, unlike the device writers below.
            try
            {
                if(!WriteVirtualDeviceSettings(bindingsCollections))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing virtual gamepad settings failed");                    
                }
            }
            catch (Exception exceptionVirt)
            {
                Tracer.TraceException(exceptionVirt, "WriteBindingsToFile");
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing virtual gamepad settings failed");
            }
            try
            {
                if (!WriteLedSettings(bindingsCollections))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing LED settings failed");
                }
            }
            catch (Exception exceptionLed)
            {
                Tracer.TraceException(exceptionLed, "WriteBindingsToFile");
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing LED settings failed");
            }
            // This instance field is emptied before the device and mask writers run, so entries
            // from an earlier save on the same object do not carry over.
            _maskItemConditionDictionary.Clear();
            
            foreach (var gamepadSubConfig in bindingsCollections.GetSubConfigGamepadList())
            {
                if (gamepadSubConfig?.MainXBBindingCollection != null)
                {
                    // A gamepad needs a companion keyboard peripheral if its main collection or
                    // any of its shift collections has keyboard-consumer bindings.
                    bool hasKeyboardConsumer = gamepadSubConfig.MainXBBindingCollection.IsControllerBindingsKeyboardConsumerPresent ||
                                               gamepadSubConfig.MainXBBindingCollection.ShiftXBBindingCollections.Any(x => x.IsControllerBindingsKeyboardConsumerPresent);
                    // With no consumer bindings the gamepad writer gets -1 as the peripheral
                    // index.
                    if(!WriteGamepadBindingsToFile(gamepadIndex, ref comboBindingCount, gamepadSubConfig.MainXBBindingCollection, shiftModificatorsCollection,
                            hasKeyboardConsumer ? peripheralIndex : -1))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write gamepad failed");                    
                        return false;
                    }
                        
                    // gamepadIndex is incremented before the peripheral is written, so the
                    // companion keyboard takes the slot right after its gamepad.
                    gamepadIndex++;
                    gamepadCount++;

                    if (hasKeyboardConsumer)
                    {
                        // Example: with peripheralIndex 0 the group written here is "gamepad" with
                        // Id 1 and the companion peripheral goes to slot gamepadIndex.
                        var jsonHardwareGroup = new HardwareGroup
                        {
                            Id = peripheralIndex + 1,
                            Name = "gamepad"
                        };
                        
                        jsonHardwareGroups.Add(jsonHardwareGroup);

                        if(!WritePeripheralBindingsToFile(peripheralIndex, gamepadIndex, false, ref comboBindingCount, 
                            ControllerFamily.Keyboard, gamepadSubConfig.MainXBBindingCollection, shiftModificatorsCollection))
                        {
                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard (gamepad subconfig) failed");                    
                            return false;                            
                        }
                        
                        // The companion peripheral uses up a peripheral index and a device slot,
                        // so the next gamepad starts two slots further on.
                        peripheralIndex++;
                        gamepadIndex++;
                        devicePeripheralCount++;
                        deviceGroupPeripheralCount++;
                    }
                }
            }
            
            // Gamepad mask devices start at slot 0; gamepadCount is passed by ref and may be
            // changed, which is why keyboardIndex is only worked out afterwards.
            if(!WriteMaskDevices(bindingsCollections, 0, 0, ControllerFamily.Gamepad, ref gamepadCount))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write gamepad mask devices failed");
                return false;
            }

            // Keyboards start after all gamepad slots. Example: two gamepads, one with consumer
            // keys, give gamepadCount 2 and deviceGroupPeripheralCount 1, so keyboards start at
            // slot 3.
            byte keyboardIndex = (byte)(gamepadCount + deviceGroupPeripheralCount);
            gamepadIndex = keyboardIndex;
            
            foreach (var keyboardMouseSubConfig in bindingsCollections.GetSubConfigKeyboardList())
            {
                if (keyboardMouseSubConfig?.MainXBBindingCollection != null)
                {
                    var jsonHardwareGroup = new HardwareGroup
                    {
                        Id = peripheralIndex + 1,
                        Name = "keyboard"
                    };
                        
                    jsonHardwareGroups.Add(jsonHardwareGroup);
                    // Keyboards pass false as the third argument and mice pass true; the family
                    // comes from each sub-config, not a fixed value.
                    if(!WritePeripheralBindingsToFile(peripheralIndex, gamepadIndex,
                        false, ref comboBindingCount, keyboardMouseSubConfig.ControllerFamily, keyboardMouseSubConfig.MainXBBindingCollection, shiftModificatorsCollection))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard failed");                    
                        return false;
                    }

                    peripheralIndex++;
                    gamepadIndex++;
                }
            }
            
            // Number of keyboard slots used: continuing the example, two keyboards end with
            // gamepadIndex 5, so 5 - 3 = 2.
            byte keyboardCountCorrected = (byte)(gamepadIndex - keyboardIndex);

            // The keyboard count is passed by ref and may be changed, and the mouse slots below
            // are based on the corrected value.
            if(!WriteMaskDevices(bindingsCollections, 0, keyboardIndex, ControllerFamily.Keyboard, ref keyboardCountCorrected))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write keyboard mask devices failed");
                return false;
            }

            // Peripheral numbering restarts from keyboards plus companion peripherals. In the
            // example 2 + 1 = 3, so the first mouse group gets Id 4.
            peripheralIndex = (byte)(keyboardCountCorrected + devicePeripheralCount);
            
            // Mice start after gamepads, companion peripherals and keyboards; in the example 2 + 1
            // + 2 = 5.
            byte mouseIndex = (byte)(gamepadCount + deviceGroupPeripheralCount + keyboardCountCorrected);
            gamepadIndex = mouseIndex;            
            
            foreach (var mouseSubConfig in bindingsCollections.GetSubConfigMouseList())
            {
                if (mouseSubConfig?.MainXBBindingCollection != null)
                {
                    var jsonHardwareGroup = new HardwareGroup
                    {
                        Id = peripheralIndex + 1,
                        Name = "mouse"
                    };
                    
                    jsonHardwareGroups.Add(jsonHardwareGroup);
                    if(!WritePeripheralBindingsToFile(peripheralIndex, gamepadIndex,
                        true, ref comboBindingCount, mouseSubConfig.ControllerFamily, mouseSubConfig.MainXBBindingCollection, shiftModificatorsCollection))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write mouse failed");                    
                        return false;
                    }

                    peripheralIndex++;
                    gamepadIndex++;
                }
            }

            // Mouse slots used, worked out the same way as for keyboards.
            byte mouseCountCorrected = (byte)(gamepadIndex - mouseIndex);
            // The mouse mask writer gets the corrected keyboard count as its second argument,
            // while the gamepad and keyboard calls pass 0.
            byte prevMouseCountCorrected = keyboardCountCorrected;
            
            if(!WriteMaskDevices(bindingsCollections, prevMouseCountCorrected, mouseIndex, ControllerFamily.Mouse, ref mouseCountCorrected))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write mouse mask devices failed");
                return false;
            }

            // Masks are written only after all device slots are fixed, using the keyboard and
            // mouse start slots worked out above.
            if(!WriteMasks(ref jsonMaskList, bindingsCollections, ref comboBindingCount, keyboardIndex, mouseIndex))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: write masks failed");
                return false;
            }

            // Unlike the other writers, its outcome does not affect whether the save goes on.
            WriteMasksBinding(bindingsCollections, shiftModificatorsCollection);

            // Shift trigger buttons can only point at a device entry, so this step runs only when
            // at least one device was written.
            if (jsonHardware.Count > 0)
            {
                // Each id stays 0 when no entry of that kind with a positive id exists, and 0
                // turns off the matching branch below.
                long gamepadHardwareId = 0;
                long keyboardHardwareId = 0;
                long keyboardMultimediaHardwareId = 0;
                long mouseHardwareId = 0;
                // Exists is checked before Find so Find never returns null here; with several
                // matches the first entry's id is used.
                if (jsonHardware.Exists(x => x.Name.ToString() == "gamepad" && x.Id > 0))
                {
                    gamepadHardwareId = jsonHardware.Find(x =>
                        x.Name.ToString() == "gamepad" && x.Id > 0).Id;
                }
                if (jsonHardware.Exists(x => x.Name.ToString() == "keyboard" && x.Type == HardwareDeviceType.Standard && x.Id > 0))
                {
                    keyboardHardwareId = jsonHardware.Find(x =>
                        x.Name.ToString() == "keyboard" && x.Type == HardwareDeviceType.Standard && x.Id > 0).Id;
                }
                if (jsonHardware.Exists(x => x.Name.ToString() == "keyboard" && x.Type == HardwareDeviceType.Multimedia && x.Id > 0))
                {
                    keyboardMultimediaHardwareId = jsonHardware.Find(x =>
                        x.Name.ToString() == "keyboard" && x.Type == HardwareDeviceType.Multimedia && x.Id > 0).Id;
                }
                if (jsonHardware.Exists(x => x.Name.ToString() == "mouse" && x.Id > 0))
                {
                    mouseHardwareId = jsonHardware.Find(x =>
                        x.Name.ToString() == "mouse" && x.Id > 0).Id;
                }

                // Collects modificators already handled so a button used by more than one shift is
                // attached only to the first of them.
                var jsonDeviceButtonConditions = new List<ShiftModificator>();
                foreach (var shiftModificator in shiftModificatorsCollection)
                {
                    // The key is used directly as a position in jsonShiftList; keys at or past its
                    // count are skipped so the indexing below stays in range.
                    if ((int)shiftModificator.Key >= jsonShiftList.Count)
                    {
                        continue;
                    }

                    // Gamepad buttons attach to the gamepad entry unless the modificator is
                    // flagged as a mouse button.
                    if (shiftModificator.Value.IsGamepad && !shiftModificator.Value.IsMouseButton &&
                        gamepadHardwareId > 0)
                    {
                        // A repeated gamepad button makes the continue skip this modificator
                        // completely, including the key branch and the Add at the end of the loop.
                        if (jsonDeviceButtonConditions.Exists(x =>
                            x.IsGamepad && x.GamepadButton == shiftModificator.Value.GamepadButton))
                        {
                            continue;
                        }

                        var data = new Set
                        {
                            DeviceId = gamepadHardwareId,
                            ButtonId = shiftModificator.Value.GetButtonId()
                        };
                        
                        string description = GetGamepadButtonDescription(shiftModificator.Value.GamepadButton);
                        if (!string.IsNullOrEmpty(description))
                            data.Description = description;
                        // The Set list is replaced rather than extended, so a shift holds one
                        // trigger button; a later matching branch for the same modificator
                        // overwrites it.
                        jsonShiftList[(int) shiftModificator.Key].ShiftShift.Set = new List<Set>
                        {
                            data
                            
                        };
                        // The toggle type is set again here, after the Set is attached.
                        if (shiftModificator.Value.IsToggle)
                        {
                            jsonShiftList[(int) shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftTypeJson.Toggle;
                        }
                    }

                    if (shiftModificator.Value.IsKeyScanCode)
                    {
                        // Repeated keys are found by ReferenceEquals, so only the same KeyScanCode
                        // object counts as a duplicate, not an equal but separate one.
                        if (jsonDeviceButtonConditions.Exists(x =>
                            x.IsKeyScanCode &&
                            ReferenceEquals(x.KeyScanCode, shiftModificator.Value.KeyScanCode)))
                        {
                            continue;
                        }

                        // Standard and system keys go to the standard keyboard entry, consumer
                        // keys to the multimedia keyboard entry and digital mouse keys to the
                        // mouse entry; these are separate ifs.
                        if (shiftModificator.Value.KeyScanCode.IsCategoryKeyboardStandartOrSystem &&
                            keyboardHardwareId > 0)
                        {
                            var data = new Set
                            {
                                DeviceId = keyboardHardwareId,
                                ButtonId = shiftModificator.Value.GetButtonId()
                            };
                        
                            string description = shiftModificator.Value.KeyScanCode.Description;
                            if (!string.IsNullOrEmpty(description))
                                data.Description = description;
                            jsonShiftList[(int) shiftModificator.Key].ShiftShift.Set = new List<Set>
                            {
                                data
                            
                            };
                            if (shiftModificator.Value.IsToggle)
                            {
                                jsonShiftList[(int) shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftTypeJson.Toggle;
                            }
                        }

                        if (shiftModificator.Value.KeyScanCode.IsCategoryKeyboardConsumer &&
                            keyboardMultimediaHardwareId > 0)
                        {
                            var data = new Set
                            {
                                DeviceId = keyboardMultimediaHardwareId,
                                ButtonId = shiftModificator.Value.GetButtonId()
                            };
                        
                            string description = shiftModificator.Value.KeyScanCode.Description;
                            if (!string.IsNullOrEmpty(description))
                                data.Description = description;
                            jsonShiftList[(int) shiftModificator.Key].ShiftShift.Set = new List<Set>
                            {
                                data
                            
                            };
                            if (shiftModificator.Value.IsToggle)
                            {
                                jsonShiftList[(int) shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftTypeJson.Toggle;
                            }
                        }

                        if (shiftModificator.Value.KeyScanCode.IsCategoryMouseDigital && mouseHardwareId > 0)
                        {
                            long buttonId = shiftModificator.Value.GetButtonId();
                            // The button id is shifted so 248 becomes 1; for example 250 - 248 + 1
                            // = 3.
                            buttonId = buttonId - 248 + 1;
                            var data = new Set
                            {
                                DeviceId = mouseHardwareId,
                                ButtonId = buttonId
                            };
                        
                            string description = shiftModificator.Value.KeyScanCode.Description;
                            if (!string.IsNullOrEmpty(description))
                                data.Description = description;
                            jsonShiftList[(int) shiftModificator.Key].ShiftShift.Set = new List<Set>
                            {
                                data
                            
                            };
                            if (shiftModificator.Value.IsToggle)
                            {
                                jsonShiftList[(int) shiftModificator.Key].ShiftShift.Type = reWASDConfigJSON_3_0.ShiftTypeJson.Toggle;
                            }
                        }
                    }

                    // Only modificators that reach this line count for the duplicate checks above.
                    jsonDeviceButtonConditions.Add(shiftModificator.Value);
                }

                jsonDeviceButtonConditions.Clear();
            }

            // gamepadIndex now points one past the last mouse slot, so it bounds the device
            // entries scanned for per-device shift data below.
            var gamepadVirtualCount = gamepadIndex;

            // Checks shift ids 1 to 4; a for loop over indexes is used because matching entries
            // may be removed from jsonShiftList inside it.
            for (var shiftIndex = 0; shiftIndex < 4; shiftIndex++)
            {
                if (jsonShiftList.Exists(x => x.ShiftShift.Id == shiftIndex + 1))
                {
                    var jsonShift =
                        jsonShiftList.Find(x => x.ShiftShift.Id == shiftIndex + 1);
                    // Shifts with unheritable masks are always kept.
                    if (!(jsonShift.ShiftShift?.UnheritableMasks?.Count > 0))
                    {
                        // A shift counts as used if it has a description, a mapping that refers to
                        // it or shift data on any device slot.
                        bool isShiftUsed = !string.IsNullOrEmpty(jsonShift.ShiftShift?.Description);

                        // Called with false here; a null mapping list is simply not checked.
                        var jsonMappings = JsonGetMappingList(ref jsonConfig, false);
                        if (jsonMappings != null)
                        {
                            if (jsonMappings.Exists(x => x.Condition.ShiftId == shiftIndex + 1))
                            {
                                isShiftUsed = true;
                            }
                        }
                        
                        for (int gamepadVirtualIndex = 0; gamepadVirtualIndex < gamepadVirtualCount; gamepadVirtualIndex++)
                        {
                            var gamepadVirtualHardware = JsonGetDeviceHardware(gamepadVirtualIndex, ref jsonHardware);
                            if (gamepadVirtualHardware != null)
                            {
                                if (JsonGetDeviceHardwareShift(ref gamepadVirtualHardware,
                                    shiftIndex + 1, false) != null)
                                {
                                    isShiftUsed = true;
                                }
                            }
                        }
                        
                        // An unused shift is removed only if it has no trigger Set, so shifts
                        // given a button above stay even with no bindings.
                        if (!isShiftUsed)
                        {
                            if (jsonShift.ShiftShift?.Set == null)
                                jsonShiftList.Remove(jsonShift);
                        }
                    }
                }
            }
            
            // Empty shift, mask, mapping and user-command collections are replaced by null rather
            // than left as empty lists.
            if (jsonShiftList.Count == 0)
            {
                jsonConfig.Shifts = null;
            }

            if (jsonConfig.Masks != null && jsonConfig.Masks.Count == 0)
            {
                jsonConfig.Masks = null;
            }

            if (jsonConfig.Mappings != null && jsonConfig.Mappings.Count == 0)
            {
                jsonConfig.Mappings = null;
            }

            if (jsonConfig.UserCommands != null && jsonConfig.UserCommands.Count == 0)
            {
                jsonConfig.UserCommands = null;
            }
            
            if (jsonHardwareGroups.Count > 0)
            {
                // Unused group ids are gathered first and removed afterwards, because removing
                // from jsonHardwareGroups inside its own foreach would throw.
                var notUsedHardwareGroupItems = new List<long>();
                foreach (HardwareGroup jsonHardwareGroupItem in jsonHardwareGroups)
                {
                    var groupItemId = jsonHardwareGroupItem.Id;
                    // A group is unused when no device entry has its GroupId; with no device
                    // entries at all every group is unused.
                    if (jsonHardware.Count > 0)
                    {
                        if (!jsonHardware.Exists(x => x.GroupId == groupItemId))
                        {
                            notUsedHardwareGroupItems.Add(groupItemId);
                        }
                    }
                    else
                    {
                        notUsedHardwareGroupItems.Add(groupItemId);
                    }
                }

                if (notUsedHardwareGroupItems.Count > 0)
                {
                    foreach (var removeGroupItem in notUsedHardwareGroupItems)
                    {
                        if (jsonHardwareGroups.Exists(x => x.Id == removeGroupItem))
                        {
                            jsonHardwareGroups.Remove(
                                jsonHardwareGroups.Find(x => x.Id == removeGroupItem));
                        }
                    }
                }
            }
            
            // With no groups left, Groups is set to null instead of an empty list.
            if (jsonHardwareGroups.Count == 0)
            {
                jsonDevices.Groups = null;                              
            }

            // Read again with false because mappings may have been nulled above; a null list
            // counts as having no references.
            var jsonMapList = JsonGetMappingList(ref jsonConfig, false);
            
            //clear empty gamepads  
            foreach (HardwareDevice jsonHardwareGamepad in new List<HardwareDevice>(jsonHardware)
                .Where(x => x.Name.ToString() == "gamepad"))
            {
                // A gamepad entry is kept if any mask or shift Set, or any mapping condition,
                // refers to its id.
                if (jsonMaskList == null || !jsonMaskList.Any(ml =>
                    ml.MaskMask.Set != null && ml.MaskMask.Set.Exists(mms => 
                        mms.DeviceId == jsonHardwareGamepad.Id)))
                {
                    if (jsonConfig.Shifts == null || !jsonConfig.Shifts.Any(sh =>
                        sh.ShiftShift.Set != null && sh.ShiftShift.Set.Exists(sss => 
                            sss.DeviceId == jsonHardwareGamepad.Id)))
                    {
                        if (jsonMapList == null || !jsonMapList.Any(ml =>
                            ml.Condition.Hardware != null &&
                            ml.Condition.Hardware.DeviceId == jsonHardwareGamepad.Id))
                        {
                            // It is also kept if it has default, keyboard or mouse data or
                            // ConvertToVirtual is true; a null ConvertToVirtual counts as false.
                            if (jsonHardwareGamepad.Default == null &&
                                jsonHardwareGamepad.Keyboard == null && jsonHardwareGamepad.Mouse == null &&
                                jsonHardwareGamepad.ConvertToVirtual != true)
                            {
                                // It is also kept if it belongs to a group or has a shift trigger
                                // whose adaptive description is set and not "None"; only entries
                                // failing every check are removed.
                                if (jsonHardwareGamepad.GroupId == null && (jsonHardwareGamepad.Shifts == null
                                                                            || !jsonHardwareGamepad.Shifts.Any(
                                                                                hardwareDeviceShift =>
                                                                                    hardwareDeviceShift.Triggers !=
                                                                                    null &&
                                                                                    hardwareDeviceShift.Triggers.Any(
                                                                                        hardwareDeviceShiftTrigger =>
                                                                                            hardwareDeviceShiftTrigger
                                                                                                .AdaptiveDescription !=
                                                                                            null &&
                                                                                            !String.IsNullOrEmpty(
                                                                                                hardwareDeviceShiftTrigger
                                                                                                    .AdaptiveDescription) &&
                                                                                            hardwareDeviceShiftTrigger
                                                                                                .AdaptiveDescription !=
                                                                                            "None"))))
                                {
                                    jsonHardware.Remove(jsonHardwareGamepad);
                                }
                            }
                        }
                    }
                }
            }

            // Serialization runs only after all pruning, so removed entries and nulled collections
            // are reflected in the written content.
            string jsonContent = Serialize.ToJson(jsonConfig);

            // SaveToFile sets exception; a failed save is traced when an exception came back and
            // the method returns false either way.
            if (SaveToFile(fileName, jsonContent, out exception)) return true;

            if (exception != null)
                Tracer.TraceException(exception, "WriteBindingsToFile");
            return false;
        }
    }
}
