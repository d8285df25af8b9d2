/*
 * Translates a physical GamepadButton value into the matching VirtualGlobalAnalogButtonEnum value
 * through one switch, with no shared state, so calls can come in any order and from any thread.
 * Stick, trigger, mouse, scroll, trackpad, face button, bumper and d-pad cases map by name, one
 * input to one output. The gyro cases depend on isTiltMode, which picks between Tilt* and Gyro*
 * results and swaps up and down in tilt mode. The lean cases produce a value only when isTiltMode
 * is false. Every value the switch does not return for ends at Invalid.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns the virtual analog button for a given button, or Invalid when the switch has no
        /// answer. isTiltMode defaults to false, so a caller that passes only the button gets the
        /// Gyro* results for gyro cases. The method never throws for an unknown value; it returns
        /// Invalid instead. A caller should test the result against Invalid before using it as a
        /// real mapping.
        /// </summary>
        public static VirtualGlobalAnalogButtonEnum GetVirtualGlobalAnalogEnum(GamepadButton button, bool isTiltMode = false)
        {
            // Each case either returns at once or breaks. A break happens only in the lean cases
            // when isTiltMode is true, and control then falls through to the final Invalid return
            // below the switch. Any enum value with no case here takes the same path.
            switch (button)
            {
                // The left stick block has three parts: eight compass directions, three zone
                // levels (Low, Med, High) with no direction, and each zone level combined with the
                // four straight directions. Names carry over directly, for example
                // BTN_LEFT_THUMBSTICK_MED_UP gives LeftStickMedUp. Diagonal directions appear only
                // without a zone, so there is no LowUpLeft-style case.
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                    return VirtualGlobalAnalogButtonEnum.LeftStickUp;
                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                    return VirtualGlobalAnalogButtonEnum.LeftStickDown;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickRight;
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickUpLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickDownLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickUpRight;
                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickDownRight;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLow;
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED:
                    return VirtualGlobalAnalogButtonEnum.LeftStickMed;
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH:
                    return VirtualGlobalAnalogButtonEnum.LeftStickHigh;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLowUp;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLowDown;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLowLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickLowRight;
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP:
                    return VirtualGlobalAnalogButtonEnum.LeftStickMedUp;
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN:
                    return VirtualGlobalAnalogButtonEnum.LeftStickMedDown;
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickMedLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickMedRight;
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP:
                    return VirtualGlobalAnalogButtonEnum.LeftStickHighUp;
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN:
                    return VirtualGlobalAnalogButtonEnum.LeftStickHighDown;
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickHighLeft;
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.LeftStickHighRight;
                // The right stick cases mirror the left stick layout exactly, with the RightStick
                // prefix in place of LeftStick. When a case is added to one stick, the matching
                // case on the other stick keeps the two groups parallel.
                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                    return VirtualGlobalAnalogButtonEnum.RightStickUp;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                    return VirtualGlobalAnalogButtonEnum.RightStickDown;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickRight;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickUpLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickDownLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickUpRight;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickDownRight;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW:
                    return VirtualGlobalAnalogButtonEnum.RightStickLow;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED:
                    return VirtualGlobalAnalogButtonEnum.RightStickMed;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH:
                    return VirtualGlobalAnalogButtonEnum.RightStickHigh;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP:
                    return VirtualGlobalAnalogButtonEnum.RightStickLowUp;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN:
                    return VirtualGlobalAnalogButtonEnum.RightStickLowDown;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickLowLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickLowRight;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP:
                    return VirtualGlobalAnalogButtonEnum.RightStickMedUp;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN:
                    return VirtualGlobalAnalogButtonEnum.RightStickMedDown;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickMedLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickMedRight;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP:
                    return VirtualGlobalAnalogButtonEnum.RightStickHighUp;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN:
                    return VirtualGlobalAnalogButtonEnum.RightStickHighDown;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT:
                    return VirtualGlobalAnalogButtonEnum.RightStickHighLeft;
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.RightStickHighRight;
                // The third stick's inputs are named BTN_THUMBSTICK_3_* but map to the
                // AdditionalStick* family, so the numeric name becomes a word in the output.
                // Otherwise the group follows the same direction, zone and zone-direction pattern
                // as the two main sticks.
                case GamepadButton.BTN_THUMBSTICK_3_UP:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickUp;
                case GamepadButton.BTN_THUMBSTICK_3_DOWN:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickDown;
                case GamepadButton.BTN_THUMBSTICK_3_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLeft;
                case GamepadButton.BTN_THUMBSTICK_3_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickRight;
                case GamepadButton.BTN_THUMBSTICK_3_UP_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickUpLeft;
                case GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickDownLeft;
                case GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickUpRight;
                case GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickDownRight;
                case GamepadButton.BTN_THUMBSTICK_3_LOW:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLow;
                case GamepadButton.BTN_THUMBSTICK_3_MED:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickMed;
                case GamepadButton.BTN_THUMBSTICK_3_HIGH:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickHigh;
                case GamepadButton.BTN_THUMBSTICK_3_LOW_UP:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLowUp;
                case GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLowDown;
                case GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLowLeft;
                case GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickLowRight;
                case GamepadButton.BTN_THUMBSTICK_3_MED_UP:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickMedUp;
                case GamepadButton.BTN_THUMBSTICK_3_MED_DOWN:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickMedDown;
                case GamepadButton.BTN_THUMBSTICK_3_MED_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickMedLeft;
                case GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickMedRight;
                case GamepadButton.BTN_THUMBSTICK_3_HIGH_UP:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickHighUp;
                case GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickHighDown;
                case GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickHighLeft;
                case GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.AdditionalStickHighRight;
                // Each trigger has an analog case that maps to the bare LeftTrigger or
                // RightTrigger value with no level suffix. It also has three zone cases that map
                // to the suffixed Low, Med and High values.
                case GamepadButton.BTN_LEFT_TRIGGER_ANALOG:
                    return VirtualGlobalAnalogButtonEnum.LeftTrigger;
                case GamepadButton.BTN_LEFT_TRIGGER_LOW:
                    return VirtualGlobalAnalogButtonEnum.LeftTriggerLow;
                case GamepadButton.BTN_LEFT_TRIGGER_MED:
                    return VirtualGlobalAnalogButtonEnum.LeftTriggerMed;
                case GamepadButton.BTN_LEFT_TRIGGER_HIGH:
                    return VirtualGlobalAnalogButtonEnum.LeftTriggerHigh;
                case GamepadButton.BTN_RIGHT_TRIGGER_ANALOG:
                    return VirtualGlobalAnalogButtonEnum.RightTrigger;
                case GamepadButton.BTN_RIGHT_TRIGGER_LOW:
                    return VirtualGlobalAnalogButtonEnum.RightTriggerLow;
                case GamepadButton.BTN_RIGHT_TRIGGER_MED:
                    return VirtualGlobalAnalogButtonEnum.RightTriggerMed;
                case GamepadButton.BTN_RIGHT_TRIGGER_HIGH:
                    return VirtualGlobalAnalogButtonEnum.RightTriggerHigh;
                // For the mouse, only the four plain directions, a High zone and the High zone
                // combined with each direction are listed. No Low or Med mouse cases appear, so
                // any such value that reaches this method returns Invalid.
                case GamepadButton.BTN_MOUSE_UP:
                    return VirtualGlobalAnalogButtonEnum.MouseUp;
                case GamepadButton.BTN_MOUSE_DOWN:
                    return VirtualGlobalAnalogButtonEnum.MouseDown;
                case GamepadButton.BTN_MOUSE_LEFT:
                    return VirtualGlobalAnalogButtonEnum.MouseLeft;
                case GamepadButton.BTN_MOUSE_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.MouseRight;
                case GamepadButton.BTN_MOUSE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.MouseHigh;
                case GamepadButton.BTN_MOUSE_HIGH_UP:
                    return VirtualGlobalAnalogButtonEnum.MouseHighUp;
                case GamepadButton.BTN_MOUSE_HIGH_DOWN:
                    return VirtualGlobalAnalogButtonEnum.MouseHighDown;
                case GamepadButton.BTN_MOUSE_HIGH_LEFT:
                    return VirtualGlobalAnalogButtonEnum.MouseHighLeft;
                case GamepadButton.BTN_MOUSE_HIGH_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.MouseHighRight;
                // Scroll directions map one to one onto MouseScroll* values. Scroll has no zone
                // variants in this switch.
                case GamepadButton.BTN_MOUSE_SCROLL_UP:
                    return VirtualGlobalAnalogButtonEnum.MouseScrollUp;
                case GamepadButton.BTN_MOUSE_SCROLL_DOWN:
                    return VirtualGlobalAnalogButtonEnum.MouseScrollDown;
                case GamepadButton.BTN_MOUSE_SCROLL_LEFT:
                    return VirtualGlobalAnalogButtonEnum.MouseScrollLeft;
                case GamepadButton.BTN_MOUSE_SCROLL_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.MouseScrollRight;
                // For the unzoned gyro directions, isTiltMode picks the output family. In tilt
                // mode, up and down are swapped: BTN_GYRO_TILT_UP gives TiltDown and
                // BTN_GYRO_TILT_DOWN gives TiltUp, while left and right keep their sides. In gyro
                // mode, up and down map to GyroXPlus and GyroXMinus, and left and right map to
                // GyroYZMinus and GyroYZPlus. The up/down swap repeats in every zoned tilt case
                // below, so a change to it here needs the same change in each Low, Med and High
                // pair.
                case GamepadButton.BTN_GYRO_TILT_UP:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltDown : VirtualGlobalAnalogButtonEnum.GyroXPlus;
                case GamepadButton.BTN_GYRO_TILT_DOWN:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltUp : VirtualGlobalAnalogButtonEnum.GyroXMinus;
                case GamepadButton.BTN_GYRO_TILT_LEFT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLeft : VirtualGlobalAnalogButtonEnum.GyroYZMinus;
                case GamepadButton.BTN_GYRO_TILT_RIGHT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltRight : VirtualGlobalAnalogButtonEnum.GyroYZPlus;
                // Lean left has no tilt-mode result. With isTiltMode false it returns GyroYZMinus,
                // the same value as BTN_GYRO_TILT_LEFT, so in gyro mode the two inputs cannot be
                // told apart by the result. With isTiltMode true it breaks and the method returns
                // Invalid.
                case GamepadButton.BTN_GYRO_TILT_LEAN_LEFT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroYZMinus;
                    }

                    break;
                // This case mirrors lean left. Lean right shares GyroYZPlus with
                // BTN_GYRO_TILT_RIGHT in gyro mode and returns Invalid in tilt mode.
                case GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroYZPlus;
                    }

                    break;
                // The zone-only gyro cases have no direction, so they have no up/down swap. Only
                // the family changes: for example, BTN_GYRO_TILT_MED gives TiltMed when isTiltMode
                // is true and GyroMed when it is false.
                case GamepadButton.BTN_GYRO_TILT_LOW:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLow : VirtualGlobalAnalogButtonEnum.GyroLow;
                case GamepadButton.BTN_GYRO_TILT_MED:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltMed : VirtualGlobalAnalogButtonEnum.GyroMed;
                case GamepadButton.BTN_GYRO_TILT_HIGH:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltHigh : VirtualGlobalAnalogButtonEnum.GyroHigh;
                // Zoned directions keep the tilt-mode up/down swap within each zone level. For
                // example, BTN_GYRO_TILT_LOW_UP gives TiltLowDown with isTiltMode true and
                // GyroLowXPlus with it false. Unlike the unzoned cases, gyro-mode left and right
                // here use the Y axis alone (GyroLowYMinus, GyroLowYPlus) rather than YZ.
                case GamepadButton.BTN_GYRO_TILT_LOW_UP:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLowDown : VirtualGlobalAnalogButtonEnum.GyroLowXPlus;
                case GamepadButton.BTN_GYRO_TILT_LOW_DOWN:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLowUp : VirtualGlobalAnalogButtonEnum.GyroLowXMinus;
                case GamepadButton.BTN_GYRO_TILT_LOW_LEFT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLowLeft : VirtualGlobalAnalogButtonEnum.GyroLowYMinus;
                case GamepadButton.BTN_GYRO_TILT_LOW_RIGHT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltLowRight : VirtualGlobalAnalogButtonEnum.GyroLowYPlus;
                // The Med zone follows the Low pattern exactly. Up and down swap in tilt mode, up
                // gives XPlus and down gives XMinus in gyro mode, and left and right map to YMinus
                // and YPlus.
                case GamepadButton.BTN_GYRO_TILT_MED_UP:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltMedDown : VirtualGlobalAnalogButtonEnum.GyroMedXPlus;
                case GamepadButton.BTN_GYRO_TILT_MED_DOWN:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltMedUp : VirtualGlobalAnalogButtonEnum.GyroMedXMinus;
                case GamepadButton.BTN_GYRO_TILT_MED_LEFT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltMedLeft : VirtualGlobalAnalogButtonEnum.GyroMedYMinus;
                case GamepadButton.BTN_GYRO_TILT_MED_RIGHT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltMedRight : VirtualGlobalAnalogButtonEnum.GyroMedYPlus;
                // The High zone repeats the same pattern with High-prefixed outputs. For example,
                // BTN_GYRO_TILT_HIGH_DOWN gives TiltHighUp in tilt mode and GyroHighXMinus in gyro
                // mode.
                case GamepadButton.BTN_GYRO_TILT_HIGH_UP:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltHighDown : VirtualGlobalAnalogButtonEnum.GyroHighXPlus;
                case GamepadButton.BTN_GYRO_TILT_HIGH_DOWN:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltHighUp : VirtualGlobalAnalogButtonEnum.GyroHighXMinus;
                case GamepadButton.BTN_GYRO_TILT_HIGH_LEFT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltHighLeft : VirtualGlobalAnalogButtonEnum.GyroHighYMinus;
                case GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT:
                    return isTiltMode ? VirtualGlobalAnalogButtonEnum.TiltHighRight : VirtualGlobalAnalogButtonEnum.GyroHighYPlus;
                // The zoned lean cases are the only inputs that give Z-axis-only results
                // (GyroLowZMinus and so on). This sets them apart from the zoned left and right
                // directions, which use Y. As with unzoned lean, tilt mode has no counterpart, so
                // each of these six cases breaks to Invalid when isTiltMode is true.
                case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroLowZMinus;
                    }

                    break;
                case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroLowZPlus;
                    }

                    break;
                // The Med lean pair maps to GyroMedZMinus and GyroMedZPlus in gyro mode and to
                // Invalid in tilt mode.
                case GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroMedZMinus;
                    }

                    break;
                case GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroMedZPlus;
                    }

                    break;
                // The High lean pair closes the gyro block, with GyroHighZMinus and GyroHighZPlus
                // in gyro mode and Invalid in tilt mode.
                case GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroHighZMinus;
                    }

                    break;
                case GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT:
                    if (!isTiltMode)
                    {
                        return VirtualGlobalAnalogButtonEnum.GyroHighZPlus;
                    }

                    break;
                // The first trackpad maps its eight directions and a tap straight onto TrackPad1*
                // values. Trackpad directions have no zone levels; pressure zones for the pads are
                // handled further down.
                case GamepadButton.BTN_TRACKPAD_1_UP:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1Up;
                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1Down;
                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1Left;
                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1Right;
                case GamepadButton.BTN_TRACKPAD_1_UP_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1UpLeft;
                case GamepadButton.BTN_TRACKPAD_1_UP_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1UpRight;
                case GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1DownLeft;
                case GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1DownRight;
                case GamepadButton.BTN_TRACKPAD_1_TAP:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1Tap;
                // The second trackpad repeats the first trackpad's nine cases with the TrackPad2
                // prefix.
                case GamepadButton.BTN_TRACKPAD_2_UP:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2Up;
                case GamepadButton.BTN_TRACKPAD_2_DOWN:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2Down;
                case GamepadButton.BTN_TRACKPAD_2_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2Left;
                case GamepadButton.BTN_TRACKPAD_2_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2Right;
                case GamepadButton.BTN_TRACKPAD_2_UP_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2UpLeft;
                case GamepadButton.BTN_TRACKPAD_2_UP_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2UpRight;
                case GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2DownLeft;
                case GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2DownRight;
                case GamepadButton.BTN_TRACKPAD_2_TAP:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2Tap;
                // The face buttons and bumpers appear here only as Low, Med and High zone
                // variants, and their outputs are numbered rather than named. Cross is 1, circle
                // is 2, square is 3, triangle is 4, left bumper is 5 and right bumper is 6. For
                // example, BTN_SQUARE_HIGH gives Button3High. A new zoned button needs the next
                // number so that it does not collide with an existing family.
                case GamepadButton.BTN_CROSS_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button1Low;
                case GamepadButton.BTN_CROSS_MED:
                    return VirtualGlobalAnalogButtonEnum.Button1Med;
                case GamepadButton.BTN_CROSS_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button1High;
                case GamepadButton.BTN_CIRCLE_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button2Low;
                case GamepadButton.BTN_CIRCLE_MED:
                    return VirtualGlobalAnalogButtonEnum.Button2Med;
                case GamepadButton.BTN_CIRCLE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button2High;
                case GamepadButton.BTN_SQUARE_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button3Low;
                case GamepadButton.BTN_SQUARE_MED:
                    return VirtualGlobalAnalogButtonEnum.Button3Med;
                case GamepadButton.BTN_SQUARE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button3High;
                case GamepadButton.BTN_TRIANGLE_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button4Low;
                case GamepadButton.BTN_TRIANGLE_MED:
                    return VirtualGlobalAnalogButtonEnum.Button4Med;
                case GamepadButton.BTN_TRIANGLE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button4High;
                case GamepadButton.BTN_LEFT_BUMPER_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button5Low;
                case GamepadButton.BTN_LEFT_BUMPER_MED:
                    return VirtualGlobalAnalogButtonEnum.Button5Med;
                case GamepadButton.BTN_LEFT_BUMPER_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button5High;
                case GamepadButton.BTN_RIGHT_BUMPER_LOW:
                    return VirtualGlobalAnalogButtonEnum.Button6Low;
                case GamepadButton.BTN_RIGHT_BUMPER_MED:
                    return VirtualGlobalAnalogButtonEnum.Button6Med;
                case GamepadButton.BTN_RIGHT_BUMPER_HIGH:
                    return VirtualGlobalAnalogButtonEnum.Button6High;
                // Each d-pad direction has its own three zone levels, and the direction and level
                // carry straight into the output name. For example, BTN_DPAD_LEFT_MED gives
                // DpadLeftMed.
                case GamepadButton.BTN_DPAD_UP_LOW:
                    return VirtualGlobalAnalogButtonEnum.DpadUpLow;
                case GamepadButton.BTN_DPAD_UP_MED:
                    return VirtualGlobalAnalogButtonEnum.DpadUpMed;
                case GamepadButton.BTN_DPAD_UP_HIGH:
                    return VirtualGlobalAnalogButtonEnum.DpadUpHigh;
                case GamepadButton.BTN_DPAD_DOWN_LOW:
                    return VirtualGlobalAnalogButtonEnum.DpadDownLow;
                case GamepadButton.BTN_DPAD_DOWN_MED:
                    return VirtualGlobalAnalogButtonEnum.DpadDownMed;
                case GamepadButton.BTN_DPAD_DOWN_HIGH:
                    return VirtualGlobalAnalogButtonEnum.DpadDownHigh;
                case GamepadButton.BTN_DPAD_LEFT_LOW:
                    return VirtualGlobalAnalogButtonEnum.DpadLeftLow;
                case GamepadButton.BTN_DPAD_LEFT_MED:
                    return VirtualGlobalAnalogButtonEnum.DpadLeftMed;
                case GamepadButton.BTN_DPAD_LEFT_HIGH:
                    return VirtualGlobalAnalogButtonEnum.DpadLeftHigh;
                case GamepadButton.BTN_DPAD_RIGHT_LOW:
                    return VirtualGlobalAnalogButtonEnum.DpadRightLow;
                case GamepadButton.BTN_DPAD_RIGHT_MED:
                    return VirtualGlobalAnalogButtonEnum.DpadRightMed;
                case GamepadButton.BTN_DPAD_RIGHT_HIGH:
                    return VirtualGlobalAnalogButtonEnum.DpadRightHigh;
                // The trackpad pressure zones map to their TrackPad1Pressure* and
                // TrackPad2Pressure* values. These are separate from the directional and tap
                // trackpad cases above.
                case GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1PressureLow;
                case GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1PressureMed;
                case GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.TrackPad1PressureHigh;
                case GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2PressureLow;
                case GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2PressureMed;
                case GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH:
                    return VirtualGlobalAnalogButtonEnum.TrackPad2PressureHigh;
            }

            // This line is reached in two ways: a button with no case in the switch, or a lean
            // case when isTiltMode is true. The result does not say which path produced it.
            return VirtualGlobalAnalogButtonEnum.Invalid;
        }
    }
}
