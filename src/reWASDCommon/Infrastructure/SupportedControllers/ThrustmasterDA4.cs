/*
 * Describes the Thrustmaster Dual Analog 4 as a SupportedGamepad with no Bluetooth icon. Buttons
 * maps numbered, shoulder, trigger and D-pad slots to localized labels and icons, then merges both
 * standard stick groups. Every read of Buttons rebuilds the dictionary and queries the
 * localization strings again.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no state; every member returns a constant or a newly built collection.
    /// </summary>
    internal class ThrustmasterDA4 : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.ThrustmasterDualAnalog4;
        /// <summary>
        /// The service code is the literal 201 rather than a constant from SupportedControllerList,
        /// so searching that class will not find this device's code.
        /// </summary>
        public override uint ServiceControllerType => 201u;

        public override string Icon => "MiniGamepadThrustmasterDualAnalog4";
        /// <summary>
        /// Null signals that no Bluetooth icon exists, unlike devices that derive one from Icon.
        /// </summary>
        public override string? IconBT => null;
        /// <summary>
        /// Resource name of the large device picture.
        /// </summary>
        public override string Image => "GamepadThrustmasterDualAnalog4";
        /// <summary>
        /// Slot and label order differ: BUTTON_2 shows "3" and BUTTON_3 shows "2", and each is
        /// paired with the icon of its label, so the labels rather than the slot numbers decide
        /// what the user sees. DTLocalization is named in full because its namespace is not
        /// imported here. The result is this table followed by the LeftStick pairs and then the
        /// RightStick pairs. If a group reuses a key from the table, or from the other group, with
        /// a different value, ToDictionary throws on the duplicate key, so the three key sets must
        /// stay disjoint.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
                                                                                        {
                                                                                            {GamepadButton.BUTTON_1, new SupportedGamepadButton("1", "IcoTDA4Btn1")},
                                                                                            {GamepadButton.BUTTON_2, new SupportedGamepadButton("3", "IcoTDA4Btn3")},
                                                                                            {GamepadButton.BUTTON_3, new SupportedGamepadButton("2", "IcoTDA4Btn2")},
                                                                                            {GamepadButton.BUTTON_4, new SupportedGamepadButton("4", "IcoTDA4Btn4")},
                                                                                            {GamepadButton.BUTTON_5, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11816)/*LB*/, "IcoTDA4LB")},
                                                                                            {GamepadButton.BUTTON_6, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11818)/*RB*/, "IcoTDA4RB")},
                                                                                            {GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11675), "IcoXb360BtnBack")},
                                                                                            {GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11681), "IcoXb360BtnStart")},
                                                                                            {GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb")},
                                                                                            {GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb")},
                                                                                            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047)/*Up*/, "IcoXBDPADUp")},
                                                                                            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048)/*Down*/, "IcoXBDPADDown")},
                                                                                            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049)/*Left*/, "IcoXBDPADLeft")},
                                                                                            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050)/*Right*/, "IcoXBDPADRight")},
                                                                                            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817)/*LT*/, "IcoTDA4LT")},
                                                                                            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819)/*RT*/, "IcoTDA4RT")}
                                                                                        }
                                                                                        .Union(new LeftStick().Buttons)
                                                                                        .Union(new RightStick().Buttons)
                                                                                        .ToDictionary(k => k.Key, v => v.Value);
    }
}
