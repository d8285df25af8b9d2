/*
 * Describes one gamepad model through constant overrides of SupportedGamepad: an enum value, a
 * numeric service code, icon and image resource names, and a table that maps each GamepadButton to
 * its label and icon. The button table starts as a literal set of face, shoulder, menu, thumb,
 * d-pad and trigger entries. The entries of the left and right stick groups are then merged in, so
 * the finished map covers the sticks without listing them here.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no fields: every member returns a constant or a newly built object, so any two
    /// instances give the same answers.
    /// </summary>
    internal class Generic14B : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic14B;

        /// <summary>
        /// Fixed numeric code exposed next to ControllerType; it is a literal and never changes
        /// between reads.
        /// </summary>
        public override uint ServiceControllerType => 62u;

        public override string Icon => "MiniGamepadControllerTypeGeneric14b";

        /// <summary>
        /// No Bluetooth icon resource is named for this model, so IconBT yields null while Icon
        /// still supplies a name.
        /// </summary>
        public override string IconBT => null;

        public override string Image => "GamepadControllerTypeGeneric14b";

        /// <summary>
        /// Expression-bodied, so each read rebuilds the whole map, calls DTLocalization.GetString
        /// again for every localized label and creates new LeftStick and RightStick objects. Union
        /// compares whole key/value pairs and drops only exact duplicates, so a stick key that
        /// repeats a literal key with a different value survives, and ToDictionary then throws
        /// ArgumentException. Trigger zone entries share one generic icon per level and use
        /// iconSelf to tell the sides apart, as with UriZoneLow plus UriZoneLowLT versus
        /// UriZoneLowRT.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
                    {
                        [GamepadButton.BUTTON_1] = new SupportedGamepadButton(DTLocalization.GetString(11671), icon: "IcoGCTGBtnDoubleCross"),
                        [GamepadButton.BUTTON_2] = new SupportedGamepadButton(DTLocalization.GetString(11672), icon: "IcoGCTGBtnDoubleCircle"),
                        [GamepadButton.BUTTON_3] = new SupportedGamepadButton(DTLocalization.GetString(11673), icon: "IcoGCTGBtnDoubleSquare"),
                        [GamepadButton.BUTTON_4] = new SupportedGamepadButton(DTLocalization.GetString(11674), icon: "IcoGCTGBtnDoubleTriangle"),
                        [GamepadButton.BUTTON_5] = new SupportedGamepadButton(DTLocalization.GetString(11816), icon: "IcoXbBtnLB"),
                        [GamepadButton.BUTTON_6] = new SupportedGamepadButton(DTLocalization.GetString(11818), icon: "IcoXbBtnRB"),
                        [GamepadButton.BUTTON_7] = new SupportedGamepadButton(DTLocalization.GetString(11675), icon: "IcoXb360BtnBack"),
                        [GamepadButton.BUTTON_8] = new SupportedGamepadButton(DTLocalization.GetString(11681), icon: "IcoXb360BtnStart"),
                        [GamepadButton.BUTTON_9] = new SupportedGamepadButton(DTLocalization.GetString(11683), icon: "IcoXBLThumb"),
                        [GamepadButton.BUTTON_10] = new SupportedGamepadButton(DTLocalization.GetString(11683), icon: "IcoXBRThumb"),
                        [GamepadButton.BUTTON_11] = new SupportedGamepadButton(DTLocalization.GetString(11684), icon: "IcoGCTGBtn1"),
                        [GamepadButton.BUTTON_12] = new SupportedGamepadButton("Button 12", icon: "IcoGCTGBtn1"),
                        [GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(DTLocalization.GetString(11047), icon: "IcoXBDPADUp"),
                        [GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(DTLocalization.GetString(11048), icon: "IcoXBDPADDown"),
                        [GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(DTLocalization.GetString(11049), icon: "IcoXBDPADLeft"),
                        [GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(DTLocalization.GetString(11050), icon: "IcoXBDPADRight"),
                        [GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11817), icon: "IcoXbBtnLT"),
                        [GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11697), icon: "UriZoneLow", iconSelf: "UriZoneLowLT"),
                        [GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11704), icon: "UriZoneMed", iconSelf: "UriZoneMedLT"),
                        [GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11711), icon: "UriZoneHigh", iconSelf: "UriZoneHighLT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11819), icon: "IcoXbBtnRT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11699), icon: "UriZoneLow", iconSelf: "UriZoneLowRT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11706), icon: "UriZoneMed", iconSelf: "UriZoneMedRT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11713), icon: "UriZoneHigh", iconSelf: "UriZoneHighRT")
                    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons)
                .ToDictionary(
                    k => k.Key,
                    v => v.Value);
    }
}
