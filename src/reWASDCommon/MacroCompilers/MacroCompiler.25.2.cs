/*
 * Compiles per-button, per-layer mapping state into the tables and bitmasks that a controller's
 * remap configuration needs. ConfigDataDigitalButtonInfo.ProcessBinding is called once per layer,
 * where 0 is the base layer and 1–4 are shift layers. It fills per-layer flag arrays and group
 * ids; the layer 0 call seeds every shift layer and later shift calls override that, so layer 0
 * has to be processed first. ControllerInfo owns one device's button infos, one remap record per
 * layer with its cached bytes, and the bitmasks of buttons that need interception.
 * GenerateControllerDigitalButtonBitmask then walks those buttons in service-index order, sets
 * their bits and hands out virtual global button numbers from a counter the caller passes by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Constants.Mapping;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.Models.OrthosExtension;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Models.OrthosExtension.DirectProcessCommands;
using XBEliteWPF.Services;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataDigitalButtonInfo
        {
            /// <summary>
            /// Records one layer's binding for this button into the per-layer arrays, and returns
            /// false only for a null binding or a layer index outside 0–4. Layers whose mapping
            /// matches an earlier layer's mapping share its group id in VirtualMappingsMap or
            /// HwRemapsMap, so identical mappings on different layers end up with the same number.
            /// </summary>
            public bool ProcessBinding(ControllerTypeEnum controllerType,
                                       MainXBBindingCollection bindingCollection,
                                       LicenseData licenseData,
                                       byte modeIndex,
                                       XBBinding binding,
                                       bool compileGamepadHardwareToVirtualGamepad)
            {
                if (binding == null)
                {
                    Tracer.TraceWrite("ConfigDataDigitalButtonInfo:ProcessBinding: Error! Binding is NULL", false);
                    return false;
                }

                // Five layers are kept: index 0 is the base layer and 1–4 are the shift layers,
                // matching the loops below.
                if (modeIndex >= 5)
                {
                    Tracer.TraceWrite($"ConfigDataDigitalButtonInfo:ProcessBinding: Error! Invalid ModeIndex: {modeIndex}", false);
                    return false;
                }

                bool remapped = false;

                bool isGamepadSourceButton = binding.ControllerButton.IsGamepad;
                // Gamepad-to-gamepad hardware remapping applies only when this controller is a
                // gamepad for which IsSteam and IsFlydigi are false, and the bound source button
                // is itself a gamepad button.
                bool compileGamepadToGamepad = Controller.ControllerType.IsGamepad() && !Controller.ControllerType.IsSteam() && !Controller.ControllerType.IsFlydigi() && isGamepadSourceButton;

                // Any controller for which IsAnyAzeron is true skips all hardware remap/unmap
                // bookkeeping; only the virtual-mapping and jump-to-layer state is updated then.
                bool allowHardwareMapping = !Controller.ControllerType.IsAnyAzeron();

                if (allowHardwareMapping)
                {
                    if (compileGamepadToGamepad)
                    {
                        // Without the controller-type exemption or the advanced-mapping license,
                        // the stored flag is not refreshed from the binding. Whatever the array
                        // already holds for this layer, such as a value copied from layer 0, still
                        // decides remapped below.
                        if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                        {
                            HwRemapped[modeIndex] = binding.IsRemaped;
                        }

                        if (HwRemapped[modeIndex])
                        {
                           remapped = true;
                        }
                    }

                    // This is the same license gate as above, applied to the unmap flag; the check
                    // that follows reads the stored value either way.
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                    {
                        HwUnmapped[modeIndex] = binding.IsUnmapped;
                    }

                    if (HwUnmapped[modeIndex])
                    {
                        remapped = true;
                    }

                    // remapped is true when this layer is hardware remapped (gamepad-to-gamepad
                    // only) or hardware unmapped. It is reused further down to decide whether
                    // virtual or hardware state wins on a shift layer.
                    HwRemappedOrUnmapped[modeIndex] = remapped;                   
                }

                // Jump-to-layer activators are excluded here and tracked separately in
                // JumpToLayerPresent.
                VirtualMappingPresent[modeIndex] = binding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;

                // For physical trackpad directions on a controller where IsSteam is true, the
                // jump-to-layer flag is left untouched, so it keeps its earlier value.
                if (!(binding.GamepadButton.IsAnyPhysicalTrackPadDirection() && Controller.ControllerType.IsSteam()))
                {
                    JumpToLayerPresent[modeIndex] = binding.IsAnyActivatorJumpToLayerPresent;
                }

                // The base layer gives group id 1 to its virtual mapping and to its hardware
                // remap, then copies its state into all four shift layers. A later call for a
                // shift layer replaces that copy, which is why layer 0 must be processed before
                // the shifts.
                if (modeIndex == 0)
                {
                    if (VirtualMappingPresent[0])
                    {
                        VirtualMappingsMap[0] = 1;
                    }

                    if (allowHardwareMapping)
                    {
                        if (HwRemapped[0] && compileGamepadToGamepad)
                        {
                            HwRemapsMap[0] = 1;
                        }
                    }

                    // For all shifts to set inherit VGB, hw unmaked, remapped
                    for (int shift = 1; shift < 5; shift++)
                    {
                        VirtualMappingPresent[shift] = VirtualMappingPresent[0];
                        VirtualMappingsMap[shift] = VirtualMappingsMap[0];

                        if (allowHardwareMapping)
                        {
                            HwUnmapped[shift] = HwUnmapped[0];

                            if (compileGamepadToGamepad)
                            {
                                HwRemapped[shift] = HwRemapped[0];
                                HwRemapsMap[shift] = HwRemapsMap[0];
                            }

                            HwRemappedOrUnmapped[shift] = HwRemappedOrUnmapped[0];
                        }
                    }
                }
                else
                {
                    // Shift layers record whether the binding carries a do-not-inherit setting;
                    // inheritance below is decided from the mapping flags alone.
                    DoNotInherit[modeIndex] = binding.IsDoNotInheritPresent;

                    // A shift layer with no mapping of its own inherits the base layer's virtual
                    // mapping, its group id and its hardware flags, so it behaves like layer 0.
                    if (!VirtualMappingPresent[modeIndex] && !HwRemapped[modeIndex] && !HwUnmapped[modeIndex])
                    {
                        VirtualMappingPresent[modeIndex] = VirtualMappingPresent[0];
                        VirtualMappingsMap[modeIndex] = VirtualMappingsMap[0];

                        if (allowHardwareMapping)
                        {
                            HwUnmapped[modeIndex] = HwUnmapped[0];

                            if (compileGamepadToGamepad)
                            {
                                HwRemapped[modeIndex] = HwRemapped[0];
                            }
                        }
                    }
                    else
                    {
                        // The shift has its own virtual mapping. The loop looks for an earlier
                        // layer with a nonzero id whose binding for the same gamepad button or key
                        // scan code has equal virtual mappings, and reuses that id; otherwise the
                        // layer takes one more than the largest id seen. Example: with id 1 on
                        // layer 0 and id 2 on layer 1, a layer 2 equal to layer 0 gets 1, and a
                        // layer 3 matching none of them gets 3.
                        if (VirtualMappingPresent[modeIndex])
                        {
                            bool remapFound = false;
                            byte maxMapIndex = VirtualMappingsMap[0];

                            for (int j = 0; j < modeIndex; j++)
                            {
                                if (VirtualMappingsMap[j] != 0)
                                {
                                    if (VirtualMappingsMap[j] > maxMapIndex)
                                    {
                                        maxMapIndex = VirtualMappingsMap[j];
                                    }

                                    XBBinding searchBinding;

                                    // Layer 0 bindings live in the main collection, and shift
                                    // layer j lives at ShiftXBBindingCollections[j - 1]. A button
                                    // that is absent from that layer's collection is passed over
                                    // without a match.
                                    if (j == 0)
                                    {
                                        searchBinding = binding.ControllerButton.IsGamepad ? bindingCollection.TryGetValue(binding.GamepadButton) : bindingCollection.GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                        if (searchBinding != null)
                                        {
                                            if (searchBinding.EqualsByVirtualMappings(binding))
                                            {
                                                VirtualMappingsMap[modeIndex] = VirtualMappingsMap[0];
                                                remapFound = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        searchBinding = binding.ControllerButton.IsGamepad ? bindingCollection.ShiftXBBindingCollections[j - 1].TryGetValue(binding.GamepadButton) :
                                            bindingCollection.ShiftXBBindingCollections[j - 1].GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                        if (searchBinding != null)
                                        {
                                            if (searchBinding.EqualsByVirtualMappings(binding))
                                            {
                                                VirtualMappingsMap[modeIndex] = VirtualMappingsMap[j];
                                                remapFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (!remapFound)
                            {
                                // When no earlier layer has an id (VirtualMappingsMap[0] is 0 and
                                // no shift has one), this gives 1.
                                VirtualMappingsMap[modeIndex] = (byte)(maxMapIndex + 1);
                            }

                            if (allowHardwareMapping)
                            {
                                // When this layer has neither hardware remap nor unmap, its
                                // hardware entries are cleared, since they may hold values copied
                                // from layer 0. The shift's virtual mapping is then used on its
                                // own.
                                if (!remapped)
                                {
                                    HwUnmapped[modeIndex] = false;
                                    HwRemapped[modeIndex] = false;
                                    HwRemappedOrUnmapped[modeIndex] = false;
                                    HwRemapsMap[modeIndex] = 0;
                                }
                            }
                        }
                        else
                        {
                            if (allowHardwareMapping)
                            {
                                // In the opposite case, a hardware remap or unmap on this layer
                                // drops the virtual-mapping group id, clearing an id that may have
                                // been copied from layer 0.
                                if (remapped)
                                {
                                    VirtualMappingPresent[modeIndex] = false;
                                    VirtualMappingsMap[modeIndex] = 0;
                                }                                
                            }
                        }

                        if (allowHardwareMapping)
                        {
                            // Hardware remap group ids follow the same search as the virtual ids
                            // above, but compare with EqualsByHardwareMappings and read
                            // HwRemapsMap. Layers with identical hardware remaps therefore share
                            // one id.
                            if (HwRemapped[modeIndex] && compileGamepadToGamepad)
                            {
                                bool remapFound = false;
                                byte maxMapIndex = HwRemapsMap[0];

                                for (int j = 0; j < modeIndex; j++)
                                {
                                    if (HwRemapsMap[j] != 0)
                                    {
                                        if (HwRemapsMap[j] > maxMapIndex)
                                        {
                                            maxMapIndex = HwRemapsMap[j];
                                        }

                                        XBBinding searchBinding;

                                        if (j == 0)
                                        {
                                            searchBinding = binding.ControllerButton.IsGamepad ? bindingCollection.TryGetValue(binding.GamepadButton) : bindingCollection.GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                            if (searchBinding != null)
                                            {
                                                if (searchBinding.EqualsByHardwareMappings(binding))
                                                {
                                                    HwRemapsMap[modeIndex] = HwRemapsMap[0];
                                                    remapFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            searchBinding = binding.ControllerButton.IsGamepad ? bindingCollection.ShiftXBBindingCollections[j - 1].TryGetValue(binding.GamepadButton) :
                                                bindingCollection.ShiftXBBindingCollections[j - 1].GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                            if (searchBinding != null)
                                            {
                                                if (searchBinding.EqualsByHardwareMappings(binding))
                                                {
                                                    HwRemapsMap[modeIndex] = HwRemapsMap[j];
                                                    remapFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!remapFound)
                                {
                                    // Example: if only layer 0 holds hardware id 1 and its remap
                                    // differs from this one, this layer gets 2.
                                    HwRemapsMap[modeIndex] = (byte)(maxMapIndex + 1);
                                }
                            }
                        }
                    }
                }

                // Reaching this point means the binding was accepted, whichever branch ran.
                return true;
            }

            // Get layers are necessary to repress for shift to active without pressing button and reset to off
            public List<byte> GetMappingUnLockLayers(byte currentLayer, bool repressButtonForShift)
            {
                // Returns an empty list when the layer index is above 4, when the current layer
                // has no virtual-mapping group id, or when the caller does not ask for a repress.
                var needUnLockLayers = new List<byte>();

                if (currentLayer >= 5)
                {
                    return needUnLockLayers;
                }

                if (VirtualMappingsMap[currentLayer] == 0)
                {
                    return needUnLockLayers;
                }

                if (!repressButtonForShift)
                {
                    return needUnLockLayers;
                }

                // Every other layer is listed if its virtual group id differs from the current
                // layer's id, or if its MaskVirtualMappingPresent or MaskJumpToLayerPresent flag
                // is set. Example: ids [1, 1, 2, 1, 1] with all masks false give [2] for
                // currentLayer 0, and [0, 1, 3, 4] for currentLayer 2.
                for (byte i = 0; i <= 4; i++)
                {
                    if (i == currentLayer)
                    {
                        continue;
                    }

                    if (VirtualMappingsMap[i] != VirtualMappingsMap[currentLayer] || MaskVirtualMappingPresent[i] || MaskJumpToLayerPresent[i])
                    {
                        if (needUnLockLayers.All(x => x != i))
                        {
                            needUnLockLayers.Add(i);
                        }
                    }
                }

                return needUnLockLayers;
            }
        }

        /// <summary>
        /// Holds one device's compile state: its identity and type, its digital buttons, and one
        /// kernel remap record per layer with the serialized bytes of each. It also keeps the
        /// bitmasks of buttons that need a base virtual global button.
        /// </summary>
        public class ControllerInfo
        {
            private readonly byte _controllerIndex;
            /// <summary>
            /// This field is not readonly: it starts as the single bit for _controllerIndex and can
            /// be replaced through SetControllerIndexBitmask.
            /// </summary>
            private ushort _controllerIndexBitmask;       
            private readonly ulong _id;
            private readonly ControllerTypeEnum _controllerType;
            private readonly byte _gamepadIndex;
            private readonly byte _keyboardIndex;
            private readonly byte _mouseIndex;

            private readonly List<ConfigDataDigitalButtonInfo> _digitalButtonInfoList;
            /// <summary>
            /// There are five remap records, one per layer index 0–4, and the marshal attribute
            /// fixes the array at that length when the type is marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public JALRALIA_KERNEL_REMAP[] Remap;
            /// <summary>
            /// Holds the serialized bytes of Remap, keyed by layer index 0–4. The constructor and
            /// SetRemap rebuild an entry whenever they set Remap, so the two stay in step.
            /// </summary>
            public Dictionary<int, byte[]> RemapBytesList;

            private ulong _gamepadBitmask;
            private ulong _mouseBitmask;
            /// <summary>
            /// Four 64-bit words give 256 bits, one for each keyboard index 0–255 that
            /// GenerateKeyboardExtendedBitmask produces.
            /// </summary>
            private ulong[] _keyboardBitmask;
            /// <summary>
            /// Holds the counter value at the start of the latest
            /// GenerateControllerDigitalButtonBitmask call, which is the first number this
            /// controller's buttons could receive.
            /// </summary>
            private uint _baseVirtualGlobalButtons;
            /// <summary>
            /// Counts the buttons that received a base virtual global button; it is only updated
            /// when that count is nonzero.
            /// </summary>
            private uint _totalBaseVirtualGlobalButtons;

            public byte ControllerIndex => _controllerIndex;
            public ushort ControllerIndexBitmask => _controllerIndexBitmask;
            public ulong Id => _id;
            public ControllerTypeEnum ControllerType => _controllerType;
            public byte GamepadIndex => _gamepadIndex;
            public byte KeyboardIndex => _keyboardIndex;
            public byte MouseIndex => _mouseIndex;

            public List<ConfigDataDigitalButtonInfo> DigitalButtonInfoList => _digitalButtonInfoList;

            public ulong GamepadBitmask => _gamepadBitmask;
            public ulong MouseBitmask => _mouseBitmask;
            public ulong[] KeyboardBitmask => _keyboardBitmask;

            public uint BaseVirtualGlobalButtons => _baseVirtualGlobalButtons;
            public uint TotalBaseVirtualGlobalButtons => _totalBaseVirtualGlobalButtons;

            public ControllerInfo(byte controllerIndex, ulong id, ControllerTypeEnum controllerType, byte gamepadIndex = 0, byte keyboardIndex = 0,
                byte mouseIndex = 0)
            {
                _controllerIndex = controllerIndex;
                // Each controller index gets its own bit: index 3 gives 0x0008. The ushort holds
                // indices 0–15.
                _controllerIndexBitmask = (ushort)(1 << _controllerIndex);
                _id = id;
                _controllerType = controllerType;
                _gamepadIndex = gamepadIndex;
                _keyboardIndex = keyboardIndex;
                _mouseIndex = mouseIndex;

                _gamepadBitmask = 0;
                _mouseBitmask = 0;
                _keyboardBitmask = new ulong[4];

                _digitalButtonInfoList = new List<ConfigDataDigitalButtonInfo>();

                Remap = GeneratorUtils.CreateInitializedArray<JALRALIA_KERNEL_REMAP>(5);
                RemapBytesList = new Dictionary<int, byte[]>();

                // Every layer starts with a blank remap record, and its bytes are cached at once,
                // so RemapBytesList has keys 0–4 from the start.
                for (int i = 0; i < 5; i++)
                {
                    Remap[i] = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                    RemapBytesList.Add(i, Remap[i].GetBytes(_controllerType));
                }
            }

            public void SetControllerIndexBitmask(ushort controllerIndexBitmask)
            {
                _controllerIndexBitmask = controllerIndexBitmask;
            }

            /// <summary>
            /// Returns true when the button is set and no entry in the list matches it, by gamepad
            /// button for gamepad sources or by key scan code for key sources. An unset button
            /// counts as present.
            /// </summary>
            public bool IsDigitalButtonNotPresent(AssociatedControllerButtonCompiler sourceButton)
            {
                if (!sourceButton.IsSet)
                {
                    return false;
                }

                if (sourceButton.IsGamepad)
                {
                    if (!_digitalButtonInfoList.Exists(x => x.ControllerButton.GamepadButton == sourceButton.GamepadButton))
                    {
                        return true;
                    }
                }

                if (sourceButton.IsKeyScanCode)
                {
                    if (!_digitalButtonInfoList.Exists(x => x.ControllerButton.KeyScanCode == sourceButton.KeyScanCode))
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Adds a button info only if none exists for the same button, so repeated calls create
            /// no duplicates. It returns false only for an unset button, and true whether or not an
            /// entry was added.
            /// </summary>
            public bool InitDigitalButton(AssociatedControllerButtonCompiler sourceButton)
            {
                if (!sourceButton.IsSet)
                {
                    return false;
                }

                if (IsDigitalButtonNotPresent(sourceButton))
                {
                    _digitalButtonInfoList.Add(new ConfigDataDigitalButtonInfo(this, sourceButton));
                }

                return true;
            }

            public void SetRemap(JALRALIA_KERNEL_REMAP remap, LayerType layer, ControllerTypeEnum controllerType)
            {
                // A layer past the end of Remap, or a remap built for another controller type, is
                // ignored without error.
                if ((int)layer >= Remap.Length || controllerType != _controllerType)
                {
                    return;
                }

                // The record and its cached bytes are written together, so RemapBytesList matches
                // Remap for that layer.
                Remap[(int)layer] = remap.DeepClone(_controllerType);
                RemapBytesList[(int)layer] = Remap[(int)layer].GetBytes(_controllerType);
            }

            /// <summary>
            /// Sets the button's ServiceButtonIndex bit and returns true when the button has any
            /// jump-to-layer, virtual mapping or hardware remap/unmap. It does the same when
            /// virtual gamepad mapping hides the original gamepad, and in that case every button
            /// gets a bit regardless of its own mappings. Bits are only set here, never cleared.
            /// </summary>
            public bool GenerateSimpleBitmask(ref ulong resultBitmask, ConfigDataDigitalButtonInfo configDataDigitalButtonInfo, bool virtualGamepadMapping, bool hideOriginalGamepad)
            {
                if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || configDataDigitalButtonInfo.IsAnyVirtualMappingPresent || configDataDigitalButtonInfo.IsHwRemappedOrUnmapped
                    || (virtualGamepadMapping && hideOriginalGamepad))
                {
                    DSUtils.SetBit(ref resultBitmask, configDataDigitalButtonInfo.ServiceButtonIndex);

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Keyboard buttons use ServiceButtonIndex - 1 as an index from 0 to 255, spread over
            /// four 64-bit words, so a ServiceButtonIndex of 0 or above 256 is rejected. Unlike the
            /// simple bitmask, hiding the original gamepad does not force a bit here.
            /// </summary>
            public bool GenerateKeyboardExtendedBitmask(ref ulong[] resultBitmask, ConfigDataDigitalButtonInfo configDataDigitalButtonInfo)
            {
                var index = configDataDigitalButtonInfo.ServiceButtonIndex - 1;

                if (index < 0 || index > 255)
                {
                    return false;
                }

                if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || configDataDigitalButtonInfo.IsAnyVirtualMappingPresent || configDataDigitalButtonInfo.IsHwRemappedOrUnmapped)
                {
                    // Each branch picks the word from the index's top two bits and the bit from
                    // its low six bits. For ServiceButtonIndex 70, index 69 falls in the range
                    // 64–127, so bit 5 of word 1 is set.
                    if (index >= 0 && index <= 0b111111)
                    {
                        DSUtils.SetBit(ref resultBitmask[0], index);
                        return true;
                    }

                    if (index >= 0b1000000 && index <= 0b1111111)
                    {
                        DSUtils.SetBit(ref resultBitmask[1], index - 0b1000000);
                        return true;
                    }

                    if (index >= 0b10000000 && index <= 0b10111111)
                    {
                        DSUtils.SetBit(ref resultBitmask[2], index - 0b10000000);
                        return true;
                    }

                    if (index >= 0b11000000 && index <= 0b11111111)
                    {
                        DSUtils.SetBit(ref resultBitmask[3], index - 0b11000000);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Gives a base virtual global button to each of this controller's buttons that needs
            /// interception. Buttons with a valid service index are visited in ascending
            /// ServiceButtonIndex order. A button that gets a bitmask bit is passed to
            /// InitVirtualGlobalButton, and on success the counter value minus one is stored on the
            /// button as its number.
            /// </summary>
            public void GenerateControllerDigitalButtonBitmask(ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
                bool virtualGamepadMapping, bool hideOriginalGamepad, string traceWriteTag)
            {
                var traceWriteTagVGB = traceWriteTag + " VGB";
                uint totalControllerVGBCounter = 0;

                // The base is recorded even if no button ends up with a virtual global button.
                _baseVirtualGlobalButtons = currentVirtualGlobalButtonIndex;

                foreach (ConfigDataDigitalButtonInfo configDataDigitalButtonInfo in _digitalButtonInfoList.Where(x => x.IsServiceButtonValid).OrderBy(y =>
                    y.ServiceButtonIndex).ToList())
                {
                    var hasBitmask = false;
                    var debugMessage = string.Empty;

                    // The controller type picks the bitmask: gamepads and mice use a single 64-bit
                    // word, and keyboards use the four-word extended mask. Any other type sets
                    // nothing, so all its buttons are skipped.
                    if (_controllerType.IsGamepad())
                    {
                        hasBitmask = GenerateSimpleBitmask(ref _gamepadBitmask, configDataDigitalButtonInfo, virtualGamepadMapping, hideOriginalGamepad);
                    }
                    else if (_controllerType.IsMouse())
                    {
                        hasBitmask = GenerateSimpleBitmask(ref _mouseBitmask, configDataDigitalButtonInfo, virtualGamepadMapping, hideOriginalGamepad);
                    }
                    else if (_controllerType.IsAnyKeyboardTypes())
                    {
                        hasBitmask = GenerateKeyboardExtendedBitmask(ref _keyboardBitmask, configDataDigitalButtonInfo);
                    }

                    if (!hasBitmask)
                    {
                        continue;
                    }

                    // The trace header is written once, before the first button that gets a bit.
                    if (totalControllerVGBCounter == 0)
                    {
                        Tracer.TraceWriteTag(traceWriteTagVGB, "---");

                        if (_controllerType.IsGamepad())
                        {
                            Tracer.TraceWriteTag(traceWriteTagVGB, $"Gamepad    [{_controllerType.GetLetter()} {_controllerIndex}]");
                        }
                        else if (_controllerType.IsAnyKeyboardTypesOrMouse())
                        {
                            Tracer.TraceWriteTag(traceWriteTagVGB, $"Peripheral [{_controllerType.GetLetter()} {_controllerIndex}]");
                        }

                        Tracer.TraceWriteTag(traceWriteTagVGB, $"Base VGB   [{_baseVirtualGlobalButtons}]");
                    }

                    VirtualGlobalDigitalButton baseCachedVirtualGlobalDigitalButton;

                    // After a successful call, the code takes currentVirtualGlobalButtonIndex - 1
                    // as the number just handed to this button, both in the trace and in
                    // SetBaseGlobalVirtualButtonIndex.
                    if (virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, _controllerIndexBitmask, configDataDigitalButtonInfo.ControllerButton,
                        (byte)150, out baseCachedVirtualGlobalDigitalButton))
                    {
                        if (_controllerType.IsGamepad())
                        {
                            debugMessage = $"Base VGB   {currentVirtualGlobalButtonIndex - 1u:00000}     -> Gamepad    [{_controllerType.GetLetter()} {_controllerIndex}: " +
                                $"{GetGamepadButtonDescriptionForTrace(configDataDigitalButtonInfo.ControllerButton.GamepadButton, _controllerType, false),-27}]  " +
                                $"ServiceButtonIndex {configDataDigitalButtonInfo.ServiceButtonIndex}";
                        }
                        else if (_controllerType.IsAnyKeyboardTypesOrMouse())
                        {
                            // For mouse buttons the trace shows the mouse service button; for keys
                            // it shows the scan-code index, and the label text follows the same
                            // choice.
                            var serviceButtonIndex = configDataDigitalButtonInfo.ControllerButton.KeyScanCode.IsMouse
                                ? KeyScanCodeV2.GetMouseServiceButton(configDataDigitalButtonInfo.ControllerButton.KeyScanCode)
                                : KeyScanCodeV2.GetIndex(configDataDigitalButtonInfo.ControllerButton.KeyScanCode);

                            string serviceButtonIndexWord = configDataDigitalButtonInfo.ControllerButton.KeyScanCode.IsMouse
                                ? "ServiceButtonIndex"
                                : "ScanCode";

                            debugMessage = $"Base VGB   {currentVirtualGlobalButtonIndex - 1u:00000}     -> Peripheral [{_controllerType.GetLetter()} {_controllerIndex}: " +
                                $"0x{serviceButtonIndex:X2} - {configDataDigitalButtonInfo.ControllerButton.KeyScanCode.Description,-20}]  {serviceButtonIndexWord} {configDataDigitalButtonInfo.ServiceButtonIndex}";
                        }

                        Tracer.TraceWriteTag(traceWriteTagVGB, debugMessage);

                        configDataDigitalButtonInfo.SetBaseGlobalVirtualButtonIndex(currentVirtualGlobalButtonIndex - 1u);

                        // The cached button is wrapped and stored only when it is present and
                        // IsValid returns true; otherwise the button keeps only its index.
                        if (baseCachedVirtualGlobalDigitalButton != null)
                        {
                            var baseVirtualGlobalButton = new VirtualGlobalButton(baseCachedVirtualGlobalDigitalButton);

                            if (baseVirtualGlobalButton.IsValid())
                            {
                                configDataDigitalButtonInfo.SetBaseGlobalVirtualButton(baseVirtualGlobalButton);
                            }
                        }

                        // Only successful InitVirtualGlobalButton calls are counted.
                        totalControllerVGBCounter++;
                    }
                }

                // With zero buttons, _totalBaseVirtualGlobalButtons keeps its previous value and
                // no summary is traced.
                if (totalControllerVGBCounter > 0)
                {
                    _totalBaseVirtualGlobalButtons = totalControllerVGBCounter;

                    Tracer.TraceWriteTag(traceWriteTagVGB, $"Total controller Base VGB = {totalControllerVGBCounter}");

                    if (_controllerType.IsGamepad())
                    {
                        // Convert.ToString has no base-2 overload for ulong, so the mask is cast
                        // to long; the binary text shows the same 64-bit pattern.
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB: " + $"[bits: {Convert.ToString((long)_gamepadBitmask, 2)}] / " +
                        $"0x{_gamepadBitmask:X}");
                    }
                    else if (_controllerType.IsMouse())
                    {
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB: " + $"[bits: {Convert.ToString((long)_mouseBitmask, 2)}] / 0x{_mouseBitmask:X}");
                    }
                    else if (_controllerType.IsAnyKeyboardTypes())
                    {
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB [0]: " + $"[bits: {Convert.ToString((long)_keyboardBitmask[0], 2)}] / 0x{_keyboardBitmask[0]:X}");
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB [1]: " + $"[bits: {Convert.ToString((long)_keyboardBitmask[1], 2)}] / 0x{_keyboardBitmask[1]:X}");
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB [2]: " + $"[bits: {Convert.ToString((long)_keyboardBitmask[2], 2)}] / 0x{_keyboardBitmask[2]:X}");
                        Tracer.TraceWriteTag(traceWriteTagVGB, "Bitmask Base VGB [3]: " + $"[bits: {Convert.ToString((long)_keyboardBitmask[3], 2)}] / 0x{_keyboardBitmask[3]:X}");
                    }

                    Tracer.TraceWriteTag(traceWriteTagVGB, "");
                }
            }
        }

        public partial class ConfigDataAnalyzer
        {      
            /// <summary>
            /// Holds the per-controller compile state. ControllerInfoList hands out this same list
            /// instance, so changes made through it are seen here.
            /// </summary>
            private readonly List<ControllerInfo> _controllerInfoList;

            public List<ControllerInfo> ControllerInfoList => _controllerInfoList;
        }
    }
}
