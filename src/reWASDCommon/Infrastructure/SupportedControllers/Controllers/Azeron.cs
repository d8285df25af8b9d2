/*
 * Describes the Azeron device as a supported gamepad through fixed identifiers, icon and image
 * resource names, and a button table. The Buttons getter lists twenty-two numbered buttons and
 * four D-pad directions. It then merges in the buttons of a freshly created LeftStick, giving each
 * stick entry a new RealButton(null) like the listed ones. The table is rebuilt on every read, so
 * callers that read Buttons several times get separate dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;


namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers
{
    /// <summary>
    /// Holds no state of its own; each member is an override that returns a constant or a newly
    /// built table, so the registry can create an instance with a plain constructor call.
    /// </summary>
    class Azeron : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Azeron;

        /// <summary>
        /// Numeric counterpart of ControllerType, written in hex; 0x64 is 100 in decimal.
        /// </summary>
        public override UInt32 ServiceControllerType => 0x64;

        public override string Icon => "MiniGamepadAzeron";

        /// <summary>
        /// Returns null, so callers reading IconBT for this device get no resource name and must
        /// handle null.
        /// </summary>
        public override string IconBT => null;

        public override string Image => "GamepadAzeron";

        /// <summary>
        /// Keys are GamepadButton values and values pair a display name with an icon resource name.
        /// Button 9 is the only listed entry whose icon, IcoXBLThumb, does not follow the
        /// IcoABtnButtonN pattern.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Each call builds a new dictionary. The D-pad entries take localized names from
                // DTLocalization by numeric id, while the numbered buttons use fixed English
                // labels.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1","IcoABtnButton1", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2","IcoABtnButton2", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3","IcoABtnButton3", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4","IcoABtnButton4", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5","IcoABtnButton5", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6","IcoABtnButton6", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7","IcoABtnButton7", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8","IcoABtnButton8", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9","IcoXBLThumb", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10","IcoABtnButton10", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_11, new SupportedGamepadButton("Button 11","IcoABtnButton11", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_12, new SupportedGamepadButton("Button 12","IcoABtnButton12", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_13, new SupportedGamepadButton("Button 13","IcoABtnButton13", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_14, new SupportedGamepadButton("Button 14","IcoABtnButton14", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_15, new SupportedGamepadButton("Button 15","IcoABtnButton15", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_16, new SupportedGamepadButton("Button 16","IcoABtnButton16", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_17, new SupportedGamepadButton("Button 17","IcoABtnButton17", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_18, new SupportedGamepadButton("Button 18","IcoABtnButton18", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_19, new SupportedGamepadButton("Button 19","IcoABtnButton19", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_20, new SupportedGamepadButton("Button 20","IcoABtnButton20", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_21, new SupportedGamepadButton("Button 21","IcoABtnButton21", null, false, new RealButton(null))},
                    {GamepadButton.BUTTON_22, new SupportedGamepadButton("Button 22","IcoABtnButton22", null, false, new RealButton(null))},
                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, new RealButton(null))},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, new RealButton(null))},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, new RealButton(null))},
                    {GamepadButton.BTN_DPAD_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, new RealButton(null))},

                }.Union(new LeftStick().Buttons.Select(b =>
                {
                    // Select is lazy, so this assignment runs only while ToDictionary enumerates
                    // the union. It sets RealButton on the button objects returned by a LeftStick
                    // created just for this call.
                    b.Value.RealButton = new RealButton(null);
                    // Returning the same pair keeps the stick's own key. Union drops only pairs
                    // equal to ones already seen. ToDictionary throws ArgumentException if a stick
                    // key repeats a listed key with a different value, so stick keys must stay
                    // distinct from the numbered and D-pad keys.
                    return b;
                })).ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
