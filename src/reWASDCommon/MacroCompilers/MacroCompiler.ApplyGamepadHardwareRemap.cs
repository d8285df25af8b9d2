/*
 * Writes per-button remap bytes into the Gamepad.Buttons array of a caller-owned
 * JALRALIA_KERNEL_REMAP and reports whether the touchpad tap or gyro tilt bindings are unmapped.
 * ApplyGamepadHardwareRemap maps a button to a fixed array slot. Many slots are written only when
 * a ControllerTypeEnum predicate accepts the controller, and otherwise the map is left unchanged.
 * The two Is...Unmapped checks read a MainXBBindingCollection for either the base layer or a shift
 * layer chosen by modeIndex. A shift layer that carries no mapping of its own falls back to the
 * base layer's unmapped state.
 */
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Takes the map by ref so the write lands in the caller's struct. It returns true only
        /// when a slot was written. Slots used are 0–10 and 11 for the numbered buttons, 12–15 for
        /// paddles, 20 for BUTTON_13, 26–27 for triggers and 28–31 for the d-pad. Some slots are
        /// shared between cases, so two buttons can target the same byte.
        /// </summary>
        private static bool ApplyGamepadHardwareRemap(ref JALRALIA_KERNEL_REMAP newXboxMap, GamepadButton button, byte remapValue, ControllerTypeEnum controllerType)
        {
            // Stays false for any button without a case below and for gated cases whose controller
            // test fails, so the caller can tell that nothing was written.
            var isRemapApplied = false;

            switch (button)
            {
                // BUTTON_1 through BUTTON_10 are written for every controller type, with button N
                // going to index N-1 (for example, BUTTON_4 goes to index 3).
                case GamepadButton.BUTTON_1:
                    newXboxMap.Gamepad.Buttons[0] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_2:
                    newXboxMap.Gamepad.Buttons[1] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_3:
                    newXboxMap.Gamepad.Buttons[2] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_4:
                    newXboxMap.Gamepad.Buttons[3] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_5:
                    newXboxMap.Gamepad.Buttons[4] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_6:
                    newXboxMap.Gamepad.Buttons[5] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_7:
                    newXboxMap.Gamepad.Buttons[6] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_8:
                    newXboxMap.Gamepad.Buttons[7] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_9:
                    newXboxMap.Gamepad.Buttons[8] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_10:
                    newXboxMap.Gamepad.Buttons[9] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BUTTON_11:
                    // BUTTON_11 is written to index 10 for every type except
                    // SonyDualshock3Adapter, for which the method returns false.
                    if (controllerType != ControllerTypeEnum.SonyDualshock3Adapter)
                    {
                        newXboxMap.Gamepad.Buttons[10] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                case GamepadButton.BUTTON_12:
                    // Two separate tests both target index 11. A type passing either one sets the
                    // slot, and passing both just writes the same value twice.
                    if (controllerType.IsNintendoSwitch())
                    {
                        newXboxMap.Gamepad.Buttons[11] = remapValue;
                        isRemapApplied = true;
                    }
                    if ((controllerType.IsGoogle()) ||
                        (controllerType.IsGeneric14B()) ||
                        (controllerType.IsSwitchOnlineN64()) ||
                        (controllerType.IsSega()))
                    {
                        newXboxMap.Gamepad.Buttons[11] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                case GamepadButton.BUTTON_13:
                    // BUTTON_13 goes to index 20 rather than the next free number, because indices
                    // 12–15 are written by the paddle cases below. Only the five listed controller
                    // families accept it.
                    if ((controllerType.IsGoogle()) ||
                        (controllerType.IsAnySonyDualSense()) ||
                        (controllerType.IsXboxOneX()) ||
                        (controllerType.IsRazerWolverine2()) ||
                        (controllerType.IsNVidiaShield()))
                    {
                        newXboxMap.Gamepad.Buttons[20] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                // The d-pad occupies indices 28–31 in the order up, down, left, right, with no
                // controller gate.
                case GamepadButton.BTN_DPAD_UP:
                    newXboxMap.Gamepad.Buttons[28] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BTN_DPAD_DOWN:
                    newXboxMap.Gamepad.Buttons[29] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BTN_DPAD_LEFT:
                    newXboxMap.Gamepad.Buttons[30] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BTN_DPAD_RIGHT:
                    newXboxMap.Gamepad.Buttons[31] = remapValue;
                    isRemapApplied = true;
                    break;

                // The left and right triggers use indices 26 and 27 and are accepted for every
                // controller type.
                case GamepadButton.BTN_LEFT_TRIGGER:
                    newXboxMap.Gamepad.Buttons[26] = remapValue;
                    isRemapApplied = true;
                    break;

                case GamepadButton.BTN_RIGHT_TRIGGER:
                    newXboxMap.Gamepad.Buttons[27] = remapValue;
                    isRemapApplied = true;
                    break;

                #region Advanced mapping

                // The upper paddles need IsAnyXboxElite, IsNintendoSwitchJoyCon,
                // IsGeneric12BDualTrigger or IsSteamDeck, and go to index 12 (left) or 13 (right).
                case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                    if ((controllerType.IsAnyXboxElite()) ||
                        (controllerType.IsNintendoSwitchJoyCon()) ||
                        (controllerType.IsGeneric12BDualTrigger()) ||
                        (controllerType.IsSteamDeck()))
                    {
                        newXboxMap.Gamepad.Buttons[12] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                    if ((controllerType.IsAnyXboxElite()) ||
                        (controllerType.IsNintendoSwitchJoyCon()) ||
                        (controllerType.IsGeneric12BDualTrigger()) ||
                        (controllerType.IsSteamDeck()))
                    {
                        newXboxMap.Gamepad.Buttons[13] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                    // The lower paddle gate differs from the upper one: it uses IsAnySteam instead
                    // of IsSteamDeck, and it adds IsNVidiaShield2015 while dropping
                    // IsGeneric12BDualTrigger.
                    if ((controllerType.IsAnyXboxElite()) ||
                        (controllerType.IsNintendoSwitchJoyCon()) ||
                        (controllerType.IsAnySteam()) ||
                        (controllerType.IsNVidiaShield2015()))
                    {
                        // For IsNVidiaShield2015 the left lower paddle lands on index 12, the slot
                        // the upper paddle uses elsewhere. For the other accepted types it lands
                        // on index 14.
                        if (controllerType.IsNVidiaShield2015())
                        {
                            newXboxMap.Gamepad.Buttons[12] = remapValue;
                        }
                        else
                        {
                            newXboxMap.Gamepad.Buttons[14] = remapValue;
                        }
                        isRemapApplied = true;
                    }
                    break;

                case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                    if ((controllerType.IsAnyXboxElite()) ||
                        (controllerType.IsNintendoSwitchJoyCon()) ||
                        (controllerType.IsAnySteam()) ||
                        (controllerType.IsNVidiaShield2015()))
                    {
                        // The same split applies on the right side: IsNVidiaShield2015 writes
                        // index 13, and the other accepted types write index 15.
                        if (controllerType.IsNVidiaShield2015())
                        {
                            newXboxMap.Gamepad.Buttons[13] = remapValue;
                        }
                        else
                        {
                            newXboxMap.Gamepad.Buttons[15] = remapValue;
                        }
                        isRemapApplied = true;
                    }
                    break;

                // Sony touchpads support
                case GamepadButton.BTN_TRACKPAD_1_CLICK:
                    // The trackpad click shares index 11 with BUTTON_12. If both are applied for
                    // one controller, the value from whichever call runs last is the one that
                    // stays.
                    if ((controllerType.IsGamepadWithSonyTouchpad()) ||
                        (controllerType.IsHoriMiniDualshock4()) ||
                        (controllerType.IsNVidiaShield2015()))
                    {
                        newXboxMap.Gamepad.Buttons[11] = remapValue;
                        isRemapApplied = true;
                    }
                    break;

                // All four trackpad directions take one path. ConvertTrackPadDirectionToPaddle
                // turns the direction into a paddle button, and that paddle's slot (12–15)
                // receives the value. A result outside the four paddles leaves the flag false.
                case GamepadButton.BTN_TRACKPAD_1_UP:
                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                    if (controllerType.IsGamepadWithSonyTouchpad())
                    {
                        var paddle = UtilsCommon.ConvertTrackPadDirectionToPaddle(button);
                        switch (paddle)
                        {
                            case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                                newXboxMap.Gamepad.Buttons[14] = remapValue;
                                isRemapApplied = true;
                                break;

                            case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                                newXboxMap.Gamepad.Buttons[12] = remapValue;
                                isRemapApplied = true;
                                break;

                            case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                                newXboxMap.Gamepad.Buttons[15] = remapValue;
                                isRemapApplied = true;
                                break;

                            case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                                newXboxMap.Gamepad.Buttons[13] = remapValue;
                                isRemapApplied = true;
                                break;
                        }
                    }
                    break;

                #endregion Advanced mapping
            }

            // The flag reflects only whether this call wrote a slot, not whether the byte differs
            // from its previous value.
            return isRemapApplied;
        }

        /// <summary>
        /// Is Touchpad Unmapped
        /// </summary>
        private static bool IsSonyTouchpadUnmapped(MainXBBindingCollection bindingCollection, bool isShift = false, int modeIndex = 0)
        {
            // A missing collection is reported as "not unmapped" rather than throwing.
            if (bindingCollection == null)
            {
                return false;
            }

            var result = false;

            // The base-layer BTN_TRACKPAD_1_TAP binding is fetched first. The shift branch is
            // nested under it, so if the base binding is absent the result is false even when
            // isShift is true.
            var unshiftedXB = bindingCollection.TryGetValue(GamepadButton.BTN_TRACKPAD_1_TAP);

            if (unshiftedXB != null)
            {
                if (isShift == false)
                {
                    // 1. Check if unshifted XB binding is unmapped
                    if (unshiftedXB.IsUnmapped)
                    {
                        result = true;
                    }
                }
                else
                {
                    // When isShift is true, modeIndex must be at least 1, because it is converted
                    // to a zero-based index. For example, modeIndex 1 reads
                    // ShiftXBBindingCollections[0].
                    var shiftedXB = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(GamepadButton.BTN_TRACKPAD_1_TAP);
                    if (shiftedXB != null)
                    {
                        // 2. Complex shift may have eiter IsUnmapped or IsRemaped or IsAnyVirtualMappingPresent mode,
                        // we need to check IsUnmapped only if IsRemaped and  IsAnyVirtualMappingPresent are not present
                        if (shiftedXB.IsUnmapped)
                        {
                            // An explicitly unmapped shift binding counts as unmapped regardless
                            // of the base layer.
                            result = true;
                        }
                        else if ((!shiftedXB.IsRemapedOrUnmapped) && (!shiftedXB.IsAnyActivatorVirtualMappingPresent) && unshiftedXB.IsUnmapped)
                        {
                            // A shift binding with neither a remap/unmap nor an activator virtual
                            // mapping inherits the base layer. Base unmapped plus an empty shift
                            // gives true, while a remapped shift over an unmapped base gives
                            // false.
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Is Gyro Accelerometer Unmapped
        /// </summary>
        private static bool IsGyroAccelUnmapped(ControllerTypeEnum controllerType,
            MainXBBindingCollection bindingCollection,
            bool isAdvancedMappingFeatureUnlocked,
            bool isShift = false,
            int modeIndex = 0)
        {
            // A missing collection yields false, matching the touchpad check.
            if (bindingCollection == null)
            {
                return false;
            }

            var result = false;

            // The base-layer gyro tilt directional group is the starting point. If it is null,
            // both the base and the shift paths return false.
            var unshiftedXB = bindingCollection.GyroTiltDirectionalGroup;

            if (unshiftedXB != null)
            {
                if (isShift == false)
                {
                    // 1. Check if unshifted XB binding is unmapped
                    if (unshiftedXB.IsUnmapped && (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked))
                    {
                        result = true;
                    }
                }
                else
                {
                    // This branch follows the same modeIndex rule as the touchpad check, so
                    // modeIndex 2 reads ShiftXBBindingCollections[1].
                    var shiftedDG = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].GyroTiltDirectionalGroup;
                    if (shiftedDG != null)
                    {
                        // 2. Complex shift may have eiter IsUnmapped or IsRemaped or IsAnyDirectionVirtualMappingPresent mode,
                        // we need to check IsUnmapped only if IsAnyDirectionVirtualMappingPresent
                        if (shiftedDG.IsUnmapped)
                        {
                            // Even an explicitly unmapped shift group passes only under the same
                            // controller and feature gate as the base layer.
                            if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() ||
                                isAdvancedMappingFeatureUnlocked)
                            {
                                result = true;
                            }
                        }
                        else if (!shiftedDG.IsAnyDirectionVirtualMappingPresent &&
                            unshiftedXB.IsUnmapped &&
                            (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() ||
                            isAdvancedMappingFeatureUnlocked))
                        {
                            // Unlike the touchpad check, the inheritance test here looks only at
                            // IsAnyDirectionVirtualMappingPresent, not at a remap flag. A shift
                            // group without directional virtual mappings takes the base group's
                            // unmapped state, subject to the gate.
                            result = true;
                        }
                    }
                }
            }

            // The value is true only on the paths above where an unmapped state was found and the
            // controller and feature conditions held.
            return result;
        }
    }
}
