using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
using System.Windows.Forms;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers {
    public static partial class MacroCompiler {

        /// <summary>
        /// Builds the main and release macros for one remapped digital button of this controller
        /// (a base button of another controller is left to that controller's call). It reserves
        /// special global-button slots (mode special, three layer-executed activators,
        /// convert-to-virtual), then three slots for each of the layerTotal layers. Their indexes
        /// are stored into the variables from VarVirtualGlobalButtonJumpToLayerExecuted on (the
        /// layer ones from VarVirtualGlobalButtonLayer0, VarVirtualGlobalButtonMappingLayer0 and
        /// VarVirtualGlobalButtonMappingLockLayer0), and the macro, which calls the shared process
        /// and release routines at the given table offsets, is added to the profile. It returns
        /// false on the first failed or invalid slot, leaving currentVirtualGlobalButtonIndex
        /// advanced past any slots already reserved, and for more layers than the variables hold.
        /// </summary>
        static bool CompileVirtualGlobalDigitalButtonManager(int layerTotal, ref uint currentVirtualGlobalButtonIndex, MainXBBindingCollection bindingCollection, VirtualGlobalDigitalButton baseVirtualGlobalDigitalButton, ref VirtualGlobalButtons virtualGlobalButtons, ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons, ControllerTypeEnum controllerType, byte controllerIndex, ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, LicenseData licenseData, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, int virtualGlobalButtonProcessOffset, int virtualGlobalButtonReleaseOffset, ConfigDataDigitalButtonInfo configDataDigitalButtonInfo = null) {
            List<byte[]> tmpData = new List<byte[]>();

            // One bit per controller. Example: controllerIndex 3 gives 0x0008. An index of 16 or
            // more would shift out of the ushort and leave 0.
            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);

            if(baseVirtualGlobalDigitalButton.ControllerIndexBitmask != controllerIndexBitmask) {
                return true;
            }

            if(layerTotal > VarVirtualGlobalButtonLayerLast - VarVirtualGlobalButtonLayer0 + 1) {
                Tracer.TraceWrite($"CompileVirtualGlobalDigitalButtonManager: {layerTotal} layers do not fit the layer variables", false);
                return false;
            }

            List<int> gamepadButtonConvertedToVirtualLayers = new List<int>(); //main layer = 0, shift layers 1..layerTotal-1

            bool isPhysicalTrackpad1 = controllerType.IsSonyDS4OrDualSense() && baseVirtualGlobalDigitalButton.ControllerButton.IsGamepad && baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton.IsPhysicalTrackPad1Direction(); //for use in zone clicks 

            if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)MappingsLayer.OnlyThis,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonModeSpecial
                )) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. BaseCustom", false);
                return false;
            }

            if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)MappingsLayer.LayerActionExecuted,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonJumpToLayerExecuted
                )) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. JumpToLayerExecuted", false);
                return false;
            }

            if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)MappingsLayer.LayerActionExecutedDoubleActivator,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator
                )) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. JumpToLayerExecutedDoubleActivator", false);
                return false;
            }

            if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)MappingsLayer.LayerActionExecutedTripleActivator,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator
                )) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. JumpToLayerExecutedTripleActivator", false);
                return false;
            }

            if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)MappingsLayer.LayerConvertToVirtual,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonLayerConvertToVirtual
                )) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. LayerConvertToVirtual", false);
                return false;
            }

            if(!
                IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonModeSpecial) ||
                !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonJumpToLayerExecuted) ||
                !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator) ||
                !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator) ||
                !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonLayerConvertToVirtual)
            ) {
                Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: IsVirtualGlobalDigitalButtonValid failed", false);
                return false;
            }

            // Every 16-bit index is written little-endian as index % 256 and then index / 256.
            // Example: index 300 gives the bytes 44, 1.
            tmpData.Add(new byte[] {
                150, VarVirtualGlobalButtonJumpToLayerExecuted, (byte) (virtualGlobalDigitalButtonJumpToLayerExecuted.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecuted.VirtualGlobalButtonIndex / 256),
                150, VarVirtualGlobalButtonJumpToLayerExecutedDoubleActivator, (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator.VirtualGlobalButtonIndex / 256),
                150, VarVirtualGlobalButtonJumpToLayerExecutedTripleActivator, (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator.VirtualGlobalButtonIndex / 256),
                150, VarVirtualGlobalButtonConvertToVirtual, (byte) (virtualGlobalDigitalButtonLayerConvertToVirtual.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonLayerConvertToVirtual.VirtualGlobalButtonIndex / 256)
            });

            int mainMacroInitLength;
            // One pass per layer: layer 0 is the main layer and the others are shift layers. The
            // variables for each layer follow from its number.
            for(byte layerTypeByte = 0; layerTypeByte < layerTotal; layerTypeByte++) { //main+shift layers
                if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    layerTypeByte,
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonMappingLockLayer
                )) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. MappingLockLayer", false);
                    return false;
                }

                if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)GetMappingsLayer(layerTypeByte),
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonMappingLayer
                )) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. MappingLockLayer", false);
                    return false;
                }

                if(!virtualGlobalButtons.InitVirtualGlobalButton(
                    ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    baseVirtualGlobalDigitalButton.ControllerButton,
                    (byte)GetMappingsLockLayer(layerTypeByte),
                    out VirtualGlobalDigitalButton virtualGlobalDigitalButtonMappingLockLayerMappingLayer
                )) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: InitSpecialVirtualGlobalButton failed. MappingLockLayer", false);
                    return false;
                }

                if(!
                    IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLockLayer) ||
                    !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLayer) ||
                    !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLockLayerMappingLayer)
                ) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: IsVirtualGlobalDigitalButtonValid failed", false);
                    return false;
                }

                // Layer n uses variables VarVirtualGlobalButtonLayer0 + n, MappingLayer0 + n and
                // MappingLockLayer0 + n. The common process and release routines use these same
                // numbers, so all three places must be changed together.
                GetVirtualGlobalDigitalButtonLayerVars(layerTypeByte, out byte digitalButtonToIndex, out byte digitalButtonToIndexNext, out byte digitalButtonToIndexNextNext);

                tmpData.Add(new byte[] {
                    150, digitalButtonToIndex, (byte) (virtualGlobalDigitalButtonMappingLockLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLockLayer.VirtualGlobalButtonIndex / 256),
                    150, digitalButtonToIndexNext, (byte) (virtualGlobalDigitalButtonMappingLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLayer.VirtualGlobalButtonIndex / 256),
                    150, digitalButtonToIndexNextNext, (byte) (virtualGlobalDigitalButtonMappingLockLayerMappingLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLockLayerMappingLayer.VirtualGlobalButtonIndex / 256)
                });
            }

