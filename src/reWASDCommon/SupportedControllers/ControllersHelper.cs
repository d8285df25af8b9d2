using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Helper class to get controller button infi
    /// </summary>
    public static class ControllersHelper
    {
        /// <summary>
        /// Lookups take the first entry whose ControllerType matches, so a duplicate type placed
        /// later in this list is never reached. The list is a public mutable field, so entries
        /// added at runtime join every lookup.
        /// </summary>
        public static List<SupportedControllerInfo> SupportedControllers = new List<SupportedControllerInfo>()
        {
            new Unknown(),
            new Xbox360(),
            new XboxOne(),
            new XboxElite(),
            new SonyDualshock4USB(),
            new SonyDualshock3(),
            new SonyDualshock3Adapter(),
            new NintendoSwitchPro(),
            new NintendoSwitchWired(),
            new NintendoSwitchJoyConL(),
            new NintendoSwitchJoyConR(),
            new SonyPs3Navigation(),
            new XboxElite2(),
            new GoogleStadia(),
            new SonyDualshock4BT(),
            new Logitech(),
            new Steam(),
            new GameCube(),
            new GameCubeMayFlash(),
            new Azeron(),
            new SonyDualSenseUSB(),
            new SonyDualSenseBT(),
            new XboxOneX(),
            new NVidiaShield(),
            new WiiClassic(),
            new WiiNunchuk(),
            new WiiUPro(),
            new WiiRemote(),
            new NVidiaShield2(),
            new ThrustmasterDA4(),
            new RazerRaijuMobile(),
            new SNES(),
            new _8BitDo(),
            new Ipega9023(),
            new PowerAMOGAXP5AP(),
            new AzeronCyborg(),

            new Keyboard(),
            new Mouse(),
            new Consumer(),
            new Controllers.System(),
            new HID(),

            new Controllers.MaxKeyboard(),
            new Controllers.MaxMouse(),

            // Generic
            new Generic(),  
        };

        /// <summary>
        /// Resource name of icon for gamepad button
        /// </summary>
        /// <param name="gamepadButton">Gamepad button</param>
        /// <param name="controllerType">Controller type</param>
        /// <param name="ExtendedMode">Use Extended Mode icons set</param>
        /// <returns>Resource name of icon</returns>
        public static string GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton gamepadButton,
                                                              ControllerTypeEnum controllerType = ControllerTypeEnum.XboxElite,
                                                              bool ExtendedMode = false)
        {
            // Search for controller info
            ISupportedGamepad controllerInfo = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType)
                                              as ISupportedGamepad;
            // No controller info - return unknown button
            if (controllerInfo == null)
                return "UriBtnUnknown";

            // A controller with no buttons of its own borrows the XboxElite button set, so this
            // method still returns an icon where GetGamepadButtonDescription and
            // IsGamepadButtonExist return null or false.
            if (controllerInfo.Buttons.Count == 0)
                controllerInfo = SupportedControllers.FirstOrDefault(c => c.ControllerType == ControllerTypeEnum.XboxElite)
                                              as ISupportedGamepad;

            // TryGetValue leaves buttonInfo null on a miss, and the null check below depends on
            // that.
            SupportedGamepadButton buttonInfo;
            // For Generic, this second read of Buttons rebuilds the dictionary again.
            controllerInfo.Buttons.TryGetValue(gamepadButton, out buttonInfo);

            // No button info - return unknown button
            if (buttonInfo == null)
                return "UriBtnUnknown";

            // Return button resource
            if (!ExtendedMode)
                return buttonInfo.IconResourceName;
            else
                return buttonInfo.ExtendedIconResourceName;
        }

        /// <summary>
        /// Description of gamepad button
        /// </summary>
        /// <param name="gamepadButton">Gamepad button</param>
        /// <param name="controllerType">Controller type</param>
        /// <returns>Description of gamepad button</returns>
        public static string GetGamepadButtonDescription(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {
            // Search for controller info
            ISupportedGamepad controllerInfo = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType)
                                              as ISupportedGamepad;
            // No controller info - return unknown description
            if (controllerInfo == null)
                return null;
            // An empty button set gives null, with no XboxElite fallback.
            if (controllerInfo.Buttons == null || controllerInfo.Buttons.Count == 0)
                return null;

            // A missing key leaves buttonInfo null, which is returned as a null description.
            SupportedGamepadButton buttonInfo;
            controllerInfo.Buttons.TryGetValue(gamepadButton, out buttonInfo);

            // No button info - return unknown button description
            if (buttonInfo == null)
                return null;

            // Return button resource
            return buttonInfo.FriendlyName;
        }

        /// <summary>
        /// Is button exist
        /// </summary>
        /// <param name="gamepadButton"></param>
        /// <param name="controllerType"></param>
        /// <returns>false - if button not found in the Controller buttons</returns>
        public static bool IsGamepadButtonExist(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {
            // Search for controller info
            ISupportedGamepad controllerInfo = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType)
                                              as ISupportedGamepad;
            // No controller info - return unknown description
            if (controllerInfo == null)
                return false;
            // Unknown types, null button sets and empty button sets all report false.
            if (controllerInfo.Buttons == null || controllerInfo.Buttons.Count == 0)
                return false;

            // A key mapped to a null value counts as absent, just like a missing key.
            SupportedGamepadButton buttonInfo;
            controllerInfo.Buttons.TryGetValue(gamepadButton, out buttonInfo);

            // No button info - return unknown button description
            if (buttonInfo == null)
                return false;

            // Reached only when the controller's own button set holds a non-null entry for this
            // button.
            return true;
        }
    }
}
