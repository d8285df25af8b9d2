/*
 * Describes one controller model to the shared gamepad code by overriding SupportedGamepad's
 * metadata: its enum type, a numeric service type, icon and image resource names, and the map from
 * GamepadButton to display data. The button map joins a fixed list of numbered buttons and four
 * d-pad directions with the buttons of a left stick, and every entry is marked with a RealButton.
 * Nothing is cached, so each read of Buttons builds the whole dictionary again.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no state of its own; every member is an override that returns a constant or a newly
    /// built collection.
    /// </summary>
    internal class AzeronCyborg : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.AzeronCyborg;
        public override uint ServiceControllerType => 0x65;
        public override string Icon => "MiniGamepadAzeronCyborg";
        /// <summary>
        /// Returns null rather than a resource name, so code reading IconBT for this model has to
        /// handle a missing value.
        /// </summary>
        public override string? IconBT => null;
        public override string Image => "GamepadAzeronCyborg";

        /// <summary>
        /// Each entry passes a label, an icon resource name, null, false and a new RealButton. The
        /// numbered keys run from 1 to 20 and then from 23 to 27. D-pad labels come from
        /// DTLocalization by numeric id, so they follow the current language, while the numbered
        /// labels stay fixed English text. The fixed list is unioned with the left stick's buttons
        /// and then turned into a dictionary. ToDictionary throws ArgumentException if a left stick
        /// key also appears in the list with a different value, so new entries must not reuse
        /// LeftStick keys.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoABtnButton1", null, false, new RealButton())},
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoABtnButton2", null, false, new RealButton())},
            {GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoABtnButton3", null, false, new RealButton())},
            {GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoABtnButton4", null, false, new RealButton())},
            {GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoABtnButton5", null, false, new RealButton())},
            {GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoABtnButton6", null, false, new RealButton())},
            {GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoABtnButton7", null, false, new RealButton())},
            {GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoABtnButton8", null, false, new RealButton())},
            {GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb", null, false, new RealButton())},
            {GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoABtnButton10", null, false, new RealButton())},
            {GamepadButton.BUTTON_11, new SupportedGamepadButton("Button 11", "IcoABtnButton11", null, false, new RealButton())},
            {GamepadButton.BUTTON_12, new SupportedGamepadButton("Button 12", "IcoABtnButton12", null, false, new RealButton())},
            {GamepadButton.BUTTON_13, new SupportedGamepadButton("Button 13", "IcoABtnButton13", null, false, new RealButton())},
            {GamepadButton.BUTTON_14, new SupportedGamepadButton("Button 14", "IcoABtnButton14", null, false, new RealButton())},
            {GamepadButton.BUTTON_15, new SupportedGamepadButton("Button 15", "IcoABtnButton15", null, false, new RealButton())},
            {GamepadButton.BUTTON_16, new SupportedGamepadButton("Button 16", "IcoABtnButton16", null, false, new RealButton())},
            {GamepadButton.BUTTON_17, new SupportedGamepadButton("Button 17", "IcoABtnButton17", null, false, new RealButton())},
            {GamepadButton.BUTTON_18, new SupportedGamepadButton("Button 18", "IcoABtnButton18", null, false, new RealButton())},
            {GamepadButton.BUTTON_19, new SupportedGamepadButton("Button 19", "IcoABtnButton19", null, false, new RealButton())},
            {GamepadButton.BUTTON_20, new SupportedGamepadButton("Button 20", "IcoABtnButton20", null, false, new RealButton())},
            {GamepadButton.BUTTON_23, new SupportedGamepadButton("Button 23", "IcoABtnButton23", null, false, new RealButton())},
            {GamepadButton.BUTTON_24, new SupportedGamepadButton("Button 24", "IcoABtnButton24", null, false, new RealButton())},
            {GamepadButton.BUTTON_25, new SupportedGamepadButton("Button 25", "IcoABtnButton25", null, false, new RealButton())},
            {GamepadButton.BUTTON_26, new SupportedGamepadButton("Button 26", "IcoABtnButton26", null,false, new RealButton())},
            {GamepadButton.BUTTON_27, new SupportedGamepadButton("Button 27", "IcoABtnButton27", null,false, new RealButton())},
            {
                GamepadButton.BTN_DPAD_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, new RealButton())
            },
            {
                GamepadButton.BTN_DPAD_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, new RealButton())
            },
            {
                GamepadButton.BTN_DPAD_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, new RealButton())
            },
            {
                GamepadButton.BTN_DPAD_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, new RealButton())
            }
        }.Union(from b in new LeftStick().Buttons
            select new KeyValuePair<GamepadButton, SupportedGamepadButton>(b.Key, b.Value)
            {
                // The nested initializer does not replace Value. It sets RealButton on the button
                // object the pair already holds, which comes from a new LeftStick, so every stick
                // button is marked as a real button like the entries above.
                Value = {RealButton = new RealButton()}
            }).ToDictionary(k => k.Key, v => v.Value);
    }
}