#region MainMacroInitLength
            // Length of everything emitted so far: the four special-index stores plus each layer's
            // three stores. The loop jump at the end of the main macro targets this
            // offset, so any store added before this line moves the loop target too.
            mainMacroInitLength = tmpData.ToArray().SelectMany(x => x).ToArray().Length;
#endregion MainMacroInitLength

            // Loop body start: the base button's index is stored into VarVirtualGlobalButtonBase
            // and VarVirtualGlobalButtonBaseCheckReleaseForExit, which the common process routine
            // tests.
            tmpData.Add(new byte[] { //main
                150, VarVirtualGlobalButtonBase, (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
                150, VarVirtualGlobalButtonBaseCheckReleaseForExit, (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256)
            });

            for(byte layerType = 0; layerType < layerTotal; layerType++) {
                if(isPhysicalTrackpad1) {
                    // For shift layers the shift collection is used when it exists. Otherwise, and
                    // always for layer 0, the main collection's touchpad group decides whether
                    // zone clicks are compiled.
                    if(
                        layerType > 0 && layerType - 1 < bindingCollection.ShiftXBBindingCollections.Count //shift layer is valid
                        ? bindingCollection.ShiftXBBindingCollections[layerType - 1].Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.ShiftXBBindingCollections[layerType - 1].Touchpad1DirectionalGroup.IsDigitalMode 
                        : bindingCollection.Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.Touchpad1DirectionalGroup.IsDigitalMode
                    ) {
                        byte[] data = new byte[] {
                            //init zone click
                            150, 33, 0, 0, 
                            31, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
                            11, 0,
                                4, 0, //valid
                                152, 33, 1, 0, //invalid
                            31, 0, 0, //0 to preset to FALSE - to save result
                                (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
                                4, 0, //valid
                                152, 33, 1, 0, //invalid
                            
                            174, 33, 2, 0, //remember old value //important - do not skip it

                            //zone click 1/2
                            15, 0, //chose condition
                            31, 0, 0, //and set it to false first - then reset to current value on error - because conditions are ignored
                                (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex / 256),

                                //zone 1
                                5, 0, //real last
                                    91, 0, 0, (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex / 256), //okay
                                
                                //zone 2
                                6, 12, 0, //zones
                                30, 0, 0, (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex / 256), //real last
                                5, 0, //real last
                                    90, 0, 0, (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex / 256), //fail

                            150, 157, (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonModeSpecial.VirtualGlobalButtonIndex / 256), //reset back to default value
                        };
                        // Runs the zone-click block only for this layer. The 6 jump skips
                        // data.Length bytes when the layer does not match.
                        byte[] jumpCondition = new byte[] { //if special -> launch zones
                            208, 1, layerType, 3, 0, //chose layer - if special -> can execute
                                6, (byte) (data.Length % 256), (byte) (data.Length / 256) //validate layer
                        };

                        tmpData.Add(jumpCondition);
                        tmpData.Add(data);
                    }
                }

                if(controllerType.IsGamepad() && baseVirtualGlobalDigitalButton.ControllerButton.IsGamepad && !baseVirtualGlobalDigitalButton.ControllerButton.IsMouseButton) {
                    XBBinding mainLayerXBBinding = bindingCollection.TryGetValue(baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton);

                    if(layerType == 0 && IsGamepadButtonConvertToVirtual(controllerType, layerType, licenseData, mainLayerXBBinding, null)) {
                        gamepadButtonConvertedToVirtualLayers.Add(layerType);
                    }

                    if(layerType >= 1 && layerType - 1 < bindingCollection.ShiftXBBindingCollections.Count) {
                        // A layer the collection has no shift collection for converts nothing.
                        XBBinding shiftLayerXBBinding = bindingCollection.ShiftXBBindingCollections[layerType - 1].TryGetValue(baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton);

                        if(IsGamepadButtonConvertToVirtual(controllerType, layerType, licenseData, mainLayerXBBinding, shiftLayerXBBinding)) {
                            gamepadButtonConvertedToVirtualLayers.Add(layerType);
                        }
                    }
                }
            }

            // Calls the shared process routine at virtualGlobalButtonProcessOffset, which is
            // stored as a 32-bit little-endian offset.
            tmpData.Add(new byte[] { //menu command
                11,
                    91, (byte)(virtualGlobalButtonProcessOffset & 0xff), (byte)(virtualGlobalButtonProcessOffset >> 8 & 0xff), (byte)(virtualGlobalButtonProcessOffset >> 16 & 0xff), (byte)(virtualGlobalButtonProcessOffset >> 24 & 0xff)
            });

            if(controllerType.IsGamepad()) {
                tmpData.Add(CompileSpecialModeVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex, baseVirtualGlobalDigitalButton.ControllerButton, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, ref gamepadButtonConvertedToVirtualLayers, (byte)MappingsLayer.LayerConvertToVirtual));
            }

            byte[] absoluteJumpData = { 20, 4, 0 };
            tmpData.Add(absoluteJumpData);

            //calculate pos data:

            int jumpToLength = XBUtils.GetListRangeElementsTotalSize(ref tmpData, 0, tmpData.Count);
            // Backward jump from the end of the main macro to just past the init block
            // (mainMacroInitLength), so the 4-byte index stores are not re-run on each loop.
            // jumpToLength is the offset where this jump starts, and 3 is its own size, so the
            // relative offset is measured from the end of the jump. Example: with an init block of
            // 76 bytes and 200 bytes emitted before the jump, jump2 = 76 - 203 = -127, stored as
            // the two's-complement bytes 0x81, 0xFF.
            int jump2 = mainMacroInitLength - (jumpToLength + 3); //3 is for jump macro size

            byte jump2Byte1 = (byte)(jump2 & 0xff);
            byte jump2Byte2 = (byte)((jump2 >> 8) & 0xff);

            byte[] absoluteJump2Data = { 6, jump2Byte1, jump2Byte2 };
            tmpData.Add(absoluteJump2Data);

            byte[] bytesArray = tmpData.ToArray().SelectMany(x => x).ToArray(); //main macro array

            // Release macro: calls the shared release routine at virtualGlobalButtonReleaseOffset,
            // followed by a fixed tail.
            byte[] secondMacroData = { 2, 11, 102, (byte)(virtualGlobalButtonReleaseOffset & 0xff), (byte)(virtualGlobalButtonReleaseOffset >> 8 & 0xff), (byte)(virtualGlobalButtonReleaseOffset >> 16 & 0xff), (byte)(virtualGlobalButtonReleaseOffset >> 24 & 0xff), 20, 1, 0, 0 };

#region VirtualGlobalDigitalButtonLength
            // bytesArray always holds at least the init stores, so this branch is normally taken.
            if(bytesArray.Length > 0) {
                // The active macro index is the button index plus 1 with bit 15 set. Example:
                // index 5 gives 0x8006.
                ushort activeMacroIndex = (ushort)(baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex + 1 | 0x8000);

                byte addMacroCommand = 0x80; //128
                if(!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref bytesArray, ref secondMacroData, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, activeMacroIndex, 0, 0, 0, 0, 0, 0, 0, 178, 0, addMacroCommand, 0, false, "skip")) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: TotalMacroSizeError!", false);
                    return false;
                }
            }
