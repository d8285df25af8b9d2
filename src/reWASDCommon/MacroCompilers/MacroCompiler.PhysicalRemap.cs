/*
 * Remaps the profile compiler plays as macros on a physical controller: the four extra slots of an
 * Xbox Elite or Sony-touchpad gamepad (paddles, touchpad directions) when no virtual gamepad takes
 * the pad's input, and the wheel of the mouse built into an Azeron Cyro.
 */
using System.Collections.Generic;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Sources of the four extra slots (12 to 15): the Elite paddles, or the touchpad
        /// directions a Sony-touchpad pad reports in the same slots. GetGamepadButtonIndex gives a
        /// slot only to the ones the controller type has.
        /// </summary>
        private static readonly GamepadButton[] PhysicalExtraSlotButtons =
        {
            GamepadButton.BTN_LEFT_UPPER_PADDLE, GamepadButton.BTN_RIGHT_UPPER_PADDLE,
            GamepadButton.BTN_LEFT_LOWER_PADDLE, GamepadButton.BTN_RIGHT_LOWER_PADDLE,
            GamepadButton.BTN_TRACKPAD_1_UP, GamepadButton.BTN_TRACKPAD_1_DOWN,
            GamepadButton.BTN_TRACKPAD_1_LEFT, GamepadButton.BTN_TRACKPAD_1_RIGHT
        };

        /// <summary>
        /// For a physical Xbox Elite or Sony-touchpad gamepad that stays physical. The physical
        /// report has no place for the extra slots, so a slot the layer's hardware remap sends as
        /// a button is played by a macro instead: while the slot's virtual global button of that
        /// layer is held, the target button is held on this same controller. The slot's remap
        /// entry is then cleared. A paddle sent as a paddle (XBUtils.IsPaddleRemaped false; a
        /// touchpad direction counts as the paddle whose slot it takes) and a target past the
        /// digital buttons stay as they are. Returns false on invalid input, when no virtual
        /// global button is left, or when a macro does not fit.
        /// </summary>
        private static bool RemapPaddlesOnPhysical(int layersCount, ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, MainXBBindingCollection bindingCollection,
            ref uint macroCounter, ref List<byte[]> slotMacroList, ControllerTypeEnum controllerType, byte controllerIndex,
            ref uint currentMacroIndex, ref uint totalMacroSizeError)
        {
            if (bindingCollection == null || controllerIndex >= 15 || !controllerType.IsGamepad())
            {
                Tracer.TraceWrite("RemapPaddlesOnPhysical: invalid parameters");
                return false;
            }

            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);

            for (int modeIndex = 0; modeIndex < layersCount; modeIndex++)
            {
                foreach (GamepadButton sourceButton in PhysicalExtraSlotButtons)
                {
                    int slot = GetGamepadButtonIndex(sourceButton, controllerType, false);
                    if (slot < 12 || slot > 15)
                    {
                        continue;
                    }

                    // A remap value is the destination button index plus one; 0 sends nothing.
                    byte remapValue = remap[controllerIndex, modeIndex].Gamepad.Buttons[slot];
                    if (remapValue == 0 || remapValue > 35)
                    {
                        continue;
                    }

                    byte destinationButtonIndex = (byte)(remapValue - 1);
                    GamepadButtonDescription destinationButton = XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)destinationButtonIndex, controllerType);
                    if (destinationButton == null || !XBUtils.IsPaddleRemaped(UtilsCommon.ConvertTrackPadDirectionToPaddle(sourceButton), destinationButton.Button))
                    {
                        continue;
                    }

                    VirtualGlobalDigitalButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
                        new AssociatedControllerButtonCompiler(sourceButton), GetMappingsLayer((byte)modeIndex), true);
                    if (virtualGlobalButton == null || !virtualGlobalButton.IsValid())
                    {
                        Tracer.TraceWrite($"RemapPaddlesOnPhysical: GetVirtualGlobalButton failed. Gamepad [{controllerType.GetLetter()} {controllerIndex}: {sourceButton}] layer {modeIndex}");
                        return false;
                    }

                    // The same press and release as a virtual gamepad button, sent to this
                    // controller's own bitmask instead of the virtual gamepad's.
                    byte[] pressMacro = { (byte)REWASD_MACRO_COMMAND.command_x5A, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), destinationButtonIndex, 0x00 };
                    byte[] releaseMacro = { (byte)REWASD_MACRO_COMMAND.command_x5B, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), destinationButtonIndex, 0x00 };

                    // The layer's own binding carries the feature flags its hardware remap set; a
                    // shift without one inherits the main binding.
                    XBBinding binding = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count
                        ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(sourceButton) ?? bindingCollection.TryGetValue(sourceButton)
                        : bindingCollection.TryGetValue(sourceButton);
                    uint featureFlags = binding != null && binding.FeatureFlags != 0 ? binding.FeatureFlags : 32u;

                    if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref pressMacro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                        virtualGlobalButton.VirtualGlobalButtonIndex + 1, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, "(PaddleOnPhysical)"))
                    {
                        Tracer.TraceWrite("RemapPaddlesOnPhysical: TotalMacroSizeError!");
                        return false;
                    }

                    remap[controllerIndex, modeIndex].Gamepad.Buttons[slot] = 0;
                    SetRemapFlagButtons(ref remap[controllerIndex, modeIndex].Gamepad.Flags);
                }
            }

            return true;
        }

        /// <summary>
        /// For the mouse built into an Azeron Cyro. Its wheel is unmapped in the driver in every
        /// layer, and each wheel notch is sent again as one notch (120) of the virtual mouse wheel,
        /// the bytes a one-key mapping of the wheel compiles to. A wheel direction the config maps
        /// or unmaps itself gets no such macro, so it does not scroll as well. Returns false on an
        /// invalid index or when a macro does not fit.
        /// </summary>
        private static bool MouseScrollToVirtualMouseScroll(byte controllerIndex, ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ConfigDataAnalyzer configDataAnalyzer, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            if (controllerIndex >= 15)
            {
                Tracer.TraceWrite("MouseScrollToVirtualMouseScroll: invalid controller index");
                return false;
            }

            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);
            ControllerInfo controllerInfo = configDataAnalyzer.FindControllerInfo(controllerIndex, 0, ControllerTypeEnum.Mouse);

            foreach (KeyScanCodeV2 wheel in new[] { KeyScanCodeV2.MouseWheelUp, KeyScanCodeV2.MouseWheelDown, KeyScanCodeV2.MouseWheelLeft, KeyScanCodeV2.MouseWheelRight })
            {
                int mouseButton = (int)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(wheel);

                for (int layerIndex = 0; layerIndex < configDataAnalyzer.LayerTotal; layerIndex++)
                {
                    remap[controllerIndex, layerIndex].Mouse.UnmappedButtons |= (ushort)(1 << mouseButton);
                }

                if (controllerInfo != null && controllerInfo.DigitalButtonInfoList.Exists(x => x.ControllerButton.IsKeyScanCode && ReferenceEquals(x.ControllerButton.KeyScanCode, wheel)
                        && (x.IsAnyVirtualMappingPresent || x.IsAnyJumpToLayerPresent || x.IsHwRemappedOrUnmapped)))
                {
                    continue;
                }

                // Mouse-analog key bytes from 0xF0 map onto virtual mouse commands from 66, so the
                // wheel keys 244 to 247 give 70 to 73.
                byte virtualMouseCommand = (byte)(KeyScanCodeV2.GetIndex(wheel) - 0xF0 + 66);
                byte[] pressMacro = { 150, 79, 120, 0, virtualMouseCommand, 79 };
                byte[] releaseMacro = new byte[1];

                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref pressMacro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                    (uint)(mouseButton + 1), controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 202, 0, 0, 32u, false, "(MouseScrollToVirtualMouseScroll)"))
                {
                    Tracer.TraceWrite("MouseScrollToVirtualMouseScroll: TotalMacroSizeError!");
                    return false;
                }
            }

            return true;
        }
    }
}
