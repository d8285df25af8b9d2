/*
 * Reads a version 3.0 JSON configuration into a ConfigData: the text comes from an embedded
 * resource for built-in profile names or from disk, and RewasdJson.FromJson parses it. If parsing
 * fails with one of the recognised syntax or conversion messages, the file is overwritten with the
 * default config and loaded again. Shift modifiers are resolved first into one dictionary that
 * every binding reader then shares. Gamepads, keyboard groups, mouse groups and masks follow in
 * that order, with ConvertShiftModifier after each collection. Smaller helpers validate a file
 * against the JSON schema, read its version or app name, and fill one gamepad button's single
 * activator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MouseWheelXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    using Manatee.Json;
    using Manatee.Json.Schema;

    using Newtonsoft.Json;

    using reWASDCommon.Enums;
    using reWASDCommon.Utils;
    using reWASDConfigJSON_3_0;
    using ActivatorType = reWASDCommon.Enums.ActivatorType;
    using JalraLia.NET.Common.Utils;
    using System.Reflection;

    public partial class ConfigJSON_3_0
    {
        public bool ReadBindingsFromFile(string fileName, ConfigData bindingsCollections, bool loadOnlyMetadata, JsonInfo jsonInfo = null)
        {
            // Accumulates the results of every gamepad, peripheral and mask binding reader and is
            // the method's return value. The early exits return false, so a false result does not
            // tell the caller whether reading failed or simply needs no resave.
            bool needResaveToJson = false;
            // Starts with the default modifiers. A slot is overwritten only when the JSON shift
            // list names a single modifiable button for it. The same dictionary instance is then
            // passed to every binding reader and ConvertShiftModifier call below, so it must be
            // complete before the device loops start.
            ShiftModificatorDictionary shiftModificatorDictionary = ConfigJSON_3_0.CreateDefaultShiftModificatorsCollection();

            RewasdJson rewasdJson;
            Exception jsonException;
            // LoadFromFile returns false with a null exception when the name is empty, the file
            // cannot be opened or parsing yields null. In that case nothing is thrown and the null
            // check further down ends the method with false.
            if (!LoadFromFile(fileName, out rewasdJson, out jsonException))
            {
                bool generateNewProfile = true;
                if (jsonException != null)
                {
                    Tracer.TraceException(jsonException, "ReadBindingsFromFile");
                    // Only exceptions whose message starts with, or contains, one of these parser
                    // texts are treated as a damaged file that may be replaced. Any other
                    // exception keeps generateNewProfile true and is rethrown below.
                    if (jsonException.Message.StartsWith("After parsing a value an unexpected character was encountered") || //"After parsing a value an unexpected character was encountered: *. Path '', line 1940, position 3."; ...
                        jsonException.Message.StartsWith("Unexpected character encountered while parsing") || //"Unexpected character encountered while parsing value: m. Path '', line 223, position 35.";
                        jsonException.Message.StartsWith("Invalid property identifier character") || //"Invalid property identifier character: \n. Path '', line 70, position 41.";
                        jsonException.Message.StartsWith("Additional text encountered after finished reading JSON content") ||  //"Additional text encountered after finished reading JSON content: {. Path '', line 4143, position 2.";
                        jsonException.Message.StartsWith("Invalid character after parsing property name") ||  //"Invalid character after parsing property name. Expected ':' but got: I. Path 'data.keyboard', line 48, position 10.";
                        jsonException.Message.StartsWith("Invalid JavaScript property identifier character") ||
                        //"Invalid JavaScript property identifier character: \n. Path 'layers[4].hardwares.mouse', line 4040, position 9.";
                        jsonException.Message.StartsWith("Cannot deserialize") || jsonException.Message.StartsWith("Error converting value") || //"Error converting value "NaN" to type 'reWASDConfigJSON_3_0.XBSensitivityType'.";
                        jsonException.Message.StartsWith("Unexpected end when deserializing object") ||
                        //"Unexpected end when deserializing object. Path 'buttons.mouse_left_button.touches[0].x', line 3408, position 82.";
                        jsonException.Message.StartsWith("JsonToken EndArray is not valid") || jsonException.Message.StartsWith("Error parsing") ||
                        jsonException.Message.StartsWith("Unterminated string") ||
                        jsonException.Message.Contains("is not a valid") ||
                        
                        jsonException.Message.Contains("is not valid")
                        ) //"Unterminated string. Expected delimiter: ". Path 'data.keyboard.mouse.0.name', line 61, position 73.";: "GamepadButton "MouseWheelLeft" is not a valid reWASDCommon.Infrastructure.Enums.GamepadButton value."
                    {
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error: " + jsonException.Message);
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: revert JSON config to default.");
                        // The file's previous content is replaced here and no .bak copy is made on
                        // this path, so whatever the user had in the file is gone from this point
                        // on.
                        File.WriteAllText(fileName, reWASDCommon.Utils.UtilsCommon.GetDefaultConfig());
                        Exception jsonException2;
                        // A successful second load clears generateNewProfile, so the original
                        // exception is swallowed and reading continues with the default profile.
                        if (LoadFromFile(fileName, out rewasdJson, out jsonException2))
                        {
                            if (jsonException2 == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: default config loaded");
                                generateNewProfile = false;
                            }
                        }
                    }
                    if (generateNewProfile)
                    {
                        // Reached when the message was not recognised or the reload of the default
                        // config failed. The first exception is thrown, not the one from the
                        // second attempt, and in the second case the file has already been
                        // overwritten.
                        if (jsonException != null) throw jsonException;
                    }
                }
            }
            // Also covers the silent failure case above, where LoadFromFile returned false without
            // an exception and rewasdJson was left null.
            if (rewasdJson == null)
                return false;
            // These flags are only ever set to true, never cleared, so any value the caller stored
            // earlier in jsonInfo is kept when a section is absent or empty.
            if (jsonInfo != null)
            {
                if (rewasdJson.Masks?.Count > 0)
                    jsonInfo.IsMaskExist = true;
                if (rewasdJson.Mappings?.Count > 0)
                    jsonInfo.IsMappingExist = true;
                if (rewasdJson.UserCommands?.Count > 0)
                    jsonInfo.IsUserCommandExist = true;
            }

            // A null device section stops reading before any settings have been applied to
            // bindingsCollections.
            if (JsonGetDevices(ref rewasdJson, false) == null)
                return false;

            // Virtual device and LED settings are read before the hardware check, so they are
            // applied even when the file lists no device hardware.
            ReadVirtualDeviceSettings(ref rewasdJson, bindingsCollections);
            ReadLEDSettings(ref rewasdJson, bindingsCollections);
            var jsonDevicesHardware = this.JsonGetDevicesHardwareList(ref rewasdJson, false);
            var jsonGroupsHardware = this.JsonGetGroupsHardwareList(ref rewasdJson, false);

            // With no device hardware, the else branch at the end of the method only reads config
            // settings into gamepad 0; the shift list, bindings and masks are then never read.
            if (jsonDevicesHardware?.Count > 0)
            {
                var jsonShiftList = JsonGetShiftList(ref rewasdJson, true);
                if (jsonShiftList?.Count > 0)
                {
                    for (int shiftId = 0; shiftId < 4; shiftId++)
                    {
                        // Shift slot n is the shift written with id n + 1 (as the writer numbers
                        // them). Find returns the default element when no shift has this id, so
                        // ShiftShift is then null. Shift slots 0 to 3 are the only ones checked; a
                        // listed shift with any other id is never turned into a modifier.
                        var itemShift = jsonShiftList.Find(x => x.ShiftShift?.Id == shiftId + 1).ShiftShift;
                        if (itemShift != null)
                        {
                            if (!string.IsNullOrEmpty(itemShift.Description))
                            {
                                // Shift descriptions are stored only on gamepad 0's collection.
                                // The Count check keeps shiftId inside ShiftXBBindingCollections;
                                // when there are fewer collections the description is dropped.
                                var XBBindingCollections = bindingsCollections.FindSubConfigGamepad(0, true)?.MainXBBindingCollection;
                                if (XBBindingCollections != null)  //0 controller index - shift description saved only for gamepad
                                {
                                    if (XBBindingCollections.ShiftXBBindingCollections?.Count > shiftId)
                                        XBBindingCollections.ShiftXBBindingCollections[shiftId].Description = itemShift.Description;
                                }

                            }
                            // Only a shift bound to exactly one button becomes a modifier. An
                            // empty set or a multi-button set leaves the slot at its default
                            // value.
                            if (itemShift.Set?.Count == 1)
                            {
                                var itemSet = itemShift.Set[0];
                                // DeviceId refers to an entry of the hardware list by its Id; when
                                // no entry matches, the slot stays at its default.
                                var itemDevice = jsonDevicesHardware.Find(x => x.Id == itemSet.DeviceId);
                                if (itemDevice != null)
                                {
                                    // The three name checks are separate ifs, but a device has one
                                    // name, so at most one branch runs for a given shift.
                                    if (itemDevice.Name.ToString() == "gamepad")
                                    {
                                        // The JSON stores the gamepad button as its
                                        // GamepadButton value (the writer's GetButtonId). If no
                                        // description matches, Array.Find returns null and reading
                                        // its Button throws.
                                        GamepadButtonDescription gamepadButton =
                                            Array.Find<GamepadButtonDescription>(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, gamepadButtonDescription => (long)gamepadButtonDescription.Button == itemSet.ButtonId);
                                        if (gamepadButton.Button.IsShiftModifierable())
                                        {
                                            shiftModificatorDictionary[(ShiftModificatorNum)shiftId].GamepadButton = gamepadButton.Button;
                                            // IsToggle is only ever set to true here; a Hold shift
                                            // keeps whatever the default dictionary entry holds.
                                            if (itemShift.Type == ShiftTypeJson.Toggle)
                                                shiftModificatorDictionary[(ShiftModificatorNum)shiftId].IsToggle = true;
                                        }

                                    }
                                    if (itemDevice.Name.ToString() == "keyboard")
                                    {
                                        // For keyboards ButtonId is the index into SCAN_CODE_TABLE
                                        // itself. An index past the end of the table leaves the
                                        // slot unchanged.
                                        if (itemSet.ButtonId <= KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1)
                                        {
                                            KeyScanCodeV2 keyScanCode = KeyScanCodeV2.SCAN_CODE_TABLE[itemSet.ButtonId];
                                            if (keyScanCode.IsShiftModifierable())
                                            {
                                                shiftModificatorDictionary[(ShiftModificatorNum)shiftId].KeyScanCode = keyScanCode;
                                                if (itemShift.Type == ShiftTypeJson.Toggle)
                                                    shiftModificatorDictionary[(ShiftModificatorNum)shiftId].IsToggle = true;
                                            }

                                        }
                                    }
                                    if (itemDevice.Name.ToString() == "mouse")
                                    {
                                        long scanCodeId = itemSet.ButtonId;
                                        // Mouse button ids are shifted into the same table. Mouse
                                        // id 1 becomes index 1 + 248 - 1 = 248, id 2 becomes 249,
                                        // and so on, with the same end-of-table check as for
                                        // keyboards.
                                        scanCodeId = scanCodeId + 248 - 1;
                                        if (scanCodeId <= KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1)
                                        {
                                            KeyScanCodeV2 keyScanCode = KeyScanCodeV2.SCAN_CODE_TABLE[scanCodeId];
                                            if (keyScanCode.IsShiftModifierable())
                                            {
                                                shiftModificatorDictionary[(ShiftModificatorNum)shiftId].KeyScanCode = keyScanCode;
                                                if (itemShift.Type == ShiftTypeJson.Toggle)
                                                    shiftModificatorDictionary[(ShiftModificatorNum)shiftId].IsToggle = true;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                // The built-in profiles come from embedded resources and have no file on disk to
                // back up.
                if (!BuiltInProfiles.Contains(fileName))
                {
                    // A backup copy is taken only when at least one modifier entry satisfies
                    // OptionsManager.IsLeftOptionKeyModified.
                    if (shiftModificatorDictionary.Any(OptionsManager.IsLeftOptionKeyModified))
                    {
                        try
                        {
                            // File.Copy without the overwrite flag throws when the target exists,
                            // so an old backup is deleted first. SetAttributes then clears
                            // attributes such as read-only that the copy takes over from the
                            // source.
                            if (File.Exists(fileName + ".bak"))
                                File.Delete(fileName + ".bak");
                            File.Copy(fileName, fileName + ".bak");
                            File.SetAttributes(fileName + ".bak", FileAttributes.Normal);
                        }
                        catch (Exception ex)
                        {
                            // A failed backup never stops loading; it is only logged, and only
                            // when text-file tracing is on.
                            if (Tracer.IsTextFileTraceEnabled)
                            {
                                Tracer.TraceException(ex, "ReadBindingsFromFile");
                            }
                        }
                    }
                }

                // Counts gamepads in the order they appear in the hardware list, so the nth
                // gamepad in the JSON fills gamepad sub-config n. JSON device Ids are 1-based, and
                // Id - 1 is the index the readers receive, e.g. Id 1 reads the entry at index 0.
                byte internalDeviceIdx = 0;
                var jsonGamepadDevicesHardware =
                    jsonDevicesHardware.Where(device => device.Name == "gamepad"); //locate all gamepads in JSON 

                foreach (var jsonGamepadHardware in jsonGamepadDevicesHardware)
                {
                    // Returning here leaves the gamepads already processed filled in
                    // bindingsCollections, while later devices and masks are not read.
                    SubConfigData subConfigGamepad = bindingsCollections.FindSubConfigGamepad(internalDeviceIdx, true);
                    if (subConfigGamepad == null)
                    {
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Gamepad wrapper is NULL.");
                        return false;
                    }
                    if (subConfigGamepad.MainXBBindingCollection == null)
                    {
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Gamepad collection return NULL bindings.");
                        return false;
                    }
                    MainXBBindingCollection mainGamepadBinding = subConfigGamepad.MainXBBindingCollection;

                    //load settings
                    ReadSettings((byte)(jsonGamepadHardware.Id - 1), ref rewasdJson, mainGamepadBinding);

                    if (!loadOnlyMetadata)
                    {
                        var needSaveToEngine = ReadGamepadBindingsFromFile(ref rewasdJson, (byte)(jsonGamepadHardware.Id - 1), mainGamepadBinding, shiftModificatorDictionary);
                        needResaveToJson = needResaveToJson || needSaveToEngine;
                    }

                    // Runs after the gamepad's bindings have been read, and also in metadata-only
                    // mode, using the dictionary built from the shift list.
                    ConvertShiftModifier(shiftModificatorDictionary, subConfigGamepad.MainXBBindingCollection, ControllerFamily.Gamepad);

                    // Incremented before the group lookup; the group code below works on
                    // mainGamepadBinding, so the new index value does not affect it.
                    internalDeviceIdx++;

                    if (jsonGroupsHardware != null)
                    {
                        // A gamepad may be grouped with another device. When its GroupId is
                        // positive and names an existing group, the first other device in that
                        // group is read into the gamepad's own collection rather than into a
                        // keyboard sub-config.
                        var groupId = jsonGamepadHardware.GroupId;
                        if (groupId != null)
                        {
                            long gamepadGroupId = groupId.GetValueOrDefault();
                            if (gamepadGroupId > 0)
                            {
                                if (jsonGroupsHardware.Exists(xx => xx.Id == gamepadGroupId))
                                {
                                    if (jsonDevicesHardware.Exists(xx => xx.GroupId == gamepadGroupId && xx.Id != jsonGamepadHardware.Id))
                                    {
                                        // Find returns the first match, so if several other
                                        // devices share the group only that one is read here.
                                        var keyboardGroupHardware = jsonDevicesHardware.Find(xx => xx.GroupId == gamepadGroupId && xx.Id != jsonGamepadHardware.Id);
                                        if (!loadOnlyMetadata)
                                        {
                                            // The group id and device index are both cast to byte.
                                            // The false flag matches the keyboard group reader,
                                            // while mouse groups pass true.
                                            var needSaveToEngine = ReadPeripheralBindingsFromFile(ref rewasdJson, (byte)gamepadGroupId,
                                                (byte)(keyboardGroupHardware.Id - 1), false, mainGamepadBinding, shiftModificatorDictionary);
                                            needResaveToJson = needResaveToJson || needSaveToEngine;
                                        }

                                        // Converts the modifiers a second time for the keyboard
                                        // family, because keyboard bindings were just added to the
                                        // gamepad's collection.
                                        ConvertShiftModifier(shiftModificatorDictionary, subConfigGamepad.MainXBBindingCollection, ControllerFamily.Keyboard);
                                    }
                                }
                            }


                        }
                    }


                }

                if (jsonGroupsHardware != null)
                {
                    // Counts only groups that actually have devices, so the kth non-empty keyboard
                    // group fills keyboard sub-config k.
                    byte KeyboardIndex = 0;
                    // CheckEmptyHardwareGroup decides which groups count as keyboard groups; the
                    // mouse loop uses CheckEmptyMouseGroup over the same group list.
                    foreach (var jsonKeyboardGroupsHardware in jsonGroupsHardware.Where(CheckEmptyHardwareGroup))
                    {
                        #region jsonKeyboardGroupsHardware
                        var jsonkeyboard_KEY_A =
                            jsonDevicesHardware.Where(device =>
                                device.GroupId == jsonKeyboardGroupsHardware.Id).ToList(); //search all keyboards grouped to groupkeyboard

                        if (jsonkeyboard_KEY_A.Count > 0) //if keyboards grouped found
                        {
                            SubConfigData subConfigKeyboard = bindingsCollections.FindSubConfigKeyboard(KeyboardIndex, true);
                            if (subConfigKeyboard == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Keyboard wrapper is NULL.");
                                return false;
                            }
                            if (subConfigKeyboard.MainXBBindingCollection == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Keyboard collection return NULL bindings.");
                                return false;
                            }
                            // Every device in the group is read into the same collection. The
                            // collection is fetched again on each pass, but it is always the one
                            // found for the group.
                            foreach (var jsonKeyboardHardware in jsonkeyboard_KEY_A)
                            {
                                MainXBBindingCollection mainKeyboardBinding = subConfigKeyboard.MainXBBindingCollection;

                                //load settings
                                ReadSettings((byte)(jsonKeyboardHardware.Id - 1), ref rewasdJson, mainKeyboardBinding);

                                if (!loadOnlyMetadata)
                                {
                                    var needSaveToEngine = ReadPeripheralBindingsFromFile(ref rewasdJson, (byte)jsonKeyboardGroupsHardware.Id,
                                        (byte)(jsonKeyboardHardware.Id - 1), false, mainKeyboardBinding, shiftModificatorDictionary);
                                    needResaveToJson = needResaveToJson || needSaveToEngine;
                                }


                            }

                            // The increment can come before ConvertShiftModifier because that call
                            // uses the sub-config already found for this group, not the index.
                            KeyboardIndex++;

                            ConvertShiftModifier(shiftModificatorDictionary, subConfigKeyboard.MainXBBindingCollection, ControllerFamily.Keyboard);
                        }
                        #endregion
                    }

                    

                    // When no keyboard group produced a sub-config, keyboard 0 takes gamepad 0's
                    // virtual settings, provided both collections exist.
                    if (KeyboardIndex == 0)
                    {
                        var subConfigGamepad = bindingsCollections.FindSubConfigGamepad(0, false);
                        if (subConfigGamepad?.MainXBBindingCollection != null)
                        {
                            var subConfigKeyboard = bindingsCollections.FindSubConfigKeyboard(0, false);
                            if (subConfigKeyboard?.MainXBBindingCollection != null)
                            {
                                XBUtils.CopyVirtualSettings(subConfigGamepad.MainXBBindingCollection, subConfigKeyboard.MainXBBindingCollection);
                            }
                        }


                    }
                    byte MouseIndex = 0;
                    // Same pattern as the keyboard groups, with a separate MouseIndex counting
                    // non-empty mouse groups.
                    foreach (var jsonMouseGroupsHardware in jsonGroupsHardware.Where(CheckEmptyMouseGroup))
                    {
                        #region jsonMouseGroupsHardware
                        var jsonMouse_KEY =
                            jsonDevicesHardware.Where(device =>
                                device.GroupId == jsonMouseGroupsHardware.Id).ToList(); //search all mice grouped to the mouse group

                        if (jsonMouse_KEY.Count > 0) //if grouped mice found
                        {
                            SubConfigData subConfigMouse = bindingsCollections.FindSubConfigMouse(MouseIndex, true);
                            if (subConfigMouse == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Mouse wrapper is NULL.");
                                return false;
                            }
                            if (subConfigMouse.MainXBBindingCollection == null)
                            {
                                Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Mouse collection return NULL bindings.");
                                return false;
                            }
                            foreach (var jsonMouseHardware in jsonMouse_KEY)
                            {
                                MainXBBindingCollection mainMouseBinding = subConfigMouse.MainXBBindingCollection;

                                //load settings
                                ReadSettings((byte)(jsonMouseHardware.Id - 1), ref rewasdJson, mainMouseBinding);

                                if (!loadOnlyMetadata)
                                {
                                    var needSaveToEngine = ReadPeripheralBindingsFromFile(ref rewasdJson, (byte)jsonMouseGroupsHardware.Id,
                                        (byte)(jsonMouseHardware.Id - 1), true, mainMouseBinding, shiftModificatorDictionary);
                                    needResaveToJson = needResaveToJson || needSaveToEngine;
                                }


                            }

                            MouseIndex++;

                            ConvertShiftModifier(shiftModificatorDictionary, subConfigMouse.MainXBBindingCollection, ControllerFamily.Mouse);
                        }
                        #endregion
                    }

                    // When no mouse group produced a sub-config, mouse 0 takes gamepad 0's virtual
                    // settings, provided both collections exist.
                    if (MouseIndex == 0)
                    {
                        var subConfigGamepad = bindingsCollections.FindSubConfigGamepad(0, false);
                        if (subConfigGamepad?.MainXBBindingCollection != null)
                        {
                            var subConfigMouse = bindingsCollections.FindSubConfigMouse(0, false);
                            if (subConfigMouse?.MainXBBindingCollection != null)
                            {
                                XBUtils.CopyVirtualSettings(subConfigGamepad.MainXBBindingCollection, subConfigMouse.MainXBBindingCollection);
                            }
                        }
                    }

                }
                else
                {
                    // Without any groups no keyboard or mouse bindings are read, so both
                    // peripheral collections simply take gamepad 0's virtual settings.
                    var subConfigGamepad = bindingsCollections.FindSubConfigGamepad(0, false);
                    if (subConfigGamepad?.MainXBBindingCollection != null)
                    {
                        var subConfigKeyboard = bindingsCollections.FindSubConfigKeyboard(0, false);
                        if (subConfigKeyboard?.MainXBBindingCollection != null)
                        {
                            XBUtils.CopyVirtualSettings(subConfigGamepad.MainXBBindingCollection, subConfigKeyboard.MainXBBindingCollection);
                        }

                        var subConfigMouse = bindingsCollections.FindSubConfigMouse(0, false);
                        if (subConfigMouse?.MainXBBindingCollection != null)
                        {
                            XBUtils.CopyVirtualSettings(subConfigGamepad.MainXBBindingCollection, subConfigMouse.MainXBBindingCollection);
                        }
                    }
                }

                #region Mask section

                if (!loadOnlyMetadata)
                {
                    // Masks are read last, after all device collections are filled, and receive
                    // the same shift dictionary.
                    bool needSaveToEngine = ReadMasksBindingsFromFile(ref rewasdJson, bindingsCollections, shiftModificatorDictionary);
                    needResaveToJson = needResaveToJson || needSaveToEngine;
                }

                #endregion
            }
            else
            {
                //no devices
                var subConfigG = bindingsCollections.FindSubConfigGamepad(0, true)?.MainXBBindingCollection;
                // The shift dictionary is never filled in this branch, and no bindings or masks
                // are read; only config settings reach gamepad 0.
                if (subConfigG != null)
                {
                    ReadConfigSettings(ref rewasdJson, subConfigG);
                }
                
            }           

            return needResaveToJson;
        }

        public bool SchemaValidateConfig(string fileName)
        {
            // The first call uses false. If the schema is still not initialised, a second call
            // with true is tried before giving up with false.
            InitJsonSchema(false);
            if (!_jsonSchemaInit)
            {
                Tracer.TraceWrite("SchemaValidateConfig: JsonSchemaInit is FALSE -> force InitJsonSchema()");
                InitJsonSchema(true);
                if (!_jsonSchemaInit)
                {
                    Tracer.TraceWrite("SchemaValidateConfig: Error! JsonSchemaInit is FALSE");
                    return false;
                }
                
            }
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                // A null stream means the file could not be opened within WaitForFile's limits;
                // validation then returns false.
                fs = DSUtils.WaitForFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 50, 100);
                if (fs == null)
                {
                    Tracer.TraceWrite($"SchemaValidateConfig: Error! WaitForFile({fileName}) return NULL");
                    return false;
                }
                sr = new StreamReader(fs);
                string configString = sr.ReadToEnd(); //read json file
                // The streams are closed as soon as the text is read. The finally block still
                // disposes them, which covers an exception thrown before Close, and disposing an
                // already closed stream has no further effect.
                sr.Close();
                fs.Close();
                // There is no catch block in this method, so an exception from Parse or Validate
                // reaches the caller instead of producing false.
                JsonValue jsonValue = JsonValue.Parse(configString); //create JSON object
                if (jsonValue != null)
                {
                    var validationResult = _jsonSchema.Validate(jsonValue); //validate json file by json schema
                    if (validationResult != null)
                    {
                        Tracer.TraceWrite($"SchemaValidateConfig: JsonSchema.Validate() return {validationResult.IsValid}");
                        return validationResult.IsValid;
                    }
                    else
                    {
                        Tracer.TraceWrite("SchemaValidateConfig: Error! JsonSchema.Validate() return NULL");
                    }

                }
                // Reached both when Parse returned null and when Validate returned null; in both
                // cases the method ends with false.
                Tracer.TraceWrite("SchemaValidateConfig: Error! JsonValue.Parse() return NULL");


            }
            finally
            {

                if (fs != null)
                {
                    fs.Dispose();
                }
                if (sr != null)
                {
                    sr.Dispose();
                }
            }
            return false;
        }

        public double GetVersionFromFile(string fileName)
        {
            RewasdJson rewasdJson;
            Exception jsonException;
            // A load failure with an exception gives 0. A failure without an exception leaves
            // rewasdJson null, which the check below also turns into 0.0.
            if (!LoadFromFile(fileName, out rewasdJson, out jsonException))
            {
                if (jsonException != null)
                    return 0;
            }

            // 0.0 is also returned for a missing or non-positive SchemaVersion, so callers get 0
            // for every file whose version is unknown or unreadable.
            return (rewasdJson != null && rewasdJson.SchemaVersion > 0.0) ? rewasdJson.SchemaVersion : 0.0;
        }

        public string GetAppNameFromFile(string fileName)
        {
            // Stays empty when loading throws, when the config section is missing or when AppName
            // is empty.
            string appName = "";
            RewasdJson rewasdJson;
            Exception jsonException;
            if (!LoadFromFile(fileName, out rewasdJson, out jsonException))
            {
                if (jsonException != null)
                    return "";
            }
            reWASDConfigJSON_3_0.RewasdJsonConfig rewasdJsonConfig = JsonGetConfig(ref rewasdJson, false);
            if (!string.IsNullOrEmpty(rewasdJsonConfig?.AppName))
                appName = rewasdJsonConfig.AppName;
            return appName;
        }

        private bool LoadFromFile(string fileName, out RewasdJson obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            // A null or empty name returns false with a null exception and never touches the disk.
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    // Any exception from reading or parsing is caught and handed back through the
                    // out parameter instead of being thrown. A null result from the inner loader
                    // also gives false, with a null exception.
                    obj = LoadFromFile(fileName);
                    result = (obj != null);
                    return result;
                }
                catch (Exception ex)
                {
                    exception = ex;
                    result = false;
                    return result;
                }
            }
            return false;

        }

        /// <summary>
        /// Loads from file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private reWASDConfigJSON_3_0.RewasdJson LoadFromFile(string fileName)
        {
            FileStream fs = null;
            StreamReader sr = null;
            string configString = "";
            try
            {
                // The built-in names are matched exactly, not as paths, so only those bare names
                // load the embedded profiles; any path pointing to a file with such a name is read
                // from disk.
                if (BuiltInProfiles.Contains(fileName))
                {
                    // The resource name is the bare profile name prefixed with
                    // reWASDCommon.Profiles. When no such resource exists, configString stays
                    // empty and that empty text is what gets parsed.
                    var resName = Assembly.GetExecutingAssembly().GetManifestResourceStream($"reWASDCommon.Profiles.{fileName}");
                    if (resName != null)
                    {
                        sr = new StreamReader(resName);
                        configString = sr.ReadToEnd(); //read json file
                        Tracer.TraceWrite($"ReadBindingsFromFile: LoadFromFile: {fileName} config loaded from resources");
                        // Disposing this reader in the finally block also disposes the resource
                        // stream; fs stays null on this path.
                        sr.Close();//for resource we don't need close system file
                    }
                }
                else
                {
                    // When the file cannot be opened, null is returned before any parsing, which
                    // the out-parameter wrapper turns into false without an exception.
                    fs = DSUtils.WaitForFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 50, 100);
                    if (fs == null)
                    {
                        return null;
                    }
                    sr = new StreamReader(fs);
                    configString = sr.ReadToEnd(); //read json file
                    sr.Close();
                    fs.Close();
                }
            }
            finally
            {

                if (fs != null)
                {
                    fs.Dispose();
                }
                if (sr != null)
                {
                    sr.Dispose();
                }
            }
            // Parsing happens after the finally block has released the file, and its exceptions
            // are left to the calling wrapper to catch.
            RewasdJson wrapper = reWASDConfigJSON_3_0.RewasdJson.FromJson(configString);
            return wrapper;
        }

        private void ReadGemapadButtonSingleActivator(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, ref BaseXBBindingCollection bindings,
            reWASDConfigJSON_3_0.Mapping mapping, GamepadButton button, GamepadButtonDescription curButtonDescription, string mappingDescription)
        {
            // ReadSingleActivator fills all of these by reference, along with mappingDescription,
            // from the JSON mapping.
            BaseRewasdMapping turboMappingSequenceItem = null;
            MacroSequence macroSequence = null;
            reWASDConfigJSON_3_0.JumpToLayer jumpToShift = null;
            bool isTurbo = false;
            bool isToggle = false;

            ReadSingleActivator(ref rewasdJson, mapping, button, ref macroSequence, ref turboMappingSequenceItem, ref jumpToShift, ref isTurbo, ref isToggle, ref mappingDescription);

            // The macro keys are adjusted before the validity check, so the check sees the
            // adjusted sequence.
            macroSequence?.FixMacroSequenceKeys();

            // The button's Single activator is replaced only for a turbo item or a valid macro.
            // Otherwise the existing activator is kept, although the description and jump settings
            // below are still written to it.
            if (turboMappingSequenceItem != null || (macroSequence != null && macroSequence.IsMacroSequenceValid()))
            {
                XBBinding xBBinding = bindings[button];

                //Create new turbo mapping
                xBBinding.ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, macroSequence, turboMappingSequenceItem, mappingDescription);

                // With a turbo item and an empty macro sequence, the turbo repeats for as long as
                // the button is held. When macroSequence is null the comparison is false and the
                // default sequence type stays.
                if (turboMappingSequenceItem != null && macroSequence?.Count == 0)
                {
                    //Turbo hole until mapped button released
                    xBBinding.ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                }

                // The turbo and toggle flags are written twice, once through the local setters and
                // once into the fields read by the compiler, and both pairs take the same values.
                xBBinding.SingleActivator.SetIsTurboLocal(isTurbo);
                xBBinding.SingleActivator.SetIsToggleLocal(isToggle);
                xBBinding.SingleActivator.turboFlagForCompiler = isTurbo;
                xBBinding.SingleActivator.toggleFlagForCompiler = isToggle;

                // The non-short-circuit | gives the same result as || here, because both operands
                // are plain bools.
                if (isTurbo | isToggle)
                {
                    if (isTurbo)
                    {
                        // The turbo delay comes from the macro sequence and is cast to uint;
                        // without a sequence the activator keeps its current TurboDelay.
                        if (macroSequence != null)
                            xBBinding.SingleActivator.TurboDelay = (uint)macroSequence.TurboDelay;

                    }

                    // Turbo and toggle activators always get a single repeat with no interval,
                    // whatever the JSON sequence held.
                    xBBinding.SingleActivator.MacroSequence.RepeatCount = 1;
                    xBBinding.SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            // ReadSingleActivator may have replaced mappingDescription, and this write also
            // reaches an activator that was not replaced above.
            if (!string.IsNullOrEmpty(mappingDescription))
            {
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
            }

            //Jump to layer actions
            if (jumpToShift != null && jumpToShift.Layer >= 0 && jumpToShift.Layer <= 4)
            {
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = (int)jumpToShift.Layer;
                if (jumpToShift.Delay != null && jumpToShift.Delay > 0)
                {
                    bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].DelayBerforeJump = (int)jumpToShift.Delay.Value;
                    bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].IsDelayBerforeJumpChecked = true;
                    if (jumpToShift.Postpone != null && jumpToShift.Postpone == true)
                    {
                        bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].IsPostponeMapping = true;
                    }
                }

            }

        }
    }
}