#endregion VirtualGlobalDigitalButtonLength

            return true;
        }

        /// <summary>
        /// The three variables of one layer: the layer's button (VarVirtualGlobalButtonLayer0 + n),
        /// its mapping-layer button (VarVirtualGlobalButtonMappingLayer0 + n) and its mapping-lock
        /// button (VarVirtualGlobalButtonMappingLockLayer0 + n).
        /// </summary>
        private static void GetVirtualGlobalDigitalButtonLayerVars(byte layer, out byte layerVar, out byte mappingLayerVar, out byte mappingLockLayerVar) {
            layerVar = (byte)(VarVirtualGlobalButtonLayer0 + layer);
            mappingLayerVar = (byte)(VarVirtualGlobalButtonMappingLayer0 + layer);
            mappingLockLayerVar = (byte)(VarVirtualGlobalButtonMappingLockLayer0 + layer);
        }

        /// <summary>
        /// Builds the shared routine the per-button macros reach through the process offset, for
        /// the config's layersCount layers. Returns null when the layers do not fit the layer
        /// variables (more than 13).
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonCommonFunctionProcess(int layersCount) {
            if(layersCount > VarVirtualGlobalButtonLayerLast - VarVirtualGlobalButtonLayer0 + 1) {
                Tracer.TraceWrite($"CompileVirtualGlobalDigitalButtonCommonFunctionProcess: {layersCount} layers do not fit the layer variables", false);
                return null;
            }

            byte processMacroIndex = 34;

#region Reset And Mode Specific Triggers
            List<byte[]> tmpData;

            tmpData = new List<byte[]> {
                //ProcessIndex reset:
                new byte[] { 150, processMacroIndex, 0, 0 }
            };
            // resultData refers to the same list as the first tmpData, so the process-index reset
            // stays at the head. Later tmpData assignments make new lists and leave resultData
            // alone.
            List<byte[]> resultData = tmpData;
            for(byte layerType = 0; layerType < layersCount; layerType++) {
                GetVirtualGlobalDigitalButtonLayerVars(layerType, out byte digitalButtonToIndex, out byte digitalButtonToIndexNext, out byte digitalButtonToIndexNextNext);

                // The two trailing zero bytes are placeholders, patched later with the length of
                // jumpConditionMappingLock.
                byte[] jumpConditionLockLayerMappingLayer = new byte[] {
                    208, 6, 0, 0, 0
                };
                // The last two bytes are patched later with the length of
                // digitalButtonToResetBytes. layerType selects which of the five layers this
                // condition checks.
                byte[] jumpConditionMappingLock = new byte[] {
                    208, 1, layerType, 0, 0
                };
                // The reset of variable NextNext is guarded by the 245 condition so that it is
                // skipped by exactly one ResetByVar block. This depends on
                // VirtualGlobalDigitalButtonResetByVarMacroSize matching what
                // CompileVirtualGlobalDigitalButtonResetByVar emits.
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndex, processMacroIndex),
                    new byte[] { 245, processMacroIndex, digitalButtonToIndexNextNext, (byte)(VirtualGlobalDigitalButtonResetByVarMacroSize % 256), (byte)(VirtualGlobalDigitalButtonResetByVarMacroSize / 256) },
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNext, processMacroIndex),
                    new byte[] { 20, 1, 0, 6, 0, 0 }
                };
                byte[] digitalButtonToResetBytes = tmpData.ToArray().SelectMany(x => x).ToArray();

                // Tests VarVirtualGlobalButtonBase through processMacroIndex. The trailing length
                // is patched with the reset branch's size.
                byte[] jumpConditionMappingLockLayer = new byte[] {
                    245, processMacroIndex, VarVirtualGlobalButtonBase, 0, 0
                };
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndex, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNext, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNextNext, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecuted, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecutedDoubleActivator, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecutedTripleActivator, processMacroIndex),
                    new byte[] { 6, 0, 0 } 
                };
                byte[] digitalButtonToReset = tmpData.ToArray().SelectMany(x => x).ToArray();

                // Presses the layer's first variable, then clears variable 35. Each 246 test on a
                // layer's mapping-lock variable sets 35 to 1 and skips 4 bytes. The 170 test on 35
                // then skips the second press, which needs VirtualGlobalDigitalButtonPressByVarMacroSize
                // to equal the real press block size.
                List<byte> mappingLockTests = new List<byte>();
                for(byte lockLayer = 0; lockLayer < layersCount; lockLayer++) {
                    GetVirtualGlobalDigitalButtonLayerVars(lockLayer, out _, out _, out byte mappingLockLayerVar);
                    mappingLockTests.AddRange(new byte[] { 246, processMacroIndex, mappingLockLayerVar, 4, 0, 152, 35, 1, 0 });
                }
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonPressByVar(digitalButtonToIndex, processMacroIndex),
                    new byte[] { 150, 35, 0, 0 },
                    mappingLockTests.ToArray(),
                    new byte[] { 170, 35, 1, 0, (byte)(VirtualGlobalDigitalButtonPressByVarMacroSize % 256), (byte)(VirtualGlobalDigitalButtonPressByVarMacroSize / 256) },
                    CompileVirtualGlobalDigitalButtonPressByVar(digitalButtonToIndexNext, processMacroIndex)
                };
                byte[] digitalButtonToSetBytes = tmpData.ToArray().SelectMany(x => x).ToArray();

                // The condition's skip length is the reset branch's length. This is only correct
                // because digitalButtonToReset is already complete here; its own tail bytes are
                // patched next and do not change its length.
                jumpConditionMappingLockLayer[jumpConditionMappingLockLayer.Length - 2] = (byte)(digitalButtonToReset.Length % 256);
                jumpConditionMappingLockLayer[jumpConditionMappingLockLayer.Length - 1] = (byte)(digitalButtonToReset.Length / 256);

                // Overwrites the two zero bytes of the trailing { 6, 0, 0 } jump so the reset
                // branch jumps over the whole set branch.
                digitalButtonToReset[digitalButtonToReset.Length - 2] = (byte)(digitalButtonToSetBytes.Length % 256);
                digitalButtonToReset[digitalButtonToReset.Length - 1] = (byte)(digitalButtonToSetBytes.Length / 256);

                // Layout for one layer: the condition on variable 157, then the reset branch, then
                // the set branch. The condition skips over the reset branch, and the reset
                // branch's trailing jump skips over the set branch, so exactly one of the two
                // runs.
                byte[] bytesArray = new List<byte[]> {
                    jumpConditionMappingLockLayer,
                    digitalButtonToReset,
                    digitalButtonToSetBytes
                }.ToArray().SelectMany(x => x).ToArray();

                // Offsets are filled in inner-to-outer after every block has its final size. Each
                // header's last two bytes become the little-endian length of the block it skips,
                // so appending bytes to any block after it is measured would break the jumps.
                jumpConditionLockLayerMappingLayer[jumpConditionLockLayerMappingLayer.Length - 2] = (byte)(jumpConditionMappingLock.Length % 256);
                jumpConditionLockLayerMappingLayer[jumpConditionLockLayerMappingLayer.Length - 1] = (byte)(jumpConditionMappingLock.Length / 256);

                jumpConditionMappingLock[jumpConditionMappingLock.Length - 2] = (byte)(digitalButtonToResetBytes.Length % 256);
                jumpConditionMappingLock[jumpConditionMappingLock.Length - 1] = (byte)(digitalButtonToResetBytes.Length / 256);

                // The last two bytes of digitalButtonToResetBytes belong to the { 20, 1, 0, 6, 0,
                // 0 } tail. They are set to the length of bytesArray so that path skips this
                // layer's condition/reset/set block.
                digitalButtonToResetBytes[digitalButtonToResetBytes.Length -2] = (byte)(bytesArray.Length % 256);
                digitalButtonToResetBytes[digitalButtonToResetBytes.Length -1] = (byte)(bytesArray.Length / 256);

                resultData.Add(jumpConditionLockLayerMappingLayer);
                resultData.Add(jumpConditionMappingLock);
                resultData.Add(digitalButtonToResetBytes);
                resultData.Add(bytesArray);
            }
            tmpData = GetVirtualGlobalDigitalButtonFullReset(layersCount, processMacroIndex);
            tmpData.Add(new byte[] { 20, 1, 0, 0 });
            byte[] jumpConditionContainer = tmpData.ToArray().SelectMany(x => x).ToArray();
            // Guarded by VarVirtualGlobalButtonBaseCheckReleaseForExit. The full reset of the
            // layer and special variables runs only on one outcome of this condition, and its
            // length is given so the other outcome skips the whole container.
            resultData.Add(new byte[] { 245, processMacroIndex, VarVirtualGlobalButtonBaseCheckReleaseForExit, (byte)(jumpConditionContainer.Length % 256), (byte)(jumpConditionContainer.Length / 256) });
            resultData.Add(jumpConditionContainer);
