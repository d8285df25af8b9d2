/*
 * Translates physical controller buttons into virtual controller slot indices, and builds small
 * byte-code fragments for macro scripts. GetGamepadButtonIndex keeps no state: it picks a slot
 * from the button and a series of controller-type predicates, and returns -1 when that pair has no
 * slot. Each byte-code builder emits an opcode taken from Command followed by its operand bytes.
 * The larger builders join several such arrays in a fixed order with SelectMany, so the order of
 * fragments in the list is their order in the output. The bitmask helpers list the set bit
 * positions of a 16-bit mask and pick the lowest one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns the virtual slot for button on controllerType, or -1 when that pair is
        /// unsupported. Within a case, several independent if blocks can run with no else between
        /// them, so when more than one condition holds, the last assignment wins. Setting
        /// anyEngineControllerType makes every engine-controller branch match, whatever
        /// controllerType is.
        /// </summary>
        public static int GetGamepadButtonIndex(GamepadButton button, ControllerType controllerType, bool isTiltMode, bool onlyHardware = false, bool anyEngineControllerType = false)
        {
            // isSupport, not the index, decides the result: every branch that picks a slot sets
            // both together, and the return at the end ignores the index while this stays false.
            var isSupport = false;
            // Starts at -1, so a button the switch does not list, or a case whose conditions all
            // fail, ends with the -1 result.
            var virtualControllerButtonIdx = -1;
            switch (button)
            {
                // Buttons 1 to 9 map to slots 0 to 8 on every controller type, with no predicate
                // checked.
                case GamepadButton.BUTTON_1:
                    virtualControllerButtonIdx = 0;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_2:
                    virtualControllerButtonIdx = 1;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_3:
                    virtualControllerButtonIdx = 2;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_4:
                    virtualControllerButtonIdx = 3;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_5:
                    virtualControllerButtonIdx = 4;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_6:
                    virtualControllerButtonIdx = 5;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_7:
                    virtualControllerButtonIdx = 6;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_8:
                    virtualControllerButtonIdx = 7;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_9:
                    virtualControllerButtonIdx = 8;
                    isSupport = true;
                    break;
                case GamepadButton.BUTTON_10:
                    // BUTTON_10 takes slot 9 except on IsSteam types, where slot 9 goes to
                    // BTN_TRACKPAD_2_CLICK further down.
                    if (!controllerType.IsSteam())
                    {
                        virtualControllerButtonIdx = 9;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_11:
                    // This is exact equality with the single enum value
                    // ControllerType.NintendoSwitch, not the IsNintendoSwitch predicate used for
                    // BUTTON_12, so only that one value is excluded.
                    if (controllerType != ControllerType.NintendoSwitch)
                    {
                        virtualControllerButtonIdx = 10;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_12:
                    // Both if blocks in this case assign slot 11, so their order does not matter
                    // here; BTN_TRACKPAD_1_CLICK uses the same slot 11 on its own list of types.
                    if (controllerType.IsNintendoSwitch())
                    {
                        virtualControllerButtonIdx = 11;
                        isSupport = true;
                    }
                    // Each listed predicate, or anyEngineControllerType, also gives slot 11; a
                    // type matching neither this list nor IsNintendoSwitch gets -1 for BUTTON_12.
                    if (
                        controllerType.IsGoogle() ||
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsGeneric14B() ||
                        controllerType.IsSwitchOnlineN64() ||
                        controllerType.IsSega() ||
                        controllerType.IsGameSirG7() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 11;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_13:
                    // Listed types get slot 20, but the next block can overwrite it with 12. For
                    // example, an IsGoogle type with anyEngineControllerType set ends at 12, not
                    // 20.
                    if (
                        controllerType.IsGoogle() ||
                        controllerType.IsAnySonyDualSense() ||
                        controllerType.IsXboxOneX() ||
                        controllerType.IsRazerWolverine2() ||
                        controllerType.IsNVidiaShield() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsGameSirG7()
                        || controllerType.IsSteamDeck()
                    ) //SteamGamepad consuming XInput for button 13 on S and D
                    {
                        virtualControllerButtonIdx = 20;
                        isSupport = true;
                    }
                    if (
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 12;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_14:
                    // For BUTTON_14 and BUTTON_15, the first block gives the engine-style slot
                    // (one less than the button number) and the second gives 21 or 22; the second
                    // wins when both hold.
                    if (
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 13;
                        isSupport = true;
                    }

                    if (controllerType.IsFlydigi() ||
                        controllerType.IsSwitchOnlineN64() ||
                        controllerType.IsGameSirG7() ||
                        controllerType.IsSonyDualSenseEdge() ||
                        controllerType.IsSteamDeck()
                    )
                    {
                        virtualControllerButtonIdx = 21;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_15:
                    if (
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 14;
                        isSupport = true;
                    }

                    if (controllerType.IsFlydigi() ||
                        controllerType.IsSwitchOnlineN64() ||
                        controllerType.IsSonyDualSenseEdge() ||
                        controllerType.IsSteamDeck()
                    )
                    {
                        virtualControllerButtonIdx = 22;
                        isSupport = true;
                    }
                    break;
                // BUTTON_16 and BUTTON_17 use slots 23 and 24 in opposite orders: IsFlydigi gives
                // 24 then 23, and IsSonyDualSenseEdge gives 23 then 24. IsSonyDualSenseEdge is
                // checked last, so it wins if both predicates ever hold.
                case GamepadButton.BUTTON_16:
                    if (
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 15;
                        isSupport = true;
                    }

                    if (controllerType.IsFlydigi())
                    {
                        virtualControllerButtonIdx = 24;
                        isSupport = true;
                    }

                    if (controllerType.IsSonyDualSenseEdge())
                    {
                        virtualControllerButtonIdx = 23;
                        isSupport = true;
                    }
                    break;
                // For BUTTON_17 to BUTTON_20, engine controllers get slots 16 to 19, one less than
                // the button number. The engine branches keep that pattern from BUTTON_12 through
                // BUTTON_26.
                case GamepadButton.BUTTON_17:
                    if (
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 16;
                        isSupport = true;
                    }

                    // IsAnyAzeron types map BUTTON_17 to BUTTON_20 onto slots 20 to 23 in order.
                    // Because these blocks come after the engine block, they override it when both
                    // match.
                    if (controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 20;
                        isSupport = true;
                    }

                    if (controllerType.IsFlydigi())
                    {
                        virtualControllerButtonIdx = 23;
                        isSupport = true;
                    }

                    if (controllerType.IsSonyDualSenseEdge())
                    {
                        virtualControllerButtonIdx = 24;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_18:
                    if (
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 17;
                        isSupport = true;
                    }

                    if (controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 21;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_19:
                    if (
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 18;
                        isSupport = true;
                    }

                    if (controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 22;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_20:
                    if (
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 19;
                        isSupport = true;
                    }

                    if (controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 23; //Left Paddle
                        isSupport = true;
                    }
                    break;
                // From BUTTON_21 to BUTTON_26, IsDarkWalkerShotPad types share the engine slots 20
                // to 25.
                case GamepadButton.BUTTON_21:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 20;
                        isSupport = true;
                    }

                    // This is IsAzeron, a separate predicate from the IsAnyAzeron used for buttons
                    // 17 to 20; BUTTON_21 and BUTTON_22 take slots 24 and 25 only when it holds.
                    if (controllerType.IsAzeron())
                    {
                        virtualControllerButtonIdx = 24; // Right Paddle
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_22:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 21;
                        isSupport = true;
                    }

                    if (controllerType.IsAzeron())
                    {
                        virtualControllerButtonIdx = 25; // Circle Enchancer
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_23:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 22;
                        isSupport = true;
                    }

                    // IsAzeronCyborg types use a non-sequential layout for buttons 23 to 27: slots
                    // 17, 26, 27, 24 and 25. Slots 26 and 27 are the ones the trigger cases below
                    // assign to types outside IsAnyAzeron.
                    if (controllerType.IsAzeronCyborg())
                    {
                        virtualControllerButtonIdx = 17; // View
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_24:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 23;
                        isSupport = true;
                    }

                    if (controllerType.IsAzeronCyborg())
                    {
                        virtualControllerButtonIdx = 26; // Left Paddle
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_25:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 24;
                        isSupport = true;
                    }

                    if (controllerType.IsAzeronCyborg())
                    {
                        virtualControllerButtonIdx = 27;
                        isSupport = true;
                    }
                    break;
                case GamepadButton.BUTTON_26:
                    if (
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 25;
                        isSupport = true;
                    }

                    if (controllerType.IsAzeronCyborg())
                    {
                        virtualControllerButtonIdx = 24;
                        isSupport = true;
                    }
                    break;
                // BUTTON_27 is mapped only for IsAzeronCyborg; every other type gets -1.
                case GamepadButton.BUTTON_27:
                    if (controllerType.IsAzeronCyborg())
                    {
                        virtualControllerButtonIdx = 25;
                        isSupport = true;
                    }

                    break;
                // D-pad directions always take slots 28 to 31, the top of the 0–31 range that
                // onlyHardware keeps.
                case GamepadButton.BTN_DPAD_UP:
                    virtualControllerButtonIdx = 28;
                    isSupport = true;
                    break;
                case GamepadButton.BTN_DPAD_DOWN:
                    virtualControllerButtonIdx = 29;
                    isSupport = true;
                    break;
                case GamepadButton.BTN_DPAD_LEFT:
                    virtualControllerButtonIdx = 30;
                    isSupport = true;
                    break;
                case GamepadButton.BTN_DPAD_RIGHT:
                    virtualControllerButtonIdx = 31;
                    isSupport = true;
                    break;
                // Triggers take slots 26 and 27 on every type except those matching IsAnyAzeron.
                case GamepadButton.BTN_LEFT_TRIGGER:
                {
                    if (!controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 26;
                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_RIGHT_TRIGGER:
                {
                    if (!controllerType.IsAnyAzeron())
                    {
                        virtualControllerButtonIdx = 27;
                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                {
                    // The outer list decides whether the paddle is supported at all; the inner
                    // chain only picks the slot. The IsFlydigi branch and the final else both give
                    // 12, so every listed type except the engine controllers (slot 28) lands on
                    // 12.
                    if (
                        controllerType.IsAnyXboxElite() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsNintendoSwitchJoyCon() ||
                        controllerType.IsGeneric12BDualTrigger() ||
                        controllerType.IsGameSirG7() ||
                        controllerType.IsSteamDeck() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        if (controllerType.IsFlydigi())
                        {
                            virtualControllerButtonIdx = 12; //lt
                        }
                        else if (controllerType.IsEngineControllerControlPad() ||
                                 anyEngineControllerType)
                        {
                            virtualControllerButtonIdx = 28; // Left Upper Paddle
                        }
                        else
                        {
                            virtualControllerButtonIdx = 12; //lt
                        }

                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                {
                    // Mirrors the left upper paddle: slot 13, or 29 for engine controllers.
                    if (
                        controllerType.IsAnyXboxElite() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsNintendoSwitchJoyCon() ||
                        controllerType.IsGeneric12BDualTrigger() ||
                        controllerType.IsGameSirG7() ||
                        controllerType.IsSteamDeck() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        if (controllerType.IsFlydigi())
                        {
                            virtualControllerButtonIdx = 13; //rt
                        }
                        else if (controllerType.IsEngineControllerControlPad() ||
                                 anyEngineControllerType)
                        {
                            virtualControllerButtonIdx = 29; //Right Upper Paddle
                        }
                        else
                        {
                            virtualControllerButtonIdx = 13; //rt
                        }

                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                {
                    // Lower paddles use a different list from the upper ones: it adds IsAnySteam
                    // and IsNVidiaShield2015 and does not name IsGeneric12BDualTrigger,
                    // IsGameSirG7 or IsSteamDeck. IsNVidiaShield2015 is tested first and takes
                    // slot 12, the slot the left upper paddle uses on other types; engine
                    // controllers take 30, and the rest take 14.
                    if (
                        controllerType.IsAnyXboxElite() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsNintendoSwitchJoyCon() ||
                        controllerType.IsAnySteam() ||
                        controllerType.IsNVidiaShield2015() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        if (controllerType.IsNVidiaShield2015())
                        {
                            virtualControllerButtonIdx = 12; //lt
                        }
                        else if (controllerType.IsFlydigi())
                        {
                            virtualControllerButtonIdx = 14; //lt lower
                        }
                        else if (controllerType.IsEngineControllerControlPad() ||
                                 anyEngineControllerType)
                        {
                            virtualControllerButtonIdx = 30; // Left Lower Paddle
                        }
                        else
                        {
                            virtualControllerButtonIdx = 14; //lt
                        }

                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                {
                    // Same structure as the left lower paddle: 13 for IsNVidiaShield2015, 31 for
                    // engine controllers, and 15 otherwise.
                    if (
                        controllerType.IsAnyXboxElite() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsNintendoSwitchJoyCon() ||
                        controllerType.IsAnySteam() ||
                        controllerType.IsNVidiaShield2015() ||
                        controllerType.IsEngineControllerControlPad() ||
                        anyEngineControllerType)
                    {
                        if (controllerType.IsNVidiaShield2015())
                        {
                            virtualControllerButtonIdx = 13; //rt
                        }
                        else if (controllerType.IsFlydigi())
                        {
                            virtualControllerButtonIdx = 15;
                        }
                        else if (controllerType.IsEngineControllerControlPad() ||
                                 anyEngineControllerType)
                        {
                            virtualControllerButtonIdx = 31; // Right Lower Paddle
                        }
                        else
                        {
                            virtualControllerButtonIdx = 15;
                        }

                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_TRACKPAD_1_CLICK:
                {
                    // Both blocks assign slot 11, so a type in either list gets it; slot 11 is
                    // also BUTTON_12's slot on the types listed in that case.
                    if (controllerType.IsAnySteam())
                    {
                        virtualControllerButtonIdx = 11;
                        isSupport = true;
                    }

                    if (controllerType.IsGamepadWithSonyTouchpad() ||
                        controllerType.IsHoriMiniDualshock4() ||
                        controllerType.IsNVidiaShield2015() ||
                        controllerType.IsDarkWalkerShotPad() ||
                        controllerType.IsEngineControllerWithTouchpad() ||
                        anyEngineControllerType)
                    {
                        virtualControllerButtonIdx = 11; // Touchpad Click
                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_TRACKPAD_2_CLICK:
                {
                    // IsSteam types reuse slot 9, which BUTTON_10 leaves free on them. IsSteamDeck
                    // gives 25 instead, and as the later block it would win if both predicates
                    // held.
                    if (controllerType.IsSteam())
                    {
                        virtualControllerButtonIdx = 9; //Lstick click
                        isSupport = true;
                    }

                    if (controllerType.IsSteamDeck())
                    {
                        virtualControllerButtonIdx = 25; // Left Touchpad Click
                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL:
                {
                    // Full trigger pulls use 12 and 13 on IsSteam and IsGameCube types.
                    // IsSteamDeck gives 23 and 24 and, being tested second, overrides those if
                    // both hold.
                    if (controllerType.IsSteam() ||
                        controllerType.IsGameCube())
                    {
                        virtualControllerButtonIdx = 12;
                        isSupport = true;
                    }

                    if (controllerType.IsSteamDeck())
                    {
                        virtualControllerButtonIdx = 23; // Left Analog Click
                        isSupport = true;
                    }

                    break;
                }
                case GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL:
                {
                    if (controllerType.IsSteam() ||
                        controllerType.IsGameCube())
                    {
                        virtualControllerButtonIdx = 13;
                        isSupport = true;
                    }

                    if (controllerType.IsSteamDeck())
                    {
                        virtualControllerButtonIdx = 24; // Right Analog Click
                        isSupport = true;
                    }

                    break;
                }

                // All four trackpad directions share one body:
                // UtilsCommon.ConvertTrackPadDirectionToPaddle turns the direction into a paddle
                // button, which then gets that paddle's default slot (12 to 15).
                case GamepadButton.BTN_TRACKPAD_1_UP:
                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                {
                    if (controllerType.IsGamepadWithSonyTouchpad() ||
                        controllerType.IsEngineControllerWithTouchpad() ||
                        anyEngineControllerType)
                    {
                        // A converted value that is none of the four paddles matches no inner
                        // case, so the index stays -1 and isSupport stays false.
                        switch (UtilsCommon.ConvertTrackPadDirectionToPaddle(button))
                        {
                            case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                                virtualControllerButtonIdx = 14;
                                isSupport = true;
                                break;
                            case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                                virtualControllerButtonIdx = 12;
                                isSupport = true;
                                break;
                            case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                                virtualControllerButtonIdx = 15;
                                isSupport = true;
                                break;
                            case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                                virtualControllerButtonIdx = 13;
                                isSupport = true;
                                break;
                        }
                    }

                    break;
                }
            }

            // With onlyHardware set, any slot of 32 or more is rejected, which limits results to
            // the 0–31 range.
            if (onlyHardware && virtualControllerButtonIdx >= 32)
            {
                isSupport = false;
                virtualControllerButtonIdx = -1;
            }

            // Whatever index was assigned, -1 is the only value returned for an unsupported pair.
            return isSupport ? virtualControllerButtonIdx : -1;
        }

        /// <summary>
        /// Emits a varEq test on varLocal with two zero operand bytes, followed by a fragment that
        /// loads 0 into varLocal and emits setVarLocalToGlobal for the pair. The output begins with
        /// the test even though loadZeroCode is built first.
        /// </summary>
        public static byte[] SetVarGlobalFalseWithZeroCheck(byte varGlobal, byte varLocal)
        {
            var loadZeroCode = new byte[]
            {
                (byte)Command.setVarLocalToNumber,
                varLocal,
                0x00,
                0
            };
            // SetVarLocalToGlobal always returns 3 bytes, so the loadZeroCode and innerCode pair is
            // always 4 + 3 = 7 bytes.
            var innerCode = SetVarLocalToGlobal(varGlobal, varLocal);

            // The trailing pair is loadZeroCode.Length + innerCode.Length split into low byte then high
            // byte: 7 becomes 7, 0. A fragment added after innerCode would fall outside this count
            // unless it is added to the sum.
            var zeroTestCode = new byte[]
            {
                (byte)Command.varEq,
                varLocal,
                0x00,
                0x00,
                (byte)((loadZeroCode.Length + innerCode.Length) % 256),
                (byte)((loadZeroCode.Length + innerCode.Length) / 256)
            };

            // Output order is test, load, store; SelectMany flattens the arrays in list order into
            // one 6 + 4 + 3 = 13-byte result.
            return new List<byte[]>
                {
                    zeroTestCode,
                    loadZeroCode,
                    innerCode
                }
                .SelectMany(x => x)
                .ToArray();
        }

        /// <summary>
        /// Loads 0 into varLocal, then emits setVarLocalToGlobal for the same pair: 7 bytes in all.
        /// Unlike SetVarGlobalFalseWithZeroCheck, no varEq comes before it.
        /// </summary>
        public static byte[] SetVarGlobalFalse(byte varGlobal, byte varLocal)
        {
            var loadZeroCode = new byte[]
            {
                (byte)Command.setVarLocalToNumber,
                varLocal,
                0x00,
                0
            };
            var innerCode = SetVarLocalToGlobal(varGlobal, varLocal);

            return new List<byte[]>
                {
                    loadZeroCode,
                    innerCode
                }
                .SelectMany(x => x)
                .ToArray();
        }

        /// <summary>
        /// Same 7-byte shape as SetVarGlobalFalse, with the number byte set to 1 instead of 0.
        /// </summary>
        public static byte[] SetVarGlobalTrue(byte varGlobal, byte varLocal)
        {
            var loadOneCode = new byte[]
            {
                (byte)Command.setVarLocalToNumber,
                varLocal,
                0x01,
                0
            };

            return new List<byte[]>
                {
                    loadOneCode,
                    SetVarLocalToGlobal(varGlobal, varLocal)
                }
                .SelectMany(x => x)
                .ToArray();
        }

        /// <summary>
        /// Emits one fixed 16-byte fragment: a varMask on bitNumber of varGlobal, then two
        /// setVarLocalToNumber commands that load 0 and then 1 into varLocal, with three fixed
        /// bytes between them. bitNumber is written as given, without the 64 limit the bit helpers
        /// below apply.
        /// </summary>
        public static byte[] SetVarGlobalBitToLocal(byte varGlobal, byte varLocal, byte bitNumber)
        {
            var result = new List<byte[]>();
            var bitToLocalCode = new byte[]
            {
                (byte)Command.varMask, varGlobal, bitNumber, 0x07, 0x00,
                (byte)Command.setVarLocalToNumber, varLocal, 0x00, 0x00,
                0x06, 0x04, 0x00,
                (byte)Command.setVarLocalToNumber, varLocal, 0x01, 0x00
            };
            result.Add(bitToLocalCode);
            return result
                .SelectMany(x => x)
                .ToArray();
        }

        /// <summary>
        /// Emits 4 bytes: opcode, global, local, refresh time. varRefreshTime defaults to 8, is
        /// written as given, and InvertVarGlobal passes its own value through.
        /// </summary>
        public static byte[] SetVarGlobalToLocal(byte varGlobal, byte varLocal, byte varRefreshTime = 8)
        {
            return new byte[]
            {
                (byte)Command.setVarGlobalToLocal, 
                varGlobal, 
                varLocal,
                varRefreshTime
            };
        }

        /// <summary>
        /// Private 3-byte store used by the False, True and Invert builders. Its operands are
        /// written global first and local second, the same order SetVarGlobalToLocal uses.
        /// </summary>
        static byte[] SetVarLocalToGlobal(byte varGlobal, byte varLocal)
        {
            return new byte[]
            {
                (byte)Command.setVarLocalToGlobal,
                varGlobal,
                varLocal
            };
        }

        /// <summary>
        /// Emits varOr on varGlobal with bitNumber as a 3-byte fragment. Bit numbers of 64 or more
        /// return null instead of an array, so callers that join fragments must check for null
        /// before flattening.
        /// </summary>
        public static byte[] SetVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
                return null;
            return new byte[]
            {
                (byte)Command.varOr, varGlobal, bitNumber
            };
        }

        /// <summary>
        /// Same 3-byte shape as SetVarGlobalBit, and the same null return for bitNumber of 64 or
        /// more, with varXor as the opcode.
        /// </summary>
        public static byte[] ResetVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
                return null;
            return new byte[]
            {
                (byte)Command.varXor, varGlobal, bitNumber
            };
        }

        /// <summary>
        /// Emits a fixed 5 + 6 + 3 = 14-byte sequence of varMask, varOr and varXor on the same
        /// global and bit. Like the other bit helpers, it returns null for bitNumber of 64 or more.
        /// </summary>
        public static byte[] InvertVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
                return null;
            var result = new List<byte[]>();
            var invertBitCode = new byte[]
            {
                (byte)Command.varMask, varGlobal, bitNumber, 0x06, 0x00, //no need to negation for mask if we using script output value
                (byte)Command.varOr, varGlobal, bitNumber, 0x06, 0x03, 0x00, //third and forth bytes is skip - n bytes if eq returns true
                (byte)Command.varXor, varGlobal, bitNumber //if we on, turn it off
            };
            result.Add(invertBitCode);
            return result
                .SelectMany(x => x)
                .ToArray();
        }

        /// <summary>
        /// Reads the global into varLocal with SetVarGlobalToLocal, then emits a jump, a varAssign,
        /// a store and end, followed by a varEq block and a second copy of the store. With skipret
        /// false the result is 4 + 6 + 6 + 3 + 1 + 17 + 3 + 1 = 41 bytes. With skipret true the
        /// final end is left off, giving 40, so anything a caller appends follows the store
        /// directly.
        /// </summary>
        public static byte[] InvertVarGlobal(byte varGlobal, byte varLocal, byte varRefreshTime = 8, bool skipret = false)
        {
            var code = new List<byte[]>
            {
                SetVarGlobalToLocal(varGlobal, varLocal, varRefreshTime)
            };
            // Only the first four bytes are fixed; the last two are placeholders that are
            // overwritten below with a computed count.
            var jumpCode = new byte[]
            {
                (byte)Command.jump, varLocal, 0x02, 0x00, 0x00, 0x00
            };
            var assignCode = new byte[]
            {
                (byte)Command.varAssign, varLocal, 0x00, 0x00, 0x00, 0x00
            };
            // storeCode is added to the list twice, so the flattened output contains its three bytes
            // twice.
            var storeCode = SetVarLocalToGlobal(varGlobal, varLocal);
            // assignCode (6) + storeCode (3) + the 1-byte end added after them = 10, so the count spans
            // exactly those three pieces. Changing assignCode, storeCode or anything placed between them
            // and the first end needs this sum to change as well.
            var jumpSkipLength = (assignCode.Length + storeCode.Length) + 1;
            // Stored low byte first: 10 is written as 10 then 0, the same byte order
            // SetVarGlobalFalseWithZeroCheck uses for its length.
            jumpCode[jumpCode.Length - 2] = ((byte)(jumpSkipLength % 256));
            jumpCode[jumpCode.Length - 1] = ((byte)(jumpSkipLength / 256));
            // The add order must match the sum above: jumpCode, then assignCode, storeCode and end, which are
            // the bytes the patched count covers.
            code.Add(jumpCode);
            code.Add(assignCode);
            code.Add(storeCode);
            code.Add(new byte[] { (byte)Command.end});

            // 17 fixed bytes: a varEq on varLocal, then two setVarLocalToNumber loads of 0 and 1
            // with three fixed bytes between them, the same loads SetVarGlobalBitToLocal emits
            // after its varMask.
            var innerCode = new byte[]
            {
                (byte)Command.varEq, varLocal, 0x00, 0x00, 0x07, 0x00,
                (byte)Command.setVarLocalToNumber, varLocal, 0x00, 0x00,
                0x06, 0x04, 0x00,
                (byte)Command.setVarLocalToNumber, varLocal, 0x01, 0x00
            };
            code.Add(innerCode);
            // The second store repeats storeCode's bytes right after the varEq block, for the same
            // global and local.
            code.Add(storeCode);
            if (!skipret)
            {
                code.Add(new byte[] { (byte)Command.end});
            }

            return code
                .SelectMany(x => x)
                .ToArray();
        }


        /// <summary>
        /// Returns the positions of set bits in ascending order, as bytes. Example: 0x0105 splits
        /// into bytes 5 and 1; the low byte has bits 0 and 2 set and the high byte contributes
        /// position 8, so the list is 0, 2, 8. A mask of 0 yields an empty list.
        /// </summary>
        public static List<byte> GetNonZeroBitsFromBitmask(ushort bitmask)
        {
            var res = new List<byte>();
            // % 256 and / 256 give the low and high byte in that order. BitArray enumerates from
            // bit 0 of the first byte, so each position equals the bit's place in the ushort, and
            // bit 8 follows bit 7.
            var bits = new BitArray(new[] {(byte) (bitmask % 256), (byte) (bitmask / 256)});
            byte i = 0;
            foreach (bool bit in bits)
            {
                // The loop ends once i reaches 15, so only indices 0 to 14 are ever added.
                if (i >= 15)
                {
                    break;
                }

                if (bit)
                {
                    res.Add(i);
                }
                // i advances for every bit visited, set or not, so it holds the bit position
                // rather than the number of hits.
                i++;
            }

            return res;
        }

        /// <summary>
        /// Returns the first entry of GetNonZeroBitsFromBitmask, which is the lowest set position
        /// because that list is ascending. Example: 0x0106 gives 1. When the list is empty it
        /// returns 16, a value outside the 0–14 range the list can hold, so callers can tell it
        /// apart from a real bit.
        /// </summary>
        public static byte GetFirstNonZeroBit(ushort bitmask)
        {
            var res = GetNonZeroBitsFromBitmask(bitmask);
            if (res.Count > 0)
            {
                return res[0];
            }

            return 16;
        }
    }
}
