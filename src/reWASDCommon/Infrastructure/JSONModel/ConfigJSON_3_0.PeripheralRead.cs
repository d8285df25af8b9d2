/*
 * The 3.0 reader for one layer of a keyboard or mouse device: the keys with a one-key mask and
 * their activators, the keys the hardware part switches off, and for a mouse its stick settings
 * and the mouse stick and wheel mappings. It reads what the peripheral writer
 * (WriteBasePeripheralBindingCollection, WritePeripheralButtonHardware, WriteMouseStickHardware)
 * writes.
 */
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using ActivatorType = reWASDCommon.Enums.ActivatorType;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// deviceIndex is the device's id less one, so its masks and hardware mappings are the
        /// ones naming device id deviceIndex + 1. masks and mappings are those of this layer
        /// (currShift null for the main layer). True when anything was read.
        /// </summary>
        private bool ReadBasePeripheralBindingCollection(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, byte groupIndex, byte deviceIndex, bool isMouse,
            BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators,
            ref List<reWASDConfigJSON_3_0.Mask> masks, ref List<reWASDConfigJSON_3_0.Mapping> mappings, reWASDConfigJSON_3_0.ShiftShift currShift)
        {
            if (bindings == null || rewasdJson == null)
            {
                return false;
            }

            var isRead = false;
            var deviceId = deviceIndex + 1;
            var hardwareList = JsonGetDevicesHardwareList(ref rewasdJson, false);
            var device = hardwareList?.Find(x => x.Id == deviceId);
            var isMouseDevice = device?.Name == "mouse";

            var createOnDemand = bindings.ControllerBindings.CreateOnDemand;
            bindings.ControllerBindings.CreateOnDemand = true;

            foreach (var mask in masks ?? new List<reWASDConfigJSON_3_0.Mask>())
            {
                var set = mask.MaskMask?.Set;
                if (set?.Count != 1 || set[0].DeviceId != deviceId)
                {
                    continue;
                }

                var maskMappings = mappings?.FindAll(x => x.Condition?.Mask?.Id == mask.MaskMask.Id);
                if (!(maskMappings?.Count > 0))
                {
                    continue;
                }

                // The mouse stick and wheel go through the gamepad writer, so their ids are
                // GamepadButton values; mouse keys are stored from 1 (table entry 248 on).
                var gamepadButton = (GamepadButton)set[0].ButtonId;
                if (isMouseDevice && (gamepadButton.IsMouseStick() || gamepadButton.IsMouseScroll()))
                {
                    var description = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                    if (description == null)
                    {
                        continue;
                    }

                    bindings[gamepadButton] = new XBBinding(bindings, description, description);
                    var single = maskMappings.Find(x => x.Condition.Mask.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Single);
                    ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, single, gamepadButton, description, "");
                    ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, maskMappings, gamepadButton, description);
                    isRead = true;
                    continue;
                }

                var keyScanCode = GetPeripheralKeyScanCode(set[0].ButtonId, isMouseDevice);
                if (keyScanCode == null)
                {
                    continue;
                }

                bindings.ControllerBindings[keyScanCode] = new XBBinding(bindings, keyScanCode);
                foreach (var mapping in maskMappings)
                {
                    var activatorType = ConvertActivatorType(mapping.Condition.Mask.Activator?.Type);
                    if (activatorType == ActivatorType.Single)
                    {
                        ReadPeripheralButtonSingleActivator(ref rewasdJson, ref bindings, mapping, keyScanCode, "");
                    }
                    else
                    {
                        ReadPeripheralButtonOtherActivator(ref rewasdJson, bindings, mapping, activatorType, keyScanCode);
                    }
                }

                isRead = true;
            }

            // Keys the hardware part switches off on this device and layer.
            foreach (var mapping in mappings ?? new List<reWASDConfigJSON_3_0.Mapping>())
            {
                if (mapping.Condition?.Hardware?.DeviceId != deviceId || mapping.Hardware?.Unmap != true)
                {
                    continue;
                }

                var keyScanCode = GetPeripheralKeyScanCode(mapping.Condition.Hardware.ButtonId, isMouseDevice);
                if (keyScanCode != null)
                {
                    bindings.ControllerBindings[keyScanCode].RemapedTo = GamepadButtonDescription.Unmapped;
                    isRead = true;
                }
            }

            bindings.ControllerBindings.CreateOnDemand = createOnDemand;

            if (isMouse && isMouseDevice)
            {
                reWASDConfigJSON_3_0.StickClass stickClass;
                if (currShift == null)
                {
                    var deviceDefault = JsonGetDeviceHardwareDefault(ref device, false);
                    stickClass = deviceDefault == null ? null : JsonGetDeviceHardwareStickClass(ref deviceDefault, false);
                }
                else
                {
                    var deviceShift = JsonGetDeviceHardwareShift(ref device, (int)currShift.Id, false);
                    stickClass = deviceShift == null ? null : JsonGetDeviceHardwareStickClass(ref deviceShift, false);
                }

                if (stickClass != null)
                {
                    ReadMouseStickSettings(bindings.MouseDirectionalGroup, ref stickClass);
                    isRead = true;
                }
            }

            return isRead;
        }

        /// <summary>
        /// Keyboard ids are scan code table indexes; mouse ids count from 1 at entry 248. Ids past
        /// the table give null.
        /// </summary>
        private static KeyScanCodeV2 GetPeripheralKeyScanCode(long buttonId, bool isMouse)
        {
            var index = isMouse ? buttonId + 248 - 1 : buttonId;
            if (index <= 0 || index > KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1)
            {
                return null;
            }

            return KeyScanCodeV2.SCAN_CODE_TABLE[index];
        }

        private static ActivatorType ConvertActivatorType(reWASDConfigJSON_3_0.ActivatorType? activatorType)
        {
            switch (activatorType)
            {
                case reWASDConfigJSON_3_0.ActivatorType.Long:
                    return ActivatorType.Long;
                case reWASDConfigJSON_3_0.ActivatorType.Double:
                    return ActivatorType.Double;
                case reWASDConfigJSON_3_0.ActivatorType.Triple:
                    return ActivatorType.Triple;
                case reWASDConfigJSON_3_0.ActivatorType.Start:
                    return ActivatorType.Start;
                case reWASDConfigJSON_3_0.ActivatorType.Release:
                    return ActivatorType.Release;
                default:
                    return ActivatorType.Single;
            }
        }

        /// <summary>
        /// A long, double, triple, start or release press of a key, stored only when it maps to a
        /// key or holds a valid macro, as the gamepad reader stores them.
        /// </summary>
        private void ReadPeripheralButtonOtherActivator(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, BaseXBBindingCollection bindings,
            reWASDConfigJSON_3_0.Mapping mapping, ActivatorType activatorType, KeyScanCodeV2 keyScanCode)
        {
            MacroSequence macroSequence = null;
            BaseRewasdMapping mappedKey = null;
            reWASDConfigJSON_3_0.JumpToLayer jumpToLayer = null;
            var turbo = false;
            var toggle = false;
            var description = "";

            ReadOtherActivators(ref rewasdJson, activatorType, mapping, GamepadButton.BTN_EMPTY, ref macroSequence, ref mappedKey, ref jumpToLayer, ref turbo, ref toggle, ref description);
            macroSequence?.FixMacroSequenceKeys();

            if (mappedKey == null && (macroSequence == null || !macroSequence.IsMacroSequenceValid()))
            {
                return;
            }

            var activator = new ActivatorXBBinding(GamepadButton.BTN_EMPTY, activatorType, macroSequence, mappedKey, description);
            activator.SetIsTurboLocal(turbo);
            activator.SetIsToggleLocal(toggle);
            if (jumpToLayer != null && jumpToLayer.Layer >= 0 && jumpToLayer.Layer <= 4)
            {
                activator.JumpToShift = (int)jumpToLayer.Layer;
            }

            bindings.ControllerBindings[keyScanCode].ActivatorXBBindingDictionary[activatorType] = activator;
        }
    }
}
