/*
 * Describes the DualShock 3 to the rest of the program as fixed data: a ControllerTypeEnum value,
 * a numeric service type, resource keys for its icons and image, and a table from each
 * GamepadButton to a display label and icon keys. The table joins the device's face buttons,
 * shoulders, d-pad and triggers, plus low, medium and high zone entries, with the entries that
 * LeftStick and RightStick supply. Zone labels come from string.Format, filling a shared localized
 * template with the localized name of the base control, so each template key recurs across many
 * controls. The adapter subclass keeps all of this and changes only the two type values.
 */
using JalraLia.NET.Common.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Dualshock 3 device implementation. Also used for Dualshock 3 Adapter
    /// </summary>
    internal class SonyDualshock3 : SupportedGamepad
    {
        /// <summary>
        /// Value of ControllerTypeEnum identifying this layout. SonyDualshock3Adapter overrides it,
        /// so comparing against SonyDualshock3 does not match adapter instances, while a type test
        /// against the SonyDualshock3 class still does, because the adapter derives from this
        /// class.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock3;
        /// <summary>
        /// Unsigned numeric code returned alongside ControllerType. It is a constant fixed in code,
        /// not read from the device: this class returns 20 and the adapter subclass returns 22, so
        /// the two stay distinguishable by this value even though their button tables are
        /// identical.
        /// </summary>
        public override uint ServiceControllerType => 20;
        /// <summary>
        /// Resource key for the small gamepad icon. The adapter subclass does not override it and
        /// shows the same icon.
        /// </summary>
        public override string Icon => "MiniGamepadDS3";
        /// <summary>
        /// Second small icon key, distinct from Icon and likewise inherited unchanged by the
        /// adapter.
        /// </summary>
        public override string IconBT => "MiniGamepadDS3Bluetooth";
        /// <summary>
        /// Resource key for the full gamepad picture, also inherited unchanged by the adapter.
        /// </summary>
        public override string Image => "GamepadDS3";

        /// <summary>
        /// Expression-bodied, so every read builds new dictionaries, new LeftStick and RightStick
        /// objects and fresh localized strings. The initializer adds keys one by one and throws on
        /// a repeated key. Union appends the stick entries, dropping only pairs that compare equal
        /// as whole key-value pairs, and ToDictionary throws ArgumentException if a stick key
        /// already appears here with another value, so the three key sets must not overlap. Zone
        /// entries take a third icon key naming the base control: BTN_CROSS_LOW gets UriZoneLow
        /// plus UriZoneLowCross, and its label formats template 12280 with key 11671, the same
        /// label BUTTON_1 uses.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
                    new Dictionary<GamepadButton, SupportedGamepadButton>()
                    {
                        { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross") },
                        { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle") },
                        { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare") },
                        { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle") },
                        { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                        { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                        { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoDSBtnSelect") },
                        { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoDSBtnStart") },
                        { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                        { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                        { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton") },

                        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
                        { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                        { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                        { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

                        { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                        { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                        { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                        { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },

                        { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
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
                    }.Union(new LeftStick().Buttons)
                    .Union(new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
    }

    /// <summary>
    /// Derives from SonyDualshock3 and inherits its Buttons, Icon, IconBT and Image unchanged. Only
    /// ControllerType and ServiceControllerType are replaced, so any edit to the base table or
    /// resource keys also changes what the adapter reports.
    /// </summary>
    internal class SonyDualshock3Adapter : SonyDualshock3
    {
        /// <summary>
        /// Replaces the base value, so code comparing ControllerType can tell the adapter from the
        /// plain SonyDualshock3 layout.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock3Adapter;
        /// <summary>
        /// Service code 22, versus 20 on the base class. Nothing else in this class reads it.
        /// </summary>
        public override uint ServiceControllerType => 22;
    }
}
