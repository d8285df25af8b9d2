/*
 * Gathers one controller's digital buttons, per-layer remap tables and service-button bitmasks,
 * and gives each selected button a virtual global button (VGB) index. A ControllerInfo starts with
 * a blank remap for each layer. InitDigitalButton adds buttons and SetRemap replaces layer remaps.
 * GenerateControllerDigitalButtonBitmask then walks the buttons in ServiceButtonIndex order, marks
 * those that need service handling in the gamepad, mouse or four-word keyboard mask, and registers
 * each in a shared VirtualGlobalButtons while advancing a counter owned by the caller.
 * MacroCompilerActivatorBinding wraps an activator binding with its compiled press, release,
 * one-key and reset-hold byte buffers and its layer shift settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using BelsaZo;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ControllerInfo
        {
            public byte ControllerIndex => _controllerIndex;
            /// <summary>
            /// Starts as a single bit for the controller index, such as 1 &lt;&lt; 3 = 0x0008 for
            /// index 3, unless SetControllerIndexBitmask replaces it. Only indices 0 to 15 map to a
            /// distinct bit of this 16-bit value.
            /// </summary>
            public ushort ControllerIndexBitmask => _controllerIndexBitmask;
            public ulong Id => _id;
            public ControllerTypeEnum ControllerType => _controllerType;
            public byte GamepadIndex => _gamepadIndex;
            public byte KeyboardIndex => _keyboardIndex;
            public byte MouseIndex => _mouseIndex;
            public List<ConfigDataDigitalButtonInfo> DigitalButtonInfoList => _digitalButtonInfoList;
            public ulong GamepadBitmask => _gamepadBitmask;
            public ulong MouseBitmask => _mouseBitmask;
            /// <summary>
            /// Four 64-bit words cover keyboard service indices 0 to 255;
            /// GenerateKeyboardExtendedBitmask shows how an index maps to a word and bit.
            /// </summary>
            public ulong[] KeyboardBitmask => _keyboardBitmask;
            /// <summary>
            /// The VGB counter value at the moment GenerateControllerDigitalButtonBitmask began,
            /// which is the first index this controller could have received.
            /// </summary>
            public uint BaseVirtualGlobalButtons => _baseVirtualGlobalButtons;
            public uint TotalBaseVirtualGlobalButtons => _totalBaseVirtualGlobalButtons;

            public ControllerInfo(
                int layerTotal,
                byte controllerIndex,
                ulong id,
                ControllerTypeEnum controllerType,
                byte gamepadIndex = 0,
                byte keyboardIndex = 0,
                byte mouseIndex = 0
            )
            {
                _layerTotal = layerTotal;
                _controllerIndex = controllerIndex;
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

                // Remap and RemapBytesList are kept in step per layer: each layer's byte form is
                // produced by GetBytes for this controller's type, and SetRemap refreshes both
                // entries together.
                Remap = GeneratorUtils.CreateInitializedArray<JALRALIA_KERNEL_REMAP>(layerTotal);
                RemapBytesList = new Dictionary<int, byte[]>();
                for (int layerIndex = 0; layerIndex < layerTotal; ++layerIndex)
                {
                    Remap[layerIndex] = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                    RemapBytesList.Add(layerIndex, Remap[layerIndex].GetBytes(_controllerType));
                }
            }

            /// <summary>
            /// Overrides the single-bit mask set up in the constructor; to take effect it has to be
            /// called before GenerateControllerDigitalButtonBitmask.
            /// </summary>
            public void SetControllerIndexBitmask(ushort controllerIndexBitmask) =>
                _controllerIndexBitmask = controllerIndexBitmask;

            /// <summary>
            /// Returns true only for a set button that has no entry yet. Gamepad buttons are
            /// matched by GamepadButton value, but key scan codes are matched with ReferenceEquals,
            /// so a distinct KeyScanCode instance counts as not present even when its contents are
            /// equal. An unset button always returns false.
            /// </summary>
            public bool IsDigitalButtonNotPresent(AssociatedControllerButtonCompiler sourceButton)
            {
                if (!sourceButton.IsSet) return false;

                if (sourceButton.IsGamepad
                    && !_digitalButtonInfoList.Exists(x => x.ControllerButton.GamepadButton == sourceButton.GamepadButton))
                    return true;

                if (sourceButton.IsKeyScanCode
                    && !_digitalButtonInfoList.Exists(x => ReferenceEquals(x.ControllerButton.KeyScanCode, sourceButton.KeyScanCode)))
                    return true;

                return false;
            }

            /// <summary>
            /// Returns true for any set button, whether it was newly added or already listed, so
            /// duplicates are skipped without failing; it returns false only for an unset button.
            /// </summary>
            public bool InitDigitalButton(AssociatedControllerButtonCompiler sourceButton)
            {
                if (!sourceButton.IsSet) return false;

                if (IsDigitalButtonNotPresent(sourceButton))
                {
                    _digitalButtonInfoList.Add(
                        new ConfigDataDigitalButtonInfo(this, sourceButton)
                    );
                }

                return true;
            }

            public void SetRemap(
                JALRALIA_KERNEL_REMAP remap,
                LayerType layer,
                ControllerTypeEnum controllerType
            )
            {
                // A layer index past the array built in the constructor, or a remap compiled for a
                // different controller type, is ignored silently and leaves the stored remap
                // unchanged.
                if ((int)layer >= Remap.Length) return;
                if (controllerType != _controllerType) return;

                // Stores the result of DeepClone rather than the caller's instance, then
                // serializes it again so the byte list matches the new remap.
                Remap[(int)layer] = remap.DeepClone(_controllerType);
                RemapBytesList[(int)layer] = Remap[(int)layer].GetBytes(_controllerType);
            }

            /// <summary>
            /// If any condition holds, the button's ServiceButtonIndex is marked in resultBitmask
            /// through DSUtils.SetBit and true is returned; otherwise the mask is left as it was.
            /// Virtual mapping combined with hiding the original gamepad, or an engine mouse type,
            /// selects every button, whatever its own flags say.
            /// </summary>
            public bool GenerateSimpleBitmask(
                ControllerTypeEnum controllerType,
                ref ulong resultBitmask,
                ConfigDataDigitalButtonInfo configDataDigitalButtonInfo,
                bool virtualGamepadMapping,
                bool hideOriginalGamepad
            )
            {
                if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent
                    || configDataDigitalButtonInfo.IsAnyVirtualMappingPresent
                    || configDataDigitalButtonInfo.IsHwRemappedOrUnmapped
                    || configDataDigitalButtonInfo.CompileSlotManager
                    || (virtualGamepadMapping && hideOriginalGamepad)
                    || controllerType.IsAnyEngineMouse()
                )
                {
                    DSUtils.SetBit(ref resultBitmask, configDataDigitalButtonInfo.ServiceButtonIndex, true);
                    return true;
                }

                return false;
            }

            public bool GenerateKeyboardExtendedBitmask(
                ControllerTypeEnum controllerType,
                ref ulong[] resultBitmask,
                ConfigDataDigitalButtonInfo configDataDigitalButtonInfo
            )
            {
                // ServiceButtonIndex is one-based here. A value of 0 gives -1 and is rejected, 257
                // gives 256 and is rejected, and 1 to 256 map to positions 0 to 255.
                int num = configDataDigitalButtonInfo.ServiceButtonIndex - 1;
                if (num < 0 || num > 255)
                    return false;

                if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent
                    || configDataDigitalButtonInfo.IsAnyVirtualMappingPresent
                    || configDataDigitalButtonInfo.IsHwRemappedOrUnmapped
                    || configDataDigitalButtonInfo.CompileSlotManager
                    || controllerType.IsEngineKeyboard()
                )
                {
                    // The position picks the word by 64-bit ranges and the bit by its offset
                    // within that range. For example, ServiceButtonIndex 70 gives position 69,
                    // which is word 1, bit 5.
                    if (num >= 0 && num <= 63)
                    {
                        DSUtils.SetBit(ref resultBitmask[0], num, true);
                        return true;
                    }
                    if (num >= 64 && num <= 127)
                    {
                        DSUtils.SetBit(ref resultBitmask[1], num - 64, true);
                        return true;
                    }
                    if (num >= 128 && num <= 191)
                    {
                        DSUtils.SetBit(ref resultBitmask[2], num - 128, true);
                        return true;
                    }
                    if (num >= 192 && num <= 255)
                    {
                        DSUtils.SetBit(ref resultBitmask[3], num - 192, true);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// The result of each call is stored in state: the per-type masks, each button's base
            /// VGB index and mapping, and _baseVirtualGlobalButtons and
            /// _totalBaseVirtualGlobalButtons. currentVirtualGlobalButtonIndex is shared across
            /// controllers, so the caller passes the same counter from one controller to the next.
            /// </summary>
            public void GenerateControllerDigitalButtonBitmask(
                ref uint currentVirtualGlobalButtonIndex,
                ref VirtualGlobalButtons virtualGlobalButtons,
                bool virtualGamepadMapping,
                bool hideOriginalGamepad,
                string traceWriteTag
            )
            {
                var traceVgbTag = traceWriteTag + " VGB";

                uint totalSimpleGameObjectBitmask = 0;

                _baseVirtualGlobalButtons = currentVirtualGlobalButtonIndex;

                // Buttons without a valid service index are skipped. Sorting by ServiceButtonIndex
                // gives buttons ascending VGB indices in service-index order. ToList takes a
                // snapshot before the loop runs.
                foreach (var configDataDigitalButtonInfo in _digitalButtonInfoList
                    .Where(x => x.IsServiceButtonValid).OrderBy(y => y.ServiceButtonIndex).ToList()
                )
                {
                    bool simpleBitmaskResult = false;
                    string traceOutMsg = "";

                    // Exactly one mask is filled, chosen by controller type; any other type leaves
                    // simpleBitmaskResult false, so its buttons get no VGB.
                    if (_controllerType.IsGamepad())
                    {
                        simpleBitmaskResult = GenerateSimpleBitmask(
                            _controllerType,
                            ref _gamepadBitmask,
                            configDataDigitalButtonInfo,
                            virtualGamepadMapping,
                            hideOriginalGamepad
                        );
                    }
                    else if (_controllerType.IsMouse())
                    {
                        simpleBitmaskResult = GenerateSimpleBitmask(
                            _controllerType,
                            ref _mouseBitmask,
                            configDataDigitalButtonInfo,
                            virtualGamepadMapping,
                            hideOriginalGamepad
                        );
                    }
                    else if (_controllerType.IsAnyKeyboardTypes())
                    {
                        simpleBitmaskResult = GenerateKeyboardExtendedBitmask(
                            _controllerType,
                            ref _keyboardBitmask,
                            configDataDigitalButtonInfo
                        );
                    }

                    if (simpleBitmaskResult)
                    {
                        // The header is written only while no button has received a VGB yet, so
                        // for a controller whose buttons all fail to register, it can appear more
                        // than once and no total is printed.
                        if (totalSimpleGameObjectBitmask == 0)
                        {
                            Tracer.TraceWriteTag(traceVgbTag, $"---", false);
                            if (_controllerType.IsGamepad())
                            {
                                Tracer.TraceWriteTag(
                                    traceVgbTag,
                                    $"Gamepad" + $"    [{_controllerType.GetLetter()} {_controllerIndex}]",
                                    false
                                );
                            }
                            else if (_controllerType.IsAnyKeyboardTypesOrMouse())
                            {
                                Tracer.TraceWriteTag(
                                    traceVgbTag,
                                    $"Peripheral" + $" [{_controllerType.GetLetter()} {_controllerIndex}]",
                                    false
                                );
                            }
                            Tracer.TraceWriteTag(
                                traceVgbTag,
                                $"Base VGB" + $"   [{_baseVirtualGlobalButtons}]",
                                false
                            );
                        }

                        // The stored mask is used here, so a value set through
                        // SetControllerIndexBitmask reaches the virtual global buttons.
                        if (virtualGlobalButtons.InitVirtualGlobalButton(
                            ref currentVirtualGlobalButtonIndex,
                            _controllerIndexBitmask,
                            configDataDigitalButtonInfo.ControllerButton,
                            150,
                            out var defaultGlobalVirtualButton
                        ))
                        {
                            // After a successful call, currentVirtualGlobalButtonIndex - 1 is
                            // treated as the index just assigned, so this code relies on the call
                            // advancing the counter by one. If it entered at 10, the button gets
                            // 10 and the counter leaves at 11.
                            if (_controllerType.IsGamepad())
                            {
                                traceOutMsg =
                                    $"Base VGB" +
                                    $"   {currentVirtualGlobalButtonIndex - 1:00000}" +
                                    $"     -> Gamepad" +
                                    $"    [{_controllerType.GetLetter()} {_controllerIndex}:" +
                                    $" {GetGamepadButtonDescriptionForTrace(
                                        configDataDigitalButtonInfo.ControllerButton.GamepadButton,
                                        _controllerType,
                                        false
                                    ),-27}]" +
                                    $"  ServiceButtonIndex {configDataDigitalButtonInfo.ServiceButtonIndex}"
                                ;
                            }
                            else if (_controllerType.IsAnyKeyboardTypesOrMouse())
                            {
                                // For mouse buttons the trace shows the mouse service button code
                                // and labels the number that follows as ServiceButtonIndex. For
                                // keys it shows the scan-code index and labels that number
                                // ScanCode.
                                int mouseServiceButtonCode =
                                    configDataDigitalButtonInfo.ControllerButton.KeyScanCode.IsMouse
                                        ? KeyScanCodeV2.GetMouseServiceButton(
                                            configDataDigitalButtonInfo.ControllerButton.KeyScanCode
                                        )
                                        : KeyScanCodeV2.GetIndex(
                                            configDataDigitalButtonInfo.ControllerButton.KeyScanCode
                                        );
                                string mouseServiceTag =
                                    configDataDigitalButtonInfo.ControllerButton.KeyScanCode.IsMouse
                                        ? "ServiceButtonIndex"
                                        : "ScanCode";
                                traceOutMsg =
                                    $"Base VGB" +
                                    $"   {currentVirtualGlobalButtonIndex - 1:00000}" +
                                    $"     -> Peripheral" +
                                    $" [{_controllerType.GetLetter()} {_controllerIndex}:" +
                                    $" 0x{mouseServiceButtonCode:X2}" +
                                    $" - {configDataDigitalButtonInfo.ControllerButton.KeyScanCode.Description,-20}]" +
                                    $"  {mouseServiceTag} {configDataDigitalButtonInfo.ServiceButtonIndex}"
                                ;
                            }

                            Tracer.TraceWriteTag(traceVgbTag, traceOutMsg, false);
                            // The base index is recorded even when no default mapping is returned;
                            // a mapping is attached only when one comes back and IsValid accepts
                            // it.
                            configDataDigitalButtonInfo.SetBaseGlobalVirtualButtonIndex(
                                currentVirtualGlobalButtonIndex - 1
                            );

                            if (defaultGlobalVirtualButton != null)
                            {
                                var defaultGlobalVirtualButtonMapping = new VirtualGlobalButton(
                                    defaultGlobalVirtualButton
                                );
                                if (defaultGlobalVirtualButtonMapping.IsValid())
                                {
                                    configDataDigitalButtonInfo.SetBaseGlobalVirtualButton(
                                        defaultGlobalVirtualButtonMapping
                                    );
                                }
                            }

                            // Counts only buttons that both set a mask bit and registered a VGB,
                            // so the total can be lower than the number of bits set in the mask.
                            ++totalSimpleGameObjectBitmask;
                        }
                    }
                }
                if (totalSimpleGameObjectBitmask > 0)
                {
                    // The total is assigned only when at least one button registered, so a run
                    // where none do leaves the previous value in place.
                    _totalBaseVirtualGlobalButtons = totalSimpleGameObjectBitmask;
                    Tracer.TraceWriteTag(
                        traceVgbTag,
                        $"Total controller Base VGB = {totalSimpleGameObjectBitmask}",
                        false
                    );
                    if (_controllerType.IsGamepad())
                    {
                        // The ulong is cast to long only for printing: Convert.ToString with base
                        // 2 then shows the same bit pattern, and a value with the top bit set
                        // prints as all 64 digits.
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB: " +
                                $"[bits: {Convert.ToString((long)_gamepadBitmask, 2)}] / 0x{_gamepadBitmask:X}",
                            false
                        );
                    }
                    else if (_controllerType.IsMouse())
                    {
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB: " +
                                $"[bits: {Convert.ToString((long)_mouseBitmask, 2)}] / 0x{_mouseBitmask:X}",
                            false
                        );
                    }
                    else if (_controllerType.IsAnyKeyboardTypes())
                    {
                        // All four keyboard words are printed, including words that are still
                        // zero, so each line can be matched to its 64-index range.
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB [0]: " +
                                $"[bits: {Convert.ToString((long)_keyboardBitmask[0], 2)}] / 0x{_keyboardBitmask[0]:X}",
                            false
                        );
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB [1]: " +
                                $"[bits: {Convert.ToString((long)_keyboardBitmask[1], 2)}] / 0x{_keyboardBitmask[1]:X}",
                            false
                        );
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB [2]: " +
                                $"[bits: {Convert.ToString((long)_keyboardBitmask[2], 2)}] / 0x{_keyboardBitmask[2]:X}",
                            false
                        );
                        Tracer.TraceWriteTag(
                            traceVgbTag,
                            "Bitmask Base VGB [3]: " +
                                $"[bits: {Convert.ToString((long)_keyboardBitmask[3], 2)}] / 0x{_keyboardBitmask[3]:X}",
                            false
                        );
                    }
                    Tracer.TraceWriteTag(traceVgbTag, "", false);
                }
            }
        }

        public partial class MacroCompilerActivatorBinding
        {
            private readonly ActivatorXBBinding _activator;
            /// <summary>
            /// These buffers start as null, so every NotNull check below reports false until they
            /// are assigned.
            /// </summary>
            private byte[] _activatorCompiledPressMacroBytes;
            private byte[] _activatorCompiledReleaseMacroBytes;
            private byte[] _activatorCompiledOneKeyMappingBytes;
            private byte[] _activatorCompiledResetHoldJumpToLayerMappingBytes;

            internal byte[] ActivatorCompiledPressMacroBytes => _activatorCompiledPressMacroBytes;
            internal byte[] ActivatorCompiledReleaseMacroBytes => _activatorCompiledReleaseMacroBytes;
            /// <summary>
            /// The null-conditional comparison is false both for a null array and for an empty one,
            /// so "NotNull" here means non-null and non-empty.
            /// </summary>
            private bool IsActivatorCompiledPressMacroBytesNotNull =>
                ActivatorCompiledPressMacroBytes?.Length > 0;
            private bool IsActivatorCompiledReleaseMacroBytesNotNull =>
                ActivatorCompiledReleaseMacroBytes?.Length > 0;

            internal byte[] ActivatorCompiledOneKeyMappingBytes =>
                _activatorCompiledOneKeyMappingBytes;
            internal bool IsActivatorCompiledOneKeyMappingBytesNotNull =>
                ActivatorCompiledOneKeyMappingBytes?.Length > 0;

            internal bool IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull =>
                ActivatorCompiledResetHoldJumpToLayerMappingBytes?.Length > 0;
            internal byte[] ActivatorCompiledResetHoldJumpToLayerMappingBytes =>
                _activatorCompiledResetHoldJumpToLayerMappingBytes;

            public bool JumpToShiftRestore { get; set; }
            /// <summary>
            /// Defaults to -1 rather than 0, so a freshly made binding holds no saved shift value
            /// that could be read as a real layer.
            /// </summary>
            public int JumpToShiftSave { get; set; } = -1;
            public bool DeleteActivator { get; set; }

            /// <summary>
            /// Only stores the binding; JumpToShiftRestore and DeleteActivator start false and
            /// JumpToShiftSave starts at -1.
            /// </summary>
            public MacroCompilerActivatorBinding(ActivatorXBBinding activatorXBBinding)
            {
                _activator = activatorXBBinding;
            }
        }
    }
}
