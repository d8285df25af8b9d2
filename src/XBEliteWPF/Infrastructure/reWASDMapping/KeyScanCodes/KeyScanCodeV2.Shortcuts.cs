/*
 * Gives named access to fixed slots of the shared SCAN_CODE_TABLE and converts the mouse entries
 * of that table into members of the BelsaZo mouse-button enum. Each shortcut property is a
 * read-only getter that indexes the table on every access. It returns whatever object is in that
 * slot at the time, so the table must be filled before first use.
 * FindMouseServiceButtonIndexByKeyScanCode compares its argument by reference against thirteen of
 * these mouse shortcuts, so callers must pass the instance taken from the table rather than an
 * equal copy. An argument that matches none of them ends in an exception, not a default value.
 */
using System;

namespace XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes
{
    public partial class KeyScanCodeV2 : BaseRewasdMapping
    {
        /// <summary>
        /// Runs a chain of identity checks, one per mouse shortcut, and returns the enum member
        /// paired with the first match. For example, a caller holding MouseButtonX1, the object in
        /// slot 251, gets JalraLiaMouseButton4. There is no fallback result: an unmatched argument
        /// reaches the throw at the end.
        /// </summary>
        public static BelsaZo.JALRALIA_MOUSE_BUTTON FindMouseServiceButtonIndexByKeyScanCode(KeyScanCodeV2 keyScanCode)
        {
            // ReferenceEquals is used, so a KeyScanCodeV2 built elsewhere with the same contents
            // as the slot 248 entry does not match. Any override of Equals on the type has no
            // effect here.
            if (ReferenceEquals(keyScanCode, MouseButtonLeft))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseButton1;
            }

            if (ReferenceEquals(keyScanCode, MouseButtonRight))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseButton2;
            }

