/*
 * Converts between the in-app binding model and the 3.0 JSON config. Multi-condition mask
 * collections become JSON mask entries, and each one is recorded under its counter so the counter
 * lookups below can find it again. The embedded JSON schema is loaded lazily. Shift-modifier
 * buttons are wired into the binding layers: the main button jumps into a shift collection, which
 * receives copies of that button's Single activator and remap. One gamepad button id is rewritten
 * depending on the type of the virtual gamepad with Id 1. The two ObservableDictionary fields are
 * the shared state linking mask creation to the counter lookups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using JalraLia.NET.Common.Utils;
using Manatee.Json;
using Manatee.Json.Schema;
using Manatee.Json.Serialization;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using KeyScanCodes = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
// ReSharper disable FunctionNeverReturns
// ReSharper disable SwitchStatementMissingSomeEnumCasesNoDefault
namespace reWASDCommon.Infrastructure.JSONModel
{
#pragma warning disable 618

        public partial class ConfigJSON_3_0
        {
            /// <summary>
            /// Parsed schema; stays null until InitJsonSchema succeeds.
            /// </summary>
            private JsonSchema _jsonSchema;
            /// <summary>
            /// Set only after a successful load, so a failed load is tried again on the next
            /// InitJsonSchema call.
            /// </summary>
            private bool _jsonSchemaInit = false;

            /// <summary>
            /// Returns false without changing anything when the list is null or the collection has
            /// fewer than two conditions. Otherwise it builds one mask with Id maskCounter and
            /// returns true. The mask and its collection are stored only when no equal mask is
            /// already listed, so a duplicate still returns true but adds nothing to the list or
            /// the dictionary.
            /// </summary>
            private bool JsonAddComplexMask(ref List<reWASDConfigJSON_3_0.Mask> jsonMaskList, 
                MaskItemConditionCollection maskItemConditionCollection, uint maskCounter,
                byte keyboardDeviceIndexStart, byte mouseDeviceIndexStart)
            {
                //nothing to find
                if (jsonMaskList == null) return false;

                //Complex mask contains multiple values
                if (maskItemConditionCollection.Count < 2) return false;

                // One Set is appended per gamepad, keyboard or mouse condition, in the order
                // GetRelevantItemsCollection yields them; conditions of any other family are
                // skipped.
                reWASDConfigJSON_3_0.MaskMask jsonMaskItem = new reWASDConfigJSON_3_0.MaskMask
                {
                    Id = maskCounter,
                    Set = new List<reWASDConfigJSON_3_0.Set>()
                };

                //Keyboard/Mouse/Gamepad in one view
                foreach (MaskItemCondition maskItem in maskItemConditionCollection.GetRelevantItemsCollection())
                {
                    //Device isn't supposed to be anything else
                    if (!maskItem.ControllerFamily.IsGamepad() &&
                        !maskItem.ControllerFamily.IsKeyboardOrMouse()) continue;

                    // Description stays unset whenever the lookup gives null or an empty string.
                    reWASDConfigJSON_3_0.Set set = new reWASDConfigJSON_3_0.Set();

                    if (maskItem.ControllerFamily.IsGamepad())
                    {
                        // Example: ControllerFamilyIndex 0 becomes DeviceId 1.
                        set.DeviceId = maskItem.ControllerFamilyIndex + 1; //ReJSON deviceId starts from 1, internally from 0
                        // ButtonId is the numeric value of the GamepadButton enum member.
                        set.ButtonId = (int)maskItem.GamepadButton;
                        string descr = XBUtils.GetGamepadButtonDescription(maskItem.GamepadButton);
                        if (!String.IsNullOrEmpty(descr)) set.Description = descr;
                    }

                    if (maskItem.ControllerFamily.IsKeyboardOrMouse())
                    {
                        // Keyboard and mouse share one scan-code index table; digital mouse codes
                        // are rebased so index 248 becomes ButtonId 1, 249 becomes 2, and so on.
                        int buttonId = KeyScanCodes.KeyScanCodeV2.GetIndex(maskItem.KeyScanCode);
                        if (maskItem.KeyScanCode.IsMouseDigital) buttonId = buttonId - 248 + 1;

                        // The caller's start index plus the family index is cast to byte, so sums
                        // above 255 wrap. The result is passed with the key's category to
                        // CalculatePeripheralDeviceIndex, and 1 is added for JSON numbering.
                        // Example: start 2 and family index 1 give 3 before the call.
                        if (maskItem.ControllerFamily.IsKeyboard())
                            set.DeviceId = CalculatePeripheralDeviceIndex((byte)(keyboardDeviceIndexStart +
                                maskItem.ControllerFamilyIndex), maskItem.KeyScanCode.KeyScanCodeCategory) + 1;

                        // Same computation as for keyboards, but based on mouseDeviceIndexStart.
                        if (maskItem.ControllerFamily.IsMouse())
                            set.DeviceId = CalculatePeripheralDeviceIndex((byte)(mouseDeviceIndexStart +
                                maskItem.ControllerFamilyIndex), maskItem.KeyScanCode.KeyScanCodeCategory) + 1;

                        set.ButtonId = buttonId;
                        string descr = maskItem.KeyScanCode.Description;
                        if (!String.IsNullOrEmpty(descr)) set.Description = descr;
                    }

                    //Set may be empty
                    jsonMaskItem.Set.Add(set);
                }

                // Duplicates are detected with MaskMask.Equals against every existing entry.
                if (!jsonMaskList.Exists(x => x.MaskMask.Equals(jsonMaskItem)))
                {
                    jsonMaskList.Add(jsonMaskItem);
                    // Keyed by maskCounter so GetComplexMaskCounter can map a bit mask back to
                    // this counter.
                    _maskItemConditionCollectionDictionary.Add(maskCounter, maskItemConditionCollection);
                }

                // Reached for duplicates too, so true means the collection qualified as complex,
                // not that a new entry was added.
                return true;
            }

            /// <summary>
            /// Returns the key of the first single-condition entry whose scan code and device index
            /// both match, or 0 when none does; the dictionary is scanned twice, once by Any and
            /// once by First.
            /// </summary>
            private uint GetSingleButtonMaskCounter(byte deviceIndex, XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2 keyScanCode)
            {
                if (!_maskItemConditionDictionary.Values.Any(x => x.KeyScanCode == keyScanCode && x.ControllerFamilyIndex == deviceIndex))
                    return 0;
                return _maskItemConditionDictionary.First(x => x.Value.KeyScanCode == keyScanCode && x.Value.ControllerFamilyIndex == deviceIndex).Key;
            }

            /// <summary>
            /// Gamepad counterpart of the overload above: matches on GamepadButton and
            /// ControllerFamilyIndex, and returns 0 when absent.
            /// </summary>
            private uint GetSingleButtonMaskCounter(byte deviceIndex, GamepadButton button)
            {
                if (!_maskItemConditionDictionary.Values.Any(x => x.GamepadButton == button && x.ControllerFamilyIndex == deviceIndex))
                    return 0;
                return _maskItemConditionDictionary.First(x => x.Value.GamepadButton == button && x.Value.ControllerFamilyIndex == deviceIndex).Key;
            }

            /// <summary>
            /// Linear search for the first stored collection whose MaskItemBitMaskWrapper equals
            /// the given one. Returns its counter, or 0 for null input, an empty dictionary or no
            /// match.
            /// </summary>
            private uint GetComplexMaskCounter(MaskItemBitMaskWrapper maskItemBitMaskWrapper)
            {
                if (_maskItemConditionCollectionDictionary.Count == 0 || maskItemBitMaskWrapper == null) return 0;
                foreach (var maskItemConditionCollection in _maskItemConditionCollectionDictionary)
                {
                    if (maskItemConditionCollection.Value.MaskItemBitMaskWrapper.Equals(maskItemBitMaskWrapper))
                        return maskItemConditionCollection.Key;
                
                }
                return 0;
            }

            /// <summary>
            /// Single-condition masks keyed by counter; read by both GetSingleButtonMaskCounter
            /// overloads.
            /// </summary>
            private JalraLia.NET.Common.Utils.ObservableDictionary<uint, XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition> _maskItemConditionDictionary;
            /// <summary>
            /// Multi-condition masks keyed by counter; filled by JsonAddComplexMask and searched by
            /// GetComplexMaskCounter.
            /// </summary>
            private JalraLia.NET.Common.Utils.ObservableDictionary<uint, XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemConditionCollection> _maskItemConditionCollectionDictionary;

            
            /// <summary>
            /// Loads the schema once; pass force to reload it. Empty schema text is logged and
            /// leaves the flag false. Parse and deserialization errors from Manatee.Json are not
            /// caught here and reach the caller.
            /// </summary>
            private void InitJsonSchema(bool force = false)
            {
                if (_jsonSchemaInit && !force) return;

                // Gets "" on any failure, which the check below handles.
                string schemaFile = GetJsonSchema();

                if (String.IsNullOrEmpty(schemaFile))
                {
                    Tracer.TraceWrite("InitJsonSchema: Error! GetJsonSchema() return SchemaFile NullOrEmpty");
                    return;
                }

                JsonSerializer jsonSerializer = new JsonSerializer();
                // Manatee's JsonSerializer deserializes from a JsonValue, so the text is parsed
                // first.
                JsonValue jsonValue = JsonValue.Parse(schemaFile);

                _jsonSchema = jsonSerializer.Deserialize<JsonSchema>(jsonValue);

                // Set last, so an exception above leaves the schema marked as not initialised.
                _jsonSchemaInit = true;
                Tracer.TraceWrite("InitJsonSchema: success");
            }

            /// <summary>
            /// Reads the schema text embedded as a manifest resource of the executing assembly.
            /// Exceptions from the lookup are logged, and a missing resource yields "". The
            /// resource name must match the embedded file's namespace-qualified name, so moving or
            /// renaming the file breaks loading.
            /// </summary>
            private string GetJsonSchema()
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.Stream stream = null;

                try
                {
                    stream = assembly.GetManifestResourceStream
                        (@"reWASDCommon.Infrastructure.JSONModel.configjsonschema.ConfigJSONSchema_3.0.json");
                }
                catch (Exception exception)
                {
                    Tracer.TraceException(exception, "GetJsonSchema");
                }

                if (stream == null)
                {
                    Tracer.TraceWrite("GetJsonSchema: Error! ManifestStream is NULL");
                    return "";
                }

                // Closing the reader also closes the resource stream it wraps.
                StreamReader streamReader = new StreamReader(stream);
                string result = streamReader.ReadToEnd();
                streamReader.Close();
                streamReader.Dispose();

                return result;
            }

            /// <summary>
            /// Wires shift modifiers of one controller family into the bindings. For each set
            /// modifier whose number indexes an existing shift collection, the main button's Single
            /// activator gets JumpToShift = number + 1. The shift collection receives clones of
            /// that button's Single activator and remap. It also gets JumpToShift 0 on Single for
            /// toggle modifiers, or on Release for hold modifiers. Example: modifier number 0 makes
            /// the main button jump to 1 and fills ShiftXBBindingCollections[0].
            /// </summary>
            private void ConvertShiftModifier(ShiftModificatorDictionary shiftModificators,
                MainXBBindingCollection bindings, ControllerFamily controllerFamily)
            {
                List<KeyValuePair<ShiftModificatorNum, ShiftModificator>> keyValuePairs;
                switch (controllerFamily)
                {
                    
                    case ControllerFamily.Gamepad:
                        // Gamepad modifiers exclude those flagged as mouse buttons; keyboard and
                        // mouse modifiers are split by scan-code kind.
                        keyValuePairs = shiftModificators.Where(x => x.Value.IsGamepad && !x.Value.IsMouseButton).ToList();
                        break;
                    case ControllerFamily.Keyboard:
                        keyValuePairs = shiftModificators.Where(x => x.Value.IsKeyScanCode && x.Value.KeyScanCode.IsKeyboard).ToList();
                        break;
                    case ControllerFamily.Mouse:
                        keyValuePairs = shiftModificators.Where(x => x.Value.IsKeyScanCode && x.Value.KeyScanCode.IsMouseDigital).ToList();
                        break;
                    // Families other than Gamepad, Keyboard and Mouse leave the bindings
                    // untouched.
                    default:
                        return;
                }

                foreach (var pair in keyValuePairs)
                {
                    // Null or unset modifiers are skipped.
                    if (pair.Value == null || !pair.Value.IsSet) continue;
                    // The enum value is used as the zero-based index into
                    // ShiftXBBindingCollections; numbers outside its range are skipped without any
                    // change.
                    int num = (int)pair.Key;
                    if(controllerFamily.IsGamepad())
                    {
                        if (0 <= num && num < bindings.ShiftXBBindingCollections.Count)
                        {
                            // Creates the main-layer binding if absent, so the activator writes
                            // below have a target.
                            if (!bindings.Contains(pair.Value.GamepadButton)) bindings[pair.Value.GamepadButton]   = new XBBinding(bindings);

                            //activators may be not listed due legacy settings
                            if (bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary == null)
                                bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary = new ActivatorXBBindingDictionary(pair.Value.GamepadButton);

                            //activator dictionary inited
                            if (bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary != null)
                            {
                                //if single
                                foreach (var act in bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary.Where(
                                             x => x.Key ==ActivatorType.Single))
                                {
                                    //set shift activators as single modifiers (now supported by 3.0 as well)
                                    //shifting
                                    if (bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary == null)
                                        bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary = new
                                            ActivatorXBBindingDictionary(pair.Value.GamepadButton);

                                    // The slot is created with FillEmpty when empty; the clone
                                    // assigned next then replaces its content.
                                    if (bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[act.Key] == null)
                                        bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary.FillEmpty(act.Key);

                                    // The shift layer gets a Clone of the main activator rather
                                    // than the same instance. The two then receive different
                                    // JumpToShift values: num + 1 on the main layer and 0 on the
                                    // shift copy for toggles.
                                    bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[act.Key] = act.Value.Clone();
                                }

                                // Toggle modifiers leave the shift through Single, hold modifiers
                                // through Release, so only that activator's JumpToShift is
                                // cleared.
                                if (pair.Value.IsToggle)
                                {
                                    if (bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Single] == null)
                                        bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Single);

                                    // Shift numbers count from 1 for collection index 0, so 0
                                    // targets no shift collection.
                                    bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = 0;
                                }
                                else //HOLD
                                {
                                    if (bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Release] == null)
                                        bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);

                                    bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Release].JumpToShift = 0;
                                }

                                //Copy the remap from orig binding
                                if (bindings[pair.Value.GamepadButton].IsRemapedOrUnmapped)
                                    bindings.ShiftXBBindingCollections[num][pair.Value.GamepadButton].RemapedTo = bindings[pair.Value.GamepadButton].RemapedTo.Clone();
                            }

                            // Makes sure the main-layer Single activator exists even when the loop
                            // above found none to copy.
                            if (bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Single] == null)
                            {
                                bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Single] =
                                    new ActivatorXBBinding(pair.Value.GamepadButton, ActivatorType.Single);
                            }

                            // Example: num 2 gives JumpToShift 3.
                            bindings[pair.Value.GamepadButton].ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = num + 1; //starting from Shift1
                        }
                    }
                    else if (controllerFamily.IsKeyboard() || controllerFamily.IsMouse())
                    {
                        // The main layer's CreateOnDemand flag is saved, forced on for the writes
                        // below, and put back at the end of the in-range branch.
                        var createOnDemand = bindings.ControllerBindings.CreateOnDemand;
                        bindings.ControllerBindings.CreateOnDemand = true;

                        if (0 <= num && num < bindings.ShiftXBBindingCollections.Count)
                        {
                            if (!bindings.ControllerBindings.Contains(pair.Value.KeyScanCode)) bindings.ControllerBindings[pair.Value.KeyScanCode] = new XBBinding(bindings);

                            //activators may be not listed due legacy settings
                            if (bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary == null)
                                bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary = new ActivatorXBBindingDictionary(pair.Value.KeyScanCode);

                            //activator dictionary inited
                            if (bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary != null)
                            {

                                // A shift collection may have no ControllerBindings yet; a new
                                // collection is created for that shift layer.
                                if (bindings.ShiftXBBindingCollections[num].ControllerBindings == null)
                                    bindings.ShiftXBBindingCollections[num].ControllerBindings = new ControllerBindingsCollection(bindings.ShiftXBBindingCollections[num]);

                                //we need to power on CreateOnDemand but ignore the original settings
                                var createOnDemandLocal = bindings.ShiftXBBindingCollections[num].ControllerBindings.CreateOnDemand;
                                // Each collection has its own CreateOnDemand flag, so the shift
                                // layer's flag is saved and forced separately from the main
                                // layer's.
                                bindings.ShiftXBBindingCollections[num].ControllerBindings.CreateOnDemand = true;

                                //if single
                                foreach (var act in bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary.Where(
                                             x => x.Key == ActivatorType.Single))
                                {
                                    //set shift activators as single modifiers (now supported by 3.0 as well)
                                    //shifting
                                    if (bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary == null)
                                        bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary = new
                                            ActivatorXBBindingDictionary(pair.Value.KeyScanCode);

                                    if (bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[act.Key] == null)
                                        bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary.FillEmpty(act.Key);

                                    // Same Clone copy as on the gamepad path, this time keyed by
                                    // scan code.
                                    bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[act.Key] = act.Value.Clone();
                                }

                                // Same toggle and hold split as for gamepads: Single for toggles,
                                // Release for holds.
                                if (pair.Value.IsToggle)
                                {
                                    if (bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single] == null)
                                        bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Single);

                                    bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = 0;
                                }
                                else //HOLD
                                {
                                    if (bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Release] == null)
                                        bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);

                                    bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Release].JumpToShift = 0;
                                }

                                //Copy the remap from orig binding
                                if (bindings.ControllerBindings[pair.Value.KeyScanCode].IsRemapedOrUnmapped)
                                    bindings.ShiftXBBindingCollections[num].ControllerBindings[pair.Value.KeyScanCode].RemapedTo =
                                        bindings.ControllerBindings[pair.Value.KeyScanCode].RemapedTo.Clone();
                                // The shift layer's flag is restored before the main layer's flag
                                // further down.
                                bindings.ShiftXBBindingCollections[num].ControllerBindings.CreateOnDemand = createOnDemandLocal;
                            }

                            if (bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single] == null)
                            {
                                bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single] =  new ActivatorXBBinding(pair.Value.KeyScanCode, ActivatorType.Single);
                            }

                            // Same numbering as the gamepad path: collection index num is written
                            // as num + 1.
                            bindings.ControllerBindings[pair.Value.KeyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = num + 1; //starting from Shift1
                            bindings.ControllerBindings.CreateOnDemand = createOnDemand;
                        }
                    }
                }
            }
            
            /// <summary>
            /// Rewrites a gamepad entry with ButtonId 12 to ButtonId 99 and the
            /// BTN_TRACKPAD_1_CLICK description. This happens only when the JSON's virtual gamepad
            /// list contains an element with Id 1 whose Type is 0. Only the gamepadItem object is
            /// modified, and a null for either argument means no change.
            /// </summary>
            private void FixVirtualDS4TouchpadClickMapping(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, 
                ref reWASDConfigJSON_3_0.Gamepad gamepadItem)
            {
                if (rewasdJson == null || gamepadItem == null) return;

                if ((int)gamepadItem.ButtonId == 12)
                {
                    // A null or empty list from JsonGetDevicesVirtualGamepad means no rewrite.
                    List<reWASDConfigJSON_3_0.GamepadElement> virtualDevices = JsonGetDevicesVirtualGamepad(ref rewasdJson);
                    if (virtualDevices != null && virtualDevices.Count > 0)
                    {
                        reWASDConfigJSON_3_0.GamepadElement virtualDevice = virtualDevices.Find(x => x.Id == 1);
                        if (virtualDevice != null && (int)virtualDevice.Type == 0)
                        {
                            gamepadItem.ButtonId = 99;
                            string descr = XBUtils.GetGamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_CLICK);
                            // An empty description leaves the existing one in place.
                            if(descr != "") gamepadItem.Description = descr;
                        }
                    }
                }
            }
        }
#pragma warning restore 618
}
