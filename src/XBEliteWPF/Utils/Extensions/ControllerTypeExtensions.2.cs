/*
 * Sorts controller type enum values into brand, model and capability groups, and converts them to
 * and from the other encodings the program uses. Those encodings are a nullable virtual gamepad
 * type, a numeric physical type code, a single-bit statistics flag, a nullable LED device group, a
 * one-letter tag and a display string. The capability and grouping tests are built from small
 * identity tests, so a member joins a group by being added to the matching identity check.
 * ConvertEnumToPhysicalType and ConvertPhysicalTypeToEnum are paired tables: every member listed
 * in one appears in the other with the same distinct code, unlisted members fall to 0, and 0 comes
 * back as Unknown. GetControllerFamily and GetFirstOfFamily use the keyboard, mouse and gamepad
 * tests to pick devices by family.
 */
using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;

namespace XBEliteWPF.Utils.Extensions
{
    /// <summary>
    /// Has no fields, and every method reads only its arguments, so results depend on the enum
    /// value alone and calls need no particular order.
    /// </summary>
    public static class ControllerTypeExtensions
    {
        public static bool IsValid(this ControllerTypeEnum ct)
        {
            // Only the two Max members count as invalid. Every other value passes, including
            // Unknown and HID, so callers that want a real device still need IsGamepad or
            // GetControllerFamily.
            return ct != ControllerTypeEnum.MaxKeyboard && ct != ControllerTypeEnum.MaxMouse;
        }

        public static bool IsGamepad(this ControllerTypeEnum ct)
        {
            // A gamepad is any valid value that is not Unknown, not a keyboard kind (Keyboard,
            // Consumer, System), not Mouse and not HID. Any other member counts, including
            // EngineController and the generic button layouts. Because keyboard and mouse kinds
            // are excluded here, GetLetter and GetControllerFamily never see a value that passes
            // both the gamepad test and a keyboard or mouse test.
            return ct.IsValid() && !ct.IsUnknown() && !ct.IsAnyKeyboardTypesOrMouse() && !ct.IsHID();
        }

