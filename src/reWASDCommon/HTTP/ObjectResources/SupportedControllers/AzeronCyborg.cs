/*
 * Describes one controller model to the shared SupportedGamepad base by reporting its enum value,
 * its icon keys and the buttons it exposes. The button table is rebuilt on every read of Buttons.
 * A literal dictionary gives 25 numbered buttons (1 to 20 and 23 to 27, with 21 and 22 absent) and
 * four d-pad directions whose labels come from localized strings. The left stick's buttons are
 * then appended from a fresh LeftStick instance, and the merged pairs are turned back into a
 * dictionary keyed by GamepadButton. Each literal entry is built with a new RealButton, and each
 * stick entry has one assigned. No state is kept between reads, so callers may read these members
 * in any order.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Describes a keypad-style controller as a gamepad: numbered buttons, a d-pad and the left
    /// stick, each mapped to a physical button.
    /// </summary>
    class AzeronCyborg : SupportedGamepad
    {
        /// <summary>
        /// A constant expression body, so each read returns the same enum value, and nothing in
        /// this class sets or changes it.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.AzeronCyborg;
        /// <summary>
        /// Like the button entries below, this is an icon key string rather than an image. Most
        /// numbered buttons follow the IcoABtnButtonN pattern, but Button 9 uses the thumb-stick
        /// key IcoXBLThumb, and the d-pad entries use the IcoXBDPAD keys.
        /// </summary>
        public override string Icon => "MiniGamepadAzeronCyborg";
        /// <summary>
        /// Null means no separate icon is given for the Bluetooth connection.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// This getter builds a new dictionary and new button objects on every read, so changes to
        /// the result are not kept between reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoABtnButton1", null, false, new RealButton()) },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoABtnButton2", null, false, new RealButton()) },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoABtnButton3", null, false, new RealButton()) },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoABtnButton4", null, false, new RealButton()) },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoABtnButton5", null, false, new RealButton()) },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoABtnButton6", null, false, new RealButton()) },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoABtnButton7", null, false, new RealButton()) },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoABtnButton8", null, false, new RealButton()) },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb", null, false, new RealButton()) },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoABtnButton10", null, false, new RealButton()) },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Button 11", "IcoABtnButton11", null, false, new RealButton()) },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton("Button 12", "IcoABtnButton12", null, false, new RealButton()) },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton("Button 13", "IcoABtnButton13", null, false, new RealButton()) },
                { GamepadButton.BUTTON_14, new SupportedGamepadButton("Button 14", "IcoABtnButton14", null, false, new RealButton()) },
                { GamepadButton.BUTTON_15, new SupportedGamepadButton("Button 15", "IcoABtnButton15", null, false, new RealButton()) },
                { GamepadButton.BUTTON_16, new SupportedGamepadButton("Button 16", "IcoABtnButton16", null, false, new RealButton()) },
                { GamepadButton.BUTTON_17, new SupportedGamepadButton("Button 17", "IcoABtnButton17", null, false, new RealButton()) },
                { GamepadButton.BUTTON_18, new SupportedGamepadButton("Button 18", "IcoABtnButton18", null, false, new RealButton()) },
                { GamepadButton.BUTTON_19, new SupportedGamepadButton("Button 19", "IcoABtnButton19", null, false, new RealButton()) },
                { GamepadButton.BUTTON_20, new SupportedGamepadButton("Button 20", "IcoABtnButton20", null, false, new RealButton()) },
                { GamepadButton.BUTTON_23, new SupportedGamepadButton("Button 23", "IcoABtnButton23", null, false, new RealButton()) },
                { GamepadButton.BUTTON_24, new SupportedGamepadButton("Button 24", "IcoABtnButton24", null, false, new RealButton()) },
                { GamepadButton.BUTTON_25, new SupportedGamepadButton("Button 25", "IcoABtnButton25", null, false, new RealButton()) },
                { GamepadButton.BUTTON_26, new SupportedGamepadButton("Button 26", "IcoABtnButton26", null, false, new RealButton()) },
                { GamepadButton.BUTTON_27, new SupportedGamepadButton("Button 27", "IcoABtnButton27", null, false, new RealButton()) },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, new RealButton()) },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, new RealButton()) },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, new RealButton()) },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, new RealButton()) },
            }.Union(new LeftStick().Buttons.Select(b =>
            {
                // Mutates the button objects produced by this new LeftStick instance so every
                // stick entry is marked as a physical button, like the entries above. The lambda
                // has a side effect, so it runs each time the sequence is enumerated; ToDictionary
                // enumerates it once here.
                b.Value.RealButton = new RealButton();
                // Returning the same pair keeps the stick's key and its now-updated button object.
                // Union drops a pair only when the whole key/value pair compares equal, not when
                // two pairs merely share a key. So if a stick key matched one of the numbered or
                // d-pad keys, both pairs would reach ToDictionary, which throws an
                // ArgumentException on a repeated key. The stick's keys must therefore stay
                // distinct from every key in the literal above. When the keys are distinct, the
                // result holds the 29 literal entries plus one entry per stick button.
                return b;
            })).ToDictionary(k => k.Key, v => v.Value);
    }
}
