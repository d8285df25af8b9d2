/*
 * Builds byte-coded macro programs for a digital controller button that is handled through virtual
 * global buttons, plus a shared process routine, a shared release routine and a gyro X-axis zone
 * program. CompileVirtualGlobalDigitalButtonManager reserves a fixed set of virtual global
 * buttons, stores their indices into vars 157 through 177, adds optional zone-click and
 * convert-to-virtual sections, loops back to its main record and hands the result to
 * AddCustomMacrosToList. The process routine walks the same var numbers per layer, and the release
 * routine resets them. Every program is a list of byte chunks; forward-jump length fields are
 * patched once the following chunks are sized, then everything is flattened into one array.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Converters;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Servicing;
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
using XBEliteWPF.Services.DeviceService;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers {
    public static partial class MacroCompiler {
        /// <summary>
        /// Returns false, after a trace line, as soon as a reservation fails, a reserved button is
        /// invalid, the layer switch has no case or the macro list rejects the result; buttons
        /// reserved before the failure stay reserved. Each InitVirtualGlobalButton call advances
        /// currentVirtualGlobalButtonIndex through the ref parameter, so the call order fixes which
        /// index each button receives. On success one main macro and its release macro are added
        /// through slotMacroList, macroCounter and currentMacroIndex.
        /// </summary>
        static bool CompileVirtualGlobalDigitalButtonManager(ref uint currentVirtualGlobalButtonIndex, MainXBBindingCollection bindingCollection, VirtualGlobalDigitalButton baseVirtualGlobalDigitalButton, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, byte controllerIndex, ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, LicenseData licenseData, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {
            // Chunks are added in the order they must run; jump offsets are later computed from
            // the total size of this list.
            List<byte[]> tmpData = new List<byte[]>();

            // One bit per controller, for example controllerIndex 3 gives 0x0008; only indices 0
            // to 15 fit in the ushort.
            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);

            // Filled in the second layer loop below and passed by ref to
            // CompileSpecialModeVirtualGlobalDigitalButton.
            List<int> gamepadButtonConvertedToVirtualLayers = new List<int>(); //main layer = 0, layer 1-4

            // Only true on DS4 or DualSense controllers whose bound button is a trackpad-1
            // direction; it gates the zone-click block in the second loop.
            bool isPhysicalTrackpad1 = controllerType.IsSonyDS4OrDualSense() && baseVirtualGlobalDigitalButton.ControllerButton.IsGamepad && baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton.IsPhysicalTrackPad1Direction(); //for use in zone clicks 

            // The five special buttons share the base button and controller mask and differ only
            // in the layer byte; zone-click code uses the OnlyThis one as its scratch button.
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

            // Validity is checked only after all five reservations succeed, so a failure here also
            // leaves them reserved.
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

            // Each four-byte record is 150, a var number, then the button index as little-endian
            // low and high bytes; index 300 becomes 44, 1. Vars 173 to 176 receive the four
            // layer-action buttons.
            tmpData.Add(new byte[] {
                150, 173, (byte) (virtualGlobalDigitalButtonJumpToLayerExecuted.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecuted.VirtualGlobalButtonIndex / 256),
                150, 174, (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedDoubleActivator.VirtualGlobalButtonIndex / 256),
                150, 175, (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonJumpToLayerExecutedTripleActivator.VirtualGlobalButtonIndex / 256),
                150, 176, (byte) (virtualGlobalDigitalButtonLayerConvertToVirtual.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonLayerConvertToVirtual.VirtualGlobalButtonIndex / 256)
            });

            // Assigned after the init loop; it becomes the target offset of the backward jump at
            // the end of the main macro.
            int mainMacroInitLength;
            // Three buttons per layer: one reserved with the raw layer byte, one with
            // GetMappingsLayer and one with GetMappingsLockLayer, in that order.
            for(byte layerTypeByte = 0; layerTypeByte <= 4; layerTypeByte++) { //main+shift layer, total 5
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

                // All three are checked together after reservation, so any one invalid button
                // aborts the whole compile.
                if(!
                    IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLockLayer) ||
                    !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLayer) ||
                    !IsVirtualGlobalDigitalButtonValid(virtualGlobalDigitalButtonMappingLockLayerMappingLayer)
                ) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: IsVirtualGlobalDigitalButtonValid failed", false);
                    return false;
                }

                byte digitalButtonToIndex, digitalButtonToIndexNext, digitalButtonToIndexNextNext;
                // Layer n maps to vars 158+n, 163+n and 168+n; Layer2 gives 160, 165 and 170. A
                // layer byte with no matching case traces and returns false.
                switch((LayerType)layerTypeByte) {
                    case LayerType.Layer0:
                        digitalButtonToIndex = 158;
                        digitalButtonToIndexNext = 163;
                        digitalButtonToIndexNextNext = 168;
                    break;
                    case LayerType.Layer1:
                        digitalButtonToIndex = 159;
                        digitalButtonToIndexNext = 164;
                        digitalButtonToIndexNextNext = 169;
                    break;
                    case LayerType.Layer2:
                        digitalButtonToIndex = 160;
                        digitalButtonToIndexNext = 165;
                        digitalButtonToIndexNextNext = 170;
                    break;
                    case LayerType.Layer3:
                        digitalButtonToIndex = 161;
                        digitalButtonToIndexNext = 166;
                        digitalButtonToIndexNextNext = 171;
                    break;
                    case LayerType.Layer4:
                        digitalButtonToIndex = 162;
                        digitalButtonToIndexNext = 167;
                        digitalButtonToIndexNextNext = 172;
                    break;
                    default:
                        Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: invalid LayerType switch", false);
                        return false;
                }

                // Var 158+n gets the button reserved with the raw layer byte, 163+n the
                // GetMappingsLayer one and 168+n the GetMappingsLockLayer one, using the same 150
                // record form as above.
                tmpData.Add(new byte[] {
                    150, digitalButtonToIndex, (byte) (virtualGlobalDigitalButtonMappingLockLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLockLayer.VirtualGlobalButtonIndex / 256),
                    150, digitalButtonToIndexNext, (byte) (virtualGlobalDigitalButtonMappingLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLayer.VirtualGlobalButtonIndex / 256),
                    150, digitalButtonToIndexNextNext, (byte) (virtualGlobalDigitalButtonMappingLockLayerMappingLayer.VirtualGlobalButtonIndex % 256), (byte) (virtualGlobalDigitalButtonMappingLockLayerMappingLayer.VirtualGlobalButtonIndex / 256)
                });
            }

#region MainMacroInitLength
            // The init records have fixed sizes, 16 bytes plus 5 × 12, so this is always 76 and
            // marks where the main record below begins.
            mainMacroInitLength = tmpData.ToArray().SelectMany(x => x).ToArray().Length;
#endregion MainMacroInitLength

            // First record after the init block; the backward jump at the end lands here, so vars
            // 157 and 177 are rewritten with the base index on every pass.
            tmpData.Add(new byte[] { //main
                150, 157, (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
                150, 177, (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), (byte) (baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256)
            });

            // Second pass over the same five layers: it emits zone-click code where needed and
            // records which layers convert the button to virtual.
            for(byte layerType = 0; layerType <= 4; layerType++) {
                if(isPhysicalTrackpad1) {
                    // For shift layers 1 to 4 that exist in ShiftXBBindingCollections, the shift
                    // layer's touchpad group decides; layer 0, and any shift layer past Count,
                    // fall back to the main collection's group. Both zone clicks being required
                    // and digital mode must hold.
                    if(
                        layerType > 0 && layerType - 1 < bindingCollection.ShiftXBBindingCollections.Count //shift layer is valid
                        ? bindingCollection.ShiftXBBindingCollections[layerType - 1].Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.ShiftXBBindingCollections[layerType - 1].Touchpad1DirectionalGroup.IsDigitalMode 
                        : bindingCollection.Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.Touchpad1DirectionalGroup.IsDigitalMode
                    ) {
                        // This block is 63 bytes. The 12 in "6, 12, 0" equals the bytes after it
                        // (5 + 2 + 5), matching the three-byte 6 jump form with a little-endian
                        // length used elsewhere in this file. The block ends by writing the
                        // scratch button's index back into var 157.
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
                        // The 3, 0 equals the size of the three-byte 6 record that follows, and
                        // that record's length is data.Length, 63, 0 here. This is the same
                        // pattern the later code fills in by patching the last two bytes with the
                        // next chunk's size.
                        byte[] jumpCondition = new byte[] { //if special -> launch zones
                            208, 1, layerType, 3, 0, //chose layer - if special -> can execute
                                6, (byte) (data.Length % 256), (byte) (data.Length / 256) //validate layer
                        };

                        // The condition must come directly before data, since its length field
                        // counts data's bytes.
                        tmpData.Add(jumpCondition);
                        tmpData.Add(data);
                    }
                }

                // Convert-to-virtual is checked only for gamepad controllers with a gamepad button
                // that is not a mouse button; zone-click code above does not depend on this.
                if(controllerType.IsGamepad() && baseVirtualGlobalDigitalButton.ControllerButton.IsGamepad && !baseVirtualGlobalDigitalButton.ControllerButton.IsMouseButton) {
                    // The main-layer binding is looked up on every iteration and passed to the
                    // check for shift layers as well as for layer 0.
                    XBBinding mainLayerXBBinding = bindingCollection.TryGetValue(baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton);

                    if(layerType == 0 && IsGamepadButtonConvertToVirtual(controllerType, layerType, licenseData, mainLayerXBBinding, null)) {
                        gamepadButtonConvertedToVirtualLayers.Add(layerType);
                    }

                    if(layerType >= 1 && layerType <= 4) {
                        // Unlike the zone-click test, this lookup has no Count guard, so it
                        // expects ShiftXBBindingCollections to hold an entry for each shift layer
                        // 1 to 4.
                        XBBinding shiftLayerXBBinding = bindingCollection.ShiftXBBindingCollections[layerType - 1].TryGetValue(baseVirtualGlobalDigitalButton.ControllerButton.GamepadButton);

                        if(IsGamepadButtonConvertToVirtual(controllerType, layerType, licenseData, mainLayerXBBinding, shiftLayerXBBinding)) {
                            gamepadButtonConvertedToVirtualLayers.Add(layerType);
                        }
                    }
                }
            }

            // 11, 91, then VirtualGlobalButtonProcessOffset as four little-endian bytes; an offset
            // of 0x00012345 is written as 0x45, 0x23, 0x01, 0x00. The process routine below ends
            // with 8, 91.
            tmpData.Add(new byte[] { //menu command
                11,
                    91, (byte)(VirtualGlobalButtonProcessOffset & 0xff), (byte)(VirtualGlobalButtonProcessOffset >> 8 & 0xff), (byte)(VirtualGlobalButtonProcessOffset >> 16 & 0xff), (byte)(VirtualGlobalButtonProcessOffset >> 24 & 0xff)
            });

            // Only gamepads get the special-mode section, built from the layers gathered above
            // with the LayerConvertToVirtual layer byte; it can reserve more buttons through
            // currentVirtualGlobalButtonIndex.
            if(controllerType.IsGamepad()) {
                tmpData.Add(CompileSpecialModeVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex, baseVirtualGlobalDigitalButton.ControllerButton, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, ref gamepadButtonConvertedToVirtualLayers, (byte)MappingsLayer.LayerConvertToVirtual));
            }

            // These three bytes are counted in jumpToLength, so they sit before the backward jump.
            byte[] absoluteJumpData = { 20, 4, 0 };
            tmpData.Add(absoluteJumpData);

            //calculate pos data:

            int jumpToLength = XBUtils.GetListRangeElementsTotalSize(ref tmpData, 0, tmpData.Count);
            // Relative offset measured from the end of the three-byte jump record, hence the + 3.
            // With jumpToLength 300, jump2 = 76 − 303 = −227, which lands on the main record at
            // byte 76.
            int jump2 = mainMacroInitLength - (jumpToLength + 3); //3 is for jump macro size

            // Two's-complement split of the negative offset: −227 gives 0x1D and 0xFF.
            byte jump2Byte1 = (byte)(jump2 & 0xff);
            byte jump2Byte2 = (byte)((jump2 >> 8) & 0xff);

            byte[] absoluteJump2Data = { 6, jump2Byte1, jump2Byte2 };
            tmpData.Add(absoluteJump2Data);

            // The jump record must be added before flattening, since flattening copies the chunks.
            byte[] bytesArray = tmpData.ToArray().SelectMany(x => x).ToArray(); //main macro array

            // Release macro: 11, 102, then VirtualGlobalButtonReleaseOffset as four little-endian
            // bytes, mirroring the 11, 91 process call; the release routine below ends with 8,
            // 102.
            byte[] secondMacroData = { 2, 11, 102, (byte)(VirtualGlobalButtonReleaseOffset & 0xff), (byte)(VirtualGlobalButtonReleaseOffset >> 8 & 0xff), (byte)(VirtualGlobalButtonReleaseOffset >> 16 & 0xff), (byte)(VirtualGlobalButtonReleaseOffset >> 24 & 0xff), 20, 1, 0, 0 };

#region VirtualGlobalDigitalButtonLength
            // bytesArray always holds at least the 76 init bytes, so this branch runs whenever it
            // is reached.
            if(bytesArray.Length > 0) {
                // Addition binds tighter than |, so index 5 gives (5 + 1) | 0x8000 = 0x8006.
                ushort activeMacroIndex = (ushort)(baseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex + 1 | 0x8000);

                byte addMacroCommand = 0x80; //128
                // A false return is reported as a total macro size error and makes the whole
                // compile fail.
                if(!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref bytesArray, ref secondMacroData, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, activeMacroIndex, 0, 0, 0, 0, 0, 0, 0, 178, 0, addMacroCommand, 0, false, "skip")) {
                    Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: TotalMacroSizeError!", false);
                    return false;
                }
            }
#endregion VirtualGlobalDigitalButtonLength

            return true;
        }

        /// <summary>
        /// Each read rebuilds the whole routine just to measure it.
        /// </summary>
        public static int CompileVirtualGlobalDigitalButtonCommonFunctionProcessLength => CompileVirtualGlobalDigitalButtonCommonFunctionProcess().Length;

        /// <summary>
        /// Builds the routine shared by every virtual global digital button. Per layer it emits
        /// four chunks linked by patched length fields, then a guarded reset of vars 158 to 176 and
        /// a final 8, 91. It returns null only if the layer switch has no matching case.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonCommonFunctionProcess() {
            // Var 34 is used as the index by both this routine and the release routine.
            byte processMacroIndex = 34;

#region Reset And Mode Specific Triggers
            List<byte[]> tmpData;

            tmpData = new List<byte[]> {
                //ProcessIndex reset:
                new byte[] { 150, processMacroIndex, 0, 0 }
            };
            // resultData keeps the first list holding the var 34 reset; later assignments to
            // tmpData make new lists and do not touch it.
            List<byte[]> resultData = tmpData;
            // Uses the same layer-to-var mapping as the manager's init loop, so each layer n here
            // works on 158+n, 163+n and 168+n.
            for(byte layerType = 0; layerType <= 4; layerType++) {
                byte digitalButtonToIndex, digitalButtonToIndexNext, digitalButtonToIndexNextNext;
                switch((LayerType)layerType) {
                    case LayerType.Layer0:
                        digitalButtonToIndex = 158;
                        digitalButtonToIndexNext = 163;
                        digitalButtonToIndexNextNext = 168;
                    break;
                    case LayerType.Layer1:
                        digitalButtonToIndex = 159;
                        digitalButtonToIndexNext = 164;
                        digitalButtonToIndexNextNext = 169;
                    break;
                    case LayerType.Layer2:
                        digitalButtonToIndex = 160;
                        digitalButtonToIndexNext = 165;
                        digitalButtonToIndexNextNext = 170;
                    break;
                    case LayerType.Layer3:
                        digitalButtonToIndex = 161;
                        digitalButtonToIndexNext = 166;
                        digitalButtonToIndexNextNext = 171;
                    break;
                    case LayerType.Layer4:
                        digitalButtonToIndex = 162;
                        digitalButtonToIndexNext = 167;
                        digitalButtonToIndexNextNext = 172;
                    break;
                    default:
                        Tracer.TraceWrite("CompileVirtualGlobalDigitalButtonManager: invalid LayerType switch", false);
                        return null;
                }

                // Its length is patched to jumpConditionMappingLock's size, always 5; the
                // per-layer jumpConditionMappingLock gets digitalButtonToResetBytes' size.
                byte[] jumpConditionLockLayerMappingLayer = new byte[] {
                    208, 6, 0, 0, 0
                };
                byte[] jumpConditionMappingLock = new byte[] {
                    208, 1, layerType, 0, 0
                };
                // Resets 158+n, then a 245 test on var 168+n whose length is one ResetByVar
                // record, equal to the reset of 163+n right after it. The closing 6, 0, 0 is
                // patched below to skip bytesArray.
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndex, processMacroIndex),
                    new byte[] { 245, processMacroIndex, digitalButtonToIndexNextNext, (byte)(VirtualGlobalDigitalButtonResetByVarMacroSize % 256), (byte)(VirtualGlobalDigitalButtonResetByVarMacroSize / 256) },
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNext, processMacroIndex),
                    new byte[] { 20, 1, 0, 6, 0, 0 }
                };
                byte[] digitalButtonToResetBytes = tmpData.ToArray().SelectMany(x => x).ToArray();

                // A 245 test on var 157; its length is patched to digitalButtonToReset's size.
                byte[] jumpConditionMappingLockLayer = new byte[] {
                    245, processMacroIndex, 157, 0, 0
                };
                // Resets the layer's three vars and 173 to 175, then a 6 jump patched to skip
                // digitalButtonToSetBytes.
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndex, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNext, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(digitalButtonToIndexNextNext, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(173, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(174, processMacroIndex),
                    CompileVirtualGlobalDigitalButtonResetByVar(175, processMacroIndex),
                    new byte[] { 6, 0, 0 } 
                };
                byte[] digitalButtonToReset = tmpData.ToArray().SelectMany(x => x).ToArray();

                // Presses 158+n, zeroes var 35, then tests vars 168 to 172, each followed by a
                // four-byte 152, 35, 1, 0 record that the 4, 0 length matches. The 170 record on
                // var 35 has a length of one PressByVar record, equal to the press of 163+n after
                // it.
                tmpData = new List<byte[]> {
                    CompileVirtualGlobalDigitalButtonPressByVar(digitalButtonToIndex, processMacroIndex),
                    new byte[] { 150, 35, 0, 0 },
                    new byte[] {
                        246, processMacroIndex, 168, 4, 0, 152, 35, 1, 0,
                        246, processMacroIndex, 169, 4, 0, 152, 35, 1, 0,
                        246, processMacroIndex, 170, 4, 0, 152, 35, 1, 0,
                        246, processMacroIndex, 171, 4, 0, 152, 35, 1, 0,
                        246, processMacroIndex, 172, 4, 0, 152, 35, 1, 0
                    },
                    new byte[] { 170, 35, 1, 0, (byte)(VirtualGlobalDigitalButtonPressByVarMacroSize % 256), (byte)(VirtualGlobalDigitalButtonPressByVarMacroSize / 256) },
                    CompileVirtualGlobalDigitalButtonPressByVar(digitalButtonToIndexNext, processMacroIndex)
                };
                byte[] digitalButtonToSetBytes = tmpData.ToArray().SelectMany(x => x).ToArray();

                // Every patched field is a little-endian size of the chunk that follows it in the
                // final layout.
                jumpConditionMappingLockLayer[jumpConditionMappingLockLayer.Length - 2] = (byte)(digitalButtonToReset.Length % 256);
                jumpConditionMappingLockLayer[jumpConditionMappingLockLayer.Length - 1] = (byte)(digitalButtonToReset.Length / 256);

                // This patch must happen before bytesArray is built, because the concatenation
                // copies digitalButtonToReset's bytes.
                digitalButtonToReset[digitalButtonToReset.Length - 2] = (byte)(digitalButtonToSetBytes.Length % 256);
                digitalButtonToReset[digitalButtonToReset.Length - 1] = (byte)(digitalButtonToSetBytes.Length / 256);

                byte[] bytesArray = new List<byte[]> {
                    jumpConditionMappingLockLayer,
                    digitalButtonToReset,
                    digitalButtonToSetBytes
                }.ToArray().SelectMany(x => x).ToArray();

                // jumpConditionMappingLock is always 5 bytes, so this writes 5, 0.
                jumpConditionLockLayerMappingLayer[jumpConditionLockLayerMappingLayer.Length - 2] = (byte)(jumpConditionMappingLock.Length % 256);
                jumpConditionLockLayerMappingLayer[jumpConditionLockLayerMappingLayer.Length - 1] = (byte)(jumpConditionMappingLock.Length / 256);

                jumpConditionMappingLock[jumpConditionMappingLock.Length - 2] = (byte)(digitalButtonToResetBytes.Length % 256);
                jumpConditionMappingLock[jumpConditionMappingLock.Length - 1] = (byte)(digitalButtonToResetBytes.Length / 256);

                // Patched after bytesArray exists; the array itself is added to resultData, so the
                // change is seen by the final flatten.
                digitalButtonToResetBytes[digitalButtonToResetBytes.Length -2] = (byte)(bytesArray.Length % 256);
                digitalButtonToResetBytes[digitalButtonToResetBytes.Length -1] = (byte)(bytesArray.Length / 256);

                // Layout per layer: header, layer test, the reset chunk that can skip ahead, then
                // the block it skips.
                resultData.Add(jumpConditionLockLayerMappingLayer);
                resultData.Add(jumpConditionMappingLock);
                resultData.Add(digitalButtonToResetBytes);
                resultData.Add(bytesArray);
            }
            // Resets vars 158 to 176 in order, 19 records, followed by 20, 1, 0, 0.
            tmpData = new List<byte[]> {
                CompileVirtualGlobalDigitalButtonResetByVar(158, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(159, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(160, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(161, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(162, processMacroIndex),
                
                CompileVirtualGlobalDigitalButtonResetByVar(163, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(164, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(165, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(166, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(167, processMacroIndex),
                
                CompileVirtualGlobalDigitalButtonResetByVar(168, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(169, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(170, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(171, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(172, processMacroIndex),

                CompileVirtualGlobalDigitalButtonResetByVar(173, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(174, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(175, processMacroIndex),
                CompileVirtualGlobalDigitalButtonResetByVar(176, processMacroIndex),

                new byte[] { 20, 1, 0, 0 }
            };
            byte[] jumpConditionContainer = tmpData.ToArray().SelectMany(x => x).ToArray();
            // A 245 test on var 177 whose length is the whole container, placed directly before
            // it.
            resultData.Add(new byte[] { 245, processMacroIndex, 177, (byte)(jumpConditionContainer.Length % 256), (byte)(jumpConditionContainer.Length / 256) });
            resultData.Add(jumpConditionContainer);
#endregion Reset And Mode Specific Triggers

#region Full Reset And Process
            resultData.Add(new byte[] { 8, 91 });
#endregion Full Reset And Process

            // Flattening happens last, so every length patched above is already in place.
            return resultData.ToArray().SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Each read rebuilds the release routine just to measure it.
        /// </summary>
        public static int CompileVirtualGlobalDigitalButtonCommonFunctionReleaseLength => CompileVirtualGlobalDigitalButtonCommonFunctionRelease().Length;

        /// <summary>
        /// Zeroes var 34, resets vars 158 to 176 with no conditions or jumps, then ends with 8,
        /// 102; var 177 is not reset here.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonCommonFunctionRelease() {
            byte releaseMacroIndex = 34;

            List<byte[]> tmpData = new List<byte[]> {
                    //ReleaseIndex reset:
                    new byte[] { 150, releaseMacroIndex, 0, 0 }
            };

            #region Full Reset And Release
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(158, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(159, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(160, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(161, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(162, releaseMacroIndex));
            
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(163, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(164, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(165, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(166, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(167, releaseMacroIndex));
            
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(168, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(169, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(170, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(171, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(172, releaseMacroIndex));
            
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(173, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(174, releaseMacroIndex));
            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(175, releaseMacroIndex));

            tmpData.Add(CompileVirtualGlobalDigitalButtonResetByVar(176, releaseMacroIndex));
            
            tmpData.Add(new byte[] { 8, 102 });
            #endregion Full Reset And Release

            return tmpData.ToArray().SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the gyro X program for one direction and mode, in four chunks: a 208, 6 header, a
        /// 208, 1 mode test, a reset of the four analog buttons, and the zone expression. Each
        /// chunk's last two bytes are patched with the next chunk's size. It returns null for a
        /// non-gamepad controller, a direction other than GyroXPlus or GyroXMinus, or any missing
        /// or invalid button.
        /// </summary>
        static byte[] CompileGamepadGyroXAxis(ref uint currentVirtualGlobalButtonIndex, byte varSrcRawDelta, VirtualGlobalAnalogButtonEnum directionGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, int modeIndex) {
            List<byte[]> tmpData = new List<byte[]>();

            if(!controllerType.IsGamepad()) {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid ControllerType", false);
                return null;
            }

            VirtualGlobalAnalogButtonEnum directionHighGlobalAnalogButtonType, directionMedGlobalAnalogButtonType, directionLowGlobalAnalogButtonType;
            // Picks the High, Med and Low analog variants that match the requested direction;
            // these reserve the three zone buttons below.
            switch(directionGlobalAnalogButtonType) {
                case VirtualGlobalAnalogButtonEnum.GyroXPlus:
                    directionHighGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighXPlus;
                    directionMedGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedXPlus;
                    directionLowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowXPlus;
                break;
                case VirtualGlobalAnalogButtonEnum.GyroXMinus:
                    directionHighGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighXMinus;
                    directionMedGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedXMinus;
                    directionLowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowXMinus;
                break;
                default:
                    Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid DirectionGlobalButtonType", false);
                    return null;
            }

            byte actionDescription = 195; //gyro X plus
            if(directionGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.GyroXMinus) {
                actionDescription = 196; //gyro X minus
            }

            // Bottom, high, medium and low buttons are requested in that order with
            // currentVirtualGlobalButtonIndex passed by ref, so this order fixes their indices.
            VirtualGlobalAnalogButton bottomLayerVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionGlobalAnalogButtonType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton HighZoneVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionHighGlobalAnalogButtonType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton MedZoneVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionMedGlobalAnalogButtonType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton lowZoneVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionLowGlobalAnalogButtonType, (byte)modeIndex, true);

            // Any null or invalid button aborts before any bytes are built.
            if(
                bottomLayerVirtualGlobalAnalogButton == null || !bottomLayerVirtualGlobalAnalogButton.IsValid() ||
                HighZoneVirtualGlobalAnalogButton == null || !HighZoneVirtualGlobalAnalogButton.IsValid() ||
                MedZoneVirtualGlobalAnalogButton == null || !MedZoneVirtualGlobalAnalogButton.IsValid() ||
                lowZoneVirtualGlobalAnalogButton == null || !lowZoneVirtualGlobalAnalogButton.IsValid()
            ) {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: GetVirtualGlobalAnalogButton failed", false);
                return null;
            }
            // This list feeds CompileVirtualGlobalAnalogButtonReset, so all four buttons are reset
            // together.
            List<VirtualGlobalAnalogButton> virtualGlobalAnalogButtonList = new List<VirtualGlobalAnalogButton>() { bottomLayerVirtualGlobalAnalogButton, HighZoneVirtualGlobalAnalogButton, MedZoneVirtualGlobalAnalogButton, lowZoneVirtualGlobalAnalogButton };

            // Same form as the process routine's per-layer header; its length becomes
            // cancelOldThread's size, 5.
            byte[] compduHeader = new byte[] {
                    208, 6, 0, 0, 0
                };

            // modeIndex is cast to a byte here, so only values 0 to 255 are kept as given.
            byte[] cancelOldThread = new byte[] {
                208, 1, (byte)modeIndex, 0, 0
            };

            byte[] bottomLayerResetBytes, bottomBaseLayerMacroBytes, highZoneMacroBytes, midZoneMacroBytes, lowZoneMacroBytes, getAxisValueVarAndTimer, releaseThreadAndContinue, base3SlotExpressionBytes;
            // The trailing 6, 0, 0 is patched below so this chunk can jump over the whole zone
            // expression.
            List<byte[]> dataMultiList = new List<byte[]>() {
                CompileVirtualGlobalAnalogButtonReset(ref virtualGlobalAnalogButtonList),
                new byte[] { 6, 0, 0 }
            };
            bottomLayerResetBytes = dataMultiList.ToArray().SelectMany(x => x).ToArray();

            // The 6, 5, 0 jump skips the five-byte 90 record; the 8 after the 170 record matches
            // the 91 record plus that jump (5 + 3).
            bottomBaseLayerMacroBytes = new byte[] {
                170, 161, 1, 0,
                8, 0,
                91, 0, 0, (byte)(bottomLayerVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(bottomLayerVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                6, 5, 0,
                90, 0, 0, (byte)(bottomLayerVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(bottomLayerVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };

            // All three zones work on var 161, which the bottom block and releaseThreadAndContinue
            // also use, with levels 3, 2 and 1 from high to low.
            highZoneMacroBytes = CompileSingleAxisZones(161, 3, HighZoneVirtualGlobalAnalogButton);
            midZoneMacroBytes = CompileSingleAxisZones(161, 2, MedZoneVirtualGlobalAnalogButton);
            lowZoneMacroBytes = CompileSingleAxisZones(161, 1, lowZoneVirtualGlobalAnalogButton);

            // The 4, 0 equals the size of the 150, 90, 0, 0 record that closes this chunk.
            getAxisValueVarAndTimer = new byte[] { 182, 90, varSrcRawDelta, actionDescription, 90, 4, 0, 150, 90, 0, 0 };
            releaseThreadAndContinue = new byte[] { 191, 90, 224, 90, 3, 162, 161 };

            dataMultiList = new List<byte[]>() {
                getAxisValueVarAndTimer,
                releaseThreadAndContinue,
                bottomBaseLayerMacroBytes,
                highZoneMacroBytes,
                midZoneMacroBytes,
                lowZoneMacroBytes
            };
            // Its length is what the reset chunk's trailing jump receives.
            base3SlotExpressionBytes = dataMultiList.ToArray().SelectMany(x => x).ToArray();

            // Patching runs from the outer chunk inward; base3SlotExpressionBytes is already
            // final, so every size is known.
            compduHeader[compduHeader.Length - 2] = (byte)(cancelOldThread.Length % 256);
            compduHeader[compduHeader.Length - 1] = (byte)(cancelOldThread.Length / 256);

            cancelOldThread[cancelOldThread.Length - 2] = (byte)(bottomLayerResetBytes.Length % 256);
            cancelOldThread[cancelOldThread.Length - 1] = (byte)(bottomLayerResetBytes.Length / 256);

            bottomLayerResetBytes[bottomLayerResetBytes.Length - 2] = (byte)(base3SlotExpressionBytes.Length % 256);
            bottomLayerResetBytes[bottomLayerResetBytes.Length - 1] = (byte)(base3SlotExpressionBytes.Length / 256);

            // The arrays are added by reference after patching, and the flatten below copies them
            // in this order.
            tmpData.Add(compduHeader);
            tmpData.Add(cancelOldThread);
            tmpData.Add(bottomLayerResetBytes);
            tmpData.Add(base3SlotExpressionBytes);

            return tmpData.ToArray().SelectMany(x => x).ToArray();
        }
    }
}