        public static bool IsUnknown(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Unknown;
        /// <summary>
        /// HID is neither a gamepad, a keyboard kind nor a mouse, so GetControllerFamily places it
        /// in Unknown and GetLetter gives it an empty string.
        /// </summary>
        public static bool IsHID(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.HID;

        public static bool IsNintendoSwitch(this ControllerTypeEnum ct)
        {
            // Covers the four Switch types. The LED mapping gives all four the Nintendo group and
            // IsVirtualGyroAvailiable accepts all four. IsGyroAvailiable leaves out the wired
            // variant, and the statistics flag splits them into a Pro/Wired bit and a Joy-Con bit.
            return ct == ControllerTypeEnum.NintendoSwitchPro ||
                ct == ControllerTypeEnum.NintendoSwitchWired ||
                ct == ControllerTypeEnum.NintendoSwitchJoyConL ||
                ct == ControllerTypeEnum.NintendoSwitchJoyConR;
        }

        public static bool IsSony(this ControllerTypeEnum ct)
        {
            // Covers seven Sony members, including the PS3 navigation pad and the DualShock 3
            // adapter. The narrower DS3, DS4 and DualSense tests below split this set, but none of
            // them includes the navigation pad, which only IsPS3Navigation matches.
            return ct == ControllerTypeEnum.SonyDualshock3 ||
                ct == ControllerTypeEnum.SonyDualshock3Adapter ||
                ct == ControllerTypeEnum.SonyPs3Navigation ||
                ct == ControllerTypeEnum.SonyDualshock4USB ||
                ct == ControllerTypeEnum.SonyDualshock4BT ||
                ct == ControllerTypeEnum.SonyDualSenseUSB ||
                ct == ControllerTypeEnum.SonyDualSenseBT;
        }

        public static bool IsGoogle(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.GoogleStadia;
        public static bool IsLogitech(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Logitech;
        public static bool IsSteam(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Steam;
        public static bool IsSteamDeck(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SteamDeck;
        /// <summary>
        /// GameCube and its MayFlash variant differ only in their physical type codes (41 and 42).
        /// The statistics flag and GetDescription treat them as one, and neither gets an LED group.
        /// </summary>
        public static bool IsGameCube(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.GameCube || ct == ControllerTypeEnum.GameCubeMayFlash;
        /// <summary>
        /// Matches both Shield generations. IsTouchpadExpected calls only the 2015 test, so the
        /// 2017 model is reported without a touchpad.
        /// </summary>
        public static bool IsNVidiaShield(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NVidiaShield || ct == ControllerTypeEnum.NVidiaShield2;
        public static bool IsNVidiaShield2015(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NVidiaShield;
        public static bool IsNVidiaShield2017(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NVidiaShield2;

        /// <summary>
        /// The navigation pad has its own physical code (21), LED group and statistics bit,
        /// separate from the DualShock 3 members.
        /// </summary>
        public static bool IsPS3Navigation(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SonyPs3Navigation;
        /// <summary>
        /// Includes the adapter variant. Both members share the DualShock3 LED group and one
        /// statistics bit, but only SonyDualshock3 has a virtual gamepad counterpart.
        /// </summary>
        public static bool IsSonyDS3(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SonyDualshock3 || ct == ControllerTypeEnum.SonyDualshock3Adapter;
        /// <summary>
        /// The USB and Bluetooth members share one virtual type, LED group and statistics bit. They
        /// differ only in physical code (23 and 24) and in description.
        /// </summary>
        public static bool IsSonyDS4(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SonyDualshock4USB || ct == ControllerTypeEnum.SonyDualshock4BT;
        public static bool IsSonyDualSense(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SonyDualSenseUSB || ct == ControllerTypeEnum.SonyDualSenseBT;

        /// <summary>
        /// Used by the LED, touchpad and gyro tests. Each of them accepts DS4 and DualSense over
        /// either connection.
        /// </summary>
        public static bool IsSonyDS4OrDualSense(this ControllerTypeEnum ct) => ct.IsSonyDS4() || ct.IsSonyDualSense();

        /// <summary>
        /// Matches Elite, Elite 2, One, One X and Xbox 360. IsXboxEliteOrOne is the same set
        /// without the 360.
        /// </summary>
        public static bool IsXBOX(this ControllerTypeEnum ct) => ct.IsXboxElite() || ct == ControllerTypeEnum.XboxOne || ct == ControllerTypeEnum.XboxOneX || ct == ControllerTypeEnum.Xbox360;

        public static bool IsXBOX360(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Xbox360;

        /// <summary>
        /// Calls the private IsXboxOne, and is used by
        /// IsAllowedHardwareMappingWithoutAdvancedFeature. Xbox 360 is not included.
        /// </summary>
        public static bool IsXboxEliteOrOne(this ControllerTypeEnum ct) => ct.IsXboxElite() || ct.IsXboxOne() || ct.IsXboxOneX();

        public static bool IsAzeron(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Azeron;
        public static bool IsAzeronCyborg(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.AzeronCyborg;
        /// <summary>
        /// Matches both Azeron models. IsRightStickDirectionsAvailiable returns false for either,
        /// while IsRightStickClickAvailiable still returns true for them.
        /// </summary>
        public static bool IsAnyAzeron(this ControllerTypeEnum ct) => ct.IsAzeron() || ct.IsAzeronCyborg();

        public static bool Is8BitDo(this ControllerTypeEnum ct) => ct == ControllerTypeEnum._8BitDo;
        public static bool IsIpega(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Ipega9023;
        /// <summary>
        /// True only for Ipega9023 and RazerRaijuMobile. In ConvertEnumToStatsType these two also
        /// share one bit with PowerAMOGAXP5AP.
        /// </summary>
        public static bool IsGamepadWithBuiltInAnyKeypad(this ControllerTypeEnum ct) => ct.IsIpega() || ct.IsRaiju();

        public static bool IsPowerAMOGAXP5AP(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.PowerAMOGAXP5AP;
        public static bool IsThrustmasterDA4(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.ThrustmasterDA4;
        public static bool IsSNES(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SNES;

        /// <summary>
        /// Covers the four NES online-service variants. SNESNso is not in this set, and IsSNES
        /// matches only SNES. All of these online-service members, with N64 and Sega, share the
        /// NintendoOnline LED group and one statistics bit.
        /// </summary>
        public static bool IsNES(this ControllerTypeEnum ct) =>
            ct == ControllerTypeEnum.NESNsoJapanL ||
            ct == ControllerTypeEnum.NESNsoJapanR ||
            ct == ControllerTypeEnum.NESNsoWestL ||
            ct == ControllerTypeEnum.NESNsoWestR;

        public static bool IsSega(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SegaNso;
        public static bool IsSwitchOnlineN64(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.SwitchOnlineN64;

        public static bool IsFlydigi(this ControllerTypeEnum ct)
        {
            // Covers the four Flydigi models. This group alone gets an additional stick, and it is
            // also in the hardware-mapping, LED and LED-group sets.
            return
                   ct == ControllerTypeEnum.FlydigiApex1
                || ct == ControllerTypeEnum.FlydigiApex2
                || ct == ControllerTypeEnum.FlydigiVader2
                || ct == ControllerTypeEnum.FlydigiVader2Pro;
        }

        public static bool IsFlydigiApex1(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.FlydigiApex1;
        public static bool IsFlydigiApex2(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.FlydigiApex2;
        public static bool IsFlydigiVader2(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.FlydigiVader2;
        public static bool IsFlydigiVader2Pro(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.FlydigiVader2Pro;
        public static bool IsRaiju(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.RazerRaijuMobile;

        public static bool IsGeneric(this ControllerTypeEnum ct)
        {
            // Covers four generic layouts. Generic13B belongs to the group but has no
            // single-member test of its own.
            return ct == ControllerTypeEnum.Generic12B || ct == ControllerTypeEnum.Generic12BDualTrigger || ct == ControllerTypeEnum.Generic13B || ct == ControllerTypeEnum.Generic14B;
        }

        public static bool IsGeneric12B(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Generic12B;
        public static bool IsGeneric12BDualTrigger(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Generic12BDualTrigger;
        public static bool IsGeneric14B(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Generic14B;

        public static bool IsAllowedHardwareMappingWithoutAdvancedFeature(this ControllerTypeEnum ct)
        {
            // True for Xbox Elite, Elite 2, One, One X, Steam and the four Flydigi models. Xbox
            // 360 and all other types return false.
            bool result = ct.IsXboxEliteOrOne() || ct.IsSteam() || ct.IsFlydigi();

            return result;
        }

        public static bool IsXboxElite(this ControllerTypeEnum ct)
        {
            // Matches both Elite generations. They share a statistics bit but have separate
            // physical codes (3 and 4), and only XboxElite2 maps to an LED group.
            bool result = ct == ControllerTypeEnum.XboxElite || ct == ControllerTypeEnum.XboxElite2;

            return result;
        }

        /// <summary>
        /// Of the two Elites, only this one gets an LED device group from
        /// ConvertEnumToLEDSupportedType.
        /// </summary>
        public static bool IsXboxElite2(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.XboxElite2;
        /// <summary>
        /// Private, unlike its neighbours. Code outside the class reaches Xbox One only through
        /// IsXBOX, IsXboxEliteOrOne or a direct comparison.
        /// </summary>
        private static bool IsXboxOne(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.XboxOne;
        public static bool IsXboxOneX(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.XboxOneX;
        public static bool IsNintendoSwitchPro(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NintendoSwitchPro;
        public static bool IsNintendoSwitchWired(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NintendoSwitchWired;
        public static bool IsNintendoSwitchJoyConL(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NintendoSwitchJoyConL;
        public static bool IsNintendoSwitchJoyConR(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.NintendoSwitchJoyConR;
        /// <summary>
        /// Matches either Joy-Con side. The LED and gyro tests use this test, so they accept both
        /// sides alike.
        /// </summary>
        public static bool IsNintendoSwitchJoyCon(this ControllerTypeEnum ct) => ct.IsNintendoSwitchJoyConL() || ct.IsNintendoSwitchJoyConR();

        public static bool IsWiiClassic(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.WiiClassic;
        public static bool IsWiiRemote(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.WiiRemote;
        public static bool IsWiiNunchuk(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.WiiNunchuk;
        public static bool IsWiiUPro(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.WiiUPro;

        /// <summary>
        /// EngineController passes IsGamepad and has a physical code (268435455). It has no
        /// statistics bit, LED group or description.
        /// </summary>
        public static bool IsEngineController(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.EngineController;

        public static bool IsLedAllowed(this ControllerTypeEnum ct)
        {
            // True for DS3, DS4, DualSense, the PS3 navigation pad, Switch Pro, both Joy-Cons,
            // Steam, Xbox One, Xbox One X and the Flydigi group. This set is separate from the one
            // ConvertEnumToLEDSupportedType maps. For example, NintendoSwitchWired and XboxElite2
            // get an LED group there but false here.
            return ct.IsSonyDS3() || ct.IsSonyDS4OrDualSense() || ct.IsPS3Navigation() || ct.IsNintendoSwitchPro() || ct.IsNintendoSwitchJoyCon() 
                || ct.IsSteam() || ct.IsXboxOne() || ct.IsXboxOneX() || ct.IsFlydigi();
        }

        public static bool IsTouchpad2Expected(this ControllerTypeEnum ct)
        {
            // Only Steam is expected to have a second touchpad.
            return ct.IsSteam();
        }

        public static bool IsTouchpadExpected(this ControllerTypeEnum ct)
        {
            // True for DS4 and DualSense over either connection, Steam, and the 2015 Shield. The
            // 2017 Shield returns false.
            return ct.IsSonyDS4OrDualSense() || ct.IsSteam() || ct.IsNVidiaShield2015();
        }

        public static bool IsLeftStickAvailiable(this ControllerTypeEnum ct)
        {
            // Returns true for every value, including Unknown, keyboards and mouse. The argument
            // is not read.
            return true;
        }

        public static bool IsRightStickDirectionsAvailiable(this ControllerTypeEnum ct)
        {
            // False for Steam, the PS3 navigation pad and both Azeron models. It returns true for
            // everything else, including values that are not gamepads.
            if (ct.IsSteam() || ct.IsPS3Navigation() || ct.IsAnyAzeron())
                return false;

            return true;
        }

        public static bool IsAdditionalStickAvailiable(this ControllerTypeEnum ct)
        {
            // True only for the four Flydigi models.
            if (ct.IsFlydigi())
                return true;

            return false;
        }

        public static bool IsRightStickClickAvailiable(this ControllerTypeEnum ct)
        {
            // Uses the same rule as IsRightStickDirectionsAvailiable without the Azeron case.
            // Steam and the navigation pad lose the click, while both Azeron models keep it.
            if (ct.IsSteam() || ct.IsPS3Navigation())
                return false;

            return true;
        }

        public static bool IsDPADAvailiable(this ControllerTypeEnum ct)
        {
            // Steam is the only type reported without a D-pad. Every other value, including
            // keyboards, returns true.
            if (ct.IsSteam())
                return false;

            return true;
        }

        public static bool IsTrackballFrictionAvailiable(this ControllerTypeEnum ct)
        {
            // Only Steam reports trackball friction.
            return ct.IsSteam();
        }

        public static bool IsVirtualGyroAvailiable(this ControllerTypeEnum ct)
        {
            // True for DS4 over either connection and for all four Switch types. DualSense is
            // excluded here, although IsGyroAvailiable accepts it.
            if (ct.IsSonyDS4() || ct.IsNintendoSwitch())
                return true;

            return false;
        }

        public static bool IsGyroAvailiable(this ControllerTypeEnum ct)
        {
            // True for DS4, DualSense, Steam, Switch Pro and both Joy-Cons. The wired Switch is
            // excluded here, although IsVirtualGyroAvailiable accepts it.
            if (ct.IsSonyDS4OrDualSense() || ct.IsSteam() || ct.IsNintendoSwitchPro() || ct.IsNintendoSwitchJoyCon())
                return true;

            return false;
        }

        public static bool IsAnyKeyboardTypes(this ControllerTypeEnum ct)
        {
            // Matches the three keyboard-like kinds. MaxKeyboard reaches the default branch and
            // returns false.
            switch (ct)
            {
                case ControllerTypeEnum.Keyboard:
                case ControllerTypeEnum.Consumer:
                case ControllerTypeEnum.System:
                    return true;
                default:
                    return false;
            }
        }
        public static bool IsMouse(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Mouse;
        public static bool IsAnyKeyboardTypesOrMouse(this ControllerTypeEnum ct)
        {
            // IsGamepad relies on this combined test to exclude keyboard and mouse values.
            return ct.IsAnyKeyboardTypes() || ct.IsMouse();
        }
        public static bool IsConsumer(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Consumer;
        public static bool IsSystem(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.System;
        public static bool IsKeyboardStandart(this ControllerTypeEnum ct) => ct == ControllerTypeEnum.Keyboard;
        /// <summary>
        /// Matches a standard keyboard or a system device, but not Consumer.
        /// </summary>
        public static bool IsKeyboardStandartOrSystem(this ControllerTypeEnum ct) => ct.IsKeyboardStandart() || ct.IsSystem();

        public static VirtualGamepadType? ConvertEnumToVirtualType(this ControllerTypeEnum ct)
        {
            // Only Xbox 360, Xbox One, DS4 over either connection, DS3 and Switch Pro have a
            // virtual counterpart. Everything else returns null, including Xbox One X, both
            // Elites, DualSense and the DS3 adapter, so callers must handle null. For example,
            // SonyDualshock4USB and SonyDualshock4BT both give SonyDualshock4.
            switch (ct)
            {
                case ControllerTypeEnum.Xbox360:
                    return VirtualGamepadType.Xbox360;
                case ControllerTypeEnum.XboxOne:
                    // Xbox One maps to the XboxOneBT virtual type.
                    return VirtualGamepadType.XboxOneBT;
                case ControllerTypeEnum.SonyDualshock4BT:
                case ControllerTypeEnum.SonyDualshock4USB:
                    return VirtualGamepadType.SonyDualshock4;
                case ControllerTypeEnum.SonyDualshock3:
                    return VirtualGamepadType.SonyDualshock3;
                case ControllerTypeEnum.NintendoSwitchPro:
                    return VirtualGamepadType.NintendoSwitchPro;
                default:
                    return null;
            }
        }

        public static uint ConvertEnumToPhysicalType(this ControllerTypeEnum ct)
        {
            // 0 is the result for any member the switch does not list, such as Unknown,
            // MaxKeyboard and MaxMouse. No listed member uses 0, so ConvertPhysicalTypeToEnum
            // turns 0 back into Unknown. Any new member or changed code must be entered in both
            // switches, or the round trip breaks.
            uint result = 0;

            switch (ct)
            {
                case ControllerTypeEnum.Xbox360:
                    result = 1;
                    break;
                case ControllerTypeEnum.XboxOne:
                    result = 2;
                    break;
                case ControllerTypeEnum.XboxOneX:
                    result = 5;
                    break;
                case ControllerTypeEnum.XboxElite:
                    result = 3;
                    break;
                case ControllerTypeEnum.XboxElite2:
                    result = 4;
                    break;
                case ControllerTypeEnum.SonyDualshock4USB:
                    result = 23;
                    break;
                case ControllerTypeEnum.SonyDualshock4BT:
                    result = 24;
                    break;
                case ControllerTypeEnum.SonyDualSenseUSB:
                    result = 25;
                    break;
                case ControllerTypeEnum.SonyDualSenseBT:
                    result = 26;
                    break;
                case ControllerTypeEnum.SonyDualshock3:
                    result = 20;
                    break;
                case ControllerTypeEnum.SonyDualshock3Adapter:
                    result = 22;
                    break;
                case ControllerTypeEnum.SonyPs3Navigation:
                    result = 21;
                    break;
                case ControllerTypeEnum.NintendoSwitchPro:
                    result = 48;
                    break;
                case ControllerTypeEnum.SNES:
                    result = 40;
                    break;
                case ControllerTypeEnum.FlydigiApex1:
                    result = 80;
                    break;
                case ControllerTypeEnum.FlydigiApex2:
                    result = 81;
                    break;
                case ControllerTypeEnum.FlydigiVader2:
                    result = 82;
                    break;
                case ControllerTypeEnum.FlydigiVader2Pro:
                    result = 83;
                    break;
                case ControllerTypeEnum.RazerRaijuMobile:
                    result = 204;
                    break;
                case ControllerTypeEnum.Generic12B:
                    result = 60;
                    break;
                case ControllerTypeEnum.Generic13B:
                    result = 61;
                    break;
                case ControllerTypeEnum.Generic14B:
                    result = 62;
                    break;
                case ControllerTypeEnum.Generic12BDualTrigger:
                    result = 70;
                    break;
                case ControllerTypeEnum.SNESNso:
                    result = 55;
                    break;
                case ControllerTypeEnum.NESNsoWestL:
                    result = 51;
                    break;
                case ControllerTypeEnum.NESNsoWestR:
                    result = 52;
                    break;
                case ControllerTypeEnum.NESNsoJapanL:
                    result = 53;
                    break;
                case ControllerTypeEnum.NESNsoJapanR:
                    result = 54;
                    break;
                case ControllerTypeEnum.SwitchOnlineN64:
                    result = 56;
                    break;
                case ControllerTypeEnum.SegaNso:
                    result = 57;
                    break;
                case ControllerTypeEnum.WiiRemote:
                    result = 43;
                    break;
                case ControllerTypeEnum.WiiClassic:
                    result = 45;
                    break;
                case ControllerTypeEnum.WiiUPro:
                    result = 46;
                    break;
                case ControllerTypeEnum.WiiNunchuk:
                    result = 44;
                    break;
                case ControllerTypeEnum.NintendoSwitchWired:
                    result = 47;
                    break;
                case ControllerTypeEnum.NintendoSwitchJoyConL:
                    result = 49;
                    break;
                case ControllerTypeEnum.NintendoSwitchJoyConR:
                    result = 50;
                    break;
                case ControllerTypeEnum.NVidiaShield:
                    result = 160;
                    break;
                case ControllerTypeEnum.NVidiaShield2:
                    result = 161;
                    break;
                case ControllerTypeEnum.GoogleStadia:
                    result = 180;
                    break;
                case ControllerTypeEnum.Logitech:
                    result = 200;
                    break;
                case ControllerTypeEnum.Steam:
                    result = 140;
                    break;
                case ControllerTypeEnum.GameCube:
                    result = 41;
                    break;
                case ControllerTypeEnum.GameCubeMayFlash:
                    result = 42;
                    break;
                case ControllerTypeEnum.Azeron:
                    result = 100;
                    break;
                case ControllerTypeEnum._8BitDo:
                    result = 203;
                    break;
                case ControllerTypeEnum.Ipega9023:
                    result = 120;
                    break;
                case ControllerTypeEnum.PowerAMOGAXP5AP:
                    result = 202;
                    break;
                case ControllerTypeEnum.AzeronCyborg:
                    result = 101;
                    break;
                case ControllerTypeEnum.ThrustmasterDA4:
                    result = 201;
                    break;
                case ControllerTypeEnum.EngineController:
                    // uint.MaxValue shifted right by four is 268435455. The reverse switch matches
                    // that decimal literal, so the two must change together.
                    result = uint.MaxValue >> 4;
                    break;
                // special
                case ControllerTypeEnum.Keyboard:
                    // The four keyboard and mouse codes are the consecutive values 2147483648 to
                    // 2147483651, in the order Keyboard, Mouse, Consumer, System. They lie far
                    // above every gamepad code.
                    result = 2147483648u;
                    break;
                case ControllerTypeEnum.Consumer:
                    result = 2147483650u;
                    break;
                case ControllerTypeEnum.System:
                    result = 2147483651u;
                    break;
                case ControllerTypeEnum.Mouse:
                    result = 2147483649u;
                    break;
                case ControllerTypeEnum.HID:
                    // HID takes the largest uint value, and the reverse switch maps uint.MaxValue
                    // back to HID.
                    result = uint.MaxValue;
                    break;
                // Unlisted members keep the initial 0.
                default:
                    break;
            }

            return result;
        }

        public static LEDSupportedDevice? ConvertEnumToLEDSupportedType(this ControllerTypeEnum ct)
        {
            // Starts as null, which is what every unmatched or explicitly listed model without an
            // LED group returns. Several models collapse into one group: all four Switch types
            // give Nintendo, the seven online-service pads give NintendoOnline, and all three
            // keyboard kinds give Keyboards.
            LEDSupportedDevice? result = null;

            switch (ct)
            {
                case ControllerTypeEnum.SonyDualshock4BT:
                case ControllerTypeEnum.SonyDualshock4USB:
                    result = LEDSupportedDevice.DualShock4;
                    break;

                case ControllerTypeEnum.SonyDualSenseUSB:
                case ControllerTypeEnum.SonyDualSenseBT:
                    result = LEDSupportedDevice.DualSense;
                    break;

                case ControllerTypeEnum.SonyPs3Navigation:
                    result = LEDSupportedDevice.PS3Navigation;
                    break;

                case ControllerTypeEnum.SonyDualshock3:
                case ControllerTypeEnum.SonyDualshock3Adapter:
                    result = LEDSupportedDevice.DualShock3;
                    break;

                case ControllerTypeEnum.NintendoSwitchPro:
                case ControllerTypeEnum.NintendoSwitchWired:
                case ControllerTypeEnum.NintendoSwitchJoyConL:
                case ControllerTypeEnum.NintendoSwitchJoyConR:
                    result = LEDSupportedDevice.Nintendo;
                    break;

                case ControllerTypeEnum.SNESNso:
                case ControllerTypeEnum.NESNsoWestL:
                case ControllerTypeEnum.NESNsoWestR:
                case ControllerTypeEnum.NESNsoJapanL:
                case ControllerTypeEnum.NESNsoJapanR:
                case ControllerTypeEnum.SwitchOnlineN64:
                case ControllerTypeEnum.SegaNso:
                    result = LEDSupportedDevice.NintendoOnline;
                    break;

                case ControllerTypeEnum.Steam:
                    result = LEDSupportedDevice.Steam;
                    break;

                // Only the second Elite gets a group. XboxElite is in the list below that leaves
                // the result null.
                case ControllerTypeEnum.XboxElite2:
                    result = LEDSupportedDevice.XBoxElite2;
                    break;

                case ControllerTypeEnum.XboxOne:
                case ControllerTypeEnum.XboxOneX:
                    result = LEDSupportedDevice.XBoxOneSX;
                    break;

                case ControllerTypeEnum.FlydigiApex1:
                case ControllerTypeEnum.FlydigiApex2:
                case ControllerTypeEnum.FlydigiVader2:
                case ControllerTypeEnum.FlydigiVader2Pro:
                    result = LEDSupportedDevice.Flydigi;
                    break;

                case ControllerTypeEnum.Keyboard:
                case ControllerTypeEnum.Consumer:
                case ControllerTypeEnum.System:
                    result = LEDSupportedDevice.Keyboards;
                    break;

                case ControllerTypeEnum.Mouse:
                    result = LEDSupportedDevice.Mice;
                    break;

                // These cases leave the result null, the same outcome the default branch produces
                // for any other member.
                case ControllerTypeEnum.XboxElite:
                case ControllerTypeEnum.GoogleStadia:
                case ControllerTypeEnum.Logitech:
                case ControllerTypeEnum.GameCube:
                case ControllerTypeEnum.GameCubeMayFlash:
                case ControllerTypeEnum.Azeron:
                case ControllerTypeEnum.NVidiaShield:
                case ControllerTypeEnum.NVidiaShield2:
                case ControllerTypeEnum._8BitDo:
                case ControllerTypeEnum.Ipega9023:
                case ControllerTypeEnum.PowerAMOGAXP5AP:
                case ControllerTypeEnum.AzeronCyborg:
                case ControllerTypeEnum.ThrustmasterDA4:
                case ControllerTypeEnum.SNES:
                case ControllerTypeEnum.WiiRemote:
                case ControllerTypeEnum.WiiUPro:
                case ControllerTypeEnum.WiiNunchuk:
                case ControllerTypeEnum.WiiClassic:
                case ControllerTypeEnum.Generic12B:
                case ControllerTypeEnum.RazerRaijuMobile:
                case ControllerTypeEnum.Generic13B:
                case ControllerTypeEnum.Generic14B:
                case ControllerTypeEnum.Generic12BDualTrigger:

                    break;

                default:
                    break;
            }

            return result;
        }

        public static ulong ConvertEnumToStatsType(this ControllerTypeEnum ct)
        {
            // Each device group gets a single-bit flag, and anything unlisted gets 0, such as
            // Unknown, HID, EngineController and _8BitDo. Distinct groups use distinct bits, so
            // several flags can be OR-ed into a mask, but models that share a bit cannot be told
            // apart. For example, Mouse (1) and Keyboard (2) together give 3, and XboxOne and
            // XboxOneX both give 8.
            ulong result = 0;
            switch (ct)
            {
                case ControllerTypeEnum.Xbox360:
                    result = 0b10000;
                    break;
                case ControllerTypeEnum.XboxOne:
                case ControllerTypeEnum.XboxOneX:
                    result = 0b1000;
                    break;
                case ControllerTypeEnum.XboxElite:
                case ControllerTypeEnum.XboxElite2:
                    result = 0b100;
                    break;
                case ControllerTypeEnum.SonyDualshock4USB:
                case ControllerTypeEnum.SonyDualshock4BT:
                    result = 0b100000;
                    break;
                case ControllerTypeEnum.SonyDualSenseUSB:
                case ControllerTypeEnum.SonyDualSenseBT:
                    // DualSense uses bit 15, between Azeron (bit 14) and NVidia Shield (bit 16),
                    // so bit position does not follow the order of the cases.
                    result = 0b1000000000000000;
                    break;
                case ControllerTypeEnum.SonyDualshock3:
                case ControllerTypeEnum.SonyDualshock3Adapter:
                    result = 0b1000000;
                    break;
                case ControllerTypeEnum.SonyPs3Navigation:
                    result = 0b10000000;
                    break;
                case ControllerTypeEnum.NintendoSwitchPro:
                case ControllerTypeEnum.NintendoSwitchWired:
                    result = 0b1000000000;
                    break;
                case ControllerTypeEnum.NintendoSwitchJoyConL:
                case ControllerTypeEnum.NintendoSwitchJoyConR:
                    result = 0b100000000;
                    break;
                case ControllerTypeEnum.GoogleStadia:
                    result = 0b10000000000;
                    break;
                case ControllerTypeEnum.Logitech:
                    result = 0b100000000000;
                    break;
                case ControllerTypeEnum.Steam:
                    result = 0b1000000000000;
                    break;
                case ControllerTypeEnum.GameCube:
                case ControllerTypeEnum.GameCubeMayFlash:
                    result = 0b10000000000000;
                    break;
                case ControllerTypeEnum.Azeron:
                case ControllerTypeEnum.AzeronCyborg:
                    result = 0b100000000000000;
                    break;
                case ControllerTypeEnum.NVidiaShield:
                case ControllerTypeEnum.NVidiaShield2:
                    result = 0b10000000000000000;
                    break;
                // Ipega, PowerA MOGA and Razer Raiju share one bit, so statistics cannot separate
                // them.
                case ControllerTypeEnum.Ipega9023:
                case ControllerTypeEnum.PowerAMOGAXP5AP:
                case ControllerTypeEnum.RazerRaijuMobile:
                    result = 0b100000000000000000;
                    break;
                case ControllerTypeEnum.ThrustmasterDA4:
                    result = 0b100000000000000000000;
                    break;
                case ControllerTypeEnum.Generic12B:
                case ControllerTypeEnum.Generic13B:
                case ControllerTypeEnum.Generic14B:
                case ControllerTypeEnum.Generic12BDualTrigger:
                    result = 0b10000000000000000000;
                    break;
                case ControllerTypeEnum.SNES:
                    result = 0b1000000000000000000;
                    break;
                case ControllerTypeEnum.WiiRemote:
                case ControllerTypeEnum.WiiUPro:
                case ControllerTypeEnum.WiiNunchuk:
                case ControllerTypeEnum.WiiClassic:
                    result = 0b1000000000000000000000;
                    break;
                case ControllerTypeEnum.FlydigiApex1:
                case ControllerTypeEnum.FlydigiApex2:
                case ControllerTypeEnum.FlydigiVader2:
                case ControllerTypeEnum.FlydigiVader2Pro:
                    result = 0b10000000000000000000000;
                    break;
                case ControllerTypeEnum.SNESNso:
                case ControllerTypeEnum.NESNsoWestL:
                case ControllerTypeEnum.NESNsoWestR:
                case ControllerTypeEnum.NESNsoJapanL:
                case ControllerTypeEnum.NESNsoJapanR:
                case ControllerTypeEnum.SwitchOnlineN64:
                case ControllerTypeEnum.SegaNso:
                    result = 0b100000000000000000000000;
                    break;
                // All three keyboard kinds share the value 2, and Mouse alone uses 1.
                case ControllerTypeEnum.Keyboard:
                case ControllerTypeEnum.Consumer:
                case ControllerTypeEnum.System:
                    result = 0b10;
                    break;
                case ControllerTypeEnum.Mouse:
                    result = 0b1;
                    break;
                default:
                    break;
            }

            return result;
        }

        public static ControllerTypeEnum ConvertPhysicalTypeToEnum(this ControllerTypeEnum ct, uint physicalType)
        {
            // The receiver ct is never read, and the result depends only on physicalType;
            // ConvertPhysicalTypesToEnums calls this method on Unknown. For example, 140 gives
            // Steam, and Steam.ConvertEnumToPhysicalType() gives 140 again.
            switch (physicalType)
            {
                case 1:
                    return ControllerTypeEnum.Xbox360;
                case 2:
                    return ControllerTypeEnum.XboxOne;
                case 5:
                    return ControllerTypeEnum.XboxOneX;
                case 3:
                    return ControllerTypeEnum.XboxElite;
                case 4:
                    return ControllerTypeEnum.XboxElite2;

                case 23:
                    return ControllerTypeEnum.SonyDualshock4USB;
                case 24:
                    return ControllerTypeEnum.SonyDualshock4BT;
                case 25:
                    return ControllerTypeEnum.SonyDualSenseUSB;
                case 26:
                    return ControllerTypeEnum.SonyDualSenseBT;
                case 20:
                    return ControllerTypeEnum.SonyDualshock3;
                case 22:
                    return ControllerTypeEnum.SonyDualshock3Adapter;
                case 21:
                    return ControllerTypeEnum.SonyPs3Navigation;
                case 48:
                    return ControllerTypeEnum.NintendoSwitchPro;
                case 40:
                    return ControllerTypeEnum.SNES;
                case 80:
                    return ControllerTypeEnum.FlydigiApex1;
                case 81:
                    return ControllerTypeEnum.FlydigiApex2;
                case 82:
                    return ControllerTypeEnum.FlydigiVader2;
                case 83:
                    return ControllerTypeEnum.FlydigiVader2Pro;

                case 204:
                    return ControllerTypeEnum.RazerRaijuMobile;

                case 60:
                    return ControllerTypeEnum.Generic12B;

                case 61:
                    return ControllerTypeEnum.Generic13B;

                case 62:
                    return ControllerTypeEnum.Generic14B;

                case 70:
                    return ControllerTypeEnum.Generic12BDualTrigger;

                case 55:
                    return ControllerTypeEnum.SNESNso;
                case 51:
                    return ControllerTypeEnum.NESNsoWestL;
                case 52:
                    return ControllerTypeEnum.NESNsoWestR;
                case 53:
                    return ControllerTypeEnum.NESNsoJapanL;
                case 54:
                    return ControllerTypeEnum.NESNsoJapanR;
                case 56:
                    return ControllerTypeEnum.SwitchOnlineN64;
                case 57:
                    return ControllerTypeEnum.SegaNso;
                case 43:
                    return ControllerTypeEnum.WiiRemote;
                case 45:
                    return ControllerTypeEnum.WiiClassic;
                case 46:
                    return ControllerTypeEnum.WiiUPro;
                case 44:
                    return ControllerTypeEnum.WiiNunchuk;
                case 47:
                    return ControllerTypeEnum.NintendoSwitchWired;
                case 49:
                    return ControllerTypeEnum.NintendoSwitchJoyConL;
                case 50:
                    return ControllerTypeEnum.NintendoSwitchJoyConR;
                case 160:
                    return ControllerTypeEnum.NVidiaShield;
                case 161:
                    return ControllerTypeEnum.NVidiaShield2;
                case 180:
                    return ControllerTypeEnum.GoogleStadia;
                case 200:
                    return ControllerTypeEnum.Logitech;
                case 140:
                    return ControllerTypeEnum.Steam;
                case 41:
                    return ControllerTypeEnum.GameCube;
                case 42:
                    return ControllerTypeEnum.GameCubeMayFlash;
                case 100:
                    return ControllerTypeEnum.Azeron;
                case 101:
                    return ControllerTypeEnum.AzeronCyborg;

                case 203:
                    return ControllerTypeEnum._8BitDo;

                case 120:
                    return ControllerTypeEnum.Ipega9023;

                case 202:
                    return ControllerTypeEnum.PowerAMOGAXP5AP;

                case 201:
                    return ControllerTypeEnum.ThrustmasterDA4;
                // This literal equals uint.MaxValue >> 4 in ConvertEnumToPhysicalType.
                case 268435455:
                    return ControllerTypeEnum.EngineController;

                // special
                case 2147483648u:
                    // These four codes must stay equal to the ones ConvertEnumToPhysicalType
                    // assigns. Mouse is 2147483649, between Keyboard and Consumer.
                    return ControllerTypeEnum.Keyboard;
                case 2147483650u:
                    return ControllerTypeEnum.Consumer;
                case 2147483651u:
                    return ControllerTypeEnum.System;
                case 2147483649u:
                    return ControllerTypeEnum.Mouse;
                case uint.MaxValue:
                    return ControllerTypeEnum.HID;
                default:
                    // Any unmatched code, including the 0 produced for an unlisted member, comes
                    // back as Unknown, so this conversion has no failing input.
                    return ControllerTypeEnum.Unknown;
            }
        }

        public static string GetLetter(this ControllerTypeEnum ct)
        {
            // Returns G for gamepads, K for a standard keyboard, C for consumer, S for system and
            // M for mouse. Unknown, HID and the two Max values get the empty string. IsGamepad is
            // tested first, but it excludes every later case, so the order of tests does not
            // change the result.
            return
                ct.IsGamepad() ? "G" :
                ct.IsKeyboardStandart() ? "K" :
                ct.IsConsumer() ? "C" :
                ct.IsSystem() ? "S" :
                ct.IsMouse() ? "M" : "";
        }

        public static string GetDescription(this ControllerTypeEnum ct)
        {
            // Returns fixed English display text. Members without a case return the empty string,
            // such as EngineController, SNESNso, the NES, N64 and Sega online pads, and the Max
            // values. GameCube and GameCubeMayFlash both read "GameCube".
            switch(ct)
            {
                case ControllerTypeEnum.Unknown:
                    return "Unknown";
                case ControllerTypeEnum.Xbox360:
                    return "Xbox 360";
                case ControllerTypeEnum.XboxOne:
                    return "Xbox One";
                case ControllerTypeEnum.XboxOneX:
                    return "Xbox One X";
                case ControllerTypeEnum.XboxElite:
                    return "Xbox Elite";
                case ControllerTypeEnum.XboxElite2:
                    return "Xbox Elite 2";
                case ControllerTypeEnum.SonyDualshock4USB:
                    return "DualShock 4 USB";
                case ControllerTypeEnum.SonyDualshock4BT:
                    return "DualShock 4 BT";
                case ControllerTypeEnum.SonyDualSenseUSB:
                    return "DualSense USB";
                case ControllerTypeEnum.SonyDualSenseBT:
                    return "DualSense BT";
                case ControllerTypeEnum.SonyDualshock3:
                    return "DualShock 3";
                case ControllerTypeEnum.SonyDualshock3Adapter:
                    return "DualShock 3 Adapter";
                case ControllerTypeEnum.SonyPs3Navigation:
                    return "PS3 Navigation";
                case ControllerTypeEnum.NintendoSwitchPro:
                    return "Nintendo Switch Pro";
                case ControllerTypeEnum.NintendoSwitchWired:
                    return "Nintendo Switch Wired";
                case ControllerTypeEnum.NintendoSwitchJoyConL:
                    return "Nintendo Switch Joy-Con L";
                case ControllerTypeEnum.NintendoSwitchJoyConR:
                    return "Nintendo Switch Joy-Con R";
                case ControllerTypeEnum.NVidiaShield:
                    return "NVidia Shield 2015";
                case ControllerTypeEnum.NVidiaShield2:
                    return "NVidia Shield 2017";
                case ControllerTypeEnum.GoogleStadia:
                    return "Google Stadia";
                case ControllerTypeEnum.Logitech:
                    return "Logitech";
                case ControllerTypeEnum.Steam:
                    return "Steam";
                case ControllerTypeEnum.GameCube:
                case ControllerTypeEnum.GameCubeMayFlash:
                    return "GameCube";
                case ControllerTypeEnum.Azeron:
                    return "Azeron";
                case ControllerTypeEnum.AzeronCyborg:
                    return "Azeron Cyborg";

                case ControllerTypeEnum._8BitDo:
                    return "8BitDo";

                case ControllerTypeEnum.Ipega9023:
                    return "Ipega";

                case ControllerTypeEnum.Generic12B:
                    return "Generic 12B";

                case ControllerTypeEnum.Generic12BDualTrigger:
                    return "Generic 12B Dual Trigger";

                case ControllerTypeEnum.Generic13B:
                    return "Generic 13B";

                case ControllerTypeEnum.Generic14B:
                    return "Generic 14B";

                case ControllerTypeEnum.RazerRaijuMobile:
                    return "Razer Raiju Mobile";

                case ControllerTypeEnum.PowerAMOGAXP5AP:
                    return "PowerA MOGA XP5-X Plus";

                case ControllerTypeEnum.ThrustmasterDA4:
                    return "Thrustmaster Dual Analog 4";

                case ControllerTypeEnum.SNES:
                    return "SNES";

                case ControllerTypeEnum.FlydigiApex1:
                    return "Flydigi Apex 1";
                case ControllerTypeEnum.FlydigiApex2:
                    return "Flydigi Apex 2";
                case ControllerTypeEnum.FlydigiVader2:
                    return "Flydigi Vader 2";
                case ControllerTypeEnum.FlydigiVader2Pro:
                    return "Flydigi Vader 2 Pro";
                case ControllerTypeEnum.WiiRemote:
                    return "WiiRemote";
                case ControllerTypeEnum.WiiUPro:
                    return "WiiUPro";
                case ControllerTypeEnum.WiiNunchuk:
                    return "WiiNunchuk";
                case ControllerTypeEnum.WiiClassic:
                    return "WiiClassic";
                case ControllerTypeEnum.Keyboard:
                    return "Keyboard";

                case ControllerTypeEnum.Consumer:
                    return "Consumer";

                case ControllerTypeEnum.System:
                    return "System";

                case ControllerTypeEnum.Mouse:
                    return "Mouse";

                case ControllerTypeEnum.HID:
                    return "HID compatible";

                default:
                    return "";
            }
        }

        public static ControllerTypeEnum[] ConvertPhysicalTypesToEnums(this ControllerTypeEnum ct, uint[] array)
        {
            // The receiver ct is ignored. The output has the same length and order as the input,
            // and every unrecognised code becomes Unknown. A null array throws on array.Length,
            // and an empty array gives an empty result. For example, {2, 0, 140} gives {XboxOne,
            // Unknown, Steam}.
            ControllerTypeEnum[] result = new ControllerTypeEnum[array.Length];

            for(int i = 0; i < array.Length; i++)
            {
                result[i] = ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(array[i]);
            }

            return result;
        }

        public static uint[] ConvertEnumsToPhysicalTypes(this ControllerTypeEnum[] array)
        {
            // Element-wise inverse of ConvertPhysicalTypesToEnums, keeping length and order.
            // Members without a code become 0, and a null array throws on Length.
            uint[] result = new uint[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                result[i] = array[i].ConvertEnumToPhysicalType();
            }

            return result;
        }

        public static uint[] ConvertEnumsToPhysicalTypes(this IEnumerable<ControllerTypeEnum> collection)
            => collection.ToArray().ConvertEnumsToPhysicalTypes();

        public static string GetFriendlyName(this ControllerTypeEnum ct)
        {
            // Delegates to TryGetDescription from the imported extension-method namespace. It does
            // not use GetDescription's switch.
            return ct.TryGetDescription();
        }

        public static ControllerFamily GetControllerFamily(this ControllerTypeEnum ct)
        {
            // Checks keyboard kinds first, then mouse, then gamepad. HID, Unknown, MaxKeyboard and
            // MaxMouse pass none of these tests and fall through to Unknown.
            if (ct.IsAnyKeyboardTypes())
                return ControllerFamily.Keyboard;
            if (ct.IsMouse())
                return ControllerFamily.Mouse;
            if (ct.IsGamepad())
                return ControllerFamily.Gamepad;

            return ControllerFamily.Unknown;
        }

        public static ControllerTypeEnum GetFirstOfFamily(this IEnumerable<ControllerTypeEnum> array, ControllerFamily family)
        {
            // Walks the sequence in order and stops at the first element whose family matches, so
            // later elements are never enumerated. A null sequence throws when the loop starts.
            foreach (ControllerTypeEnum ct in array)
            {
                if (ct.GetControllerFamily() == family)
                    return ct;
            }

            // No match also returns Unknown. When family is ControllerFamily.Unknown, {HID, Steam}
            // gives HID while {Steam} gives Unknown, and a returned Unknown member looks the same
            // as no match.
            return ControllerTypeEnum.Unknown;
        }
    }
}
