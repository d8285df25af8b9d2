/*
 * Gives the test description of a second controller model, built the same way as WiiUPro, with its
 * own type enum, service code and icon and picture names. Its button map starts from a literal
 * dictionary whose keys match the WiiUPro map one for one. Only the shoulder and whole-trigger
 * icons differ. The map then takes in the LeftStick and RightStick button sets. Every read of
 * Buttons produces a fresh dictionary, and nothing is cached on the instance.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no state, so it can be created freely wherever a controller description is needed.
    /// </summary>
    internal class Xbox360 : Base.SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Xbox360;
        public override uint ServiceControllerType => 1;

        public override string Icon => "MiniGamepadXB360";
        /// <summary>
        /// Returns null rather than a name, so consumers of IconBT must not assume an icon string
        /// is present.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "GamepadXB360";

        /// <summary>
        /// Each get creates new button objects and fetches every localized label again through
        /// DTLocalization.GetString. A label therefore reflects the language set at the moment of
        /// the read, and edits to one returned dictionary never reach another.
        /// </summary>
        public override Dictionary<Enums.GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // BUTTON_5, BUTTON_6 and the two whole-trigger keys use the IcoXbBtnLB,
                // IcoXbBtnRB, IcoXbBtnLT and IcoXbBtnRT icons, and the remaining entries carry the
                // same labels and icons as in WiiUPro. Zone entries add a second icon name per
                // side.
                var buttons = new Dictionary<Enums.GamepadButton, SupportedGamepadButton>
                {
                    { Enums.GamepadButton.BUTTON_1, new SupportedGamepadButton("A","IcoXbBtnA")},
                    { Enums.GamepadButton.BUTTON_2, new SupportedGamepadButton("B","IcoXbBtnB")},
                    { Enums.GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
                    { Enums.GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},
                    { Enums.GamepadButton.BUTTON_5, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11816), "IcoXbBtnLB")},
                    { Enums.GamepadButton.BUTTON_6, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11818), "IcoXbBtnRB")},
                    { Enums.GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11675), "IcoXb360BtnBack")},
                    { Enums.GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11681), "IcoXb360BtnStart")},
                    { Enums.GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb")},
                    { Enums.GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb")},
                    { Enums.GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox","IcoXbButton")},
                    { Enums.GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047),"IcoXBDPADUp")},
                    { Enums.GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048),"IcoXBDPADDown")},
                    { Enums.GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049),"IcoXBDPADLeft")},
                    { Enums.GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050),"IcoXBDPADRight")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817),"IcoXbBtnLT")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11697),"UriZoneLow","UriZoneLowLT")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11704),"UriZoneMed","UriZoneMedLT")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11711),"UriZoneHigh","UriZoneHighLT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819),"IcoXbBtnRT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11699),"UriZoneLow","UriZoneLowRT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11706),"UriZoneMed","UriZoneMedRT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11713),"UriZoneHigh","UriZoneHighRT")},
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons);

                // The Union chain gives only an IEnumerable of pairs, so ToDictionary turns it
                // back into a dictionary. Pairs that are identical as a whole are merged first. A
                // key that appears twice with different buttons makes ToDictionary throw
                // ArgumentException, so the stick groups must not share keys with the literal.
                return buttons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
