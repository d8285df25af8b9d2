/*
 * Builds byte-coded macro programs for virtual gamepad buttons, triggers, stick axes and vibration
 * motors. Each method assembles instructions as small byte arrays in a List<byte[]> and flattens
 * them with SelectMany into one array. Sixteen-bit operands are written low byte first, as value %
 * 0x100 and then value / 0x100, and output bitmasks mostly come from
 * ConfigDataAnalyzer.GetOutputVirtualGamepadBitmask keyed by the byte written just before them.
 * Press builders emit a read-and-write block, a timer delay and per-condition checks, then end
 * with an exit_command whose negative offset loops back. Release builders start with
 * command_start_final_block, zero the varVirtual they are given, write it to the destination and
 * end with exit_macro, so a release undoes a press only when given the same variable and
 * destination. Skip lengths and jump offsets are counted from the neighbouring arrays, so changing
 * the length of any array means rechecking those counts.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.IndirectionModel;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDCommon.Utils;
using reWASDEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        #region Virtual Gamapad

        #region Virtual Gamepad Simple

        /// <summary>
        /// Emits a five-byte press instruction: command_x5A, the output bitmask for that command as
        /// low then high byte, the button number and a zero byte. Button numbers 35 and above
        /// return null. For example, a bitmask of 0x0102 is written as 0x02, 0x01.
        /// </summary>
        public static byte[] CompileVirtualGamepadButtonDown(ConfigDataAnalyzer configDataAnalyzer, byte virtualButton)
        {
            if (virtualButton >= 35)
            {
                return null;
            }

            return new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.command_x5A,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask((byte)REWASD_MACRO_COMMAND.command_x5A) % 0x100),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask((byte)REWASD_MACRO_COMMAND.command_x5A) / 0x100),
                virtualButton,
                0x00
            };
        }
        /// <summary>
        /// Emits two instructions. command_x96 takes VAR_LOCAL_32 and the value as operands, then
        /// the 0x80 command takes its bitmask, VAR_LOCAL_32 and the zero-based trigger index. Only
        /// trigger presses and DS3 analog buttons pass unless skipValidation is set. A value of 300
        /// is written as 0x2C, 0x01.
        /// </summary>
        public static byte[] CompileVirtualGamepadTriggerButtonAbs(ConfigDataAnalyzer configDataAnalyzer, GamepadButton button, ushort value, bool skipValidation = false)
        {
            if(!skipValidation && !button.IsAnyTriggerPress() && !button.IsDS3AnalogButton())
            {
                return null;
            }

            // A trigger index of 0 returns null even with skipValidation set; other indices are
            // written minus one, so index 1 becomes byte 0.
            int triggerIndex = GetTriggerIndex(button);
            if (triggerIndex == 0)
            {
                return null;
            }

            return new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.command_x96,
                (byte)RegisterIndex.VAR_LOCAL_32,
                (byte)(value % 0x100),
                (byte)(value / 0x100),
                0x80,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(0x80) % 0x100),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(0x80) / 0x100),
                (byte)RegisterIndex.VAR_LOCAL_32,
                (byte)((byte)triggerIndex - 1)
            };
        }
        /// <summary>
        /// Release counterpart of CompileVirtualGamepadButtonDown, using command_x5B with the same
        /// five-byte layout. Its non-null Length is therefore always 5, which the press template
        /// relies on when it sizes its skips. skipValidation lets button numbers 35 and above
        /// through.
        /// </summary>
        public static byte[] CompileVirtualGamepadButtonUp(ConfigDataAnalyzer configDataAnalyzer, byte virtualButton, bool skipValidation = false)
        {
            if (!skipValidation && virtualButton >= 35)
            {
                return null;
            }
            return new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.command_x5B,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask((byte)REWASD_MACRO_COMMAND.command_x5B) % 0x100),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask((byte)REWASD_MACRO_COMMAND.command_x5B) / 0x100),
                virtualButton,
                0x00
            };
        }

        #endregion

        #region Virtual Gamepad Sequence

        /// <summary>
        /// Builds a loop that presses virtualButton once, then repeatedly waits one virtual timer
        /// period and checks each mask condition. Each condition is a command_if_press on the mask
        /// button whose skip length covers a delay (or the longer isMaskItem sequence), a release
        /// of virtualButton and a trailing zero byte. A final exit_command jumps back to just past
        /// the press.
        /// </summary>
        public static byte[] VirtualDigitalButtonPressTemplateWithMask(ConfigDataAnalyzer configDataAnalyzer, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, byte virtualButton, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            // This array is never modified after creation, so adding the same instance before and
            // after the conditions puts identical bytes in both places.
            var virtualPeriodBytes = new byte[] {
                (byte)REWASD_MACRO_COMMAND.delay,
                GetVirtualTimerPeriod(configDataAnalyzer.Performance),
                0x00
            };

            var macroCommands = new List<byte[]>();

            var bytesPressButton = CompileVirtualGamepadButtonDown(configDataAnalyzer, virtualButton);
            macroCommands.Add(bytesPressButton);
            macroCommands.Add(virtualPeriodBytes);
            // lengthHeaderData is the size of the press instruction, 5, and becomes the jump
            // target, so each pass restarts at the first delay instead of pressing again.
            int lengthHeaderData = bytesPressButton.Length;
            // Conditions are emitted only when the list is non-empty and
            // XBUtils.IsMaskItemConditionsValid accepts it together with the parallel controller
            // type and bitmask lists; otherwise the loop repeats only the two delays.
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                // index walks controllerTypeList and controllerBitmaskList in step with
                // maskItemConditions, which is why it is also incremented on the skip path.
                int index = 0;
                foreach (var maskItemCondition in maskItemConditions)
                {
                    // -1 marks an item that matches neither the gamepad branch nor the
                    // keyboard/mouse branch. The byte casts below keep button and key results in
                    // 0..255, so they never produce -1.
                    int value = -1;
                    int controllerIndexBitmask = controllerBitmaskList[index];
                    if (maskItemCondition.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode))
                    {
                        // Global virtual buttons use their own index and a controller bitmask of 0
                        // in place of the per-controller bitmask from the list.
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerIndexBitmask = 0;
                        } else {
                            value = (byte)GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerIndexBitmask = 0;
                        } else { 
                            // Mouse keys use the mouse service button number and other keys use
                            // the scan-code index, both minus one; for example, index 5 is written
                            // as 4.
                            value = (byte)((maskItemCondition.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) :
                                (ushort)KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                        }
                    }

                    if (value == -1)
                    {
                        index++;
                        continue;
                    }

                    // With breakOnShiftChange set and modeIndex between SHIFT1 and SHIFT19, an
                    // eight-byte block carrying modeIndex and an exit_command is placed before
                    // every condition.
                    if (breakOnShiftChange && modeIndex>=(byte)ModePart.SHIFT1 && modeIndex <= (byte)ModePart.SHIFT19)
                    {
                        var bytsIsMacroBrSh1 = 
                        new byte[]
                        {
                            0xD0,
                            0x01,
                            modeIndex,
                            0x03,
                            0x00,
                            (byte)REWASD_MACRO_COMMAND.exit_command,
                            0x07,
                            0x00
                        };
                       
                        macroCommands.Add(bytsIsMacroBrSh1);
                    }

                    byte[] currentMaskItemConditionTemplateBytes;
                    // The longer form is used only for mask items when ShortcutPressTimeInMs
                    // exceeds 100. Its skip length is the 5-byte release, plus the 14 bytes after
                    // the seven-byte header, plus the trailing zero byte: 20 in total.
                    if (isMaskItem && reWASDCommon.Infrastructure.Constants.ShortcutPressTimeInMs > 100)
                    {
                        int lengthNextBytes = CompileVirtualGamepadButtonUp(configDataAnalyzer, virtualButton).Length + 14 + 1;
                        byte addr = (byte) (lengthNextBytes & 0XFF);
                        byte addr1 = (byte) ((lengthNextBytes >> 8) & 0XFF);

                        currentMaskItemConditionTemplateBytes =
                            new byte[]
                            {
                                (byte)REWASD_MACRO_COMMAND.command_if_press,
                                (byte)(controllerIndexBitmask % 0x100),
                                (byte)(controllerIndexBitmask / 0x100),
                                (byte)(value % 0x100),
                                (byte)(value / 0x100),
                                addr,
                                addr1,
                                0x17,
                                (byte) RegisterIndex.VAR_LOCAL_49,
                                (byte) RegisterIndex.VAR_LOCAL_170,
                                (byte) RegisterIndex.VAR_LOCAL_49,
                                0x0A,
                                0x00,
                                0x03,
                                0x00,
                                (byte)REWASD_MACRO_COMMAND.delay,
                                0x46,
                                0x00,
                                (byte)REWASD_MACRO_COMMAND.delay,
                                0x14,
                                0x00
                            };
                    }
                    else
                    {
                        // The skip length counts everything after the seven-byte header up to the
                        // trailing zero byte: the 3-byte delay, the 5-byte release and 1, giving
                        // 9.
                        int lengthNextBytes = CompileVirtualGamepadButtonUp(configDataAnalyzer, virtualButton).Length+3 + 1;
                        byte addr = (byte)(lengthNextBytes & 0XFF);
                        byte addr1 = (byte)((lengthNextBytes >> 8) & 0XFF);

                        currentMaskItemConditionTemplateBytes = 
                            new byte[]
                            {
                                (byte)REWASD_MACRO_COMMAND.command_if_press,
                                (byte)(controllerIndexBitmask % 0x100),//controller_index
                                (byte)(controllerIndexBitmask / 0x100),//controller_index
                                (byte)(value % 0x100),//button_index
                                (byte)(value / 0x100),//button_index
                                addr,
                                addr1,
                                (byte)REWASD_MACRO_COMMAND.delay,
                                0x14,
                                0x00
                            };
                    }
                    index++;

                    macroCommands.Add(currentMaskItemConditionTemplateBytes);

                    // The release is built again here, although an identical call sized the skip
                    // above. Both use the same virtualButton, so the lengths match.
                    var bytesPressButtonCond = CompileVirtualGamepadButtonUp(configDataAnalyzer, virtualButton);
                    if (bytesPressButtonCond != null)
                    {
                        macroCommands.Add(bytesPressButtonCond);
                    }

                    // This single zero byte closes each condition and is counted in
                    // lengthNextBytes, so removing it would put every skip off by one.
                    macroCommands.Add(new byte[1]);
                }
            }
            macroCommands.Add(virtualPeriodBytes);

            //compute the delta
            var messagesSize = XBUtils.GetListRangeElementsTotalSize(ref macroCommands, 0, macroCommands.Count);
            // The exit_command offset is the jump target minus the position just past the 3-byte
            // jump. With no conditions the output is 5 + 3 + 3 bytes, so the offset is 5 - 14 =
            // -9, stored as 0xF7, 0xFF in two's complement.
            int deltaAbs = lengthHeaderData - (messagesSize + 3);
            byte delta = (byte)(deltaAbs & 0XFF);
            byte delta1 = (byte)((deltaAbs >> 8) & 0XFF);

            var pressButtonJumpBytes = new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.exit_command,
                delta,
                delta1
            };

            macroCommands.Add(pressButtonJumpBytes);
            return macroCommands.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds a loop that reads the source axis into varVirtual, optionally rescales it, passes
        /// it through the destination's absolute and relative stick variables and writes it to
        /// dstTrigger. It then waits one timer period and checks the mask conditions before jumping
        /// back. Index parameters are one-based, and a trigger command with index 0 returns null.
        /// The source bitmask is controllerIndexBitmask, while the destination bitmask comes from
        /// the analyzer.
        /// </summary>
        public static byte[] VirtualTriggerPressWithMask(ConfigDataAnalyzer configDataAnalyzer,
            ushort controllerIndexBitmask, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, byte srcTrigger,
            int srcTriggerIndex, byte dstTrigger, int dstTriggerIndex, byte varVirtual, bool scaleTrigger=false, ushort triggerLow = 0, ushort triggerMax = 0)
        {
            if ((IsTriggerCommand(srcTrigger) && srcTriggerIndex == 0) || (IsTriggerCommand(dstTrigger) && dstTriggerIndex == 0))
            {
                Tracer.TraceWrite("VirtualTriggerPressWithMask: invalid TriggerIndex!");
                return null;
            }

            // One-based indices become the zero-based bytes written into the instructions; for
            // example, index 2 becomes 1.
            byte srcTriggerById = (byte)(srcTriggerIndex - 1);
            byte dstTriggerById = (byte)(dstTriggerIndex - 1);

            var varScaleMessages = new List<byte[]>();
            int beforeLengthVars = 0;

            // The four variable bytes are chosen from dstTrigger and its index. They are written
            // into the pass-through block below and into each condition's reset block.
            byte globalAbsoluteVar = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte localAbsoluteVar = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte globalRelativeVar = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte localRelativeVar = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);

            bool varLockedExists = false;
            // The locked variable is derived from the global relative variable, and the local one
            // from the global locked variable. The lock check is emitted only when both
            // globalRelativeVar and globalLockedVar are non-zero.
            byte globalLockedVar = GetVarGlobalLockedVirtualRelativeAxis(globalRelativeVar);
            byte localLockedVar = GetVarLocalLockedVirtualRelativeAxis(globalLockedVar);
            if (globalRelativeVar != 0 && globalLockedVar != 0)
            {
                varLockedExists = true;
            }

            // Scaling first sets VAR_LOCAL_50 to VAR_LOCAL_57 to triggerLow, 0, triggerMax and
            // fixed words, each with a four-byte var_set_to_value. For example, triggerLow 100 is
            // written as 0x64, 0x00.
            if(scaleTrigger)
            {
                var scaleVars = new byte[]
                {
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_50,
                     (byte)(triggerLow % 0x100),
                     (byte)(triggerLow / 0x100),
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_51,
                     0x00,
                     0x00,
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_52,
                     (byte)(triggerMax % 0x100),
                     (byte)(triggerMax / 0x100),
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_53,
                     0x00,
                     0x80,
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_54,
                     (byte)(triggerMax % 0x100),
                     (byte)(triggerMax / 0x100),
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_55,
                     0x00,
                     0x80,
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_56,
                     (byte)(triggerMax % 0x100),
                     (byte)(triggerMax / 0x100),
                     (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                     (byte)RegisterIndex.VAR_LOCAL_57,
                     0x00,
                     0x80
                };
                varScaleMessages.Add(scaleVars);

                // beforeLengthVars becomes the jump target: 32 bytes with scaling and 0 without.
                // The loop therefore runs the register setup once and restarts after it.
                beforeLengthVars = varScaleMessages.SelectMany(x => x).ToArray().Length;
            }

            var messages = new List<byte[]>();

            // Only trigger commands get the fifth byte, the zero-based source index; every other
            // source command uses the four-byte form.
            if (IsTriggerCommand(srcTrigger))
            {
                var triggerTemplate = new[]
                {
                 srcTrigger,
                 (byte)(controllerIndexBitmask % 0x100),
                 (byte)(controllerIndexBitmask / 0x100),
                 varVirtual,
                 srcTriggerById
                };

                messages.Add(triggerTemplate);
            }
            else
            {
                //deadzone on stick command is different from trigger (no srcTriggerById) 
                var triggerTemplate = new[]
                {
                 srcTrigger,
                 (byte)(controllerIndexBitmask % 0x100),
                 (byte)(controllerIndexBitmask / 0x100),
                 varVirtual
                };
                messages.Add(triggerTemplate);
            }

            // The four-byte 0xE0 instruction comes right after the read and names varVirtual and
            // VAR_LOCAL_50, the first register set in the scaling setup.
            if (scaleTrigger)
            {
                var newValVars = new byte[]
                {
                    0xE0,
                    varVirtual,
                    0x04,
                    (byte)RegisterIndex.VAR_LOCAL_50,
                };
                messages.Add(newValVars);
            }

            // This 18-byte block passes varVirtual through the local and global absolute and
            // relative variables, then writes it to dstTrigger with the analyzer's bitmask for
            // that command. VirtualTriggerRelease repeats the same sequence after zeroing
            // varVirtual.
            messages.Add(
                new byte[]
                {
                    0xB6,
                    localAbsoluteVar,
                    varVirtual,

                    0xC9,
                    globalAbsoluteVar,
                    localAbsoluteVar,

                    0xC8,
                    globalRelativeVar,
                    localRelativeVar,
                    0x08,

                    0xB7,
                    varVirtual,
                    localRelativeVar,

                    dstTrigger,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                    varVirtual,
                    dstTriggerById
                }
            );

            // The read block is flattened here because its length becomes the skip operand of the
            // 0xAE check placed in front of it.
            var resultMessages = messages.SelectMany(x => x).ToArray();

            // When a locked variable exists, it is copied from global to local with
            // SetVarGlobalToLocal and tested by a six-byte 0xAE instruction whose last two bytes
            // are resultMessages.Length. The check's skip thus covers exactly the read-and-write
            // block: 23 bytes for a trigger source without scaling, 27 with it.
            if (varLockedExists)
            {
                varScaleMessages.Add(
                    SetVarGlobalToLocal(globalLockedVar, localLockedVar, 8));

                varScaleMessages.Add(new byte[]
                {
                    0xAE,
                    localLockedVar,//var_id
                    0x01,
                    0x00,
                    (byte)(resultMessages.Length % 0x100),
                    (byte)(resultMessages.Length / 0x100),
                });
            }

            varScaleMessages.Add(resultMessages);

            // The period byte comes from GetVirtualTimerPeriod for the analyzer's Performance
            // setting, and the high byte is 0.
            var virtualPeriodDownUpBytes = new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.delay,
                GetVirtualTimerPeriod(configDataAnalyzer.Performance),
                0
            };
            varScaleMessages.Add(virtualPeriodDownUpBytes);


            // Value and bitmask selection matches VirtualDigitalButtonPressTemplateWithMask. Here,
            // though, each condition guards a reset block that zeroes varVirtual, pushes it
            // through the absolute variables and writes it to the destination.
            if (maskItemConditions.Count > 0 &&
                XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                int index = 0;
                foreach (var maskItemCondition in maskItemConditions)
                {
                    int value = -1;
                    int controllerBitmask = controllerBitmaskList[index];
                    if (maskItemCondition.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            value = (byte)GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            value = (byte)((maskItemCondition.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) :
                                (ushort)KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                        }
                    }

                    if (value==-1)
                    {
                        index++;
                        continue;
                    }

                    // The two trailing zero bytes are placeholders for the skip length, patched
                    // once macroJump exists.
                    var currentMaskItemConditionTemplateBytes = new byte[]
                    {
                             (byte)REWASD_MACRO_COMMAND.command_if_press,
                             (byte)(controllerBitmask % 0x100),
                            (byte)(controllerBitmask / 0x100),
                            (byte)(value % 0x100),
                            (byte)(value / 0x100),
                            0x00,
                            0x00
                    };
                    index++;
                    
                    var macroJump = new byte[]
                    {
                        (byte)REWASD_MACRO_COMMAND.delay,
                        0x14,
                        0x00,

                        (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                        varVirtual,
                        0x00,
                        0x00,

                        0xB6,
                        localAbsoluteVar,
                        varVirtual,

                        0xC9,
                        globalAbsoluteVar,
                        localAbsoluteVar,

                        dstTrigger,
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                        varVirtual,
                        dstTriggerById,

                        (byte)REWASD_MACRO_COMMAND.delay,
                        1,
                        0,

                        0x00
                    };

                    // The skip is macroJump.Length, 22 bytes (3 + 4 + 3 + 3 + 5 + 3 + 1), written
                    // as 22, 0; it follows any change to macroJump's contents automatically.
                    currentMaskItemConditionTemplateBytes[currentMaskItemConditionTemplateBytes.Length-2] = (byte)(macroJump.Length % 0x100);
                    currentMaskItemConditionTemplateBytes[currentMaskItemConditionTemplateBytes.Length-1] = (byte)(macroJump.Length /0x100);

                    varScaleMessages.Add(currentMaskItemConditionTemplateBytes);
                    varScaleMessages.Add(macroJump);
                }
            }

            // The offset is measured back to beforeLengthVars. A trigger source without scaling,
            // lock or conditions gives 23 + 3 = 26 bytes, so the offset is 0 - 29 = -29, stored as
            // 0xE3, 0xFF.
            var messagesSize = XBUtils.GetListRangeElementsTotalSize(ref varScaleMessages, 0, varScaleMessages.Count);
            int deltaAbs = beforeLengthVars - (messagesSize + 3);
            byte delta = (byte)(deltaAbs & 0XFF);
            byte delta1 = (byte)((deltaAbs >> 8) & 0XFF);

            var pressButtonJumpBytes = new byte[]
            {
                (byte)REWASD_MACRO_COMMAND.exit_command,
                delta,
                delta1
            };
            varScaleMessages.Add(pressButtonJumpBytes);

            return varScaleMessages.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Emits the release program. It starts with a command_start_final_block marker and an
        /// optional wait loop on the locked variable. It then zeroes varVirtual, passes it through
        /// the same axis variables and destination write as the press, adds a one-unit delay and
        /// ends with exit_macro.
        /// </summary>
        public static byte[] VirtualTriggerRelease(ConfigDataAnalyzer configDataAnalyzer, byte dstTrigger, int dstTriggerIndex, byte varVirtual)
        {
            if (IsTriggerCommand(dstTrigger) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("VirtualTriggerRelease: invalid TriggerIndex!");
                return null;
            }

            byte dstTriggerById = (byte)(dstTriggerIndex - 1);
            var messages = new List<byte[]>();

            byte globalAbsoluteVar = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte localAbsoluteVar = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte globalRelativeVar = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);
            byte localRelativeVar = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstTrigger, dstTriggerIndex);

            bool varLockedExists = false;
            byte globalLockedVar = GetVarGlobalLockedVirtualRelativeAxis(globalRelativeVar);
            byte localLockedVar = GetVarLocalLockedVirtualRelativeAxis(globalLockedVar);
            if (globalLockedVar != 0 && localLockedVar != 0)
            {
                varLockedExists = true;
            }

            var finalBlockBytes =
                new[]
                {
                    (byte) REWASD_MACRO_COMMAND.command_start_final_block
                };
            messages.Add(finalBlockBytes);
            // beforeLength is the one-byte size of the marker, so the lock loop jumps back to the
            // byte right after it.
            int beforeLength = finalBlockBytes.Length;

            if (varLockedExists)
            {
                messages.Add(
                    SetVarGlobalToLocal(globalLockedVar, localLockedVar, 8));

                // The test's skip operand is 6, which spans the 3-byte delay and the 3-byte
                // exit_command that follow it in this branch.
                messages.Add(new byte[]
                {
                    0xAE,
                    localLockedVar,//var_id
                    0x00,
                    0x00,
                    0x06,
                    0x00,

                    (byte)REWASD_MACRO_COMMAND.delay,
                    1,
                    0
                });

                // The offset runs from the end of the jump back to byte 1. With S bytes from
                // SetVarGlobalToLocal, it is 1 - (1 + S + 9 + 3) = -(S + 12).
                var messagesSize = XBUtils.GetListRangeElementsTotalSize(ref messages, 0, messages.Count);
                int deltaAbs = beforeLength - (messagesSize + 3);
                byte delta = (byte)(deltaAbs & 0XFF);
                byte delta1 = (byte)((deltaAbs >> 8) & 0XFF);

                messages.Add(new byte[]
                {
                    (byte)REWASD_MACRO_COMMAND.exit_command,
                    delta,
                    delta1
                });
            }

            messages.Add(
                new byte[]
                {
                    (byte)REWASD_MACRO_COMMAND.var_set_to_value,
                    varVirtual,
                    0x00,
                    0x00,

                    0xB6,
                    localAbsoluteVar,
                    varVirtual,

                    0xC9,
                    globalAbsoluteVar,
                    localAbsoluteVar,

                    0xC8,
                    globalRelativeVar,
                    localRelativeVar,
                    0x08,

                    0xB7,
                    varVirtual,
                    localRelativeVar,

                    dstTrigger,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                    varVirtual,
                    dstTriggerById,

                    (byte)REWASD_MACRO_COMMAND.delay,
                    1,
                    0
                }
                );

            // exit_macro ends the program after the reset, whereas the press builders end with an
            // exit_command loop.
            messages.Add( new byte[]
                {
                    (byte)REWASD_MACRO_COMMAND.exit_macro
                });

          
            return messages.SelectMany(x => x).ToArray();
        }
        #endregion

        #endregion

        #region Virtual DS3

        /// <summary>
        /// A 10-byte block reads srcTrigger into varVirtual and writes it straight to dstTrigger,
        /// with no axis variables, scaling or lock check. After a timer delay, each valid mask
        /// condition adds a 7-byte command_if_press and a 16-byte reset block, and a jump returns
        /// to offset 0. Unlike VirtualTriggerPressWithMask, the source read always carries the
        /// zero-based index byte, whatever srcTrigger is.
        /// </summary>
        public static byte[] VirtualDS3PressWithMask(ConfigDataAnalyzer configDataAnalyzer,
            ushort controllerIndexBitmask, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, byte srcTrigger,
            int srcTriggerIndex, byte dstTrigger, int dstTriggerIndex, byte varVirtual)
        {
            if ((IsTriggerCommand(srcTrigger) && srcTriggerIndex == 0) ||
                (IsTriggerCommand(dstTrigger) && dstTriggerIndex == 0))
            {
                Tracer.TraceWrite("VirtualTriggerPressWithMask: invalid TriggerIndex!");
                return null;
            }

            byte srcTriggerById = (byte) (srcTriggerIndex - 1);
            byte dstTriggerById = (byte) (dstTriggerIndex - 1);

            var sourceMessages = new List<byte[]>();

            // beforeLength stays 0, so the loop jumps to the very first byte and rereads the
            // source on each pass.
            int beforeLength = 0;

            var messages = new List<byte[]>();
            messages.Add(new[]
            {
                srcTrigger,
                (byte) (controllerIndexBitmask % 0x100),
                (byte) (controllerIndexBitmask / 0x100),
                varVirtual,
                srcTriggerById,

                (byte) dstTrigger,
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                varVirtual,
                dstTriggerById
            });
            var resultMessages = messages.SelectMany(x => x).ToArray();
            sourceMessages.Add(resultMessages);
            var virtualPeriodDownUpBytes = new byte[]
            {
                (byte) REWASD_MACRO_COMMAND.delay,
                GetVirtualTimerPeriod(configDataAnalyzer.Performance),
                0
            };
            sourceMessages.Add(virtualPeriodDownUpBytes);

            if (maskItemConditions.Count > 0 &&
                XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                int index = 0;
                foreach (var maskItemCondition in maskItemConditions)
                {
                    // Items that resolve to neither the gamepad nor the keyboard/mouse branch keep
                    // -1 and add no bytes, though index still advances to keep the parallel lists
                    // aligned.
                    int value = -1;
                    int controllerBitmask = controllerBitmaskList[index];
                    if (maskItemCondition.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            value = (byte)GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[index], maskItemCondition.IsTiltMode);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            value = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            value = (byte) ((maskItemCondition.KeyScanCode.IsMouse
                                ? (ushort) KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode)
                                : (ushort) KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                        }
                    }

                    if (value == -1)
                    {
                        index++;
                        continue;
                    }

                    var currentMaskItemConditionTemplateBytes = new byte[]
                    {
                        (byte) REWASD_MACRO_COMMAND.command_if_press,
                        (byte) (controllerBitmask % 0x100),
                        (byte) (controllerBitmask / 0x100),
                        (byte) (value % 0x100),
                        (byte) (value / 0x100),
                        0x00,
                        0x00
                    };
                    index++;

                    // The reset block is 16 bytes: a 0x14 delay, zeroing varVirtual, writing it to
                    // dstTrigger, a one-unit delay and a zero byte. Its length is patched into the
                    // condition as 16, 0.
                    var macroJump = new byte[]
                    {
                        (byte) REWASD_MACRO_COMMAND.delay,
                        0x14,
                        0x00,

                        (byte) REWASD_MACRO_COMMAND.var_set_to_value,
                        varVirtual,
                        0x00,
                        0x00,

                        (byte) dstTrigger,
                        (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                        (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                        varVirtual,
                        (byte) dstTriggerById,

                        (byte) REWASD_MACRO_COMMAND.delay,
                        1,
                        0,

                        0x00
                    };

                    currentMaskItemConditionTemplateBytes[currentMaskItemConditionTemplateBytes.Length - 2] =
                        (byte) (macroJump.Length % 0x100);
                    currentMaskItemConditionTemplateBytes[currentMaskItemConditionTemplateBytes.Length - 1] = (byte) (
                        macroJump.Length /
                        0x100);

                    sourceMessages.Add(currentMaskItemConditionTemplateBytes);
                    sourceMessages.Add(macroJump);
                }
            }

            // Without conditions the program is 10 + 3 bytes, so the offset is 0 - 16 = -16,
            // stored as 0xF0, 0xFF.
            var messagesSize = XBUtils.GetListRangeElementsTotalSize(ref sourceMessages, 0, sourceMessages.Count);
            int deltaAbs = beforeLength - (messagesSize + 3);
            byte delta = (byte) (deltaAbs & 0XFF);
            byte delta1 = (byte) ((deltaAbs >> 8) & 0XFF);
            var pressButtonJumpBytes = new byte[]
            {
                (byte) REWASD_MACRO_COMMAND.exit_command,
                delta,
                delta1
            };

            sourceMessages.Add(pressButtonJumpBytes);

            return sourceMessages.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The release is a final block marker, zeroing of varVirtual, a write to dstTrigger, a
        /// one-unit delay and exit_macro, with no lock loop or axis variables: 1 + 12 + 1 = 14
        /// bytes.
        /// </summary>
        public static byte[] VirtualDS3Release(ConfigDataAnalyzer configDataAnalyzer, byte dstTrigger, int dstTriggerIndex, byte varVirtual)
        {
            if (IsTriggerCommand(dstTrigger) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("VirtualTriggerRelease: invalid TriggerIndex!");
                return null;
            }

            byte dstTriggerById = (byte) (dstTriggerIndex - 1);
            var messages = new List<byte[]>();

            var bytesWaitProcKeyDown = 
                new[]
                {
                    (byte) REWASD_MACRO_COMMAND.command_start_final_block
                };
            messages.Add(bytesWaitProcKeyDown);

            messages.Add(new byte[]
            {
                (byte) REWASD_MACRO_COMMAND.var_set_to_value,
                varVirtual,
                0x00,
                0x00,

                (byte) dstTrigger,
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) % 0x100),
                (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstTrigger) / 0x100),
                varVirtual,
                (byte) dstTriggerById,

                (byte) REWASD_MACRO_COMMAND.delay,
                1,
                0
            });

            messages.Add(
                new byte[]
                {
                    (byte)REWASD_MACRO_COMMAND.exit_macro
                });

            return messages.SelectMany(x => x).ToArray();
        }

        #endregion

        #region Vibration

        /// <summary>
        /// Four bytes: srcMotor, two fixed bytes 0x00 and 0x80, and varVirtual. Unlike the write in
        /// ApplyMotorInternal, it takes no bitmask.
        /// </summary>
        private static byte[] GetVirtualMotorInternal(byte srcMotor, byte varVirtual)
        {
            return new byte[]
            {
                srcMotor,
                0x00,
                0x80,
                varVirtual
            };
        }

        /// <summary>
        /// Picks the VibrationSettings for srcMotor among command_x36 to command_x39. It reports
        /// whether that motor is off, and whether another motor replaces it through its InsteadOf
        /// flag. Non-motor commands, or any null settings, return null settings with both flags
        /// false. A motor that is off with no replacement also returns null settings, but with
        /// vibrationTurnedOff true.
        /// </summary>
        private static void CheckVibrationSettings(byte srcMotor, VibrationSettings mainLeft, VibrationSettings mainRight,
            VibrationSettings triggerLeft, VibrationSettings triggerRight,
            out VibrationSettings vibrationSettings, out bool vibrationTurnedOff, out bool externalVibrationPresent)
        {
            // Outputs are reset first, so every early return leaves defined values.
            vibrationSettings = null;
            vibrationTurnedOff = false;
            externalVibrationPresent = false;
            bool isMainLeft = srcMotor == (byte) REWASD_MACRO_COMMAND.command_x36;
            bool isMainRight = srcMotor == (byte) REWASD_MACRO_COMMAND.command_x37;
            bool isTriggerLeft = srcMotor == (byte) REWASD_MACRO_COMMAND.command_x38;
            bool isTriggerRight = srcMotor == (byte) REWASD_MACRO_COMMAND.command_x39;

            if (!isMainLeft && !isMainRight && !isTriggerLeft && !isTriggerRight)
            {
                return;
            }

            if (mainLeft == null || mainRight == null || triggerLeft == null || triggerRight == null)
            {
                return;
            }

            // Example: mainLeft with Intensivity 0 and mainRight.InsteadOfMainLeft set gives both
            // flags true and vibrationSettings = mainLeft, so the caller still gets settings for a
            // motor that is off. A matching block that returns early ends the method before the
            // later blocks are checked.
            if (isMainLeft)
            {
                vibrationTurnedOff = mainLeft.Intensivity == 0 || !mainLeft.TurnedOn;
                externalVibrationPresent = mainRight.InsteadOfMainLeft || triggerLeft.InsteadOfMainLeft ||
                                           triggerRight.InsteadOfMainLeft;
                if (vibrationTurnedOff && !externalVibrationPresent)
                {
                    return;
                }

                vibrationSettings = mainLeft;
            }

            if (isMainRight)
            {
                vibrationTurnedOff = mainRight.Intensivity == 0 || !mainRight.TurnedOn;
                externalVibrationPresent = mainLeft.InsteadOfMainRight || triggerLeft.InsteadOfMainRight ||
                                           triggerRight.InsteadOfMainRight;
                if (vibrationTurnedOff && !externalVibrationPresent)
                {
                    return;
                }

                vibrationSettings = mainRight;
            }

            if (isTriggerLeft)
            {
                vibrationTurnedOff = triggerLeft.Intensivity == 0 || !triggerLeft.TurnedOn;
                externalVibrationPresent = mainLeft.InsteadOfTriggerLeft || mainRight.InsteadOfTriggerLeft ||
                                           triggerRight.InsteadOfTriggerLeft;
                if (vibrationTurnedOff && !externalVibrationPresent)
                {
                    return;
                }

                vibrationSettings = triggerLeft;
            }

            if (isTriggerRight)
            {
                vibrationTurnedOff = triggerRight.Intensivity == 0 || !triggerRight.TurnedOn;
                externalVibrationPresent = mainLeft.InsteadOfTriggerRight || mainRight.InsteadOfTriggerRight ||
                                           triggerLeft.InsteadOfTriggerRight;
                if (vibrationTurnedOff && !externalVibrationPresent)
                {
                    return;
                }

                vibrationSettings = triggerRight;
            }
        }

        /// <summary>
        /// Emits an instruction from varVirtualCur into VAR_LOCAL_32, an optional strength
        /// adjustment, and a write of VAR_LOCAL_32 to dstMotor for all vibration devices with the
        /// given bitmask. Intensivity is clamped to 100; for example, 150 becomes 100.
        /// </summary>
        private static byte[] ApplyMotorInternal(ushort bitmask, byte dstMotor, byte varVirtualCur,
            VibrationSettings vibrationSettings)
        {
            byte strength = vibrationSettings.Intensivity > 100 ? (byte) 100 : (byte) vibrationSettings.Intensivity;
            List<byte[]> messages = new List<byte[]>() {new byte[] {0xB6, (byte) (int) RegisterIndex.VAR_LOCAL_32, varVirtualCur}};
            // Strength 0 sets VAR_LOCAL_32 to 0, for 12 bytes in total. Strength 1..99 appends
            // 0x9C with the strength and 0x9E with 100, for 16 bytes (e.g. strength 50). Exactly
            // 100 adds nothing, so only the first and last instructions are emitted, 8 bytes.
            if (strength == 0)
            {
                messages.Add(new byte[]
                    {(byte)REWASD_MACRO_COMMAND.var_set_to_value, (byte)(int)RegisterIndex.VAR_LOCAL_32, 0, 0});
            }
            if (strength > 0 & strength < 100)
            {
                messages.Add(new byte[]
                {
                    0x9C,
                    (byte) (int) RegisterIndex.VAR_LOCAL_32,
                    strength,
                    0,
                    0x9E,
                    (byte) (int) RegisterIndex.VAR_LOCAL_32,
                    100,
                    0
                });
            }

            messages.Add(new[]
            {
                dstMotor,
                (byte) (bitmask % 0x100),
                (byte) (bitmask / 0x100),
                (byte) REWASD_VIB_DEVICE_INDEX.ALL,
                (byte) (int) RegisterIndex.VAR_LOCAL_32
            });

            return messages.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Five-byte write to dstMotor for all devices, with a literal 0x00 where
        /// ApplyMotorInternal places VAR_LOCAL_32, so no register is read.
        /// </summary>
        private static byte[] ApplyZeroMotorInternal(ushort bitmask, byte dstMotor)
        {
            return new byte[]
            {
                dstMotor,
                (byte) (bitmask % 0x100),
                (byte) (bitmask / 0x100),
                (byte) REWASD_VIB_DEVICE_INDEX.ALL,
                0x00
            };
        }

        #endregion
    }
}
