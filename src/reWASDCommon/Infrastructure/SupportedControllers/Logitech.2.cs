/*
 * Describes the Logitech gamepad: enum type, service type code, icon and image names, and a button
 * map. Besides the usual face, shoulder, center, stick-click and d-pad entries and a Logitech
 * button, each trigger has a plain entry plus three zone entries, low, medium and high, that carry
 * an extra resource name. The map then takes in the LeftStick and RightStick button sets.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using JalraLia.NET.Common.Localization;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class Logitech : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Logitech;

        /// <summary>
        /// Service type code for this controller; Ipega9023 returns 120 and NESJapanL 53.
        /// </summary>
        public override uint ServiceControllerType => 200u;

        public override string Icon => "MiniGamepadLogitech";
        /// <summary>
        /// No Bluetooth icon is given, unlike Ipega9023, which names one.
        /// </summary>
        public override string IconBT => null;
        
        public override string Image => "GamepadLogitech";

        /// <summary>
        /// The trigger zone entries reuse the icons UriZoneLow, UriZoneMed and UriZoneHigh for both
        /// triggers and differ only in their third argument, for example UriZoneLowLT against
        /// UriZoneLowRT. They are the only entries here with a non-null third argument.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Rebuilt on every read, with DTLocalization.GetString called again for each
                // localized label. BUTTON_9 and BUTTON_10 get the same localized text and differ
                // only in icon, so telling them apart needs the key or the icon. Keys here must
                // not clash with LeftStick or RightStick keys unless the whole pairs compare
                // equal. Union keeps unequal pairs, and ToDictionary throws on a duplicate key.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {                    
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null)},
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null)},
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null)},
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null)},

                    {GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoLBtnLB", null, false, null)},
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoLBtnRB", null, false, null)},

                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoLBtnBack", null, false, null)},
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoLBtnStart", null, false, null)},

                    {GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null, false, null)},
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null, false, null)},

                    {GamepadButton.BUTTON_11, new SupportedGamepadButton("Logitech", "IcoLButton", null, false, null)},

                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null)},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null)},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null)},
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null)},

                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoLBtnLT", null, false, null)},
                    {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT", false, null)},
                    {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT", false, null)},
                    {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT", false, null)},

                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoLBtnRT", null, false, null)},
                    {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT", false, null)},
                    {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT", false, null)},
                    {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT", false, null)}
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
