/*
 * Turns a gamepad button mapping into byte command sequences for a virtual gamepad or virtual
 * gyro, as one part of the partial MacroCompiler class. CompileGamepadButtonToVirtualGamepad picks
 * one of two paths. An analog path handles trigger-to-trigger mappings and a digital path handles
 * everything else; each fills the press and release arrays. The two gyro builders collect byte
 * chunks in a fixed order: an init chunk, per-axis blocks each led by a length header, a timer
 * reset and sometimes a mode break. They then append a 3-byte trailer holding a negative 16-bit
 * distance back to the end of the first chunk, so chunks must not be reordered. Small helpers map
 * scan codes and virtual analog directions to single bytes, with 0 meaning no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Infrastructure.Enums;
using BelsaZo;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns true only when press bytes were built and IsGamepadButtonIndexValid accepts the
        /// source button for controllerType. The analog trigger path always returns from inside its
        /// branch. Every other input ends in the digital path below.
        /// </summary>
        public static bool CompileGamepadButtonToVirtualGamepad(ConfigDataAnalyzer configDataAnalyzer,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            GamepadButtonDescription srcGamepadButton, GamepadButtonDescription dstGamepadButton,
            ControllerTypeEnum controllerType, byte controllerIndex, 
            MainXBBindingCollection bindingCollection, 
            LicenseData licenseData, 
            ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            bool controllerAnalogTriggersPresent,
            out byte[] pressBytes, out byte[] releaseBytes)
        {
            // Both outputs start null. A false return from the digital path may still leave them
            // holding the bytes it built.
            pressBytes = null;
            releaseBytes = null;

            // One bit per controller index: index 3 gives 0x0008. Only indexes 0 to 15 fit in the
            // ushort.
            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);

            // The analog path runs only when the controller reports analog triggers and both the
            // source and the destination are triggers. Any other combination falls through to the
            // digital path.
            if (controllerAnalogTriggersPresent)
            {
                if (srcGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER || srcGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                {
                    if (dstGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER || dstGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                    {
                        // Either source trigger gives cmdFrom 36 and either destination trigger
                        // gives cmdTo 128. Left and right differ only in regFrom (3 or 4) and in
                        // the GetTriggerIndex values passed on. With both buttons checked to be
                        // triggers, both command bytes end up nonzero.
                        byte cmdFrom = 0;
                        byte cmdTo = 0;
                        byte regFrom = 0;

                        if (srcGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER)
                        {
                            regFrom = 3;
                            cmdFrom = 36;
                        }

                        if (srcGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                        {
                            regFrom = 4;
                            cmdFrom = 36;
                        }

                        if (dstGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER)
                        {
                            cmdTo = 128;
                        }

                        if (dstGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                        {
                            cmdTo = 128;
                        }

                        if (cmdFrom != 0 && cmdTo != 0)
                        {
                            // Single-element lists pair this controller's type with its bitmask
                            // (as an int). They are passed by ref to the mask-aware press builder.
                            List<ControllerTypeEnum> controllerTypeList = new List<ControllerTypeEnum>() { controllerType };
                            List<int> controllerBitmaskList = new List<int>() { 1 << controllerIndex };

                            // Defaults when the advanced mapping feature is locked or the trigger
                            // has no hardware deadzone: deadzone flag false, both bounds 0.
                            bool bindingCollectionTriggersDeadzone = false;
                            ushort triggerDeadzoneLow = 0;
                            ushort triggerDeadzoneRightDeadzone = 0;

                            // Deadzone values are read only with the advanced mapping feature
                            // unlocked, and only from the trigger matching the source button.
                            if (licenseData.IsAdvancedMappingFeatureUnlocked)
                            {
                                ushort triggerDeadzoneLowTemp = 0;
                                ushort triggerDeadzoneRightDeadzoneTemp = 0;

                                if (srcGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER)
                                {
                                    if (bindingCollection.IsHardwareDeadzoneLeftTrigger)
                                    {
                                        bindingCollectionTriggersDeadzone = true;
                                        triggerDeadzoneLowTemp = bindingCollection.LeftTrigger.Low;
                                        triggerDeadzoneRightDeadzoneTemp = bindingCollection.LeftTrigger.RightDeadZone;
                                    }
                                }

                                if (srcGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                                {
                                    if (bindingCollection.IsHardwareDeadzoneRightTrigger)
                                    {
                                        bindingCollectionTriggersDeadzone = true;
                                        triggerDeadzoneLowTemp = bindingCollection.RightTrigger.Low;
                                        triggerDeadzoneRightDeadzoneTemp = bindingCollection.RightTrigger.RightDeadZone;
                                    }
                                }


                                // Each bound is kept only if it lies between 1 and 32767. An
                                // out-of-range Low becomes 0, and an out-of-range RightDeadZone
                                // becomes 32768. Example: Low 40000 and RightDeadZone 0 produce 0
                                // and 32768.
                                if (bindingCollectionTriggersDeadzone)
                                {
                                    if (triggerDeadzoneLowTemp > 0 && triggerDeadzoneLowTemp < 32768)
                                    {
                                        triggerDeadzoneLow = triggerDeadzoneLowTemp;
                                    }

                                    if (triggerDeadzoneRightDeadzoneTemp > 0 && triggerDeadzoneRightDeadzoneTemp < 32768)
                                    {
                                        triggerDeadzoneRightDeadzone = triggerDeadzoneRightDeadzoneTemp;
                                    }
                                    else
                                    {
                                        triggerDeadzoneRightDeadzone = 32768;
                                    }
                                }                                
                            }

                            // The press sequence carries the mask conditions, source and
                            // destination trigger indexes, regFrom and the deadzone bounds. The
                            // release sequence needs only the destination command, the destination
                            // trigger index and regFrom.
                            pressBytes = VirtualTriggerPressWithMask(configDataAnalyzer, controllerIndexBitmask, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, cmdFrom, GetTriggerIndex(srcGamepadButton.Button), cmdTo, GetTriggerIndex(dstGamepadButton.Button), regFrom, bindingCollectionTriggersDeadzone, triggerDeadzoneLow, triggerDeadzoneRightDeadzone);
                            releaseBytes = VirtualTriggerRelease(configDataAnalyzer, cmdTo, GetTriggerIndex(dstGamepadButton.Button), regFrom);
                        }
                        else
                        {
                            return false;
                        }

                        // Even with bytes built, success still depends on the source trigger being
                        // a valid index for this controller type.
                        if (IsGamepadButtonIndexValid(srcGamepadButton.Button, controllerType, false, false))
                        {
                            return true;
                        }

                        return false;
                    }
                }
            }

            // Reached only when the analog trigger conditions above are not all met. The
            // destination must map to a virtual digital button byte for the value 1u, or the
            // method returns false with both outputs still null.
            if (IsVirtualGamepadDigitalButtonValid(dstGamepadButton.Button, 1u))
            {
                byte cmdTo = GetVirtualGamepadDigitalButton(dstGamepadButton.Button, 1u);

                List<ControllerTypeEnum> controllerTypeList = new List<ControllerTypeEnum>() { controllerType };
                List<int> controllerBitmaskList = new List<int>() { 1 << controllerIndex };

                // The digital press is built through the same mask-condition machinery as the
                // trigger path, with fixed arguments false, false and 0.
                pressBytes = VirtualDigitalButtonPressTemplateWithMask(configDataAnalyzer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, cmdTo, false, false, 0);
                // The release output is a single zero byte, not null, once this path is taken.
                releaseBytes = new byte[1];

                // An empty or null press sequence, or an invalid source index, returns false. The
                // built arrays stay in the out parameters.
                if (pressBytes != null && pressBytes.Length > 0)
                {
                    if (IsGamepadButtonIndexValid(srcGamepadButton.Button, controllerType, false, false))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Builds one command sequence that reads a stick or trigger direction and drives the gyro
        /// command dstGyroCommand from it. It returns null when dstGyroCommand is 0 or when the
        /// button is not a main stick, additional stick or trigger direction. deflectionPoints is
        /// handed by ref to InitDeflection, and its count is written as one byte.
        /// </summary>
        public static byte[] VirtualGyroAnalogDirectionPress(GamepadButton gamepadButton, ushort controllerIndexBitmask, bool srcDirectionNegavite, 
            byte dstGyroCommand, bool dstDirectionNegavite,
            ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            MaxDeflectionData maxDeflectionData,
            byte varVirtualStickDeflection,
            byte modeIndex, bool additionalStickNativeMode,
            Performance performance,
            bool breakOnShiftChange = false)
        {
            if (dstGyroCommand == 0)
            {
                return null;
            }

            List<byte[]> cmdData = new List<byte[]>();

            // The count is cast to byte, so 256 points would be written as 0.
            byte bitmaskDeflectionLength = (byte)deflectionPoints.Count;

            // Default bank of variable bytes. When varVirtualStickDeflection is 6, every one of
            // them moves up by 11 (81 to 92, 82 to 93, 90 to 101, 83 to 94, 84 to 95).
            byte bitmaskVar = 81;
            byte percentVar = 82;
            byte virtualVarStick = 90;
            byte srcXAxis = 83;
            byte srcYAxis = 84;
            if (varVirtualStickDeflection == 6)
            {
                bitmaskVar = 92;
                percentVar = 93;
                virtualVarStick = 101;
                srcXAxis = 94;
                srcYAxis = 95;
            }

            // The negative-direction values apply only when the matching flag is set. A positive
            // source makes both source bytes 255, and a positive destination makes both
            // destination bytes 255. These bytes are written into the middle chunk below.
            byte checkResultIfSrcValueBelowPercent = 192;
            byte tempVarPercentLocal = varVirtualStickDeflection;
            byte negativeDirectionNeedVarForStick = 192;
            byte negativeDirectionNeedVarPercentForStick = bitmaskVar;
            if (!srcDirectionNegavite)
            {
                checkResultIfSrcValueBelowPercent = 255;
                tempVarPercentLocal = 255;
            }
            if (!dstDirectionNegavite)
            {
                negativeDirectionNeedVarForStick = 255;
                negativeDirectionNeedVarPercentForStick = 255;
            }

            // 195 is chosen for right and up stick directions on all three sticks and for both
            // triggers. Every other button keeps 196.
            byte getRegisterFrom = 196;

            if (gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT ||
                gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_UP ||
                gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
                gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_UP ||
                gamepadButton == GamepadButton.BTN_THUMBSTICK_3_RIGHT ||
                gamepadButton == GamepadButton.BTN_THUMBSTICK_3_UP ||
                gamepadButton == GamepadButton.BTN_LEFT_TRIGGER ||
                gamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
            {
                getRegisterFrom = 195;
            }

            // The InitDeflection output must stay the first chunk, because the trailer at the end
            // measures its distance back to the end of exactly this chunk.
            cmdData.Add(InitDeflection(ref deflectionPoints));


            // Taken before any other chunk is added, so it equals the InitDeflection byte count.
            int tempOldBytesCount = cmdData.SelectMany(x => x).ToArray().Length;

            byte[] getGyroAxisValueBytes;
            byte[] virtualDirectionIsHoldingValueBytes;

            if (gamepadButton.IsLeftStickDirection() || gamepadButton.IsRightStickDirection())
            {
                // 42 for left-stick directions, 43 for right-stick directions. The controller
                // bitmask follows as low byte then high byte, so 0x0004 is written as 4, 0.
                byte resetSetAxisCommand = gamepadButton.IsLeftStickDirection() ? (byte)42 : (byte)43;

                List<byte[]> tempCmdData = new List<byte[]>();

                List<byte[]> tempCmdData2 = new List<byte[]>()
                {
                    new byte[]
                    {
                        resetSetAxisCommand, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), srcXAxis, srcYAxis
                    }
                };
                // tempCmdData3 refers to the same list as tempCmdData2. Adding the extra block
                // here extends that list, and only right-stick directions get it, and only with
                // additionalStickNativeMode set.
                List<byte[]> tempCmdData3 = tempCmdData2;
                if (resetSetAxisCommand == 43 && additionalStickNativeMode)
                {
                    tempCmdData3.Add(ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, srcXAxis, srcYAxis));
                }
                byte[] addSetAxisCommand = tempCmdData3.SelectMany(x => x).ToArray();

                // Only the source axis variable that matches the direction's axis (X or Y per
                // IsStickXAxis) is copied into the deflection variable.
                byte[] applyVirtualStickDeflectionCommand = gamepadButton.IsStickXAxis()
                        ? new byte[] { 182, varVirtualStickDeflection, srcXAxis }
                        : new byte[] { 182, varVirtualStickDeflection, srcYAxis };

                tempCmdData.Add(addSetAxisCommand);
                tempCmdData.Add(applyVirtualStickDeflectionCommand);

                getGyroAxisValueBytes = tempCmdData.SelectMany(x => x).ToArray();

                // Stick directions hold both axis variables in this block. The trigger branch uses
                // only srcXAxis.
                virtualDirectionIsHoldingValueBytes = new byte[] { 222, srcXAxis, srcYAxis, virtualVarStick };
            }
            else if (gamepadButton.IsLeftTriggerPress() || gamepadButton.IsRightTriggerPress())
            {
                // A trigger has a single axis, so only srcXAxis is loaded. The byte after it is
                // one less than GetTriggerIndex for the button, followed by the same
                // copy-to-deflection block as the stick branch.
                getGyroAxisValueBytes = new byte[] { 36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), srcXAxis, (byte)(GetTriggerIndex(gamepadButton) - 1), 182, varVirtualStickDeflection, srcXAxis };
                virtualDirectionIsHoldingValueBytes = new byte[] { 182, virtualVarStick, srcXAxis };
            }
            else if (gamepadButton.IsAdditionalStickDirection())
            {
                List<byte[]> tempCmdData = new List<byte[]>();

                // Two 5-byte blocks with the same layout load srcXAxis with 0 and srcYAxis with 1.
                // They are followed by two 8-byte blocks with identical layout, one per axis
                // variable.
                byte[] resetAnadSetAxisCommand = new byte[] {
                    36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), srcXAxis, 0, 
                    36, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), srcYAxis, 1, 

                    166, srcXAxis, 2, 0, 164, srcXAxis, 255, 127, 
                    166, srcYAxis, 2, 0, 164, srcYAxis, 255, 127
                };

                byte[] applyVirtualStickDeflectionCommand = gamepadButton.IsStickXAxis()
                    ? new byte[] { 182, varVirtualStickDeflection, srcXAxis }
                    : new byte[] { 182, varVirtualStickDeflection, srcYAxis };


                tempCmdData.Add(resetAnadSetAxisCommand);
                tempCmdData.Add(applyVirtualStickDeflectionCommand);

                getGyroAxisValueBytes = tempCmdData.SelectMany(x => x).ToArray();

                virtualDirectionIsHoldingValueBytes = new byte[] { 222, srcXAxis, srcYAxis, virtualVarStick };
            }
            else
            {
                // Any other button, including plain digital buttons, produces no bytes at all.
                return null;
            }

            List<byte[]> calculateVirtualAccelerationGyroValueBytes = new List<byte[]>();
            byte[] calculateVirtualAccelerationGyroValue;

            // VirtualGyroInitialDeflection is indexed in step with VirtualGyroMaxDeflection, so it
            // needs at least as many entries. Each axis gets its own framed block.
            for (int i = 0; i < maxDeflectionData.VirtualGyroMaxDeflection.Count; i++)
            {
                UInt64 maxDeflectionForCurrentGyroAxis = (UInt64)maxDeflectionData.VirtualGyroMaxDeflection[i];
                UInt64 initialDeflectionForCurrentGyroAxis = (UInt64)maxDeflectionData.VirtualGyroInitialDeflection[i];

                // Both values are scaled by 1000 and only their low 32 bits are written. Example:
                // max 100 and initial 20 give 80000 = 0x13880, written 0x80, 0x38, 0x01, 0x00. The
                // second value is 20000 = 0x4E20, written 0x20, 0x4E, 0, 0. An initial value above
                // max wraps the unsigned subtraction.
                UInt64 calculateVirtualAccelerationGyroValueCurrentGyroAxis = (maxDeflectionForCurrentGyroAxis - initialDeflectionForCurrentGyroAxis) * 1000;
                byte[] calculateVirtualAccelerationGyroValueAxisBytes = new byte[] {
                    151,
                    33, (byte)((calculateVirtualAccelerationGyroValueCurrentGyroAxis >> 0) & 0xFF), (byte)((calculateVirtualAccelerationGyroValueCurrentGyroAxis >> 8) & 0xFF), (byte)((calculateVirtualAccelerationGyroValueCurrentGyroAxis >> 16) & 0xFF), (byte)((calculateVirtualAccelerationGyroValueCurrentGyroAxis >> 24) & 0xFF),
                    151,
                    34, (byte)(((initialDeflectionForCurrentGyroAxis * 1000) >> 0) & 0xFF), (byte)(((initialDeflectionForCurrentGyroAxis * 1000) >> 8) & 0xFF), (byte)(((initialDeflectionForCurrentGyroAxis * 1000) >> 16) & 0xFF), (byte)(((initialDeflectionForCurrentGyroAxis * 1000) >> 24) & 0xFF)
                };
                // Header before each axis block: 209, 1, the axis index, then the block length low
                // and high. Each payload is 12 bytes, so the length is written as 12, 0.
                calculateVirtualAccelerationGyroValueBytes.Add(new byte[]
                {
                    209, 1, (byte)i, (byte)(calculateVirtualAccelerationGyroValueAxisBytes.Length % 256), (byte)(calculateVirtualAccelerationGyroValueAxisBytes.Length / 256)
                });
                calculateVirtualAccelerationGyroValueBytes.Add(calculateVirtualAccelerationGyroValueAxisBytes);
            }

            calculateVirtualAccelerationGyroValue = calculateVirtualAccelerationGyroValueBytes.SelectMany(x => x).ToArray();

            // This tail chunk is assembled first so its byte length can be written into the
            // offsets of the chunk that precedes it. dstGyroCommand appears only in its last
            // block.
            List<byte[]> tilterGyroCmd = new List<byte[]>()
            {
                new byte[]
                {
                    195, varVirtualStickDeflection, 2, 0, 192, bitmaskVar, negativeDirectionNeedVarForStick, negativeDirectionNeedVarPercentForStick
                },
                calculateVirtualAccelerationGyroValue,
                new byte[]
                {
                    182, 32, bitmaskVar, 185, 32, 33, 159, 32, 0, 128, 0, 0, 183, 32, 34, 157, 32, 154, 46, 0, 0, 159, 32, 30, 0, 0, 0
                },
                new byte[] {
                    175, 32, 0, 0, 0, 0, 4, 0, dstGyroCommand, 0, 128, 32
                },
            };

            // Call its length L. In the next chunk the first offset field holds L + 12 and the
            // second holds L. The 12 is exactly the bytes that follow the first offset field in
            // that chunk (3 + 3 + 6). So both values count from just after their own field to the
            // end of typeGyroFlagFull, which must stay appended right after.
            byte[] typeGyroFlagFull = tilterGyroCmd.SelectMany(x => x).ToArray();

            // Reassignment builds the source-reading part in front of the tail. Order: read axis,
            // compare, hold the value, then branch with the offsets computed from L.
            tilterGyroCmd = new List<byte[]>
            {                
                getGyroAxisValueBytes,
                new byte[]
                {
                    getRegisterFrom, varVirtualStickDeflection, 4, 0, 150, varVirtualStickDeflection, 0, 0
                },
                new byte[]
                {
                    checkResultIfSrcValueBelowPercent, tempVarPercentLocal, 182, bitmaskVar, varVirtualStickDeflection, 195, varVirtualStickDeflection, 2, 0, 192, bitmaskVar
                },
                virtualDirectionIsHoldingValueBytes,
                new byte[]
                {
                    182, percentVar, virtualVarStick, 224, percentVar, bitmaskDeflectionLength, 50,
                    174, percentVar, 0, 0, (byte)((typeGyroFlagFull.Length + 12) % 256), (byte)((typeGyroFlagFull.Length + 12) / 256),
                    185, bitmaskVar, percentVar, 186, bitmaskVar, virtualVarStick,
                    174, bitmaskVar, 0, 0, (byte)(typeGyroFlagFull.Length % 256), (byte)(typeGyroFlagFull.Length / 256)
                }
            };
            tilterGyroCmd.Add(typeGyroFlagFull);

            byte[] srcGamepadStickToGyro = tilterGyroCmd.SelectMany(x => x).ToArray();

            cmdData.Add(srcGamepadStickToGyro);

            // The period byte comes from the performance setting, followed by a zero byte.
            byte[] resetVirtualTimerCommand = new byte[] {
                20, GetVirtualTimerPeriod(performance), 0
            };

            cmdData.Add(resetVirtualTimerCommand);

            // The mode-change block is added only when requested and modeIndex is between 1 and
            // 19. Other indexes silently leave it out.
            if (breakOnShiftChange)
            {
                if (modeIndex >= 1 && modeIndex <= 19)
                {
                    byte[] modeChangeBreak = new byte[]
                    {
                        208, 1, modeIndex, 1, 0, 0
                    };

                    cmdData.Add(modeChangeBreak);
                }
            }

            // Total of all chunks so far. The trailer value is the first chunk's length minus
            // (this total + 3), which is the distance from the end of the 3-byte trailer back to
            // the end of InitDeflection's bytes. Example: first chunk 10 bytes and total 250 give
            // 10 - 253 = -243, written as 0x0D, 0xFF.
            int tempOldBytesCount2 = XBUtils.GetListRangeElementsTotalSize(ref cmdData, 0, cmdData.Count);
            int addBytesJumpLength = tempOldBytesCount - (tempOldBytesCount2 + 3);

            byte lowBytesJumpLength = (byte)(addBytesJumpLength & 0xFF);
            byte highByesJumpLength = (byte)((addBytesJumpLength >> 8) & 0xFF);
            byte[] jumpBytesCount = new byte[] {
                6, lowBytesJumpLength, highByesJumpLength
            };

            cmdData.Add(jumpBytesCount);

            return cmdData.SelectMany(x => x).ToArray();
        }




        /// <summary>
        /// Builds the sequence for a digital input that drives gyroCommand through the virtual
        /// gyro. It uses per-axis ramps from maxDeflectionData, the acceleration from
        /// virtualGyroSettings (0 when null) and optional mask conditions. The analog direction's
        /// variable byte comes from GetVirtualStickVar, which gives 0 for unlisted values.
        /// </summary>
        public static byte[] VirtualGyroDigitalTemplateWithMask(ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList,
            MaxDeflectionData maxDeflectionData, VirtualGyroSettings virtualGyroSettings,
            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, Performance performance, byte gyroCommand, 
            bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            List<byte[]> cmdData = new List<byte[]>();

            uint modifierX = 0;

            if (virtualGyroSettings != null)
            {
                modifierX = virtualGyroSettings.Acceleration;
            }

            byte virtualStickVar = GetVirtualStickVar(virtualGlobalAnalogButton);

            // Only the low 16 bits of Acceleration are written, low byte first. Example: 1000
            // gives 232, 3.
            byte[] initVirtualGyroOutputMax = new byte[]
            {
                150, 159, (byte)(modifierX % 256), (byte)(modifierX / 256), 23, 160
            };
            cmdData.Add(initVirtualGyroOutputMax);

            // The trailer measures back to the end of this 6-byte chunk, so the init chunk must
            // stay first and keep its length.
            int tempOldBytesCount = initVirtualGyroOutputMax.Length;

            byte[] resetRegCommand = new byte[]
            {
                23, 157, 184, 157, 160
            };
            cmdData.Add(resetRegCommand);

            // The 3, 0 inside this chunk equals the length of the 3-byte block that follows it
            // (185, var, 159).
            byte[] endVirtualShift = new byte[]
            {
                182, virtualStickVar, 157, 174, 159, 0, 0, 3, 0,
                185, virtualStickVar, 159
            };
            cmdData.Add(endVirtualShift);

            List<byte[]> calculateVirtualAccelerationGyroValueBytes = new List<byte[]>();

            // Per axis: a multiplier of 0 becomes 300 and anything above 2000 becomes 2000. The
            // step is ((m - 1) * 63 * 1000 / 1999) / 1000 + 1 in integer math. Example: m = 300
            // gives 18837000 / 1999 = 9423, then 9 + 1 = 10. m = 1 gives 1 and m = 2000 gives 64.
            for (int i = 0; i < maxDeflectionData.VirtualGyroMaxDeflection.Count; i++)
            {
                UInt64 maxDeflectionForCurrentGyroAxis = (UInt64)maxDeflectionData.VirtualGyroMaxDeflection[i];
                UInt64 initialDeflectionForCurrentGyroAxis = (UInt64)maxDeflectionData.VirtualGyroInitialDeflection[i];
                UInt64 multiplyerForCurrentGyroAxis = (UInt64)maxDeflectionData.VirtualGyroMultiplierX[i];

                if (multiplyerForCurrentGyroAxis == 0)
                {
                    multiplyerForCurrentGyroAxis = 300;
                }

                if (multiplyerForCurrentGyroAxis > 2000)
                {
                    multiplyerForCurrentGyroAxis = 2000;
                }

                // The product uses the unscaled initial value, so it must be taken before the
                // scaling by 1000 below. Example: initial 20 and multiplier 300 give 6000, written
                // as 6001.
                UInt64 multiplyCachedDeflectionForCurrentGyroAxis = initialDeflectionForCurrentGyroAxis * multiplyerForCurrentGyroAxis;

                UInt64 multiplyerForCurrentGyroAxisStep = (multiplyerForCurrentGyroAxis - 1) * (64 - 1) * 1000 / 1999;
                multiplyerForCurrentGyroAxisStep = multiplyerForCurrentGyroAxisStep / 1000 + 1;

                // From here on, the initial and max values written into the payload are scaled by
                // 1000, and only their low 32 bits are kept.
                maxDeflectionForCurrentGyroAxis *= 1000;
                initialDeflectionForCurrentGyroAxis *= 1000;

                if (multiplyerForCurrentGyroAxisStep > 64)
                {
                    multiplyerForCurrentGyroAxisStep = 64;
                }

                // The payload is 44 bytes, so each header below carries 44, 0. The axis index goes
                // in the header, and every block inside the payload targets the same
                // virtualStickVar.
                byte[] calculateVirtualAccelerationGyroValueAxisBytes = new byte[]
                {
                    156, virtualStickVar, (byte)(multiplyerForCurrentGyroAxisStep), 0x00,
                    153, virtualStickVar, (byte)((multiplyCachedDeflectionForCurrentGyroAxis + 1) >> 0 & 0xFF), (byte)((multiplyCachedDeflectionForCurrentGyroAxis + 1) >> 8 & 0xFF), (byte)((multiplyCachedDeflectionForCurrentGyroAxis + 1) >> 16 & 0xFF), (byte)((multiplyCachedDeflectionForCurrentGyroAxis + 1) >> 24 & 0xFF),
                    173, virtualStickVar, (byte)(initialDeflectionForCurrentGyroAxis >> 0 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 8 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 16 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 24 & 0xFF),
                    3, 0, 6, 6, 0,
                    151, virtualStickVar, (byte)(initialDeflectionForCurrentGyroAxis >> 0 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 8 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 16 & 0xFF), (byte)(initialDeflectionForCurrentGyroAxis >> 24 & 0xFF),
                    171, virtualStickVar, (byte)((maxDeflectionForCurrentGyroAxis + 1) >> 0 & 0xFF), (byte)((maxDeflectionForCurrentGyroAxis + 1) >> 8 & 0xFF), (byte)((maxDeflectionForCurrentGyroAxis + 1) >> 16 & 0xFF), (byte)((maxDeflectionForCurrentGyroAxis + 1) >> 24 & 0xFF),
                    3, 0, 6, 6, 0,
                    151, virtualStickVar, (byte)(maxDeflectionForCurrentGyroAxis >> 0 & 0xFF), (byte)(maxDeflectionForCurrentGyroAxis >> 8 & 0xFF), (byte)(maxDeflectionForCurrentGyroAxis >> 16 & 0xFF), (byte)(maxDeflectionForCurrentGyroAxis >> 24 & 0xFF)
                };

                calculateVirtualAccelerationGyroValueBytes.Add(new byte[]
                {
                    209, 1, (byte)i, (byte)(calculateVirtualAccelerationGyroValueAxisBytes.Length % 256), (byte)(calculateVirtualAccelerationGyroValueAxisBytes.Length / 256)
                });
                calculateVirtualAccelerationGyroValueBytes.Add(calculateVirtualAccelerationGyroValueAxisBytes);
            }

            byte[] initVirtualGyroEffect = calculateVirtualAccelerationGyroValueBytes.SelectMany(x => x).ToArray();
            cmdData.Add(initVirtualGyroEffect);


            // gyroCommand is written only in this single chunk, after all per-axis blocks.
            List<byte[]> setGyroDirectionCommandBytes = new List<byte[]>()
            {
                new byte[] { 
                    157, virtualStickVar, 154, 46, 0x00, 0x00,
                    159, virtualStickVar, 30, 0x00, 0x00, 0x00,
                    175, virtualStickVar, 0x00, 0x00, 0x00, 0x00, 0x04, 
                    0x00, gyroCommand, 0x00, 0x80, virtualStickVar
                }
            };

            byte[] setGyroDirectionCommandBytes3 = setGyroDirectionCommandBytes.SelectMany(x => x).ToArray();
            cmdData.Add(setGyroDirectionCommandBytes3);



            // Conditions are emitted only for a non-empty list that passes
            // IsMaskItemConditionsValid. controllerTypeList and controllerBitmaskList are read at
            // the same position i as each mask, so they must be at least as long. i advances on
            // both the skip and emit paths to keep the three aligned.
            if (maskItemConditions.Count > 0)
            {
                if (XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
                {
                    int i = 0;
                    foreach (var mask in maskItemConditions)
                    {
                        // -1 marks a mask that yields no usable index, and such a mask adds
                        // nothing. Global virtual buttons use their global index with bitmask 0.
                        // Gamepad buttons use their index cast to byte.
                        int tempConditionIndex = -1;
                        int tempIndexBitmask = controllerBitmaskList[i];

                        if (mask.ControllerFamily.IsGamepad() && IsGamepadButtonValid(mask.GamepadButton, controllerTypeList[i], mask.IsTiltMode))
                        {
                            if (mask.VirtualGlobalButton.IsGlobal)
                            {
                                tempConditionIndex = (int)mask.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                tempIndexBitmask = 0;
                            }
                            else
                            {
                                tempConditionIndex = (byte)GetGamepadButtonIndex(mask.GamepadButton, controllerTypeList[i], mask.IsTiltMode, false, false);
                            }
                        }
                        else if (mask.ControllerFamily.IsKeyboardOrMouse())
                        {
                            if (KeyScanCodeV2.IsPeripheralValid(mask.KeyScanCode))
                            {
                                if (mask.VirtualGlobalButton.IsGlobal)
                                {
                                    tempConditionIndex = (int)mask.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    tempIndexBitmask = 0;
                                }
                                else
                                {
                                    // Mouse masks use the mouse service button and other
                                    // peripherals use the key index, in both cases minus 1.
                                    // Example: a key index of 5 gives condition index 4.
                                    tempConditionIndex = (byte)((mask.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(mask.KeyScanCode) : (ushort)KeyScanCodeV2.GetIndex(mask.KeyScanCode)) - 1);
                                }
                            }
                        }

                        if (tempConditionIndex == -1)
                        {
                            i++;
                            continue;
                        }

                        // The mode-change block goes inside the loop, so each emitted condition is
                        // preceded by its own copy. Two usable masks add two copies.
                        if (breakOnShiftChange)
                        {
                            if (modeIndex >= 1 && modeIndex <= 19)
                            {
                                byte[] modeChangeBreak = new byte[]
                                {
                                    208, 1, modeIndex, 0x03, 0x00, 0x06, 0x07, 0x00
                                };

                                cmdData.Add(modeChangeBreak);
                            }
                        }

                        // The jump value 4 equals the bytes that follow the condition's jump
                        // fields: the three bytes 20, 1, 0 plus the single zero byte added right
                        // after it.
                        int conditionJumpLength = 4;
                        byte lowConditionJumpLength = (byte)(conditionJumpLength & 0xFF);
                        byte highConditionJumpLength = (byte)((conditionJumpLength >> 8) & 0xFF);
                        byte[] conditionCommand = new byte[]
                        {
                            30, (byte)(tempIndexBitmask % 256), (byte)(tempIndexBitmask / 256), (byte)(tempConditionIndex % 256), (byte)(tempConditionIndex / 256),
                            lowConditionJumpLength, highConditionJumpLength, 20, 1, 0
                        };

                        i++;
                        cmdData.Add(conditionCommand);
                        cmdData.Add(new byte[1]);
                    }
                }
            }

            byte[] resetVirtualTimerCommand = new byte[] {
                20, GetVirtualTimerPeriod(performance), 0
            };

            cmdData.Add(resetVirtualTimerCommand);

            // Same trailer calculation as in VirtualGyroAnalogDirectionPress, measured back to the
            // end of the 6-byte init chunk. Example: total 120 gives 6 - 123 = -117, written as
            // 0x8B, 0xFF.
            int tempOldBytesCount2 = XBUtils.GetListRangeElementsTotalSize(ref cmdData, 0, cmdData.Count);
            int addBytesJumpLength = tempOldBytesCount - (tempOldBytesCount2 + 3);

            byte lowBytesJumpLength = (byte)(addBytesJumpLength & 0xFF);
            byte highByesJumpLength = (byte)((addBytesJumpLength >> 8) & 0xFF);
            byte[] jumpBytesCount = new byte[] {
                6, lowBytesJumpLength, highByesJumpLength
            };

            cmdData.Add(jumpBytesCount);

            return cmdData.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Maps the six virtual gyro scan codes to 108 to 113, in the order pitch+, pitch-, roll+,
        /// roll-, yaw+, yaw-. Any other code returns 0, which VirtualGyroAnalogDirectionPress
        /// treats as no command and answers with null.
        /// </summary>
        public static byte FindVirtualGyroCommandByKeyScanCode(KeyScanCodeV2 keyScanCode)
        {
            byte returnValue = 0;
            if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroPitchPlus)
            {
                returnValue = 108;
            }
            else if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroPitchMinus)
            {
                returnValue = 109;
            }
            else if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroRollPlus)
            {
                returnValue = 110;
            }
            else if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroRollMinus)
            {
                returnValue = 111;
            }
            else if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroYawPlus)
            {
                returnValue = 112;
            }
            else if (keyScanCode == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.VirtualGyroYawMinus)
            {
                returnValue = 113;
            }

            return returnValue;
        }



        /// <summary>
        /// True only for the four left-stick directions. This and the next two predicates split the
        /// virtual analog values into left stick, right stick and triggers.
        /// </summary>
        private static bool IsVirtualLeftStickDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType)
        {
            if (virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftStickUp ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftStickDown ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftStickLeft ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftStickRight)
            {
                return true;
            }

            return false;
        }

        private static bool IsVirtualRightStickDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType)
        {
            if (virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightStickUp ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightStickDown ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightStickLeft ||
               virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightStickRight)
            {
                return true;
            }

            return false;
        }

        private static bool IsVirtualTriggerDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType)
        {
            if (virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftTrigger ||
                virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightTrigger)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for the eight directions of the two main sticks, but not for the triggers.
        /// </summary>
        private static bool IsVirtualStickDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType)
        {
            if (IsVirtualLeftStickDirection(virtualGlobalAnalogButtonType) ||
                IsVirtualRightStickDirection(virtualGlobalAnalogButtonType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for all ten stick and trigger values that GetVirtualStickVar maps to a nonzero
        /// byte.
        /// </summary>
        private static bool IsVirtualStickOrTriggerDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType)
        {
            if (IsVirtualLeftStickDirection(virtualGlobalAnalogButtonType) ||
                IsVirtualRightStickDirection(virtualGlobalAnalogButtonType) ||
                IsVirtualTriggerDirection(virtualGlobalAnalogButtonType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stick directions map to 9 to 16 in the order up, down, left, right, left stick first.
        /// Triggers map to 3 and 4, the same values the trigger path uses as regFrom. Anything else
        /// gives 0, which callers write as is.
        /// </summary>
        private static byte GetVirtualStickVar(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                    return 9;
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 10;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                    return 11;
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 12;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                    return 13;
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 14;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                    return 15;
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 16;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 3;
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 4;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// Paired directions share a value: 44 for left-stick up/down, 45 for left-stick
        /// left/right, and 46 and 47 for the right stick. Triggers and other values give 0.
        /// </summary>
        private static byte GetVirtualStickAxisVar(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                    return 44;
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 44;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                    return 45;
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 45;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                    return 46;
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 46;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                    return 47;
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 47;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// Also groups by axis, but in the opposite order to GetVirtualStickAxisVar: horizontal
        /// directions get the lower number (40 left stick, 42 right stick) and vertical ones the
        /// higher (41, 43). Triggers give 0.
        /// </summary>
        public static byte GetVirtualStickRunningVar(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 41;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 40;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 43;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 42;
                default:
                    return 0x00;
            }
        }
    }
}
