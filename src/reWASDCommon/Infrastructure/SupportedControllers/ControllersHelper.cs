/*
 * Holds one instance of every supported controller model and indexes them by ControllerType, so
 * callers can ask, for a controller type and a GamepadButton, which icon resource to draw, what
 * name to show, or whether the button is defined. All three lookups go through the
 * SupportedControllers dictionary and then the model's Buttons map. They differ on failure. The
 * drawing lookup returns "UriBtnUnknown" and borrows the SonyDualshock4USB layout for gamepads
 * with no buttons. The description lookup returns null, and the existence check returns false.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers;

public static class ControllersHelper
{
    /// <summary>
    /// Each entry adds one key to SupportedControllers. Two models reporting the same
    /// ControllerType would make the ToDictionary call below throw while the class is being
    /// initialized.
    /// </summary>
    private static readonly List<SupportedControllerInfo> _supportedControllersList =
    [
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
        new Keyboard(),
        new Mouse(),
        new Consumer(),
        new Controllers.System(),
        new HID(),
        new MaxKeyboard(),
        new MaxMouse(),
        new Generic12B(),
        new Generic13B(),
        new Generic14B(),
        new Generic12BDualTriggger(),
        new FlydigiApex3(),
        new FlydigiApex2(),
        new FlydigiApex1(),
        new FlydigiVader2(),
        new FlydigiVader2Pro(),
        new FlydigiVader3Pro(),
        new RazerWolverine2(),
        new XimNexusUSB(),
        new XimNexusBT(),
        new GameSirG7(),
        new HoriMiniDualshock4(),
        new HoriFightingCommanderOctaPSDualSense(),
        new HoriFightingCommanderOctaPSDS4(),
        new HoriFightingCommanderOctaPSPC(),
        new HoriFightingCommanderOctaXbox(),
        new DarkWalkerShotPad(),
        new Sensor(),
        new EngineController(),
        new EngineController_ControlPad(),
        new EngineController_Touchpad(),
        new EngineController_Keyboard(),
        new EngineController_Mouse(),
        new EngineController_MouseTouchpad(),
        new AokzoeA1(),
        new AsusRogAlly(),
        new Ayaneo2S()
    ];

    /// <summary>
    /// This field must stay declared after _supportedControllersList, because static field
    /// initializers run in textual order and the list would otherwise still be null here. Entries
    /// that are not ISupportedGamepad stay in the map and are filtered out by the methods below.
    /// </summary>
    public static readonly Dictionary<ControllerType, SupportedControllerInfo> SupportedControllers = 
        _supportedControllersList.ToDictionary(item => item.ControllerType, item => item);

    public static string GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton gamepadButton, ControllerType controllerType = ControllerType.SonyDualshock4USB, bool ExtendedMode = false)
    {
        // A missing key leaves supportedController null, which the pattern test below treats the
        // same as a non-gamepad entry.
        SupportedControllers.TryGetValue(controllerType, out var supportedController);

        if (supportedController is not ISupportedGamepad gamepad)
        {
            return "UriBtnUnknown";
        }

        // A gamepad with an empty layout is drawn with the SonyDualshock4USB buttons instead, the
        // same model as the default controllerType. The other two methods give up in this case.
        if (gamepad.Buttons.Count == 0)
        {
            gamepad = SupportedControllers[ControllerType.SonyDualshock4USB] as ISupportedGamepad;
        }

        gamepad.Buttons.TryGetValue(gamepadButton, out var button);

        if (button == null)
        {
            return "UriBtnUnknown";
        }

        // ExtendedMode only chooses which UiRes name is returned. The button lookup above is
        // identical in both modes.
        if (!ExtendedMode)
        {
            return button.UiRes.IconResourceName;
        }

        return button.UiRes.ExtendedIconResourceName;
    }

    public static string GetGamepadButtonDescription(GamepadButton gamepadButton, ControllerType controllerType)
    {
        SupportedControllers.TryGetValue(controllerType, out var supportedController);

        // There is no fallback layout here, unlike the drawing lookup, so an empty or null Buttons
        // map yields null just as an unknown controller does.
        if (supportedController is not ISupportedGamepad gamepad || gamepad.Buttons == null || gamepad.Buttons.Count == 0)
        {
            return null;
        }

        gamepad.Buttons.TryGetValue(gamepadButton, out var Button);

        if (Button == null)
        {
            return null;
        }

        return Button.UiRes.FriendlyName;
    }

    public static bool IsGamepadButtonExist(GamepadButton gamepadButton, ControllerType controllerType)
    {
        SupportedControllers.TryGetValue(controllerType, out var supportedController);

        // Returns true only when the controller is a gamepad and its map holds a non-null entry
        // for the button. The SonyDualshock4USB fallback used for drawing is not applied.
        if (supportedController is not ISupportedGamepad gamepad || gamepad.Buttons == null || gamepad.Buttons.Count == 0)
        {
            return false;
        }

        gamepad.Buttons.TryGetValue(gamepadButton, out var Button);

        if (Button == null)
        {
            return false;
        }

        return true;
    }
}
