/*
 * Describes the wired Nexus model: its enum and numeric type codes, an icon with no Bluetooth
 * form, the picture name, and its button table. The table has the same layout as the Xbox model's.
 * The shoulders, the two menu keys and the center button use Nexus icons or labels, and there is
 * no BUTTON_13. The Bluetooth model derives from this class and inherits Image and Buttons
 * unchanged.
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
    /// Not sealed: XimNexusBT subclasses it, so any change to Buttons or Image here also changes
    /// what the Bluetooth model reports.
    /// </summary>
    internal class XimNexusUSB : SupportedGamepad
    {

        public override ControllerType ControllerType => ControllerType.XimNexusUSB;
        /// <summary>
        /// Numeric code for this model; the Bluetooth subclass overrides it with 2, so the two stay
        /// distinct.
        /// </summary>
        public override uint ServiceControllerType => 1;

        public override string Icon => "MiniGamepadXimNexus";
        /// <summary>
        /// Returns null rather than a name, so any reader of IconBT must handle null for this
        /// model; the Bluetooth subclass overrides it with a name.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "GamepadXimNexus";

        /// <summary>
        /// Built anew on each read, like the Xbox table, so labels are fetched again and each
        /// caller gets its own dictionary. Keys must be unique across the literal list and the two
        /// stick groups, because Union only removes pairs equal as a whole and ToDictionary throws
        /// ArgumentException on a repeated key. Compared with the Xbox list, BUTTON_5 to BUTTON_8
        /// and BUTTON_11 differ in label or icon, and BUTTON_11 takes label 12589 instead of a
        /// fixed text. BUTTON_13 is absent, while the D-pad, stick-click and trigger entries are
        /// the same.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        .Union(new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1,                    new SupportedGamepadButton ( "A","IcoXbBtnA")},
            { GamepadButton.BUTTON_2,                    new SupportedGamepadButton ( "B","IcoXbBtnB")},
            { GamepadButton.BUTTON_3,                    new SupportedGamepadButton ( "X","IcoXbBtnX")},
            { GamepadButton.BUTTON_4,                    new SupportedGamepadButton ( "Y","IcoXbBtnY")},

            { GamepadButton.BUTTON_5,                    new SupportedGamepadButton ( DTLocalization.GetString(11816),"IcoXNBtnL")},
            { GamepadButton.BUTTON_6,                    new SupportedGamepadButton ( DTLocalization.GetString(11818),"IcoXNBtnR")},

            { GamepadButton.BUTTON_7,                    new SupportedGamepadButton ( DTLocalization.GetString(11678), "IcoXNBtnMinus")},
            { GamepadButton.BUTTON_8,                    new SupportedGamepadButton ( DTLocalization.GetString(11682), "IcoXNBtnPlus")},

            { GamepadButton.BUTTON_9,                   new SupportedGamepadButton ( DTLocalization.GetString(11683),"IcoXBLThumb")},
            { GamepadButton.BUTTON_10,                  new SupportedGamepadButton ( DTLocalization.GetString(11683),"IcoXBRThumb")},

            { GamepadButton.BUTTON_11,                  new SupportedGamepadButton ( DTLocalization.GetString(12589),"IcoXNBtnButton")},

            //D-Pad
            { GamepadButton.BTN_DPAD_UP,                new SupportedGamepadButton ( DTLocalization.GetString(11047),"IcoXBDPADUp")},
            { GamepadButton.BTN_DPAD_DOWN,              new SupportedGamepadButton ( DTLocalization.GetString(11048),"IcoXBDPADDown")},
            { GamepadButton.BTN_DPAD_LEFT,              new SupportedGamepadButton ( DTLocalization.GetString(11049),"IcoXBDPADLeft")},
            { GamepadButton.BTN_DPAD_RIGHT,             new SupportedGamepadButton ( DTLocalization.GetString(11050),"IcoXBDPADRight")},

            //Triggers
            { GamepadButton.BTN_LEFT_TRIGGER,           new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_LOW,       new SupportedGamepadButton(DTLocalization.GetString(11697),     "UriZoneLow", "UriZoneLowLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_MED,       new SupportedGamepadButton(DTLocalization.GetString(11704),     "UriZoneMed", "UriZoneMedLT")},
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH,      new SupportedGamepadButton(DTLocalization.GetString(11711),     "UriZoneHigh", "UriZoneHighLT")},
            { GamepadButton.BTN_RIGHT_TRIGGER,          new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW,      new SupportedGamepadButton(DTLocalization.GetString(11699),     "UriZoneLow", "UriZoneLowRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_MED,      new SupportedGamepadButton(DTLocalization.GetString(11706),     "UriZoneMed", "UriZoneMedRT")},
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,     new SupportedGamepadButton(DTLocalization.GetString(11713),     "UriZoneHigh", "UriZoneHighRT")}

        })
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);

    }

}
