/*
 * Builds byte-coded macro command sequences for releasing a two-axis virtual stick (a plain and a
 * trackball variant) and for pressing or releasing one virtual direction. Each method appends byte
 * arrays to a list of blocks in a fixed order and then flattens them into one array with
 * SelectMany. Several blocks carry 16-bit little-endian lengths, counts or backward offsets worked
 * out from the sizes of neighbouring blocks, so changing the order or size of any block changes
 * those values. Variable numbers come from the GetVarGlobal/GetVarLocal helpers. When locked
 * relative-axis variables are found for the given globals, an extra section is emitted that copies
 * them with SetVarGlobalToLocal and ends in a backward offset. ConfigDataAnalyzer supplies the
 * output gamepad bitmask for each destination axis and, in two methods, the timer period.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns the release sequence for a stick whose X and Y axes are driven through the given
        /// global, local and virtual variables. The result has a leading one-byte block, an
        /// optional locked-relative section, one unlock block covering both axes, and a closing
        /// one-byte block.
        /// </summary>
        private static byte[] VirtualStickRelease(ConfigDataAnalyzer configDataAnalyzer, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, byte varVirtual)
        {
            // Blocks are kept separate until the end so that sizes can be measured with
            // GetListRangeElementsTotalSize before the flattening at the bottom.
            var commandBlocks = new List<byte[]>();
            // The destination stick bytes are cast to REWASD_MACRO_COMMAND to look up their
            // absolute-axis variables, and trigger index 0 is passed because both targets are
            // stick axes.
            var dstStickXAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickXAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickYAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            var dstStickYAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            // Only global gyro-relative variables are fetched here. Each one is paired with the
            // fixed variable 0x20 inside the unlock block.
            var dstStickXGyroRelativeVarGlobal = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickYGyroRelativeVarGlobal = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);

            // Set to true only when all four locked variables, global and local for X and Y, are
            // nonzero. A single zero lookup leaves out the whole locked section.
            var lockedRelativeMovements = false;

            // The locked globals are derived from the axis globals, and the locked locals from
            // those locked globals, so the second pair of calls depends on the first.
            var varGlobalLockedRelativeX = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            var varGlobalLockedRelativeY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);

            var varLocalLockedRelativeX = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeX);
            var varLocalLockedRelativeY = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeY);

            if (varGlobalLockedRelativeX != 0 && varLocalLockedRelativeX != 0 && varGlobalLockedRelativeY != 0 && varLocalLockedRelativeY != 0)
                lockedRelativeMovements = true;


            // The one-byte leading block fixes the base for the backward offset used in the locked
            // section.
            var releaseStickCommandBlock = new byte[]
            {
                2
            };
            commandBlocks.Add(releaseStickCommandBlock);
            // Equals 1, the position just past the leading block. The locked section's closing
            // offset is measured back to this position.
            var releaseStickCommandBlockWordOffset1 = releaseStickCommandBlock.Length;

            #region case for locked relative movement
            // Emitted only when locked variables exist. Without it, the sequence goes straight
            // from the leading block to the unlock block.
            if (lockedRelativeMovements)
            {
                // The X value is copied first and the Y value second. The next block reads both
                // copies through their local variables.
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeX, varLocalLockedRelativeX, 8));
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeY, varLocalLockedRelativeY, 8));

                // In the 174 command, the last two bytes (6, 0) match the 6 bytes that follow it:
                // the 3-byte command starting with 20 and the 3-byte command starting with 6
                // appended just after this block.
                commandBlocks.Add(new byte[]
                {
                    183,
                    varLocalLockedRelativeX,
                    varLocalLockedRelativeY,

                    174,
                    varLocalLockedRelativeX,
                    0x00, 0x00,
                    0x06, 0x00,

                    20,
                    0x01, 0x00
                });

                // Measures every block added so far, including the leading block, the two
                // SetVarGlobalToLocal blocks and the 14-byte block above.
                var containerBlockTotalSize = XBUtils.GetListRangeElementsTotalSize(ref commandBlocks, 0, commandBlocks.Count);
                // Gives a negative distance from the end of the 3-byte command being built back to
                // the position just after the leading block. For example, a total of 40 gives 1 -
                // (40 + 3) = -42.
                var containerBlockDestroySize = releaseStickCommandBlockWordOffset1 - (containerBlockTotalSize + 3);
                // The negative value is stored as 16-bit two's complement, low byte first. For
                // -42, the low byte is 0xD6 and the high byte is 0xFF.
                var containerBlockDestroySizeLs = (byte)(containerBlockDestroySize & 0xFF);
                var containerBlockDestroySizeMs = (byte)((containerBlockDestroySize >> 8) & 0xFF);
                commandBlocks.Add(new byte[] { 6, containerBlockDestroySizeLs, containerBlockDestroySizeMs });
            }
            #endregion


            // For X and then Y, this block clears varVirtual, processes the absolute, relative and
            // gyro-relative variables of the axis into it, and emits the axis command with its
            // output bitmask. It is 59 bytes long. The same varVirtual is reused for Y after X is
            // done.
            var unlockCommandBlock = new byte[]
            {
                150, varVirtual,
                0x00, 0x00,

                182,
                dstStickXAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickXAbsoluteVarGlobal,
                dstStickXAbsoluteVarLocal,

                200,
                varGlobalX,
                varLocalX,

                8,

                183,
                varVirtual,
                varLocalX,

                200,
                dstStickXGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickX,

                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),

                varVirtual,


                150, varVirtual,
                0x00, 0x00,

                182,
                dstStickYAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickYAbsoluteVarGlobal,
                dstStickYAbsoluteVarLocal,

                200,
                varGlobalY,
                varLocalY,

                8,

                183,
                varVirtual,
                varLocalY,

                200,
                dstStickYGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickY,

                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),

                varVirtual,

                20, 0x01, 0x00
            };

            // The unlock block always runs after the locked section when that section is present,
            // so its variables see the copies made there.
            commandBlocks.Add(unlockCommandBlock);
            // The closing one-byte block is kept as a separate entry here, while the trackball
            // variant puts its closing byte inside its unlock block.
            commandBlocks.Add(new byte[] { 1 });

            // Flattening keeps list order, so the byte positions used in the offset arithmetic
            // above match the output.
            var commandBytes = commandBlocks.SelectMany(x => x).ToArray();

            return commandBytes;
        }

        /// <summary>
        /// Returns the trackball release sequence. It has a 16-byte setup block, an optional locked
        /// section, a touch read whose result decides whether the 60-byte unlock block runs, a
        /// friction step that runs once the counter in variable 160 reaches the threshold, and a
        /// tail that writes the axes from variables 103 and 104. A final backward offset returns to
        /// the end of the setup block.
        /// </summary>
        private static byte[] VirtualStickReleaseTrackball(ConfigDataAnalyzer configDataAnalyzer, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, REWASD_MACRO_COMMAND command, BaseDirectionalAnalogGroup analogGroup, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, byte varVirtual)
        {
            var commandBlocks = new List<byte[]>();
            var dstStickXAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickXAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickYAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            var dstStickYAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            var dstStickXGyroRelativeVarGlobal = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            var dstStickYGyroRelativeVarGlobal = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            var lockedRelativeMovements = false;
            var varGlobalLockedRelativeX = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            var varGlobalLockedRelativeY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            var varLocalLockedRelativeX = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeX);
            var varLocalLockedRelativeY = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeY);

            if (varGlobalLockedRelativeX != 0 && varLocalLockedRelativeX != 0 && varGlobalLockedRelativeY != 0 && varLocalLockedRelativeY != 0)
                lockedRelativeMovements = true;
            // TrackballFriction is copied so that it can be clamped to the range 1..100 without
            // changing analogGroup.
            ushort FrictionX = analogGroup.TrackballFriction;
            if (FrictionX > 100) FrictionX = 100;
            // Zero is raised to 1 because the next line divides by FrictionX.
            if (FrictionX == 0) FrictionX = 1;
            // Integer arithmetic. Friction 50 gives (1300 - 650) / 50 = 13, friction 1 gives 1287,
            // and friction 100 gives 0. Higher friction therefore gives a smaller threshold.
            var threshold = (1300 - FrictionX * 1300 / 100) / FrictionX;
            // The threshold is written low byte first after 150, 159. The block is 16 bytes long,
            // and every backward offset in this method is measured to its end.
            var releaseStickCommandBlock = new byte[]
            {
                2,

                150, 160, 0x00, 0x00,

                150, 159, (byte) (threshold % 256), (byte) (threshold / 256),
                222, 103, 104, 162,
                182, 163, 162
            };

            commandBlocks.Add(releaseStickCommandBlock);
            // Equals 16, the length of the setup block. Both the locked section and the final
            // block compute their offsets against this position.
            var releaseStickCommandBlockWordOffset1 = releaseStickCommandBlock.Length;

            #region case for locked relative movement
            // Same locked section as in VirtualStickRelease, except that its backward offset leads
            // to position 16 instead of 1.
            if (lockedRelativeMovements)
            {
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeX, varLocalLockedRelativeX, 8));
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeY, varLocalLockedRelativeY, 8));

                commandBlocks.Add(new byte[]
                {
                    183,
                    varLocalLockedRelativeX,
                    varLocalLockedRelativeY,

                    174,
                    varLocalLockedRelativeX,
                    0x00, 0x00,
                    0x06, 0x00,

                    20,
                    0x01, 0x00
                });

                // The total here includes the 16-byte setup block, so the offset counts back over
                // the setup block's contents.
                var lockedBlockTotalSize = XBUtils.GetListRangeElementsTotalSize(ref commandBlocks, 0, commandBlocks.Count);
                var lockedBlockDestroySize = releaseStickCommandBlockWordOffset1 - (lockedBlockTotalSize + 3);
                var lockedBlockDestroySizeLs = (byte)(lockedBlockDestroySize & 0xFF);
                var lockedBlockDestroySizeMs = (byte)((lockedBlockDestroySize >> 8) & 0xFF);
                commandBlocks.Add(new byte[] { 6, lockedBlockDestroySizeLs, lockedBlockDestroySizeMs });
            }
            #endregion
            // Same per-axis layout as in VirtualStickRelease, plus a trailing byte 1. That makes
            // 60 bytes, so the length written in front of it below is 60, 0.
            var unlockCommandBlock = new byte[]
            {
                150, varVirtual,
                0x00, 0x00,

                182,
                dstStickXAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickXAbsoluteVarGlobal,
                dstStickXAbsoluteVarLocal,

                200,
                varGlobalX,
                varLocalX,

                8,

                183,
                varVirtual,
                varLocalX,

                200,
                dstStickXGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickX,

                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),

                varVirtual,


                150, varVirtual,
                0x00, 0x00,

                182,
                dstStickYAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickYAbsoluteVarGlobal,
                dstStickYAbsoluteVarLocal,

                200,
                varGlobalY,
                varLocalY,

                8,

                183,
                varVirtual,
                varLocalY,

                200,
                dstStickYGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickY,

                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),

                varVirtual,

                20, 0x01, 0x00,

                1
            };

            // Steam Deck controllers go through ConvertSteamDeckTrackpadToSteamTrackpad with
            // variables 32 and 33 and the pair 0x02/0x03 for m_get_left_finger, or 0x05/0x06 for
            // any other command. Other controllers get a plain 6-byte command made of the command
            // byte, the little-endian controller bitmask and variables 32, 33 and 34.
            var commandBlockTimerFire = ControllerTypeExtensions.IsSteamDeck(controllerType)
                ? ConvertSteamDeckTrackpadToSteamTrackpad(
                    controllerIndexBitmask,
                    (byte) 32,
                    (byte) 33,
                    command is REWASD_MACRO_COMMAND.m_get_left_finger ? (byte) 0x02 : (byte) 0x05,
                    command is REWASD_MACRO_COMMAND.m_get_left_finger ? (byte) 0x03 : (byte) 0x06
                    )
                : new byte[]
                {
                    (byte) command, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 32, 33, 34
                };

            // This block has to come immediately before the test block below, which reads
            // variables 32, 33 and 34.
            commandBlocks.Add(commandBlockTimerFire);

            // Each 16-bit count after 174 or 6 matches the number of bytes that follow it up to a
            // point. For example, "174, 32, ..., 3, 0" is followed by the 3-byte command "6, 4,
            // 0", which is followed by the 4-byte "152, 34, 1, 0". The last "174, 162, ..., 9, 0"
            // covers the 6-byte 174 command and the 3-byte 6 command. The final 6 command carries
            // the length of the unlock block appended next.
            commandBlocks.Add(new byte[]
            {
                150, 34, 0x00, 0x00,
                174, 32, 0x00, 0x00, 0x03, 0x00,
                6, 0x04, 0x00,
                152, 34, 0x01, 0x00,

                174, 33, 0x00, 0x00, 0x03, 0x00,
                6, 0x04, 0x00,
                152, 34, 0x01, 0x00,

                174, 34, 0x02, 0x00, 0x04, 0x00,
                150, 163, 0x00, 0x00,

                174, 162, 0x00, 0x00, 0x09, 0x00,
                174, 163, 0x00, 0x00, 0x03, 0x00,
                6, (byte) (unlockCommandBlock.Length % 256), (byte) (unlockCommandBlock.Length / 256)
            });

            // Must directly follow the test block, whose last 3-byte command uses this block's
            // length.
            commandBlocks.Add(unlockCommandBlock);

            // 0x2C, 0x01 encodes 300 low byte first, and 0x01, 0x00 encodes 1. Each inner count
            // again matches the bytes after it. The 7 after the first 172 covers a 4-byte 154
            // command and a 3-byte 6 command. The 0x0A (10) covers the 6-byte 172 command and the
            // 4-byte 154 command.
            var frictionCommandBlock = new byte[]
            {
                150, 160, 0x00, 0x00,

                172, 163, 0x2C, 0x01, 0x07, 0x00,
                154, 163, 0x2C, 0x01,
                6, 0x0A, 0x00,

                172, 163, 0x01, 0x00, 0x04, 0x00,
                154, 163, 0x01, 0x00,

                185, 103, 163,
                186, 103, 162,
                185, 104, 163,
                186, 104, 162
            };

            // Compares variable 160 with the friction threshold and carries the friction block's
            // length. The friction block is therefore appended immediately after this header, and
            // its length is measured before the header is built.
            commandBlocks.Add(new byte[]
            {
                172, 160,
                (byte) (threshold % 256),
                (byte) (threshold / 256),
                (byte) (frictionCommandBlock.Length % 256),
                (byte) (frictionCommandBlock.Length / 256)
            });
            commandBlocks.Add(frictionCommandBlock);

            // Copies variable 103 into varVirtual for X and variable 104 for Y, then runs the same
            // per-axis steps as the unlock block. It ends with the configured timer period and
            // "152, 160, 1, 0" on variable 160, the variable that was cleared in the setup block
            // and compared with the threshold above.
            commandBlocks.Add(new byte[]
            {
                182,
                varVirtual,
                103,

                182,
                dstStickXAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickXAbsoluteVarGlobal,
                dstStickXAbsoluteVarLocal,

                200,
                varGlobalX,
                varLocalX,

                8,

                183,
                varVirtual,
                varLocalX,

                200,
                dstStickXGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickX,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),

                varVirtual,


                182,
                varVirtual,
                104,

                182,
                dstStickYAbsoluteVarLocal,
                varVirtual,

                201,
                dstStickYAbsoluteVarGlobal,
                dstStickYAbsoluteVarLocal,

                200,
                varGlobalY,
                varLocalY,

                8,

                183,
                varVirtual,
                varLocalY,

                200,
                dstStickYGyroRelativeVarGlobal,
                0x20,

                8,

                183,
                varVirtual,
                0x20,

                dstStickY,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),

                varVirtual,
                20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0x00,

                152, 160, 0x01, 0x00
            });

            // The size is measured after every other block, so the closing offset covers the whole
            // sequence from the start.
            var containerBlockTotalSize = XBUtils.GetListRangeElementsTotalSize(ref commandBlocks, 0, commandBlocks.Count);
            // With a 16-byte setup block, the result is 16 - (total + 3). This leads back past the
            // setup block to the first byte after it, so the setup runs only once.
            var containerBlockDestroySize = releaseStickCommandBlockWordOffset1 - (containerBlockTotalSize + 3);
            var containerBlockDestroySizeLs = (byte)(containerBlockDestroySize & 0xFF);
            var containerBlockDestroySizeMs = (byte)((containerBlockDestroySize >> 8) & 0xFF);
            commandBlocks.Add(new byte[] { 6, containerBlockDestroySizeLs, containerBlockDestroySizeMs });

            // The method does not end with a lone closing byte as VirtualStickRelease does. The
            // byte 1 sits inside the unlock block, and the output ends with the 3-byte offset
            // command.
            return commandBlocks.SelectMany(x => x).ToArray();
        }


        /// <summary>
        /// Builds the press sequence that maps one source direction (stick, trigger or additional
        /// stick) onto one destination axis or trigger. Samples are shaped by deflectionPoints, and
        /// the output is optionally guarded by a locked-relative check. It returns null when the
        /// trigger index is 0 for a trigger source or target, or when the button is none of the
        /// handled kinds.
        /// </summary>
        public static byte[] VirtualDirectionPress(ConfigDataAnalyzer configDataAnalyzer, GamepadButton gamepadButton, ushort controllerIndexBitmask, bool srcDirectionNegavite, byte dstStickAxis, bool dstDirectionNegavite, int dstTriggerIndex, byte varGlobalAxis, byte varLocalAxis, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, byte varVirtualStickDeflection, byte modeIndex, bool additionalStickNativeMode)
        {
            // Trigger sources and trigger destinations both need a 1-based trigger index, and 0 is
            // rejected here before any block is built.
            if (gamepadButton.IsLeftTriggerPress() || gamepadButton.IsRightTriggerPress() || IsTriggerCommand(dstStickAxis))
            {
                if (dstTriggerIndex == 0)
                {
                    Tracer.TraceWrite("VirtualDirectionPress: invalid TriggerIndex!");
                    return null;
                }
            }

            // Applied unconditionally. For non-trigger targets with index 0 the result wraps to
            // 255, but it is written only in the trigger branches.
            var dstTriggerIndexAdjusted = (byte)(dstTriggerIndex - 1);

            var commandBlocks = new List<byte[]>();
            // The count is cast to a byte, so it is kept modulo 256 in the 224 command below.
            var deflectionPointCount = (byte)deflectionPoints.Count;

            // Default variable numbers for the working values. They are replaced as a set when
            // varVirtualStickDeflection is 6.
            byte varVirtualResult = 81;
            byte varVirtualTemp = 82;
            byte varVirtualDeflection = 90;
            byte varVirtualX = 83;
            byte varVirtualY = 84;

            // A deflection variable of 6 selects the second set (92..101). Any other value keeps
            // 81..90.
            if (varVirtualStickDeflection == 6)
            {
                varVirtualResult = 92;
                varVirtualTemp = 93;
                varVirtualDeflection = 101;
                varVirtualX = 94;
                varVirtualY = 95;
            }

            // 192 is the byte written as the X-side operand when a direction is negative. When a
            // direction is positive, both operands become 0xFF.
            const byte VAR_NONE = 192;

            var varSrcXAxis = VAR_NONE;
            var varSrcYAxis = varVirtualStickDeflection;

            var varDstXAxis = VAR_NONE;
            var varDstYAxis = varVirtualResult;

            // The source pair is written in front of the 182 command in the rest block. Negative
            // gives 192 and varVirtualStickDeflection, and positive gives 0xFF, 0xFF.
            if (!srcDirectionNegavite)
            {
                varSrcXAxis = 0xFF;
                varSrcYAxis = 0xFF;
            }

            // The destination pair is written after "192, varVirtualResult" in the destination
            // block, with the same choice between 192/varVirtualResult and 0xFF, 0xFF.
            if (!dstDirectionNegavite)
            {
                varDstXAxis = 0xFF;
                varDstYAxis = 0xFF;
            }


            // dstTriggerIndex is passed through here, unlike the stick release methods, so trigger
            // targets look up their own variables.
            var dstStickAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickAxis, dstTriggerIndex);
            var dstStickAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickAxis, dstTriggerIndex);

            var lockedRelativeMovements = false;

            // Only the global locked variable and varGlobalAxis are checked. The local locked
            // variable is not tested before it is used.
            var varGlobalLockedRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobalAxis);
            var varLocalLockedRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeAxis);
            if (varGlobalAxis != 0 && varGlobalLockedRelativeAxis != 0)
            {
                lockedRelativeMovements = true;
            }


            // The deflection setup comes first, and its length is the base that the final backward
            // offset counts to.
            commandBlocks.Add(InitDeflection(ref deflectionPoints));

            // Measures only the InitDeflection block, because it is the only one in the list at
            // this point.
            var initDeflectionWordsTotal = commandBlocks.SelectMany(x => x).ToArray().Length;

            byte[] deflectionBlock;

            byte[] bumpStickblock;
            // Each of the three branches sets bumpStickblock, which reads the hardware into
            // varVirtualX/varVirtualY and copies one of them into varVirtualStickDeflection, and
            // deflectionBlock, which fills varVirtualDeflection.
            if (gamepadButton.IsLeftStickDirection() || gamepadButton.IsRightStickDirection())
            {
                // Left-stick directions use byte 42 and right-stick directions use 43. The read
                // writes both axes into varVirtualX and varVirtualY.
                var stickType = gamepadButton.IsLeftStickDirection() ? (byte) 42 : (byte) 43;

                var blockContainer = new List<byte[]>();
                var hardware = new List<byte[]>
                {
                    new byte[] {stickType, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varVirtualX, varVirtualY}
                };

                // Only a right-stick source with additionalStickNativeMode gets the extra
                // ApplyAdditionalStickAxisToAnotherStick block, which is appended straight after
                // the stick read.
                if (stickType == 43 && additionalStickNativeMode)
                {
                    hardware.Add(ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, varVirtualX, varVirtualY));
                }

                var hardware2 = hardware.SelectMany(x => x).ToArray();

                // X-axis directions copy varVirtualX into varVirtualStickDeflection, and other
                // directions copy varVirtualY.
                var blockContainerAdditional = gamepadButton.IsStickXAxis()
                    ? new byte[] { 182, varVirtualStickDeflection, varVirtualX }
                    : new byte[] { 182, varVirtualStickDeflection, varVirtualY };

                blockContainer.Add(hardware2);
                blockContainer.Add(blockContainerAdditional);

                bumpStickblock = blockContainer.SelectMany(x => x).ToArray();

                // For stick sources the deflection combines both axes through command 222, while
                // the trigger branch copies its single value.
                deflectionBlock = new byte[]
                {
                    222,
                    varVirtualX, varVirtualY,
                    varVirtualDeflection
                };

            }
            else if (gamepadButton.IsLeftTriggerPress() || gamepadButton.IsRightTriggerPress())
            {

                // Reads the source trigger into varVirtualX, using GetTriggerIndex minus 1 as the
                // trigger number, then copies it into varVirtualStickDeflection.
                bumpStickblock = new byte[]
                {
                    36,
                    (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varVirtualX,
                    (byte) (GetTriggerIndex(gamepadButton) - 1),
                    182, varVirtualStickDeflection, varVirtualX
                };

                deflectionBlock = new byte[]
                {
                    182,
                    varVirtualDeflection, varVirtualX
                };
            }
            else if (gamepadButton.IsAdditionalStickDirection())
            {
                // Reads the additional stick through two 36 commands, with index 0 into
                // varVirtualX and index 1 into varVirtualY. It then applies commands 166 and 164
                // with the constants 2 and 32767 (low byte first) to each axis.
                var blockContainer = new List<byte[]>();

                var hardware = new byte[]
                {
                    36, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varVirtualX, 0x00,
                    36, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varVirtualY, 0x01
                };

                var additional = new byte[]
                {
                    166, varVirtualX, 0x02, 0x00, 164, varVirtualX, 0xFF, 0x7F,
                    166, varVirtualY, 0x02, 0x00, 164, varVirtualY, 0xFF, 0x7F
                };

                var bumpStick = gamepadButton.IsStickXAxis()
                    ? new byte[] { 182, varVirtualStickDeflection, varVirtualX }
                    : new byte[] { 182, varVirtualStickDeflection, varVirtualY };


                blockContainer.Add(hardware);
                blockContainer.Add(additional);
                blockContainer.Add(bumpStick);

                bumpStickblock = blockContainer.SelectMany(x => x).ToArray();

                deflectionBlock = new byte[]
                {
                    222,
                    varVirtualX, varVirtualY,
                    varVirtualDeflection
                };

            }
            else
            {
                // The caller gets null here, just as it does for an invalid trigger index.
                return null;
            }


            // The destination block processes varVirtualResult into the destination axis. Its
            // length is measured before the rest block is built, because two counts in the rest
            // block use it.
            var varGlobalBlockDstContainer = new List<byte[]>();
            varGlobalBlockDstContainer.Add(new byte[]
            {
                195, varVirtualStickDeflection, 0x02, 0x00,
                192, varVirtualResult,
                varDstXAxis, varDstYAxis,
                182,
                dstStickAbsoluteVarLocal, varVirtualResult,
                201,
                dstStickAbsoluteVarGlobal, dstStickAbsoluteVarLocal,
                200, varGlobalAxis, varLocalAxis,
                8,
                183, varVirtualResult, varLocalAxis
            });

            // Trigger destinations add the 0-based trigger index as a fifth byte, and stick axes
            // use four bytes.
            if (IsTriggerCommand(dstStickAxis))
            {
                varGlobalBlockDstContainer.Add(new byte[]
                {
                    dstStickAxis, 
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) % 256),
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) / 256),
                    varVirtualResult,
                    dstTriggerIndexAdjusted
                });
            }
            else
            {
                varGlobalBlockDstContainer.Add(new byte[]
                {
                    dstStickAxis, 
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) % 256),
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) / 256),
                    varVirtualResult
                });
            }

            var varGlobalBlockDst = varGlobalBlockDstContainer.SelectMany(x => x).ToArray();

            var varGlobalBlockRestContainer = new List<byte[]>();
            // The rest block runs in this order: hardware read, source-direction handling,
            // deflection, curve lookup, then the destination block.
            varGlobalBlockRestContainer.Add(bumpStickblock);

            varGlobalBlockRestContainer.Add(new byte[]
            {
                varSrcXAxis, 
                varSrcYAxis, 
                182,
                varVirtualResult,
                varVirtualStickDeflection,
                195, 
                varVirtualStickDeflection, 
                0x02, 0x00,
                192,
                varVirtualResult
            });

            varGlobalBlockRestContainer.Add(deflectionBlock);

            // "224, varVirtualTemp, count, 50" works on the deflection points. The first 174 count
            // is varGlobalBlockDst.Length + 12 because 12 bytes lie between it and
            // varGlobalBlockDst: "185, ..." (3), "186, ..." (3) and the second 174 command (6).
            // The second count is exactly varGlobalBlockDst.Length.
            varGlobalBlockRestContainer.Add(new byte[]
            {
                182, varVirtualTemp, varVirtualDeflection,
                224, varVirtualTemp, deflectionPointCount, 50,
                174, varVirtualTemp, 0x00, 0x00,
                (byte) ((varGlobalBlockDst.Length + 12) % 256), (byte) ((varGlobalBlockDst.Length + 12) / 256),
                185, varVirtualResult, varVirtualTemp,
                186, varVirtualResult, varVirtualDeflection,
                174, varVirtualResult, 0x00, 0x00,
                (byte) (varGlobalBlockDst.Length % 256), (byte) (varGlobalBlockDst.Length / 256)
            });

            // Has to be the last piece of the rest block, because both counts above measure up to
            // its end.
            varGlobalBlockRestContainer.Add(varGlobalBlockDst);

            var varGlobalBlockRestUglyContainer = varGlobalBlockRestContainer.SelectMany(x => x).ToArray();

            // When locked variables exist, the rest block is preceded by a copy and a 174 command
            // on the locked local variable, and that command's count equals the rest block's full
            // length.
            if (lockedRelativeMovements)
            {
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeAxis, varLocalLockedRelativeAxis, 8));
                commandBlocks.Add(new byte[]
                {
                    174, varLocalLockedRelativeAxis,
                    0x01, 0x00,
                    (byte) (varGlobalBlockRestUglyContainer.Length % 256),
                    (byte) (varGlobalBlockRestUglyContainer.Length / 256)
                });
            }

            commandBlocks.Add(varGlobalBlockRestUglyContainer);

            // The timer period comes from GetVirtualTimerPeriod with
            // configDataAnalyzer.Performance, and it follows the rest block whether or not the
            // locked guard was emitted.
            var preFlightBlock = new byte[] { 20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0x00 };
            commandBlocks.Add(preFlightBlock);

            // Only mode indexes 1 through 19 add the legacy pair of blocks. For 0 or 20 and above,
            // they are left out.
            if (modeIndex is >= 1 and <= 19)
            {
                // The two trailing zeros are placeholders. They are overwritten below with the
                // length of the main block.
                var lagacyInitialUpdateEventMap = new byte[]
                {
                    208, 0x01, modeIndex, 0x00, 0x00
                };
                // A 26-byte block: byte 5, then the same per-axis steps applied to
                // varVirtualStickDeflection, the output command, and "20, 1, 0, 0".
                var lagacyMainCommandBlock = new byte[]
                {
                    5,
                    150, varVirtualStickDeflection,
                    0x00, 0x00,
                    182, dstStickAbsoluteVarLocal, varVirtualStickDeflection,
                    201, dstStickAbsoluteVarGlobal, dstStickAbsoluteVarLocal,
                    200, varGlobalAxis, varLocalAxis,
                    8,
                    183, varVirtualStickDeflection, varLocalAxis,
                    dstStickAxis,


                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) % 256),
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) / 256),

                    varVirtualStickDeflection,
                    20,
                    0x01,
                    0x00,
                    0x00
                };

                // Writes the main block's length low byte first. For 26 bytes, the map ends in 26,
                // 0.
                lagacyInitialUpdateEventMap[lagacyInitialUpdateEventMap.Length - 2] = (byte)(lagacyMainCommandBlock.Length % 256);
                lagacyInitialUpdateEventMap[lagacyInitialUpdateEventMap.Length - 1] = (byte)(lagacyMainCommandBlock.Length / 256);

                commandBlocks.Add(lagacyInitialUpdateEventMap);
                commandBlocks.Add(lagacyMainCommandBlock);
            }

            // Measures every block, including InitDeflection and the optional legacy pair, because
            // the offset has to cover all of them.
            var containerBlockTotalSize = XBUtils.GetListRangeElementsTotalSize(ref commandBlocks, 0, commandBlocks.Count);

            // Goes back to the end of the InitDeflection block, so the deflection setup runs only
            // once. For example, 20 setup bytes and a 200-byte total give 20 - 203 = -183, which
            // is written as 0x49, 0xFF.
            var containerBlockDestroySize = initDeflectionWordsTotal - (containerBlockTotalSize + 3);

            var containerBlockDestroySizeLs = (byte)(containerBlockDestroySize & 0xFF);
            var containerBlockDestroySizeMs = (byte)((containerBlockDestroySize >> 8) & 0xFF);
            var containerDestroy = new byte[] { 6, containerBlockDestroySizeLs, containerBlockDestroySizeMs };

            commandBlocks.Add(containerDestroy);

            return commandBlocks.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the release sequence for one destination axis or trigger. It has a leading byte,
        /// an optional locked section, an unlock block that processes the axis variables into
        /// varVirtual and writes the output, and a closing byte. It returns null for a trigger
        /// destination with index 0.
        /// </summary>
        public static byte[] VirtualDirectionRelease(
            ConfigDataAnalyzer configDataAnalyzer,
            byte dstStickAxis,
            int dstTriggerIndex,
            byte varGlobalAxis,
            byte varLocalAxis,
            byte varVirtual
            )
        {
            // Only trigger destinations need a trigger index. For stick axes, index 0 is accepted.
            if (IsTriggerCommand(dstStickAxis) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("VirtualDirectionRelease: invalid TriggerIndex!");
                return null;
            }

            // Used only in the trigger branch below. For other destinations with index 0, it wraps
            // to 255 and is not written.
            var dstTriggerIndexAdjusted = (byte)(dstTriggerIndex - 1);

            var commandBlocks = new List<byte[]>();
            var dstStickAbsoluteVarGlobal = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickAxis, dstTriggerIndex);
            var dstStickAbsoluteVarLocal = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickAxis, dstTriggerIndex);

            var lockedRelativeMovements = false;

            var varGlobalLockedRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobalAxis);
            var varLocalLockedRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeAxis);
            // Unlike VirtualDirectionPress, this method tests both locked variables and does not
            // look at varGlobalAxis.
            if (varGlobalLockedRelativeAxis != 0 && varLocalLockedRelativeAxis != 0)
            {
                lockedRelativeMovements = true;
            }

            // The one-byte leading block fixes the position (1) that the locked section's backward
            // offset counts to.
            var releaseStickCommandBlock = new byte[] { 0x02 };
            commandBlocks.Add(releaseStickCommandBlock);
            var releaseStickCommandBlockWordOffset1 = releaseStickCommandBlock.Length;


            if (lockedRelativeMovements)
            {
                commandBlocks.Add(SetVarGlobalToLocal(varGlobalLockedRelativeAxis, varLocalLockedRelativeAxis, 8));

                // The count 6 in the 174 command matches the 3-byte "20, 1, 0" command plus the
                // 3-byte offset command appended right after this block.
                commandBlocks.Add(new byte[]
                {
                    174,
                    varLocalLockedRelativeAxis,
                    0x00, 
                    0x00,
                    0x06,
                    0x00,

                    20, 
                    0x01, 
                    0x00
                });

                // Measured after the two locked blocks. For example, a 10-byte SetVarGlobalToLocal
                // block gives 1 + 10 + 10 = 21 bytes, and the offset 1 - 24 = -23 is written as
                // 0xE9, 0xFF.
                var containerBlockTotalSize = XBUtils.GetListRangeElementsTotalSize(ref commandBlocks, 0, commandBlocks.Count);
                var containerBlockDestroySize = releaseStickCommandBlockWordOffset1 - (containerBlockTotalSize + 3);
                var containerBlockDestroySizeLs = (byte)(containerBlockDestroySize & 0xFF);
                var containerBlockDestroySizeMs = (byte)((containerBlockDestroySize >> 8) & 0xFF);
                commandBlocks.Add(new byte[] { 6, containerBlockDestroySizeLs, containerBlockDestroySizeMs });
            }

            // The unlock block is built from pieces because its middle part differs between
            // trigger destinations and axis destinations.
            var unlockCommandSubBlocks = new List<byte[]>();

            unlockCommandSubBlocks.Add(new byte[]
            {
                150, 
                varVirtual,
                0x00, 
                0x00,

                182, 
                dstStickAbsoluteVarLocal,
                varVirtual,

                201, 
                dstStickAbsoluteVarGlobal, 
                dstStickAbsoluteVarLocal,

                200, 
                varGlobalAxis, 
                varLocalAxis,

                8,

                183,
                varVirtual,
                varLocalAxis
            });

            // Trigger destinations append the 0-based trigger index after varVirtual. Axis
            // destinations end at varVirtual.
            if (IsTriggerCommand(dstStickAxis))
            {
                unlockCommandSubBlocks.Add(new byte[]
                {
                    dstStickAxis, 
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) % 256),
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) / 256),
                    varVirtual,
                    dstTriggerIndexAdjusted
                });
            }
            else
            {
                unlockCommandSubBlocks.Add(new byte[]
                {
                    dstStickAxis, 
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) % 256),
                    (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickAxis) / 256),
                    varVirtual
                });
            }


            // The same 3-byte command with period 1 also closes the unlock block in
            // VirtualStickRelease.
            unlockCommandSubBlocks.Add(new byte[]
            {
                20, 
                0x01,
                0x00
            });


            var unlockCommandBlockTotal = unlockCommandSubBlocks.SelectMany(x => x).ToArray();

            commandBlocks.Add(unlockCommandBlockTotal);

            // The closing byte follows the unlock block whether or not the locked section was
            // emitted.
            commandBlocks.Add(new byte[] { 1 });

            return commandBlocks.SelectMany(x => x).ToArray();
        }
    }
}
