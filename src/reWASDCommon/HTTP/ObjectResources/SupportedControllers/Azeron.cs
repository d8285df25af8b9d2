/*
 * Describes the Azeron device for the supported-controller catalog: its controller type, its small
 * icon, and the inputs it exposes. The button map is rebuilt on every read. It is built from 22
 * numbered buttons and four D-pad directions listed here, plus the buttons of a left-stick group.
 * Every entry in the map carries its own new RealButton. No Bluetooth icon is supplied.
 */
namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using JalraLia.NET.Common.Localization;
    using reWASDCommon.Enums;
    using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
    using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
    using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

    /// <summary>
    /// Overrides only what differs from SupportedGamepad; all other members come from the base
    /// class.
    /// </summary>
    internal class Azeron : SupportedGamepad
    {
        /// <summary>
        /// Type tag that pairs this description with the Azeron enum value.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Azeron;

        public override string Icon => "MiniGamepadAzeron";

        /// <summary>
        /// Null means this device has no Bluetooth-specific icon, unlike SNESNso, which derives one
        /// from its normal icon.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// The getter is expression-bodied, so each access builds a new dictionary, a new LeftStick
        /// and new RealButton objects, and fetches the D-pad labels from DTLocalization again.
        /// Button 9 is the only numbered entry whose icon does not follow the IcoABtnButtonN
        /// pattern. The left-stick pairs are appended with Union and flattened by ToDictionary.
        /// ToDictionary throws on a repeated key, so left-stick keys must not collide with the keys
        /// listed here.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoABtnButton1", null, false, new RealButton()) },
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoABtnButton2", null, false, new RealButton()) },
            {GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoABtnButton3", null, false, new RealButton()) },
            {GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoABtnButton4", null, false, new RealButton()) },
            {GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoABtnButton5", null, false, new RealButton()) },
            {GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoABtnButton6", null, false, new RealButton()) },
            {GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoABtnButton7", null, false, new RealButton()) },
            {GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoABtnButton8", null, false, new RealButton()) },            
            {GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb", null, false, new RealButton()) },
            {GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoABtnButton10", null, false, new RealButton()) },
            {GamepadButton.BUTTON_11, new SupportedGamepadButton("Button 11", "IcoABtnButton11", null, false, new RealButton()) },
            {GamepadButton.BUTTON_12, new SupportedGamepadButton("Button 12", "IcoABtnButton12", null, false, new RealButton()) },
            {GamepadButton.BUTTON_13, new SupportedGamepadButton("Button 13", "IcoABtnButton13", null, false, new RealButton()) },
            {GamepadButton.BUTTON_14, new SupportedGamepadButton("Button 14", "IcoABtnButton14", null, false, new RealButton()) },
            {GamepadButton.BUTTON_15, new SupportedGamepadButton("Button 15", "IcoABtnButton15", null, false, new RealButton()) },
            {GamepadButton.BUTTON_16, new SupportedGamepadButton("Button 16", "IcoABtnButton16", null, false, new RealButton()) },
            {GamepadButton.BUTTON_17, new SupportedGamepadButton("Button 17", "IcoABtnButton17", null, false, new RealButton()) },
            {GamepadButton.BUTTON_18, new SupportedGamepadButton("Button 18", "IcoABtnButton18", null, false, new RealButton()) },
            {GamepadButton.BUTTON_19, new SupportedGamepadButton("Button 19", "IcoABtnButton19", null, false, new RealButton()) },
            {GamepadButton.BUTTON_20, new SupportedGamepadButton("Button 20", "IcoABtnButton20", null, false, new RealButton()) },
            {GamepadButton.BUTTON_21, new SupportedGamepadButton("Button 21", "IcoABtnButton21", null, false, new RealButton()) }, 
            {GamepadButton.BUTTON_22, new SupportedGamepadButton("Button 22", "IcoABtnButton22", null, false, new RealButton()) },
            
            // D-Pad
            {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, new RealButton())},
            {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, new RealButton())},
            {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, new RealButton())},
            {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, new RealButton())}

        }.Union(
            new LeftStick().Buttons.Select(b =>
            {
                // This runs lazily, only when ToDictionary enumerates the Union. It overwrites the
                // RealButton on each left-stick entry, so those entries end up with a real-button
                // link like the explicitly listed ones.
                b.Value.RealButton = new RealButton();
                // The same pair is returned, so the key and the mutated button object pass through
                // to the final dictionary unchanged.
                return b;
            }
        )).ToDictionary(k => k.Key, v => v.Value);
    }
}
