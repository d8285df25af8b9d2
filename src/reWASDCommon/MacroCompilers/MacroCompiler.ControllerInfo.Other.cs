/*
 * Builds one ControllerInfo per controller position and type from a config, then serializes their
 * digital-button bitmasks into a single byte sequence. The constructor sweeps the main layer and
 * four shift layers over the connected controllers. For each layer it analyzes complex masks
 * first, then each gamepad, keyboard and mouse against the sub-config picked by that family's
 * running index. GetControllerInfo creates an entry the first time a position and type is
 * requested and returns that same entry afterwards. GenerateControllersDigitalButtonBitmask hands
 * the shared counters to every entry in list order. ProcessControllersDigitalButtonBitmask emits
 * mask and virtual-button chunks closed by a backward loop marker. FindControllerInfo looks
 * entries up by position, then by id.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.MacroUtilModel;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {
            /// <summary>
            /// modeIndex 0 is the main layer. Shift analyses receive modeIndex - 1, so shift layers
            /// are numbered 0 to 3 there. With a null or empty controller array every layer is
            /// skipped and the list stays empty.
            /// </summary>
            public ConfigDataAnalyzer(ConfigData configData, LicenseData licenseData, ControllerProfileInfoCollection[] controllerInfos, bool virtualGamepadMapping, bool hideOriginalGamepad, List<REWASD_CONTROLLER_INFO> fullControllersList= null)
            {
                // check joycon pairs
                bool isJoyConPair = MacroCompiler.IsJoyconPair(ref controllerInfos);
                _controllerInfoList = new List<ControllerInfo>();

                // Each layer recounts positions from zero, so a given controller gets the same
                // controllerIndex on every layer and the per-layer passes meet the same
                // ControllerInfo entries.
                for (int modeIndex = 0; modeIndex <= 4; modeIndex++)
                {
                    // controllerIndex counts positions across all families, while the gamepad,
                    // keyboard and mouse indexes count only controllers of their own family that
                    // found a sub-config. Those family indexes pick which sub-config applies.
                    byte controllerIndex = 0;
                    byte gamepadIndex = 0;
                    byte keyboardIndex = 0;
                    byte mouseIndex = 0;

                    if ((controllerInfos == null) || (controllerInfos.Length <= 0))
                        continue;

                    // --- check complex masks ---
                    if (modeIndex == 0)
                    {
                        // Mask failures are only traced, and the per-controller analysis continues
                        // anyway.
                        if (!this.AnalyzeComplexMasks(ref controllerInfos, configData.MainMaskBindingCollection, modeIndex, fullControllersList))
                        {
                            Tracer.TraceWrite("ConfigDataAnalyzer: Error! CompileComplexMasks FALSE");
                        }
                    }
                    else
                    {
                        if (!this.AnalyzeComplexMasksShift(ref controllerInfos, configData, modeIndex, fullControllersList))
                        {
                            Tracer.TraceWrite("ConfigDataAnalyzer: Error! AnalyzeComplexMasksShift FALSE");
                        }
                    }
                    // --- check complex masks end ---

                    foreach (ControllerProfileInfoCollection controllerInfo in controllerInfos)
                    {
                        // Positions stop at 15, matching the 15 bits the mask analysis walks.
                        // Controllers beyond that are ignored for this layer.
                        if (controllerIndex >= 15)
                        {
                            break;
                        }

                        // A gamepad collection counts only if at least one profile has a known
                        // type. Otherwise it is passed over without taking a position.
                        if ((controllerInfo.ControllerFamily == reWASDCommon.Enums.ControllerFamily.Gamepad) &&
                            (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != reWASDCommon.Enums.ControllerTypeEnum.Unknown)))
                        {
                            // --- gamepad ---
                            ulong id = 0;
                            ControllerTypeEnum controllerType = ControllerTypeEnum.Unknown;
                            Guid containerId = Guid.Empty;
                            bool hasAnalogTriggers = true;
                            bool hasMotionSensor = true;
                            bool isSubConfigDefault = false;

                            MainXBBindingCollection mainXBBindingCollection = null;

                            // Only the first gamepad-typed profile supplies the id, type,
                            // container and capabilities. If none is found, the type stays Unknown
                            // and the analysis below is skipped.
                            foreach (var fromControllerInfo in controllerInfo.ControllerProfileInfos)
                            {
                                if (fromControllerInfo.ControllerType.IsGamepad())
                                {
                                    id = fromControllerInfo.Id;
                                    controllerType = fromControllerInfo.ControllerType;
                                    containerId = fromControllerInfo.ContainerId;
                                    hasAnalogTriggers = fromControllerInfo.AnalogTriggersPresent;
                                    // Either a gyroscope or an accelerometer counts as a motion
                                    // sensor.
                                    hasMotionSensor = fromControllerInfo.GyroscopePresent || fromControllerInfo.AccelerometerPresent;
                                    break;
                                }
                            }

                            // A controller without its own sub-config falls back to sub-config 0,
                            // and is marked isSubConfigDefault. The first gamepad (index 0) has no
                            // fallback.
                            if (configData.IsSubConfigGamepadExist(gamepadIndex))
                            {
                                mainXBBindingCollection = configData.FindSubConfigGamepad(gamepadIndex)?.MainXBBindingCollection;
                            }
                            else
                            {
                                if ((gamepadIndex > 0) && configData.IsSubConfigGamepadExist(0))
                                {
                                    isSubConfigDefault = true;
                                    mainXBBindingCollection = configData.FindSubConfigGamepad(0)?.MainXBBindingCollection;
                                }
                            }

                            // The gamepad index advances only when a binding collection was found.
                            // A gamepad with no sub-config still takes a position but does not
                            // shift later gamepads' sub-config choice.
                            if ((mainXBBindingCollection != null) && (controllerType.IsGamepad()))
                            {
                                if (modeIndex == 0)
                                {
                                    if (!
                                        this.AnalyzeGamepad(ref controllerInfos, controllerIndex, id, controllerType, mainXBBindingCollection,
                                        licenseData, hasAnalogTriggers, hasMotionSensor, isJoyConPair, gamepadIndex, virtualGamepadMapping, hideOriginalGamepad, isSubConfigDefault))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: Error! AnalyzeGamepad return FALSE");
                                    }
                                }
                                else
                                {
                                    if (!
                                        this.AnalyzeGamepadShift(ref controllerInfos, controllerIndex, id, controllerType, mainXBBindingCollection,
                                        licenseData, modeIndex - 1, hasAnalogTriggers, hasMotionSensor, isJoyConPair, gamepadIndex, virtualGamepadMapping, hideOriginalGamepad, isSubConfigDefault))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: Error! AnalyzeGamepadShift return FALSE");
                                    }
                                }
                                gamepadIndex++;

                                // A gamepad with a built-in keypad is paired with the Keypad in
                                // fullControllersList that shares its ContainerId. The keypad
                                // takes the next position as a Consumer-type keyboard.
                                if (controllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null &&
                                    fullControllersList.Exists(x => x.Type == (uint)ControllerTypeEnum.Keypad && x.ContainerId == containerId))
                                {
                                    controllerIndex++;

                                    var keyboardInfo = fullControllersList.Find(x => x.Type == (uint)ControllerTypeEnum.Keypad && x.ContainerId == containerId);
                                    // A one-profile keyboard collection is built just for the
                                    // keypad, so the peripheral analysis can treat it like a
                                    // separate keyboard. The gamepad's binding collection is
                                    // reused for it.
                                    var controllerProfileInfoCollection = new ControllerProfileInfoCollection()
                                    {
                                        ControllerFamily = ControllerFamily.Keyboard,
                                        ControllerProfileInfos = new ControllerProfileInfo[1]
                                    };
                                    controllerProfileInfoCollection.ControllerProfileInfos[0] = new ControllerProfileInfo()
                                    {
                                        Id = keyboardInfo.Id,
                                        ControllerType = ControllerTypeEnum.Consumer,
                                        VendorId = keyboardInfo.VendorId,
                                        ProductId = keyboardInfo.ProductId,
                                        ContainerId = keyboardInfo.ContainerId
                                    };

                                    // Creates or reuses the keypad's entry at its own position.
                                    // The gamepad's id and the current keyboardIndex are passed.
                                    GetControllerInfo(ref controllerInfos, controllerIndex, id, ControllerTypeEnum.Consumer, 0, keyboardIndex, 0);

                                    if (modeIndex == 0)
                                    {
                                        this.AnalyzePeripheral(ref controllerInfos, controllerIndex, controllerProfileInfoCollection,
                                        mainXBBindingCollection, licenseData, keyboardIndex, mouseIndex);
                                    }
                                    else
                                    {
                                        this.AnalyzePeripheralShift(ref controllerInfos, controllerIndex, controllerProfileInfoCollection,
                                        mainXBBindingCollection, licenseData, modeIndex - 1, keyboardIndex, mouseIndex, isSubConfigDefault);
                                    }
                                }
                            }

                            // The gamepad always takes one position here, even when no sub-config
                            // was found.
                            controllerIndex++;
                        }

                        // Keyboards and mice are analyzed against their own family's sub-config
                        // and index. The same fallback to sub-config 0 applies for every index
                        // above 0.
                        if ((controllerInfo.ControllerFamily == reWASDCommon.Enums.ControllerFamily.Keyboard ||
                            controllerInfo.ControllerFamily == reWASDCommon.Enums.ControllerFamily.Mouse) &&
                            (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != reWASDCommon.Enums.ControllerTypeEnum.Unknown)))
                        {
                            // --- keyboard OR mouse ---
                            MainXBBindingCollection mainXBBindingCollection = null;

                            bool isSubConfigDefault = false;

                            if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard)
                            {
                                if (configData.IsSubConfigKeyboardExist(keyboardIndex))
                                {
                                    mainXBBindingCollection = configData.FindSubConfigKeyboard(keyboardIndex)?.MainXBBindingCollection;
                                }
                                else
                                {
                                    if ((keyboardIndex > 0) && configData.IsSubConfigKeyboardExist(0))
                                    {
                                        isSubConfigDefault = true;
                                        mainXBBindingCollection = configData.FindSubConfigKeyboard(0)?.MainXBBindingCollection;
                                    }
                                }
                            }
                            if (controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                            {
                                if (configData.IsSubConfigMouseExist(mouseIndex))
                                {
                                    mainXBBindingCollection = configData.FindSubConfigMouse(mouseIndex)?.MainXBBindingCollection;
                                }
                                else
                                {
                                    if ((mouseIndex > 0) && configData.IsSubConfigMouseExist(0))
                                    {
                                        isSubConfigDefault = true;
                                        mainXBBindingCollection = configData.FindSubConfigMouse(0)?.MainXBBindingCollection;
                                    }
                                }
                            }

                            // Without a binding collection nothing is analyzed and the family
                            // index stays put, but the positions below are still consumed.
                            if (mainXBBindingCollection != null)
                            {
                                if (modeIndex == 0)
                                {
                                    if (!
                                        this.AnalyzePeripheral(ref controllerInfos, controllerIndex, controllerInfo,
                                        mainXBBindingCollection, licenseData, keyboardIndex, mouseIndex))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: Error! AnalyzePeripheral return FALSE");
                                    }
                                }
                                else
                                {
                                    if (!
                                        this.AnalyzePeripheralShift(ref controllerInfos, controllerIndex, controllerInfo,
                                        mainXBBindingCollection, licenseData, modeIndex - 1, keyboardIndex, mouseIndex, isSubConfigDefault))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: Error! AnalyzePeripheralShift return FALSE");
                                    }
                                }

                                // Only the matching family counter advances, so the third mouse
                                // uses mouse sub-config 2 whatever keyboards sit between.
                                switch (controllerInfo.ControllerFamily)
                                {
                                    case ControllerFamily.Keyboard:
                                        keyboardIndex++;
                                        break;
                                    case ControllerFamily.Mouse:
                                        mouseIndex++;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // A keyboard or mouse collection takes one position per known-type
                            // profile. For example, a collection with Keyboard, Mouse and Unknown
                            // profiles advances controllerIndex by 2. GetControllerInfo counts
                            // positions the same way.
                            controllerIndex += (byte)controllerInfo.ControllerProfileInfos.Count(x => x.ControllerType != reWASDCommon.Enums.ControllerTypeEnum.Unknown);
                        }
                    }
                }
            }

            /// <summary>
            /// Every entry receives the same counter and buffer by ref, in list order, so whatever
            /// one call advances is what the next call starts from.
            /// </summary>
            public void GenerateControllersDigitalButtonBitmask(ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, bool virtualGamepadMapping, bool hideOriginalGamepad, string traceWriteTag)
            {
                foreach (var controllerInfo in _controllerInfoList)
                {
                    controllerInfo.GenerateControllerDigitalButtonBitmask(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 
                        virtualGamepadMapping, hideOriginalGamepad, traceWriteTag);
                }
            }

            /// <summary>
            /// Returns null when no entry has base virtual global buttons. Otherwise it returns the
            /// concatenated chunks, and entries with zero base buttons add nothing.
            /// </summary>
            public byte[] ProcessControllersDigitalButtonBitmask(string traceWriteTag)
            {
                if (_controllerInfoList.All(x => x.TotalBaseVirtualGlobalButtons == 0))
                {
                    return null;
                }

                List<byte[]> mask2BytesList = new List<byte[]>();

                // vgbBase and vgbMaskBase are running slot numbers. Each emitted controller takes
                // one virtual-button slot. A gamepad or mouse takes one mask slot and a keyboard
                // takes four.
                byte vgbBase = 75;

                byte vgbMaskBase = 5;

                string vgbTraceFlag = traceWriteTag + " VGB";

                foreach (var controllerInfo in _controllerInfoList)
                {
                    if (controllerInfo.TotalBaseVirtualGlobalButtons == 0)
                    {
                        continue;
                    }

                    Tracer.TraceWriteTag(vgbTraceFlag, "---");

                    Tracer.TraceWriteTag(vgbTraceFlag, string.Format("ControllerIndex {0} / ", controllerInfo.ControllerIndex) +
                                                       string.Format("Id {0} / ", controllerInfo.Id) +
                                                       "Type " + controllerInfo.ControllerType.GetDescription());

                    Tracer.TraceWriteTag(vgbTraceFlag, "ControllerIndexBitmask: [bits: " + Convert.ToString(controllerInfo.ControllerIndexBitmask, 2) + "]");

                    Tracer.TraceWriteTag( vgbTraceFlag, "BaseVirtualGlobalButtons: " + string.Format("{0}", controllerInfo.BaseVirtualGlobalButtons));

                    Tracer.TraceWriteTag(vgbTraceFlag, string.Format("    Total Base VBG = {0}", controllerInfo.TotalBaseVirtualGlobalButtons));
                    Tracer.TraceWriteTag(vgbTraceFlag, string.Format("    BaseVirtual = {0}", vgbBase));
                    Tracer.TraceWriteTag(vgbTraceFlag, string.Format("        BaseVirtual Value = {0}", controllerInfo.BaseVirtualGlobalButtons));
                    Tracer.TraceWriteTag(vgbTraceFlag, string.Format("    BaseMask = {0}", vgbMaskBase));

                    // Gamepads and mice share one chunk shape that differs only in which 64-bit
                    // bitmask is written. Types that are neither these nor a keyboard emit
                    // nothing.
                    if (controllerInfo.ControllerType.IsGamepad() || controllerInfo.ControllerType.IsMouse())
                    {
                        UInt64 bitmaskValue = controllerInfo.ControllerType.IsGamepad() ? controllerInfo.GamepadBitmask : controllerInfo.MouseBitmask;
                        // The chunk is 21 bytes. Every multi-byte value, including the 16-bit
                        // position bitmask, is written low byte first.
                        mask2BytesList.Add(new byte[] {
                            0xC5,   // 197  MSb: Mask bit Set for Extended UInt64 value 
                            vgbMaskBase,
                            (byte)(bitmaskValue & 0xff),
                            (byte)((bitmaskValue >> 8) & 0xff),
                            (byte)((bitmaskValue >> 16) & 0xff),
                            (byte)((bitmaskValue >> 24) & 0xff),
                            (byte)((bitmaskValue >> 32) & 0xff),
                            (byte)((bitmaskValue >> 40) & 0xff),
                            (byte)((bitmaskValue >> 48) & 0xff),
                            (byte)((bitmaskValue >> 56) & 0xff),
                            0x97,   // 151  VBb: Virtual Button for Extended UInt32 value
                            vgbBase,
                            (byte)(controllerInfo.BaseVirtualGlobalButtons & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 8) & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 16) & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 24) & 0xff),
                            0xF1,   // 241  MDR: set mode and Reset Mask word
                            (byte)(controllerInfo.ControllerIndexBitmask % 256),
                            (byte)(controllerInfo.ControllerIndexBitmask / 256),
                            vgbMaskBase,
                            vgbBase
                        });

                        {
                            string tag = string.Format("        BaseMask Value = " + "[{0}] 0x{1:X}", Convert.ToString((Int64)bitmaskValue, 2), bitmaskValue);
                            Tracer.TraceWriteTag(vgbTraceFlag, tag);
                        }
                        // The next controller's chunk uses fresh slots, so two controllers never
                        // share a mask or a virtual button.
                        vgbMaskBase++;
                        vgbBase++;
                    }
                    else if (controllerInfo.ControllerType.IsAnyKeyboardTypes())
                    {
                        // The keyboard chunk is 51 bytes. It holds the base buttons followed by
                        // four 64-bit masks in consecutive mask slots starting at vgbMaskBase. Its
                        // closing opcode names the first slot, and all four are covered.
                        mask2BytesList.Add(new byte[] {
                            0x97,   // 151  VBb: Virtual Button for Extended UInt32 value
                            vgbBase,
                            (byte)(controllerInfo.BaseVirtualGlobalButtons & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 8) & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 16) & 0xff),
                            (byte)((controllerInfo.BaseVirtualGlobalButtons >> 24) & 0xff),
                            0xC5,   // 197  MSb: Mask bit Set for Extended UInt64 value 
                            //Mask 1 - Inner
                            vgbMaskBase,
                            (byte)(controllerInfo.KeyboardBitmask[0] & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 8) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 16) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 24) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 32) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 40) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 48) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[0] >> 56) & 0xff),
                            0xC5,   // 197  MSb: Mask bit Set for Extended UInt64 value 
                            //Mask 2 - Inner
                            (byte)(vgbMaskBase + 1),
                            (byte)(controllerInfo.KeyboardBitmask[1] & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 8) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 16) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 24) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 32) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 40) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 48) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[1] >> 56) & 0xff),
                            0xC5,   // 197  MSb: Mask bit Set for Extended UInt64 value 
                            //Mask 3 - Inner
                            (byte)(vgbMaskBase + 2),
                            (byte)(controllerInfo.KeyboardBitmask[2] & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 8) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 16) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 24) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 32) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 40) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 48) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[2] >> 56) & 0xff),
                            0xC5,   // 197  MSb: Mask bit Set for Extended UInt64 value 
                            //Mask 4 - Inner
                            (byte)(vgbMaskBase + 3),
                            (byte)(controllerInfo.KeyboardBitmask[3] & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 8) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 16) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 24) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 32) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 40) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 48) & 0xff),
                            (byte)((controllerInfo.KeyboardBitmask[3] >> 56) & 0xff),
                            0xF2,   // 242  MDR4: set mode and Reset Mask word (for 4 UInt64 value)
                            (byte)(controllerInfo.ControllerIndexBitmask % 256),
                            (byte)(controllerInfo.ControllerIndexBitmask / 256),
                            vgbMaskBase,
                            vgbBase
                        });

                        {
                            string tag = string.Format("        BaseMask Value [0] = " + "[bits: {0}] 0x{1:X}", Convert.ToString((Int64)controllerInfo.KeyboardBitmask[0], 2), controllerInfo.KeyboardBitmask[0]);
                            Tracer.TraceWriteTag(vgbTraceFlag, tag);
                        }
                        {
                            string tag = string.Format("        BaseMask Value [1] = " + "[bits: {0}] 0x{1:X}", Convert.ToString((Int64)controllerInfo.KeyboardBitmask[1], 2), controllerInfo.KeyboardBitmask[1]);
                            Tracer.TraceWriteTag(vgbTraceFlag, tag);
                        }
                        {
                            string tag = string.Format("        BaseMask Value [2] = " + "[bits: {0}] 0x{1:X}", Convert.ToString((Int64)controllerInfo.KeyboardBitmask[2], 2), controllerInfo.KeyboardBitmask[2]);
                            Tracer.TraceWriteTag( vgbTraceFlag, tag);
                        }
                        {
                            string tag = string.Format("        BaseMask Value [3] = " + "[bits: {0}] 0x{1:X}", Convert.ToString((Int64)controllerInfo.KeyboardBitmask[3], 2), controllerInfo.KeyboardBitmask[3]);
                            Tracer.TraceWriteTag( vgbTraceFlag, tag);
                        }

                        // Four mask slots are consumed to match the four masks written above.
                        vgbMaskBase += 4;
                        vgbBase++;
                    }
                }

                Tracer.TraceWriteTag(vgbTraceFlag, "---");

                // --- check last VB: 0 = all modes are to apply mask ("for"-cycle) ---

                mask2BytesList.Add(new byte[] { 0x14, 2, 0 });

                // The size covers every chunk so far, including the 3-byte closing chunk added
                // just before.
                int mask2BytesListSize = XBUtils.GetListRangeElementsTotalSize(ref mask2BytesList, 0, mask2BytesList.Count);

                // The marker jumps back over all earlier bytes plus its own 3, landing at the
                // start of the output. For example, one gamepad chunk (21) plus the closing chunk
                // (3) gives 24, so the offset is -27.
                int forMarkerOffset = 0 - (mask2BytesListSize + 3); 

                // The offset is stored as a little-endian 16-bit two's-complement value, so -27
                // becomes the bytes 0xE5 and 0xFF.
                byte forMarkerOffset_Lsb = (byte)(forMarkerOffset & 0xff);
                byte forMarkerOffset_Msb = (byte)((forMarkerOffset >> 8) & 0xff);

                byte[] forMarkerArray = new byte[3] { 0x06, forMarkerOffset_Lsb, forMarkerOffset_Msb };

                mask2BytesList.Add(forMarkerArray);

                // The chunks are flattened in insertion order, so the marker is always the final 3
                // bytes.
                return mask2BytesList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Entries are keyed by position and type together, so a gamepad and its keypad at
            /// different positions, or two types at one position, get separate entries. The id and
            /// family indexes only matter when the entry is created.
            /// </summary>
            public ControllerInfo GetControllerInfo(
                ref ControllerProfileInfoCollection[] controllerInfos,
                byte controllerIndex, ulong id, ControllerTypeEnum controllerType,
                byte gamepadIndex, byte keyboardIndex, byte mouseIndex)
            {
                ControllerInfo controllerInfo;

                if (!this.ControllerInfoList.Exists(x => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType))
                {
                    controllerInfo = new ControllerInfo(controllerIndex, id, controllerType, gamepadIndex, keyboardIndex, mouseIndex);
                    // The bitmask is recomputed only when the id belongs to a known profile.
                    // Otherwise the entry keeps the bitmask its constructor gives it.
                    if (controllerInfos.Any(x => x.ControllerProfileInfos.Any(y => y.Id == id)))
                    {
                        int index = 0;
                        int bitmask = 0;
                        int numOfSimilarProfiles = 0;
                        // index accumulates the position of the first profile in each collection
                        // by counting known-type profiles, the same rule the constructor uses to
                        // advance controllerIndex.
                        foreach (var fromControllerInfo in controllerInfos)
                        {
                            if (fromControllerInfo.ControllerProfileInfos.All(x => x.Id != id))
                            {
                                index += (byte)fromControllerInfo.ControllerProfileInfos.Count(x => x.ControllerType != reWASDCommon.Enums.ControllerTypeEnum.Unknown);
                                continue;
                            }
                            else
                            {
                                // Only keyboard and mouse collections are scanned. A gamepad
                                // collection that holds the id leaves bitmask at 0, so nothing is
                                // replaced.
                                if (fromControllerInfo.ControllerFamily == reWASDCommon.Enums.ControllerFamily.Keyboard ||
                                    fromControllerInfo.ControllerFamily == reWASDCommon.Enums.ControllerFamily.Mouse)
                                {
                                    int profileIndex = 0;
                                    foreach (var controllerProfileInfo in fromControllerInfo.ControllerProfileInfos)
                                    {
                                        if (controllerProfileInfo.ControllerType != reWASDCommon.Enums.ControllerTypeEnum.Unknown)
                                        {
                                            if (controllerProfileInfo.ControllerType == controllerType)
                                            {
                                                // Every known-type profile of the requested type in
                                                // that collection gets its bit. For example, with
                                                // one gamepad first and then Keyboard, Mouse,
                                                // Keyboard, a Keyboard request sets bits 1 and 3,
                                                // giving 1010.
                                                bitmask |= 1 << (byte)(index + profileIndex);
                                                numOfSimilarProfiles++;
                                            }

                                            profileIndex++;
                                        }
                                    }
                                }

                                // The bitmask is replaced only when two or more profiles of the
                                // type share the collection and the result differs. A single
                                // matching profile keeps the constructor's bitmask.
                                if (bitmask != 0 && numOfSimilarProfiles > 1 && controllerInfo.ControllerIndexBitmask != bitmask)
                                {
                                    Tracer.TraceWrite(string.Format("ConfigDataAnalyzer:GetControllerInfo: Warning! Change ControllerIndexBitmask for Id {0}: ", id) +
                                        "Old bitmask " + Convert.ToString(controllerInfo.ControllerIndexBitmask, 2) +
                                        " New bitmask " + Convert.ToString(bitmask, 2) + " ");

                                    controllerInfo.SetControllerIndexBitmask((ushort)bitmask);
                                }

                                // The scan stops at the first collection holding the id.
                                break;
                            }
                        }
                    }
                    // New entries are appended, so list order follows first request, and that
                    // order is the order the bitmask steps emit in.
                    this.ControllerInfoList.Add(controllerInfo);
                }
                else
                {
                    controllerInfo = this.ControllerInfoList.FirstOrDefault(x => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType);
                }

                if (controllerInfo == null)
                {
                    Tracer.TraceWrite("ConfigDataAnalyzer:GetControllerInfo: Error! ControllerInfo is NULL");
                    return null;
                }
                else
                {
                    return controllerInfo;
                }
            }

            /// <summary>
            /// Position and type win first. The id is a fallback for callers whose position does
            /// not match any entry. Returns null when neither lookup matches.
            /// </summary>
            public ControllerInfo FindControllerInfo(byte controllerIndex, ulong id, ControllerTypeEnum controllerType)
            {
                if (this.ControllerInfoList.Exists(x => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType))
                {
                    return this.ControllerInfoList.Find(x => x.ControllerIndex == controllerIndex && x.ControllerType == controllerType);
                }
                else if (this.ControllerInfoList.Exists(x => x.Id == id && x.ControllerType == controllerType))
                {
                    return this.ControllerInfoList.Find(x => x.Id == id && x.ControllerType == controllerType);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
