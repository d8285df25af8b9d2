/*
 * Describes the PlayStation 3 pad to the rest of the program by overriding the members of
 * SupportedGamepad: two type codes, three icon or picture names and the full button table. Each
 * read of Buttons builds a fresh table from a literal list of face, shoulder, menu and D-pad
 * entries plus low, medium and high pressure zones, then merges in the button sets of LeftStick
 * and RightStick. Labels come from DTLocalization by numeric id, except short fixed names such as
 * L1 or PS, which are passed as literal text. Nothing is cached or shared between calls, so a
 * subclass that overrides only the type codes gets the same buttons and icons.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;



namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Subclassed by SonyDualshock3Adapter, which inherits everything here except the two type
    /// codes, so any change to icons or buttons applies to both pads.
    /// </summary>
    class SonyDualshock3 : SupportedGamepad
    {
        /// <summary>
        /// The subclass replaces this value, and a type test against SonyDualshock3 also matches
        /// the adapter, so code that must tell the two pads apart has to compare this property.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.CONTROLLER_DUALSHOCK3;

        public override uint ServiceControllerType
        {
            // Kept separate from ControllerType; the adapter subclass returns 22 here instead, so
            // the two pads share buttons and pictures but differ in this code.
            get { return 20; }
        }

        public override string Icon
        {
            get
            {
                // Name of the small pad picture; IconBT below gives its Bluetooth counterpart, and
                // both are plain strings with no check here that such a resource exists.
                return "MiniGamepadDS3";

            }
        }
        public override string IconBT
        {
            get
            {
                return "MiniGamepadDS3Bluetooth";
            }
        }
        public override string Image
        {
            get
            {
                // Name of the large pad picture, separate from the small Icon and IconBT names
                // above.
                return "GamepadDS3";
            }
        }

        /// <summary>
        /// Returns a new dictionary on every read, so a caller may change its copy without
        /// affecting later reads, but each read also repeats every DTLocalization lookup below.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Plain L1 and R1 use literal text while their zone entries name them through ids
            // 11051 and 11052; likewise the D-pad zones use ids 12283 to 12286 rather than the
            // 11047 to 11050 of the plain D-pad entries, so changing one label leaves the other as
            // it was.
            get
            {
                // The collection initializer calls Add once per entry, so a key listed twice
                // throws ArgumentException on the first read rather than failing at compile time.
                // Zone entries take a third argument: the second names a level shared by all
                // buttons, such as UriZoneLow, and the third names that level's variant for one
                // button. Bumper, face and D-pad zone labels are built with string.Format from a
                // per-level template (12280 low, 12281 medium, 12282 high) and the button's name.
                // For example, Cross low is Format(GetString(12280), GetString(11671)), which
                // reuses the Cross label id of BUTTON_1. Trigger zones use their own single ids
                // instead.
                var btns = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1,   new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross") },
                    { GamepadButton.BUTTON_2,   new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle") },
                    { GamepadButton.BUTTON_3,   new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare") },
                    { GamepadButton.BUTTON_4,   new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle") },
                    { GamepadButton.BUTTON_5,   new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                    { GamepadButton.BUTTON_6,   new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                    { GamepadButton.BUTTON_7,   new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoDSBtnSelect") },
                    { GamepadButton.BUTTON_8,   new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoDSBtnStart") },
                    { GamepadButton.BUTTON_9,   new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                    { GamepadButton.BUTTON_10,  new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                    { GamepadButton.BUTTON_11,  new SupportedGamepadButton("PS", "IcoPSButton") },

                    { GamepadButton.BTN_DPAD_UP,    new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

                    { GamepadButton.BTN_LEFT_TRIGGER,       new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW,   new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED,   new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")  },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH,  new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")  },

                    { GamepadButton.BTN_RIGHT_TRIGGER,      new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW,  new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },

                    { GamepadButton.BTN_LEFT_BUMPER_LOW,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11051)), "UriZoneLow", "UriZoneLowL1") },
                    { GamepadButton.BTN_LEFT_BUMPER_MED,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11051)), "UriZoneMed", "UriZoneMedL1") },
                    { GamepadButton.BTN_LEFT_BUMPER_HIGH,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11051)), "UriZoneHigh", "UriZoneHighL1") },

                    { GamepadButton.BTN_RIGHT_BUMPER_LOW,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11052)), "UriZoneLow", "UriZoneLowR1") },
                    { GamepadButton.BTN_RIGHT_BUMPER_MED,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11052)), "UriZoneMed", "UriZoneMedR1") },
                    { GamepadButton.BTN_RIGHT_BUMPER_HIGH,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11052)), "UriZoneHigh", "UriZoneHighR1") },

                    { GamepadButton.BTN_CROSS_LOW,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11671)), "UriZoneLow", "UriZoneLowCross") },
                    { GamepadButton.BTN_CROSS_MED,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11671)), "UriZoneMed", "UriZoneMedCross") },
                    { GamepadButton.BTN_CROSS_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11671)), "UriZoneHigh", "UriZoneHighCross") },

                    { GamepadButton.BTN_TRIANGLE_LOW,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11674)), "UriZoneLow", "UriZoneLowTriangle") },
                    { GamepadButton.BTN_TRIANGLE_MED,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11674)), "UriZoneMed", "UriZoneMedTriangle") },
                    { GamepadButton.BTN_TRIANGLE_HIGH,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11674)), "UriZoneHigh", "UriZoneHighTriangle") },

                    { GamepadButton.BTN_CIRCLE_LOW,     new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11672)), "UriZoneLow", "UriZoneLowCircle") },
                    { GamepadButton.BTN_CIRCLE_MED,     new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11672)), "UriZoneMed", "UriZoneMedCircle") },
                    { GamepadButton.BTN_CIRCLE_HIGH,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11672)), "UriZoneHigh", "UriZoneHighCircle") },

                    { GamepadButton.BTN_SQUARE_LOW,     new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11673)), "UriZoneLow", "UriZoneLowSquare") },
                    { GamepadButton.BTN_SQUARE_MED,     new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11673)), "UriZoneMed", "UriZoneMedSquare") },
                    { GamepadButton.BTN_SQUARE_HIGH,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11673)), "UriZoneHigh", "UriZoneHighSquare") },

                    { GamepadButton.BTN_DPAD_UP_LOW,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12283)), "UriZoneLow", "UriZoneLowDPADUp") },
                    { GamepadButton.BTN_DPAD_UP_MED,    new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12283)), "UriZoneMed", "UriZoneMedDPADUp") },
                    { GamepadButton.BTN_DPAD_UP_HIGH,   new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12283)), "UriZoneHigh", "UriZoneHighDPADUp") },

                    { GamepadButton.BTN_DPAD_DOWN_LOW,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12284)), "UriZoneLow", "UriZoneLowDPADDown") },
                    { GamepadButton.BTN_DPAD_DOWN_MED,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12284)), "UriZoneMed", "UriZoneMedDPADDown") },
                    { GamepadButton.BTN_DPAD_DOWN_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12284)), "UriZoneHigh", "UriZoneHighDPADDown") },

                    { GamepadButton.BTN_DPAD_LEFT_LOW,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12285)), "UriZoneLow", "UriZoneLowDPADLeft") },
                    { GamepadButton.BTN_DPAD_LEFT_MED,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12285)), "UriZoneMed", "UriZoneMedDPADLeft") },
                    { GamepadButton.BTN_DPAD_LEFT_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12285)), "UriZoneHigh", "UriZoneHighDPADLeft") },

                    { GamepadButton.BTN_DPAD_RIGHT_LOW,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12286)), "UriZoneLow", "UriZoneLowDPADRight") },
                    { GamepadButton.BTN_DPAD_RIGHT_MED,  new SupportedGamepadButton(string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12286)), "UriZoneMed", "UriZoneMedDPADRight") },
                    { GamepadButton.BTN_DPAD_RIGHT_HIGH, new SupportedGamepadButton(string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12286)), "UriZoneHigh", "UriZoneHighDPADRight") },
               }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons);


                // The Union just above compares whole key-value pairs, not keys alone, so it drops
                // only pairs that are equal as a whole. If a stick group reused a key from the
                // list above with a different value, both pairs would survive and ToDictionary
                // would throw ArgumentException, so keys must stay distinct across all three
                // sources.
                return btns.ToDictionary(x => x.Key, x => x.Value);
            }
        }
    }
}
