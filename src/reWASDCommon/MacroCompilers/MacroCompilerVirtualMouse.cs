/*
 * Builds byte arrays of macro instructions that make a virtual mouse move the pointer or wheel
 * from a trackpad, stick, trigger, tilt axis or digital input. Each builder collects instruction
 * fragments in a List<byte[]> and measures the setup prefix. It then appends the body and any
 * profile-mode or mask checks, and ends with a command 6 whose 16-bit offset points back to the
 * end of that prefix. Everything is flattened with SelectMany, and multi-byte values are written
 * little-endian, low byte first. CompileVirtualMouseAnalogBytes is the entry for analog sources
 * and picks either the analog template here or the gyro builder in MacroCompiler. The digital
 * template calls the CalculateVirtualMouseDelta bytes through an offset its caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure.Enums;
using BelsaZo;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// Holds no state; every method starts from a new list, so calls are independent and may run in
    /// any order.
    /// </summary>
    public static class MacroCompilerVirtualMouse
    {
        public const byte MOUSE_TIMER_PERIOD = 2;
        const byte MOUSE_SPEED_XY_FACTOR = 250;
        public const byte MOUSE_WHEEL_DELTA = 120;
        const ushort MOUSE_SPEED_WHEEL_FACTOR = 720;
        const ushort MOUSE_SPEED_MULTIPLIER = 32768;

        /// <summary>
        /// Returns the whole trackpad-to-mouse program. deflectionPoints is handed by ref to
        /// InitDeflection, and its count is embedded as one byte in both axis blocks, so a count
        /// above 255 is truncated modulo 256.
        /// </summary>
        public static byte[] TrackPadSpringVirtualMouse(BaseDirectionalAnalogGroup analogGroup,
                                                        ControllerTypeEnum controllerType,
                                                        REWASD_MACRO_COMMAND command,
                                                        ushort controllerIndexBitmask, 
                                                        ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
                                                        bool invertX, bool invertY,
                                                        ushort sensitivityX, ushort sensitivityY,
                                                        byte smoothing, 
                                                        byte modeIndex = 0, 
                                                        short rotation = 0)
        {
            List<byte[]> bytesList = new();

            // Rotation is compiled only for Steam controller types, and only for a non-zero angle
            // within -90..90; any other angle, such as 120, leaves the axes unrotated without
            // error.
            bool isRotationSet = controllerType.IsAnySteam() && rotation != 0 && (rotation >= -90 && rotation <= 90);

            // Steam controllers keep a caller smoothing of 1 to 32; smoothing 0, anything above
            // 32, or any non-Steam controller falls back to 32. The value is written once for each
            // axis in the first finger-position fragment.
            byte smoothingSteamDefault = controllerType.IsAnySteam() && smoothing > 0 && smoothing <= 32 ? smoothing : (byte)32;
            ushort deadZone = 350;

            // Written as a 16-bit little-endian pair next to both the finger-position and the
            // finger-delta reads; it stays 1 unless the touchpad branch below changes it.
            byte timerSensSet = 1; //default

            // Sony-style and engine touchpads override both settings: the timer value becomes 35
            // (bytes 35, 0) and smoothing becomes 1, replacing whatever the Steam rule chose.
            if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad())
            {
                timerSensSet = 35;
                smoothingSteamDefault = 1;
            }

            if (smoothingSteamDefault > 32)
            {
                smoothingSteamDefault = 32;
            }


            byte deflPointsCount = (byte)deflectionPoints.Count;

            // The inversion flags only choose which command byte emits each axis, 66 or 67 for X
            // and 68 or 69 for Y; the operands that follow are the same either way.
            byte invertXByte = 67;
            byte invertYByte = 69; 

            if (invertX)
            {
                invertXByte = 66;
            }

            if (invertY)
            {
                invertYByte = 68;
            }

            //Trackpad Finger Position Set
            List<byte[]> lst_1 = new List<byte[]>();
            lst_1.Add(new byte[] { 232, 0, smoothingSteamDefault, 0, 232, 1, smoothingSteamDefault, 0 });
            // Steam Deck reads its trackpad through the conversion helper, with source indices 2
            // and 3 for the left finger and 5 and 6 otherwise. Other controllers emit the raw
            // command byte followed by the bitmask split low then high, so bitmask 3 gives 3, 0.
            lst_1.Add(controllerType.IsSteamDeck() ?
                MacroCompiler.ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 168, 169,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6) :
                new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 168, 169, 89 });
            lst_1.Add(new byte[] { 166, 168, (byte)(timerSensSet % 256), (byte)(timerSensSet / 256), 166, 169, (byte)(timerSensSet % 256), (byte)(timerSensSet / 256), 190, 169, 150, 96, 0, 0, 150, 98, 0, 0 });
            byte[] byte_0 = lst_1.SelectMany(x => x).ToArray();

            // A single byte 5 goes at the very start of the program, ahead of the deflection
            // setup. It is added only when the group asks for trackball friction and the
            // controller type supports it.
            if (analogGroup.IsTrackballFriction && controllerType.IsTrackballFrictionAvailiable())
            {
                bytesList.Add(new byte[] { 5 });
            }

            //Init Deflection Points Set
            byte[] byte_1 = MacroCompiler.InitDeflection(ref deflectionPoints);
            // The optional leading byte, the deflection setup and the finger-position set make up
            // the prefix. Only what is added after size_1 is measured lies behind the closing
            // command's target.
            bytesList.Add(byte_1);
            bytesList.Add(byte_0);

            // size_1 is the target of the closing command 6. For example, a 40-byte prefix ends at
            // offset 40, which is where the offset computed at the end points.
            int size_1 = bytesList.SelectMany(x => x).ToArray().Length;

            //Trackpad Finger Delta Set
            List<byte[]> lst_3 = new List<byte[]>();
            // The finger-delta read uses the same Steam Deck branching as the position read, but
            // writes to operands 165 and 166 instead of 168 and 169, so position and delta values
            // stay apart.
            lst_3.Add(controllerType.IsSteamDeck() ?
                MacroCompiler.ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 165, 166,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6) :
                new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165, 166, 33 });
            // Only the two timer pairs in this fragment are computed, in the same little-endian
            // form as in the position set; the remaining bytes are fixed.
            lst_3.Add(new byte[] { 166, 165, (byte)(timerSensSet % 256), (byte)(timerSensSet / 256), 166, 166, (byte)(timerSensSet % 256), (byte)(timerSensSet / 256), 190, 166,
                                   150, 33, 0, 0, 174, 165, 0, 0, 3, 0, 6, 4, 0, 152, 33, 1, 0, 174, 166, 0, 0, 3, 0, 6, 4, 0, 152, 33, 1, 0, 174, 33, 2, 0, 3, 0, 6, 1, 0, 0,
                                   182, 171, 165, 184, 171, 168, 182, 168, 165, 233, 0, 171, 171, 182, 172, 166, 184, 172, 169, 182, 169, 166, 233, 1, 172, 172 });
            byte[] byte_2 = lst_3.SelectMany(x => x).ToArray();
            bytesList.Add(byte_2);

            //Virtual Mouse Movement Macro Command Set
            byte[] byte_3 = new byte[] { 150, 82, (byte)(sensitivityX % 256), (byte)(sensitivityX / 256), 182, 173, 171, 191, 173, 193, 173, 182, 32, 173, 224, 173, deflPointsCount, 50, 174, 173, 0, 0, 3, 0, 6, 7, 0, 150, 82, 0, 0, 6, 10, 0,
                                         185, 82, 173, 186, 82, 32, 152, 82, 1, 0, 185, 171, 82, 183, 96, 171, 182, 171, 96, 158, 171, (byte)(deadZone % 256), (byte)(deadZone / 256), 182, 32, 171, 156, 32, (byte)(deadZone % 256), (byte)(deadZone / 256), 184, 96, 32 };

            byte[] byte_32 = new byte[] { 150, 93, (byte)(sensitivityY % 256), (byte)(sensitivityY / 256), 182, 173, 172, 191, 173, 193, 173, 182, 32, 173, 224, 173, deflPointsCount, 50, 174, 173, 0, 0, 3, 0, 6, 7, 0, 150, 93, 0, 0, 6, 10, 0,
                                          185, 93, 173, 186, 93, 32, 152, 93, 1, 0, 185, 172, 93, 183, 98, 172, 182, 172, 98, 158, 172, (byte)(deadZone % 256), (byte)(deadZone / 256), 182, 32, 172, 156, 32, (byte)(deadZone % 256), (byte)(deadZone / 256), 184, 98, 32 };

            // The emit commands are appended to lst_2 last, so the optional rotation fragment
            // always sits between the two axis blocks and the emit commands.
            byte[] byte_4 = new byte[] { invertXByte, 171, 182, 103, 171 };
            byte[] byte_5 = new byte[] { invertYByte, 172, 182, 104, 172 };
            List<byte[]> lst_2 = new List<byte[]>() { byte_3, byte_32 };

            if (isRotationSet)
            {
                // The angle is stored as its absolute value, so -30 becomes 30, 0; the sign is
                // carried only by the extra two-byte fragment appended when rotation is negative.
                lst_2.Add(new byte[] { 150, 32, (byte)(Math.Abs(rotation) % 256), (byte)(Math.Abs(rotation) / 256), 156, 32, 108, 1 });
                if (rotation < 0)
                {
                    lst_2.Add(new byte[] { 190, 32 });
                }
                lst_2.Add(new byte[] { 227, 171, 172, 32 });
            }

            lst_2.Add(byte_4);
            lst_2.Add(byte_5);
            byte[] byte_6 = lst_2.SelectMany(x => x).ToArray();

            //Switch Xbox Elite Macro Commands Set
            byte[] byte_7 = new List<byte[]>() { byte_6 }.SelectMany(x => x).ToArray();
            bytesList.Add(byte_7);

            //Set cursor speed
            byte[] byte_15 = new byte[] { 20, 4, 0 };
            bytesList.Add(byte_15);

            // modeIndex is a byte, so this covers every value from 0 to 19; 20 and above compile
            // no profile-mode check.
            if (modeIndex >= 0 && modeIndex <= 19)
            {
                //Check Profile Mode
                byte[] byte_16 = MacroCompiler.CompileProfileModeCheck(modeIndex);

                //Mandatory Inner Skip Command
                byte[] byte_18 = new List<byte[]>() { new byte[] { 5 }, new byte[1] }.SelectMany(x => x).ToArray();

                //Set Mandatory Inner Skip Command
                byte_16[byte_16.Length - 2] = (byte)(byte_18.Length % 256);
                // The mode check's last two bytes receive the length of the skip fragment, here 2
                // (bytes 5 and 0), so a failing check steps over exactly that fragment. Changing
                // byte_18 updates the patched length automatically.
                byte_16[byte_16.Length - 1] = (byte)(byte_18.Length / 256);

                bytesList.Add(byte_16);
                bytesList.Add(byte_18);
            }

            // The offset is measured from the end of the three-byte command 6, so it is negative.
            // Example: a 40-byte prefix and 300 bytes so far give 40 - 303 = -263, written as
            // two's complement 0xF9, 0xFE.
            int length_1 = XBUtils.GetListRangeElementsTotalSize(ref bytesList, 0, bytesList.Count);
            int value_96 = size_1 - (length_1 + 3); //+3 command 6 and value bytes

            byte length_1_1 = (byte)(value_96 & 0xff);
            byte length_1_2 = (byte)((value_96 >> 8) & 0xff);

            byte[] byte_96 = new byte[] { 6, length_1_1, length_1_2 };
            bytesList.Add(byte_96);

            return bytesList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the trackball release program from the group's friction setting. With friction
        /// off it returns one zero byte rather than null; a friction of 0 compiles without the
        /// acceleration block.
        /// </summary>
        public static byte[] TrackPadSpringVirtualMouseReleaseTrackball(ControllerTypeEnum controllerType, BaseDirectionalAnalogGroup analogGroup, REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, bool invertX, bool invertY)
        {
            if (!analogGroup.IsTrackballFriction)
            {
                return new byte[1];
            }

            List<byte[]> bytesList = new();
            int value_1 = 0;

            var trackballFriction = analogGroup.TrackballFriction;

            // Friction is capped at 100; at 100 the value derived below becomes 0.
            if (trackballFriction > 100)
            {
                trackballFriction = 100;
            }


            byte invertXByte = 67; 
            byte invertYByte = 69;

            if (invertX)
            {
                invertXByte = 66;
            }

            if (invertY)
            {
                invertYByte = 68;
            }

            if (trackballFriction > 0)
            {
                // Integer arithmetic: friction 50 gives (1300 - 650) / 50 = 13, friction 10 gives
                // 1170 / 10 = 117, and friction 100 gives 0. The guard avoids division by zero and
                // leaves value_1 at 0 for friction 0.
                value_1 = (1300 - trackballFriction * 1300 / 100) / trackballFriction;
            }

            //Calculate Virtual Mouse Delta Set //
            bytesList.Add(new byte[] { 150, 34, 0, 0, 150, 33, (byte)(value_1 % 256), (byte)(value_1 / 256), 222, 103, 104, 162, 182, 163, 162, 174, 162, 0, 0, 3, 0, 6, 1, 0, 0 });

            // The first block is 25 bytes and embeds value_1 little-endian, so size_1 is 25 and
            // the closing command 6 points just past it.
            int size_1 = bytesList.SelectMany(x => x).ToArray().Length;

            byte[] byte_4 = new byte[] { invertXByte, 103 };
            byte[] byte_5 = new byte[] { invertYByte, 104 };

            //Virtual Mouse Release Trackball Macro Command Set
            bytesList.Add(controllerType.IsSteamDeck() ?
                MacroCompiler.ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 160, 158,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5,
                  command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6) :
                new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 160, 158, 164 });

            // This fixed fragment follows the finger read, which writes to 160 and 158 with a
            // third operand 164. Like the trackpad builder, that read uses indices 2 and 3 for the
            // left finger on Steam Deck and 5 and 6 otherwise. The inversion bytes that come next
            // take only the operands 103 and 104.
            bytesList.Add(new byte[] { 150, 164, 0, 0, 174, 160, 0, 0, 3, 0, 6, 4, 0, 152, 164, 1, 0, 174, 158, 0, 0, 3, 0, 6, 4, 0, 152, 164, 1, 0, 174, 164, 2, 0, 1, 0, 0 });
            bytesList.Add(byte_4);
            bytesList.Add(byte_5);

            //Set cursor speed
            var byteSetCursorSpeedCommand = new byte[] { 20, 4, 0, 152, 34, 1, 0 };
            // Unlike the trackpad builder, the cursor-speed command here is followed by a further
            // fixed fragment in the same array.
            bytesList.Add(byteSetCursorSpeedCommand);

            //Virtual Trackball Release Acceleration Macro Command Set
            if (trackballFriction > 0)
            {
                // This block's length is embedded, together with value_1, in the six-byte command
                // added just before it, so the two arrays must stay adjacent and in this order;
                // edits to the block update that length automatically.
                var virtualTrackballReleaseAccelerationMacroCommandSet = new byte[] { 150, 34, 0, 0, 172, 163, 1, 0, 4, 0, 154, 163, 1, 0, 185, 103, 163, 186, 103, 162, 185, 104, 163, 186, 104, 162 };
                bytesList.Add(new byte[] { 172, 34, (byte)(value_1 % 256), (byte)(value_1 / 256), (byte)(virtualTrackballReleaseAccelerationMacroCommandSet.Length % 256), (byte)(virtualTrackballReleaseAccelerationMacroCommandSet.Length / 256) });
                bytesList.Add(virtualTrackballReleaseAccelerationMacroCommandSet);
                bytesList.Add(new byte[] { 150, 158, 0, 0, 182, 160, 103, 191, 160, 170, 160, 1, 0, 4, 0, 152, 158, 1, 0, 182, 160, 104, 191, 160, 170, 160, 1, 0, 4, 0, 152, 158, 1, 0, 174, 158, 2, 0, 3, 0, 6, 1, 0, 0 });
            }

            // Computed as in the trackpad builder, with the target at offset 25, the end of the
            // first block.
            int length_1 = XBUtils.GetListRangeElementsTotalSize(ref bytesList, 0, bytesList.Count);
            int value_96 = size_1 - (length_1 + 3); //+3 command 6 and value bytes

            byte length_1_1 = (byte)(value_96 & 0xff);
            byte length_1_2 = (byte)((value_96 >> 8) & 0xff);

            byte[] byte_96 = new byte[] { 6, length_1_1, length_1_2 };
            bytesList.Add(byte_96);

            return bytesList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Returns fixed bytes that take no arguments, so every call yields the same array;
        /// VirtualMouseMacroDigitalTemplate calls them through a four-byte offset passed in by its
        /// own caller.
        /// </summary>
        public static byte[] CalculateVirtualMouseDelta()
        {
            return new byte[]
            {
                182,79,73, 174,75,0, 0,32,0, 23,80, 170,80, 128,62, 20,0, 185,80,75, 156,80, 0,8, 158,80, 232,3, 183,79,80, 172,79,1, 128, 4,0, 150,79, 0,128, 170,76,1, 0,3,0, 185,79,79, 185,79,74, 156,79, 0,128, 170,77,1, 0,7,0, 156,79, 250,0, 6,4,0, 156,79, 208,2, 158,79,0,128, 170,76,1,0, 4,0, 158,79, 0,128, 185,79,72, 186,79,73, 23,80, 184,80,71, 185,79,80, 158,79, 232,3, 183,70,79, 182,79,70, 158,79, 0,128, 172,77,1, 0,8,0, 158,79, 120,0, 156,79, 120,0, 182,80,79, 156,80,0,128, 184,70,80,8,78
            };
        }

        /// <summary>
        /// Builds the program for a digital input driving the pointer or wheel. maskItemConditions,
        /// controllerTypeList and controllerBitmaskList are read in parallel by the same index, and
        /// the ref parameters are only read.
        /// </summary>
        public static byte[] VirtualMouseMacroDigitalTemplate(ref List<MacroCompiler.MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, 
            byte command, byte mouseDeflection,
            byte mouseSensitivity, byte mouseAcceleration,
            byte mouseCurveDigital, byte mouseWheelDigital, long calculateMouseDeltaOffset)
        {
            List<byte[]> listBytesCommand = new();

            // Header: sensitivity, acceleration, curve and wheel each fill the low byte of their
            // pair, while mouseDeflection fills the high byte of its pair. The header is 45 bytes
            // long.
            byte[] var_2576_h = new byte[] { 150, 70,0,0, 150,71,0,0,
                                        150,74,mouseSensitivity,0, 150,75,mouseAcceleration,0, 150,76,mouseCurveDigital,0, 150,77,mouseWheelDigital,0,
                                        150, 72, 0, mouseDeflection, 182, 73, 72, 172, 77, 1, 0, 8, 0, 152, 70, 120, 0, 156, 70, 0, 128 };

            // length_0, 45, is the target of the closing command 6, so the call below and
            // everything after it lie past that target.
            int length_0 = var_2576_h.Length;
            listBytesCommand.Add(var_2576_h);

            //CalculateVirtualMouseDelta call - subroutine
            byte calculateMouseDeltaOffsetByte0 = (byte)(calculateMouseDeltaOffset & 255);
            byte calculateMouseDeltaOffsetByte1 = (byte)((calculateMouseDeltaOffset >> 8) & 255);
            byte calculateMouseDeltaOffsetByte2 = (byte)((calculateMouseDeltaOffset >> 16) & 255);
            byte calculateMouseDeltaOffsetByte3 = (byte)((calculateMouseDeltaOffset >> 24) & 255);
            byte[] calculateDeltaByte = new byte[] { 11, 0x4e, calculateMouseDeltaOffsetByte0, calculateMouseDeltaOffsetByte1, calculateMouseDeltaOffsetByte2, calculateMouseDeltaOffsetByte3 };
            listBytesCommand.Add(calculateDeltaByte);

            //Execute Macro Command
            byte executeMacroCommandByte = command;
            // The caller's command byte follows the subroutine call directly, with 79 as its only
            // operand.
            byte[] executeMacroCommandByteSet = new byte[] { executeMacroCommandByte, 79 };
            listBytesCommand.Add(executeMacroCommandByteSet);

            //Set Skip Next Mode
            byte skipNextMode = 20;
            byte[] skipNextModeByte = new byte[] { 23, 71, skipNextMode, 2, 0 };
            listBytesCommand.Add(skipNextModeByte);

            //Process Mask Conditions
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                // Mask fragments are compiled only when the list is non-empty and the validity
                // check passes; otherwise none are written and the program still ends with its
                // command 6.
                int maskItemIndex = 0;

                foreach (MacroCompiler.MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                {
                    // state -1 marks an item that matched neither the gamepad branch nor the
                    // keyboard-or-mouse branch. Such items emit nothing but still advance
                    // maskItemIndex, so the parallel lists stay aligned.
                    int state = -1;
                    int controllerBitmask = controllerBitmaskList[maskItemIndex];

                    if (maskItemCondition.ControllerFamily.IsGamepad() && MacroCompiler.IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[maskItemIndex], maskItemCondition.IsTiltMode))
                    {
                        // A global virtual button is addressed by its own index with bitmask 0,
                        // not by the controller's bitmask.
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            state = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // Non-global gamepad and peripheral states are cast to byte, so the
                            // high state byte written below is always 0 for them; only a global
                            // index can fill it.
                            state = (byte)MacroCompiler.GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[maskItemIndex],
                                        maskItemCondition.IsTiltMode, false, false);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            state = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // Mouse keys use the service button number and other keys use their
                            // scan-code index; either is reduced by one before it becomes the
                            // state.
                            int mouseOrKeyboardIndex = (maskItemCondition.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) :
                                                                                    (ushort)KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1;
                            state = (byte)(mouseOrKeyboardIndex);
                        }
                    }

                    if (state == -1)
                    {
                        maskItemIndex++;
                        continue;
                    }

                    // Eight-byte fragment: bitmask and state, each little-endian, then three fixed
                    // bytes. Bitmask 2 and state 5 give 30, 2, 0, 5, 0, 1, 0, 0.
                    byte[] compileMaskItemToBytes = new byte[] { 30, (byte)(controllerBitmask % 256), (byte)(controllerBitmask / 256), (byte)(state % 256), (byte)(state / 256), 1, 0, 0 };
                    maskItemIndex++;

                    listBytesCommand.Add(compileMaskItemToBytes);
                }
            }

            int size_1 = XBUtils.GetListRangeElementsTotalSize(ref listBytesCommand, 0, listBytesCommand.Count);
            // With no mask items the list totals 45 + 6 + 2 + 5 = 58 bytes, so value_96 = 45 - 61
            // = -16, written as 0xF0, 0xFF.
            int value_96 = length_0 - (size_1 + 3); //+3 command 6 and value bytes

            byte length_1_1 = (byte)(value_96 & 0xff);
            byte length_1_2 = (byte)((value_96 >> 8) & 0xff);

            byte[] byte_96 = new byte[] { 6, length_1_1, length_1_2 };
            listBytesCommand.Add(byte_96);

            return listBytesCommand.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the analog-axis program. It returns null for buttons outside the switch, and for
        /// tilt buttons when isTiltMode is false.
        /// </summary>
        public static byte[] VirtualMouseMacroAnalogTemplate(ushort controllerIndexBitmask, 
            bool isTiltMode,
            ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            GamepadButton gamepadButton, 
            ushort sensitivity, byte command, byte curve, byte modeIndex, bool additionalStickNativeMode, short rotation = 0)
        {
            List<byte[]> bytesList = new();

            byte thumbstickDeflectionPointsCount = (byte)deflectionPoints.Count;

            List<byte[]> lst_1 = new();

            // Horizontal directions pass 72 then 82 and vertical ones 82 then 72, so operand 72
            // holds the axis named by the button and 82 holds the other axis.
            switch (gamepadButton) // analog axe constructor
            {
                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                    lst_1.Add(new byte[] { 42, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 72, 82});
                    break;

                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                    lst_1.Add(new byte[] { 42, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 82, 72 });
                    break;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                    lst_1.Add(new byte[] { 43, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 72, 82 });
                    // Native mode adds a second fragment that applies the same axis pair to
                    // another stick; only right-stick directions get it.
                    if (additionalStickNativeMode) lst_1.Add(MacroCompiler.ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, 72, 82));
                    break;

                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                    lst_1.Add(new byte[] { 43, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 82, 72 });
                    if (additionalStickNativeMode) lst_1.Add(MacroCompiler.ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, 82, 72));
                    break;

                case GamepadButton.BTN_THUMBSTICK_3_UP:
                case GamepadButton.BTN_THUMBSTICK_3_DOWN:
                case GamepadButton.BTN_THUMBSTICK_3_LEFT:
                case GamepadButton.BTN_THUMBSTICK_3_RIGHT:
                    // The additional stick reads channels 0 and 1 into 0x48 and 0x52, which are 72
                    // and 82, the stick operands. The order is swapped for the Y axis so 72 again
                    // holds the mapped axis. The fixed fragment after it works on both operands.
                    if (!gamepadButton.IsAdditionalStickDirectionYAxis())
                        lst_1.Add(new byte[] { 36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x48, 0x00, 36, 
                            (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x52, 0x01 });
                    else
                        lst_1.Add(new byte[] { 36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x48, 0x01, 36, 
                            (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x52, 0x00 });
                    lst_1.Add(new byte[] { 166, 0x48, 0x02, 0x00, 164, 0x48, 0xff, 0x7f, 166, 0x52, 0x02, 0x00, 164, 0x52, 0xff, 0x7f });
                    break;

                // Triggers read a single channel into 72 only; the cross-axis fragment added later
                // is limited to stick and tilt buttons.
                case GamepadButton.BTN_LEFT_TRIGGER:
                    lst_1.Add(new byte[] { 36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x48, 0x00 });
                    break;

                case GamepadButton.BTN_RIGHT_TRIGGER:
                    lst_1.Add(new byte[] { 36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x48, 0x01 });
                    break;

                case GamepadButton.BTN_GYRO_TILT_LEFT:
                case GamepadButton.BTN_GYRO_TILT_RIGHT:
                    if (!isTiltMode)
                        return null; //Not supported

                    lst_1.Add(new byte[] { 44, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x48, 0x52 });
                    break;


                case GamepadButton.BTN_GYRO_TILT_UP:
                case GamepadButton.BTN_GYRO_TILT_DOWN:
                    if (!isTiltMode)
                        return null; //Not supported

                    lst_1.Add(new byte[] { 44, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x52, 0x48 });
                    break;

                default:
                    return null;
            }


            // Rotation applies to stick directions only, never to triggers or tilt, and only for a
            // non-zero angle within -90..90.
            if (rotation != 0 && (rotation >= -90 && rotation <= 90) && 
                (gamepadButton.IsLeftStickDirectionXAxis() ||
                gamepadButton.IsLeftStickDirectionYAxis() ||
                gamepadButton.IsRightStickDirectionXAxis() ||
                gamepadButton.IsRightStickDirectionYAxis() ||
                gamepadButton.IsAdditionalStickDirectionXAxis() ||
                gamepadButton.IsAdditionalStickDirectionYAxis()))
            {
                lst_1.Add(new byte[] { 150, 33, (byte)(Math.Abs(rotation) % 256), (byte)(Math.Abs(rotation) / 256), 156, 33, 108, 1 });
                if (rotation < 0)
                {
                    lst_1.Add(new byte[] { 190, 33 });
                }

                // The rotation fragment takes the axes in the same order as the reader above: 72
                // then 82 for horizontal buttons, and 82 then 72 for vertical ones.
                if (gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT ||
                    gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_LEFT ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_RIGHT)
                {
                    lst_1.Add(new byte[] { 227, 72, 82, 33 });
                }

                if (gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_UP ||
                    gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_UP ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_UP ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_DOWN)
                {
                    lst_1.Add(new byte[] { 227, 82, 72, 33 });
                }
            }

            byte[] byte_13 = lst_1.SelectMany(x => x).ToArray();

            // Sensitivity is little-endian, so 13 gives 13, 0. The final flag is 1 for commands 70
            // and above, the same split CompileVirtualMouseAnalogBytes uses to choose wheel
            // deflection over mouse sensitivity.
            byte[] byte_1 = new byte[] { 150, 74, (byte)(sensitivity % 256), (byte)(sensitivity / 256), 150, 75, 0, 0, 234, 74, 75, curve, command >= 70 ? (byte)0x01 : (byte)0x00 };

            //Init Deflection Points Set
            byte[] byte_0 = MacroCompiler.InitDeflection(ref deflectionPoints);

            //Virtual Mouse Anlog Axe -> Mouse Virtual Direction Macro Command Set
            bytesList.Add(byte_0);
            bytesList.Add(byte_1);

            if (command >= 70 && command <= 73)
            {
                // Commands 70 to 73 get an extra fragment; its literal 120 equals
                // MOUSE_WHEEL_DELTA.
                bytesList.Add(new byte[] { 150, 32, 120, 0, command, 32 });
            }

            if (gamepadButton.IsGyroTiltDirection())
            {
                // For tilt buttons, the copy into 160 is added before value_0 is measured, so it
                // falls inside the prefix; the copy into 159 below comes after the target.
                bytesList.Add(MacroCompiler.SetVarGlobalBitToLocal(36, 160, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
            }

            int value_0 = bytesList.SelectMany(x => x).ToArray().Length;

            if (gamepadButton.IsGyroTiltDirection())
            {
                bytesList.Add(MacroCompiler.SetVarGlobalBitToLocal(36, 159, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));

                // Its last two bytes are replaced with the length of byte_Tilt_Gyro_End, which is
                // 5, so the two arrays are appended together.
                byte[] macroCommandGyroTiltEndInvoke = new byte[] { 189, 159, 160, 6, 0, 182, 160, 159, 6, 3, 0, 6, 0, 0 };

                byte[] byte_Tilt_Gyro_End = new byte[] { 234, 74, 75, curve, command >= 70 ? (byte)0x01 : (byte)0x00 };
                int value_1 = byte_Tilt_Gyro_End.Length;
                macroCommandGyroTiltEndInvoke[^2] = (byte)(value_1 % 256);
                macroCommandGyroTiltEndInvoke[^1] = (byte)(value_1 / 256);

                bytesList.Add(macroCommandGyroTiltEndInvoke);
                bytesList.Add(byte_Tilt_Gyro_End);

            }

            // The last two bytes are patched with the combined length of condition parts 1 and 2.
            // For a stick that is 11 + 26 = 37, giving 37, 0; for a trigger it is 5 + 26 = 31.
            byte[] byte_Condition_0 = new byte[] { 196, 72, 7, 0, 150, 73, 0, 0, 6, 0, 0 };

            List<byte[]> lst_2 = new List<byte[]>() { new byte[] { 191, 72, 182, 80, 72 } };

            if (gamepadButton.IsAnyStickOrGyroTiltDirection())
            {
                lst_2.Add(new byte[] { 191, 82, 222, 80, 82, 80 });
            }

            byte[] byte_Condition_1 = lst_2.SelectMany(x => x).ToArray();

            byte[] byte_Condition_2 = new byte[] { 182, 73, 80, 224, 73, thumbstickDeflectionPointsCount, 50, 174, 80, 0, 0, 9, 0, 185, 72, 73, 186, 72, 80, 6, 4, 0, 150, 72, 0, 0 };

            byte[] byte_Condition_3 = new byte[] { 235, 73, 72, 79, 174, 79, 0, 0, 2, 0, command, 79 };

            byte_Condition_0[byte_Condition_0.Length - 2] = (byte)((byte_Condition_1.Length + byte_Condition_2.Length) % 256);
            byte_Condition_0[byte_Condition_0.Length - 1] = (byte)((byte_Condition_1.Length + byte_Condition_2.Length) / 256);

            // Positive-side directions change the first byte from 196 to 195 and raise the third
            // from 7 to 9; the patched length in the last two bytes is left as it is.
            if (!gamepadButton.IsAnyGyroTiltDirection())
            {
                if (gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT ||
                    gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_UP ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
                    gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_UP ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_RIGHT ||
                    gamepadButton == GamepadButton.BTN_THUMBSTICK_3_UP ||
                    gamepadButton == GamepadButton.BTN_LEFT_TRIGGER ||
                    gamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                {
                    byte_Condition_0[0] = 195;
                    byte_Condition_0[2] += 2;
                }
            }
            else
            {
                if (isTiltMode)
                {
                    // For tilt, which side counts as positive depends on isTiltMode: right and
                    // down when it is true, right and up when it is false.
                    if (gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT ||
                       gamepadButton == GamepadButton.BTN_GYRO_TILT_DOWN)
                    {
                        byte_Condition_0[0] = 195;
                        byte_Condition_0[2] += 2;
                    }
                }
                else
                {
                    if (gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT ||
                       gamepadButton == GamepadButton.BTN_GYRO_TILT_UP)
                    {
                        byte_Condition_0[0] = 195;
                        byte_Condition_0[2] += 2;
                    }
                }
            }

            byte[] byte_2 = new List<byte[]>() { byte_Condition_0, byte_Condition_1, byte_Condition_2, byte_Condition_3 }.SelectMany(x => x).ToArray();

            if (gamepadButton.IsGyroTiltDirection())
            {
                // The combined length of byte_13 and byte_2 is embedded here, so this fragment,
                // byte_13 and byte_2 must be appended in this order with nothing between them.
                bytesList.Add(new byte[] { 174, 159, 0, 0, 3, 0, 6, (byte)((byte_13.Length + byte_2.Length) % 256), (byte)((byte_13.Length + byte_2.Length) / 256) });
            }

            bytesList.Add(byte_13);
            bytesList.Add(byte_2);

            //if condition has wrong mode > skip mapping
            if (modeIndex >= 1 && modeIndex <= 19)
            {
                //Check Profile Mode
                byte[] byte_16 = MacroCompiler.CompileProfileModeCheck(modeIndex);

                //Mandatory Inner Skip Command
                byte[] byte_18 = new byte[1]; //skip commands

                //Set Mandatory Inner Skip Command
                byte_16[byte_16.Length - 2] = (byte)(byte_18.Length % 256);
                byte_16[byte_16.Length - 1] = (byte)(byte_18.Length / 256);

                // Unlike the trackpad builder, mode 0 gets no check here; the skip fragment is a
                // single zero byte, so the patched length is 1.
                bytesList.Add(byte_16);
                bytesList.Add(byte_18);
            }

            //Set cursor speed
            byte[] byte_15 = new byte[] { 20, 2, 0 };
            bytesList.Add(byte_15);

            // The target is value_0, the end of the deflection, sensitivity and wheel setup, and
            // the offset is encoded as in the trackpad builder.
            int length_1 = XBUtils.GetListRangeElementsTotalSize(ref bytesList, 0, bytesList.Count);
            int value_96 = value_0 - (length_1 + 3); //+3 command 6 and value bytes

            byte length_1_1 = (byte)(value_96 & 0xff);
            byte length_1_2 = (byte)((value_96 >> 8) & 0xff);

            byte[] byte_96 = new byte[] { 6, length_1_1, length_1_2 };
            bytesList.Add(byte_96);

            return bytesList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Entry point for analog sources mapped to a mouse direction. It returns null when
        /// mappedKeysByte is not a mouse-analog key; otherwise it returns whatever the chosen
        /// builder returns, which may also be null.
        /// </summary>
        public static byte[] CompileVirtualMouseAnalogBytes(ushort controllerIndexBitmask, bool isTiltMode, byte mappedKeysByte,
            GamepadButton gamepadButton, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            bool additionalStickNativeMode, Performance performance, byte mouseSensitivity = 4, byte wheelDeflection = 13, REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveParabolic, byte
            modeIndex = 0, short rotation = 0)
        {
            //Check if mapped key is a Virtual Mouse Direction
            if (!KeyScanCodeV2.IsMappedKeyByteMouseAnalog(mappedKeysByte))
            {
                return null;
            }

            // Sensitivity 0 falls back to the default 4, and values above 100 are capped at 100;
            // wheelDeflection is passed on unchecked.
            if (mouseSensitivity == 0) mouseSensitivity = 4;
            if (mouseSensitivity > 100)
            {
                mouseSensitivity = 100;
            }

            // Mouse-analog key bytes from 0xf0 map onto commands from 66: 0xf0 gives 66 and 0xf4
            // gives 70. Commands 70 and above use the wheel deflection instead of the sensitivity.
            byte command = (byte)(mappedKeysByte - 0xf0 + 66);

            //Firmware Deflection Media Wheel if direction is Up/Left/Right/Down
            byte mouseSensitivityPerVirtualMouseDirection = command >= 70 ? wheelDeflection : mouseSensitivity;

            byte[] idk;

            // Tilt buttons outside tilt mode go to the gyro builder, which also receives
            // performance but no rotation. Everything else, including tilt in tilt mode, uses the
            // analog template with rotation.
            if (gamepadButton.IsAnyGyroTiltDirection() && !isTiltMode)
            {
                idk = MacroCompiler.GyroVirtualMouseDirection(controllerIndexBitmask, ref deflectionPoints, gamepadButton, mouseSensitivityPerVirtualMouseDirection, command, performance, modeIndex);
            }
            else
            {
                idk = VirtualMouseMacroAnalogTemplate(controllerIndexBitmask, isTiltMode, ref deflectionPoints, gamepadButton, 
                    mouseSensitivityPerVirtualMouseDirection,
                    command, (byte)curve, modeIndex, additionalStickNativeMode, rotation);
            }

            return idk;
        }
    }
}
