/*
 * Converts multi-condition masks into the version 3.0 config JSON model, looks up stored mask
 * counters, loads the JSON schema from an embedded resource and adjusts one virtual gamepad button
 * mapping. JsonAddComplexMask builds a mask entry and records its condition collection in
 * _maskItemConditionCollectionDictionary under the mask counter. GetComplexMaskCounter later
 * searches that dictionary by bit mask, while GetSingleButtonMaskCounter searches
 * _maskItemConditionDictionary. InitJsonSchema takes its text from GetJsonSchema and caches the
 * parsed schema behind a flag, so later calls do nothing unless forced.
 * FixVirtualDS4TouchpadClickMapping edits a gamepad item in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JalraLia.NET.Common.Utils;
using Manatee.Json;
using Manatee.Json.Schema;
using Manatee.Json.Serialization;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Returns false only for a null list or fewer than two conditions. Otherwise it returns
        /// true even when an equal mask already exists and nothing is added. Conditions whose
        /// family is neither gamepad nor keyboard/mouse are skipped, so Set can hold fewer entries
        /// than the collection.
        /// </summary>
        private bool JsonAddComplexMask(ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList, MaskItemConditionCollection maskItemConditionCollection, uint maskCounter, byte keyboardDeviceIndexStart, byte mouseDeviceIndexStart)
        {
            if (jsonMaskList == null) return false;
            if (maskItemConditionCollection.Count < 2) return false; // complex means more than 1 condition

            var jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask
            { 
                Id = maskCounter,
                Set = new List<reWASDConfigJSON_3_0.Set>()
            };

            foreach (var maskItemCondition in maskItemConditionCollection.GetRelevantItemsCollection())
            {
                if (!maskItemCondition.ControllerFamily.IsGamepad() && !maskItemCondition.ControllerFamily.IsKeyboardOrMouse()) 
                    continue;

                var jsonCondition = new reWASDConfigJSON_3_0.Set();
                if (maskItemCondition.ControllerFamily.IsGamepad())
                {
                    // gamepads
                    jsonCondition.DeviceId = maskItemCondition.ControllerFamilyIndex + 1;
                    // The gamepad button's enum value is written directly as the JSON button id,
                    // and DeviceId is the zero-based family index plus one.
                    jsonCondition.ButtonId = (int)maskItemCondition.GamepadButton;
                    var buttonIdInfo = XBUtils.GetGamepadButtonDescription(maskItemCondition.GamepadButton);
                    if (!string.IsNullOrEmpty(buttonIdInfo))
                        jsonCondition.Description = buttonIdInfo;
                }

                if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse())
                {
                    //keyboard/mouse scancode
                    var scanCodeNumber = KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode); //kbd;0..247
                    // Mouse digital codes are rebased to start at 1, so index 248 becomes 1 and
                    // 258 becomes 11. Keyboard codes keep their 0..247 index.
                    if (maskItemCondition.KeyScanCode.IsMouseDigital) //mouse scanCodes 248..258
                        scanCodeNumber = scanCodeNumber - 248 + 1; //1..11
                    // The peripheral index is the per-family start offset plus the family index.
                    // CalculatePeripheralDeviceIndex combines it with the scan code category, and
                    // the result is made one-based.
                    if (maskItemCondition.ControllerFamily.IsKeyboard())
                        jsonCondition.DeviceId = CalculatePeripheralDeviceIndex(
                            (byte)(keyboardDeviceIndexStart + maskItemCondition.ControllerFamilyIndex),
                            maskItemCondition.KeyScanCode.KeyScanCodeCategory) + 1;
                    if (maskItemCondition.ControllerFamily.IsMouse())
                        jsonCondition.DeviceId = CalculatePeripheralDeviceIndex(
                            (byte)(mouseDeviceIndexStart + maskItemCondition.ControllerFamilyIndex), 
                            maskItemCondition.KeyScanCode.KeyScanCodeCategory) + 1;
                    jsonCondition.ButtonId = scanCodeNumber;
                    var buttonIdInfo = maskItemCondition.KeyScanCode.Description;
                    if (!string.IsNullOrEmpty(buttonIdInfo))
                        jsonCondition.Description = buttonIdInfo;
                }
                jsonMaskItem.Set.Add(jsonCondition);
            }
            // Equality is checked on MaskMask. The collection is registered under maskCounter only
            // when the mask is new, so GetComplexMaskCounter can resolve it later. Dictionary.Add
            // throws if maskCounter is already a key.
            if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
            {
                jsonMaskList.Add(jsonMaskItem);
                _maskItemConditionCollectionDictionary.Add(maskCounter, maskItemConditionCollection);
            }
            return true;
        }

        /// <summary>
        /// Returns the key of the first entry matching both button and device index. A result of 0
        /// means no match, so 0 cannot serve as a real counter.
        /// </summary>
        private uint GetSingleButtonMaskCounter(byte deviceIndex, GamepadButton button)
        {
            var maskItemList = _maskItemConditionDictionary.Values.Where(x => x.GamepadButton == button && x.ControllerFamilyIndex == deviceIndex).ToList();
            if (maskItemList.Count == 0) return 0;
            return _maskItemConditionDictionary.First(x => x.Value.GamepadButton == button && x.Value.ControllerFamilyIndex == deviceIndex).Key;
        }
        /// <summary>
        /// Same lookup as the gamepad overload, but it matches the keyboard/mouse scan code instead
        /// of a gamepad button.
        /// </summary>
        private uint GetSingleButtonMaskCounter(byte deviceIndex, KeyScanCodeV2 keyScanCode)
        {
            var maskItemList = _maskItemConditionDictionary.Values.Where(x => x.KeyScanCode == keyScanCode && x.ControllerFamilyIndex == deviceIndex).ToList();
            if (maskItemList.Count == 0) return 0;
            return _maskItemConditionDictionary.First(x => x.Value.KeyScanCode == keyScanCode && x.Value.ControllerFamilyIndex == deviceIndex).Key;
        }

        /// <summary>
        /// Linear scan over the stored collections that compares bit-mask wrappers with Equals. It
        /// returns the first matching key, or 0 when the dictionary is empty or nothing matches.
        /// </summary>
        private uint GetComplexMaskCounter(MaskItemBitMaskWrapper maskItemBitMaskWrapper)
        {
            if (_maskItemConditionCollectionDictionary.Count == 0) return 0;
            foreach (var pairKeyValue in _maskItemConditionCollectionDictionary)
            {
                if (pairKeyValue.Value.MaskItemBitMaskWrapper.Equals(maskItemBitMaskWrapper))
                    return pairKeyValue.Key;
            }
            return 0;
        }

        /// <summary>
        /// When the schema text is empty, the flag stays false and the method returns early, so the
        /// next call tries again. A parse or deserialize exception is not caught here.
        /// </summary>
        private void InitJsonSchema(bool force = false)
        {
            if (_jsonSchemaInit && !force) return;

            // An empty string here means the resource stream could not be obtained.
            var schemaFile = GetJsonSchema();
            if (string.IsNullOrEmpty(schemaFile))
            {
                Tracer.TraceWrite($"InitJsonSchema: Error! GetJsonSchema() return SchemaFile NullOrEmpty");
                return;
            }
            var serializer = new JsonSerializer();
            var schemaJsonValue = JsonValue.Parse(schemaFile);
            _jsonSchema = serializer.Deserialize<JsonSchema>(schemaJsonValue);
            _jsonSchemaInit = true;
            Tracer.TraceWrite($"InitJsonSchema: success");
        }

        private string GetJsonSchema()
        {
            var thisAssemby = Assembly.GetExecutingAssembly();
            Stream schemaStream = null;
            try
            {
                // The resource name is fixed. A missing resource yields null, which the check
                // below turns into an empty result.
                schemaStream = thisAssemby.GetManifestResourceStream("reWASDCommon.Infrastructure.JSONModel.configjsonschema.ConfigJSONSchema_3.0.json");
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, nameof(GetJsonSchema));
            }
            if (schemaStream == null)
            {
                Tracer.TraceWrite($"GetJsonSchema: Error! ManifestStream is NULL");
                return "";
            }
            var reader = new StreamReader(schemaStream);
            var result = reader.ReadToEnd();
            // Closing the StreamReader also closes the underlying manifest stream.
            reader.Close();
            reader.Dispose();
            return result;
        }
        /// <summary>
        /// Acts only on BTN_TRACKPAD_1_CLICK. When the virtual device with Id 1 has type Gamepad,
        /// the button id becomes BTN_DS4X_TOUCHPAD_1_CLICK, while the description still comes from
        /// the original trackpad button.
        /// </summary>
        private void FixVirtualDS4TouchpadClickMapping(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, ref reWASDConfigJSON_3_0.Gamepad gamepadItem)
        {
            if (rewasdJson == null || gamepadItem == null) return;
            //v4.1.2980 fix mapping for virtual DS4 gamepad TOUCHPAD_1_CLICK button
            if (gamepadItem.ButtonId == (int) GamepadButton.BTN_TRACKPAD_1_CLICK)
            {
                var x = JsonGetDevicesVirtualGamepad(ref rewasdJson, false);
                if (x != null && x.Count > 0)
                {
                    // Only the virtual device whose Id is 1 decides the swap; other virtual
                    // devices in the list are ignored.
                    var firstVirtualGamepad = x.Find(y => y.Id == 1);
                    if (firstVirtualGamepad != null && firstVirtualGamepad.Type == reWASDConfigJSON_3_0.Type.Gamepad)
                    {
                        //swap the buttonId with BTN_DS4X_TOUCHPAD_1_CLICK
                        gamepadItem.ButtonId = (int) GamepadButton.BTN_DS4X_TOUCHPAD_1_CLICK;
                        var trackpad1ClickDescription = XBUtils.GetGamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_CLICK);
                        // The description is overwritten unless the lookup returns the empty
                        // string, so the existing description survives in that case.
                        if (trackpad1ClickDescription != "") gamepadItem.Description = trackpad1ClickDescription;
                    }
                }
            }
        }
    }
}
