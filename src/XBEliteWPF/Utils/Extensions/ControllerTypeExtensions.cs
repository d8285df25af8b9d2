/*
 * Answers questions about a ControllerType value: which device group it belongs to, which inputs,
 * touchpads, gyro and LEDs it offers, and how it maps onto the service, virtual-gamepad, LED and
 * statistics identifiers. The predicates are plain enum comparisons that call one another, so
 * widening a small group such as IsAnySteam, IsAnyAzeron or IsFlydigi changes every broader check
 * built on it. The converters look the value up in the SupportedControllers registry to get the
 * service id, and both the virtual-gamepad fallback and the PHYSICAL TYPES checks depend on that
 * id. Every method is static and keeps no state, so calls can happen in any order.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Utils;
using reWASDCommon.Utils.Converters;
using reWASDProtocol.Infrastructure.Enums;

using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils.ExtensionMethods;

namespace XBEliteWPF.Utils.Extensions
{
    /// <summary>
    /// Stateless extension methods on ControllerType. Each answer depends only on the enum value,
    /// or on registry and converter lookups for the conversion and physical-type methods.
    /// </summary>
    public static partial class ControllerTypeExtensions
    {
        #region LOGIC
        /// <summary>
        /// Only HIDOverMouse and HIDOverKeyboard are rejected. Every other value, Unknown included,
        /// counts as valid, so a caller that needs a real device must also test IsUnknown, as
        /// IsGamepad does.
        /// </summary>
        public static bool IsValid(this ControllerType ct)
        {
            return ct != ControllerType.HIDOverMouse && ct != ControllerType.HIDOverKeyboard;
        }

        /// <summary>
        /// A gamepad is whatever is left after removing the two HIDOver values, Unknown, every
        /// keyboard kind, every mouse kind (engine ones included) and plain HID. No member is
        /// listed positively, so a newly added enum member counts as a gamepad by default. For
        /// example, Sensor and EngineControllerControlPad return true, while
        /// EngineControllerKeyboard returns false because IsAnyKeyboardTypes covers it.
        /// </summary>
        public static bool IsGamepad(this ControllerType ct)
        {
            return ct.IsValid() && !ct.IsUnknown() && !ct.IsAnyKeyboardTypesOrMouse() && !ct.IsHID();
        }

        public static bool IsUnknown(this ControllerType ct)
        {
            return ct == ControllerType.Unknown;
        }

        public static bool IsHID(this ControllerType ct)
        {
            return ct == ControllerType.HID;
        }

        /// <summary>
        /// Includes the wired variant. IsVirtualGyroAvailiable uses this whole group, while
        /// IsGyroAvailiable tests only the Pro and the Joy-Cons and so leaves the wired pad out.
        /// </summary>
        public static bool IsNintendoSwitch(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchPro
                || ct == ControllerType.NintendoSwitchWired
                || ct == ControllerType.NintendoSwitchJoyConL
                || ct == ControllerType.NintendoSwitchJoyConR;
        }

        /// <summary>
        /// Covers DS3 (Navigation included), DS4 and both DualSense families over USB and BT. The
        /// HORI types, which IsSonyDS4Auth and IsGamepadWithSonyTouchpad treat as Sony-like, are
        /// not in this set.
        /// </summary>
        public static bool IsSony(this ControllerType ct)
        {
            return ct == ControllerType.SonyDS3USB
                || ct == ControllerType.SonyDS3WirelessAdapter
                || ct == ControllerType.SonyDS3Navigation
                || ct == ControllerType.SonyDS4USB
                || ct == ControllerType.SonyDS4BT
                || ct == ControllerType.DualSenseUSB
                || ct == ControllerType.DualSenseBT
                || ct == ControllerType.DualSenseEdgeUSB
                || ct == ControllerType.DualSenseEdgeBT;
        }

        public static bool IsGoogle(this ControllerType ct)
        {
            return ct == ControllerType.Google;
        }

        public static bool IsLogitech(this ControllerType ct)
        {
            return ct == ControllerType.Logitech;
        }

        public static bool IsRazerWolverine2(this ControllerType ct)
        {
            return ct == ControllerType.RazerWolverine2;
        }

        public static bool IsHoriMiniDualshock4(this ControllerType ct)
        {
            return ct == ControllerType.Hori4HandedDualshock4;
        }

        public static bool IsHoriFightingCommanderOctaXboxSvg(this ControllerType ct)
        {
            return ct == ControllerType.HoriFightingCommanderOcta;
        }

        /// <summary>
        /// True for any of the three Sony-layout OCTA variants. The Xbox-layout
        /// HoriFightingCommanderOcta is a separate value and is tested only by
        /// IsHoriFightingCommanderOctaXboxSvg.
        /// </summary>
        public static bool IsHoriFightingCommanderOctaAnySonySvg(this ControllerType ct)
        {
            return ct.IsHoriFightingCommanderOctaSonySvgPS5() || ct.IsHoriFightingCommanderOctaSonySvgPS4() || ct.IsHoriFightingCommanderOctaSonySvgPC();
        }

        public static bool IsHoriFightingCommanderOctaSonySvgPS5(this ControllerType ct)
        {
            return ct == ControllerType.HoriFightingCommanderOctaSonySvgPS5;
        }

        public static bool IsHoriFightingCommanderOctaSonySvgPS4(this ControllerType ct)
        {
            return ct == ControllerType.HoriFightingCommanderOctaSonySvgPS4;
        }

        public static bool IsHoriFightingCommanderOctaSonySvgPC(this ControllerType ct)
        {
            return ct == ControllerType.HoriFightingCommanderOctaSonySvgPC;
        }

        /// <summary>
        /// Groups Steam and SteamDeck. Many capability checks below call this, so both devices get
        /// the same answer there unless a check tests IsSteam or IsSteamDeck alone, as the stick,
        /// D-pad and touchpad-size checks do.
        /// </summary>
        public static bool IsAnySteam(this ControllerType ct)
        {
            return ct.IsSteam() || ct.IsSteamDeck();
        }

        public static bool IsSteam(this ControllerType ct)
        {
            return ct == ControllerType.Steam;
        }

        public static bool IsSteamDeck(this ControllerType ct)
        {
            return ct == ControllerType.SteamDeck;
        }

        /// <summary>
        /// The Steam controller itself is not in this set. Only SteamDeck and DarkWalkerShotPad
        /// qualify.
        /// </summary>
        public static bool IsConvertToSteamTrackpadSupported(this ControllerType ct)
        {
            return ct.IsSteamDeck() 
                || ct.IsDarkWalkerShotPad();
        }

        public static bool IsGameCube(this ControllerType ct)
        {
            return ct == ControllerType.GameCube || ct == ControllerType.GameCubeGBA;
        }

        public static bool IsNVidiaShield(this ControllerType ct)
        {
            return ct == ControllerType.NVidiaShield2015Wired || ct == ControllerType.NVidiaShield2017Wired;
        }

        public static bool IsNVidiaShield2015(this ControllerType ct)
        {
            return ct == ControllerType.NVidiaShield2015Wired;
        }

        public static bool IsNVidiaShield2017(this ControllerType ct)
        {
            return ct == ControllerType.NVidiaShield2017Wired;
        }

        /// <summary>
        /// Looks up the registry id through ConvertEnumToPhysicalType and passes it to the shared
        /// check. A type missing from SupportedControllers is therefore judged by the id 0.
        /// </summary>
        public static bool IsSupportedForPhysicalApply(this ControllerType ct)
        {
            var physicalId = ct.ConvertEnumToPhysicalType();
            return UtilsCommon.IsSupportedForPhysicalApply(physicalId);
        }

        public static bool IsPS3Navigation(this ControllerType ct)
        {
            return ct == ControllerType.SonyDS3Navigation;
        }

        public static bool IsSonyDS3(this ControllerType ct)
        {
            return ct == ControllerType.SonyDS3USB
                || ct == ControllerType.SonyDS3WirelessAdapter;
        }

        /// <summary>
        /// Unlike IsXBOX, XBox360 is not in this set, so only the Elite, One and Series types pass.
        /// </summary>
        public static bool IsXBoxAuth(this ControllerType ct)
        {
            return ct == ControllerType.XboxElite
                || ct == ControllerType.XboxElite2
                || ct == ControllerType.XboxOne
                || ct == ControllerType.XboxOneX;
        }

        /// <summary>
        /// Wider than IsSonyDS4: the PS4-layout OCTA and Hori4HandedDualshock4 also pass, although
        /// IsSonyDS4 and IsSony reject them.
        /// </summary>
        public static bool IsSonyDS4Auth(this ControllerType ct)
        {
            return ct == ControllerType.SonyDS4USB 
                || ct == ControllerType.SonyDS4BT 
                || ct == ControllerType.HoriFightingCommanderOctaSonySvgPS4 
                || ct == ControllerType.Hori4HandedDualshock4;
        }

        public static bool IsSonyDS4(this ControllerType ct)
        {
            return ct == ControllerType.SonyDS4USB || ct == ControllerType.SonyDS4BT;
        }

        public static bool IsAnySonyDualSense(this ControllerType ct)
        {
            return ct.IsSonyDualSense() || ct.IsSonyDualSenseEdge();
        }

        public static bool IsSonyDualSense(this ControllerType ct)
        {
            return ct == ControllerType.DualSenseUSB || ct == ControllerType.DualSenseBT;
        }

        public static bool IsSonyDualSenseEdge(this ControllerType ct)
        {
            return ct == ControllerType.DualSenseEdgeUSB || ct == ControllerType.DualSenseEdgeBT;
        }

        public static bool IsSonyDS4OrDualSense(this ControllerType ct)
        {
            return ct.IsSonyDS4() || ct.IsAnySonyDualSense();
        }

        /// <summary>
        /// The PS5 and PS4 OCTA variants count, but the PC variant does not. This set is the
        /// Sony-side input of IsTouchpadExpected, which in turn decides whether
        /// GetControllerTouchpadWidthHeight returns true.
        /// </summary>
        public static bool IsGamepadWithSonyTouchpad(this ControllerType ct)
        {
            return ct.IsSonyDS4OrDualSense()
                   || ct.IsHoriFightingCommanderOctaSonySvgPS5()
                   || ct.IsHoriFightingCommanderOctaSonySvgPS4();
        }

        /// <summary>
        /// Elite 1 and 2, One, Series (XboxOneX) and XBox360. Compare IsXboxEliteOrOne, which
        /// leaves XBox360 out.
        /// </summary>
        public static bool IsXBOX(this ControllerType ct)
        {
            return ct.IsAnyXboxElite()
                  || ct == ControllerType.XboxOne
                  || ct == ControllerType.XboxOneX
                  || ct == ControllerType.XBox360;
        }

        /// <summary>
        /// Widens the Xbox family by the single RazerWolverine2 value, which is otherwise tested on
        /// its own.
        /// </summary>
        public static bool IsXboxOrRazerWolverine2(this ControllerType ct)
        {
            return ct.IsXBOX()
                || ct.IsRazerWolverine2();
        }

        public static bool IsXBOX360(this ControllerType ct)
        {
            return ct == ControllerType.XBox360;
        }

        /// <summary>
        /// The Xbox family without XBox360. This set alone decides IsTriggerMotorExpected and is
        /// also part of IsAllowedHardwareMappingWithoutAdvancedFeature.
        /// </summary>
        public static bool IsXboxEliteOrOne(this ControllerType ct)
        {
            return ct.IsAnyXboxElite() || ct.IsXboxOne() || ct.IsXboxOneX();
        }

        public static bool IsAzeron(this ControllerType ct)
        {
            return ct == ControllerType.Azeron;
        }

        public static bool IsAzeronCyborg(this ControllerType ct)
        {
            return ct == ControllerType.AzeronCyborg;
        }

        public static bool IsAzeronCyro(this ControllerType ct)
        {
            return ct == ControllerType.AzeronCyro;
        }

        /// <summary>
        /// All three Azeron models. The group is reused by the hidden, exclusive-capture,
        /// native-mapping, unmap, fictive-button, vibration and stop-macros checks, so a new model
        /// has to be added here to reach all of them.
        /// </summary>
        public static bool IsAnyAzeron(this ControllerType ct)
        {
            return ct.IsAzeron() || ct.IsAzeronCyborg() || ct.IsAzeronCyro();
        }

        public static bool IsAokzoeA1(this ControllerType ct)
        {
            return ct == ControllerType.AOKZOEA1;
        }

        public static bool IsAsusRogAlly(this ControllerType ct)
        {
            return ct == ControllerType.ASUSROGAlly;
        }

        public static bool IsAyaneo2S(this ControllerType ct)
        {
            return ct == ControllerType.Ayaneo2S;
        }

        public static bool IsHandheldDevice(this ControllerType ct)
        {
            return ct.IsAokzoeA1() || ct.IsAsusRogAlly() || ct.IsAyaneo2S();
        }

        public static bool IsHandheldDeviceWithSensor(this ControllerType ct)
        {
            return ct.IsAokzoeA1() || ct.IsAsusRogAlly() || ct.IsAyaneo2S();
        }

        public static bool IsSensor(this ControllerType ct)
        {
            return ct == ControllerType.Sensor;
        }

        /// <summary>
        /// The same set as IsExclusiveCapture (both Steam types, Azeron, Flydigi,
        /// DarkWalkerShotPad), plus Sensor.
        /// </summary>
        public static bool IsGamepadShouldBeAlwaysHidden(this ControllerType ct)
        {
            return ct.IsAnySteam()
              || ct.IsAnyAzeron()
              || ct.IsFlydigi()
              || ct.IsDarkWalkerShotPad()
              || ct.IsSensor();
        }

        /// <summary>
        /// The rules are checked in order and the first match wins. Any Azeron returns the
        /// IsAnyMouseAnalog result for the button and never reaches the later rules. GameSirG7
        /// blocks BUTTON_12–14 and both upper paddles, and DualSense Edge blocks BUTTON_14–17. Any
        /// other button falls through to the last line, which refuses only
        /// EngineControllerControlPad. Example: DualSenseEdgeBT with BUTTON_14 gives false, while
        /// DualSenseEdgeBT with BUTTON_12 falls through and gives true.
        /// </summary>
        public static bool IsUnmapAvailable(this ControllerType ct, GamepadButton gamepadButton)
        {
            if (ct.IsAnyAzeron())
            {
                return gamepadButton.IsAnyMouseAnalog();
            }

            // No early true here: a GameSirG7 button outside the five listed goes on to the
            // DualSense Edge test, which it cannot match, and ends at the final comparison.
            if (ct.IsGameSirG7())
            {
                if (gamepadButton == GamepadButton.BUTTON_12
                    || gamepadButton == GamepadButton.BUTTON_13
                    || gamepadButton == GamepadButton.BUTTON_14
                    || gamepadButton == GamepadButton.BTN_LEFT_UPPER_PADDLE
                    || gamepadButton == GamepadButton.BTN_RIGHT_UPPER_PADDLE)
                {
                    return false;
                }
            }

            if (ct.IsSonyDualSenseEdge())
            {
                if (gamepadButton == GamepadButton.BUTTON_14
                    || gamepadButton == GamepadButton.BUTTON_15
                    || gamepadButton == GamepadButton.BUTTON_16
                    || gamepadButton == GamepadButton.BUTTON_17)
                {
                    return false;
                }
            }

            // Reached by every type that is neither Azeron nor blocked above. Only the engine
            // control pad refuses all unmapping.
            return ct != ControllerType.EngineControllerControlPad;
        }

        public static bool Is8BitDo(this ControllerType ct)
        {
            return ct == ControllerType.EightBitDo;
        }

        public static bool IsIpega(this ControllerType ct)
        {
            return ct == ControllerType.Ipega;
        }

        /// <summary>
        /// Ipega and Raiju are the only types with a built-in keypad. Both also have their own
        /// single-value checks below.
        /// </summary>
        public static bool IsGamepadWithBuiltInAnyKeypad(this ControllerType ct)
        {
            return ct.IsIpega() || ct.IsRaiju();
        }

        public static bool IsGamepadWithBuiltInMouse(this ControllerType ct)
        {
            return ct.IsAzeronCyro();
        }

        /// <summary>
        /// DarkWalkerShotPad is the only member here. The same type also appears in the
        /// exclusive-capture, touchpad, Steam-trackpad and stick-restriction checks.
        /// </summary>
        public static bool IsGamepadWithBuiltInMouseWithoutAdditionalController(this ControllerType ct)
        {
            return ct.IsDarkWalkerShotPad();
        }

        public static bool IsPowerAMOGAXP5AP(this ControllerType ct)
        {
            return ct == ControllerType.PowerAMOGAXP5AP;
        }

        public static bool IsThrustmasterDA4(this ControllerType ct)
        {
            return ct == ControllerType.Thrustmaster4HandedDA4;
        }

        public static bool IsSNES(this ControllerType ct)
        {
            return ct == ControllerType.SNES;
        }

        public static bool IsNES(this ControllerType ct)
        {
            return ct == ControllerType.NESGenesis
                || ct == ControllerType.NESGenesisBT
                || ct == ControllerType.GenesisNES
                || ct == ControllerType.GenesisNESBT;
        }

        public static bool IsSega(this ControllerType ct)
        {
            return ct == ControllerType.Sega;
        }

        public static bool IsSwitchOnlineN64(this ControllerType ct)
        {
            return ct == ControllerType.SwitchOnlineN64;
        }

        public static bool IsFlydigi(this ControllerType ct)
        {
            // All six Flydigi models. This group feeds the hidden, exclusive-capture,
            // native-mapping, hardware-mapping, LED and additional-stick checks.
            return ct.IsFlydigiApex1() || ct.IsFlydigiApex2() || ct.IsFlydigiVader2() || ct.IsFlydigiVader2Pro() || ct.IsFlydigiVader3Pro() || ct.IsFlydigiApex3();
        }

        public static bool IsFlydigiApex1(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiApex1;
        }

        public static bool IsFlydigiApex2(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiApex2;
        }

        public static bool IsFlydigiVader2(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiVader2;
        }

        public static bool IsFlydigiVader2Pro(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiVader2Pro;
        }

        public static bool IsFlydigiVader3Pro(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiVader3Pro;
        }

        public static bool IsFlydigiApex3(this ControllerType ct)
        {
            return ct == ControllerType.FlydigiApex3;
        }

        public static bool IsRaiju(this ControllerType ct)
        {
            return ct == ControllerType.Raiju;
        }

        public static bool IsGameSirG7(this ControllerType ct)
        {
            return ct == ControllerType.GameSirG7;
        }

        public static bool IsDarkWalkerShotPad(this ControllerType ct)
        {
            return ct == ControllerType.DarkWalkerShotPad;
        }

        /// <summary>
        /// Includes Generic13B alongside the 12B, 12B dual-trigger and 14B values.
        /// </summary>
        public static bool IsGeneric(this ControllerType ct)
        {
            return ct == ControllerType.Generic12B
                || ct == ControllerType.Generic12BDualTrigger 
                || ct == ControllerType.Generic13B 
                || ct == ControllerType.Generic14B;
        }

        public static bool IsGeneric12B(this ControllerType ct)
        {
            return ct == ControllerType.Generic12B;
        }

        public static bool IsGeneric12BDualTrigger(this ControllerType ct)
        {
            return ct == ControllerType.Generic12BDualTrigger;
        }

        public static bool IsGeneric14B(this ControllerType ct)
        {
            return ct == ControllerType.Generic14B;
        }

        /// <summary>
        /// Unlike IsGamepadNativeMappingNotAvailiable, only the control pad of the engine types is
        /// allowed here, not EngineController or its touchpad variant. XBox360 is also outside this
        /// set because IsXboxEliteOrOne excludes it.
        /// </summary>
        public static bool IsAllowedHardwareMappingWithoutAdvancedFeature(this ControllerType ct)
        {
            return ct.IsXboxEliteOrOne() || ct.IsAnySteam() || ct.IsFlydigi() || ct.IsAnyAzeron() || ct.IsDarkWalkerShotPad() || ct.IsEngineControllerControlPad();
        }

        public static bool IsAnyXboxElite(this ControllerType ct)
        {
            return ct == ControllerType.XboxElite || ct == ControllerType.XboxElite2;
        }

        public static bool IsXboxElite1(this ControllerType ct)
        {
            return ct == ControllerType.XboxElite;
        }

        public static bool IsXboxElite2(this ControllerType ct)
        {
            return ct == ControllerType.XboxElite2;
        }

        /// <summary>
        /// Private, unlike its neighbours, so it is reachable only from this class;
        /// IsXboxEliteOrOne and IsLedAllowed call it.
        /// </summary>
        private static bool IsXboxOne(this ControllerType ct)
        {
            return ct == ControllerType.XboxOne;
        }

        public static bool IsXboxOneX(this ControllerType ct)
        {
            return ct == ControllerType.XboxOneX;
        }
        public static bool IsNintendoSwitchPro(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchPro;
        }

        public static bool IsNintendoSwitchWired(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchWired;
        }

        public static bool IsNintendoSwitchJoyConL(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchJoyConL;
        }

        public static bool IsNintendoSwitchJoyConR(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchJoyConR;
        }

        public static bool IsNintendoSwitchJoyCon(this ControllerType ct)
        {
            return ct == ControllerType.NintendoSwitchJoyConL || ct == ControllerType.NintendoSwitchJoyConR;
        }

        public static bool IsWiiClassic(this ControllerType ct)
        {
            return ct == ControllerType.WiiClassic;
        }

        public static bool IsWiiRemote(this ControllerType ct)
        {
            return ct == ControllerType.WiiRemote;
        }

        public static bool IsWiiNunchuk(this ControllerType ct)
        {
            return ct == ControllerType.WiiNunchuk;
        }

        public static bool IsWiiUPro(this ControllerType ct)
        {
            return ct == ControllerType.WiiUPro;
        }

        public static bool IsEngineControllerGamepad(this ControllerType ct)
        {
            return ct == ControllerType.EngineController;
        }

        public static bool IsEngineControllerTouchpad(this ControllerType ct)
        {
            return ct == ControllerType.EngineControllerTouchpad;
        }

        public static bool IsEngineControllerControlPad(this ControllerType ct)
        {
            return ct == ControllerType.EngineControllerControlPad;
        }

        /// <summary>
        /// The three engine gamepad values only. IsAnyEngineController adds the engine keyboard and
        /// mice on top of these.
        /// </summary>
        public static bool IsAnyEngineGamepad(this ControllerType ct)
        {
            return ct == ControllerType.EngineController 
                || ct == ControllerType.EngineControllerTouchpad 
                || ct == ControllerType.EngineControllerControlPad;
        }

        /// <summary>
        /// Engine gamepads plus the engine keyboard and both engine mice. IsLedAllowed uses this
        /// wide set, so engine keyboards and mice report LEDs as allowed.
        /// </summary>
        public static bool IsAnyEngineController(this ControllerType ct)
        {
            return ct.IsAnyEngineGamepad() || ct.IsEngineKeyboard() || ct.IsAnyEngineMouse();
        }

        public static bool IsAnyEnginePeripheral(this ControllerType ct)
        {
            return ct.IsEngineKeyboard() || ct.IsAnyEngineMouse();
        }

        /// <summary>
        /// Only the engine keyboard and the engine mice qualify. Ordinary Keyboard and Mouse values
        /// return false.
        /// </summary>
        public static bool IsAllowedHiddenAppliedConfig(this ControllerType ct)
        {
            return ct.IsAnyEnginePeripheral();
        }

        /// <summary>
        /// EngineControllerControlPad is excluded. The two included types share the DS4 touchpad
        /// size in GetControllerTouchpadWidthHeight.
        /// </summary>
        public static bool IsEngineControllerWithTouchpad(this ControllerType ct)
        {
            return ct == ControllerType.EngineController || ct == ControllerType.EngineControllerTouchpad;
        }

        public static bool IsXimNexus(this ControllerType ct)
        {
            return ct == ControllerType.XimNexusWA || ct == ControllerType.XimNexusWOA;
        }

        /// <summary>
        /// The same Steam, Azeron, Flydigi and DarkWalkerShotPad set as IsExclusiveCapture, plus
        /// all three engine gamepad types.
        /// </summary>
        public static bool IsGamepadNativeMappingNotAvailiable(this ControllerType ct)
        {
            return ct.IsAnySteam() || ct.IsAnyAzeron() || ct.IsFlydigi() || ct.IsDarkWalkerShotPad() || ct.IsAnyEngineGamepad();
        }

        /// <summary>
        /// XBox360 and both Elite types are absent while XboxOne and XboxOneX are present.
        /// NintendoSwitchWired is absent too, because only the Pro and the Joy-Cons are tested. The
        /// engine clause lets the engine keyboard and mice in as well.
        /// </summary>
        public static bool IsLedAllowed(this ControllerType ct)
        {
            return ct.IsSonyDS3() 
                || ct.IsSonyDS4OrDualSense()
                || ct.IsPS3Navigation()
                || ct.IsNintendoSwitchPro()
                || ct.IsNintendoSwitchJoyCon()
                || ct.IsAnySteam()
                || ct.IsXboxOne()
                || ct.IsXboxOneX()
                || ct.IsFlydigi()
                || ct.IsAnyEngineController();
        }

        /// <summary>
        /// Only the Steam pair expects a second touchpad. Every type that passes here also passes
        /// IsTouchpadExpected.
        /// </summary>
        public static bool IsTouchpad2Expected(this ControllerType ct)
        {
            return ct.IsAnySteam();
        }

        /// <summary>
        /// Broader than HasTouchpad: it also covers the Sony-layout OCTA PS5 and PS4,
        /// NVidiaShield2015Wired, the engine types with a touchpad and DarkWalkerShotPad.
        /// NVidiaShield2017Wired is not included.
        /// </summary>
        public static bool IsTouchpadExpected(this ControllerType ct)
        {
            return ct.IsGamepadWithSonyTouchpad() 
                   || ct.IsAnySteam()
                   || ct.IsNVidiaShield2015()
                   || ct.IsEngineControllerWithTouchpad()
                   || ct.IsDarkWalkerShotPad();
        }

        public static bool IsTriggerMotorExpected(this ControllerType ct)
        {
            return ct.IsXboxEliteOrOne();
        }

        /// <summary>
        /// Returns false with 0 × 0 when IsTouchpadExpected fails. Otherwise it runs a chain of
        /// independent if blocks whose type sets do not overlap, so at most one block writes the
        /// size. Example: DualSenseEdgeBT passes IsAnySonyDualSense and gets 1920 × 1080, and Steam
        /// gets 65535 × 65535. The Sony-layout OCTA PS5 and PS4 pass the first check but match no
        /// block, so they return true with width and height still 0.
        /// </summary>
        public static bool GetControllerTouchpadWidthHeight(this ControllerType ct, out ushort width, out ushort height)
        {
            // The out values are set before the early return, so a false result always comes with
            // 0 × 0.
            width = 0;
            height = 0;

            if (!ct.IsTouchpadExpected()) return false;

            // EngineController and EngineControllerTouchpad share the DS4 size of 1920 × 942.
            if (ct.IsSonyDS4() || ct.IsEngineControllerWithTouchpad())
            {
                width = 1920;
                height = 942;
            }

            // Covers DualSense Edge as well as the plain DualSense, because IsAnySonyDualSense
            // includes both.
            if (ct.IsAnySonyDualSense())
            {
                width = 1920;
                height = 1080;
            }

            if (ct.IsSteam())
            {
                width = ushort.MaxValue;
                height = ushort.MaxValue;
            }

            if (ct.IsSteamDeck())
            {
                // short.MaxValue cast to ushort gives 32767 for each axis, compared with 65535 for
                // the Steam controller above.
                width = (ushort)short.MaxValue;
                height = (ushort)short.MaxValue;
            }

            if (ct.IsNVidiaShield2015())
            {
                width = 300;
                height = 200;
            }

            if (ct.IsDarkWalkerShotPad())
            {
                width = 1600;
                height = 1300;
            }

            return true;
        }

        /// <summary>
        /// Returns false for every type; the parameter is not read.
        /// </summary>
        public static bool IsControllerTouchpadInvertedYAxis(this ControllerType ct)
        {
            return false;
        }

        /// <summary>
        /// Returns true for every type, so no device is treated as lacking a left stick.
        /// </summary>
        public static bool IsLeftStickAvailiable(this ControllerType ct)
        {
            return true;
        }

        /// <summary>
        /// Steam, PS3 Navigation, Azeron and DarkWalkerShotPad have no right-stick directions.
        /// SteamDeck is not excluded, because only IsSteam is tested.
        /// </summary>
        public static bool IsRightStickDirectionsAvailiable(this ControllerType ct)
        {
            if (ct.IsSteam()
                  || ct.IsPS3Navigation()
                  || ct.IsAnyAzeron()
                  || ct.IsDarkWalkerShotPad())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the Flydigi group reports an extra stick.
        /// </summary>
        public static bool IsAdditionalStickAvailiable(this ControllerType ct)
        {
            if (ct.IsFlydigi())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same exclusions as the direction check minus Azeron, so Azeron types report a
        /// right-stick click but no right-stick directions.
        /// </summary>
        public static bool IsRightStickClickAvailiable(this ControllerType ct)
        {
            if (ct.IsSteam()
                  || ct.IsPS3Navigation()
                  || ct.IsDarkWalkerShotPad())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Steam is the only type without a D-pad; SteamDeck returns true.
        /// </summary>
        public static bool IsDPADAvailiable(this ControllerType ct)
        {
            if (ct.IsSteam())
            {
                return false;
            }

            return true;
        }

        public static bool IsTrackballFrictionAvailiable(this ControllerType ct)
        {
            return ct.IsAnySteam();
        }

        /// <summary>
        /// DS4 and the whole Switch group, wired included. DualSense is not here even though
        /// IsGyroAvailiable accepts it.
        /// </summary>
        public static bool IsVirtualGyroAvailiable(this ControllerType ct)
        {
            if (ct.IsSonyDS4() || ct.IsNintendoSwitch())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// DS4 and DualSense (Edge too), both Steam types, the Switch Pro and the Joy-Cons. The
        /// wired Switch pad is left out, unlike in IsVirtualGyroAvailiable.
        /// </summary>
        public static bool IsGyroAvailiable(this ControllerType ct)
        {
            if (ct.IsSonyDS4OrDualSense() 
                || ct.IsAnySteam() 
                || ct.IsNintendoSwitchPro()
                || ct.IsNintendoSwitchJoyCon())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Consumer, System and the engine keyboard count as keyboard kinds. IsGamepad, GetLetter
        /// and GetControllerFamily all rely on this wider grouping.
        /// </summary>
        public static bool IsAnyKeyboardTypes(this ControllerType ct)
        {
            return ct == ControllerType.Keyboard
                || ct == ControllerType.Consumer
                || ct == ControllerType.System
                || ct == ControllerType.EngineControllerKeyboard;
        }

        public static bool IsEngineKeyboard(this ControllerType ct)
        {
            return ct == ControllerType.EngineControllerKeyboard;
        }

        public static bool IsAnyEngineMouse(this ControllerType ct)
        {
            return ct == ControllerType.EngineControllerMouse || ct == ControllerType.EngineMouseTouchpad;
        }

        public static bool IsEngineMouse(this ControllerType ct)
        {
            return ct == ControllerType.EngineControllerMouse;
        }

        public static bool IsEngineMouseTouchpad(this ControllerType ct)
        {
            return ct == ControllerType.EngineMouseTouchpad;
        }

        /// <summary>
        /// Includes both engine mouse types, so IsGamepad rejects them and GetLetter gives them
        /// "M".
        /// </summary>
        public static bool IsMouse(this ControllerType ct)
        {
            return ct == ControllerType.Mouse || ct.IsAnyEngineMouse();
        }

        public static bool IsAnyKeyboardTypesOrMouse(this ControllerType ct)
        {
            return ct.IsAnyKeyboardTypes() || ct.IsMouse();
        }

        public static bool IsConsumer(this ControllerType ct)
        {
            return ct == ControllerType.Consumer;
        }

        public static bool IsSystem(this ControllerType ct)
        {
            return ct == ControllerType.System;
        }

        public static bool IsKeyboardStandart(this ControllerType ct)
        {
            return ct == ControllerType.Keyboard;
        }

        /// <summary>
        /// Narrower than IsAnyKeyboardTypes: Consumer and System are not included, but the engine
        /// keyboard is.
        /// </summary>
        public static bool IsKeyboard(this ControllerType ct)
        {
            return ct == ControllerType.Keyboard || ct.IsEngineKeyboard();
        }

        /// <summary>
        /// Keyboard or System; Consumer and the engine keyboard return false.
        /// </summary>
        public static bool IsKeyboardStandartOrSystem(this ControllerType ct)
        {
            return ct.IsKeyboardStandart() || ct.IsSystem();
        }

        /// <summary>
        /// Azeron types and the engine control pad are the only types that refuse fictive buttons.
        /// </summary>
        public static bool IsFictiveButtonsNotAllowed(this ControllerType ct)
        {
            return ct.IsAnyAzeron() || ct.IsEngineControllerControlPad();
        }

        /// <summary>
        /// Narrower than IsTouchpadExpected: only the Steam pair, DS4 and both DualSense families.
        /// The OCTA, NVidia Shield, engine and DarkWalker types return false here.
        /// </summary>
        public static bool HasTouchpad(this ControllerType ct)
        {
            return ct.IsAnySteam() || ct.IsSonyDS4() || ct.IsAnySonyDualSense();
        }

        /// <summary>
        /// Both Steam types, Azeron, Flydigi and DarkWalkerShotPad. IsGamepadShouldBeAlwaysHidden
        /// and IsGamepadNativeMappingNotAvailiable extend this same set.
        /// </summary>
        public static bool IsExclusiveCapture(this ControllerType ct)
        {
            return ct.IsAnySteam() || ct.IsAnyAzeron() || ct.IsFlydigi() || ct.IsDarkWalkerShotPad();
        }

        /// <summary>
        /// Everything IsGamepad accepts except the Azeron group. Sensor and the engine gamepads
        /// pass, because IsGamepad accepts them.
        /// </summary>
        public static bool IsGamepadVibrate(this ControllerType ct)
        {
            return ct.IsGamepad() && !ct.IsAnyAzeron();
        }

        /// <summary>
        /// Azeron types and all three engine gamepads do not allow a stop-macros mask.
        /// </summary>
        public static bool IsStopMacrosMaskNotAllowed(this ControllerType ct)
        {
            return ct.IsAnyAzeron() || ct.IsAnyEngineGamepad();
        }
        #endregion

        #region CONVERTERS
        /// <summary>
        /// Tries the direct converter first and returns its answer when it is not
        /// VirtualGamepad_Unknown. XBox360 is returned as converted even when the result is
        /// Unknown. For other unknown results it falls back to the registry: it maps the type to
        /// its service id, gives up with Unknown if that id is not supported for physical apply,
        /// and otherwise converts the id back to a ControllerType and then to a virtual type.
        /// </summary>
        public static VirtualGamepadType ConvertEnumToVirtualType(this ControllerType ct)
        {
            var virtualType = ControllerTypeConverter.ToVirtualType(ct);
            if (virtualType != VirtualGamepadType.VirtualGamepad_Unknown
                || ct == ControllerType.XBox360)
            {
                return virtualType;
            }

            // An unregistered type yields 0 here, so the fallback depends on how the shared
            // support check treats id 0.
            var physicalId = ct.ConvertEnumToPhysicalType();
            var isSupportedToPhysical = UtilsCommon.IsSupportedForPhysicalApply(physicalId);

            if (!isSupportedToPhysical)
            {
                return VirtualGamepadType.VirtualGamepad_Unknown;
            }

            // The round trip goes through the type registered for the service id, so the result
            // reflects the shared mapping rather than the original ct.
            return ControllerTypeConverter.ToVirtualType(ControllerTypeConverter.FromPhysicalType(physicalId));
        }

        /// <summary>
        /// TryGetValue leaves ctrlInfo null on a miss, so an unregistered type maps to 0 instead of
        /// throwing. Every IsPhysicalType check below and IsSupportedForPhysicalApply go through
        /// this lookup.
        /// </summary>
        public static uint ConvertEnumToPhysicalType(this ControllerType ct)
        {
            ControllersHelper.SupportedControllers.TryGetValue(ct, out var ctrlInfo);
            return ctrlInfo == null ? 0 : ctrlInfo.ServiceControllerType;
        }

        /// <summary>
        /// Passes straight to the shared converter. The nullable result lets a type have no LED
        /// identifier at all.
        /// </summary>
        public static LEDSupportedDevice? ConvertEnumToLEDSupportedType(this ControllerType ct)
        {
            return ControllerTypeConverter.ToLEDSupportedType(ct);
        }

        public static ulong ConvertEnumToStatsType(this ControllerType ct)
        {
            return ControllerTypeConverter.ToStatsType(ct);
        }

        /// <summary>
        /// The result has the same length and order as the input, with 0 in any slot whose type is
        /// unregistered. An empty array gives an empty array, and a null array fails with
        /// NullReferenceException when Length is read.
        /// </summary>
        public static uint[] ConvertEnumsToPhysicalTypes(this ControllerType[] array)
        {
            var controllerTypes = new uint[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                controllerTypes[i] = array[i].ConvertEnumToPhysicalType();
            }
            
            return controllerTypes;
        }

        /// <summary>
        /// ToArray reads the sequence once and then hands the copy to the array overload. A null
        /// collection makes ToArray throw ArgumentNullException.
        /// </summary>
        public static uint[] ConvertEnumsToPhysicalTypes(this IEnumerable<ControllerType> collection)
        {
            return collection.ToArray().ConvertEnumsToPhysicalTypes();
        }
        #endregion

        #region DESCRIPTIONS
        /// <summary>
        /// Checked in order, first match wins. Gamepads come first, and since IsGamepad already
        /// rejects every keyboard and mouse kind, the order only matters for types outside both
        /// groups. Example: Consumer gives "C" and EngineControllerMouse gives "M".
        /// EngineControllerKeyboard is not a gamepad, standard keyboard, consumer, system or mouse,
        /// so it falls through to "". So do Unknown, HID and the two HIDOver values.
        /// </summary>
        public static string GetLetter(this ControllerType ct)
        {
            if (ct.IsGamepad())
            {
                return "G";
            }
            if (ct.IsKeyboardStandart())
            {
                return "K";
            }
            if (ct.IsConsumer())
            {
                return "C";
            }
            if (ct.IsSystem())
            {
                return "S";
            }
            if (ct.IsMouse())
            {
                return "M";
            }

            return "";
        }

        /// <summary>
        /// Maps each listed type to a fixed English label through a switch. Unlisted values fall
        /// out of the switch to an empty string.
        /// </summary>
        public static string GetDescription(this ControllerType ct)
        {
            switch (ct)
            {
                case ControllerType.Unknown:
                    return "Unknown";
                case ControllerType.XBox360:
                    return "Xbox 360";
                case ControllerType.XboxOne:
                    return "Xbox One";
                case ControllerType.XboxOneX:
                    return "Xbox Series X | S";
                case ControllerType.XboxElite:
                    return "Xbox Elite";
                case ControllerType.XboxElite2:
                    return "Xbox Elite 2";
                case ControllerType.SonyDS4USB:
                    return "DualShock 4 USB";
                case ControllerType.SonyDS4BT:
                    return "DualShock 4 BT";
                case ControllerType.Hori4HandedDualshock4:
                    return "HORI Wired Gamepad PS4";
                case ControllerType.HoriFightingCommanderOctaSonySvgPS5:
                    return "HORI Fighting Commander OCTA PS5";
                case ControllerType.HoriFightingCommanderOctaSonySvgPS4:
                    return "HORI Fighting Commander OCTA PS4";
                case ControllerType.HoriFightingCommanderOctaSonySvgPC:
                    return "HORI Fighting Commander OCTA PC";
                case ControllerType.HoriFightingCommanderOcta:
                    return "HORI Fighting Commander OCTA Xbox";
                case ControllerType.DualSenseUSB:
                    return "DualSense USB";
                case ControllerType.DualSenseBT:
                    return "DualSense BT";
                case ControllerType.DualSenseEdgeUSB:
                    return "DualSense Edge USB";
                case ControllerType.DualSenseEdgeBT:
                    return "DualSense Edge BT";
                case ControllerType.SonyDS3USB:
                    return "DualShock 3";
                case ControllerType.SonyDS3WirelessAdapter:
                    return "DualShock 3 Adapter";
                case ControllerType.SonyDS3Navigation:
                    return "PS3 Navigation";
                case ControllerType.NintendoSwitchPro:
                    return "Nintendo Switch Pro";
                case ControllerType.NintendoSwitchWired:
                    return "Nintendo Switch Wired";
                case ControllerType.NintendoSwitchJoyConL:
                    return "Nintendo Switch Joy-Con L";
                case ControllerType.NintendoSwitchJoyConR:
                    return "Nintendo Switch Joy-Con R";
                case ControllerType.NVidiaShield2015Wired:
                    return "NVidia Shield 2015";
                case ControllerType.NVidiaShield2017Wired:
                    return "NVidia Shield 2017";
                case ControllerType.Google:
                    return "Google Stadia";
                case ControllerType.Logitech:
                    return "Logitech";
                case ControllerType.Steam:
                    return "Steam";
                case ControllerType.SteamDeck:
                    return "Steam Deck";
                // Both GameCube types share one label, so the text cannot tell them apart.
                case ControllerType.GameCube:
                case ControllerType.GameCubeGBA:
                    return "GameCube";
                case ControllerType.Azeron:
                    return "Azeron";
                case ControllerType.AzeronCyborg:
                    return "Azeron Cyborg";
                case ControllerType.AzeronCyro:
                    return "Azeron Cyro";
                case ControllerType.EightBitDo:
                    return "8BitDo";
                case ControllerType.Ipega:
                    return "Ipega";
                case ControllerType.Generic12B:
                    return "Generic 12B";
                case ControllerType.Generic12BDualTrigger:
                    return "Generic 12B Dual Trigger";
                case ControllerType.Generic13B:
                    return "Generic 13B";
                case ControllerType.Generic14B:
                    return "Generic 14B";
                case ControllerType.Raiju:
                    return "Razer Raiju Mobile";
                case ControllerType.PowerAMOGAXP5AP:
                    return "PowerA MOGA XP5-X Plus";
                case ControllerType.Thrustmaster4HandedDA4:
                    return "Thrustmaster Dual Analog 4";
                case ControllerType.SNES:
                    return "SNES";
                case ControllerType.FlydigiApex1:
                    return "Flydigi Apex 1";
                case ControllerType.FlydigiApex2:
                    return "Flydigi Apex 2";
                case ControllerType.FlydigiVader2:
                    return "Flydigi Vader 2";
                case ControllerType.FlydigiVader2Pro:
                    return "Flydigi Vader 2 Pro";
                case ControllerType.FlydigiVader3Pro:
                    return "Flydigi Vader 3 Pro";
                case ControllerType.FlydigiApex3:
                    return "Flydigi Apex 3";
                case ControllerType.WiiRemote:
                    return "WiiRemote";
                case ControllerType.WiiUPro:
                    return "WiiUPro";
                case ControllerType.WiiNunchuk:
                    return "WiiNunchuk";
                case ControllerType.WiiClassic:
                    return "WiiClassic";
                case ControllerType.RazerWolverine2:
                    return "Razer Wolverine V2";
                case ControllerType.GameSirG7:
                    return "GameSir G7";
                case ControllerType.DarkWalkerShotPad:
                    return "DarkWalker ShotPad";
                case ControllerType.EngineController:
                    return "EngineController";
                case ControllerType.EngineControllerTouchpad:
                    return "EngineController Touchpad";
                case ControllerType.EngineControllerControlPad:
                    return "EngineController Control Pad";
                case ControllerType.EngineControllerKeyboard:
                    return "EngineController Keyboard";
                case ControllerType.EngineControllerMouse:
                    return "EngineController Mouse";
                case ControllerType.EngineMouseTouchpad:
                    return "EngineController MouseTouchpad";
                case ControllerType.ASUSROGAlly:
                    return "ASUS ROG Ally";
                case ControllerType.AOKZOEA1:
                    return "AOKZOE A1";
                case ControllerType.Ayaneo2S:
                    return "AYANEO 2S";
                case ControllerType.Keyboard:
                    return "Keyboard";
                case ControllerType.Consumer:
                    return "Consumer";
                case ControllerType.System:
                    return "System";
                case ControllerType.Mouse:
                    return "Mouse";
                case ControllerType.HID:
                    return "HID compatible";
            }
            // Values not listed above get an empty string. Examples are Sensor, the NES/Genesis
            // types, Sega, SwitchOnlineN64, the XimNexus types and the two HIDOver values.
            return "";
        }

        /// <summary>
        /// Calls TryGetDescription from the imported extension library rather than the switch in
        /// GetDescription, so the two methods can return different text for the same value.
        /// </summary>
        public static string GetFriendlyName(this ControllerType ct)
        {
            return ct.TryGetDescription();
        }

        /// <summary>
        /// Keyboard kinds are tested before mice and gamepads. Consumer, System and
        /// EngineControllerKeyboard therefore land in Keyboard, and the engine mice land in Mouse.
        /// HID, Unknown and the two HIDOver values fail all three tests and get Unknown, while
        /// Sensor and the engine gamepads count as Gamepad.
        /// </summary>
        public static ControllerFamily GetControllerFamily(this ControllerType ct)
        {
            if (ct.IsAnyKeyboardTypes())
            {
                return ControllerFamily.Keyboard;
            }
            else if (ct.IsMouse())
            {
                return ControllerFamily.Mouse;
            }
            else if (ct.IsGamepad())
            {
                return ControllerFamily.Gamepad;
            }

            return ControllerFamily.Unknown;
        }
        #endregion

        #region PHYSICAL TYPES

        /// <summary>
        /// Every check in this section maps ct through the registry and compares the resulting
        /// service id with the matching member of the service-side ControllerType enum. A match
        /// therefore follows the registered ServiceControllerType, not the ControllerType value
        /// itself, and any type registered with that id also passes.
        /// </summary>
        public static bool IsPhysicalTypeXbox360(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.XBox360;
        }

        public static bool IsPhysicalTypeXboxOne(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.XboxOne;
        }

        public static bool IsPhysicalTypeXboxOneX(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.XBoxSeriesXS;
        }

        public static bool IsPhysicalTypeXboxElite1(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.XboxElite;
        }

        public static bool IsPhysicalTypeXboxElite2(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.XboxElite2;
        }

        /// <summary>
        /// Two service ids are accepted, SonyDS3USB and SonyDS3AdapterWireless, matching the USB
        /// and wireless-adapter values that IsSonyDS3 tests.
        /// </summary>
        public static bool IsPhysicalTypeSonyDS3(this ControllerType ct)
        {
            var physicalType = ct.ConvertEnumToPhysicalType();
            return physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDS3USB ||
                   physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDS3AdapterWireless;
        }

        public static bool IsPhysicalTypePS3Navigation(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDS3Navigation;
        }

        /// <summary>
        /// USB and BT service ids both pass, mirroring IsSonyDS4, which also excludes the HORI
        /// types.
        /// </summary>
        public static bool IsPhysicalTypeSonyDS4(this ControllerType ct)
        {
            var physicalType = ct.ConvertEnumToPhysicalType();
            return physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDS4USB ||
                   physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDS4BT;
        }

        /// <summary>
        /// Accepts the two DualSense service ids. Whether the Edge types also pass depends on the
        /// ids they are registered with.
        /// </summary>
        public static bool IsPhysicalTypeSonyDualSense(this ControllerType ct)
        {
            var physicalType = ct.ConvertEnumToPhysicalType();
            return physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDualSenseUSB ||
                   physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.SonyDualSenseBT;
        }

        public static bool IsPhysicalTypeSNES(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SNES;
        }

        /// <summary>
        /// Both GameCubeWired and GameCubeBT are accepted, matching the two GameCube values that
        /// share one label in GetDescription.
        /// </summary>
        public static bool IsPhysicalTypeGameCube(this ControllerType ct)
        {
            var physicalType = ct.ConvertEnumToPhysicalType();
            return physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.GameCubeWired ||
                   physicalType == (uint)reWASDCommon.Service.Enums.ControllerType.GameCubeBT;
        }

        public static bool IsPhysicalTypeNintendoSwitchPro(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SwitchPro;
        }

        /// <summary>
        /// NintendoSwitchWired is matched against the service member SwitchBackJoy.
        /// </summary>
        public static bool IsPhysicalTypeNintendoSwitchWired(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SwitchBackJoy;
        }

        public static bool IsPhysicalTypeNintendoSwitchJoyConL(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SwitchJoyConL;
        }

        public static bool IsPhysicalTypeNintendoSwitchJoyConR(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SwitchJoyConR;
        }

        public static bool IsPhysicalTypeSteam(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Steam;
        }

        public static bool IsPhysicalTypeSteamDeck(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.SteamDeck;
        }

        public static bool IsPhysicalTypeFlydigiApex1(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Apex1;
        }

        public static bool IsPhysicalTypeFlydigiApex2(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Apex2;
        }

        public static bool IsPhysicalTypeFlydigiVader2(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Vader2;
        }

        public static bool IsPhysicalTypeFlydigiVader2Pro(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Vader2Pro;
        }

        public static bool IsPhysicalTypeFlydigiVader3Pro(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Vader3Pro;
        }

        public static bool IsPhysicalTypeFlydigiApex3(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Apex3;
        }

        public static bool IsPhysicalTypeRaiju(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Raiju;
        }

        public static bool IsPhysicalTypeGameSirG7(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.GameSirG7;
        }

        public static bool IsPhysicalTypeDarkWalkerShotPad(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.DarkWalkerShotPad;
        }

        public static bool IsPhysicalTypeGeneric12B(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Generic12B;
        }

        public static bool IsPhysicalTypeGeneric12BDualTrigger(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Generic12BDT;
        }

        public static bool IsPhysicalTypeGeneric13B(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Generic13B;
        }

        public static bool IsPhysicalTypeGeneric14B(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Generic14B;
        }

        public static bool IsPhysicalTypeAzeron(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Azeron;
        }

        public static bool IsPhysicalTypeAzeronCyborg(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.AzeronCyborg;
        }

        public static bool IsPhysicalTypeAzeronCyro(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.AzeronCyro;
        }

        public static bool IsPhysicalTypeNVidiaShield2015(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.NVidia15;
        }

        public static bool IsPhysicalTypeNVidiaShield2017(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.NVidia17;
        }

        public static bool IsPhysicalType8BitDo(this ControllerType ct)
        {
            // The service member is named _8BitDo, the leading underscore giving it a valid
            // identifier that starts with a digit.
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType._8BitDo;
        }

        public static bool IsPhysicalTypeIpega(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Ipega;
        }

        public static bool IsPhysicalTypeIPowerAMOGAXP5AP(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.PowerAMOGAXP5AP;
        }

        public static bool IsPhysicalTypeIThrustmasterDA4(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Thrustmaster4HandedDA4;
        }

        public static bool IsPhysicalTypeGoogle(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Google;
        }

        public static bool IsPhysicalTypeLogitech(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Logitech;
        }

        public static bool IsPhysicalTypeSensor(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Sensor;
        }

        /// <summary>
        /// Consumer is matched against the service member Hidkeys, System against HidSystem and the
        /// standard keyboard against HidKeyboard. These three checks depend on how those
        /// keyboard-side types are registered.
        /// </summary>
        public static bool IsPhysicalTypeConsumer(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.Hidkeys;
        }

        public static bool IsPhysicalTypeSystem(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.HidSystem;
        }

        /// <summary>
        /// Compares only against HidKeyboard, so the engine keyboard passes only if it is
        /// registered under that same id.
        /// </summary>
        public static bool IsPhysicalTypeKeyboardStandart(this ControllerType ct)
        {
            return ct.ConvertEnumToPhysicalType() == (uint)reWASDCommon.Service.Enums.ControllerType.HidKeyboard;
        }

        #endregion
    }
}
