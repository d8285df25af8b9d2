/*
 * Describes the Stadia-typed gamepad by reporting its controller type and icon keys, and by
 * building a new map from each GamepadButton to a display label and icon key on every read of
 * Buttons. The map holds thirteen numbered buttons, four D-pad directions and two triggers, each
 * trigger with low, medium and high zone entries, followed by the pairs from the left and right
 * stick groups. Nothing is cached, so every read repeats the whole build.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Localization;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// The class holds no fields, so each override is computed on demand and two reads never share
    /// state.
    /// </summary>
    internal class GoogleStadia: SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GoogleStadia;
        /// <summary>
        /// Icon and IconBT return resource key strings, not images; IconBT is null here, while
        /// Ipega9023 supplies its own key.
        /// </summary>
        public override string Icon => "MiniGamepadGoogleStadia";
        public override string IconBT => null;

        /// <summary>
        /// Each get creates new dictionary and button objects, so changes a caller makes to the
        /// returned map are not seen by later reads. Localized labels are fetched through
        /// DTLocalization at read time, not once per instance.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Literal entries come first, then Union appends the pairs from each stick group.
                // LeftStick is the alias above, which takes precedence over the imported
                // namespaces and names the Infrastructure Groups class. The trigger zone entries
                // pass a third key string beside the icon key. Union removes a pair only when key
                // and value both compare equal, so a stick key that matches a literal key with a
                // different value stays in the sequence twice.
                var 
                    SupportedControllerButtons = 
                        new Dictionary<GamepadButton, SupportedGamepadButton>()
                        {
                            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoGSBtnL1") },
                            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoGSBtnR1") },
                            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoGSBtnOptions") },
                            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoGSBtnMenu") },
                            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Stadia", "IcoGSBtnStadia") },
                            { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoGSBtnCapture") },
                            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11688), "IcoGSBtnAssistant") },
                            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoGSBtnL2") },
                            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoGSBtnR2") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") }
                        }
                        .Union(new LeftStick().Buttons)
                        .Union(new RightStick().Buttons);


                // ToDictionary rebuilds the unioned pairs as a dictionary and throws
                // ArgumentException if a key occurs twice. Adding a stick-group key that is
                // already listed above would therefore make every read of Buttons fail.
                return
                    SupportedControllerButtons.ToDictionary(
                        k => k.Key,
                        v => v.Value
                    );
            }
        }
    }
}