#endregion Reset And Mode Specific Triggers

#region Full Reset And Process
            // The final two bytes of the process routine.
            resultData.Add(new byte[] { 8, 91 });
#endregion Full Reset And Process

            return resultData.ToArray().SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Resets of every layer variable (the layer, mapping-layer and mapping-lock variables of
        /// each of the layersCount layers, in that order of groups) and of the four special
        /// variables from VarVirtualGlobalButtonJumpToLayerExecuted to
        /// VarVirtualGlobalButtonConvertToVirtual.
        /// </summary>
        private static List<byte[]> GetVirtualGlobalDigitalButtonFullReset(int layersCount, byte macroIndexVar) {
            List<byte[]> resetData = new List<byte[]>();
            for(byte layer = 0; layer < layersCount; layer++) {
                resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar((byte)(VarVirtualGlobalButtonLayer0 + layer), macroIndexVar));
            }
            for(byte layer = 0; layer < layersCount; layer++) {
                resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar((byte)(VarVirtualGlobalButtonMappingLayer0 + layer), macroIndexVar));
            }
            for(byte layer = 0; layer < layersCount; layer++) {
                resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar((byte)(VarVirtualGlobalButtonMappingLockLayer0 + layer), macroIndexVar));
            }
            resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecuted, macroIndexVar));
            resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecutedDoubleActivator, macroIndexVar));
            resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonJumpToLayerExecutedTripleActivator, macroIndexVar));
            resetData.Add(CompileVirtualGlobalDigitalButtonResetByVar(VarVirtualGlobalButtonConvertToVirtual, macroIndexVar));
            return resetData;
        }

        /// <summary>
        /// Release routine: resets process variable 34, then every layer and special variable of
        /// the layersCount layers (GetVirtualGlobalDigitalButtonFullReset), then ends with { 8,
        /// 102 }.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonCommonFunctionRelease(int layersCount) {
            byte releaseMacroIndex = 34;

            List<byte[]> tmpData = new List<byte[]> {
                    //ReleaseIndex reset:
                    new byte[] { 150, releaseMacroIndex, 0, 0 }
            };

            #region Full Reset And Release
            tmpData.AddRange(GetVirtualGlobalDigitalButtonFullReset(layersCount, releaseMacroIndex));
            
            tmpData.Add(new byte[] { 8, 102 });
            #endregion Full Reset And Release

            return tmpData.ToArray().SelectMany(x => x).ToArray();
        }

    }
}
