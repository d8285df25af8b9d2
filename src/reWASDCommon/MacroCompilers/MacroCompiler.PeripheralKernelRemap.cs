/*
 * Builds the driver remap records for keyboard, mouse, consumer and system devices, one per
 * controller and layer, where each set bit marks a key or mouse input as unmapped.
 * PreparePeripheralHardwareProfileMap fills one controller's row of records. It computes the main
 * layer with PreparePeripheralKernelRemap, which sends each unmapped key through UnmapKeyScanCode,
 * and copies that result into every shift layer. PreparePeripheralShiftKernelRemap then adds each
 * shift layer's own unmaps or clears bits it inherited. A key index maps to byte (index − 1) / 8
 * and mask 1 << ((index − 1) % 8). The ref booleans and feature flags only ever get set or OR-ed,
 * never cleared.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Sets the unmap bit for one key or mouse button in kernelRemap, choosing the bitmap by
        /// the device type and the key's category. Each of the five checks below is tested on its
        /// own, not as an else chain. Keys that fail a range check leave the record unchanged and
        /// write an untagged trace line. Tagged trace lines are written only when traceWriteTag is
        /// non-empty.
        /// </summary>
        private static void UnmapKeyScanCode(
            byte controllerIndex,
            KeyScanCodeV2 keyScanCode,
            ref BelsaZo.JALRALIA_KERNEL_REMAP kernelRemap,
            ControllerProfileInfo controllerProfileInfo,
            string traceWriteTag,
            string logText
            )
        {
            // An invalid scan code leaves the record untouched and writes nothing to the trace.
            if (!KeyScanCodeV2.IsValid(keyScanCode))
                return;
            // Example: index 10 gives byte (10 − 1) / 8 = 1 and bit 1 << (9 % 8) = 2. Index 1
            // gives byte 0 and bit 1. The % binds tighter than <<, so the shift amount stays
            // within 0..7.
            int keyScanCodeIndex = KeyScanCodeV2.GetIndex(keyScanCode);
            byte index = (byte)((keyScanCodeIndex - 1) / 8);
            byte keyBit = (byte)(1 << (keyScanCodeIndex - 1) % 8);
            // A standard keyboard with a standard-category key sets the bit in the keyboard
            // bitmap.
            if (controllerProfileInfo.ControllerType.IsKeyboardStandart() && keyScanCode.IsCategoryKeyboardStandart)
            {
                // The index must fit in a byte and pass IsKeyboardUnmapValid before a bit is set.
                // Otherwise the untagged failure line below is written, whatever the tag.
                if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                {
                    if (!string.IsNullOrEmpty(traceWriteTag))
                        Tracer.TraceWriteTag(traceWriteTag, $"{logText}AutoUnmap    Peripheral [{$"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - {keyScanCode.Description}"}]");
                    kernelRemap.Keyboard.UnmappedKeys[index] |= keyBit;
                }
                else
                    Tracer.TraceWrite($"PreparePeripheralKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for keyboard unmapping!\n");
            }
            // For mice the bit comes from the service button number rather than the key index, so
            // the byte and bit values computed above are not used here.
            if (controllerProfileInfo.ControllerType.IsMouse() && keyScanCode.IsCategoryMouseDigital)
            {
                BelsaZo.JALRALIA_MOUSE_BUTTON serviceButtonIndexByKeyScanCode = KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(keyScanCode);
                // Only service button values 0 to 4 are accepted, and each sets the bit of the
                // same number. For example, value 2 sets 1 << 2 = 4 in UnmappedButtons.
                if ((int)serviceButtonIndexByKeyScanCode >= 0 && (int)serviceButtonIndexByKeyScanCode <= 4)
                {
                    if (!string.IsNullOrEmpty(traceWriteTag))
                        Tracer.TraceWriteTag(traceWriteTag, $"{logText}AutoUnmap    Peripheral [{$"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - {keyScanCode.Description}"}]");
                    kernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << (byte)serviceButtonIndexByKeyScanCode);
                }
                else
                    Tracer.TraceWrite($"PreparePeripheralKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for mouse unmapping!\n");
            }
            // System devices with system-category keys share the keyboard bitmap and the same byte
            // and validity checks as standard keys.
            if (controllerProfileInfo.ControllerType.IsSystem() && keyScanCode.IsCategoryKeyboardSystem)
            {
                if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                {
                    if (!string.IsNullOrEmpty(traceWriteTag))
                        Tracer.TraceWriteTag(traceWriteTag, $"{logText}AutoUnmap    Peripheral [{$"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - {keyScanCode.Description}"}]");
                    kernelRemap.Keyboard.UnmappedKeys[index] |= keyBit;
                }
                else
                    Tracer.TraceWrite($"PreparePeripheralKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for system unmapping!\n");
            }
            // Consumer keys use their own bitmap with the same byte and bit split. Only the byte
            // bound is checked here; IsKeyboardUnmapValid is not called.
            if (controllerProfileInfo.ControllerType.IsConsumer() && keyScanCode.IsCategoryKeyboardConsumer)
            {
                if (keyScanCodeIndex <= byte.MaxValue)
                {
                    if (!string.IsNullOrEmpty(traceWriteTag))
                        Tracer.TraceWriteTag(traceWriteTag, $"{logText}AutoUnmap    Peripheral [{$"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - {keyScanCode.Description}"}]");
                    kernelRemap.Consumer.UnmappedButtons[index] |= keyBit;
                }
                else
                    Tracer.TraceWrite($"PreparePeripheralKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for consumer unmapping!\n");
            }
            // On a PS/2 standard keyboard, system and consumer category keys go into the keyboard
            // bitmap. These go through the same checks as standard keys and are logged with
            // "Source" instead of "AutoUnmap".
            if (controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && keyScanCode.IsCategoryKeyboardSystem || controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && keyScanCode.IsCategoryKeyboardConsumer)
            {
                if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                {
                    if (!string.IsNullOrEmpty(traceWriteTag))
                        Tracer.TraceWriteTag(traceWriteTag, $"{logText}Source       Peripheral [{$"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - {keyScanCode.Description}"}]");
                    kernelRemap.Keyboard.UnmappedKeys[index] |= keyBit;
                }
                else
                    Tracer.TraceWrite($"PreparePeripheralKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for PS/2 system or consumer unmapping!\n");
            }
        }

        /// <summary>
        /// Applies one shift layer's bindings to newKernelRemap, which arrives as a copy of that
        /// layer's current record and so may already hold the main layer's unmaps. Bindings
        /// remapped to Unmapped set bits and raise unmappingShiftPresent. Bindings with a virtual
        /// activator mapping clear bits that are already set and raise hardwareShiftPresent. The
        /// mouse axes and wheel directions are handled the same way afterwards.
        /// </summary>
        private static void PreparePeripheralShiftKernelRemap(
            byte controllerIndex,
            byte modeIndex,
            ref BelsaZo.JALRALIA_KERNEL_REMAP newKernelRemap,
            BaseXBBindingCollection bindings,
            ControllerProfileInfo controllerProfileInfo,
            ref bool unmappingShiftPresent,
            ref bool hardwareShiftPresent,
            ref bool skippedAdvancedMapping,
            ref uint featureFlags,
            bool isAdvancedMappingFeatureUnlocked,
            string traceWriteTag
            )
        {
            foreach (ControllerBinding controllerBinding in bindings.ControllerBindings)
            {
                // Only valid scan codes in the keyboard or mouse-digital categories are handled;
                // all other bindings are skipped.
                if (KeyScanCodeV2.IsValid(controllerBinding.XBBinding.KeyScanCode) && controllerBinding.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypesOrMouseDigital)
                {
                    // The byte index and mask use the same split as UnmapKeyScanCode. For example,
                    // index 17 gives byte 2 and bit 1.
                    int keyScanCodeIndex = KeyScanCodeV2.GetIndex(controllerBinding.XBBinding.KeyScanCode);
                    byte keyByteIndex = (byte)((keyScanCodeIndex - 1) / 8);
                    byte keyBit = (byte)(1 << (keyScanCodeIndex - 1) % 8);
                    // This unmap path repeats the five device and category checks of
                    // UnmapKeyScanCode with shift-layer trace text. It also raises
                    // unmappingShiftPresent whenever a bit is set.
                    if (object.Equals(controllerBinding.XBBinding.RemapedTo, GamepadButtonDescription.Unmapped))
                    {
                        if (controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardStandart)
                        {
                            if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - " + $"{controllerBinding.XBBinding.KeyScanCode.Description}]");
                                newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] |= keyBit;
                                // This flag is never reset inside this method, and the caller
                                // shares it across all shift layers.
                                unmappingShiftPresent = true;
                            }
                            else
                                Tracer.TraceWrite($"PreparePeripheralShiftKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for keyboard unmapping!\n");
                        }
                        // Mouse buttons are limited to service values 0 to 4, which means bits 0
                        // to 4 of the mouse word.
                        if (controllerProfileInfo.ControllerType.IsMouse() && controllerBinding.XBBinding.KeyScanCode.IsCategoryMouseDigital)
                        {
                            BelsaZo.JALRALIA_MOUSE_BUTTON serviceButtonIndexByKeyScanCode = KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(controllerBinding.XBBinding.KeyScanCode);
                            if ((int)serviceButtonIndexByKeyScanCode >= 0 && (int)serviceButtonIndexByKeyScanCode <= 4)
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - " + $"{controllerBinding.XBBinding.KeyScanCode.Description}]");
                                newKernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << (byte)serviceButtonIndexByKeyScanCode);
                                unmappingShiftPresent = true;
                            }
                            else
                                Tracer.TraceWrite($"PreparePeripheralShiftKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for mouse unmapping!\n");
                        }
                        // System keys go into the keyboard bitmap after the byte bound and
                        // IsKeyboardUnmapValid checks, the same as standard keys.
                        if (controllerProfileInfo.ControllerType.IsSystem() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardSystem)
                        {
                            if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - " + $"{controllerBinding.XBBinding.KeyScanCode.Description}]");
                                newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] |= keyBit;
                                unmappingShiftPresent = true;
                            }
                            else
                                Tracer.TraceWrite($"PreparePeripheralShiftKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for system unmapping!\n");
                        }
                        // Consumer keys are checked only against the byte bound before their bit
                        // is set.
                        if (controllerProfileInfo.ControllerType.IsConsumer() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer)
                        {
                            if (keyScanCodeIndex <= byte.MaxValue)
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - " + $"{controllerBinding.XBBinding.KeyScanCode.Description}]");
                                newKernelRemap.Consumer.UnmappedButtons[keyByteIndex] |= keyBit;
                                unmappingShiftPresent = true;
                            }
                            else
                                Tracer.TraceWrite($"PreparePeripheralShiftKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for consumer unmapping!\n");
                        }
                        // PS/2 standard keyboards take system and consumer keys into the keyboard
                        // bitmap, so a later shift layer can clear them the same way.
                        if (controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardSystem || controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer)
                        {
                            if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex))
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {$"0x{keyScanCodeIndex:X2}"} - " + $"{controllerBinding.XBBinding.KeyScanCode.Description}]");
                                newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] |= keyBit;
                                unmappingShiftPresent = true;
                            }
                            else
                                Tracer.TraceWrite($"PreparePeripheralShiftKernelRemap: invalid scan code 0x{keyScanCodeIndex:X} for PS/2 system or consumer unmapping!\n");
                        }
                    }
                    else if (controllerBinding.XBBinding.IsAnyActivatorVirtualMappingPresent && !object.Equals(controllerBinding.XBBinding.RemapedTo, GamepadButtonDescription.Unmapped))
                    {
                        // A key bound to a virtual activator in this layer has its inherited unmap
                        // bit cleared. hardwareShiftPresent is raised only when the bit was
                        // actually set, so a key the main layer never unmapped changes nothing.
                        if (controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex) && Convert.ToBoolean(newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] & (uint)keyBit)))
                        {
                            newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] &= (byte)~keyBit;
                            hardwareShiftPresent = true;
                        }
                        // The mouse button bit is cleared only when the service value is 0 to 4
                        // and the bit is currently set.
                        if (controllerProfileInfo.ControllerType.IsMouse() && controllerBinding.XBBinding.KeyScanCode.IsCategoryMouseDigital)
                        {
                            BelsaZo.JALRALIA_MOUSE_BUTTON serviceButtonIndexByKeyScanCode = KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(controllerBinding.XBBinding.KeyScanCode);
                            if ((int)serviceButtonIndexByKeyScanCode >= 0 && (int)serviceButtonIndexByKeyScanCode <= 4)
                            {
                                ushort mouseButtonBit = (ushort)(1 << (byte)serviceButtonIndexByKeyScanCode);
                                if (Convert.ToBoolean(newKernelRemap.Mouse.UnmappedButtons & mouseButtonBit))
                                {
                                    newKernelRemap.Mouse.UnmappedButtons &= (ushort)~mouseButtonBit;
                                    hardwareShiftPresent = true;
                                }
                            }
                        }
                        // The system branch clears the bit after checking only the byte bound;
                        // IsKeyboardUnmapValid is not consulted.
                        if (controllerProfileInfo.ControllerType.IsSystem() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardSystem && (keyScanCodeIndex <= byte.MaxValue && Convert.ToBoolean(newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] & (uint)keyBit)))
                        {
                            newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] &= (byte)~keyBit;
                            hardwareShiftPresent = true;
                        }
                        // Consumer keys clear their bit in the consumer bitmap, not the keyboard
                        // bitmap.
                        if (controllerProfileInfo.ControllerType.IsConsumer() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer && (keyScanCodeIndex <= byte.MaxValue && Convert.ToBoolean(newKernelRemap.Consumer.UnmappedButtons[keyByteIndex] & (uint)keyBit)))
                        {
                            newKernelRemap.Consumer.UnmappedButtons[keyByteIndex] &= (byte)~keyBit;
                            hardwareShiftPresent = true;
                        }
                        // PS/2 system and consumer keys clear the keyboard-bitmap bit, which is
                        // where both the main layer and the unmap path set it.
                        if (controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardSystem || controllerProfileInfo.IsPS2 && controllerProfileInfo.ControllerType.IsKeyboardStandart() && controllerBinding.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer)
                        {
                            if (keyScanCodeIndex <= byte.MaxValue && IsKeyboardUnmapValid(keyScanCodeIndex) && Convert.ToBoolean(newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] & (uint)keyBit))
                            {
                                newKernelRemap.Keyboard.UnmappedKeys[keyByteIndex] &= (byte)~keyBit;
                                hardwareShiftPresent = true;
                            }
                        }
                    }
                }
            }
            // Axis and wheel handling applies only when the device type is a mouse.
            if (controllerProfileInfo.ControllerType.IsMouse())
            {
                // An unmapped directional group sets mouse bits 5 through 8, which are logged as
                // the X and Y axes, and ORs 4 into featureFlags. Without the advanced mapping
                // licence, only skippedAdvancedMapping is raised and the inherited bits stay as
                // they are.
                if (bindings.MouseDirectionalGroup.IsUnmapped)
                {
                    if (isAdvancedMappingFeatureUnlocked)
                    {
                        featureFlags |= 4U;
                        if (!string.IsNullOrEmpty(traceWriteTag))
                        {
                            Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}]" + " MouseX axis unmapped");
                            Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}]" + " MouseY axis unmapped");
                        }
                        for (byte index = 5; index <= 8; ++index)
                            newKernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << (int)index);
                        unmappingShiftPresent = true;
                    }
                    else
                        skippedAdvancedMapping = true;
                }
                else
                {
                    // When this layer does not unmap the directional group, any of bits 5 to 8
                    // inherited from the main layer are cleared, and each cleared bit raises
                    // hardwareShiftPresent.
                    for (byte index = 5; index <= 8; ++index)
                    {
                        ushort mouseButtonBit = (ushort)(1 << (int)index);
                        if (Convert.ToBoolean(newKernelRemap.Mouse.UnmappedButtons & mouseButtonBit))
                        {
                            newKernelRemap.Mouse.UnmappedButtons &= (ushort)~mouseButtonBit;
                            hardwareShiftPresent = true;
                        }
                    }
                }
                // The four wheel directions are looked up one at a time. Directions with no
                // binding in this layer are skipped.
                List<GamepadButton> buttons = new List<GamepadButton>()
                {
                    GamepadButton.BTN_MOUSE_SCROLL_DOWN,
                    GamepadButton.BTN_MOUSE_SCROLL_UP,
                    GamepadButton.BTN_MOUSE_SCROLL_LEFT,
                    GamepadButton.BTN_MOUSE_SCROLL_RIGHT
                };
                foreach (GamepadButton key in buttons)
                {
                    XBBinding xbBinding = bindings.TryGetValue(key);
                    if (xbBinding != null)
                    {
                        // Each of the four listed directions is assigned a nonzero bit (down 12,
                        // up 11, left 9, right 10), so the zero check below only catches a key the
                        // switch does not name.
                        byte index = 0;
                        string wheelName = "";
                        switch (key)
                        {
                            case GamepadButton.BTN_MOUSE_SCROLL_DOWN:
                                index = 12;
                                wheelName = "MouseWheelDown";
                                break;
                            case GamepadButton.BTN_MOUSE_SCROLL_UP:
                                index = 11;
                                wheelName = "MouseWheelUp";
                                break;
                            case GamepadButton.BTN_MOUSE_SCROLL_LEFT:
                                index = 9;
                                wheelName = "MouseWheelLeft";
                                break;
                            case GamepadButton.BTN_MOUSE_SCROLL_RIGHT:
                                index = 10;
                                wheelName = "MouseWheelRight";
                                break;
                        }
                        if (index != (byte)0)
                        {
                            // An unmapped wheel direction sets its bit. A direction with a virtual
                            // activator clears an inherited bit, and only raises
                            // hardwareShiftPresent if that bit was set.
                            if (xbBinding.IsUnmapped)
                            {
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                    Tracer.TraceWriteTag(traceWriteTag, $"    Unmap                             [Shift {modeIndex}]  " + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {wheelName}]");
                                newKernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << (int)index);
                                unmappingShiftPresent = true;
                            }
                            else if (xbBinding.IsAnyActivatorVirtualMappingPresent && !xbBinding.IsUnmapped)
                            {
                                ushort mouseButtonBit = (ushort)(1 << (int)index);
                                if (Convert.ToBoolean(newKernelRemap.Mouse.UnmappedButtons & mouseButtonBit))
                                {
                                    newKernelRemap.Mouse.UnmappedButtons &= (ushort)~mouseButtonBit;
                                    hardwareShiftPresent = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The main layer's hardware remap of a keyboard, mouse, consumer or system device: every
        /// unmapped key or mouse button of the main bindings is unmapped in the driver
        /// (UnmapKeyScanCode), the mouse axes when the mouse group is unmapped (an advanced mapping
        /// the licence must unlock, else it is skipped and reported) and the unmapped wheel
        /// directions.
        /// </summary>
        private static void PreparePeripheralKernelRemap(
            byte controllerIndex,
            ref BelsaZo.JALRALIA_KERNEL_REMAP newKernelRemap,
            MainXBBindingCollection bindings,
            ControllerProfileInfo controllerProfileInfo,
            ref bool unmappingPresent,
            ref bool skippedAdvancedMapping,
            ref uint featureFlags,
            bool isAdvancedMappingFeatureUnlocked,
            string traceWriteTag
            )
        {
            // This prefix starts every trace line for the main layer and is passed on to
            // UnmapKeyScanCode.
            string logText = "    Unmap                             [Main   ]  ";
            foreach (ControllerBinding controllerBinding in bindings.ControllerBindings)
            {
                // unmappingPresent is set for every binding that matches here, even when
                // UnmapKeyScanCode rejects the scan code and sets no bit.
                if (KeyScanCodeV2.IsValid(controllerBinding.XBBinding.KeyScanCode) && controllerBinding.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypesOrMouseDigital &&
                    object.Equals(controllerBinding.XBBinding.RemapedTo, GamepadButtonDescription.Unmapped))
                {
                    UnmapKeyScanCode(controllerIndex, controllerBinding.XBBinding.KeyScanCode, ref newKernelRemap, controllerProfileInfo, traceWriteTag, logText);
                    unmappingPresent = true;
                }
            }
            // The main layer only sets mouse bits; unlike the shift layers, it never clears them.
            if (controllerProfileInfo.ControllerType.IsMouse())
            {
                if (bindings.MouseDirectionalGroup.IsUnmapped)
                {
                    if (isAdvancedMappingFeatureUnlocked)
                    {
                        featureFlags |= 4U;
                        if (!string.IsNullOrEmpty(traceWriteTag))
                        {
                            Tracer.TraceWriteTag(traceWriteTag, logText + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}]" + " MouseX axis unmapped");
                            Tracer.TraceWriteTag(traceWriteTag, logText + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}]" + " MouseY axis unmapped");
                        }
                        for (byte index = 5; index <= 8; ++index)
                            newKernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << (int)index);
                        unmappingPresent = true;
                    }
                    else
                        skippedAdvancedMapping = true;
                }
                // Each tuple holds a wheel button, its bit in the mouse word and its trace name.
                // These are the same bits the shift layers use, so a shift layer can clear what is
                // set here.
                foreach (var (key, index, name) in new[]
                {
                    (GamepadButton.BTN_MOUSE_SCROLL_DOWN, 12, "MouseWheelDown"),
                    (GamepadButton.BTN_MOUSE_SCROLL_UP, 11, "MouseWheelUp"),
                    (GamepadButton.BTN_MOUSE_SCROLL_LEFT, 9, "MouseWheelLeft"),
                    (GamepadButton.BTN_MOUSE_SCROLL_RIGHT, 10, "MouseWheelRight")
                })
                {
                    // A missing binding yields null, which fails the == true test and is skipped.
                    if (bindings.TryGetValue(key)?.IsUnmapped == true)
                    {
                        if (!string.IsNullOrEmpty(traceWriteTag))
                            Tracer.TraceWriteTag(traceWriteTag, logText + $"Unmap     -> Peripheral [" + $"{controllerProfileInfo.ControllerType.GetLetter()} {controllerIndex}: {name}]");
                        newKernelRemap.Mouse.UnmappedButtons |= (ushort)(1 << index);
                        unmappingPresent = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills remap[controllerIndex, 0..layerTotal − 1] for one keyboard, mouse, consumer or
        /// system controller. On invalid input it writes two trace lines and leaves the row
        /// untouched. Feature flags go into controllerProfile.FeatureFlags, and the unmapping and
        /// skipped-mapping results are OR-ed into the caller's flags.
        /// </summary>
        private static void PreparePeripheralHardwareProfileMap(
            int layerTotal,
            MainXBBindingCollection bindingCollection,
            ref BelsaZo.JALRALIA_KERNEL_REMAP[,] remap,
            ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile,
            ControllerProfileInfo controllerProfileInfo,
            LicenseData licenseData,
            byte controllerIndex,
            ref bool unmappingPresent,
            ref bool skippedAdvancedMapping,
            string traceWriteTag
            )
        {
            bool isAdvancedMappingFeatureUnlocked = licenseData.IsAdvancedMappingFeatureUnlocked;
            ControllerTypeEnum controllerType = controllerProfileInfo.ControllerType;
            // The row is rejected if there are no bindings, the type is None, the index is 15 or
            // more, or the type is not a keyboard kind or a mouse.
            if (bindingCollection == null || controllerType == ControllerTypeEnum.None || controllerIndex >= (byte)15 || !controllerType.IsAnyKeyboardTypesOrMouse())
            {
                if (!string.IsNullOrEmpty(traceWriteTag))
                    Tracer.TraceWriteTag(traceWriteTag, "PreparePeripheralHardwareProfileMap: invalid parameters");
                Tracer.TraceWrite("PreparePeripheralHardwareProfileMap: invalid parameters");
            }
            else
            {
                // Every layer first gets its own clone of a blank record. This blank copy stays in
                // place when the main layer produces no bits.
                BelsaZo.JALRALIA_KERNEL_REMAP kernelRemap1 = BelsaZo.JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                remap[(int)controllerIndex, 0] = kernelRemap1.DeepClone(controllerType);
                for (int shiftIndex = 1; shiftIndex < layerTotal; ++shiftIndex)
                    remap[(int)controllerIndex, shiftIndex] = kernelRemap1.DeepClone(controllerType);
                // kernelRemap1 itself stays blank until this call fills in the main layer's
                // unmaps; the layers hold clones taken before it.
                PreparePeripheralKernelRemap(controllerIndex, ref kernelRemap1, bindingCollection, controllerProfileInfo, ref unmappingPresent, ref skippedAdvancedMapping, ref controllerProfile.FeatureFlags, isAdvancedMappingFeatureUnlocked, traceWriteTag);
                // When the main layer has any bit set, its record is copied into every layer. Each
                // shift layer then starts from the main unmaps and can add to them or clear them.
                if (IsPeripheralHardwareMappingPresent(ref kernelRemap1))
                {
                    remap[(int)controllerIndex, 0] = kernelRemap1.DeepClone(controllerType);
                    for (int shiftIndex = 1; shiftIndex < layerTotal; ++shiftIndex)
                        remap[(int)controllerIndex, shiftIndex] = kernelRemap1.DeepClone(controllerType);
                }
                // Both flags are declared once for the whole loop, so once a layer raises one, it
                // stays raised for all later layers.
                bool unmappingShiftPresent = false;
                bool hardwareShiftPresent = false;
                for (int i = 0; i < bindingCollection.ShiftXBBindingCollections.Count; ++i)
                {
                    // Shift collection i maps to layer i + 1. Collections that fall beyond
                    // layerTotal − 1 are ignored; for example, with layerTotal 3, only the first
                    // two collections are used.
                    if (i + 1 < layerTotal)
                    {
                        // The layer is worked on as a clone of its current record, which is either
                        // the main copy or the blank copy.
                        BelsaZo.JALRALIA_KERNEL_REMAP kernelRemap2 = remap[(int)controllerIndex, i + 1].DeepClone(controllerType);
                        PreparePeripheralShiftKernelRemap(controllerIndex, (byte)(i + 1), ref kernelRemap2, bindingCollection.ShiftXBBindingCollections[i], controllerProfileInfo, ref unmappingShiftPresent, ref hardwareShiftPresent, ref skippedAdvancedMapping, ref controllerProfile.FeatureFlags, isAdvancedMappingFeatureUnlocked, traceWriteTag);
                        // The result is stored if it has any bit, if any layer so far cleared an
                        // inherited bit, or if its presence differs from the main layer's. It is
                        // left unstored only when neither it nor the main layer has any bit, in
                        // which case the earlier blank clone stays in place.
                        if (IsPeripheralHardwareMappingPresent(ref kernelRemap2) | hardwareShiftPresent || IsPeripheralHardwareMappingPresent(ref kernelRemap2) != IsPeripheralHardwareMappingPresent(ref kernelRemap1))
                            remap[(int)controllerIndex, i + 1] = kernelRemap2.DeepClone(controllerType);
                    }
                }
                // Shift unmaps count toward the caller's unmappingPresent, and they can only raise
                // it.
                unmappingPresent |= unmappingShiftPresent;
            }
        }

        /// <summary>
        /// Returns true when any keyboard byte, the mouse button word or any consumer byte is
        /// nonzero, meaning the record unmaps at least one input.
        /// </summary>
        private static bool IsPeripheralHardwareMappingPresent(
          ref BelsaZo.JALRALIA_KERNEL_REMAP newKernelRemap)
        {
            return newKernelRemap.Keyboard.UnmappedKeys.Any(x => x != 0) || newKernelRemap.Mouse.UnmappedButtons > 0 || newKernelRemap.Consumer.UnmappedButtons.Any(x => x != 0);
        }
    }
}
