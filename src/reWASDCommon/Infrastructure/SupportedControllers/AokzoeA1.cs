/*
 * Describes the AokzoeA1 controller model: its controller type, its icon and image resource names,
 * and the button layout that ControllersHelper reads when drawing, naming or checking a button.
 * The layout pairs each GamepadButton with a display name and icon resource, then merges in the
 * buttons of the shared LeftStick, RightStick and Gyro groups.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class AokzoeA1 : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.Aokzoe_A1;

        public override uint ServiceControllerType => 1;

        public override string Icon => "MiniGamepadAOKZOEA1";

        public override string IconBT => null;

        public override string Image => "GamepadAOKZOEA1";

        /// <summary>
        /// The layout is built afresh on every read, with new button objects and freshly fetched
        /// localized names. ControllersHelper's drawing lookup reads Buttons once for the count
        /// check and again for TryGetValue, so it builds the layout twice per call.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // The trigger zone entries pass a third resource name that differs per side
                // (UriZoneLowLT versus UriZoneLowRT) while both triggers share the second name.
                // The bumpers, triggers, thumb clicks and D-pad reuse icons whose names start with
                // IcoXb or IcoXB, while the face, back and start buttons have their own IcoAA1
                // icons.
                var res = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoAA1BtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoAA1BtnB") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoAA1BtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoAA1BtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB") },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoAA1BtnBack") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoAA1BtnStart") },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons);

                // Union returns a plain sequence, so it is turned back into a dictionary here.
                // Union drops only duplicates that are equal as whole key-value pairs. A
                // GamepadButton key shared with the stick or gyro groups but paired with an
                // unequal button object would reach ToDictionary twice and make it throw.
                return res.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
