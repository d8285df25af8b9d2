/*
 * Describes one controller model for the simulation tests by overriding the members of the shared
 * gamepad base class. It supplies a fixed type enum, a numeric code for the service, icon and
 * picture names, and a button map. The map is rebuilt on every read of Buttons. A literal
 * dictionary of face, shoulder, menu, stick-click, d-pad and trigger entries is joined with the
 * button sets of a fresh LeftStick and RightStick, then copied into a new dictionary. No state is
 * kept between reads.
 */
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Has no fields, since every member is an expression body or a getter over constants, so any
    /// two instances give equal answers.
    /// </summary>
    internal class WiiUPro : Base.SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiUPro;
        public override uint ServiceControllerType => 46;

        public override string Icon => "MiniGamepadWiiPro";
        /// <summary>
        /// No alternate icon name is given, so code reading IconBT gets null and has to handle that
        /// case.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "GamepadWiiRemote";

        /// <summary>
        /// Each get builds new SupportedGamepadButton objects and calls DTLocalization.GetString
        /// again. Labels therefore follow the localization active when the property is read, and a
        /// caller that changes the returned dictionary does not affect later reads.
        /// </summary>
        public override Dictionary<Enums.GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // The LOW, MED and HIGH trigger-zone entries pass a second icon name after the
                // first, while every other entry passes one. The whole-trigger keys
                // BTN_LEFT_TRIGGER and BTN_RIGHT_TRIGGER are separate keys that sit beside their
                // three zones.
                var buttons = new Dictionary<Enums.GamepadButton, SupportedGamepadButton>
                {
                    { Enums.GamepadButton.BUTTON_1, new SupportedGamepadButton("A","IcoXbBtnA")},
                    { Enums.GamepadButton.BUTTON_2, new SupportedGamepadButton("B","IcoXbBtnB")},
                    { Enums.GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
                    { Enums.GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},
                    { Enums.GamepadButton.BUTTON_5, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11816), "IcoWPBtnL")},
                    { Enums.GamepadButton.BUTTON_6, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11818), "IcoWPBtnR")},
                    { Enums.GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11675), "IcoXb360BtnBack")},
                    { Enums.GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11681), "IcoXb360BtnStart")},
                    { Enums.GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb")},
                    { Enums.GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb")},
                    { Enums.GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox","IcoXbButton")},
                    { Enums.GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047),"IcoXBDPADUp")},
                    { Enums.GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048),"IcoXBDPADDown")},
                    { Enums.GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049),"IcoXBDPADLeft")},
                    { Enums.GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050),"IcoXBDPADRight")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817),"IcoWPBtnZL")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11697),"UriZoneLow","UriZoneLowLT")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11704),"UriZoneMed","UriZoneMedLT")},
                    { Enums.GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11711),"UriZoneHigh","UriZoneHighLT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819),"IcoWPBtnZR")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11699),"UriZoneLow","UriZoneLowRT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11706),"UriZoneMed","UriZoneMedRT")},
                    { Enums.GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11713),"UriZoneHigh","UriZoneHighRT")},
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons);

                // Union returns a sequence of key-value pairs and drops only pairs that are equal
                // as a whole. If a stick group reused a key from the literal with a different
                // button, both pairs would reach ToDictionary, which throws ArgumentException on a
                // duplicate key. Entries come in order: the literal first, then the left stick,
                // then the right stick.
                return buttons.ToDictionary(k=>k.Key, v=> v.Value);
            }
        }
    }
}
