/*
 * Builds pieces of macro byte code and the lookups that go with them. These include a
 * per-controller table of gamepad button slots, byte sequences that copy values between global and
 * local variables or set, test and invert bits, stick deflection curves, smoothing buffer setup,
 * and bit flags for remapping. Each byte builder is a static method that returns a new array, most
 * of them by joining sub-arrays with SelectMany. Some builders embed others, such as
 * SetVarLocalToGlobal inside the reset helpers and both setters inside InvertVarGlobal. Remap
 * flags live in a uint owned by the caller and changed through ref parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Utils.Extensions;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.Utils;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Maps a button to its slot index for one controller type, or returns -1 when that
        /// controller has no slot for the button. Each case sets idx and exists together. A case
        /// whose controller test fails leaves idx at -1, and any button without a case also ends at
        /// -1.
        /// </summary>
        public static int GetGamepadButtonIndex(GamepadButton button, ControllerTypeEnum controllerType, bool isTiltMode, bool onlyHardware = false)
        {
            bool exists = false;
            int idx = -1;
            switch (button)
            {
                // BUTTON_1 to BUTTON_9 map to 0 to 8 on every controller type; from BUTTON_10 on,
                // the slot depends on the controller.
                case GamepadButton.BUTTON_1:
                    idx = 0;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_2:
                    idx = 1;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_3:
                    idx = 2;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_4:
                    idx = 3;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_5:
                    idx = 4;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_6:
                    idx = 5;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_7:
                    idx = 6;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_8:
                    idx = 7;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_9:
                    idx = 8;
                    exists = true;
                    break;
                case GamepadButton.BUTTON_10:
                    // Steam types get no slot for BUTTON_10; index 9 goes to BTN_TRACKPAD_2_CLICK
                    // for them further down.
                    if (!controllerType.IsSteam())
                    {
                        idx = 9;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_11:
                    // The DualShock 3 adapter is the only type without BUTTON_11.
                    if (controllerType != ControllerTypeEnum.SonyDualshock3Adapter)
                    {
                        idx = 10;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_12:
                    // Two separate tests both give 11, so a type matching both still gets 11.
                    // Index 11 is also the trackpad 1 click slot on Steam, Sony and Shield 2015
                    // types.
                    if (controllerType.IsNintendoSwitch())
                    {
                        idx = 11;
                        exists = true;
                    }
                    if (controllerType.IsGoogle() ||
                        controllerType.IsAnyAzeron() ||
                        controllerType.IsFlydigi() ||
                        controllerType.IsGeneric14B() ||
                        controllerType.IsSwitchOnlineN64() ||
                        controllerType.IsSega())
                    {
                        idx = 11;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_13:
                    // When a type passes more than one test in a case, the later assignment wins:
                    // an Azeron type ends at 12 even if it also passed the first test. The same
                    // order holds in BUTTON_14 to BUTTON_17, where the Flydigi test comes last and
                    // its value overrides the Azeron one.
                    if (controllerType.IsGoogle() ||
                        controllerType.IsSonyDualSense() ||
                        controllerType.IsXboxOneX() ||
                        controllerType.IsNVidiaShield() ||
                        controllerType.IsFlydigi())
                    {
                        idx = 20;
                        exists = true;
                    }
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 12;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_14:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 13;
                        exists = true;
                    }
                    if (controllerType.IsFlydigi() || controllerType.IsSwitchOnlineN64())
                    {
                        idx = 21;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_15:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 14;
                        exists = true;
                    }
                    if (controllerType.IsFlydigi() || controllerType.IsSwitchOnlineN64())
                    {
                        idx = 22;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_16:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 15;
                        exists = true;
                    }
                    if (controllerType.IsFlydigi())
                    {
                        idx = 24;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_17:
                    if (controllerType.IsAnyAzeron())
                    {
                        // For Azeron types, BUTTON_17 to BUTTON_20 take 20 to 23, numbers that
                        // other buttons use on other types. A slot number therefore only means
                        // something together with the controller type.
                        idx = 20;
                        exists = true;
                    }
                    if (controllerType.IsFlydigi())
                    {
                        idx = 23;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_18:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 21;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_19:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 22;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_20:
                    if (controllerType.IsAnyAzeron())
                    {
                        idx = 23;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_21:
                    // BUTTON_21 to BUTTON_27 test IsAzeron or IsAzeronCyborg rather than
                    // IsAnyAzeron. Cyborg's BUTTON_26 and BUTTON_27 take 24 and 25, the same
                    // values BUTTON_21 and BUTTON_22 get under IsAzeron.
                    if (controllerType.IsAzeron())
                    {
                        idx = 24;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_22:
                    if (controllerType.IsAzeron())
                    {
                        idx = 25;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_23:
                    if (controllerType.IsAzeronCyborg())
                    {
                        idx = 17;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_24:
                    if (controllerType.IsAzeronCyborg())
                    {
                        idx = 26;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_25:
                    if (controllerType.IsAzeronCyborg())
                    {
                        idx = 27;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_26:
                    if (controllerType.IsAzeronCyborg())
                    {
                        idx = 24;
                        exists = true;
                    }
                    break;
                case GamepadButton.BUTTON_27:
                    if (controllerType.IsAzeronCyborg())
                    {
                        idx = 25;
                        exists = true;
                    }
                    break;
                // The D-pad directions are fixed at 28 to 31 on every controller, the highest
                // values this switch assigns.
                case GamepadButton.BTN_DPAD_UP:
                    idx = 28;
                    exists = true;
                    break;
                case GamepadButton.BTN_DPAD_DOWN:
                    idx = 29;
                    exists = true;
                    break;
                case GamepadButton.BTN_DPAD_LEFT:
                    idx = 30;
                    exists = true;
                    break;
                case GamepadButton.BTN_DPAD_RIGHT:
                    idx = 31;
                    exists = true;
                    break;
                case GamepadButton.BTN_LEFT_TRIGGER:
                    // Trigger buttons get no slot on Azeron types; on Cyborg types, 26 and 27 go
                    // to BUTTON_24 and BUTTON_25 instead.
                    if (!controllerType.IsAnyAzeron())
                    {
                        idx = 26;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_RIGHT_TRIGGER:
                    if (!controllerType.IsAnyAzeron())
                    {
                        idx = 27;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                    // Upper paddles take 12 (left) and 13 (right) on Elite, Flydigi, Joy-Con and
                    // generic 12B dual-trigger types.
                    if (controllerType.IsAnyXboxElite() || controllerType.IsFlydigi() || controllerType.IsNintendoSwitchJoyCon() || controllerType.IsGeneric12BDualTrigger())
                    {
                        idx = controllerType.IsFlydigi() ? 12 : 12;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                    if (controllerType.IsAnyXboxElite() || controllerType.IsFlydigi() || controllerType.IsNintendoSwitchJoyCon() || controllerType.IsGeneric12BDualTrigger())
                    {
                        idx = controllerType.IsFlydigi() ? 13 : 13;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                    if (controllerType.IsAnyXboxElite() || controllerType.IsFlydigi() || controllerType.IsNintendoSwitchJoyCon()
                        || controllerType.IsSteam() || controllerType.IsNVidiaShield2015())
                    {
                        // The NVIDIA Shield 2015 test is checked first and gives 12 (left) or 13
                        // (right). All other matching types, including Steam, get 14 or 15.
                        idx = controllerType.IsNVidiaShield2015() ? 12 :
                            controllerType.IsFlydigi() ? 14 : 14;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                    if (controllerType.IsAnyXboxElite() || controllerType.IsFlydigi() || controllerType.IsNintendoSwitchJoyCon()
                        || controllerType.IsSteam() || controllerType.IsNVidiaShield2015())
                    {
                        idx = controllerType.IsNVidiaShield2015() ? 13 :
                            controllerType.IsFlydigi() ? 15 : 15;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_TRACKPAD_1_CLICK:
                    // Trackpad 1 click uses slot 11 for Steam and also for DualShock 4, DualSense
                    // and Shield 2015 types.
                    if (controllerType.IsSteam())
                    {
                        idx = 11;
                        exists = true;
                    }
                    if (controllerType.IsSonyDS4OrDualSense() || controllerType.IsNVidiaShield2015())
                    {
                        idx = 11;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_TRACKPAD_2_CLICK:
                    // On Steam, trackpad 2 click takes 9, the slot BUTTON_10 leaves free for Steam
                    // types.
                    if (controllerType.IsSteam())
                    {
                        idx = 9;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL:
                    // Full trigger pulls take 12 and 13 on Steam and GameCube types, the same
                    // numbers paddles use elsewhere.
                    if (controllerType.IsSteam() || controllerType.IsGameCube())
                    {
                        idx = 12;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL:
                    if (controllerType.IsSteam() || controllerType.IsGameCube())
                    {
                        idx = 13;
                        exists = true;
                    }
                    break;
                case GamepadButton.BTN_TRACKPAD_1_UP:
                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                    // On DualShock 4 and DualSense, UtilsCommon.ConvertTrackPadDirectionToPaddle
                    // first turns a trackpad direction into a paddle. That paddle then gets the
                    // same 12 to 15 slot an Elite paddle would; any other result of the conversion
                    // leaves -1.
                    if (controllerType.IsSonyDS4OrDualSense())
                    {
                        var paddle = UtilsCommon.ConvertTrackPadDirectionToPaddle(button);
                        switch (paddle)
                        {
                            case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                                idx = 14;
                                exists = true;
                                break;
                            case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                                idx = 12;
                                exists = true;
                                break;
                            case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                                idx = 15;
                                exists = true;
                                break;
                            case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                                idx = 13;
                                exists = true;
                                break;
                        }
                    }
                    break;
            }

            // With onlyHardware set, any index of 32 or more is discarded, so the method returns
            // -1.
            if (onlyHardware && idx >= 32)
            {
                exists = false;
                idx = -1;
            }

            // idx is returned only when a case marked it as existing.
            if (exists)
            {
                return idx;
            }
            return -1;
        }

        /// <summary>
        /// Emits skipCode, checkCode and setCode in that order. checkCode is opcode 150 with
        /// varLocal and value bytes 0, 0, and setCode is the three-byte SetVarLocalToGlobal
        /// sequence. The last two bytes of skipCode hold their combined length, low byte first via
        /// % 256 and / 256. With 4 + 3 bytes that is 7, so the result is 174, varLocal, 0, 0, 7, 0
        /// followed by 7 more bytes, 13 in all.
        /// </summary>
        public static byte[] SetVarGlobalFalseWithZeroCheck(byte varGlobal, byte varLocal)
        {
            byte[] checkCode = { 150, varLocal, 0x00, 0x00 };
            byte[] setCode = SetVarLocalToGlobal(varGlobal, varLocal);
            byte[] skipCode = { 174, varLocal, 0x00, 0x00, (byte)((checkCode.Length + setCode.Length) % 256), (byte)((checkCode.Length + setCode.Length) / 256) };

            return new[] { skipCode, checkCode, setCode }.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Resets global var for readScript commands
        /// regardless of the local var (sets it to false)
        /// </summary>
        public static byte[] SetVarGlobalFalse(byte varGlobal, byte varLocal)
        {
            // Seven bytes: the four-byte 150 block with value bytes 0, 0 on varLocal, then the
            // three SetVarLocalToGlobal bytes.
            byte[] checkCode = { 150, varLocal, 0x00, 0x00 };

            return new[] { checkCode, SetVarLocalToGlobal(varGlobal, varLocal) }.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Resets global var for readScript commands
        /// regardless of the local var (sets it to true)
        /// </summary>
        public static byte[] SetVarGlobalTrue(byte varGlobal, byte varLocal)
        {
            // Same shape as SetVarGlobalFalse; only the value bytes differ (1, 0 instead of 0, 0).
            byte[] checkCode = { 150, varLocal, 0x01, 0x00 };

            return new[] { checkCode, SetVarLocalToGlobal(varGlobal, varLocal) }.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Sets global var to local if backpath bit is on and false if not
        /// </summary>
        public static byte[] SetVarGlobalBitToLocal(byte varGlobal, byte varLocal, byte bitNumber)
        {
            // result only ever holds the single fixed block, so the return value is a copy of the
            // 16 bytes of _if0.
            var result = new List<byte[]>();

            // Layout: 208 with varGlobal and bitNumber, then 0x07, 0x00, then a 150 block giving
            // varLocal 0, 0, then 0x06, 0x04, 0x00, then a 150 block giving varLocal 1, 0. The
            // bytes after the first five match the tail of _if2 in InvertVarGlobal, and the
            // leading 208 test also opens InvertVarGlobalBit.
            var _if0 = new byte[] {
                208,
                varGlobal,
                bitNumber,
                0x07,
                0x00,
                150,
                varLocal,
                0x00,
                0x00,
                0x06,
                0x04,
                0x00,
                150,
                varLocal,
                0x01,
                0x00
            };

            result.Add(_if0);

            return result.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Four bytes: opcode 200, varGlobal, varLocal, then varRefreshTime, which defaults to 9.
        /// InvertVarGlobal puts this sequence first.
        /// </summary>
        public static byte[] SetVarGlobalToLocal(byte varGlobal, byte varLocal, byte varRefreshTime = 9)
        {
            byte[] setCode = new byte[] { 200, varGlobal, varLocal, varRefreshTime };
            return setCode;
        }

        /// <summary>
        /// Three bytes: opcode 201 followed by varGlobal and varLocal, in the same operand order as
        /// SetVarGlobalToLocal but with a different opcode. It is reached through the reset helpers
        /// and InvertVarGlobal.
        /// </summary>
        private static byte[] SetVarLocalToGlobal(byte varGlobal, byte varLocal)
        {
            byte[] setCode = new byte[] { 201, varGlobal, varLocal };
            return setCode;
        }

        /// <summary>
        /// Returns three bytes with opcode 206 for bits 0 to 63. For bit 64 or higher it returns
        /// null, so callers must handle null before joining the result with other arrays.
        /// </summary>
        public static byte[] SetVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
            {
                return null; // encode with two global masks
            }

            return new byte[] { 206, varGlobal, bitNumber };
        }

        /// <summary>
        /// Same bit range and null result as SetVarGlobalBit, but with opcode 207.
        /// </summary>
        public static byte[] ResetVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
            {
                return null; // encode with two global masks
            }

            return new byte[] { 207, varGlobal, bitNumber };
        }

        /// <summary>
        /// Returns null for bits 64 and up; otherwise a 14-byte block. The block is the 208 test on
        /// the bit with 0x06, 0x00 (5 bytes), the 206 triple (3), then 0x06, 0x03, 0x00 (3), then
        /// the 207 triple (3). The two triples are the exact bytes SetVarGlobalBit and
        /// ResetVarGlobalBit return for the same bit.
        /// </summary>
        public static byte[] InvertVarGlobalBit(byte varGlobal, byte bitNumber)
        {
            if (bitNumber >= 64)
            {
                return null; // encode with two global masks
            }

            var result = new List<byte[]>();

            var _if0 = new byte[] {
                208,
                varGlobal,
                bitNumber,
                0x06,
                0x00,
                206,
                varGlobal,
                bitNumber,
                0x06,
                0x03,
                0x00,
                207,
                varGlobal,
                bitNumber,
            };

            result.Add(_if0);

            return result.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Emits SetVarGlobalToLocal, then _if0, _if1, _else and a 0x00, then _if2, _else again,
        /// and a final 0x00 unless skipret is true. That is 4 + 6 + 6 + 3 + 1 + 17 + 3 + 1 = 41
        /// bytes, or 40 with skipret.
        /// </summary>
        public static byte[] InvertVarGlobal(byte varGlobal, byte varLocal, byte varRefreshTime = 9, bool skipret = false)
        {
            var result = new List<byte[]>()
            {
                SetVarGlobalToLocal(varGlobal, varLocal, varRefreshTime),
            };

            var _if0 = new byte[] {
                172,
                varLocal,
                0x02,
                0x00,
                0x00,
                0x00
            };

            var _if1 = new byte[]
            {
                151,
                varLocal,
                0x00,
                0x00,
                0x00,
                0x00,
            };

            var _else = SetVarLocalToGlobal(varGlobal, varLocal);

            // The last two bytes of _if0 get the size of everything between _if0 and _if2: _if1
            // (6), _else (3) and the single 0x00 (1). That totals 10, stored as 10, 0. Any change
            // to those pieces must keep this sum in step.
            var length = _else.Length + _if1.Length + 1;
            _if0[_if0.Length - 2] = (byte)(length % 256);
            _if0[_if0.Length - 1] = (byte)(length / 256);

            result.Add(_if0);
            result.Add(_if1);
            result.Add(_else);
            result.Add(new byte[] { 0x00 }); // jump to exit after if block

            // _if2 opens with the same six bytes that SetVarGlobalFalseWithZeroCheck builds as
            // skipCode, where the trailing 7 is computed as a length.
            var _if2 = new byte[]{
                174,
                varLocal,
                0x00,
                0x00,
                0x07,
                0x00,
                150,
                varLocal,
                0x00,
                0x00,
                0x06,
                0x04,
                0x00,
                150,
                varLocal,
                0x01,
                0x00
            };

            result.Add(_if2);

            // _else is the same array object added a second time. SelectMany and ToArray copy its
            // bytes at each position, so the output holds two independent copies.
            result.Add(_else);

            // With skipret true, the block ends right after the second _else, with no trailing
            // 0x00.
            if (!skipret)
            {
                result.Add(new byte[] { 0x00 });
            }

            return result.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Lists the positions of set bits, lowest first. BitArray reads the low byte and then the
        /// high byte, with bit 0 as the least significant bit, so positions match the ushort bits.
        /// The loop stops before position 15, so bit 15 is never reported: 0x0005 gives [0, 2],
        /// 0x8001 gives [0], and 0x8000 gives an empty list.
        /// </summary>
        public static List<byte> GetNonZeroBitsFromBitmask(ushort bitmask)
        {
            List<byte> nonZeroBits = new List<byte>();
            var bitArray = new BitArray(new byte[] { (byte)(bitmask % 256), (byte)(bitmask / 256) });

            byte idx = 0;
            foreach (var b in bitArray)
            {
                if (idx >= 15)
                {
                    break;
                }

                if ((bool)b)
                {
                    nonZeroBits.Add(idx);
                }

                idx++;
            }
            return nonZeroBits;
        }

        /// <summary>
        /// Returns the lowest set bit among positions 0 to 14. The value 16 means there is no such
        /// bit, which covers both a mask of 0 and a mask of 0x8000 alone.
        /// </summary>
        public static byte GetFirstNonZeroBit(ushort bitmask)
        {
            var bits = GetNonZeroBitsFromBitmask(bitmask);
            if (bits.Count > 0)
            {
                return bits[0];
            }
            // return 16 on error
            return 16;
        }

        /// <summary>
        /// For point j, emits two 150 blocks whose second byte is 50 + 2j and 51 + 2j, carrying
        /// TravelDistance and NewValue low byte first. j = 0 uses 50 and 51; j = 9 uses 68 and 69.
        /// The list is passed by ref but is not changed.
        /// </summary>
        public static byte[] InitDeflection(ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionCurve)
        {
            var result = new List<byte[]>();
            var j = 0;
            foreach (var code in deflectionCurve)
            {
                result.Add(new List<byte> {
                    150, // init
                    (byte)(50 + j * 2),
                    (byte)(code.TravelDistance % 256),
                    (byte)(code.TravelDistance / 256),

                    150, // init
                    (byte)(51 + j * 2),
                    (byte)(code.NewValue % 256),
                    (byte)(code.NewValue / 256),
                }.ToArray());
                j++;

                // The check runs after j is incremented, so the tenth point is still written; the
                // output is capped at 10 points, or 80 bytes.
                if (j >= 10)
                {
                    break; // too much pushpoints leads to run time error
                }
            }
            return result.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// TAKE CARE TO CLEAR BUFFERS WHEN WE TRIGGER KEYS UP!
        /// </summary>
        private static byte[] InitSmoothingBufferWithValue(byte bufferIndex, byte smoothingPoints, byte value, byte algorithm = 0)
        {
            // Every buffer starts with a four-byte 232 header carrying bufferIndex,
            // smoothingPoints and algorithm.
            var setup = new List<byte[]>();

            // Returns null unless bufferIndex is 0 to 3 and smoothingPoints is 1 to 32.
            if (bufferIndex >= 4 || smoothingPoints == 0 || smoothingPoints > 32)
            {
                return null;
            }

            setup.Add(new byte[] {
                232,
                bufferIndex,
                smoothingPoints,
                algorithm
            });

            // Adds one four-byte 233 entry per point, each carrying value and the constant 0x21.
            // For example, 8 points give 4 + 32 = 36 bytes, and 32 points give 132.
            for (var k = 0; k < smoothingPoints; k++)
            {
                setup.Add(new byte[] {
                    233,
                    bufferIndex,
                    value,
                    0x21
                });
            }

            return setup.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the point list that InitDeflection takes, from the first four HorizontalPoint
        /// entries only. With applyDeadzone, a non-zero deadZone and a non-zero first NewValue, it
        /// prepends a point at (deadZone, 0) and rescales the travel distances; otherwise it copies
        /// the four points unchanged. The result therefore has 4 or 5 points, and deflectionPoints
        /// is only read.
        /// </summary>
        public static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareDeflectionPointsForCompiler(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionPoints, bool applyDeadzone, ushort deadZone)
        {
            var deflectionCurve = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();

            if (applyDeadzone && deadZone > 0 && deflectionPoints.HorizontalPoint[0].NewValue != 0)
            {
                deflectionCurve.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT {
                    NewValue = 0,
                    TravelDistance = deadZone,
                });
                for (var i = 0; i < 4; i++)
                {
                    deflectionCurve.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT {
                        NewValue = deflectionPoints.HorizontalPoint[i].NewValue,
                        TravelDistance = (ushort)(deadZone + (deflectionPoints.HorizontalPoint[i].TravelDistance * (32768 - deadZone) / 32768)) // after a deadzone
                    });
                }
            }
            else
            {
                for (var i = 0; i < 4; i++)
                {
                    deflectionCurve.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT {
                        NewValue = deflectionPoints.HorizontalPoint[i].NewValue,
                        TravelDistance = deflectionPoints.HorizontalPoint[i].TravelDistance, // no deadzone
                    });
                }
            }

            return deflectionCurve;
        }

        #region remap flags handling

        /// <summary>
        /// Accepts only the seven single-bit values 1, 2, 4, 8, 16, 32 and 512. Any other value,
        /// including a combination such as 3, leaves destination unchanged. ResetRemapFlag and
        /// IsRemapFlagPresent repeat the same list, so a new flag has to be added to all three and
        /// to IsAnyRemapFlagPresent.
        /// </summary>
        private static void SetRemapFlag(ref uint destination, uint flag)
        {
            if (flag != 1u
            &&
            flag != 2u
            && 
            flag != 4u
            && 
            flag != 8u
            && 
            flag != 16u
            && 
            flag != 32u
            &&
            flag != 512u
            )
            {
                return;
            }
            destination |= flag;
        }

        /// <summary>
        /// Clears the flag only when it is one of the seven accepted values and is currently set in
        /// destination.
        /// </summary>
        private static void ResetRemapFlag(ref uint destination, uint flag)
        {
            if (flag != 1u
            &&
            flag != 2u
            && 
            flag != 4u
            && 
            flag != 8u
            && 
            flag != 16u
            && 
            flag != 32u
            &&
            flag != 512u
            )
            {
                return;
            }
            if (IsRemapFlagPresent(ref destination, flag))
            {
                destination &= ~flag;
            }
        }

        /// <summary>
        /// A non-zero AND of destination and flag means the flag is present, and Convert.ToBoolean
        /// turns that into true. Values outside the list report false even when their bits are set.
        /// </summary>
        private static bool IsRemapFlagPresent(ref uint destination, uint flag)
        {
            if (flag != 1u
            &&
            flag != 2u
            &&
            flag != 4u
            &&
            flag != 8u
            &&
            flag != 16u
            && 
            flag != 32u
            &&
            flag != 512u
            )
            {
                return false;
            }
            return Convert.ToBoolean(destination & flag);
        }

        /// <summary>
        /// Checks only the seven accepted flags. The 0x400 bit set by SetRemapFlagSticksRaw is not
        /// counted, so a destination holding just 0x400 reports false.
        /// </summary>
        private static bool IsAnyRemapFlagPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 1u)
            || 
            IsRemapFlagPresent(ref destination, 2u)
            || 
            IsRemapFlagPresent(ref destination, 4u)
            || 
            IsRemapFlagPresent(ref destination, 8u)
            || 
            IsRemapFlagPresent(ref destination, 16u)
            || 
            IsRemapFlagPresent(ref destination, 32u)
            ||
            IsRemapFlagPresent(ref destination, 512u);
        }

        /// <summary>
        /// By name, these single-flag checks read 1 for buttons, 2 for triggers, 4 for sticks, 8
        /// for motors, 16 for LEDs and 512 for the touchpad.
        /// </summary>
        private static bool IsRemapFlagButtonsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 1u);
        }
        private static bool IsRemapFlagTriggersPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 2u);
        }
        private static bool IsRemapFlagSticksPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 4u);
        }
        private static bool IsRemapFlagMotorsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 8u);
        }

        public static bool IsRemapFlagLedsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 16u);
        }

        private static bool IsRemapFlagTouchpadPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 512u);
        }

        /// <summary>
        /// Each Change helper sends true to SetRemapFlag and false to ResetRemapFlag with its own
        /// fixed value, so the list check always passes for these calls.
        /// </summary>
        private static void ChangeRemapFlagButtons(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 1u);
            }
            else
            {
                ResetRemapFlag(ref destination, 1u);
            }
        }

        private static void ChangeRemapFlagTriggers(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 2u);
            }
            else
            {
                ResetRemapFlag(ref destination, 2u);
            }
        }
        private static void ChangeRemapFlagSticks(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 4u);
            }
            else
            {
                ResetRemapFlag(ref destination, 4u);
            }
        }
        private static void ChangeRemapFlagMotors(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 8u);
            }
            else
            {
                ResetRemapFlag(ref destination, 8u);
            }
        }
        private static void ChangeRemapFlagLeds(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 16u);
            }
            else
            {
                ResetRemapFlag(ref destination, 16u);
            }
        }
        private static void ChangeRemapFlagLockPaddles(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 32u);
            }
            else
            {
                ResetRemapFlag(ref destination, 32u);
            }
        }
        private static void ChangeRemapFlagTouchpad(ref uint destination, bool value)
        {
            if (value)
            {
                SetRemapFlag(ref destination, 512u);
            }
            else
            {
                ResetRemapFlag(ref destination, 512u);
            }
        }

        /// <summary>
        /// These wrappers fix the bool for each Change helper. Whether a wrapper is public or
        /// private decides which flags code outside this class can set or clear.
        /// </summary>
        public static void SetRemapFlagButtons(ref uint destination)
        {
            ChangeRemapFlagButtons(ref destination, true);
        }

        private static void ResetRemapFlagButtons(ref uint destination)
        {
            ChangeRemapFlagButtons(ref destination, false);
        }

        public static void SetRemapFlagTriggers(ref uint destination)
        {
            ChangeRemapFlagTriggers(ref destination, true);
        }

        private static void ResetRemapFlagTriggers(ref uint destination)
        {
            ChangeRemapFlagTriggers(ref destination, false);
        }

        public static void SetRemapFlagSticks(ref uint destination)
        {
            ChangeRemapFlagSticks(ref destination, true);
        }

        /// <summary>
        /// Sets 0x400 directly, bypassing SetRemapFlag's list, so ResetRemapFlag cannot clear this
        /// bit and IsRemapFlagPresent cannot see it.
        /// </summary>
        public static void SetRemapFlagSticksRaw(ref uint destination)
        {
            destination |= 0x400;
        }

        private static void ResetRemapFlagSticks(ref uint destination)
        {
            ChangeRemapFlagSticks(ref destination, false);
        }

        public static void SetRemapFlagMotors(ref uint destination)
        {
            ChangeRemapFlagMotors(ref destination, true);
        }

        public static void ResetRemapFlagMotors(ref uint destination)
        {
            ChangeRemapFlagMotors(ref destination, false);
        }

        public static void SetRemapFlagLeds(ref uint destination)
        {
            ChangeRemapFlagLeds(ref destination, true);
        }

        public static void ResetRemapFlagLeds(ref uint destination)
        {
            ChangeRemapFlagLeds(ref destination, false);
        }

        private static void SetRemapFlagLockPaddles(ref uint destination)
        {
            ChangeRemapFlagLockPaddles(ref destination, true);
        }

        public static void ResetRemapFlagLockPaddles(ref uint destination)
        {
            ChangeRemapFlagLockPaddles(ref destination, false);
        }

        private static void SetRemapFlagTouchpad(ref uint destination)
        {
            ChangeRemapFlagTouchpad(ref destination, true);
        }

        #endregion
    }
}
