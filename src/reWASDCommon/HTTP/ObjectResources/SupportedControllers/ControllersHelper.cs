/*
 * Keeps a shared, static registry of controller descriptions and answers per-button questions
 * against it: which icon resource to show, which friendly name to display, and whether a button
 * exists on a controller type. Each lookup takes the first registry entry whose ControllerType
 * matches and casts it to ISupportedGamepad. It then reads the button from that gamepad's Buttons
 * dictionary. Only the icon lookup falls back to the XboxElite entry when the matched gamepad has
 * no buttons. The description and existence checks return null or false instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Controllers;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Linq;
using System.Collections.Generic;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    public static class ControllersHelper
    {
        // List of supported types     
        public static List<SupportedControllerInfo> SupportedControllers = new List<SupportedControllerInfo>() {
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
            new NESWestL(),
            new NESWestR(),
            new NESJapanL(),
            new NESJapanR(),
            new SNES(),
            new SNESNso(),
            new SwitchOnlineN64(),
            new SegaGenesis(),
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
            new Generic12B(),
            new Generic13B(),
            new Generic14B(),
            new Generic12BDualTriggger(),
            new FlydigiApex2(),
            new FlydigiApex1(),
            new FlydigiVader2(),
            new FlydigiVader2Pro(),
            new EngineController(),
        };


        // Return injected key icon for target device
        public static string GetAnnotationDrawingResourceNameForGamepadButton(
            GamepadButton gamepadButton, ControllerTypeEnum controllerType = ControllerTypeEnum.XboxElite, bool ExtendedMode = false)
        {
            // FirstOrDefault returns the earliest match in list order, so if two entries share a
            // ControllerType the earlier one wins. The as cast yields null when the matched entry
            // does not implement ISupportedGamepad, so that case gets the same unknown result as
            // an unregistered type.
            ISupportedGamepad CurrentGamepad = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType) as ISupportedGamepad;

            // unknown?
            if (CurrentGamepad == null)
            {
                return "UriBtnUnknown";
            }

            // A matched gamepad with an empty button map borrows the XboxElite entry's map, so an
            // XboxElite icon is returned for any button that map holds.
            if (CurrentGamepad.Buttons.Count == 0)
            {
                CurrentGamepad = SupportedControllers.FirstOrDefault(c => c.ControllerType == ControllerTypeEnum.XboxElite) as ISupportedGamepad;
            }

            SupportedGamepadButton GamepadButtonInfo;
            // TryGetValue leaves GamepadButtonInfo null when the key is absent, so the null check
            // below covers both a missing key and a stored null value.
            CurrentGamepad.Buttons.TryGetValue(gamepadButton, out GamepadButtonInfo);

            // If not supported for this controller, return unknown
            if (GamepadButtonInfo == null)
            {
                return "UriBtnUnknown";
            }

            // ExtendedMode chooses between two icon names on the same UiRes, for example false
            // gives IconResourceName and true gives ExtendedIconResourceName.
            if (!ExtendedMode)
            {
                return GamepadButtonInfo.UiRes.IconResourceName;
            }

            return GamepadButtonInfo.UiRes.ExtendedIconResourceName;
        }

        /// <summary>
        /// Returns the button's friendly name, or null when the type is not a registered gamepad,
        /// its button map is null or empty, or the button is missing. Unlike the icon lookup, it
        /// does not fall back to XboxElite.
        /// </summary>
        public static string GetGamepadButtonDescription(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {
            ISupportedGamepad CurrentGamepad = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType) as ISupportedGamepad;
            if (CurrentGamepad == null)
            {
                return null;
            }

            if (CurrentGamepad.Buttons == null || CurrentGamepad.Buttons.Count == 0)
            {
                return null;
            }

            SupportedGamepadButton GamepadButtonInfo;
            CurrentGamepad.Buttons.TryGetValue(gamepadButton, out GamepadButtonInfo);
            if (GamepadButtonInfo == null)
            {
                return null;
            }

            return GamepadButtonInfo.UiRes.FriendlyName;
        }

        /// <summary>
        /// Runs the same lookup as the description method, reduced to a bool. It returns true only
        /// when the type maps to a gamepad whose button map holds a non-null entry for the button.
        /// </summary>
        public static bool IsGamepadButtonExist(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {
            ISupportedGamepad CurrentGamepad = SupportedControllers.FirstOrDefault(c => c.ControllerType == controllerType) as ISupportedGamepad;
            if (CurrentGamepad == null)
            {
                return false;
            }

            if (CurrentGamepad.Buttons == null || CurrentGamepad.Buttons.Count == 0)
            {
                return false;
            }

            SupportedGamepadButton GamepadButtonInfo;
            CurrentGamepad.Buttons.TryGetValue(gamepadButton, out GamepadButtonInfo);
            if (GamepadButtonInfo == null)
            {
                return false;
            }          
            return true;
        }
    }
}
