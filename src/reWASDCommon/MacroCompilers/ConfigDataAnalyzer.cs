/*
 * Walks every layer of a profile and the connected controller groups, handing each gamepad,
 * keyboard and mouse group its sub-config bindings through the Analyze* helpers, and later turns
 * the resulting ControllerInfo records' Virtual Global Button masks into one byte stream. The
 * constructor does all the analysis. For each layer it resets the index and preset counters, runs
 * the complex-mask pass, then steps through the groups in array order, so the same device gets the
 * same index on every layer. GetControllerInfo creates or reuses records keyed by index and type,
 * and FindControllerInfo only looks them up. GenerateControllersDigitalButtonBitmask passes one
 * shared counter through the records in list order. ProcessControllersDigitalButtonBitmask then
 * reads the totals and masks those records carry to build the bytes.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {
            /// <summary>
            /// Calculate ControllerIndex and Context for each controller and for each layer
            /// </summary>
            public ConfigDataAnalyzer(
                ConfigData configData,
                LicenseData licenseData,
                ControllerProfileInfoCollection[] controllerInfos,
                bool virtualGamepadMapping,
                bool hideOriginalGamepad,
                int virtualGlobalButtonProcessOffset,
                int virtualGlobalButtonReleaseOffset,
                Performance performance,
                IUserSettingsService userSettingsService,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null, 
                bool isSlotManager = false,
                SlotsHotkeyCollection hotkeyCollection = null,
                Dictionary<string, List<AssociatedControllerButton>> gamepadOverlayAssociatedButtonCollectionDict = null, 
                Dictionary<string, List<AssociatedControllerButton>> mappingOverlayAssociatedButtonCollectionDict = null, 
                Dictionary<string, List<AssociatedControllerButton>> mappingDescriptionsOverlayAssociatedButtonCollectionDict = null, 
                ulong applyToPhysicalId = 0,
                uint applyToPhysicalType = 0,
                uint applyToPhysicalBitmask = 0)
            {
                // The apply-to-physical values are stored as given. The two mapping flags are
                // stored and also forwarded to every AnalyzeGamepad and AnalyzeGamepadShift call
                // below.
                _applyToPhysicalId = applyToPhysicalId;
                _applyToPhysicalType = applyToPhysicalType;
                _applyToPhysicalBitmask = applyToPhysicalBitmask;
                _virtualGamepadMapping = virtualGamepadMapping;
                _hideOriginalGamepad = hideOriginalGamepad;

                // _layerTotal sets how many passes the layer loop makes and is given to each new
                // ControllerInfo. Pass 0 is the main layer; pass n reaches the *Shift helpers as
                // shift index n - 1.
                _layerTotal = configData.LayersCount;              

                // Kept for later use; the constructor itself never reads it.
                _performance = performance;

                // Both offsets are stored unchanged, under the field names as written, and nothing
                // in this constructor reads them.
                _virtualGlobalButtonProcessOffset = virtualGlobalButtonProcessOffset;
                _virtualGlobalButtonReleaseOffse = virtualGlobalButtonReleaseOffset;
                _userSettingsService = userSettingsService;
                // Stored only; the analysis below does not branch on it.
                _isSlotManager = isSlotManager;

                // A null argument leaves the field with the value it already holds instead of
                // overwriting it. Each of these four optional collections is replaced only when
                // the caller supplies one.
                if (hotkeyCollection != null)
                {
                    _hotkeyCollection = hotkeyCollection;
                }

                if (gamepadOverlayAssociatedButtonCollectionDict != null)
                {
                    _gamepadOverlayAssociatedButtonCollectionDict = gamepadOverlayAssociatedButtonCollectionDict;
                }

                if (mappingOverlayAssociatedButtonCollectionDict != null)
                {
                    _mappingOverlayAssociatedButtonCollectionDict = mappingOverlayAssociatedButtonCollectionDict;
                }

                if (mappingDescriptionsOverlayAssociatedButtonCollectionDict != null)
                {
                    _mappingDescriptionsOverlayAssociatedButtonCollectionDict = mappingDescriptionsOverlayAssociatedButtonCollectionDict;
                }

                // check if the controllers form a JoyCon pair
                
                bool isJoyconPair = IsJoyconPair(ref controllerInfos);
                
                // start analyze
                _controllerInfoList = new List<ControllerInfo>();

                // One full pass per layer. Every pass restarts controllerIndex and the three
                // preset counters at zero and visits groups in the same array order, so main-layer
                // and shift-layer passes address the same index and preset for the same device.
                for (int i=0; i<_layerTotal; i++)
                {
                    // start items
                    byte controllerIndex = 0;
                    // Preset counters: the nth gamepad, keyboard or mouse group whose bindings are
                    // found on this pass reads sub-config preset n, counting from 0.
                    byte gamepadSubConfigPreset = 0;
                    byte keyboardSubConfigPreset = 0;
                    byte mouseSubConfigPreset = 0;

                    // With a null or empty array the whole pass is skipped, so no complex-mask
                    // analysis runs and no ControllerInfo is created for that layer.
                    if (controllerInfos != null && controllerInfos.Length > 0)
                    {
                        if (i == 0) // main layer
                        {
                            // The main layer takes its mask bindings from AdditionalData[0]. A
                            // false result is only traced, and the per-controller analysis below
                            // still runs.
                            if (!AnalyzeComplexMasks(ref controllerInfos, configData.AdditionalData[0].MaskBindingCollection, i, fullControllersList))
                                Tracer.TraceWrite($"ConfigDataAnalyzer: Error! CompileComplexMasks FALSE", false);
                        }
                        else // shift layer
                        {
                            // Shift layers pass the whole configData plus the raw pass number i,
                            // not i - 1 as the per-controller shift helpers get.
                            if (!AnalyzeComplexMasksShift(ref controllerInfos, configData, i, fullControllersList))
                                Tracer.TraceWrite($"ConfigDataAnalyzer: Error! AnalyzeComplexMasksShift FALSE", false);
                        }

                        // analyze each controller work
                        foreach (ControllerProfileInfoCollection controllerInfoCollection in controllerInfos)
                        {
                            // Groups are handled only while controllerIndex is below 15; later
                            // groups on this pass are skipped. The test runs once per group,
                            // before any built-in devices of that group move the index on.
                            if (controllerIndex < 15)
                            {
                                // A gamepad group with at least one plugged profile takes one
                                // index; groups whose profiles are all Unplugged are skipped and
                                // take none.
                                if (controllerInfoCollection.ControllerFamily == ControllerFamily.Gamepad)
                                {
                                    if (controllerInfoCollection.ControllerProfileInfos.Any((x) => x.ControllerType != ControllerTypeEnum.Unplugged))
                                    {
                                        // get gamepad profile
                                        MainXBBindingCollection gamepadMainXBBindingCollection = null;
                                        // Defaults apply when no profile in the group has a
                                        // gamepad type. Unknown then fails the IsGamepad test
                                        // below, so the group is not analyzed, though it still
                                        // takes an index.
                                        ulong id = 0;
                                        ControllerTypeEnum controllerType = ControllerTypeEnum.Unknown;
                                        Guid containerId = Guid.Empty;
                                        bool analogTriggersPresent = true;
                                        bool motionControlsPresent = true;
                                        bool isCopyData = false;
                                        // Only the first gamepad-typed profile supplies id, type,
                                        // container and capability flags; any later ones in the
                                        // group are ignored.
                                        foreach (ControllerProfileInfo controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
                                        {
                                            if (controllerProfileInfo.ControllerType.IsGamepad())
                                            {
                                                id = controllerProfileInfo.Id;
                                                controllerType = controllerProfileInfo.ControllerType;
                                                containerId = controllerProfileInfo.ContainerId;
                                                analogTriggersPresent = controllerProfileInfo.AnalogTriggersPresent;
                                                // Motion controls count as present when either a
                                                // gyroscope or an accelerometer is reported.
                                                motionControlsPresent = controllerProfileInfo.GyroscopePresent || controllerProfileInfo.AccelerometerPresent;
                                                break;
                                            }
                                        }
                                        // Preset lookup with fallback. If preset n is missing and
                                        // n > 0, preset 0's bindings are used and isCopyData is
                                        // passed on as true. Example: two gamepads, only preset 0
                                        // defined. The first reads preset 0 with isCopyData false,
                                        // the second reads preset 0 with isCopyData true. If
                                        // preset 0 is missing as well, the collection stays null
                                        // and the gamepad is not analyzed.
                                        if (configData.IsSubConfigGamepadExist(gamepadSubConfigPreset))
                                        {
                                            // The null-conditional keeps a missing sub-config from
                                            // throwing; the gamepad is then skipped like one with
                                            // no preset.
                                            gamepadMainXBBindingCollection = configData.FindSubConfigGamepad(gamepadSubConfigPreset, false)?.MainXBBindingCollection;
                                        }
                                        else
                                        {
                                            if (gamepadSubConfigPreset > 0)
                                            {
                                                if (configData.IsSubConfigGamepadExist(0))
                                                {
                                                    isCopyData = true;
                                                    gamepadMainXBBindingCollection = configData.FindSubConfigGamepad(0, false)?.MainXBBindingCollection;
                                                }
                                            }
                                        }

                                        // analyze gamepad
                                        if (gamepadMainXBBindingCollection != null && controllerType.IsGamepad())
                                        {
                                            // Main layer uses AnalyzeGamepad; a false result is
                                            // only traced.
                                            if (i == 0) // main layer
                                            {
                                                if (!AnalyzeGamepad(ref controllerInfos, controllerIndex, id, controllerType, gamepadMainXBBindingCollection, licenseData, analogTriggersPresent, motionControlsPresent, isJoyconPair, gamepadSubConfigPreset, _virtualGamepadMapping, _hideOriginalGamepad, isCopyData))
                                                    Tracer.TraceWrite($"ConfigDataAnalyzer: Error! AnalyzeGamepad return FALSE", false);
                                            }
                                            else // shift layer
                                            {
                                                // Shift helpers get i - 1, so layer pass 1 maps to
                                                // shift index 0.
                                                if (!AnalyzeGamepadShift(ref controllerInfos, controllerIndex, id, controllerType, gamepadMainXBBindingCollection, licenseData, i - 1, analogTriggersPresent, motionControlsPresent, isJoyconPair, gamepadSubConfigPreset, _virtualGamepadMapping, _hideOriginalGamepad, isCopyData))
                                                    Tracer.TraceWrite($"ConfigDataAnalyzer: Error! AnalyzeGamepadShift return FALSE", false);
                                            }
                                            
                                            // increment subconfig
                                            gamepadSubConfigPreset++;

                                            // check if built-in keyboard for WL
                                            if (controllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null && fullControllersList.Exists((x) => x.Type == unchecked((uint)ControllerTypeEnum.ConsumerDisabled) && x.ContainerId == containerId))
                                            {
                                                // A built-in keypad is detected by a
                                                // ConsumerDisabled entry in fullControllersList with
                                                // the gamepad's ContainerId, and it takes the next
                                                // index. Because the gamepad's own increment comes
                                                // later, the gamepad keeps its index. Example: a
                                                // gamepad at 2 with keypad and mouse gives keypad 3,
                                                // mouse 4, and the next group starts at 5.
                                                controllerIndex++;

                                                // Find always hits here because the Exists test
                                                // above used the same predicate on the same list.
                                                REWASD_CONTROLLER_INFO keyboardControllerInfo = fullControllersList.Find((x) => x.Type == unchecked((uint)ControllerTypeEnum.ConsumerDisabled) && x.ContainerId == containerId);
                                                // A one-profile Keyboard group is built from the
                                                // driver entry, reporting its type as Consumer. It
                                                // is used only for the calls below and is not added
                                                // to controllerInfos.
                                                ControllerProfileInfoCollection keyboardControllerInfoCollection = new ControllerProfileInfoCollection()
                                                {
                                                    ControllerFamily = ControllerFamily.Keyboard,
                                                    ControllerProfileInfos = new ControllerProfileInfo[1]
                                                };
                                                keyboardControllerInfoCollection.ControllerProfileInfos[0] = new ControllerProfileInfo()
                                                {
                                                    Id = keyboardControllerInfo.Id,
                                                    ControllerType = ControllerTypeEnum.Consumer,
                                                    VendorId = keyboardControllerInfo.VendorId,
                                                    ProductId = keyboardControllerInfo.ProductId,
                                                    ContainerId = keyboardControllerInfo.ContainerId
                                                };

                                                // The record is registered under the gamepad's id,
                                                // not the keypad's, with keyboardSubConfigPreset as
                                                // its keyboard index. keyboardSubConfigPreset is not
                                                // advanced here, so a separate keyboard group that
                                                // follows reads the same preset number.
                                                GetControllerInfo(ref controllerInfos, controllerIndex, id, ControllerTypeEnum.Consumer, 0, keyboardSubConfigPreset, 0);
                                                if (i == 0) // main layer
                                                {
                                                    // The keypad is analyzed with the gamepad's own
                                                    // binding collection, so its mapping comes from the
                                                    // gamepad sub-config rather than a keyboard one.
                                                    AnalyzePeripheral(ref controllerInfos, controllerIndex, keyboardControllerInfoCollection, gamepadMainXBBindingCollection, licenseData, keyboardSubConfigPreset, mouseSubConfigPreset);
                                                }
                                                else // shift layer
                                                {
                                                    // The shift pass also forwards the gamepad's
                                                    // isCopyData, so a borrowed preset 0 is marked the
                                                    // same way for the built-in device.
                                                    AnalyzePeripheralShift(ref controllerInfos, controllerIndex, keyboardControllerInfoCollection, gamepadMainXBBindingCollection, licenseData, i - 1, keyboardSubConfigPreset, mouseSubConfigPreset, isCopyData);
                                                }
                                            }

                                            // check if built-in mouse for WL
                                            if (controllerType.IsGamepadWithBuiltInMouse() && fullControllersList != null && fullControllersList.Exists((x) => x.Type == unchecked((uint)ControllerTypeEnum.MouseDisabled) && x.ContainerId == containerId))
                                            {
                                                // The built-in mouse follows the keypad pattern,
                                                // matched by a MouseDisabled entry with the same
                                                // ContainerId and placed on the next index.
                                                controllerIndex++;

                                                // Guaranteed a match by the Exists test with the
                                                // identical predicate just above.
                                                REWASD_CONTROLLER_INFO mouseControllerInfo = fullControllersList.Find((x) => x.Type == unchecked((uint)ControllerTypeEnum.MouseDisabled) && x.ContainerId == containerId);
                                                ControllerProfileInfoCollection mouseControllerInfoCollection = new ControllerProfileInfoCollection()
                                                {
                                                    ControllerFamily = ControllerFamily.Mouse,
                                                    ControllerProfileInfos = new ControllerProfileInfo[1]
                                                };
                                                // The profile type is reported as Mouse, not
                                                // MouseDisabled, taking id, vendor, product and
                                                // container from the driver entry.
                                                mouseControllerInfoCollection.ControllerProfileInfos[0] = new ControllerProfileInfo()
                                                {
                                                    Id = mouseControllerInfo.Id,
                                                    ControllerType = ControllerTypeEnum.Mouse,
                                                    VendorId = mouseControllerInfo.VendorId,
                                                    ProductId = mouseControllerInfo.ProductId,
                                                    ContainerId = mouseControllerInfo.ContainerId
                                                };

                                                // for mouse always 0 settings
                                                LicenseData mouseLicenseData = new LicenseData() { IsAdvancedMappingFeatureUnlocked = true, IsMacroFeatureUnlocked = licenseData.IsMacroFeatureUnlocked, IsMobileControllerFeatureUnlocked = licenseData.IsMobileControllerFeatureUnlocked, IsSlotFeatureUnlocked = licenseData.IsSlotFeatureUnlocked, IsToggleFeatureUnlocked = licenseData.IsToggleFeatureUnlocked, IsTurboFeatureUnlocked = licenseData.IsTurboFeatureUnlocked, IsRadialMenuFeatureUnlocked = licenseData.IsRadialMenuFeatureUnlocked }; // clone without AA and Colors
                                                
                                                // Registered under the gamepad's id with
                                                // mouseSubConfigPreset as its mouse index; gamepad
                                                // and keyboard indices are 0.
                                                GetControllerInfo(ref controllerInfos, controllerIndex, id, ControllerTypeEnum.Mouse, 0, 0, mouseSubConfigPreset);
                                                if (i == 0)// main layer
                                                {
                                                    // For gamepad types passing the ternary's type
                                                    // check, mouseLicenseData is used: advanced mapping
                                                    // is forced on and the macro, mobile, slot, toggle,
                                                    // turbo and radial-menu flags are copied. Other
                                                    // types get the caller's license unchanged.
                                                    AnalyzePeripheral(ref controllerInfos, controllerIndex, mouseControllerInfoCollection, gamepadMainXBBindingCollection, 
                                                        controllerType.IsAzeronCyro() ? mouseLicenseData : licenseData, 
                                                        keyboardSubConfigPreset, mouseSubConfigPreset);
                                                }
                                                else // shift layer
                                                {
                                                    // Same license choice on shift layers, with i - 1 as
                                                    // the shift index and the gamepad's isCopyData.
                                                    AnalyzePeripheralShift(ref controllerInfos, controllerIndex, mouseControllerInfoCollection, gamepadMainXBBindingCollection, 
                                                        controllerType.IsAzeronCyro() ? mouseLicenseData : licenseData,
                                                        i - 1, keyboardSubConfigPreset, mouseSubConfigPreset, isCopyData);
                                                }
                                            }
                                        }
                                        // Every gamepad group with a plugged profile advances by
                                        // exactly one here, whether or not it was analyzed and
                                        // however many profiles it holds.
                                        controllerIndex++;
                                    }
                                }
                                // Not an else, but a group has one family, so at most one of the
                                // two branches acts on it.
                                if (controllerInfoCollection.ControllerFamily == ControllerFamily.Keyboard || controllerInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                                {
                                    // Unlike a gamepad group, a keyboard or mouse group advances
                                    // controllerIndex by the number of its plugged profiles, even
                                    // when no bindings were found. Example: three profiles with
                                    // one Unplugged add 2.
                                    if (controllerInfoCollection.ControllerProfileInfos.Any((x) => x.ControllerType != ControllerTypeEnum.Unplugged))
                                    {
                                        // get keyboard or mouse preset
                                        MainXBBindingCollection mainXBBindingCollection = null;
                                        // Set only when a missing preset falls back to preset 0,
                                        // as for gamepads.
                                        bool isCopyData = false;
                                        // Keyboard and mouse groups each use their own counter
                                        // with the same preset-0 fallback as gamepads.
                                        if (controllerInfoCollection.ControllerFamily == ControllerFamily.Keyboard)
                                        {
                                            if (configData.IsSubConfigKeyboardExist(keyboardSubConfigPreset))
                                            {
                                                mainXBBindingCollection = configData.FindSubConfigKeyboard(keyboardSubConfigPreset, false)?.MainXBBindingCollection;
                                            }
                                            else
                                            {
                                                if (keyboardSubConfigPreset > 0)
                                                {
                                                    if (configData.IsSubConfigKeyboardExist(0))
                                                    {
                                                        // Preset n > 0 is missing but preset 0 exists, so
                                                        // the first keyboard's bindings are reused and
                                                        // marked as a copy.
                                                        isCopyData = true;
                                                        mainXBBindingCollection = configData.FindSubConfigKeyboard(0, false)?.MainXBBindingCollection;
                                                    }
                                                }
                                            }
                                        }
                                        if (controllerInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                                        {
                                            if (configData.IsSubConfigMouseExist(mouseSubConfigPreset))
                                            {
                                                mainXBBindingCollection = configData.FindSubConfigMouse(mouseSubConfigPreset, false)?.MainXBBindingCollection;
                                            }
                                            else
                                            {
                                                if (mouseSubConfigPreset > 0)
                                                {
                                                    if (configData.IsSubConfigMouseExist(0))
                                                    {
                                                        // Same fallback for mice: preset 0's bindings are
                                                        // reused and marked as a copy.
                                                        isCopyData = true;
                                                        mainXBBindingCollection = configData.FindSubConfigMouse(0, false)?.MainXBBindingCollection;
                                                    }
                                                }
                                            }
                                        }
                                        
                                        // analyze keyboard or mouse
                                        if (mainXBBindingCollection != null)
                                        {
                                            // Both counters go to the helper whatever the family,
                                            // so a group can see the other family's current preset
                                            // number.
                                            if (i == 0) // main layer
                                            {
                                                // A false result is only traced; the counter below
                                                // still advances.
                                                if (!AnalyzePeripheral(ref controllerInfos, controllerIndex, controllerInfoCollection, mainXBBindingCollection, licenseData, keyboardSubConfigPreset, mouseSubConfigPreset))
                                                    Tracer.TraceWrite($"ConfigDataAnalyzer: Error! AnalyzePeripheral return FALSE", false);
                                            }
                                            else // shift layer
                                            {
                                                // Shift layers pass i - 1 and the fallback flag.
                                                if (!AnalyzePeripheralShift(ref controllerInfos, controllerIndex, controllerInfoCollection, mainXBBindingCollection, licenseData, i - 1, keyboardSubConfigPreset, mouseSubConfigPreset, isCopyData))
                                                    Tracer.TraceWrite($"ConfigDataAnalyzer: Error! AnalyzePeripheralShift return FALSE", false);
                                            }

                                            // increment subconfig
                                            if (controllerInfoCollection.ControllerFamily == ControllerFamily.Keyboard)
                                                keyboardSubConfigPreset++;
                                            // Counters advance only when bindings were found, so a
                                            // group without bindings does not push later groups of
                                            // that family onto another preset.
                                            if (controllerInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                                                mouseSubConfigPreset++;
                                        }

                                        // antyhing detected
                                        // add amount controllers to switch index
                                        controllerIndex = (byte)(controllerIndex + controllerInfoCollection.ControllerProfileInfos.Count((x) => x.ControllerType != ControllerTypeEnum.Unplugged));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Generate simple Virtual Global Button bitmask for each controller
            /// </summary>
            /// <param name="virtualGlobalButtons">Virtual Global Buttons data</param>
            public void GenerateControllersDigitalButtonBitmask(ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, bool virtualGamepadMapping, bool hideOriginalGamepad, string traceWriteTag)
            {
                // The counter is passed by reference through every record in list order, so any
                // advance one record makes is what the next record starts from.
                foreach (var item in _controllerInfoList)
                {
                    item.GenerateControllerDigitalButtonBitmask(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, virtualGamepadMapping, hideOriginalGamepad, traceWriteTag);
                }
            }

            /// <summary>
            /// Builds one byte array from per-controller chunks plus two trailing elements. Returns
            /// null when no record has base buttons, which includes an empty list, because All is
            /// true on an empty sequence.
            /// </summary>
            public byte[] ProcessControllersDigitalButtonBitmask(string traceWriteTag)
            {
                // no need anylyze since no any VGB
                if (_controllerInfoList.All((x) => x.TotalBaseVirtualGlobalButtons == 0))
                    return null;

                // One array per emitted chunk; they are joined only at the end.
                List<byte[]> result = new List<byte[]>();
                // baseVirtual and baseMask_8 are slot numbers handed out in list order. A gamepad
                // or mouse takes one of each; a keyboard takes one virtual slot and four mask
                // slots. Example: gamepad then keyboard gives the gamepad mask 5 and virtual 75,
                // the keyboard masks 6 to 9 and virtual 76, and a next controller would start at
                // mask 10, virtual 77.
                byte baseVirtual = 75; // base virtual bitmask value
                byte baseMask_8 = 5; // base mask bitmask value in driver for Xinput

                // Every trace line below is written under this suffixed tag.
                string tag = traceWriteTag + " VGB"; // trace write tag

                foreach (var item in _controllerInfoList)
                {
                    // Records without base buttons emit nothing and consume no slots.
                    if (item.TotalBaseVirtualGlobalButtons != 0)
                    {
                        // The trace block is written for every record with buttons, including
                        // types the branches below do not encode.
                        Tracer.TraceWriteTag(tag, "---", false);
                        Tracer.TraceWriteTag(tag, $"ControllerIndex {item.ControllerIndex} / " +
                            $"Id {item.Id} / " +
                            $"Type {item.ControllerType.GetDescription()}", false);
                        Tracer.TraceWriteTag(tag, "ControllerIndexBitmask: [bits: " + Convert.ToString(item.ControllerIndexBitmask, 2) + "]", false);
                        Tracer.TraceWriteTag(tag, $"BaseVirtualGlobalButtons: {item.BaseVirtualGlobalButtons}", false);
                        Tracer.TraceWriteTag(tag, $"    Total Base VBG = {item.TotalBaseVirtualGlobalButtons}", false);
                        Tracer.TraceWriteTag(tag, $"    BaseVirtual = {baseVirtual}", false);
                        Tracer.TraceWriteTag(tag, $"        BaseVirtual Value = {item.BaseVirtualGlobalButtons}", false);
                        Tracer.TraceWriteTag(tag, $"    BaseMask = {baseMask_8}", false);

                        // Records whose type is neither gamepad, mouse nor a keyboard type still
                        // produce trace lines but add no bytes and take no slot.
                        if (item.ControllerType.IsGamepad() || item.ControllerType.IsMouse())
                        {
                            // Gamepads and mice carry one 64-bit mask; the type test picks
                            // GamepadBitmask or MouseBitmask.
                            ulong bitmask = item.ControllerType.IsGamepad() ? item.GamepadBitmask : item.MouseBitmask;
                            // Multi-byte values are written low byte first. A bitmask of 0x0102
                            // becomes 02 01 00 00 00 00 00 00, BaseVirtualGlobalButtons
                            // contributes its low four bytes, and ControllerIndexBitmask is split
                            // with % 256 and / 256, so 0x0104 gives 04 then 01.
                            result.Add(new byte[]
                            {
                                0xC5, // 197 // Copy*Mask bits to Mask*
                                baseMask_8, // the first, 0th index bit is from 0th to 3rd (0x0F), i.e. 4 bits, and it is this bitmask that must be generated from the remaining lines
                                
                                (byte)(bitmask & 0xFF),
                                (byte)((bitmask >> 8) & 0xFF),
                                (byte)((bitmask >> 16) & 0xFF),
                                (byte)((bitmask >> 24) & 0xFF),
                                (byte)((bitmask >> 32) & 0xFF),
                                (byte)((bitmask >> 40) & 0xFF),
                                (byte)((bitmask >> 48) & 0xFF),
                                (byte)((bitmask >> 56) & 0xFF),

                                0x97, // 151 End Set Group Mask
                                baseVirtual,
                                (byte)(item.BaseVirtualGlobalButtons & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 8) & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 16) & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 24) & 0xFF),
                                0xF1, // 241 // for each Controller
                                (byte)(item.ControllerIndexBitmask % 256),
                                (byte)(item.ControllerIndexBitmask / 256),

                                baseMask_8, // the first, 0th index bit is from 0th to 3rd (0x0F), i.e. 4 bits, and it is this bitmask that must be generated from the remaining lines
                                baseVirtual,
                            });
                            // The (long) cast lets Convert.ToString print the ulong mask in base
                            // 2, alongside its hex form.
                            Tracer.TraceWriteTag(tag, "        BaseMask Value = " + $"[{Convert.ToString((long)bitmask, 2)}] 0x{bitmask:X}", false);
                            baseMask_8++;
                            // A gamepad or mouse uses one mask slot, so both counters move by one.
                            baseVirtual++; // Virtual Global Button need increment here
                        }
                        else if (item.ControllerType.IsAnyKeyboardTypes())
                        {
                            // The keyboard chunk puts the 0x97 group first, then copies
                            // KeyboardBitmask elements 0 to 3 into four consecutive mask slots,
                            // and closes with 0xF2 instead of the 0xF1 used for gamepads and mice.
                            // KeyboardBitmask must hold at least four elements or the indexing
                            // throws.
                            result.Add(new byte[]
                            {
                                0x97, // 151 End Set Group Mask
                                baseVirtual,
                                (byte)(item.BaseVirtualGlobalButtons & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 8) & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 16) & 0xFF),
                                (byte)((item.BaseVirtualGlobalButtons >> 24) & 0xFF),

                                0xC5, // 197 // Copy*Mask bits to Mask*
                                baseMask_8, // the first, 0th index bit is from 0th to 3rd (0x0F), i.e. 4 bits, and it is this bitmask that must be generated from the remaining lines

                                (byte)(item.KeyboardBitmask[0] & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 8) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 16) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 24) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 32) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 40) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 48) & 0xFF),
                                (byte)((item.KeyboardBitmask[0] >> 56) & 0xFF),

                                0xC5, // 197 // Copy*Mask bits to Mask*
                                (byte)(baseMask_8 + 1),

                                (byte)(item.KeyboardBitmask[1] & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 8) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 16) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 24) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 32) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 40) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 48) & 0xFF),
                                (byte)((item.KeyboardBitmask[1] >> 56) & 0xFF),

                                0xC5, // 197 // Copy*Mask bits to Mask*
                                (byte)(baseMask_8 + 2),

                                (byte)(item.KeyboardBitmask[2] & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 8) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 16) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 24) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 32) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 40) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 48) & 0xFF),
                                (byte)((item.KeyboardBitmask[2] >> 56) & 0xFF),

                                0xC5, // 197 // Copy*Mask bits to Mask*
                                (byte)(baseMask_8 + 3),

                                (byte)(item.KeyboardBitmask[3] & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 8) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 16) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 24) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 32) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 40) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 48) & 0xFF),
                                (byte)((item.KeyboardBitmask[3] >> 56) & 0xFF),

                                0xF2, // 242 // for each Controller
                                (byte)(item.ControllerIndexBitmask % 256),
                                (byte)(item.ControllerIndexBitmask / 256),

                                baseMask_8, // the first, 0th index bit is from 0th to 3rd (0x0F), i.e. 4 bits, and it is this bitmask that must be generated from the remaining lines
                                baseVirtual,
                            });
                            // One trace line per keyboard mask slot, in the same order as the
                            // bytes.
                            Tracer.TraceWriteTag(tag, "        BaseMask Value [0] = " + $"[bits: {Convert.ToString((long)item.KeyboardBitmask[0], 2)}] 0x{item.KeyboardBitmask[0]:X}", false);
                            Tracer.TraceWriteTag(tag, "        BaseMask Value [1] = " + $"[bits: {Convert.ToString((long)item.KeyboardBitmask[1], 2)}] 0x{item.KeyboardBitmask[1]:X}", false);
                            Tracer.TraceWriteTag(tag, "        BaseMask Value [2] = " + $"[bits: {Convert.ToString((long)item.KeyboardBitmask[2], 2)}] 0x{item.KeyboardBitmask[2]:X}", false);
                            Tracer.TraceWriteTag(tag, "        BaseMask Value [3] = " + $"[bits: {Convert.ToString((long)item.KeyboardBitmask[3], 2)}] 0x{item.KeyboardBitmask[3]:X}", false);

                            baseMask_8 += 4; // the 1st index bit is from 4th to 7th (0xF0), i.e. 4 bits, and it is this bitmask that must be generated from the remaining lines
                            // One virtual slot per keyboard, while mask slots moved by four.
                            baseVirtual++; // Virtual Global Button need increment here
                        }
                    }
                }
                // Closing separator for the whole trace block.
                Tracer.TraceWriteTag(tag, "---", false);

                // dynamic commands fuilling
                byte[] xmacroExecuteElement = new byte[]
                {
                    20, //  0x14
                    2,
                    0, // mode
                };
                // This fixed three-byte element comes after every controller chunk, so it is
                // counted in the size computed next.
                result.Add(xmacroExecuteElement);

                // total buttons digits would always fill in two bytes...
                int totalLengthInBytes = XBUtils.GetListRangeElementsTotalSize(ref result, 0, result.Count);
                // The size is stored negated and counts the three bytes of the trailer built below
                // on top of everything already in result. Example: if result totals 40 bytes, the
                // value is -43, whose low 16 bits 0xFFD5 give bytes D5 then FF. Only the low 16
                // bits are kept.
                int macroKernelNewSettingsSize = 0 - (totalLengthInBytes + 3);
                byte byte0NewMacroKernelNewSettingsSize = (byte)(macroKernelNewSettingsSize & 0xFF);
                byte byte1NewMacroKernelNewSettingsSize = (byte)((macroKernelNewSettingsSize >> 8) & 0xFF);
                // The trailer is three bytes, which is the +3 already added into its own size.
                byte[] xmacroIncrementKernelSettingsElement = new byte[]
                {
                    6, //  0x06
                    byte0NewMacroKernelNewSettingsSize,
                    byte1NewMacroKernelNewSettingsSize
                };
                // Added after the size was taken, so it enters the total only through the fixed
                // +3.
                result.Add(xmacroIncrementKernelSettingsElement);

                // Joins all chunks in insertion order into a single array.
                return result.SelectMany((x) => { return x; }).ToArray();
            }

            /// <summary>
            /// Returns the record for this controllerIndex and controllerType, creating and
            /// registering it on the first request. Later calls with the same pair return the
            /// stored record and ignore id and the three sub-config indices.
            /// </summary>
            public ControllerInfo GetControllerInfo(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, ulong id, ControllerTypeEnum controllerType, byte gamepadIndex, byte keyboardIndex, byte mouseIndex)
            {
                ControllerInfo controllerInfo;
                if (!ControllerInfoList.Exists((x) => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType))
                {
                    // A new record starts with the bitmask its own constructor derives; the loop
                    // below may replace it.
                    controllerInfo = new ControllerInfo(_layerTotal, controllerIndex, id, controllerType, gamepadIndex, keyboardIndex, mouseIndex);
                    // Bitmask tuning runs only for newly created records, and only when some group
                    // holds a profile with this id.
                    if (controllerInfos.Any((x) => x.ControllerProfileInfos.Any((y) => y.Id == id)))
                    {
                        // tune bitmask
                        int baseControllerIndex = 0;
                        // baseControllerIndex counts plugged profiles in groups before the first
                        // group holding id. The bitmask collects one bit per plugged profile of
                        // the requested type in that group.
                        int previousControllerIndexBitmask = 0;
                        int count = 0;
                        foreach (ControllerProfileInfoCollection controllerInfoCollection in controllerInfos)
                        {
                            // get index for current controller
                            if (controllerInfoCollection.ControllerProfileInfos.All((x) => x.Id != id))
                            {
                                // Each plugged profile of an earlier group adds one, the same step
                                // keyboard and mouse groups use to advance the index in the
                                // constructor.
                                baseControllerIndex = (byte)(baseControllerIndex + controllerInfoCollection.ControllerProfileInfos.Count((x) => x.ControllerType != ControllerTypeEnum.Unplugged));
                            }
                            else // get controller profile
                            {
                                // Only keyboard and mouse groups are retuned. Built-in keypad and
                                // mouse records are registered under the gamepad's id, so the
                                // search stops at the first group holding that id, and if that is
                                // a gamepad group the record keeps its constructed bitmask.
                                if (controllerInfoCollection.ControllerFamily == ControllerFamily.Keyboard || controllerInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                                {
                                    // Position among the plugged profiles of this group only;
                                    // Unplugged ones don't advance it.
                                    var currentIndex = 0;
                                    foreach (ControllerProfileInfo controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
                                    {
                                        if (controllerProfileInfo.ControllerType != ControllerTypeEnum.Unplugged)
                                        {
                                            if (controllerProfileInfo.ControllerType == controllerType)
                                            {
                                                // Example: one earlier group with one plugged
                                                // profile gives base 1. A keyboard group of
                                                // [Keyboard, Unplugged, Keyboard] then sets bits 1
                                                // and 2, giving 0b110 with count 2.
                                                previousControllerIndexBitmask |= 1 << (byte)(baseControllerIndex + currentIndex);
                                                count++;
                                            }
                                            currentIndex++;
                                        }
                                    }
                                }
                                
                                // The computed mask replaces the constructed one only when it
                                // covers more than one profile and differs; a single match leaves
                                // it alone. The cast to ushort keeps bits 0 to 15.
                                if (previousControllerIndexBitmask != 0 && count > 1 && controllerInfo.ControllerIndexBitmask != (ushort)previousControllerIndexBitmask)
                                {
                                    Tracer.TraceWrite($"ConfigDataAnalyzer:GetControllerInfo: Warning! Change ControllerIndexBitmask for Id {id}: " +
                                        $"Old bitmask {Convert.ToString(controllerInfo.ControllerIndexBitmask, 2)} " + 
                                        $"New bitmask {Convert.ToString(previousControllerIndexBitmask, 2)} ", false);
                                    // The change is traced with old and new bitmasks in binary
                                    // before it is applied.
                                    controllerInfo.SetControllerIndexBitmask((ushort)previousControllerIndexBitmask);
                                }
                                // Stop at the first group holding id, whether or not it was
                                // retuned.
                                break;
                            }
                        }
                    }
                    // Registered even when no group holds id, in which case the constructed
                    // bitmask stays.
                    ControllerInfoList.Add(controllerInfo);
                }
                else
                {
                    // Same predicate as the Exists test, so the first matching record is returned.
                    controllerInfo = ControllerInfoList.FirstOrDefault((x) => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType);
                }

                // A null is traced and returned; the constructor's calls discard the result.
                if (controllerInfo == null)
                {
                    Tracer.TraceWrite($"ConfigDataAnalyzer:GetControllerInfo: Error! ControllerInfo is NULL", false);
                    return null;
                }

                return controllerInfo;
            }
            
            /// <summary>
            /// Looks up by index and type first, then falls back to the first record with the same
            /// id and type. The fallback finds built-in keypad and mouse records registered under
            /// the gamepad's id. Never creates a record.
            /// </summary>
            public ControllerInfo FindControllerInfo(byte controllerIndex, ulong id, ControllerTypeEnum controllerType)
            {
                if (ControllerInfoList.Exists((x) => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType))
                {
                    return ControllerInfoList.Find((x) => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType);
                }
                else if (ControllerInfoList.Exists((x) => x.Id == id && x.ControllerType == controllerType))
                {
                    return ControllerInfoList.Find((x) => x.Id == id && x.ControllerType == controllerType);
                }

                // Neither index nor id matched for this type.
                return null;
            }
        }
    }
}
