/*
 * Describes one gamepad model for the remapper: its enum and numeric type codes, the icon names
 * for wired and Bluetooth use, the picture name, and a button table. The table is rebuilt on each
 * read. It joins a literal list of face, shoulder, menu, stick-click, D-pad and trigger entries
 * with the left- and right-stick groups, then turns the pairs into one dictionary keyed by
 * GamepadButton.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{

    /// <summary>
    /// Holds no fields; every member overrides SupportedGamepad and returns either a constant or a
    /// freshly built table.
    /// </summary>
    internal class XboxOneX : SupportedGamepad
    {

        public override ControllerType ControllerType => ControllerType.XboxOneX;
        /// <summary>
        /// Plain numeric type code kept beside the enum value above; the three models shown here
        /// return 5, 1 and 2, so each one is distinct.
        /// </summary>
        public override uint ServiceControllerType => 5;

        public override string Icon => "MiniGamepadXBOne";
        /// <summary>
        /// The Nexus USB model returns null here, while this model gives a Bluetooth form of its
        /// icon name.
        /// </summary>
        public override string IconBT => "MiniGamepadXBOneBluetooth";
        public override string Image => "GamepadXBOneSeriesX";

        /// <summary>
        /// Expression-bodied, so every read makes a new dictionary and calls
        /// DTLocalization.GetString again; callers never share one instance. The empty first
        /// dictionary adds no entries, then the literal list follows, then the stick groups. Union
        /// drops only pairs equal as whole key-value pairs, so a key repeated in a stick group with
        /// another button entry reaches ToDictionary, which throws ArgumentException; keys must be
        /// unique across all three sources. BUTTON_9 and BUTTON_10 share label 11683, so only
        /// IcoXBLThumb and IcoXBRThumb tell them apart. Trigger zones pass a shared zone icon plus
        /// a side-specific one.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        .Union(new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1,                    new SupportedGamepadButton ( "A","IcoXbBtnA")},
            { GamepadButton.BUTTON_2,                    new SupportedGamepadButton ( "B","IcoXbBtnB")},
            { GamepadButton.BUTTON_3,                    new SupportedGamepadButton ( "X","IcoXbBtnX")},
            { GamepadButton.BUTTON_4,                    new SupportedGamepadButton ( "Y","IcoXbBtnY")},

            { GamepadButton.BUTTON_5,                    new SupportedGamepadButton ( DTLocalization.GetString(11816),"IcoXbBtnLB")},
            { GamepadButton.BUTTON_6,                    new SupportedGamepadButton ( DTLocalization.GetString(11818),"IcoXbBtnRB")},

            { GamepadButton.BUTTON_7,                    new SupportedGamepadButton ( DTLocalization.GetString(11046), "IcoXbBtnView")},
            { GamepadButton.BUTTON_8,                    new SupportedGamepadButton ( DTLocalization.GetString(11680), "IcoXbBtnMenu")},

            { GamepadButton.BUTTON_9,                   new SupportedGamepadButton ( DTLocalization.GetString(11683),"IcoXBLThumb")},
            { GamepadButton.BUTTON_10,                  new SupportedGamepadButton ( DTLocalization.GetString(11683),"IcoXBRThumb")},

            { GamepadButton.BUTTON_11,                  new SupportedGamepadButton ( "Xbox","IcoXbButton")},
            { GamepadButton.BUTTON_13,                   new SupportedGamepadButton ( DTLocalization.GetString(11677),"IcoSSBtnShare")},

            //D-Pad
            { GamepadButton.BTN_DPAD_UP,                new SupportedGamepadButton ( DTLocalization.GetString(11047),"IcoXBDPADUp")},
            { GamepadButton.BTN_DPAD_DOWN,              new SupportedGamepadButton ( DTLocalization.GetString(11048),"IcoXBDPADDown")},
            { GamepadButton.BTN_DPAD_LEFT,              new SupportedGamepadButton ( DTLocalization.GetString(11049),"IcoXBDPADLeft")},
            { GamepadButton.BTN_DPAD_RIGHT,             new SupportedGamepadButton ( DTLocalization.GetString(11050),"IcoXBDPADRight")},

            //Triggers
            { GamepadButton.BTN_LEFT_TRIGGER,           new SupportedGamepadButton( DTLocalization.GetString(11817), "IcoXbBtnLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_LOW,       new SupportedGamepadButton( DTLocalization.GetString(11697),     "UriZoneLow", "UriZoneLowLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_MED,       new SupportedGamepadButton( DTLocalization.GetString(11704),     "UriZoneMed", "UriZoneMedLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH,      new SupportedGamepadButton( DTLocalization.GetString(11711),     "UriZoneHigh", "UriZoneHighLT")},
            { GamepadButton.BTN_RIGHT_TRIGGER,          new SupportedGamepadButton( DTLocalization.GetString(11819), "IcoXbBtnRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW,      new SupportedGamepadButton( DTLocalization.GetString(11699),     "UriZoneLow", "UriZoneLowRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_MED,      new SupportedGamepadButton( DTLocalization.GetString(11706),     "UriZoneMed", "UriZoneMedRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,     new SupportedGamepadButton( DTLocalization.GetString(11713),     "UriZoneHigh", "UriZoneHighRT")}

        })
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);

    }

}
