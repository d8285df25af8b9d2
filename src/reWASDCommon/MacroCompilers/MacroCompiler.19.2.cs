/*
 * Translates a GamepadButton value into the analog-button identifier that MacroCompiler uses
 * through its nested VirtualGlobalAnalogButtonEnum. A flag chooses whether motion-sensor inputs
 * are read as tilt or as gyro. The single static method is a flat lookup: one switch with a case
 * for each supported input, reading nothing besides its two arguments, so calls need no setup and
 * no particular order. Inputs without a case come back as Invalid, and so do the lean gyro inputs
 * when the flag is true, so callers must be ready to receive it. The groups cover three sticks,
 * both triggers, mouse motion and scroll, the gyro, two trackpads, and zoned face, bumper and
 * d-pad presses.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns the analog identifier for button, or Invalid when no mapping exists. isTiltMode
        /// defaults to false, so a call that passes only the button gets the gyro reading for
        /// motion inputs. The flag changes the result only in the BTN_GYRO_TILT_* cases and is
        /// ignored everywhere else. For example, BTN_GYRO_TILT_UP gives GyroXPlus by default but
        /// TiltDown with isTiltMode true, while BTN_LEFT_THUMBSTICK_UP gives LeftStickUp either
        /// way.
        /// </summary>
        public static VirtualGlobalAnalogButtonEnum GetVirtualGlobalAnalogEnum(GamepadButton button, bool isTiltMode = false)
        {
            // Case order has no effect because C# matches a switch on an enum by value. A
            // GamepadButton member with no case here is not a compile error. It simply leaves the
            // switch and reaches the Invalid return at the end, so each input that should map
            // needs its own explicit case.
            switch (button)
            {
                // Left stick cases come in this order: the four cardinal directions, the four
                // diagonals, the LOW, MED and HIGH deflection zones on their own, then each zone
                // combined with a cardinal direction. No zone is combined with a diagonal, so no
                // case here produces a zoned diagonal identifier. The right stick and third stick
                // blocks below follow the same pattern one for one.
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickUp;

                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickDown;

                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickRight;

                // Diagonal case names put the vertical part first, and each maps to the identifier
                // built from the same two parts, e.g. UP_LEFT to LeftStickUpLeft. The right and
                // third stick blocks list these four in the same order.
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickUpLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickDownLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickUpRight;

                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickDownRight;

                // Zone-only cases carry a deflection band without a direction and map to the
                // matching band identifier. They are separate from the zone-plus-direction cases
                // that follow.
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLow;

                case GamepadButton.BTN_LEFT_THUMBSTICK_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickMed;

                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickHigh;

                // Zone-plus-direction cases cover only up, down, left and right within each band,
                // giving four cases per band and twelve across LOW, MED and HIGH.
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLowUp;

                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLowDown;

                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLowLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLowRight;

                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickMedUp;

                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickMedDown;

                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickMedLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickMedRight;

                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickHighUp;

                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickHighDown;

                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickHighLeft;

                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickHighRight;

                // The right stick block mirrors the left stick block case for case and changes
                // only the LeftStick prefix to RightStick. Editing the three stick blocks together
                // keeps that symmetry.
                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickUp;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickDown;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickRight;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickUpLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickDownLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickUpRight;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickDownRight;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLow;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickMed;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickHigh;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLowUp;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLowDown;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLowLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLowRight;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickMedUp;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickMedDown;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickMedLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickMedRight;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickHighUp;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickHighDown;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickHighLeft;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickHighRight;

                // The third stick is named by number in GamepadButton (BTN_THUMBSTICK_3_*) but by
                // role in the result (AdditionalStick*). Its set of directions and zones is the
                // same as for the left and right sticks.
                case GamepadButton.BTN_THUMBSTICK_3_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickUp;

                case GamepadButton.BTN_THUMBSTICK_3_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickDown;

                case GamepadButton.BTN_THUMBSTICK_3_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLeft;

                case GamepadButton.BTN_THUMBSTICK_3_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickRight;

                case GamepadButton.BTN_THUMBSTICK_3_UP_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickUpLeft;

                case GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickDownLeft;

                case GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickUpRight;

                case GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickDownRight;

                case GamepadButton.BTN_THUMBSTICK_3_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLow;

                case GamepadButton.BTN_THUMBSTICK_3_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickMed;

                case GamepadButton.BTN_THUMBSTICK_3_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickHigh;

                case GamepadButton.BTN_THUMBSTICK_3_LOW_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLowUp;

                case GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLowDown;

                case GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLowLeft;

                case GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickLowRight;

                case GamepadButton.BTN_THUMBSTICK_3_MED_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickMedUp;

                case GamepadButton.BTN_THUMBSTICK_3_MED_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickMedDown;

                case GamepadButton.BTN_THUMBSTICK_3_MED_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickMedLeft;

                case GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickMedRight;

                case GamepadButton.BTN_THUMBSTICK_3_HIGH_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickHighUp;

                case GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickHighDown;

                case GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickHighLeft;

                case GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStickHighRight;

                // Triggers have no directional cases. The ANALOG input maps to the plain trigger
                // identifier with no zone, and the LOW, MED and HIGH inputs map to the zoned
                // trigger identifiers.
                case GamepadButton.BTN_LEFT_TRIGGER_ANALOG:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftTrigger;

                case GamepadButton.BTN_LEFT_TRIGGER_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftTriggerLow;

                case GamepadButton.BTN_LEFT_TRIGGER_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftTriggerMed;

                case GamepadButton.BTN_LEFT_TRIGGER_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftTriggerHigh;

                // The right trigger uses the same four-case shape as the left: one unzoned analog
                // case plus three zones.
                case GamepadButton.BTN_RIGHT_TRIGGER_ANALOG:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightTrigger;

                case GamepadButton.BTN_RIGHT_TRIGGER_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightTriggerLow;

                case GamepadButton.BTN_RIGHT_TRIGGER_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightTriggerMed;

                case GamepadButton.BTN_RIGHT_TRIGGER_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.RightTriggerHigh;

                // Mouse movement has the four cardinal directions and only the HIGH zone, both
                // alone and combined with each direction. No case here handles a LOW, MED or
                // diagonal mouse input, so any such value reaches the Invalid return.
                case GamepadButton.BTN_MOUSE_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseUp;

                case GamepadButton.BTN_MOUSE_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseDown;

                case GamepadButton.BTN_MOUSE_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseLeft;

                case GamepadButton.BTN_MOUSE_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseRight;

                case GamepadButton.BTN_MOUSE_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseHigh;

                case GamepadButton.BTN_MOUSE_HIGH_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseHighUp;

                case GamepadButton.BTN_MOUSE_HIGH_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseHighDown;

                case GamepadButton.BTN_MOUSE_HIGH_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseHighLeft;

                case GamepadButton.BTN_MOUSE_HIGH_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseHighRight;

                // Scroll inputs map directly to the four scroll directions, including the
                // horizontal ones, with no zones.
                case GamepadButton.BTN_MOUSE_SCROLL_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseScrollUp;

                case GamepadButton.BTN_MOUSE_SCROLL_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseScrollDown;

                case GamepadButton.BTN_MOUSE_SCROLL_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseScrollLeft;

                case GamepadButton.BTN_MOUSE_SCROLL_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.MouseScrollRight;

                // Gyro inputs are the only ones that read isTiltMode. With the flag true, the
                // vertical direction is inverted: UP yields TiltDown and DOWN yields TiltUp, and
                // the same swap applies inside every zone, e.g. LOW_UP gives TiltLowDown and
                // HIGH_DOWN gives TiltHighUp. Left and right are not swapped in either mode. With
                // the flag false, up and down map to the X axis, plus for UP and minus for DOWN.
                case GamepadButton.BTN_GYRO_TILT_UP:
                    {
                        // isTiltMode is tested inside each gyro case, so results for non-gyro
                        // inputs never depend on it.
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltDown;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroXPlus;
                        }
                    }

                // In tilt mode, down comes back as TiltUp, the mirror of the UP case above. In
                // gyro mode it gives the minus side of X.
                case GamepadButton.BTN_GYRO_TILT_DOWN:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltUp;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroXMinus;
                        }
                    }

                // In gyro mode the unzoned left and right map to the combined YZ identifiers,
                // minus for left and plus for right. The zoned left and right cases further down
                // use Y-only identifiers instead, and Z is used by the zoned lean cases.
                case GamepadButton.BTN_GYRO_TILT_LEFT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLeft;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroYZMinus;
                        }
                    }
                // Right mirrors left: TiltRight with no swap in tilt mode, and GyroYZPlus in gyro
                // mode.
                case GamepadButton.BTN_GYRO_TILT_RIGHT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltRight;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroYZPlus;
                        }
                    }

                // Lean inputs have results only in gyro mode. Unzoned LEAN_LEFT returns the same
                // GyroYZMinus as plain TILT_LEFT, so with the flag false the two inputs produce
                // identical results. LEAN_RIGHT likewise shares GyroYZPlus with TILT_RIGHT.
                case GamepadButton.BTN_GYRO_TILT_LEAN_LEFT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroYZMinus;
                        }
                        // break leaves the switch instead of falling into the next case, so in
                        // tilt mode control reaches the final Invalid return. C# requires each
                        // case section to end in a break or a return, which is why the break is
                        // written out.
                        break; //otherwise return invalid 
                    }

                // Tilt mode has no lean result, so with the flag true this case also exits to
                // Invalid.
                case GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroYZPlus;
                        }
                        break; //otherwise return invalid                             
                    }

                // Zone-only gyro inputs choose the Tilt or the Gyro band identifier by the flag,
                // with no direction or axis attached.
                case GamepadButton.BTN_GYRO_TILT_LOW:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLow;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLow;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_MED:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltMed;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMed;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_HIGH:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltHigh;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHigh;
                        }
                    }

                // Zoned directions follow the unzoned rules for up and down. In tilt mode up and
                // down swap, e.g. LOW_UP gives TiltLowDown and LOW_DOWN gives TiltLowUp. In gyro
                // mode up and down map to the X axis, while left and right map to the Y axis alone
                // rather than YZ.
                case GamepadButton.BTN_GYRO_TILT_LOW_UP:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLowDown;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowXPlus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_LOW_DOWN:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLowUp;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowXMinus;
                        }
                    }

                // Left maps to the minus side of Y and right to the plus side, the same
                // minus-left, plus-right sign rule as the unzoned cases.
                case GamepadButton.BTN_GYRO_TILT_LOW_LEFT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLowLeft;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowYMinus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_LOW_RIGHT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltLowRight;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowYPlus;
                        }
                    }

                // The MED band repeats the LOW band's four cases with Med identifiers, keeping the
                // same up/down swap in tilt mode and the same X/Y split in gyro mode.
                case GamepadButton.BTN_GYRO_TILT_MED_UP:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltMedDown;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedXPlus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_MED_DOWN:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltMedUp;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedXMinus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_MED_LEFT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltMedLeft;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedYMinus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_MED_RIGHT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltMedRight;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedYPlus;
                        }
                    }

                // The HIGH band has the same shape again. With isTiltMode false, HIGH_UP gives
                // GyroHighXPlus and HIGH_LEFT gives GyroHighYMinus. With it true, HIGH_UP gives
                // TiltHighDown.
                case GamepadButton.BTN_GYRO_TILT_HIGH_UP:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltHighDown;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighXPlus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_HIGH_DOWN:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltHighUp;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighXMinus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_HIGH_LEFT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltHighLeft;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighYMinus;
                        }
                    }

                case GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT:
                    {
                        if (isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.TiltHighRight;
                        }
                        else
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighYPlus;
                        }
                    }

                // Zoned lean inputs use the Z axis alone, minus for left and plus for right. Like
                // the unzoned lean inputs, they have no tilt-mode result. Together with the zoned
                // Y cases above, each band gets separate Y and Z identifiers, whereas the unzoned
                // left/right and lean pairs share the combined YZ ones.
                case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowZMinus;
                        }
                        // Reached only when isTiltMode is true. Each zoned lean case below ends
                        // the same way, leaving the switch so the method returns Invalid.
                        break; //otherwise return invalid                                             
                    }

                case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroLowZPlus;
                        }
                        break; //otherwise return invalid                                             
                    }

                case GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedZMinus;
                        }
                        break; //otherwise return invalid                                            
                    }

                case GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroMedZPlus;
                        }
                        break; //otherwise return invalid                                            
                    }

                case GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighZMinus;
                        }
                        break; //otherwise return invalid                                            
                    }

                case GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT:
                    {
                        if (!isTiltMode)
                        {
                            return MacroCompiler.VirtualGlobalAnalogButtonEnum.GyroHighZPlus;
                        }
                        break; //otherwise return invalid                                            
                    }

                // Each of the two trackpads has four cardinal directions, four diagonals and a
                // tap, with no LOW, MED or HIGH zones. The diagonal cases here are listed as
                // UP_LEFT, UP_RIGHT, DOWN_LEFT, DOWN_RIGHT, a different order from the stick
                // blocks, which does not change any result.
                case GamepadButton.BTN_TRACKPAD_1_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Up;

                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Down;

                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Left;

                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Right;

                case GamepadButton.BTN_TRACKPAD_1_UP_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1UpLeft;

                case GamepadButton.BTN_TRACKPAD_1_UP_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1UpRight;

                case GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1DownLeft;

                case GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1DownRight;

                // Tap is the only trackpad input without a direction and maps to its own
                // identifier.
                case GamepadButton.BTN_TRACKPAD_1_TAP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Tap;


                // The second trackpad repeats the first case for case with the TrackPad2 prefix.
                case GamepadButton.BTN_TRACKPAD_2_UP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Up;

                case GamepadButton.BTN_TRACKPAD_2_DOWN:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Down;

                case GamepadButton.BTN_TRACKPAD_2_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Left;

                case GamepadButton.BTN_TRACKPAD_2_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Right;

                case GamepadButton.BTN_TRACKPAD_2_UP_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2UpLeft;

                case GamepadButton.BTN_TRACKPAD_2_UP_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2UpRight;

                case GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2DownLeft;

                case GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2DownRight;

                case GamepadButton.BTN_TRACKPAD_2_TAP:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Tap;

                // Face buttons and bumpers appear only in zoned LOW, MED and HIGH forms, and no
                // case here takes a plain unzoned press. The result numbers these buttons instead
                // of naming them: CROSS is Button1, CIRCLE Button2, SQUARE Button3, TRIANGLE
                // Button4, and the left and right bumpers are Button5 and Button6.
                case GamepadButton.BTN_CROSS_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button1Low;



                case GamepadButton.BTN_CROSS_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button1Med;



                case GamepadButton.BTN_CROSS_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button1High;


                // CIRCLE takes number 2, so BTN_CIRCLE_MED gives Button2Med.
                case GamepadButton.BTN_CIRCLE_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button2Low;



                case GamepadButton.BTN_CIRCLE_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button2Med;



                case GamepadButton.BTN_CIRCLE_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button2High;



                // SQUARE takes number 3 in the same three-zone pattern.
                case GamepadButton.BTN_SQUARE_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button3Low;



                case GamepadButton.BTN_SQUARE_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button3Med;



                case GamepadButton.BTN_SQUARE_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button3High;


                // TRIANGLE takes number 4, the last of the face buttons.
                case GamepadButton.BTN_TRIANGLE_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button4Low;



                case GamepadButton.BTN_TRIANGLE_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button4Med;



                case GamepadButton.BTN_TRIANGLE_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button4High;


                // Bumpers continue the numbering after the four face buttons, so the left bumper
                // is Button5.
                case GamepadButton.BTN_LEFT_BUMPER_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button5Low;



                case GamepadButton.BTN_LEFT_BUMPER_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button5Med;



                case GamepadButton.BTN_LEFT_BUMPER_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button5High;


                // The right bumper is Button6, again only in the LOW, MED and HIGH forms.
                case GamepadButton.BTN_RIGHT_BUMPER_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button6Low;



                case GamepadButton.BTN_RIGHT_BUMPER_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button6Med;



                case GamepadButton.BTN_RIGHT_BUMPER_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.Button6High;


                // Like the face buttons, d-pad directions have only zoned cases, but they keep
                // their direction names in the result, e.g. BTN_DPAD_UP_MED gives DpadUpMed. There
                // are no diagonal d-pad cases.
                case GamepadButton.BTN_DPAD_UP_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadUpLow;



                case GamepadButton.BTN_DPAD_UP_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadUpMed;



                case GamepadButton.BTN_DPAD_UP_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadUpHigh;


                case GamepadButton.BTN_DPAD_DOWN_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadDownLow;



                case GamepadButton.BTN_DPAD_DOWN_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadDownMed;



                case GamepadButton.BTN_DPAD_DOWN_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadDownHigh;


                case GamepadButton.BTN_DPAD_LEFT_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadLeftLow;



                case GamepadButton.BTN_DPAD_LEFT_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadLeftMed;



                case GamepadButton.BTN_DPAD_LEFT_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadLeftHigh;


                case GamepadButton.BTN_DPAD_RIGHT_LOW:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadRightLow;



                case GamepadButton.BTN_DPAD_RIGHT_MED:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadRightMed;



                case GamepadButton.BTN_DPAD_RIGHT_HIGH:
                    return MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadRightHigh;

            }
            // Single fallback for every path that did not return inside the switch: GamepadButton
            // values with no case, and the lean gyro inputs when isTiltMode is true. The method
            // neither throws nor logs on an unmapped input, so callers have to test the result for
            // Invalid.
            return MacroCompiler.VirtualGlobalAnalogButtonEnum.Invalid;
        }
    }
}
