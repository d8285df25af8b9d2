/*
 * Compiles complex mask conditions for one shift layer and builds the looping layer-manager script
 * that applies per-slot remaps for the active layer. CompileComplexMasksShift checks the layer
 * number and picks that layer's shift mask collection, then passes it through
 * CompileComplexMasksShiftInternal to CompileComplexMasks along with the shared ref counters,
 * lists and feature flags. GetControllerInfoData maps a single mask condition to a controller type
 * and a per-device bitmask by walking the controller collections in order.
 * GetMaskItemConditionsControllerIndexList applies that mapping to a whole condition list.
 * CompileLayerManager joins a header, a case block built from ProcessNewLayer output, per-slot
 * pieces and a closing backwards jump into one byte script, then registers it through
 * AddCustomMacrosToList. Each length field is patched only after its body has been fully built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Utils;

using BelsaZo;

using reWASDCommon.Enums;

using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        #region Complex Masks

        /// <summary>
        /// Forwards the shift-layer mask collection and every shared ref counter, flag and list to
        /// CompileComplexMasks as they are. Whatever that call changes through those refs is
        /// therefore visible to the caller afterwards, and its bool result is returned unchanged.
        /// </summary>
        private static bool CompileComplexMasksShiftInternal(ref ControllerProfileInfoCollection[] controllerInfos,
           ref REWASD_CONTROLLER_PROFILE controllerProfile,
           ConfigData bindingsCollections,
           ref uint currentVirtualGlobalButtonIndex,
           ref VirtualGlobalButtons virtualGlobalButtons,
           MaskItemCollection mainMaskItemCollection,
           MaskItemCollection shiftMaskItemCollection,
           ConfigDataAnalyzer configDataAnalyzer,
           ref uint macroCounter,
           int modeIndex,
           ref bool needMacroFeature,
           ref bool needRapidFireFeature,
           ref bool needAdvancedMappingFeature,
           ref bool needRadialMenuFeature,
           ref uint totalMacroSizeError,
           ref List<byte[]> slotMacroList,
           ref uint currentMacroIndex,
           ref bool isCheatsExist,
           LicenseData licenseData,
           ref MacroInfo macroInfo,
           string traceWriteTag)
        {
            return
                CompileComplexMasks(
                    ref controllerInfos,
                    ref controllerProfile,
                    bindingsCollections,
                    ref currentVirtualGlobalButtonIndex,
                    ref virtualGlobalButtons,
                    shiftMaskItemCollection,
                    configDataAnalyzer,
                    ref macroCounter,
                    modeIndex,
                    ref needMacroFeature,
                    ref needRapidFireFeature,
                    ref needAdvancedMappingFeature,
                    ref needRadialMenuFeature,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    ref isCheatsExist,
                    licenseData,
                    ref macroInfo,
                    traceWriteTag);
        }

        /// <summary>
        /// Entry point for one shift layer. It turns the zero-based modeIndex into a layer number,
        /// rejects numbers outside the config, and compiles that layer's shift mask collection. For
        /// example, with LayersCount 4, modeIndex 0 to 2 select layers 1 to 3, while modeIndex 3
        /// gives 4 and is rejected.
        /// </summary>
        private static bool CompileComplexMasksShift(
            ref ControllerProfileInfoCollection[] controllerInfos,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ConfigData bindingsCollections,
            ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons,
            ConfigDataAnalyzer configDataAnalyzer,
            ref uint macroCounter,
            int modeIndex,
            ref bool needMacroFeature,
            ref bool needRapidFireFeature,
            ref bool needAdvancedMappingFeature,
            ref bool needRadialMenuFeature,
            ref uint totalMacroSizeError,
            ref List<byte[]> slotMacroList,
            ref uint currentMacroIndex,
            ref bool isCheatsExist,
            LicenseData licenseData,
            ref MacroInfo macroInfo,
            string traceWriteTag)
        {
            // modeIndex counts from 0 for the first shift layer, so modeIndex + 1 must be one of
            // the config's shift layers (1 to LayersCount - 1).
            if (modeIndex + 1 < (int)LayerType.Layer1 || modeIndex + 1 >= bindingsCollections.LayersCount)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                // On rejection nothing is compiled and no ref argument is touched, so all counters
                // and flags keep the values they came in with.
                return false;
            }

            // The collection is looked up by layer number, not by modeIndex, so modeIndex 0 reads
            // layer 1's masks.
            MaskItemCollection currentShiftMaskCollection = bindingsCollections.GetShiftMaskBindingCollection(modeIndex + 1);

            return
                CompileComplexMasksShiftInternal(
                    ref controllerInfos,
                    ref controllerProfile,
                    bindingsCollections,
                    ref currentVirtualGlobalButtonIndex,
                    ref virtualGlobalButtons,
                    bindingsCollections.MainMaskBindingCollection,
                    currentShiftMaskCollection,
                    configDataAnalyzer,
                    ref macroCounter,
                    modeIndex,
                    ref needMacroFeature,
                    ref needRapidFireFeature,
                    ref needAdvancedMappingFeature,
                    ref needRadialMenuFeature,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    ref isCheatsExist,
                    licenseData,
                    ref macroInfo,
                    traceWriteTag);
        }

        /// <summary>
        /// Resolves each condition in order, so the two output lists stay index-aligned with
        /// maskItemConditions. If any condition fails to resolve, it returns false and the lists
        /// are only partly filled. With anyControllerOfFamily (a hotkey that any controller of
        /// the family may press) a resolved condition gets every controller bit (0x7FFF) rather
        /// than its device's own.
        /// </summary>
        private static bool GetMaskItemConditionsControllerIndexList(ref ControllerProfileInfoCollection[] controllerInfos,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            out List<ControllerTypeEnum> controllerTypeList,
            out List<int> controllerBitmaskList,
            bool checkControllerInfoControllerFamily = false,
            bool anyControllerOfFamily = false)
        {
            controllerTypeList = new List<ControllerTypeEnum>();
            controllerBitmaskList = new List<int>();

            foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
            {
                ControllerTypeEnum controllerType;
                int bitmask;
                // The family flag is passed through unchanged. With it set, each condition
                // resolves to the first fitting device in its own family. Without it, a condition
                // can collect bits from several devices.
                if (!GetControllerInfoData(ref controllerInfos, maskItemCondition, out controllerType,
                    out bitmask, checkControllerInfoControllerFamily))
                {
                    return false;
                }

                controllerTypeList.Add(controllerType);
                controllerBitmaskList.Add(anyControllerOfFamily ? short.MaxValue : bitmask);
            }

            return true;
        }

        /// <summary>
        /// Resolves one mask condition to a controller type and a bitmask that has one bit per
        /// device position, walking the collections in array order. A gamepad collection takes one
        /// bit position. A keyboard or mouse collection takes one position for each of its profiles
        /// whose type is known. Separate counters number the gamepad, keyboard and mouse
        /// collections, so the condition's ControllerFamilyIndex is compared with the n-th
        /// collection of its family.
        /// </summary>
        private static bool GetControllerInfoData(ref ControllerProfileInfoCollection[] controllerInfos, 
            MaskItemCondition maskItemCondition, out ControllerTypeEnum resultControllerType, out int resultBitmask,
            bool checkControllerInfoControllerFamily = false)
        {
            resultControllerType = ControllerTypeEnum.Unknown;
            resultBitmask = 0;

            byte controllerConditionOffset = 0;

            byte gamepadControllerFamilyIndexInCycle = 0;
            byte keyboardControllerFamilyIndexInCycle = 0;
            byte otherControllerFamilyIndexInCycle = 0;

            foreach (ControllerProfileInfoCollection controllerInfo in controllerInfos)
            {
                // The check runs at the start of each collection. Once the running offset reaches
                // 15, later collections are never examined.
                if (controllerConditionOffset >= 15)
                {
                    break;
                }

                if (controllerInfo.ControllerFamily == ControllerFamily.Gamepad)
                {
                    // If no profile passes IsGamepad, FirstOrDefault yields the enum's default
                    // value. Either way, an unmatched gamepad collection advances the gamepad
                    // index and the offset by exactly one.
                    ControllerTypeEnum gamepadControllerType =
                        controllerInfo.ControllerProfileInfos.Where(
                            controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).
                                Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                    if (gamepadControllerType.IsGamepad() &&
                        maskItemCondition.ControllerFamily == ControllerFamily.Gamepad &&
                        maskItemCondition.ControllerFamilyIndex == gamepadControllerFamilyIndexInCycle)
                    {
                        resultControllerType = gamepadControllerType;
                        // Example: if a keyboard collection with two known profiles comes first
                        // and this gamepad second, the offset here is 2 and the bitmask is 4.
                        resultBitmask = 1 << controllerConditionOffset;

                        return true;
                    }

                    // These counters move only for a gamepad that did not match, since a match has
                    // already returned above.
                    gamepadControllerFamilyIndexInCycle++;
                    controllerConditionOffset++;
                }

                if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard ||
                    controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                {
                    // subControllerOffset counts only profiles of known type, so Unknown entries
                    // take no bit position. This keeps it in step with the amount added to the
                    // offset after the loop.
                    int subControllerOffset = 0;

                    foreach (ControllerProfileInfo controllerProfileInfo in controllerInfo.ControllerProfileInfos)
                    {
                        if (controllerProfileInfo.ControllerType != ControllerTypeEnum.Unknown)
                        {
                            // Matches when the condition's family and index point at this
                            // collection and the key category fits the profile type (standard,
                            // consumer or system keys on the matching types). It also matches when
                            // a mouse condition's mouse-digital key meets a profile that IsMouse.
                            // Because && binds tighter than ||, that last mouse group stands as
                            // its own alternative.
                            if ((maskItemCondition.ControllerFamily == ControllerFamily.Keyboard &&
                                    maskItemCondition.ControllerFamilyIndex == keyboardControllerFamilyIndexInCycle ||
                                maskItemCondition.ControllerFamily == ControllerFamily.Mouse &&
                                    maskItemCondition.ControllerFamilyIndex == otherControllerFamilyIndexInCycle) &&
                                (maskItemCondition.KeyScanCode.IsCategoryKeyboardStandart &&
                                    controllerProfileInfo.ControllerType.IsKeyboardStandart() ||
                                maskItemCondition.KeyScanCode.IsCategoryKeyboardConsumer &&
                                    controllerProfileInfo.ControllerType.IsConsumer() ||
                                maskItemCondition.KeyScanCode.IsCategoryKeyboardSystem &&
                                    controllerProfileInfo.ControllerType.IsSystem()) ||
                                maskItemCondition.ControllerFamily == ControllerFamily.Mouse &&
                                    maskItemCondition.ControllerFamilyIndex == otherControllerFamilyIndexInCycle &&
                                    maskItemCondition.KeyScanCode.IsCategoryMouseDigital && 
                                    controllerProfileInfo.ControllerType.IsMouse()
                                )
                            {
                                // A keyboard condition compares only the keyboard counter. So if a
                                // mouse collection comes first, a keyboard condition with index 0
                                // can also hit it when one of its profiles has a fitting type.
                                // With the flag set, this test rejects such a hit, and the first
                                // accepted hit returns at once with a single bit.
                                if (checkControllerInfoControllerFamily)
                                {
                                    if (controllerInfo.ControllerFamily == maskItemCondition.ControllerFamily)
                                    {
                                        resultControllerType = controllerProfileInfo.ControllerType;
                                        int bitMaskAccumulated = 1 << (controllerConditionOffset + subControllerOffset);
                                        resultBitmask |= bitMaskAccumulated;

                                        return true;
                                    }
                                }
                                else
                                {
                                    // Without the family flag the scan does not stop. Every
                                    // matching profile ORs in its bit, and the type of the last
                                    // match wins. For example, matches at offsets 1 and 3 give
                                    // bitmask 10.
                                    resultControllerType = controllerProfileInfo.ControllerType;
                                    int bitMaskAccumulated = 1 << (controllerConditionOffset + subControllerOffset);
                                    resultBitmask |= bitMaskAccumulated;
                                }
                            }

                            // A keyboard condition's system or consumer key also matches a
                            // standard-type profile marked IsPS2, and that profile's bit is added.
                            // With the family flag set, this returns immediately.
                            if (maskItemCondition.ControllerFamily == ControllerFamily.Keyboard &&
                                maskItemCondition.ControllerFamilyIndex == keyboardControllerFamilyIndexInCycle &&
                                maskItemCondition.KeyScanCode.IsCategoryKeyboardSystem &&
                                controllerProfileInfo.IsPS2 &&
                                controllerProfileInfo.ControllerType.IsKeyboardStandart() ||
                                maskItemCondition.ControllerFamily == ControllerFamily.Keyboard &&
                                maskItemCondition.ControllerFamilyIndex == keyboardControllerFamilyIndexInCycle &&
                                    maskItemCondition.KeyScanCode.IsCategoryKeyboardConsumer &&
                                    controllerProfileInfo.IsPS2 && 
                                    controllerProfileInfo.ControllerType.IsKeyboardStandart())
                            {
                                resultControllerType = controllerProfileInfo.ControllerType;
                                int bitMaskAccumulated = 1 << (controllerConditionOffset + subControllerOffset);
                                resultBitmask |= bitMaskAccumulated;

                                if (checkControllerInfoControllerFamily)
                                {
                                    return true;
                                }
                            }

                            // Advances for every known-type profile, whether it matched or not.
                            subControllerOffset++;
                        }
                    }

                    // Only one of the keyboard and mouse counters moves per collection, so
                    // keyboard collections and mouse collections are numbered independently.
                    switch (controllerInfo.ControllerFamily)
                    {
                        case ControllerFamily.Keyboard:
                            keyboardControllerFamilyIndexInCycle++;
                            break;
                        case ControllerFamily.Mouse:
                            otherControllerFamilyIndexInCycle++;
                            break;
                    }

                    // The offset grows by the number of known-type profiles. For example, a
                    // keyboard collection with three known profiles and one Unknown moves it from
                    // 1 to 4.
                    controllerConditionOffset += (byte)controllerInfo.ControllerProfileInfos.Count(x => x.ControllerType != ControllerTypeEnum.Unknown);
                }
            }

            return resultControllerType != ControllerTypeEnum.Unknown && resultBitmask != 0;
        }

        #endregion

        #region Mask

        /// <summary>
        /// Every layer of the config starts with the defaults (sticks 32768, gyro 50/1/300), and
        /// only the requested layer (0 is the main layer) gets its own virtual sticks and gyro
        /// settings. A layer outside the config leaves all the defaults in place.
        /// </summary>
        private static MaxDeflectionData MaskGenerateMaxDeflections(ConfigData bindingsCollections, byte currentShift = 0)
        {
            MaxDeflectionData maxDeflectionData = new MaxDeflectionData();

            maxDeflectionData.InitMaxDeflectionData(bindingsCollections.LayersCount);

            if (currentShift < bindingsCollections.LayersCount)
            {
                // The layer's settings are read once, and each value is cast to ushort when it is
                // stored in that layer's slot of the arrays.
                VirtualDeviceSettings settings = bindingsCollections.GetShiftVirtualSticks(currentShift);
                maxDeflectionData.VirtualLeftStickMaxDeflection[currentShift] = (ushort)settings.VirtualLeftStick.MaxDeflection;
                maxDeflectionData.VirtualRightStickMaxDeflection[currentShift] = (ushort)settings.VirtualRightStick.MaxDeflection;
                maxDeflectionData.VirtualGyroMaxDeflection[currentShift] = (ushort)settings.VirtualGyro.MaxDeflection;
                maxDeflectionData.VirtualGyroInitialDeflection[currentShift] = (ushort)settings.VirtualGyro.InitialDeflection;
                maxDeflectionData.VirtualGyroMultiplierX[currentShift] = (ushort)settings.VirtualGyro.MultiplierX;
            }

            return maxDeflectionData;
        }

        #endregion

        #region Layer Manager

        /// <summary>
        /// Builds the single script that applies per-controller remaps for the active layer (one
        /// case for each of the layersCount layers) and sends the layer-activated command. On a
        /// layer change it also releases the radial menu's opening buttons, when the licence
        /// unlocks the radial menu. It ends with a jump back to just after the header, so the
        /// script runs as a loop.
        /// </summary>
        private static bool CompileLayerManager(int layersCount,
            ref JALRALIA_KERNEL_REMAP[,] remap,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ConfigData configData,
            ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
            LicenseData licenseData,
            ref uint macroCounter,
            ref uint totalMacroSizeError,
            ref List<byte[]> slotMacroList,
            ref uint currentMacroIndex,
            bool compileSlotAndModeBroadcast)
        {
            // The script is kept as a list of pieces and flattened at the end. The order in which
            // pieces are added is the order the bytes run, and the closing jump is computed from
            // the sum of their sizes.
            List<byte[]> script = new List<byte[]>();
            #region Headers, For

            byte[] headerScript = { 0x96, 0x67, 0x00, 0x00, 0xC9, 0x29, 0x67, 0x96, 0x23, 0x01, 0x00, 0xC9, 0x01, 0x23 };
            script.Add(headerScript);

            // Taken right after the header, so it equals the header length, 14. The closing jump
            // targets this position.
            int fullScriptSize = script.SelectMany(x => x).ToArray().Length;

            byte setVarGlobalToLocal = 9;
            // This piece sits just after the header. Since the closing jump lands there, it runs
            // again on every pass of the loop.
            script.Add(SetVarGlobalToLocal(0x01, 0x23, setVarGlobalToLocal));

            // The last two of these five bytes are placeholders for the case block's length,
            // filled in once the cases are built.
            byte[] forScript =
{
    0xBD, 0x23, 0x67, 0x00, 0x00
};
            #endregion
            #region Case For
            List<byte[]> forScriptCases = new List<byte[]>();

            // A radial menu left open in the layer that is left would keep its sector buttons
            // pressed, so its opening buttons are released first.
            if (licenseData.IsRadialMenuFeatureUnlocked && radialMenuVirtualGlobalButtons.Count > 0)
            {
                // The radial menu buttons are passed through a local list variable because
                // CompileVirtualGlobalAnalogButtonReset takes its list by ref.
                List<VirtualGlobalAnalogButton> radialMenuButtons = radialMenuVirtualGlobalButtons;
                byte[] radialMenuReset = CompileVirtualGlobalAnalogButtonReset(ref radialMenuButtons);
                // A null reset adds nothing, so the case block then starts directly with the layer
                // 0 case.
                if (radialMenuReset != null)
                {
                    forScriptCases.Add(radialMenuReset);
                }
            }

            // Layer cases are appended in layer order from 0 to layersCount - 1, each compiled
            // with the caller's broadcast flag.
            for (int mode = 0; mode < layersCount; mode++)
            {
                forScriptCases.Add(ProcessNewLayer(ref remap, ref controllerProfile, LocalVar.Temp3, (LayerType)mode, compileSlotAndModeBroadcast));
            }
            // This three-byte piece closes the case block and counts toward its patched length.
            forScriptCases.Add(new byte[] { 0xB6, 0x67, 0x23 });
            byte[] forScriptCasesCombined = forScriptCases.SelectMany(x => x).ToArray();

            // The length is stored low byte first; a 300-byte case block gives 44 and then 1. The
            // byte casts keep only the low 16 bits, so a length must stay below 65536 to be stored
            // exactly.
            forScript[forScript.Length - 2] = (byte)((forScriptCasesCombined.Length) % 0x100);
            forScript[forScript.Length - 1] = (byte)((forScriptCasesCombined.Length) / 0x100);

            byte[] forScriptCombined = new List<byte[]>() { forScript, forScriptCasesCombined }.SelectMany(x => x).ToArray();

            script.Add(forScriptCombined);

            #endregion
            #region Else

            // The else section begins with this fixed four-byte piece, followed by one piece per
            // active slot.
            byte[] elseSetVars0x23ToFalseForConditions =
{
    0x96, 0x22, 0x00, 0x00
};

            // A slot counts as active only when both its Id and Type are non-zero. ProcessNewLayer
            // uses the same test, so both sections cover the same slots.
            for (int i = 0; i < controllerProfile.Id.Length; i++)
            {
                if (controllerProfile.Id[i] != 0 && controllerProfile.Type[i] != 0)
                {
                    // The slot bit is split low byte first, and the slot index appears three times
                    // in the piece. For slot 9, the bit 512 gives 0x00 and then 0x02. Only the low
                    // 16 bits of 1 << i are kept.
                    elseSetVars0x23ToFalseForConditions = new List<byte[]>()
                        {
                            elseSetVars0x23ToFalseForConditions,
                        new byte[] { 0xEF, (byte)(((1 << i) & 0xFF)), (byte)(((1 << i) & 0xFF00) >> 8), 0x06, 0x00, 0xCE, 0x28, (byte)i, 0x06, 0x0C, 0x00, 0xD1, 0x28, (byte)i, 0x07, 0x00,
                            0xCF, 0x28, (byte)i, 0x96, 0x22, 0x01, 0x00
                        },
                    }.SelectMany(x => x).ToArray();
                }

            }
            script.Add(elseSetVars0x23ToFalseForConditions);

            #endregion
            #region Code After Else

            List<byte[]> forScriptCasesAfterElse = new List<byte[]>();

            // The cases are built a second time with broadcast off. This copy reapplies the remaps
            // but never adds the layer-activated command pieces.
            for (int mode = 0; mode < layersCount; mode++)
            {
                forScriptCasesAfterElse.Add(ProcessNewLayer(ref remap, ref controllerProfile, LocalVar.Temp3, (LayerType)mode, false));
            }
            byte[] forScriptCasesAfterElseCombined = forScriptCasesAfterElse.SelectMany(x => x).ToArray();

            // A six-byte piece whose last two bytes carry the length of this second case block,
            // low byte first.
            byte[] setLayerAfterElse =
{
    0xAE, 0x22, 0x00, 0x00, (byte)((forScriptCasesAfterElseCombined.Length) % 0x100), (byte)((forScriptCasesAfterElseCombined.Length) / 0x100)
};
            byte[] setLayerAfterElseCombined = new List<byte[]>() { setLayerAfterElse, forScriptCasesAfterElseCombined }.SelectMany(x => x).ToArray();
            script.Add(setLayerAfterElseCombined);

            #endregion
            #region Remaining Code

            byte[] elseNoControllerClear = new byte[] { 0x14, 0x02, 0x00 };
            script.Add(elseNoControllerClear);

            // Sums every piece added so far, which is the whole script except the three-byte jump
            // added next.
            int sizeAfterIf = XBUtils.GetListRangeElementsTotalSize(ref script, 0, script.Count);

            // The distance is computed from the end of the jump itself, hence the + 3, and it is
            // negative. Example: with 200 bytes before the jump, delta = 14 - 203 = -189, which is
            // stored as 0x43 and then 0xFF.
            int delta = (fullScriptSize - (sizeAfterIf + 3));

            byte deltaByte0 = (byte)(delta & 0xFF);
            byte deltaByte1 = (byte)((delta >> 8) & 0xFF);

            byte[] elseFinalize = new byte[] { 0x06, deltaByte0, deltaByte1 };
            script.Add(elseFinalize);

            #endregion
            #region Compile

            byte[] scriptSingle = script.SelectMany(x => x).ToArray();

            if (scriptSingle.Length > 0)
            {
                byte[] requestDataMask = new byte[] { 0x00 };
                // The flattened script goes to AddCustomMacrosToList together with the macro
                // counters and lists, all passed by ref. A false result is traced as a macro-size
                // error and ends the compilation with false.
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref scriptSingle,
                        ref requestDataMask, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0,
                                0, 0, 0, 0, 178, 0, 0, 0, true, "skip"))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite(
                        "CompileLayerManager: TotalMacroSizeError!");
                    return false;
                }
                return true;
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Returns one layer's case block: an 8-byte header whose last two bytes are patched with
        /// the body length, followed by each active slot's mask and remap bytes. It returns null
        /// for a layer outside 0 to LayerMaxIndex, and a null here would make the callers'
        /// SelectMany throw.
        /// </summary>
        private static byte[] ProcessNewLayer(ref JALRALIA_KERNEL_REMAP[,] remap,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            LocalVar currentLayer,
            LayerType layer, bool compileSlotAndModeBroadcast)
        {
            // The hidden command of layer n is ShiftNActivated (n = 0 to 21) and its toggle form
            // Shift1ActivatedToggle - 1 + n. Layer 0 keeps Shift0Activated as its toggle, which the
            // check at the toggle lookup treats as "no toggle".
            if (layer < LayerType.Layer0 || layer > LayerType.LayerMaxIndex)
            {
                return null;
            }

            RewasdHiddenServiceCommand rewasdHiddenCommand = (RewasdHiddenServiceCommand)layer;
            RewasdHiddenServiceCommand rewasdHiddenCommandToggle = layer == LayerType.Layer0
                ? RewasdHiddenServiceCommand.Shift0Activated
                : RewasdHiddenServiceCommand.Shift1ActivatedToggle - 1 + (int)layer;

            // The second byte is the local variable that holds the current layer, and the third is
            // the layer this case handles.
            byte[] script =
            {
                0xCC, (byte)currentLayer, (byte)layer, 0x03, 0x00, 0x06, 0x00, 0x00
            };

            List<byte[]> bytesList = new List<byte[]>();

            for (int i = 0; i < controllerProfile.Id.Length; i++)
            {
                if (controllerProfile.Id[i] != 0 && controllerProfile.Type[i] != 0)
                {
                    // Each active slot contributes its bit, low byte first (slot 0 gives 0x01,
                    // 0x00), followed by that slot's remap bytes for this layer. GetBytes receives
                    // the controller type converted from the slot's physical Type.
                    bytesList.Add(new byte[] { 0xEC, (byte)((1 << i) & 0xFF), (byte)(((1 << i) & 0xFF00) >> 8) });
                    // The remap is indexed by slot and layer number, so remap must have an entry
                    // for this layer in its second dimension.
                    bytesList.Add(remap[i, (byte)layer].GetBytes(ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(controllerProfile.Type[i])));
                }
            }

            if (compileSlotAndModeBroadcast)
            {
                #region Compile Switch SHIFT commands

                // Scans the user command table for a hidden-service command whose value equals
                // this layer's command. Its CommandId is what gets written into the script.
                BaseRewasdUserCommand commandAction =
                    BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x =>
                        x is BaseServiceHiddenCommand && ((BaseServiceHiddenCommand)x).RewasdHiddenServiceCommand == rewasdHiddenCommand);

                BaseRewasdUserCommand commandActionToggle = null;
                if (commandAction != null)
                {
                    int currShiftModeIndex = commandAction.CommandId;

                    // The layer > 0 and default-value tests keep layer 0 to the plain command. For
                    // every other layer, the toggle command is looked up the same way.
                    if (layer > 0 && rewasdHiddenCommandToggle != default(RewasdHiddenServiceCommand))
                    {
                        commandActionToggle =
                               BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x =>
                                   x is BaseServiceHiddenCommand && ((BaseServiceHiddenCommand)x).RewasdHiddenServiceCommand == rewasdHiddenCommandToggle);
                    }

                    if (commandActionToggle != null)
                    {
                        int toggleCommandModeIndex = commandActionToggle.CommandId;
                        // With a toggle, the piece carries the layer number and both command ids,
                        // each low byte first. For example, CommandId 300 is written as 0x2C,
                        // 0x01.
                        bytesList.Add(new byte[]
                            { 0xD0, 0x29, (byte)layer, 0x06, 0x00, 0xD2, (byte)(currShiftModeIndex&0xFF), (byte)((currShiftModeIndex>>8)&0xFF), 0x06, 0x03, 0x00, 0xD2,
                        (byte)(toggleCommandModeIndex & 0xFF), (byte)((toggleCommandModeIndex >> 8) & 0xFF)});
                    }
                    else
                    {
                        // Without a toggle, only the plain command id is written, in a three-byte
                        // piece.
                        bytesList.Add(new byte[]
                            { 0xD2, (byte)(currShiftModeIndex & 0xFF), (byte)((currShiftModeIndex >> 8) & 0xFF) });
                    }
                }
                else
                {
                    // A missing command is only traced. The case is still returned with its
                    // remaps, just without a command piece.
                    Tracer.TraceWrite(
                        $"ShiftToMode: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! Layer {layer}");
                }
                #endregion
            }

            byte[] modingVars = bytesList.SelectMany(x => x).ToArray();

            // Patched only after the whole body, including any command piece, is known, so the
            // length covers everything that follows the header.
            script[script.Length - 2] = (byte)((modingVars.Length) % 0x100);
            script[script.Length - 1] = (byte)((modingVars.Length) / 0x100);

            script = new List<byte[]>() { script, modingVars }.SelectMany(x => x).ToArray();
            return script;
        }

        /// <summary>
        /// Returns null for any bit index above LayerMaxIndex, so callers must handle null.
        /// </summary>
        public static byte[] CompileProfileModeCheck(byte modeBitIndex)
        {
            if (modeBitIndex > (byte)LayerType.LayerMaxIndex)
            {
                return null;
            }
            // The five-byte piece places modeBitIndex third, followed by two fixed zero bytes;
            // index 3 gives D0 01 03 00 00.
            return new byte[]
            {
                0xD0, 0x01, modeBitIndex, 0x00, 0x00,
            };
        }

        #endregion
    }
}
