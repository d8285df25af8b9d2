/*
 * Describes a gamepad entry by overriding the members of SupportedGamepad: a controller type tag,
 * an icon key, and a button map. The map lists twenty-two numbered buttons and four d-pad
 * directions, then merges in the buttons of a new LeftStick instance. Buttons is an
 * expression-bodied property, so every read builds a new dictionary, and edits a caller makes to
 * the returned map are not kept. The d-pad names are looked up through DTLocalization on each
 * read. The numbered button names are fixed literals.
 */
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using JalraLia.NET.Common;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// The class has no access modifier, so it is internal and can only be used inside its own
    /// assembly.
    /// </summary>
    class Azeron : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Azeron;
        public override string Icon => "MiniGamepadAzeron";
        /// <summary>
        /// IconBT returns null for this controller. Callers reading it must handle null.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Union compares whole KeyValuePair entries, key and value together, so it only drops a
        /// LeftStick entry that matches one listed here in both parts. If LeftStick has a key that
        /// is also listed here, but with a different SupportedGamepadButton object, that entry
        /// survives the Union. ToDictionary then throws ArgumentException on the duplicate key. For
        /// this reason the keys LeftStick provides must not overlap the numbered buttons or the
        /// d-pad keys. Because the whole chain runs again on every access, callers that read
        /// Buttons often get a fresh set of allocations each time.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {
                    GamepadButton.BUTTON_1,
                    new SupportedGamepadButton("Button 1", "IcoABtnButton1")
                },
                {
                    GamepadButton.BUTTON_2,
                    new SupportedGamepadButton("Button 2", "IcoABtnButton2")
                },
                {
                    GamepadButton.BUTTON_3,
                    new SupportedGamepadButton("Button 3", "IcoABtnButton3")
                },
                {
                    GamepadButton.BUTTON_4,
                    new SupportedGamepadButton("Button 4", "IcoABtnButton4")
                },
                {
                    GamepadButton.BUTTON_5,
                    new SupportedGamepadButton("Button 5", "IcoABtnButton5")
                },
                {
                    GamepadButton.BUTTON_6,
                    new SupportedGamepadButton("Button 6", "IcoABtnButton6")
                },
                {
                    GamepadButton.BUTTON_7,
                    new SupportedGamepadButton("Button 7", "IcoABtnButton7")
                },
                {
                    GamepadButton.BUTTON_8,
                    new SupportedGamepadButton("Button 8", "IcoABtnButton8")
                },
                {
                    GamepadButton.BUTTON_9,
                    new SupportedGamepadButton("Button 9", "IcoXBLThumb")
                },
                {
                    GamepadButton.BUTTON_10,
                    new SupportedGamepadButton("Button 10", "IcoABtnButton10")
                },
                {
                    GamepadButton.BUTTON_11,
                    new SupportedGamepadButton("Button 11", "IcoABtnButton11")
                },
                {
                    GamepadButton.BUTTON_12,
                    new SupportedGamepadButton("Button 12", "IcoABtnButton12")
                },
                {
                    GamepadButton.BUTTON_13,
                    new SupportedGamepadButton("Button 13", "IcoABtnButton13")
                },
                {
                    GamepadButton.BUTTON_14,
                    new SupportedGamepadButton("Button 14", "IcoABtnButton14")
                },
                {
                    GamepadButton.BUTTON_15,
                    new SupportedGamepadButton("Button 15", "IcoABtnButton15")
                },
                {
                    GamepadButton.BUTTON_16,
                    new SupportedGamepadButton("Button 16", "IcoABtnButton16")
                },
                {
                    GamepadButton.BUTTON_17,
                    new SupportedGamepadButton("Button 17", "IcoABtnButton17")
                },
                {
                    GamepadButton.BUTTON_18,
                    new SupportedGamepadButton("Button 18", "IcoABtnButton18")
                },
                {
                    GamepadButton.BUTTON_19,
                    new SupportedGamepadButton("Button 19", "IcoABtnButton19")
                },
                {
                    GamepadButton.BUTTON_20,
                    new SupportedGamepadButton("Button 20", "IcoABtnButton20")
                },
                {
                    GamepadButton.BUTTON_21,
                    new SupportedGamepadButton("Button 21", "IcoABtnButton21")
                },
                {
                    GamepadButton.BUTTON_22,
                    new SupportedGamepadButton("Button 22", "IcoABtnButton22")
                },

                {
                    GamepadButton.BTN_DPAD_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
                },
                {
                    GamepadButton.BTN_DPAD_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
                },
                {
                    GamepadButton.BTN_DPAD_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
                },
                {
                    GamepadButton.BTN_DPAD_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
                },
            }.Union
            (new LeftStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
    }
}