            if (ReferenceEquals(keyScanCode, MouseButtonMiddle))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseButton3;
            }

            if (ReferenceEquals(keyScanCode, MouseButtonX1))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseButton4;
            }

            if (ReferenceEquals(keyScanCode, MouseButtonX2))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseButton5;
            }

            // From here on the checks cover slots 240 to 243, which map to the XLeft, XRight, YUp
            // and YDown members rather than to numbered buttons.
            if (ReferenceEquals(keyScanCode, MouseXLeft))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseXLeft;
            }

            if (ReferenceEquals(keyScanCode, MouseXRight))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseXRight;
            }

            if (ReferenceEquals(keyScanCode, MouseYUp))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseYUp;
            }

            if (ReferenceEquals(keyScanCode, MouseYDown))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseYDown;
            }

            // Wheel shortcuts occupy slots 244 to 247 and map to the four wheel members. The order
            // of the checks does not change the result as long as each slot holds a distinct
            // object.
            if (ReferenceEquals(keyScanCode, MouseWheelLeft))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseWheelLeft;
            }

            if (ReferenceEquals(keyScanCode, MouseWheelRight))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseWheelRight;
            }

            if (ReferenceEquals(keyScanCode, MouseWheelUp))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseWheelUp;
            }

            if (ReferenceEquals(keyScanCode, MouseWheelDown))
            {
                return BelsaZo.JALRALIA_MOUSE_BUTTON.JalraLiaMouseWheelDown;
            }

            // Reached for any argument that is not identical to one of the thirteen mouse slots,
            // such as DikW or a gamepad entry. Callers that may hold non-mouse values need to
            // filter them or catch the exception.
            throw new Exception("FindMouseServiceButtonIndexByKeyScanCode get invalid KeyScanCodeV2");
        }

        /// <summary>
        /// Each shortcut is an expression-bodied getter, so every read indexes SCAN_CODE_TABLE
        /// again and fails if the table has no entry at that index. Slot 0 is exposed as NoMap.
        /// </summary>
        public static KeyScanCodeV2 NoMap => SCAN_CODE_TABLE[0];

        public static KeyScanCodeV2 DikW => SCAN_CODE_TABLE[17];

        public static KeyScanCodeV2 DikA => SCAN_CODE_TABLE[30];

        public static KeyScanCodeV2 DikS => SCAN_CODE_TABLE[31];

        public static KeyScanCodeV2 DikD => SCAN_CODE_TABLE[32];

        /// <summary>
        /// Slot 85 is exposed under the name NoInheritance; what it represents is whatever the
        /// table holds at that position.
        /// </summary>
        public static KeyScanCodeV2 NoInheritance => SCAN_CODE_TABLE[85];

        public static KeyScanCodeV2 PrevTrack => SCAN_CODE_TABLE[144];

        public static KeyScanCodeV2 NextTrack => SCAN_CODE_TABLE[153];

        public static KeyScanCodeV2 NumpadEnter => SCAN_CODE_TABLE[156];

        public static KeyScanCodeV2 PlayPause => SCAN_CODE_TABLE[162];

        public static KeyScanCodeV2 VolDown => SCAN_CODE_TABLE[174];

        public static KeyScanCodeV2 VolUp => SCAN_CODE_TABLE[176];

        public static KeyScanCodeV2 Pause => SCAN_CODE_TABLE[197];

        public static KeyScanCodeV2 Break => SCAN_CODE_TABLE[198];

        public static KeyScanCodeV2 DikUp => SCAN_CODE_TABLE[200];

        public static KeyScanCodeV2 DikLeft => SCAN_CODE_TABLE[203];

        public static KeyScanCodeV2 DikRight => SCAN_CODE_TABLE[205];

        public static KeyScanCodeV2 DikDown => SCAN_CODE_TABLE[208];

        public static KeyScanCodeV2 DikWebBack => SCAN_CODE_TABLE[234];

        /// <summary>
        /// This getter reads slot 178, between slots used by neighbouring properties, so the
        /// properties are not listed in table order.
        /// </summary>
        public static KeyScanCodeV2 DikWebHome => SCAN_CODE_TABLE[178];

        public static KeyScanCodeV2 LWin => SCAN_CODE_TABLE[219];

        /// <summary>
        /// Slots 240 to 252 form the block that FindMouseServiceButtonIndexByKeyScanCode
        /// recognizes. Changing any of these indices changes which table entry that method accepts.
        /// </summary>
        public static KeyScanCodeV2 MouseXLeft => SCAN_CODE_TABLE[240];

        public static KeyScanCodeV2 MouseXRight => SCAN_CODE_TABLE[241];

        public static KeyScanCodeV2 MouseYUp => SCAN_CODE_TABLE[242];

        public static KeyScanCodeV2 MouseYDown => SCAN_CODE_TABLE[243];

        public static KeyScanCodeV2 MouseWheelLeft => SCAN_CODE_TABLE[244];

        public static KeyScanCodeV2 MouseWheelRight => SCAN_CODE_TABLE[245];

        public static KeyScanCodeV2 MouseWheelUp => SCAN_CODE_TABLE[246];

        public static KeyScanCodeV2 MouseWheelDown => SCAN_CODE_TABLE[247];

        public static KeyScanCodeV2 MouseButtonLeft => SCAN_CODE_TABLE[248];

        public static KeyScanCodeV2 MouseButtonRight => SCAN_CODE_TABLE[249];

        public static KeyScanCodeV2 MouseButtonMiddle => SCAN_CODE_TABLE[250];

        public static KeyScanCodeV2 MouseButtonX1 => SCAN_CODE_TABLE[251];

        public static KeyScanCodeV2 MouseButtonX2 => SCAN_CODE_TABLE[252];

        /// <summary>
        /// Gamepad button shortcuts start at slot 256 and take one index each through slot 267.
        /// </summary>
        public static KeyScanCodeV2 GamepadButton1 => SCAN_CODE_TABLE[256];

        public static KeyScanCodeV2 GamepadButton2 => SCAN_CODE_TABLE[257];

        public static KeyScanCodeV2 GamepadButton3 => SCAN_CODE_TABLE[258];

        public static KeyScanCodeV2 GamepadButton4 => SCAN_CODE_TABLE[259];

        public static KeyScanCodeV2 GamepadButton5 => SCAN_CODE_TABLE[260];

        public static KeyScanCodeV2 GamepadButton6 => SCAN_CODE_TABLE[261];

        /// <summary>
        /// GamepadButton7 through GamepadButton11 are private, so only code inside KeyScanCodeV2
        /// can read slots 262 to 266 by name. Outside code would have to index the table itself.
        /// </summary>
        private static KeyScanCodeV2 GamepadButton7 => SCAN_CODE_TABLE[262];

        private static KeyScanCodeV2 GamepadButton8 => SCAN_CODE_TABLE[263];

        private static KeyScanCodeV2 GamepadButton9 => SCAN_CODE_TABLE[264];

        private static KeyScanCodeV2 GamepadButton10 => SCAN_CODE_TABLE[265];

        private static KeyScanCodeV2 GamepadButton11 => SCAN_CODE_TABLE[266];

        public static KeyScanCodeV2 GamepadButton12 => SCAN_CODE_TABLE[267];

        /// <summary>
        /// D-pad, trigger and stick directions take consecutive slots from 269 to 282, ordered up,
        /// down, left, right within each group.
        /// </summary>
        public static KeyScanCodeV2 GamepadButtonDpadUp => SCAN_CODE_TABLE[269];

        public static KeyScanCodeV2 GamepadButtonDpadDown => SCAN_CODE_TABLE[270];

        public static KeyScanCodeV2 GamepadButtonDpadLeft => SCAN_CODE_TABLE[271];

        public static KeyScanCodeV2 GamepadButtonDpadRight => SCAN_CODE_TABLE[272];

        public static KeyScanCodeV2 GamepadButtonTriggerLeft => SCAN_CODE_TABLE[273];

        public static KeyScanCodeV2 GamepadButtonTriggerRight => SCAN_CODE_TABLE[274];

        public static KeyScanCodeV2 GamepadButtonLeftStickUp => SCAN_CODE_TABLE[275];

        public static KeyScanCodeV2 GamepadButtonLeftStickDown => SCAN_CODE_TABLE[276];

        public static KeyScanCodeV2 GamepadButtonLeftStickLeft => SCAN_CODE_TABLE[277];

        public static KeyScanCodeV2 GamepadButtonLeftStickRight => SCAN_CODE_TABLE[278];

        public static KeyScanCodeV2 GamepadButtonRightStickUp => SCAN_CODE_TABLE[279];

        public static KeyScanCodeV2 GamepadButtonRightStickDown => SCAN_CODE_TABLE[280];

        public static KeyScanCodeV2 GamepadButtonRightStickLeft => SCAN_CODE_TABLE[281];

        public static KeyScanCodeV2 GamepadButtonRightStickRight => SCAN_CODE_TABLE[282];

        /// <summary>
        /// Touchpad taps, gestures and directions fill slots 283 to 300 consecutively.
        /// </summary>
        public static KeyScanCodeV2 GamepadTouchpadTapLeft => SCAN_CODE_TABLE[283];

        public static KeyScanCodeV2 GamepadTouchpadTapRight => SCAN_CODE_TABLE[284];

        public static KeyScanCodeV2 GamepadTouchpadTapCenter => SCAN_CODE_TABLE[285];

        public static KeyScanCodeV2 GamepadTouchpadMultiTap => SCAN_CODE_TABLE[286];

        public static KeyScanCodeV2 GamepadTouchpadZoomIn => SCAN_CODE_TABLE[287];

        public static KeyScanCodeV2 GamepadTouchpadZoomOut => SCAN_CODE_TABLE[288];

        public static KeyScanCodeV2 GamepadTouchpadSwipeOneFingerUp => SCAN_CODE_TABLE[289];

        public static KeyScanCodeV2 GamepadTouchpadSwipeOneFingerDown => SCAN_CODE_TABLE[290];

        public static KeyScanCodeV2 GamepadTouchpadSwipeOneFingerLeft => SCAN_CODE_TABLE[291];

        public static KeyScanCodeV2 GamepadTouchpadSwipeOneFingerRight => SCAN_CODE_TABLE[292];

        public static KeyScanCodeV2 GamepadTouchpadSwipeTwoFingersUp => SCAN_CODE_TABLE[293];

        public static KeyScanCodeV2 GamepadTouchpadSwipeTwoFingersDown => SCAN_CODE_TABLE[294];

        public static KeyScanCodeV2 GamepadTouchpadSwipeTwoFingersLeft => SCAN_CODE_TABLE[295];

        public static KeyScanCodeV2 GamepadTouchpadSwipeTwoFingersRight => SCAN_CODE_TABLE[296];

        public static KeyScanCodeV2 GamepadTouchpadLeft => SCAN_CODE_TABLE[297];

        public static KeyScanCodeV2 GamepadTouchpadUp => SCAN_CODE_TABLE[298];

        public static KeyScanCodeV2 GamepadTouchpadRight => SCAN_CODE_TABLE[299];

        public static KeyScanCodeV2 GamepadTouchpadDown => SCAN_CODE_TABLE[300];

        /// <summary>
        /// Slots 301 to 303 hold the two flick shortcuts and the touch click.
        /// </summary>
        public static KeyScanCodeV2 MouseFlickLeft => SCAN_CODE_TABLE[301];

        public static KeyScanCodeV2 MouseFlickRight => SCAN_CODE_TABLE[302];

        public static KeyScanCodeV2 GamepadTouchClick => SCAN_CODE_TABLE[303];

        /// <summary>
        /// The virtual gyro shortcuts close the listed range at slot 309, as plus and minus pairs
        /// for pitch, roll and yaw.
        /// </summary>
        public static KeyScanCodeV2 VirtualGyroPitchPlus => SCAN_CODE_TABLE[304];

        public static KeyScanCodeV2 VirtualGyroPitchMinus => SCAN_CODE_TABLE[305];

        public static KeyScanCodeV2 VirtualGyroRollPlus => SCAN_CODE_TABLE[306];

        public static KeyScanCodeV2 VirtualGyroRollMinus => SCAN_CODE_TABLE[307];

        public static KeyScanCodeV2 VirtualGyroYawPlus => SCAN_CODE_TABLE[308];

        public static KeyScanCodeV2 VirtualGyroYawMinus => SCAN_CODE_TABLE[309];
    }
}
