/*
 * Registers each supported controller description and answers per-button lookups against them.
 * SupportedControllers is the master list. SupportedControllersDictionary indexes it by
 * ControllerType the first time it is read. All three lookup methods go through that index, cast
 * the entry to ISupportedGamepad and search its Buttons table. On a miss they return
 * "UriBtnUnknown", null or false. Only the icon lookup borrows the XboxElite table when a gamepad
 * has no buttons.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;

using System.Collections.Generic;


namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Its only state is the static registry list and its lazily built index, which every caller
    /// shares.
    /// </summary>
    public static class ControllersHelper
    {
        /// <summary>
        /// Public and mutable. Order matters only for the index below, where a later entry with the
        /// same ControllerType replaces an earlier one. Entries added or removed after the index is
        /// first built do not appear in it.
        /// </summary>
        public static List<SupportedControllerInfo> SupportedControllers = new List<SupportedControllerInfo>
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
            new SteamDeck(),
            new GameCube(),
            new GameCubeMayFlash(),
            new Azeron(),
            new AzeronCyborg(),
            new AzeronCyro(),

            new SonyDualSenseUSB(),
            new SonyDualSenseBT(),
            new SonyDualSenseEdgeUSB(),
            new SonyDualSenseEdgeBT(),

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

            new Keyboard(), new Mouse(), new Consumer(), new Controllers.System(), new HID(), new MaxKeyboard(), new MaxMouse(),
            new Generic12B(),
            new Generic13B(),
            new Generic14B(),
            new Generic12BDualTriggger(),

            new FlydigiApex3(), new FlydigiApex2(), new FlydigiApex1(), new FlydigiVader2(), new FlydigiVader2Pro(), new FlydigiVader3Pro(),

            new RazerWolverine2(),

            new XimNexusUSB(), new XimNexusBT(),

            new GameSirG7(),
            new HoriMiniDualshock4(), new HoriFightingCommanderOctaPSDualSense(), new HoriFightingCommanderOctaPSDS4(), new HoriFightingCommanderOctaPSPC(), new HoriFightingCommanderOctaXbox(),

            new Sensor(),
            new EngineController(),
            new EngineController_ControlPad(),
            new EngineController_Touchpad(),
            new EngineController_Keyboard(),
            new EngineController_Mouse(),
            new EngineController_MouseTouchpad(),
            };

        /// <summary>
        /// Stays null until SupportedControllersDictionary is first read; once set, it is never
        /// rebuilt.
        /// </summary>
        private static Dictionary<ControllerTypeEnum, SupportedControllerInfo> _supportedControllersDictionary;

        public static Dictionary<ControllerTypeEnum, SupportedControllerInfo> SupportedControllersDictionary
        {
            get
            {
                // Built once on demand. If two list items reported the same ControllerType, the
                // indexer assignment below would keep the later one instead of throwing as
                // Dictionary.Add would.
                if (_supportedControllersDictionary == null)
                {
                    _supportedControllersDictionary = new Dictionary<ControllerTypeEnum, SupportedControllerInfo>();
                    SupportedControllers.ForEach(item => _supportedControllersDictionary[item.ControllerType] = item);
                }

                return _supportedControllersDictionary;
            }
        }

        public static string GetAnnotationDrawingResourceNameForGamepadButton(
            GamepadButton gamepadButton,
            ControllerTypeEnum controllerType = ControllerTypeEnum.XboxElite,
            bool ExtendedMode = false)
        {
            // An unregistered controllerType leaves supportedController null. The as-cast below
            // then also yields null, as it does for registered entries that do not implement
            // ISupportedGamepad.
            SupportedControllersDictionary.TryGetValue(controllerType, out var supportedController);

            var gamepad = supportedController as ISupportedGamepad;

            if (gamepad == null)
            {
                // no icons
                return "UriBtnUnknown";
            }

            // A gamepad with an empty table falls back to the XboxElite table, so its buttons get
            // XboxElite icons. This indexer requires XboxElite to be registered and throws
            // KeyNotFoundException otherwise.
            if (gamepad.Buttons.Count == 0)
            {
                gamepad = SupportedControllersDictionary[ControllerTypeEnum.XboxElite] as ISupportedGamepad;
            }

            // Buttons is read again here. For controllers whose getter builds a new dictionary on
            // each read, such as Azeron, every read constructs the whole table.
            gamepad.Buttons.TryGetValue(gamepadButton, out var button);

            if (button == null)
            {
                return "UriBtnUnknown";
            }

            // For BUTTON_1 on Azeron, the default call returns that entry's
            // UiRes.IconResourceName, and ExtendedMode true returns its ExtendedIconResourceName
            // instead.
            return ExtendedMode ? button.UiRes.ExtendedIconResourceName : button.UiRes.IconResourceName;
        }

        /// <summary>
        /// Returns the button's friendly name. It returns null when the controller is unregistered,
        /// is not a gamepad, has a null or empty table, or lacks the button. Unlike the icon
        /// lookup, it does not fall back to the XboxElite table.
        /// </summary>
        public static string GetGamepadButtonDescription(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {

            SupportedControllersDictionary.TryGetValue(controllerType, out var supportedController);

            var gamepad = supportedController as ISupportedGamepad;

            if (gamepad == null)
            {
                return null;
            }

            if (gamepad.Buttons == null || gamepad.Buttons.Count == 0)
            {
                return null;
            }
            gamepad.Buttons.TryGetValue(gamepadButton, out var button);

            if (button == null)
            {
                return null;
            }

            return button.UiRes.FriendlyName;
        }

        /// <summary>
        /// Returns true only when the controller is a registered gamepad whose non-empty table maps
        /// gamepadButton to a non-null entry. It runs the same checks as
        /// GetGamepadButtonDescription, so false here means that method returns null for the same
        /// arguments.
        /// </summary>
        public static bool IsGamepadButtonExist(GamepadButton gamepadButton, ControllerTypeEnum controllerType)
        {

            SupportedControllersDictionary.TryGetValue(controllerType, out var supportedController);

            var gamepad = supportedController as ISupportedGamepad;

            if (gamepad == null)
            {
                return false;
            }

            if (gamepad.Buttons == null || gamepad.Buttons.Count == 0)
            {
                return false;
            }
            gamepad.Buttons.TryGetValue(gamepadButton, out var button);

            return button != null;
        }
    }
}
