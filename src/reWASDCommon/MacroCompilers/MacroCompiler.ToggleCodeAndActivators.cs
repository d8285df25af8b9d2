/*
 * Builds the byte sequences a button binding uses for toggle counters and toggle resets, and
 * routes compilation of its start, release, single and combined activators. The two larger byte
 * builders follow the same steps: they compile optional segments, sum their lengths into a
 * six-byte header that carries a counter limit, and flatten header, segments and a one-byte
 * terminator into one array. The release-side builder can also insert blocks built from the mask
 * item conditions it is given. Each activator entry point sets its own counter field to -1 and
 * clears both cached press and release arrays before it hands work to shared compile routines.
 * CompileZeroRumble does this only after its rumble checks pass.
 */
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            /// <summary>
            /// Produces a release sequence that starts with a header holding maxCounter and the
            /// byte length of everything after it, followed by reset segments and the terminator
            /// 0x04. Each optional segment is compiled only when its flag is set, and the ten
            /// button and d-pad segments also need isVirtualDS3. Because the header length and the
            /// appended blocks are both driven by the same flags and lengths, adding a segment
            /// means updating the compile step, the sum and the append step together.
            /// </summary>
            private byte[] CompileToggleCounterCheckMax_ReleaseMacro(ConfigDataAnalyzer configDataAnalyzer, byte maxCounter, 
                bool isVirtualTouchpadPresent, bool isGamepadLeftTriggerMacroSequencePresent, bool isGamepadRightTriggerMacroSequencePresent, bool resetJumpToLayer,
                ref List<MaskItemConditionCompiler> maskItemConditions,
                bool isVirtualDS3,
                bool isGamepadButton1MacroSequencePresent, bool isGamepadButton2MacroSequencePresent, bool isGamepadButton3MacroSequencePresent, bool isGamepadButton4MacroSequencePresent, bool isGamepadButton5MacroSequencePresent, bool isGamepadButton6MacroSequencePresent,
                bool isGamepadDpadDownMacroSequencePresent, bool isGamepadDpadUpMacroSequencePresent, bool isGamepadDpadLeftMacroSequencePresent, bool isGamepadDpadRightMacroSequencePresent)
            {
                // Holds the segments in emission order; SelectMany at the end concatenates them
                // into the returned array without separators.
                List<byte[]> listOfResultReleaseMacroList = new List<byte[]>();

                // These two segments are always emitted, whatever the flags, so they are counted
                // unconditionally in the length sum.
                byte[] resetVirtualStickToggleBytes = ResetVirtualStickToggle();
                byte[] virtualStickResetBytes = ResetVirtualStickAxis(configDataAnalyzer, true);

                // The null array and the zero length are kept together: the sum reads only the
                // length, and the append step checks both the flag and the length, so a skipped
                // segment adds nothing anywhere.
                byte[] compiledVirtualGamepadTouchpadTwoFingersRelease = null;
                int compiledVirtualGamepadTouchpadTwoFingersReleaseLength = 0;
                if (isVirtualTouchpadPresent)
                {
                    compiledVirtualGamepadTouchpadTwoFingersRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
                    compiledVirtualGamepadTouchpadTwoFingersReleaseLength = compiledVirtualGamepadTouchpadTwoFingersRelease.Length;
                }

                // Both trigger segments call CompileVirtualGamepadTriggerButtonAbs with the value
                // 0 and false, the same arguments every other button in this method uses.
                byte[] compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength = 0;
                if (isGamepadLeftTriggerMacroSequencePresent)
                {
                    compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, false);
                    compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro.Length;
                }

                byte[] compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength = 0;
                if (isGamepadRightTriggerMacroSequencePresent)
                {
                    compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_RIGHT_TRIGGER, 0, false);
                    compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro.Length;
                }

                // When isVirtualDS3 is false, all ten lengths stay 0 even if their individual
                // flags are true, so those segments are neither counted nor emitted.
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength = 0;
                if (isVirtualDS3 == true)
                {
                    if (isGamepadButton1MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_1, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro.Length;
                    }

                    if (isGamepadButton2MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_2, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro.Length;
                    }
              
                    if (isGamepadButton3MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_3, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro.Length;
                    }
                   
                    if (isGamepadButton4MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_4, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro.Length;
                    }
               
                    if (isGamepadButton5MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_5, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro.Length;
                    }
                 
                    if (isGamepadButton6MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_6, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro.Length;
                    }
                  
                    if (isGamepadDpadDownMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_DOWN, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro.Length;
                    }
                 
                    if (isGamepadDpadUpMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_UP, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro.Length;
                    }
         
                    if (isGamepadDpadLeftMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_LEFT, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro.Length;
                    }

                    if (isGamepadDpadRightMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_RIGHT, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro.Length;
                    }
                }
                
                // Built before the header because its length, which depends on how many mask item
                // conditions qualify, has to be part of the total.
                byte[] compiledResetToggleJumpToLayerOnReleaseButton = null;
                int compiledResetToggleJumpToLayerOnReleaseButtonLength = 0;
                if (resetJumpToLayer == true)
                {
                    // This can return an empty array when no condition qualifies; its length is
                    // then 0 and the append check below skips it.
                    compiledResetToggleJumpToLayerOnReleaseButton = CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions);
                    compiledResetToggleJumpToLayerOnReleaseButtonLength = compiledResetToggleJumpToLayerOnReleaseButton.Length;
                }

                // Terminator for this release sequence; it is part of the body and so is counted
                // in totalByteLength. The init sequence below uses 0x01 in this position instead.
                byte[] EndCode = { 0x04 };

                // Sums every segment that follows the header, including the terminator; the six
                // header bytes themselves are not included. Lengths of skipped segments are 0
                // here.
                int totalByteLength = resetVirtualStickToggleBytes.Length + virtualStickResetBytes.Length + compiledVirtualGamepadTouchpadTwoFingersReleaseLength + compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength + compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength + compiledResetToggleJumpToLayerOnReleaseButtonLength + EndCode.Length;

                // Inside this block every length is 0 unless isVirtualDS3 was true when compiling,
                // so the guard only skips adding zeros.
                if (isVirtualDS3 == true)
                {
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength;
                }

                // The length is split into two bytes, low byte first; for example a body of 300
                // bytes gives 0x2C then 0x01. Only the low 16 bits are kept, so the body must stay
                // at or below 65535 bytes for the header to match it.
                byte[] JMP_cmd = { 0xAC, 0x00, maxCounter, 0x00, (byte)(totalByteLength & 0xFF), (byte)((totalByteLength >> 8) & 0xFF) };
                // The header goes first so that its length field describes exactly the bytes
                // appended after it.
                listOfResultReleaseMacroList.Add(JMP_cmd);
                // When it is emitted, the jump-to-layer reset comes right after the header and
                // ahead of the stick resets; the length check drops the empty array produced when
                // no condition qualified.
                if (resetJumpToLayer == true && compiledResetToggleJumpToLayerOnReleaseButtonLength >0 &&
                    compiledResetToggleJumpToLayerOnReleaseButton != null)
                {
                    listOfResultReleaseMacroList.Add(compiledResetToggleJumpToLayerOnReleaseButton);
                }

                // The stick toggle reset comes before the stick axis reset; both come before any
                // touchpad, trigger or button release.
                listOfResultReleaseMacroList.Add(resetVirtualStickToggleBytes);
                listOfResultReleaseMacroList.Add(virtualStickResetBytes);

                // Flag and length are checked together, so this append matches the length that was
                // counted in the sum.
                if (isVirtualTouchpadPresent == true && compiledVirtualGamepadTouchpadTwoFingersReleaseLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTouchpadTwoFingersRelease);
                }

                if (isGamepadLeftTriggerMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro);
                }

                if (isGamepadRightTriggerMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro);
                }

                // The DS3 segments follow the fixed order button 1 to 6, then d-pad down, up, left
                // and right, the same order in which they were compiled.
                if (isVirtualDS3 == true)
                {
                    if (isGamepadButton1MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro);
                    }

                    if (isGamepadButton2MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro);
                    }

                    if (isGamepadButton3MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro);
                    }

                    if (isGamepadButton4MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro);
                    }

                    if (isGamepadButton5MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro);
                    }

                    if (isGamepadButton6MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro);
                    }

                    if (isGamepadDpadDownMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro);
                    }

                    if (isGamepadDpadUpMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro);
                    }

                    if (isGamepadDpadLeftMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro);
                    }

                    if (isGamepadDpadRightMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro);
                    }
                }

                // Appended last so that the terminator ends the body whose length the header
                // already records.
                listOfResultReleaseMacroList.Add(EndCode);
                return listOfResultReleaseMacroList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Returns a fixed seven-byte sequence: the same header form with maxCounter and a body
            /// length of 1, followed by a single body byte 0x00. Nothing is compiled, so no reset
            /// segments are included.
            /// </summary>
            private byte[] CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro(byte maxCounter)
            {
                // The length field 0x01, 0x00 equals 1 and covers only the trailing 0x00, so the
                // header and body stay consistent.
                byte[] JMP_cmd = { 0xAC, 0x00, maxCounter, 0x00, 0x01, 0x00, 0x00 };

                return JMP_cmd;
            }

            /// <summary>
            /// Produces the toggle init sequence in the same header-plus-body layout as the release
            /// sequence above, with three differences. The flags come from the activator's own
            /// properties instead of parameters, a block of six global-variable resets is always
            /// included, and there is no jump-to-layer segment. The terminator is 0x01.
            /// </summary>
            private byte[] CompileToggleInitCode(ConfigDataAnalyzer configDataAnalyzer, byte maxCounter, ActivatorXBBinding activator, bool isVirtualDS3)
            {
                // The segments are collected here in emission order and flattened into the result
                // at the end.
                List<byte[]> listOfResultReleaseMacroList = new List<byte[]>();

                byte[] resetVirtualStickToggleBytes = ResetVirtualStickToggle();
                byte[] virtualStickResetBytes = ResetVirtualStickAxis(configDataAnalyzer, true);

                byte[] compiledVirtualGamepadTouchpadTwoFingersRelease = null;
                int compiledVirtualGamepadTouchpadTwoFingersReleaseLength = 0;
                // The activator's mapping properties decide which optional segments exist; a
                // property that is false leaves its array null and its length 0.
                if (activator.IsVirtualTouchpadMacroMappingPresent)
                {
                    compiledVirtualGamepadTouchpadTwoFingersRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
                    compiledVirtualGamepadTouchpadTwoFingersReleaseLength = compiledVirtualGamepadTouchpadTwoFingersRelease.Length;
                }

                byte[] compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength = 0;
                if (activator.IsGamepadLeftTriggerMacroSequencePresent)
                {
                    compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, false);
                    compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro.Length;
                }

                byte[] compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength = 0;
                if (activator.IsGamepadRightTriggerMacroSequencePresent)
                {
                    compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_RIGHT_TRIGGER, 0, false);
                    compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro.Length;
                }

                byte[] compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength = 0;
                byte[] compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro = null;
                int compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength = 0;
                // As in the release sequence, the ten button and d-pad segments need both
                // isVirtualDS3 and their own activator property.
                if (isVirtualDS3 == true)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_1, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_2, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_3, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_4, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_5, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BUTTON_6, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro.Length;
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_DOWN, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro.Length;
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_UP, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro.Length;
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_LEFT, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro.Length;
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent)
                    {
                        compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_DPAD_RIGHT, 0, false);
                        compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength = compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro.Length;
                    }
                }

                // Terminator of the init body, counted in totalByteLength like the other body
                // bytes.
                byte[] EndCode = { 0x01 };

                // Six SetVarGlobalFalseWithZeroCheck calls concatenated in order; the first
                // argument runs 29 to 34 and the second 135 to 140, stepping together. The whole
                // block is always emitted and always counted.
                byte[] resetOffsetsByteArray = SetVarGlobalFalseWithZeroCheck(29, 135).
                    Concat(SetVarGlobalFalseWithZeroCheck(30, 136)).
                    Concat(SetVarGlobalFalseWithZeroCheck(31, 137)).
                    Concat(SetVarGlobalFalseWithZeroCheck(32, 138)).
                    Concat(SetVarGlobalFalseWithZeroCheck(33, 139)).
                    Concat(SetVarGlobalFalseWithZeroCheck(34, 140)).ToArray();

                // Unlike the release sequence, this sum includes resetOffsetsByteArray and has no
                // jump-to-layer term; the header is again excluded.
                int totalByteLength = resetVirtualStickToggleBytes.Length + virtualStickResetBytes.Length + resetOffsetsByteArray.Length + compiledVirtualGamepadTouchpadTwoFingersReleaseLength + compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength + compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength + EndCode.Length;

                if (isVirtualDS3 == true)
                {
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength;
                    totalByteLength += compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength;
                }

                // The header has the same layout as in the release sequence: two-byte
                // little-endian length, low 16 bits only. For example, a body of 260 bytes is
                // written as 0x04 then 0x01.
                byte[] JMP_cmd = { 0xAC, 0x00, maxCounter, 0x00, (byte)(totalByteLength & 0xFF), (byte)((totalByteLength >> 8) & 0xFF) };
                listOfResultReleaseMacroList.Add(JMP_cmd);

                // Emission order is stick toggle reset, stick axis reset, then the six variable
                // resets, then the optional segments. This matches the terms of the sum above.
                listOfResultReleaseMacroList.Add(resetVirtualStickToggleBytes);
                listOfResultReleaseMacroList.Add(virtualStickResetBytes);

                listOfResultReleaseMacroList.Add(resetOffsetsByteArray);

                // Each optional append checks the same activator property used when compiling,
                // plus a non-zero length, so nothing uncounted is emitted.
                if (activator.IsVirtualTouchpadMacroMappingPresent == true && compiledVirtualGamepadTouchpadTwoFingersReleaseLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTouchpadTwoFingersRelease);
                }

                if (activator.IsGamepadLeftTriggerMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacroLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_LeftTriggerReleaseMacro);
                }

                if (activator.IsGamepadRightTriggerMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacroLength > 0)
                {
                    listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_RightTriggerReleaseMacro);
                }

                // The DS3 appends keep the compile order: buttons 1 to 6, then d-pad down, up,
                // left and right.
                if (isVirtualDS3 == true)
                {
                    if (activator.IsGamepadButton1MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button1ReleaseMacro);
                    }

                    if (activator.IsGamepadButton2MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button2ReleaseMacro);
                    }

                    if (activator.IsGamepadButton3MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button3ReleaseMacro);
                    }

                    if (activator.IsGamepadButton4MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button4ReleaseMacro);
                    }

                    if (activator.IsGamepadButton5MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button5ReleaseMacro);
                    }

                    if (activator.IsGamepadButton6MacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_Button6ReleaseMacro);
                    }

                    if (activator.IsGamepadDpadDownMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadDownReleaseMacro);
                    }

                    if (activator.IsGamepadDpadUpMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadUpReleaseMacro);
                    }

                    if (activator.IsGamepadDpadLeftMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadLeftReleaseMacro);
                    }

                    if (activator.IsGamepadDpadRightMacroSequencePresent == true && compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacroLength > 0)
                    {
                        listOfResultReleaseMacroList.Add(compiledVirtualGamepadTriggerButtonAbs_DpadRightReleaseMacro);
                    }
                }

                // The terminator is appended last, so the header length ends exactly after it.
                listOfResultReleaseMacroList.Add(EndCode);
                return listOfResultReleaseMacroList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Appends the output of CompileSetVar(25, 0) to the given press list; the list must
            /// already exist, because this method only adds to it.
            /// </summary>
            private void SetVarPressToZero(ref List<byte[]> resultPressMacro)
            {
                byte[] varPressFalse = CompileSetVar(25, 0);

                resultPressMacro.Add(varPressFalse);
            }

            /// <summary>
            /// Appends the output of CompileSetVar(25, 1) to the press list. It is the counterpart
            /// of SetVarPressToZero and uses the same variable index.
            /// </summary>
            private void SetVarPressToOne(ref List<byte[]> resultPressMacro)
            {
                byte[] varPressTrue = CompileSetVar(25, 1);

                resultPressMacro.Add(varPressTrue);
            }

            /// <summary>
            /// Appends the output of CompileSetVar(26, 0) to the given release list. Index 26 is
            /// the variable used by both release helpers, distinct from 25 used by the press
            /// helpers.
            /// </summary>
            private void SetVarReleaseToZero(ref List<byte[]> resultReleaseMacro)
            {
                byte[] varReleaseFalse = CompileSetVar(26, 0);

                resultReleaseMacro.Add(varReleaseFalse);
            }

            /// <summary>
            /// Appends the output of CompileSetVar(26, 1) to the release list. It is the
            /// counterpart of SetVarReleaseToZero.
            /// </summary>
            private void SetVarReleaseToOne(ref List<byte[]> resultReleaseMacro)
            {
                byte[] varReleaseTrue = CompileSetVar(26, 1);

                resultReleaseMacro.Add(varReleaseTrue);
            }

            /// <summary>
            /// Emits one 42-byte pair for each mask item condition whose virtual global button and
            /// its jump-to-layer digital button are both valid: a 7-byte condition header, then a
            /// 35-byte fixed block. Conditions that fail either check add nothing, so an empty or
            /// fully invalid list yields an empty array. The list is only read here.
            /// </summary>
            private byte[] CompileResetToggleJumpToLayerOnReleaseButton(ref List<MaskItemConditionCompiler> maskItemConditions)
            {
                List<byte[]> layerSwitchRemoveList = new List<byte[]>();

                // Conditions are visited in list order, and their blocks are emitted in that same
                // order.
                foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                {
                    // The null-conditional operators make a missing VirtualGlobalButton or a
                    // missing JumpToLayerExecutedVirtualGlobalDigitalButton compare unequal to
                    // true, so such a condition is skipped instead of throwing.
                    if (maskItemCondition.VirtualGlobalButton?.IsValid() == true &&
                        maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true)
                    {
                        // The offset checked by the condition header comes from the virtual global
                        // button's own index.
                        uint offsetToCheck = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();

                        // The offset written into the fixed block comes from the jump-to-layer
                        // digital button, so checking and changing can refer to different offsets.
                        uint offsetToChange = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;

                        // Fixed 35-byte block. offsetToChange is inserted twice, each time as low
                        // byte then high byte; for example 300 becomes 0x2C, 0x01. Only offsets up
                        // to 65535 fit these two bytes. All other bytes are constants.
                        byte[] jtlConditionCheck = new byte[] 
                        { 
                            0x1F,
                            0x00,
                            0x00,
                            (byte)(offsetToChange % 256),
                            (byte)(offsetToChange / 256),

                            0x05,
                            0x00,
                            
                            0x5B,
                            0x00,
                            0x00,
                            (byte)(offsetToChange % 256),
                            (byte)(offsetToChange / 256),
                            0x96,

                            0x20,
                            0x00,

                            0x00,
                            0xC9,
                            0x2D,
                            0x20,

                            0xCA,
                            0x20,
                            0x00,
                            
                            0xC8,
                            0x01,
                            0x23,
                            0x08,
                            
                            0xC9,
                            0x02,
                            0x23,
                            
                            0xC9,
                            0x03,
                            0x20,
                            
                            0xCE,
                            0x04,
                            0x00
                        };

                        // Seven-byte header that carries offsetToCheck and the length of the block
                        // that follows. That length is always 35 here, so its two bytes are 0x23,
                        // 0x00.
                        byte[] counterCondition = new byte[] 
                        { 
                            0x1E,
                            0x00,
                            0x00,
                            (byte)(offsetToCheck % 256),
                            (byte)(offsetToCheck / 256),
                            (byte)(jtlConditionCheck.Length % 256),
                            (byte)(jtlConditionCheck.Length / 256)
                        };

                        // The header is added before its block so that its length field describes
                        // the bytes that come right after it.
                        layerSwitchRemoveList.Add(counterCondition);
                        layerSwitchRemoveList.Add(jtlConditionCheck);
                    }
                }

                // Flattens all pairs into one array; the caller takes its Length to count this
                // segment in the toggle release header.
                return layerSwitchRemoveList.SelectMany(x => x).ToArray();
            }

            /// <summary>
            /// Compiles only the binding's start activator. The start counter is set to -1 and both
            /// cached arrays are cleared first, so when there is no start activator or it has no
            /// qualifying virtual mapping, the method returns false and leaves both caches null.
            /// </summary>
            public bool CompileStartActivator(ConfigDataAnalyzer configDataAnalyzer, ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer,
                ref List<MaskItemConditionCompiler> maskItemConditions, 
                ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair,
                ref bool isCheatsExist,
                LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData,
                ref VirtualDeviceSettings virtualDeviceSettings, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, 
                bool additionalStickNativeMode,
                bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                bool compileResult = false;

                // Reset on every call, before any early exit, so no earlier counter value survives
                // a call that compiles nothing.
                _macroCounterStartActivator = -1;

                // The null check only avoids writing null over null; after these two blocks both
                // cached arrays are null in every case.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // A null StartActivator, or one whose IsVirtualMappingPresentSkipJumpToLayer is
                // false, leaves compileResult at false.
                if (_binding.StartActivator != null)
                {
                    if (_binding.StartActivator.IsVirtualMappingPresentSkipJumpToLayer)
                    {
                        // Passes every argument through unchanged and adds the label "Start" as
                        // the last argument; CompileReleaseActivator passes "Release" in the same
                        // position.
                        compileResult = CompileCustomActivator(configDataAnalyzer, ref controllerProfile, onlyJumpToLayer, _binding.StartActivator, ref maskItemConditions,
                            ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair,
                            ref isCheatsExist,
                            licenseData, mouseData, keyboardData, maxDeflectionData,
                            ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                            additionalStickNativeMode,
                            isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText, "Start");
                    }
                }

                // Either false from the checks above or the result of CompileCustomActivator.
                return compileResult;
            }

            /// <summary>
            /// Mirrors CompileStartActivator for the release activator: it resets its own counter
            /// field, clears both caches and compiles only when ReleaseActivator exists and
            /// IsVirtualMappingPresentSkipJumpToLayer is true.
            /// </summary>
            public bool CompileReleaseActivator(ConfigDataAnalyzer configDataAnalyzer, ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer,
                ref List<MaskItemConditionCompiler> maskItemConditions, 
                ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair,
                ref bool isCheatsExist,
                LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData,
                ref VirtualDeviceSettings virtualDeviceSettings, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, 
                bool additionalStickNativeMode,
                bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                bool compileResult = false;

                // This counter is separate from the start and main counters, so compiling the
                // release activator leaves theirs untouched.
                _macroCounterReleaseActivator = -1;

                // Clearing both caches here also discards press bytes that an earlier compile
                // stored.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // With no release activator, or none with a qualifying mapping, false is returned
                // and the caches remain null.
                if (_binding.ReleaseActivator != null)
                {
                    if (_binding.ReleaseActivator.IsVirtualMappingPresentSkipJumpToLayer)
                    {
                        compileResult = CompileCustomActivator(configDataAnalyzer, ref controllerProfile, onlyJumpToLayer, _binding.ReleaseActivator, ref maskItemConditions,
                            ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair,
                            ref isCheatsExist,
                            licenseData, mouseData, keyboardData, maxDeflectionData,
                            ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                            additionalStickNativeMode,
                            isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText, "Release");
                    }
                }

                return compileResult;
            }

            /// <summary>
            /// Compiles the binding's regular activators. A binding with only a single activator
            /// goes to CompileOnlySingleActivator; otherwise, if any activator has a virtual
            /// mapping, CompileAllActivators handles them together. When neither case applies, the
            /// result is false with both caches cleared.
            /// </summary>
            public bool CompileActivators(ConfigDataAnalyzer configDataAnalyzer, ref REWASD_CONTROLLER_PROFILE controllerProfile,
                ref List<MaskItemConditionCompiler> maskItemConditions,
                ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair,
                ref bool isCheatsExist,
                LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData,
                VirtualDeviceSettings virtualDeviceSettings, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, 
                bool additionalStickNativeMode,
                bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                bool compileResult = false;

                // Reset before dispatch, so a call that compiles nothing still leaves the counter
                // at -1.
                _macroCounter = -1;

                // After the two checks that follow, both cached arrays are null whichever branch
                // runs later.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // The single-activator case is checked first, so CompileAllActivators runs only
                // when this returns false.
                if (IsOnlySingleActivatorExist())
                {
                    // Both flags after controllerProfile are false here; CompileZeroRumble calls
                    // the same routine with true in the first of these two positions.
                    compileResult = CompileOnlySingleActivator(configDataAnalyzer, ref controllerProfile, false, false, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair,
                        ref isCheatsExist,
                        licenseData, mouseData, keyboardData, maxDeflectionData,
                        ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }
                else if (_binding.IsAnyActivatorVirtualMappingPresent)
                {
                    compileResult = CompileAllActivators(configDataAnalyzer, ref controllerProfile, false, false, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair,
                        ref isCheatsExist,
                        licenseData, mouseData, keyboardData, maxDeflectionData,
                        ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }

                // This is false when neither branch ran; otherwise it is the result of the routine
                // that did run.
                return compileResult;
            }

            /// <summary>
            /// Replaces the cached release bytes with the given array. The field holds the caller's
            /// array reference itself, so later writes to that array by the caller show up in the
            /// cache. Passing null leaves the cache empty.
            /// </summary>
            public void ReplaceReleaseMacroBytes(byte[] releaseMacro)
            {
                // The null check before the assignment has no effect on the result, because the
                // assignment below overwrites the field in either case.
                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                _compiledReleaseMacroBytes = releaseMacro;
            }

            /// <summary>
            /// Recompiles a rumble single activator with a reduced context: license data limited to
            /// turbo, toggle and radial-menu flags, zeroed mouse data, new keyboard and deflection
            /// data, and several feature flags forced off. It returns false without changing any
            /// state when the binding has no single activator or that activator is not rumble.
            /// </summary>
            public bool CompileZeroRumble(ConfigDataAnalyzer configDataAnalyzer, int layerTotal, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref List<MaskItemConditionCompiler> maskItemConditions,
                ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerTriggerRumbleMotorPresent,
                VirtualDeviceSettings virtualDeviceSettings, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, LicenseData licenseData,
                bool isTurboFeatureUnlocked = false, bool isToggleFeatureUnlocked = false,
                bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                bool compileResult = false;
                // A local flag, so any cheat detection reported by the compile routines is
                // discarded when this method returns.
                bool isCheatsExist = false;

                // Only isTurboFeatureUnlocked, isToggleFeatureUnlocked and
                // licenseData.IsRadialMenuFeatureUnlocked reach the compile step; every other
                // constructor position is false. This line reads licenseData before any other
                // check, so licenseData must not be null.
                LicenseData licenseDataToCompile = new LicenseData(false, isTurboFeatureUnlocked, isToggleFeatureUnlocked, false, false, false, licenseData.IsRadialMenuFeatureUnlocked);

                KeyboardData tempKeyboardData = new KeyboardData();

                // Mouse data is built from four zeros and keyboard data from its default
                // constructor, so the caller's mouse and keyboard settings play no part here.
                MouseData mouseData = new MouseData(0, 0, 0, 0);

                MaxDeflectionData maxDeflectionData = new MaxDeflectionData();
                // The deflection data covers layerTotal layers; the remaining four arguments are
                // fixed constants.
                maxDeflectionData.InitMaxDeflectionData(layerTotal, 32768, 50, 1, 300);

                // These guards come before the counter reset and cache clearing, so an early false
                // return leaves _zeroRumbleCounter and both cached arrays exactly as they were.
                if (_binding.SingleActivator == null)
                {
                    return false;
                }

                // A single activator that is present but not marked as rumble also ends the method
                // here with no state change.
                if (_binding.SingleActivator.IsRumble == false)
                {
                    return false;
                }

                // From this point on the method behaves like CompileActivators: counter set to -1,
                // caches cleared, then dispatch.
                _zeroRumbleCounter = -1;

                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // A rumble single activator can still fall through to CompileAllActivators if the
                // binding has other activators besides it.
                if (IsOnlySingleActivatorExist() == true)
                {
                    // Passes true in the first flag position and forces analog triggers, joycon
                    // pairing, additional stick native mode, isMask and isMaskItem to false.
                    // Trigger rumble motor presence and the caller's feature flags pass through
                    // unchanged.
                    compileResult = CompileOnlySingleActivator(configDataAnalyzer, ref controllerProfile, true, false, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent, false,
                        ref isCheatsExist,
                        licenseDataToCompile, mouseData, tempKeyboardData, maxDeflectionData,
                        ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                        false,
                        false, false, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }
                else if (_binding.IsAnyActivatorVirtualMappingPresent == true)
                {
                    // Takes the same forced arguments as the single-activator call, so both
                    // dispatch paths compile under the same reduced context.
                    compileResult = CompileAllActivators(configDataAnalyzer, ref controllerProfile, true, false, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent, false,
                        ref isCheatsExist,
                        licenseDataToCompile, mouseData, tempKeyboardData, maxDeflectionData,
                        ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                        false,
                        false, false, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }

                // This is false when the binding passed the rumble checks but neither dispatch
                // case applied; in that case both caches stay cleared.
                return compileResult;
            }
        }
    }
}
