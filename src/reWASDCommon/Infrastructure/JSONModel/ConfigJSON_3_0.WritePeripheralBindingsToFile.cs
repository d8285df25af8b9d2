/*
 * Writes the bindings of one keyboard or mouse device into the JSON 3.0 config model held by
 * ConfigJSON_3_0, returning false and tracing a message at the first step that fails. It first
 * resolves the JSON root, device list and hardware list. From the base bindings, every shift layer
 * and the shift modifiers, it then works out which peripheral kinds are in use: standard keyboard,
 * multimedia keyboard, digital mouse and analog mouse. For each kind in use it obtains a hardware
 * entry and applies keyboard repeat and mouse settings, then appends single-button masks for keys
 * and for mouse stick or scroll buttons, numbering them from the caller's maskCounter. Binding
 * collections are written only after all masks, and the hardware bindings follow in the same layer
 * order.
 */
using XBEliteWPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// groupIndex and deviceIndex locate the device within the config. maskCounter is passed by
        /// ref, so numbering continues across calls; on return it holds the next free mask number,
        /// even when false is returned midway. Returns true both when everything was written and
        /// when the bindings need no peripheral output at all.
        /// </summary>
        private bool WritePeripheralBindingsToFile(byte groupIndex, byte deviceIndex, bool isMouse, ref uint maskCounter, reWASDCommon.Enums.ControllerFamily controllerFamily, XBEliteWPF.Infrastructure.KeyBindingsModel.MainXBBindingCollection bindings, XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators.ShiftModificatorDictionary shiftModificators)
        {
            // Each accessor below is called with true, and a null from any of them aborts the
            // whole write before anything device-specific is done.
            reWASDConfigJSON_3_0.RewasdJson json = JsonGet(true);
            if (json == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral object is NULL (error, skip saving config file)");
                return false;
            }

            reWASDConfigJSON_3_0.Devices devices = JsonGetDevices(ref json, true);
            if (devices == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral devices is NULL (error, skip saving config file)");
                return false;
            }

            List<reWASDConfigJSON_3_0.HardwareDevice> hardwareListPeripheral = JsonGetDevicesHardwareList(ref json, true);
            if (hardwareListPeripheral == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json peripheral hardware is NULL (error, skip saving config file)");
                return false;
            }

            // bindings is dereferenced from here on, so a null collection fails the write instead
            // of being treated as empty.
            if (bindings == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: peripheral binding is NULL (error, skip saving config file)");
                return false;
            }

            // Only the Keyboard and Mouse families are accepted; any other family fails here
            // rather than being written as a peripheral.
            if (controllerFamily != reWASDCommon.Enums.ControllerFamily.Keyboard && controllerFamily != reWASDCommon.Enums.ControllerFamily.Mouse)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: wrong peripheral type");
                return false;
            }

            // Digital mouse use counts if the base layer or any shift layer reports digital mouse
            // controller bindings; the Count > 0 tests just skip Any on an empty shift list.
            bool hasMouseDigital = bindings.IsControllerBindingsMouseDigitalPresent || ((bindings.ShiftXBBindingCollections.Count > 0) && bindings.ShiftXBBindingCollections.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection x) => x.IsControllerBindingsMouseDigitalPresent));
            // Analog mouse use is true when a mouse direction or scroll button is either virtually
            // mapped by some activator or explicitly unmapped, in the base layer or any shift
            // layer. It is also true when the mouse directional group itself is unmapped in any
            // layer. Unmapping alone is therefore enough to need the mouse hardware entry.
            bool hasMouseAnalog = bindings.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding x) => (XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseDirection(x.GamepadButton) || XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseScroll(x.GamepadButton)) && (x.IsAnyActivatorVirtualMappingPresent || x.IsUnmapped))
                || ((bindings.ShiftXBBindingCollections.Count > 0) && bindings.ShiftXBBindingCollections.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection col) => col.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding item) => (XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseDirection(item.GamepadButton) || XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseScroll(item.GamepadButton)) && (item.IsAnyActivatorVirtualMappingPresent || item.IsUnmapped))))
                || bindings.MouseDirectionalGroup.IsUnmapped
                || ((bindings.ShiftXBBindingCollections.Count > 0) && bindings.ShiftXBBindingCollections.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection col) => col.MouseDirectionalGroup.IsUnmapped));
            // System keys are grouped with standard keys, so either kind of binding selects the
            // standard keyboard entry.
            bool hasKeyboardStandard = bindings.IsControllerBindingsKeyboardStandartPresent || bindings.IsControllerBindingsKeyboardSystemPresent || ((bindings.ShiftXBBindingCollections.Count > 0) && bindings.ShiftXBBindingCollections.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection x) => x.IsControllerBindingsKeyboardStandartPresent || x.IsControllerBindingsKeyboardSystemPresent));
            bool hasKeyboardConsumer = bindings.IsControllerBindingsKeyboardConsumerPresent || ((bindings.ShiftXBBindingCollections.Count > 0) && bindings.ShiftXBBindingCollections.Any((XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection x) => x.IsControllerBindingsKeyboardConsumerPresent));
            // Shift modifiers triggered by a key scan code need the matching hardware even when no
            // binding uses that category; null modifier slots are ignored.
            bool hasShiftKeyboardStandard = shiftModificators.Any((System.Collections.Generic.KeyValuePair<reWASDCommon.Enums.ShiftModificatorNum, XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator> x) => (x.Value != null) && x.Value.IsKeyScanCode && x.Value.KeyScanCode.IsCategoryKeyboardStandartOrSystem);
            bool hasShiftKeyboardConsumer = shiftModificators.Any((System.Collections.Generic.KeyValuePair<reWASDCommon.Enums.ShiftModificatorNum, XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator> x) => (x.Value != null) && x.Value.IsKeyScanCode && x.Value.KeyScanCode.IsCategoryKeyboardConsumer);
            // Mouse-button shift modifiers count only when isMouse is set, so on a keyboard device
            // they never request a mouse entry.
            bool hasShiftMouseDigital = isMouse && shiftModificators.Any((System.Collections.Generic.KeyValuePair<reWASDCommon.Enums.ShiftModificatorNum, XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator> x) => (x.Value != null) && x.Value.IsKeyScanCode && x.Value.KeyScanCode.IsCategoryMouseDigital);
            // With no category in use nothing is written and the call still succeeds; the mask and
            // shift lists are not even fetched.
            if (!hasMouseDigital && !hasMouseAnalog && !hasKeyboardStandard && !hasKeyboardConsumer && !hasShiftKeyboardStandard && !hasShiftKeyboardConsumer && !hasShiftMouseDigital)
            {
                return true;
            }

            // Base bindings always request the standard keyboard entry. A shift modifier alone
            // requests it only when the hardware list has no keyboard entry of type Standard yet.
            if (hasKeyboardStandard || (hasShiftKeyboardStandard && !hardwareListPeripheral.Exists((reWASDConfigJSON_3_0.HardwareDevice x) => x.Name.ToString() == "keyboard" && x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Standard)))
            {
                // Sub-indices are derived from the device index: deviceIndex 2 gives 21 for the
                // standard keyboard, 22 for multimedia and 23 for the mouse. The byte cast keeps
                // only the low 8 bits, so the values stay unwrapped only up to deviceIndex 25; for
                // example, 26 gives 261, which becomes 5.
                reWASDConfigJSON_3_0.HardwareDevice peripheralHardware = GetPeripheralHardware(ref json, groupIndex, (byte)(deviceIndex * 10 + 1), "keyboard", reWASDConfigJSON_3_0.HardwareDeviceType.Standard, true);
                if (peripheralHardware == null)
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device failed");
                    return false;
                }

                // Keyboard repeat settings are copied onto this entry only when the repeat rate
                // differs from Native, and mouse settings only when they differ from the defaults.
                // The same pair is applied to every hardware entry this method requests.
                if ((bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native) && !WriteKeyboardSettings(peripheralHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                    return false;
                }

                if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(peripheralHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                    return false;
                }
            }

            // Consumer keys follow the same pattern but use a separate keyboard entry of type
            // Multimedia with sub-index deviceIndex*10+2.
            if (hasKeyboardConsumer || (hasShiftKeyboardConsumer && !hardwareListPeripheral.Exists((reWASDConfigJSON_3_0.HardwareDevice x) => x.Name.ToString() == "keyboard" && x.Type == reWASDConfigJSON_3_0.HardwareDeviceType.Multimedia)))
            {
                reWASDConfigJSON_3_0.HardwareDevice multimediaHardware = GetPeripheralHardware(ref json, groupIndex, (byte)(deviceIndex * 10 + 2), "keyboard", reWASDConfigJSON_3_0.HardwareDeviceType.Multimedia, true);
                if (multimediaHardware == null)
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device failed");
                    return false;
                }

                if ((bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native) && !WriteKeyboardSettings(multimediaHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                    return false;
                }

                if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(multimediaHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                    return false;
                }
            }

            // The mouse entry is requested with a null type, so the existence check matches by
            // name alone. Mouse use in bindings always requests it; a mouse-button shift modifier
            // requests it only when no mouse entry exists.
            if (hasMouseDigital | hasMouseAnalog || (hasShiftMouseDigital && !hardwareListPeripheral.Exists((reWASDConfigJSON_3_0.HardwareDevice x) => x.Name.ToString() == "mouse")))
            {
                reWASDConfigJSON_3_0.HardwareDevice mouseHardware = GetPeripheralHardware(ref json, groupIndex, (byte)(deviceIndex * 10 + 3), "mouse", null, true);
                if (mouseHardware == null)
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: get peripheral device failed");
                    return false;
                }

                if ((bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native) && !WriteKeyboardSettings(mouseHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                    return false;
                }

                if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(mouseHardware, bindings))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                    return false;
                }
            }

            // The mask list is fetched only after the hardware entries, and it is passed by ref to
            // every mask writer below.
            List<reWASDConfigJSON_3_0.Mask> maskListPeripheral = JsonGetMaskList(ref json, true);
            if (maskListPeripheral == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral masks failed");
                return false;
            }

            List<reWASDConfigJSON_3_0.Shift> shiftListPeripheral = JsonGetShiftList(ref json, true);
            if (shiftListPeripheral == null)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral shifts failed");
                return false;
            }

            // Base-layer key and mouse-button masks. A binding is skipped if its scan code is
            // outside the keyboard and digital mouse categories, if it has neither a peripheral
            // mapping nor an activator description, or if its category yields an invalid device
            // index.
            foreach (ControllerBinding controllerBinding in bindings.ControllerBindings)
            {
                if (!controllerBinding.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypesOrMouseDigital)
                {
                    continue;
                }

                if (!IsPeripheralMappingExist(controllerBinding) && !controllerBinding.XBBinding.IsAnyActivatorDescriptionPresent)
                {
                    continue;
                }

                // The mask's device index is derived from deviceIndex together with the scan
                // code's category, not from deviceIndex alone.
                int deviceN = CalculatePeripheralDeviceIndex(deviceIndex, controllerBinding.XBBinding.KeyScanCode.KeyScanCodeCategory);
                if (!IsValidPeripheralDeviceIndex(deviceN))
                {
                    continue;
                }

                // Each mask takes the current maskCounter as its number. The counter advances only
                // after a successful add, so added masks are numbered without gaps. This base loop
                // does no duplicate check.
                if (!JsonAddPeripheralSingleButtonMask(controllerFamily, (byte)deviceN, ref maskListPeripheral, maskCounter, controllerBinding.XBBinding.KeyScanCode))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral mask failed");
                    return false;
                }

                maskCounter++;
            }

            System.Collections.Generic.List<XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection> listOfCollections = bindings.ShiftXBBindingCollections;
            if (listOfCollections.Count > 0)
            {
                // One MaskItemCondition is reused for every shift binding. Its fields are
                // reassigned before each comparison, and the duplicate test reads their current
                // values; the initial NoMap scan code is never compared.
                MaskItemCondition tempItem = new MaskItemCondition(deviceIndex, XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoMap, controllerFamily);
                foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection FinalBinding in listOfCollections)
                {
                    // Shift-layer controller bindings go through the same three filters as the
                    // base loop before the duplicate check.
                    foreach (ControllerBinding shiftControllerBinding in FinalBinding.ControllerBindings)
                    {
                        if (!shiftControllerBinding.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypesOrMouseDigital)
                        {
                            continue;
                        }

                        if (!IsPeripheralMappingExist(shiftControllerBinding) && !shiftControllerBinding.XBBinding.IsAnyActivatorDescriptionPresent)
                        {
                            continue;
                        }

                        int deviceN = CalculatePeripheralDeviceIndex(deviceIndex, shiftControllerBinding.XBBinding.KeyScanCode.KeyScanCodeCategory);
                        if (!IsValidPeripheralDeviceIndex(deviceN))
                        {
                            continue;
                        }

                        tempItem.ControllerFamilyIndex = (byte)deviceN;
                        tempItem.KeyScanCode = shiftControllerBinding.XBBinding.KeyScanCode;
                        // If _maskItemConditionDictionary already holds a condition with this scan
                        // code and device index, no mask is added and maskCounter stays unchanged.
                        if (_maskItemConditionDictionary.Values.Count((XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition x) => x.KeyScanCode == tempItem.KeyScanCode && (x.ControllerFamilyIndex == tempItem.ControllerFamilyIndex)) != 0)
                        {
                            continue;
                        }

                        if (!JsonAddPeripheralSingleButtonMask(controllerFamily, (byte)deviceN, ref maskListPeripheral, maskCounter, shiftControllerBinding.XBBinding.KeyScanCode))
                        {
                            JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral shift mask failed");
                            return false;
                        }

                        maskCounter++;
                    }
                }
            }

            // Base-layer analog mouse masks. Only mouse stick or scroll buttons qualify, and only
            // if they have a mapping, a zero-rumble entry or an activator description. They are
            // written as gamepad-button masks on the device index of the MouseAnalog category.
            foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding xbBinding in bindings)
            {
                if ((!XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseStick(xbBinding.GamepadButton) && !XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseScroll(xbBinding.GamepadButton)) || (!IsMappingExist(xbBinding, true) && !IsZeroRumbleExist(xbBinding) && !xbBinding.IsAnyActivatorDescriptionPresent))
                {
                    continue;
                }

                int deviceN = CalculatePeripheralDeviceIndex(deviceIndex, reWASDCommon.Infrastructure.Enums.KeyScanCodeCategory.MouseAnalog);
                if (!IsValidPeripheralDeviceIndex(deviceN))
                {
                    continue;
                }

                if (!JsonAddGamepadSingleButtonMask((byte)deviceN, ref maskListPeripheral, maskCounter, xbBinding.GamepadButton))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mask failed");
                    return false;
                }

                maskCounter++;
            }

            if (listOfCollections.Count > 0)
            {
                // The analog device index does not depend on the binding, so it is computed once.
                // Its validity is still tested per binding, and if it is invalid every shift
                // binding is skipped.
                int deviceN = CalculatePeripheralDeviceIndex(deviceIndex, reWASDCommon.Infrastructure.Enums.KeyScanCodeCategory.MouseAnalog);
                // The reused condition is tagged Gamepad because these masks are gamepad-button
                // masks; BTN_CONNECT is only its initial button and is replaced before the first
                // comparison.
                XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition tempItem = new XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition((byte)deviceN, reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_CONNECT)
                {
                    ControllerFamily = reWASDCommon.Enums.ControllerFamily.Gamepad
                };
                foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection FinalBinding in listOfCollections)
                {
                    foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding shiftXBBinding in FinalBinding)
                    {
                        if ((!XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseStick(shiftXBBinding.GamepadButton) && !XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseScroll(shiftXBBinding.GamepadButton)) || (!IsMappingExist(shiftXBBinding, true) && !IsZeroRumbleExist(shiftXBBinding) && !shiftXBBinding.IsAnyActivatorDescriptionPresent))
                        {
                            continue;
                        }

                        tempItem.GamepadButton = shiftXBBinding.GamepadButton;
                        // Duplicates are matched by gamepad button and device index against
                        // _maskItemConditionDictionary.
                        if (_maskItemConditionDictionary.Values.Count((XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCondition x) => x.GamepadButton == tempItem.GamepadButton && (x.ControllerFamilyIndex == tempItem.ControllerFamilyIndex)) != 0 || !IsValidPeripheralDeviceIndex(deviceN))
                        {
                            continue;
                        }

                        if (!JsonAddGamepadSingleButtonMask((byte)deviceN, ref maskListPeripheral, maskCounter, shiftXBBinding.GamepadButton))
                        {
                            JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shift mask failed");
                            return false;
                        }

                        maskCounter++;
                    }
                }
            }

            // Every layer is written with the full shiftModificators set. The first failure
            // returns false, and nothing this method has already added is removed.
            if (!WriteBasePeripheralBindingCollection(controllerFamily, groupIndex, deviceIndex, isMouse, bindings, shiftModificators))
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral bindings failed");
                return false;
            }

            if (listOfCollections.Count > 0)
            {
                foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection FinalBinding in listOfCollections)
                {
                    if (!WriteBasePeripheralBindingCollection(controllerFamily, groupIndex, deviceIndex, isMouse, FinalBinding, shiftModificators))
                    {
                        JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral shift bindings failed");
                        return false;
                    }
                }
            }

            // Hardware bindings take deviceIndex directly, unlike the masks, which use the
            // category-derived index.
            if (!WritePeripheralHardware(deviceIndex, bindings))
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral HW bindings failed");
                return false;
            }

            if (listOfCollections.Count > 0)
            {
                foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftXBBindingCollection FinalBinding in listOfCollections)
                {
                    if (!WritePeripheralHardware(deviceIndex, FinalBinding))
                    {
                        JalraLia.NET.Common.Utils.Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing peripheral shift HW bindings failed");
                        return false;
                    }
                }
            }

            // Reached only after every layer's bindings and hardware bindings were written.
            return true;
        }
    }
}
