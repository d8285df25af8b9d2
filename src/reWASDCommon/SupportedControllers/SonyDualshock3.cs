/*
 * Describes a DualShock 3 style gamepad to the rest of the program: the controller type it
 * reports, two icon names, and the full map from each GamepadButton to a display label and icon
 * names. The Buttons getter builds that map anew on every read. It takes the controller's own
 * entries (face, shoulder and menu buttons, D-pad, triggers and pressure zones) and adds the
 * entries that LeftStick and RightStick supply. Two further classes reuse a parent's definitions
 * and change only the reported controller type: an adapter variant of this controller, and a
 * Bluetooth counterpart of SonyDualshock4USB. Labels are fetched from DTLocalization on each read
 * rather than cached.
 */
using System.Linq;
using reWASDCommon.SupportedControllers.Groups;
using reWASDCommon.SupportedControllers.Base;
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Class has no access modifier, so it is internal to this assembly; it overrides only the
    /// SupportedGamepad members shown here and inherits everything else.
    /// </summary>
    class SonyDualshock3 : SupportedGamepad
    {
        /// <summary>
        /// Enum value this definition reports. The subclasses below override only this property to
        /// reuse the same icons and button map under another type.
        /// </summary>
        public override ControllerTypeEnum ControllerType
        {
            get { return ControllerTypeEnum.SonyDualshock3; }
        }

        /// <summary>
        /// Icon name for the standard form of the controller; IconBT just below gives the Bluetooth
        /// form's name. Both are plain string literals, so a typo shows up only where the name is
        /// resolved, not at compile time.
        /// </summary>
        public override string Icon
        {
            get { return "MiniGamepadDS3"; }
        }

        public override string IconBT
        {
            get { return "MiniGamepadDS3Bluetooth"; }
        }

        /// <summary>
        /// Every get builds and returns a new dictionary and repeats every localization lookup. A
        /// caller may change its copy without affecting later reads, but hot paths pay the full
        /// build cost each time.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // The local named Buttons shadows this property. After the two Union calls it is an
            // IEnumerable of key/value pairs, not a dictionary, which is why it is converted
            // before return.
            get
            {
                // Entries come in three kinds. Plain buttons pass null as the third argument. The
                // L2 and R2 zone entries each take one localized label. The zone entries for L1,
                // R1, the four face buttons and the D-pad format a shared template (12280 for
                // every LOW, 12281 for every MED, 12282 for every HIGH) with the control's own
                // localized name. For example, BTN_CROSS_MED formats 12281 with 11671, the same
                // string used for the Cross label. The zone level picks the shared second string,
                // and the third string names the specific control.
                var Buttons = new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null) },                 //Cross
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null) },               //Circle
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null) },               //Square
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null) },             //Triangle
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null) },                                            //L1
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1", null) },                                            //R1
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoDSBtnSelect", null) },             //Select
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoDSBtnStart", null) },              //Start
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null) },                                            //L3
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null) },                                           //R3
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null) },                                          //PS
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null) },             //D-pad Up
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null) },         //D-pad Down
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null) },         //D-pad Left
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null) },       //D-pad Right
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null) },                                    //L2
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2", null) },                                   //R2
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
                    { GamepadButton.BTN_LEFT_BUMPER_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11051)), "UriZoneLow", "UriZoneLowL1") },
                    { GamepadButton.BTN_LEFT_BUMPER_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11051)), "UriZoneMed", "UriZoneMedL1") },
                    { GamepadButton.BTN_LEFT_BUMPER_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11051)), "UriZoneHigh", "UriZoneHighL1") },
                    { GamepadButton.BTN_RIGHT_BUMPER_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11052)), "UriZoneLow", "UriZoneLowR1") },
                    { GamepadButton.BTN_RIGHT_BUMPER_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11052)), "UriZoneMed", "UriZoneMedR1") },
                    { GamepadButton.BTN_RIGHT_BUMPER_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11052)), "UriZoneHigh", "UriZoneHighR1") },
                    { GamepadButton.BTN_CROSS_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11671)), "UriZoneLow", "UriZoneLowCross") },
                    { GamepadButton.BTN_CROSS_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11671)), "UriZoneMed", "UriZoneMedCross") },
                    { GamepadButton.BTN_CROSS_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11671)), "UriZoneHigh", "UriZoneHighCross") },
                    { GamepadButton.BTN_TRIANGLE_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11674)), "UriZoneLow", "UriZoneLowTriangle") },
                    { GamepadButton.BTN_TRIANGLE_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11674)), "UriZoneMed", "UriZoneMedTriangle") },
                    { GamepadButton.BTN_TRIANGLE_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11674)), "UriZoneHigh", "UriZoneHighTriangle") },
                    { GamepadButton.BTN_CIRCLE_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11672)), "UriZoneLow", "UriZoneLowCircle") },
                    { GamepadButton.BTN_CIRCLE_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11672)), "UriZoneMed", "UriZoneMedCircle") },
                    { GamepadButton.BTN_CIRCLE_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11672)), "UriZoneHigh", "UriZoneHighCircle") },
                    { GamepadButton.BTN_SQUARE_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11673)), "UriZoneLow", "UriZoneLowSquare") },
                    { GamepadButton.BTN_SQUARE_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11673)), "UriZoneMed", "UriZoneMedSquare") },
                    { GamepadButton.BTN_SQUARE_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11673)), "UriZoneHigh", "UriZoneHighSquare") },
                    { GamepadButton.BTN_DPAD_UP_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12283)), "UriZoneLow", "UriZoneLowDPADUp") },
                    { GamepadButton.BTN_DPAD_UP_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12283)), "UriZoneMed", "UriZoneMedDPADUp") },
                    { GamepadButton.BTN_DPAD_UP_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12283)), "UriZoneHigh", "UriZoneHighDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12284)), "UriZoneLow", "UriZoneLowDPADDown") },
                    { GamepadButton.BTN_DPAD_DOWN_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12284)), "UriZoneMed", "UriZoneMedDPADDown") },
                    { GamepadButton.BTN_DPAD_DOWN_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12284)), "UriZoneHigh", "UriZoneHighDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12285)), "UriZoneLow", "UriZoneLowDPADLeft") },
                    { GamepadButton.BTN_DPAD_LEFT_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12285)), "UriZoneMed", "UriZoneMedDPADLeft") },
                    { GamepadButton.BTN_DPAD_LEFT_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12285)), "UriZoneHigh", "UriZoneHighDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT_LOW, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12286)), "UriZoneLow", "UriZoneLowDPADRight") },
                    { GamepadButton.BTN_DPAD_RIGHT_MED, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12286)), "UriZoneMed", "UriZoneMedDPADRight") },
                    { GamepadButton.BTN_DPAD_RIGHT_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12286)), "UriZoneHigh", "UriZoneHighDPADRight") },
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons);

                // Union drops only pairs that are equal in both key and value. If LeftStick or
                // RightStick supplies a key already present here, or both supply the same key,
                // with a different value, the pair survives Union and ToDictionary throws
                // ArgumentException. New stick groups must therefore keep their keys apart from
                // this set and from each other.
                return Buttons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }

    /// <summary>
    /// Adapter variant. It inherits the icons and the whole button map and changes only the
    /// reported ControllerTypeEnum, so any edit to SonyDualshock3.Buttons applies to both types.
    /// </summary>
    class SonyDualshock3Adapter : SonyDualshock3
    {
        public override ControllerTypeEnum ControllerType
        {
            get { return ControllerTypeEnum.SonyDualshock3Adapter; }
        }
    }

    /// <summary>
    /// Bluetooth form of SonyDualshock4USB. It takes its buttons, icons and all other members from
    /// that class and overrides only the reported controller type.
    /// </summary>
    class SonyDualshock4BT : SonyDualshock4USB
    {
        /// <summary>
        /// Returning a distinct enum value here is what lets the rest of the program tell this
        /// connection apart while sharing every other definition with the USB class.
        /// </summary>
        public override ControllerTypeEnum ControllerType
        {
            get { return ControllerTypeEnum.SonyDualshock4BT; }
        }
    }
}
