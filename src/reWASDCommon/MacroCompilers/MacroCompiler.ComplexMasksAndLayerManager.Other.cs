/*
 * Compiles one shift layer's mask bindings and serializes per-layer blocks of a controller
 * profile. CompileComplexMasksShift turns a zero-based shift mode index into a layer and picks
 * that layer's mask collection. It hands that collection, the main layer's collection and all
 * shared ref state to CompileComplexMasksShiftInternal. That state includes counters, feature
 * flags, the macro list and the profile. MaskGenerateMaxDeflections builds one layer's virtual
 * stick deflection limits. ProcessNewLayer emits a layer block: a header, each active slot's mask
 * and remap bytes, then optional shift-activation command bytes, with the header patched to carry
 * the body length.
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
        /// <summary>
        /// Returns false, after a trace, when modeIndex names no shift layer. Otherwise it returns
        /// whatever CompileComplexMasksShiftInternal returns. For example, modeIndex 0 gives Layer1
        /// and so Shift1MaskBindingCollection.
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
            ref uint totalMacroSizeError,
            ref List<byte[]> slotMacroList,
            ref uint currentMacroIndex,
            ref bool isCheatsExist,
            LicenseData licenseData,
            ref MacroInfo macroInfo,
            string traceWriteTag)
        {
            // modeIndex counts from 0 for the first shift layer, so modeIndex + 1 must fall within
            // Layer1 to Layer4.
            if (modeIndex + 1 < (int)LayerType.Layer1 || modeIndex + 1 > (int)LayerType.Layer4)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                return false;
            }

            // The cast is only reached after the range check above, so the value lies between
            // Layer1 and Layer4.
            LayerType currentShiftLayer = (LayerType)(modeIndex + 1);

            MaskItemCollection currentShiftMaskCollection;
            // Each shift layer has its own mask collection. The default branch is reached only if
            // a value in that range matches none of the four cases.
            switch (currentShiftLayer)
            {
                case LayerType.Layer1:
                    currentShiftMaskCollection = bindingsCollections.Shift1MaskBindingCollection;
                    break;
                case LayerType.Layer2:
                    currentShiftMaskCollection = bindingsCollections.Shift2MaskBindingCollection;
                    break;
                case LayerType.Layer3:
                    currentShiftMaskCollection = bindingsCollections.Shift3MaskBindingCollection;
                    break;
                case LayerType.Layer4:
                    currentShiftMaskCollection = bindingsCollections.Shift4MaskBindingCollection;
                    break;
                default:
                    JalraLia.NET.Common.Utils.Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                    return false;
            }

            // Every ref argument is forwarded by reference, so counters, indices, feature flags,
            // size errors and macro lists updated inside the internal compiler are seen by this
            // method's caller. The main layer's mask collection goes along with the shift one.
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
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    ref isCheatsExist,
                    licenseData,
                    ref macroInfo,
                    traceWriteTag);
        }

        #endregion

        #region Mask

        /// <summary>
        /// Every limit starts at 32768, and only the two sticks of the requested layer are
        /// overwritten. currentShift 0 selects the main layer. A value outside 1 to 4 leaves all
        /// the defaults in place.
        /// </summary>
        private static MaxDeflectionData MaskGenerateMaxDeflections(ConfigData bindingsCollections, byte currentShift = 0)
        {
            MaxDeflectionData maxDeflectionData = new MaxDeflectionData();

            maxDeflectionData.InitMaxDeflectionData(32768);

            // Zero fills only the Main fields. The shift fields keep the initial value.
            if (currentShift == 0)
            {
                maxDeflectionData.VirtualLeftStickMaxDeflectionMain =
                    (ushort)bindingsCollections.MainVirtualSticks.VirtualLeftStick.MaxDeflection;
                maxDeflectionData.VirtualRightStickMaxDeflectionMain =
                    (ushort)bindingsCollections.MainVirtualSticks.VirtualRightStick.MaxDeflection;
            }
            else
            {
                // The byte is cast straight to LayerType, so only values equal to Layer1 through
                // Layer4 match a case. Any other nonzero value writes nothing.
                switch ((LayerType)currentShift)
                {
                    case LayerType.Layer1:
                        maxDeflectionData.VirtualLeftStickMaxDeflectionShift1 =
                            (ushort)bindingsCollections.Shift1VirtualSticks.VirtualLeftStick.MaxDeflection;
                        maxDeflectionData.VirtualRightStickMaxDeflectionShift1 =
                            (ushort)bindingsCollections.Shift1VirtualSticks.VirtualRightStick.MaxDeflection;
                        break;
                    case LayerType.Layer2:
                        maxDeflectionData.VirtualLeftStickMaxDeflectionShift2 =
                            (ushort)bindingsCollections.Shift2VirtualSticks.VirtualLeftStick.MaxDeflection;
                        maxDeflectionData.VirtualRightStickMaxDeflectionShift2 =
                            (ushort)bindingsCollections.Shift2VirtualSticks.VirtualRightStick.MaxDeflection;
                        break;
                    case LayerType.Layer3:
                        maxDeflectionData.VirtualLeftStickMaxDeflectionShift3 =
                            (ushort)bindingsCollections.Shift3VirtualSticks.VirtualLeftStick.MaxDeflection;
                        maxDeflectionData.VirtualRightStickMaxDeflectionShift3 =
                            (ushort)bindingsCollections.Shift3VirtualSticks.VirtualRightStick.MaxDeflection;
                        break;
                    case LayerType.Layer4:
                        maxDeflectionData.VirtualLeftStickMaxDeflectionShift4 =
                            (ushort)bindingsCollections.Shift4VirtualSticks.VirtualLeftStick.MaxDeflection;
                        maxDeflectionData.VirtualRightStickMaxDeflectionShift4 =
                            (ushort)bindingsCollections.Shift4VirtualSticks.VirtualRightStick.MaxDeflection;
                        break;
                }
            }

            // A new object is built on each call, so one call never changes a result returned
            // earlier.
            return maxDeflectionData;
        }

        /// <summary>
        /// Returns one layer's case block: an 8-byte header whose last two bytes are patched with
        /// the body length, followed by each active slot's mask and remap bytes. It returns null
        /// for a layer outside 0 to 4, and a null here would make the callers' SelectMany throw.
        /// </summary>
        private static byte[] ProcessNewLayer(ref JALRALIA_KERNEL_REMAP[,] remap,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            LocalVar currentLayer,
            LayerType layer, bool compileSlotAndModeBroadcast)
        {
            // The toggle starts at Shift0Activated, which layer 0 keeps. The check at the toggle
            // lookup treats that value as "no toggle", but only if it is the enum's default.
            RewasdHiddenServiceCommand rewasdHiddenCommand, rewasdHiddenCommandToggle = RewasdHiddenServiceCommand.Shift0Activated;

            // The layer value is used three ways: to pick the activation and toggle commands, as
            // byte 2 of the header, and as the second index into remap.
            switch (layer)
            {
                case LayerType.Layer0:
                    rewasdHiddenCommand = RewasdHiddenServiceCommand.Shift0Activated;
                    break;
                case LayerType.Layer1:
                    rewasdHiddenCommand = RewasdHiddenServiceCommand.Shift1Activated;
                    rewasdHiddenCommandToggle = RewasdHiddenServiceCommand.Shift1ActivatedToggle;
                    break;
                case LayerType.Layer2:
                    rewasdHiddenCommand = RewasdHiddenServiceCommand.Shift2Activated;
                    rewasdHiddenCommandToggle = RewasdHiddenServiceCommand.Shift2ActivatedToggle;
                    break;
                case LayerType.Layer3:
                    rewasdHiddenCommand = RewasdHiddenServiceCommand.Shift3Activated;
                    rewasdHiddenCommandToggle = RewasdHiddenServiceCommand.Shift3ActivatedToggle;
                    break;
                case LayerType.Layer4:
                    rewasdHiddenCommand = RewasdHiddenServiceCommand.Shift4Activated;
                    rewasdHiddenCommandToggle = RewasdHiddenServiceCommand.Shift4ActivatedToggle;
                    break;
                default:
                    return null;
            }

            // Bytes 1 and 2 carry the current layer variable and the target layer. The final two
            // zero bytes are placeholders that are overwritten with the body length once the body
            // is built.
            byte[] script =
            {
                0xCC, (byte)currentLayer, (byte)layer, 0x03, 0x00, 0x06, 0x00, 0x00
            };

            // Pieces are collected here and flattened once at the end, so the body length is known
            // before the header is patched.
            List<byte[]> bytesList = new List<byte[]>();

            // Slots are walked by index over controllerProfile.Id, so Type must be at least as
            // long. A slot contributes only when both its Id and Type are nonzero. If no slot is
            // active and no broadcast is compiled, the body is empty and the length bytes stay
            // 0x00, 0x00.
            for (int i = 0; i < controllerProfile.Id.Length; i++)
            {
                if (controllerProfile.Id[i] != 0 && controllerProfile.Type[i] != 0)
                {
                    // The slot bit is written as a 16-bit mask, low byte first. For example, slot
                    // 2 gives 0xEC, 0x04, 0x00 and slot 9 gives 0xEC, 0x00, 0x02.
                    bytesList.Add(new byte[] { 0xEC, (byte)((1 << i) & 0xFF), (byte)(((1 << i) & 0xFF00) >> 8) });
                    // The remap is indexed by slot and layer number, so remap must have at least 5
                    // entries in its second dimension.
                    bytesList.Add(remap[i, (byte)layer].GetBytes(ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(controllerProfile.Type[i])));
                }
            }

            // Broadcast bytes are appended after all slots' bytes, so they always end the body.
            if (compileSlotAndModeBroadcast)
            {
                #region Compile Switch SHIFT commands

                // If no hidden command matches, only a trace is written and the block is compiled
                // without a broadcast.
                BaseRewasdUserCommand commandAction =
                    BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x =>
                        x is BaseServiceHiddenCommand && ((BaseServiceHiddenCommand)x).RewasdHiddenServiceCommand == rewasdHiddenCommand);

                // This stays null for layer 0, or when the table has no matching toggle command.
                // In either case the plain three-byte form below is written.
                BaseRewasdUserCommand commandActionToggle = null;
                if (commandAction != null)
                {
                    // Only the low 16 bits of CommandId are written into the block.
                    int currShiftModeIndex = commandAction.CommandId;

                    if (layer > 0 && rewasdHiddenCommandToggle != default(RewasdHiddenServiceCommand))
                    {
                        commandActionToggle =
                               BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x =>
                                   x is BaseServiceHiddenCommand && ((BaseServiceHiddenCommand)x).RewasdHiddenServiceCommand == rewasdHiddenCommandToggle);
                    }

                    // The toggle form is 14 bytes long and the plain form is 3, and both lengths
                    // count toward the header's body length.
                    if (commandActionToggle != null)
                    {
                        int toggleCommandModeIndex = commandActionToggle.CommandId;
                        // When a toggle command exists, the block chooses between the plain and
                        // toggle command IDs at run time. Both IDs are written low byte first.
                        bytesList.Add(new byte[]
                            { 0xD0, 0x29, (byte)layer, 0x06, 0x00, 0xD2, (byte)(currShiftModeIndex&0xFF), (byte)((currShiftModeIndex>>8)&0xFF), 0x06, 0x03, 0x00, 0xD2,
                        (byte)(toggleCommandModeIndex & 0xFF), (byte)((toggleCommandModeIndex >> 8) & 0xFF)});
                    }
                    else
                    {
                        // For example, a CommandId of 0x0123 emits 0xD2, 0x23, 0x01.
                        bytesList.Add(new byte[]
                            { 0xD2, (byte)(currShiftModeIndex & 0xFF), (byte)((currShiftModeIndex >> 8) & 0xFF) });
                    }
                }
                else
                {
                    // The trace names the layer so a missing table entry can be traced to its
                    // block.
                    Tracer.TraceWrite(
                        $"ShiftToMode: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! Layer {layer}");
                }
                #endregion
            }

            // The body is the slots' bytes in slot order, followed by any broadcast bytes.
            byte[] modingVars = bytesList.SelectMany(x => x).ToArray();

            // The body length is written little-endian into the last two header bytes, for example
            // 0x0A, 0x00 for a 10-byte body.
            script[script.Length - 2] = (byte)((modingVars.Length) % 0x100);
            // For example, a 300-byte body gives 0x2C, 0x01. The two bytes hold 16 bits, so body
            // lengths up to 65535 can be represented.
            script[script.Length - 1] = (byte)((modingVars.Length) / 0x100);

            // The result is the 8-byte header followed directly by the body.
            script = new List<byte[]>() { script, modingVars }.SelectMany(x => x).ToArray();
            return script;
        }
    }
}
