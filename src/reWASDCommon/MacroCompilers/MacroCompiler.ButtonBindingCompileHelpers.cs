/*
 * Builds the byte sequences for button macros: fixed-size records for pauses, variable and counter
 * sets, counter and time checks, and longer guarded blocks that release virtual gamepad controls.
 * The small helpers return a literal array with any argument packed lowest byte first. The three
 * larger builders work the same way. Each gathers optional release parts from static MacroCompiler
 * helpers and sums the sizes of the parts it will emit. It writes that sum into a leading header,
 * then appends the parts in order and flattens them with SelectMany. In every 0xAE or 0xAC record
 * built here, bytes 4 and 5 must equal the number of bytes that follow them, so every part counted
 * must be appended and every appended part counted. None of these methods reads or writes instance
 * fields.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            /// <summary>
            /// Encodes a pause as a one-byte marker followed by duration × 10 as a 32-bit
            /// little-endian integer. Example: duration 25 gives 250, emitted as 0x15 0xFA 0x00
            /// 0x00 0x00.
            /// </summary>
            private byte[] CompilePause(byte duration)
            {
                // Because duration is a byte, the product is at most 2550 (0x09F6), so the two
                // upper bytes computed below always come out zero; they are still written, which
                // keeps the record at a fixed five bytes.
                int xb1ms = duration * 10;
                byte xb1_0 = (byte)(xb1ms & 0xFF);
                byte xb1_1 = (byte)((xb1ms >> 8) & 0xFF);
                byte xb1_2 = (byte)((xb1ms >> 16) & 0xFF);
                byte xb1_3 = (byte)((xb1ms >> 24) & 0xFF);
                // The marker comes first; the four count bytes follow, lowest first.
                return new byte[] { 0x15, xb1_0, xb1_1, xb1_2, xb1_3 };
            }
            /// <summary>
            /// Yields exactly the same four bytes as CompileSetVar with variable 0. Slot 0 is the
            /// one that CompileCounterCheck and CompileToggleCounterCheckMax_PressMacro test and
            /// that the reset-counter helpers set to 1.
            /// </summary>
            private byte[] CompileSetCounter(byte value)
            {
                return new byte[] { 0x96, 0x00, value, 0x00 };
            }

            /// <summary>
            /// Four-byte record: marker, variable slot, new value and a zero pad. The same shape
            /// with value 0 is written inline in CompileStopTurboMacroRunning, CompileJmpIfVarZero
            /// and both reset-counter helpers, so a change to this layout must be mirrored there.
            /// </summary>
            private byte[] CompileSetVar(byte variable, byte value)
            {
                return new byte[] { 0x96, variable, value, 0x00 };
            }

            /// <summary>
            /// Seven-byte record whose header names variable 0x1A and whose little-endian length
            /// field (bytes 4 and 5) is 1, counting exactly the single trailing byte.
            /// CompileReturnIfPressMacroRunning has the same shape with variable 0x19.
            /// </summary>
            private byte[] CompileReturnIfReleaseMacroRunning()
            {
                // Bytes 2 and 3 are zero, as in every header built in this file.
                return new byte[] { 0xAE, 0x1A, 0x00, 0x00, 0x01, 0x00, 0x00 };
            }

            /// <summary>
            /// Returns one guarded block. It starts with a six-byte header on variable 0x1F whose
            /// length field counts everything after it. Then come the optional layer-reset bytes,
            /// the stick toggle and axis resets, the optional touchpad, trigger and button
            /// releases, and finally bytesPressActivator. Each optional part is included only when
            /// the activator reports a macro sequence for that control. The ten button and D-pad
            /// parts also require isVirtualDS3.
            /// </summary>
            private byte[] CompileReturnIfDoubleHoldMacroRunning(ConfigDataAnalyzer configDataAnalyzer, bool onlyJumpToLayer, ActivatorXBBinding activator, bool isVirtualDS3)
            {
                // Parts are collected separately and flattened once at the end, so the header can
                // be computed from their sizes before anything is appended.
                List<byte[]> bytesList = new List<byte[]>();

                // These two resets are unconditional: they are always counted in jmpLen and always
                // appended, so they set the minimum size of the guarded region.
                byte[] bytesResetToggle = MacroCompiler.ResetVirtualStickToggle();
                byte[] bytesResetAxis = MacroCompiler.ResetVirtualStickAxis(configDataAnalyzer, true);

                // Each optional part is paired with a length that stays 0 when the part is
                // skipped, so the jmpLen sum below can add every length without null checks.
                byte[] bytesTouchpadReleaseFingers = null;
                int bytesTouchpadReleaseFingersLength = 0;

                // Touchpad release is built only when the activator has a virtual touchpad
                // mapping; otherwise the array stays null and its length 0.
                if (activator.IsVirtualTouchpadMacroMappingPresent)
                {
                    bytesTouchpadReleaseFingers = MacroCompiler.CompileVirtualGamepadTouchpadTwoFingersRelease();
                    bytesTouchpadReleaseFingersLength = bytesTouchpadReleaseFingers.Length;
                }

                byte[] bytesTriggerL = null;
                int bytesTriggerLLength = 0;

                // A trigger is released by passing value 0 to
                // CompileVirtualGamepadTriggerButtonAbs, and only when that trigger has its own
                // macro sequence.
                if (activator.IsGamepadLeftTriggerMacroSequencePresent)
                {
                    bytesTriggerL = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, false);
                    bytesTriggerLLength = bytesTriggerL.Length;
                }

                byte[] bytesTriggerR = null;
                int bytesTriggerRLength = 0;

                if (activator.IsGamepadRightTriggerMacroSequencePresent)
                {
                    bytesTriggerR = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_RIGHT_TRIGGER, 0, false);
                    bytesTriggerRLength = bytesTriggerR.Length;
                }

                // Ten slots for buttons and D-pad directions. They are filled only inside the
                // isVirtualDS3 branch, so for other targets all of them stay null with length 0.
                byte[] bytesButton1 = null;
                int bytesButton1Length = 0;

                byte[] bytesButton2 = null;
                int bytesButton2Length = 0;

                byte[] bytesButton3 = null;
                int bytesButton3Length = 0;

                byte[] bytesButton4 = null;
                int bytesButton4Length = 0;

                byte[] bytesButton5 = null;
                int bytesButton5Length = 0;

                byte[] bytesButton6 = null;
                int bytesButton6Length = 0;

                byte[] bytesButtonDpadDown = null;
                int bytesButtonDpadDownLength = 0;

                byte[] bytesButtonDpadUp = null;
                int bytesButtonDpadUpLength = 0;

                byte[] bytesButtonDpadLeft = null;
                int bytesButtonDpadLeftLength = 0;

                byte[] bytesButtonDpadRight = null;
                int bytesButtonDpadRightLength = 0;

                // The same call with value 0 is used for buttons and D-pad directions as for
                // triggers. The per-control flag keeps unused controls out of both the length and
                // the output.
                if (isVirtualDS3)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent)
                    {
                        bytesButton1 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_1, 0, false);
                        bytesButton1Length = bytesButton1.Length;
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent)
                    {
                        bytesButton2 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_2, 0, false);
                        bytesButton2Length = bytesButton2.Length;
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent)
                    {
                        bytesButton3 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_3, 0, false);
                        bytesButton3Length = bytesButton3.Length;
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent)
                    {
                        bytesButton4 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_4, 0, false);
                        bytesButton4Length = bytesButton4.Length;
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent)
                    {
                        bytesButton5 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_5, 0, false);
                        bytesButton5Length = bytesButton5.Length;
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent)
                    {
                        bytesButton6 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_6, 0, false);
                        bytesButton6Length = bytesButton6.Length;
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent)
                    {
                        bytesButtonDpadDown = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_DOWN, 0, false);
                        bytesButtonDpadDownLength = bytesButtonDpadDown.Length;
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent)
                    {
                        bytesButtonDpadUp = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_UP, 0, false);
                        bytesButtonDpadUpLength = bytesButtonDpadUp.Length;
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent)
                    {
                        bytesButtonDpadLeft = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_LEFT, 0, false);
                        bytesButtonDpadLeftLength = bytesButtonDpadLeft.Length;
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent)
                    {
                        bytesButtonDpadRight = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_RIGHT, 0, false);
                        bytesButtonDpadRightLength = bytesButtonDpadRight.Length;
                    }
                }

                // The layer-reset part comes prebuilt from the activator's
                // MacroCompilerActivatorBinding rather than being compiled here.
                byte[] bytesJumpToLayerResetBinding = null;
                int bytesJumpToLayerResetBindingLength = 0;

                // All four conditions must hold: the caller asked for jump-to-layer only, the
                // activator has a jump-to shift, its current shift type is Hold, and the prebuilt
                // reset bytes are non-null. If any one fails, the part is left out of both jmpLen
                // and the output.
                if (onlyJumpToLayer && activator.IsJumpToShiftPresent && activator.GetCurrentShiftType() == XBEliteWPF.Infrastructure.KeyBindingsModel.XB.ActivatorShiftType.Hold && activator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                {
                    bytesJumpToLayerResetBinding = activator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes;
                    bytesJumpToLayerResetBindingLength = bytesJumpToLayerResetBinding.Length;
                }

                // Five-byte tail: the first four bytes match CompileSetVar(0x1F, 0), on the same
                // variable the header tests, followed by one extra byte. They are counted in
                // jmpLen because they sit after the header.
                byte[] bytesPressActivator = new byte[] { 0x96, 0x1F, 0x00, 0x00, 0x04 };

                // jmpLen must equal the total size of every part appended after the header,
                // including bytesPressActivator. Example: with no optional parts and reset blocks
                // of T and A bytes, jmpLen is T + A + 5.
                int jmpLen = bytesResetToggle.Length + bytesResetAxis.Length + bytesTouchpadReleaseFingersLength + bytesTriggerLLength + bytesTriggerRLength + bytesJumpToLayerResetBindingLength + bytesPressActivator.Length;
                // Button lengths are added only for isVirtualDS3, matching the branch that filled
                // them and the append branch below.
                if (isVirtualDS3)
                {
                    jmpLen += bytesButton1Length;
                    jmpLen += bytesButton2Length;
                    jmpLen += bytesButton3Length;
                    jmpLen += bytesButton4Length;
                    jmpLen += bytesButton5Length;
                    jmpLen += bytesButton6Length;
                    jmpLen += bytesButtonDpadDownLength;
                    jmpLen += bytesButtonDpadUpLength;
                    jmpLen += bytesButtonDpadLeftLength;
                    jmpLen += bytesButtonDpadRightLength;
                }

                // Only the low 16 bits of jmpLen are written, lowest byte first. Example: 300
                // becomes 0x2C, 0x01; a total above 65535 would lose its upper bits.
                byte jumpLen_0 = (byte)(jmpLen & 0xFF);
                byte jumpLen_1 = (byte)((jmpLen >> 8) & 0xFF);

                // Bytes 4 and 5 carry the length; the rest of the header is fixed.
                byte[] bytesJmpIfReleaseMacroRunning = new byte[] { 0xAE, 0x1F, 0x00, 0x00, jumpLen_0, jumpLen_1 };

                bytesList.Add(bytesJmpIfReleaseMacroRunning);

                // Both checks follow from the condition used to build the part, so the part is
                // appended exactly when its length was counted.
                if (bytesJumpToLayerResetBindingLength > 0 && bytesJumpToLayerResetBinding != null)
                {
                    bytesList.Add(bytesJumpToLayerResetBinding);
                }

                // Append order after the header: layer reset, stick toggle, stick axis, touchpad,
                // left trigger, right trigger, the ten isVirtualDS3 controls, then the
                // press-activator tail. Reordering would leave jmpLen unchanged but would change
                // the emitted sequence.
                bytesList.Add(bytesResetToggle);
                bytesList.Add(bytesResetAxis);

                // Each append repeats the flag test and adds a positive-length check. Because
                // lengths are set only under the same flag, this pair is equivalent to the
                // condition under which the length entered jmpLen.
                if (activator.IsVirtualTouchpadMacroMappingPresent && bytesTouchpadReleaseFingersLength > 0)
                {
                    bytesList.Add(bytesTouchpadReleaseFingers);
                }

                if (activator.IsGamepadLeftTriggerMacroSequencePresent && bytesTriggerLLength > 0)
                {
                    bytesList.Add(bytesTriggerL);
                }

                if (activator.IsGamepadRightTriggerMacroSequencePresent && bytesTriggerRLength > 0)
                {
                    bytesList.Add(bytesTriggerR);
                }

                if (isVirtualDS3)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent && bytesButton1Length > 0)
                    {
                        bytesList.Add(bytesButton1);
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent && bytesButton2Length > 0)
                    {
                        bytesList.Add(bytesButton2);
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent && bytesButton3Length > 0)
                    {
                        bytesList.Add(bytesButton3);
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent && bytesButton4Length > 0)
                    {
                        bytesList.Add(bytesButton4);
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent && bytesButton5Length > 0)
                    {
                        bytesList.Add(bytesButton5);
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent && bytesButton6Length > 0)
                    {
                        bytesList.Add(bytesButton6);
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent && bytesButtonDpadDownLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadDown);
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent && bytesButtonDpadUpLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadUp);
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent && bytesButtonDpadLeftLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadLeft);
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent && bytesButtonDpadRightLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadRight);
                    }
                }

                // Appended last so the tail lands after every release part.
                bytesList.Add(bytesPressActivator);

                // SelectMany concatenates the parts in list order, so the header stays first.
                return bytesList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Eleven bytes: a six-byte header on the given variable whose length field is 5, then
            /// the five bytes it counts, which are CompileSetVar(variable, 0) followed by 0x02.
            /// </summary>
            private byte[] CompileStopTurboMacroRunning(byte variable)
            {
                return new byte[] { 0xAE, variable, 0x00, 0x00, 0x05, 0x00, 0x96, variable, 0x00, 0x00, 0x02 };
            }

            /// <summary>
            /// Same seven-byte shape as CompileReturnIfReleaseMacroRunning, naming variable 0x19
            /// instead of 0x1A.
            /// </summary>
            private byte[] CompileReturnIfPressMacroRunning()
            {
                return new byte[] { 0xAE, 0x19, 0x00, 0x00, 0x01, 0x00, 0x00 };
            }

            /// <summary>
            /// Writes a header on variable, followed by CompileSetVar(variable, 0). The length
            /// field covers the caller's len bytes plus those four inline bytes.
            /// </summary>
            private byte[] CompileJmpIfVarZero(byte variable, ushort len)
            {
                // Adding 4 makes the length span the four bytes that this record itself appends
                // after the header, so the caller passes only the size of what comes after this
                // record. Example: len 20 is written as 24, that is 0x18 0x00. The addition is
                // done in ushort, so a len above 65531 wraps.
                len += 4;
                byte len_0 = (byte)(len & 0xFF);
                byte len_1 = (byte)((len >> 8) & 0xFF);
                // Ten bytes in all: the six-byte header and the four bytes the adjusted length
                // already includes.
                return new byte[] { 0xAE, variable, 0x00, 0x00, len_0, len_1, 0x96, variable, 0x00, 0x00 };
            }

            /// <summary>
            /// Fourteen bytes: a header on variable with length 8, then CompileSetCounter(1)
            /// followed by CompileSetVar(variable, 0), which are the eight bytes the length counts.
            /// CompileResetCounterAfterDoubleHoldActivator ends with the same eight bytes.
            /// </summary>
            private byte[] CompileResetCounterAfterHoldActivator(byte variable)
            {
                return new byte[] { 0xAE, variable, 0x00, 0x00, 0x08, 0x00, 0x96, 0x00, 0x01, 0x00, 0x96, variable, 0x00, 0x00 };
            }

            /// <summary>
            /// Builds a header on variable 0x1C whose length counts the bytes after it, followed by
            /// fixed records. When compileTrigger is true and bitmask is nonzero, two more
            /// five-byte records carrying the bitmask are appended, and the length grows to match.
            /// </summary>
            private byte[] CompileRumbleStop(bool compileTrigger, ushort bitmask)
            {
                List<byte[]> bytes = new List<byte[]>();
                // 14 is the size of bytes1 after its six-byte header (four bytes plus two
                // five-byte records); it must change whenever that tail changes.
                byte bytesLeft = (byte)(14);
                // This condition is repeated below for the append, and both places must agree for
                // the length to match the emitted bytes. A zero bitmask drops the extra records
                // even when compileTrigger is true.
                if (compileTrigger && bitmask != 0x0000)
                {
                    // 10 is the size of bytes2, bringing the length to 24.
                    bytesLeft += (byte)(10);
                }
                // Twenty bytes: the six-byte header, the CompileSetVar(0x1C, 0) bytes, and two
                // fixed five-byte records. bytesLeft fills byte 4; byte 5 stays 0 because
                // bytesLeft is at most 24.
                byte[] bytes1 = new byte[] { 0xAE, 0x1C, 0x00, 0x00, bytesLeft, 0x00, 0x96, 0x1C, 0x00, 0x00, 0x50, 0xFF, 0x7F, 0x01, 0x00, 0x51, 0xFF, 0x7F, 0x01, 0x00 };
                bytes.Add(bytes1);
                if (compileTrigger && bitmask != 0x0000)
                {
                    // The bitmask is split low byte first using % and /, which is little-endian
                    // order. Example: bitmask 0x0304 gives 0x04, 0x03 in both records.
                    byte[] bytes2 = new byte[] { 0x52, (byte)(bitmask % 0x100), (byte)(bitmask / 0x100), 0x01, 0x00, 0x53, (byte)(bitmask % 0x100), (byte)(bitmask / 0x100), 0x01, 0x00 };
                    bytes.Add(bytes2);
                }
                // Without the trigger records the result is 20 bytes; with them it is 30.
                return bytes.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Built the same way as CompileReturnIfDoubleHoldMacroRunning, with three differences.
            /// The header tests the given variable, the header ends with 0x05, and the tail writes
            /// slot 0 to 1 and variable to 0 in place of the press-activator bytes.
            /// </summary>
            private byte[] CompileResetCounterAfterDoubleHoldActivator(ConfigDataAnalyzer configDataAnalyzer, byte variable, bool onlyJumpToLayer, ActivatorXBBinding activator, bool isVirtualDS3)
            {
                List<byte[]> bytesList = new List<byte[]>();

                byte[] bytesResetToggle = MacroCompiler.ResetVirtualStickToggle();
                byte[] bytesResetAxis = MacroCompiler.ResetVirtualStickAxis(configDataAnalyzer, true);

                byte[] bytesTouchpadReleaseFingers = null;
                int bytesTouchpadReleaseFingersLength = 0;

                if (activator.IsVirtualTouchpadMacroMappingPresent)
                {
                    bytesTouchpadReleaseFingers = MacroCompiler.CompileVirtualGamepadTouchpadTwoFingersRelease();
                    bytesTouchpadReleaseFingersLength = bytesTouchpadReleaseFingers.Length;
                }

                byte[] bytesTriggerL = null;
                int bytesTriggerLLength = 0;

                if (activator.IsGamepadLeftTriggerMacroSequencePresent)
                {
                    bytesTriggerL = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, false);
                    bytesTriggerLLength = bytesTriggerL.Length;
                }

                byte[] bytesTriggerR = null;
                int bytesTriggerRLength = 0;

                if (activator.IsGamepadRightTriggerMacroSequencePresent)
                {
                    bytesTriggerR = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_RIGHT_TRIGGER, 0, false);
                    bytesTriggerRLength = bytesTriggerR.Length;
                }

                byte[] bytesButton1 = null;
                int bytesButton1Length = 0;

                byte[] bytesButton2 = null;
                int bytesButton2Length = 0;

                byte[] bytesButton3 = null;
                int bytesButton3Length = 0;

                byte[] bytesButton4 = null;
                int bytesButton4Length = 0;

                byte[] bytesButton5 = null;
                int bytesButton5Length = 0;

                byte[] bytesButton6 = null;
                int bytesButton6Length = 0;

                byte[] bytesButtonDpadDown = null;
                int bytesButtonDpadDownLength = 0;

                byte[] bytesButtonDpadUp = null;
                int bytesButtonDpadUpLength = 0;

                byte[] bytesButtonDpadLeft = null;
                int bytesButtonDpadLeftLength = 0;

                byte[] bytesButtonDpadRight = null;
                int bytesButtonDpadRightLength = 0;

                // Filled only for isVirtualDS3, exactly as in
                // CompileReturnIfDoubleHoldMacroRunning.
                if (isVirtualDS3)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent)
                    {
                        bytesButton1 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_1, 0, false);
                        bytesButton1Length = bytesButton1.Length;
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent)
                    {
                        bytesButton2 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_2, 0, false);
                        bytesButton2Length = bytesButton2.Length;
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent)
                    {
                        bytesButton3 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_3, 0, false);
                        bytesButton3Length = bytesButton3.Length;
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent)
                    {
                        bytesButton4 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_4, 0, false);
                        bytesButton4Length = bytesButton4.Length;
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent)
                    {
                        bytesButton5 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_5, 0, false);
                        bytesButton5Length = bytesButton5.Length;
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent)
                    {
                        bytesButton6 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_6, 0, false);
                        bytesButton6Length = bytesButton6.Length;
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent)
                    {
                        bytesButtonDpadDown = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_DOWN, 0, false);
                        bytesButtonDpadDownLength = bytesButtonDpadDown.Length;
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent)
                    {
                        bytesButtonDpadUp = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_UP, 0, false);
                        bytesButtonDpadUpLength = bytesButtonDpadUp.Length;
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent)
                    {
                        bytesButtonDpadLeft = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_LEFT, 0, false);
                        bytesButtonDpadLeftLength = bytesButtonDpadLeft.Length;
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent)
                    {
                        bytesButtonDpadRight = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_RIGHT, 0, false);
                        bytesButtonDpadRightLength = bytesButtonDpadRight.Length;
                    }
                }

                // Same four-part condition as in the sibling builder; the prebuilt reset bytes are
                // used as they are.
                byte[] bytesJumpToLayerResetBinding = null;
                int bytesJumpToLayerResetBindingLength = 0;

                if (onlyJumpToLayer && activator.IsJumpToShiftPresent && activator.GetCurrentShiftType() == XBEliteWPF.Infrastructure.KeyBindingsModel.XB.ActivatorShiftType.Hold && activator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                {
                    bytesJumpToLayerResetBinding = activator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes;
                    bytesJumpToLayerResetBindingLength = bytesJumpToLayerResetBinding.Length;
                }

                // Eight bytes equal to CompileSetCounter(1) followed by CompileSetVar(variable,
                // 0), the same tail CompileResetCounterAfterHoldActivator uses.
                byte[] bytesResetCounter = new byte[] { 0x96, 0x00, 0x01, 0x00, 0x96, variable, 0x00, 0x00 };

                // The leading 1 counts the 0x05 that ends the header, because that byte sits after
                // the length field. Example: with no optional parts and reset blocks of T and A
                // bytes, jmpLen is 1 + T + A + 8.
                int jmpLen = 1 + bytesResetToggle.Length + bytesResetAxis.Length + bytesTouchpadReleaseFingersLength + bytesTriggerLLength + bytesTriggerRLength + bytesJumpToLayerResetBindingLength + bytesResetCounter.Length;
                if (isVirtualDS3)
                {
                    jmpLen += bytesButton1Length;
                    jmpLen += bytesButton2Length;
                    jmpLen += bytesButton3Length;
                    jmpLen += bytesButton4Length;
                    jmpLen += bytesButton5Length;
                    jmpLen += bytesButton6Length;
                    jmpLen += bytesButtonDpadDownLength;
                    jmpLen += bytesButtonDpadUpLength;
                    jmpLen += bytesButtonDpadLeftLength;
                    jmpLen += bytesButtonDpadRightLength;
                }

                // Low 16 bits, lowest byte first, as in the sibling builder.
                byte jumpLen_0 = (byte)(jmpLen & 0xFF);
                byte jumpLen_1 = (byte)((jmpLen >> 8) & 0xFF);

                // Seven bytes: the length in bytes 4 and 5, then the 0x05 already included in
                // jmpLen.
                byte[] bytesJmpIfReleaseMacroRunning = new byte[] { 0xAE, variable, 0x00, 0x00, jumpLen_0, jumpLen_1, 0x05 };

                bytesList.Add(bytesJmpIfReleaseMacroRunning);

                // Parts are appended under the same conditions that fed jmpLen and in the same
                // order as the other double-hold builder, ending with bytesResetCounter.
                if (bytesJumpToLayerResetBindingLength > 0 && bytesJumpToLayerResetBinding != null)
                {
                    bytesList.Add(bytesJumpToLayerResetBinding);
                }

                bytesList.Add(bytesResetToggle);
                bytesList.Add(bytesResetAxis);

                if (activator.IsVirtualTouchpadMacroMappingPresent && bytesTouchpadReleaseFingersLength > 0)
                {
                    bytesList.Add(bytesTouchpadReleaseFingers);
                }

                if (activator.IsGamepadLeftTriggerMacroSequencePresent && bytesTriggerLLength > 0)
                {
                    bytesList.Add(bytesTriggerL);
                }

                if (activator.IsGamepadRightTriggerMacroSequencePresent && bytesTriggerRLength > 0)
                {
                    bytesList.Add(bytesTriggerR);
                }

                // The ten control parts are appended only for isVirtualDS3, matching how they were
                // counted.
                if (isVirtualDS3)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent && bytesButton1Length > 0)
                    {
                        bytesList.Add(bytesButton1);
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent && bytesButton2Length > 0)
                    {
                        bytesList.Add(bytesButton2);
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent && bytesButton3Length > 0)
                    {
                        bytesList.Add(bytesButton3);
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent && bytesButton4Length > 0)
                    {
                        bytesList.Add(bytesButton4);
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent && bytesButton5Length > 0)
                    {
                        bytesList.Add(bytesButton5);
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent && bytesButton6Length > 0)
                    {
                        bytesList.Add(bytesButton6);
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent && bytesButtonDpadDownLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadDown);
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent && bytesButtonDpadUpLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadUp);
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent && bytesButtonDpadLeftLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadLeft);
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent && bytesButtonDpadRightLength > 0)
                    {
                        bytesList.Add(bytesButtonDpadRight);
                    }
                }

                // Placed last so the counter and variable writes follow all release parts.
                bytesList.Add(bytesResetCounter);

                return bytesList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Builds an eight-byte record with time × 10 in bytes 4 and 5, lowest first, and zeros
            /// in bytes 6 and 7. Example: time 30 gives 300, written 0x2C 0x01. The maximum, 255 ×
            /// 10 = 2550, fits in two bytes, so nothing is truncated.
            /// </summary>
            private byte[] CompileCheckReleaseTime(byte time)
            {
                int timeSetMs = time * 10;
                byte time_0 = (byte)(timeSetMs & 0xFF);
                byte time_1 = (byte)((timeSetMs >> 8) & 0xFF);
                // Bytes 0 to 3 are fixed; only bytes 4 and 5 vary with time.
                return new byte[] { 0x18, 0x02, 0xAA, 0x02, time_0, time_1, 0x00, 0x00 };
            }

            /// <summary>
            /// Same time encoding as CompileCheckReleaseTime, with a different fixed prefix; the
            /// two should keep the same scaling.
            /// </summary>
            private byte[] CompileCheckPressTime(byte time)
            {
                int timeSetMs = time * 10;
                byte time_0 = (byte)(timeSetMs & 0xFF);
                byte time_1 = (byte)((timeSetMs >> 8) & 0xFF);
                // Example: time 5 gives 50, so bytes 4 and 5 are 0x32 0x00.
                return new byte[] { 0x17, 0x01, 0xAC, 0x01, time_0, time_1, 0x00, 0x00 };
            }

            /// <summary>
            /// Same six-byte layout as the header in CompileToggleCounterCheckMax_PressMacro,
            /// testing slot 0 against value. The length field is left at 0, so no following bytes
            /// are counted.
            /// </summary>
            private byte[] CompileCounterCheck(byte value)
            {
                return new byte[] { 0xAC, 0x00, value, 0x00, 0x00, 0x00 };
            }

            /// <summary>
            /// Unlike the double-hold builders, this takes each presence flag as a separate
            /// argument and makes the stick resets optional. It returns a six-byte header comparing
            /// slot 0 with maxCounter, whose length counts every following part. After it come the
            /// chosen stick, touchpad, trigger and isVirtualDS3 button releases, then the two bytes
            /// 0x05 0x03.
            /// </summary>
            private byte[] CompileToggleCounterCheckMax_PressMacro(ConfigDataAnalyzer configDataAnalyzer, byte maxCounter,
                                                                            bool isGamepadStickPresent,
                                                                            bool isVirtualTouchpadPresent,
                                                                            bool isGamepadLeftTriggerMacroSequencePresent,
                                                                            bool isGamepadRightTriggerMacroSequencePresent,
                                                                            bool isVirtualDS3,
                                                                            bool isGamepadButton1MacroSequencePresent,
                                                                            bool isGamepadButton2MacroSequencePresent,
                                                                            bool isGamepadButton3MacroSequencePresent,
                                                                            bool isGamepadButton4MacroSequencePresent,
                                                                            bool isGamepadButton5MacroSequencePresent,
                                                                            bool isGamepadButton6MacroSequencePresent,
                                                                            bool isGamepadDpadDownMacroSequencePresent,
                                                                            bool isGamepadDpadUpMacroSequencePresent,
                                                                            bool isGamepadDpadLeftMacroSequencePresent,
                                                                            bool isGamepadDpadRightMacroSequencePresent)
            {
                List<byte[]> bytesList = new List<byte[]>();

                // This two-byte tail is always emitted, so jmpLen starts at its size rather than
                // at 0.
                byte[] bytesPressMacro = new byte[] { 0x05, 0x03 };

                int jmpLen = bytesPressMacro.Length;

                // These stay null when isGamepadStickPresent is false; the append below uses the
                // same flag, so they are never added while null.
                byte[] bytesResetToggle = null;
                byte[] bytesResetAxis1 = null;

                byte[] bytesVirtualGamepadTouchPadTwoFingersRelease = null;

                // The touchpad length is added before the stick lengths, while appending puts the
                // stick first. The sum does not depend on order, so only the set of included parts
                // must match.
                if (isVirtualTouchpadPresent)
                {
                    bytesVirtualGamepadTouchPadTwoFingersRelease = MacroCompiler.CompileVirtualGamepadTouchpadTwoFingersRelease();
                    jmpLen += bytesVirtualGamepadTouchPadTwoFingersRelease.Length;
                }

                // Here, unlike the other builders, the stick toggle and axis resets are optional.
                if (isGamepadStickPresent)
                {
                    bytesResetToggle = MacroCompiler.ResetVirtualStickToggle();
                    bytesResetAxis1 = MacroCompiler.ResetVirtualStickAxis(configDataAnalyzer, true);
                    jmpLen += bytesResetToggle.Length;
                    jmpLen += bytesResetAxis1.Length;
                }

                // Each trigger and button part below is built and counted under one flag and
                // appended under that same flag, so no null array reaches the list.
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsTriggerL = null;

                if (isGamepadLeftTriggerMacroSequencePresent)
                {
                    bytesCompileVirtualGamepadTriggerButtonAbsTriggerL = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, false);
                    jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsTriggerL.Length;
                }

                byte[] bytesCompileVirtualGamepadTriggerButtonAbsTriggerR = null;

                if (isGamepadRightTriggerMacroSequencePresent)
                {
                    bytesCompileVirtualGamepadTriggerButtonAbsTriggerR = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_RIGHT_TRIGGER, 0, false);
                    jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsTriggerR.Length;
                }

                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton1 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton2 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton3 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton4 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton5 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButton6 = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadDown = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadUp = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadLeft = null;
                byte[] bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadRight = null;

                // Buttons and D-pad directions are considered only for isVirtualDS3; otherwise
                // their flags are ignored, both here and when appending.
                if (isVirtualDS3)
                {
                    if (isGamepadButton1MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton1 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_1, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton1.Length;
                    }

                    if (isGamepadButton2MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton2 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_2, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton2.Length;
                    }

                    if (isGamepadButton3MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton3 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_3, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton3.Length;
                    }

                    if (isGamepadButton4MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton4 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_4, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton4.Length;
                    }

                    if (isGamepadButton5MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton5 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_5, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton5.Length;
                    }

                    if (isGamepadButton6MacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButton6 = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_6, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButton6.Length;
                    }

                    if (isGamepadDpadDownMacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadDown = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_DOWN, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadDown.Length;
                    }

                    if (isGamepadDpadUpMacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadUp = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_UP, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadUp.Length;
                    }

                    if (isGamepadDpadLeftMacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadLeft = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_LEFT, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadLeft.Length;
                    }

                    if (isGamepadDpadRightMacroSequencePresent)
                    {
                        bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadRight = MacroCompiler.CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_RIGHT, 0, false);
                        jmpLen += bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadRight.Length;
                    }
                }

                // Low and high bytes of jmpLen; the int locals hold byte-sized values and are cast
                // back to byte in the header. Example: with no optional parts jmpLen is 2, giving
                // 0x02, 0x00.
                int jmpLen_0 = (byte)(jmpLen & 0xFF);
                int jmpLen_1 = (byte)((jmpLen >> 8) & 0xFF);

                // Compares slot 0 with maxCounter and carries the 16-bit length in bytes 4 and 5.
                byte[] bytesJmpResetToggleCounter = new byte[] { 0xAC, 0x00, maxCounter, 0x00, (byte)jmpLen_0, (byte)jmpLen_1 };

                bytesList.Add(bytesJmpResetToggleCounter);

                // Append order: stick toggle and axis, touchpad, left and right triggers, the ten
                // isVirtualDS3 controls, then the two-byte tail, each under the flag that counted
                // it.
                if (isGamepadStickPresent)
                {
                    bytesList.Add(bytesResetToggle);
                    bytesList.Add(bytesResetAxis1);
                }
                if (isVirtualTouchpadPresent)
                {
                    bytesList.Add(bytesVirtualGamepadTouchPadTwoFingersRelease);
                }
                if (isGamepadLeftTriggerMacroSequencePresent)
                {
                    bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsTriggerL);
                }
                if (isGamepadRightTriggerMacroSequencePresent)
                {
                    bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsTriggerR);
                }

                if (isVirtualDS3)
                {
                    if (isGamepadButton1MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton1);
                    }

                    if (isGamepadButton2MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton2);
                    }

                    if (isGamepadButton3MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton3);
                    }

                    if (isGamepadButton4MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton4);
                    }

                    if (isGamepadButton5MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton5);
                    }

                    if (isGamepadButton6MacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButton6);
                    }

                    if (isGamepadDpadDownMacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadDown);
                    }

                    if (isGamepadDpadUpMacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadUp);
                    }

                    if (isGamepadDpadLeftMacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadLeft);
                    }

                    if (isGamepadDpadRightMacroSequencePresent)
                    {
                        bytesList.Add(bytesCompileVirtualGamepadTriggerButtonAbsButtonDpadRight);
                    }
                }

                // Appended last; these are the two bytes jmpLen started with.
                bytesList.Add(bytesPressMacro);

                // Concatenates the header and parts in list order.
                return bytesList.SelectMany(x => x).ToArray();
            }
        }
    }
}
