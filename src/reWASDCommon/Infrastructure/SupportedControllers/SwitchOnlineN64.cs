/*
 * Describes the Switch Online N64 pad as a SupportedGamepad with fixed type codes, icon and
 * picture resource names, and a button map. The map is built again on each read of Buttons. It
 * starts from a literal table that maps button slots to labelled entries with icons, then merges
 * in the standard left stick group. Labels come from the localization lookup at read time, so they
 * follow whatever language is active when Buttons is read.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using JalraLia.NET.Base.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Gamepad description whose members are all overrides returning constants or freshly built
    /// collections; it keeps no state of its own.
    /// </summary>
    internal class SwitchOnlineN64 : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.SwitchOnlineN64;
        /// <summary>
        /// Pairs the ControllerType value with numeric service code 56, taken from
        /// SupportedControllerList rather than written inline.
        /// </summary>
        public override uint ServiceControllerType => SupportedControllerList.SERVICE_CONTROLLER_TYPE_SWITCH_ONLINE_N64;

        public override string Icon => "MiniGamepadSwitchOnlineN64";
        /// <summary>
        /// Built from Icon by appending a suffix, giving "MiniGamepadSwitchOnlineN64Bluetooth", so
        /// renaming Icon renames this too.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        /// <summary>
        /// Resource name of the full-size picture; unlike IconBT it is not derived from Icon.
        /// </summary>
        public override string Image => "GamepadSwitchOnlineN64";
        /// <summary>
        /// A new dictionary is built on every read, so a caller that keeps the result holds a
        /// snapshot. BUTTON_1 to BUTTON_4 reuse the direction string IDs 11047 to 11050 that the
        /// D-pad entries also use, so only their icons tell them apart. Union yields the literal
        /// entries first and then the LeftStick pairs. A stick key that equals a literal key but
        /// carries a different value survives Union and makes ToDictionary throw, so the stick
        /// group's keys must not overlap this table.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
                                                                                        {
                                                                                            // Directions
                                                                                            {GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11048)/* Down */, "IcoGSON64BtnDown")},
                                                                                            {GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11050)/* Right */, "IcoGSON64BtnRight")},
                                                                                            {GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11049)/* Left */, "IcoGSON64BtnLeft")},
                                                                                            {GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11047)/* Up */, "IcoGSON64BtnUp")},
                                                                                            {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoGSON64BtnL")},
                                                                                            {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoGSON64BtnR")},
                                                                                            {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoGSON64BtnStart")},
                                                                                            {GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684)/* HOME */, "IcoNSBtnHome")},
                                                                                            {GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687)/* Capture */, "IcoNSBtnCapture")},
                                                                                            {GamepadButton.BUTTON_14, new SupportedGamepadButton("B", "IcoNSBtnB")},
                                                                                            {GamepadButton.BUTTON_15, new SupportedGamepadButton("A", "IcoNSBtnA")},
                                                                                            {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("Z", "IcoGSON64BtnZ")},
                                                                                            {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoGSON64BtnZR")},
                                                                                            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047)/* Up */, "IcoXBDPADUp")},
                                                                                            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048)/* Down */, "IcoXBDPADDown")},
                                                                                            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049)/* Left */, "IcoXBDPADLeft")},
                                                                                            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050)/* Right */, "IcoXBDPADRight")}
                                                                                        }
                                                                                        .Union(new LeftStick().Buttons)
                                                                                        .ToDictionary(k => k.Key, v => v.Value);
    }
}
