/*
 * Builds the byte routines for the gyro Y and Z zones and reserves the touchpad virtual global
 * buttons. CompileGamepadGyroYZZonesVirtualGlobalButtonManager lays out a one-time prefix, the
 * delta block, four direction blocks from CompileGamepadGyroYZAxis and the OR-combined buttons,
 * then patches its jump offsets and hands the routine to AddCustomMacrosToList.
 * CompileGamepadGyroYZAxis returns a self-contained block whose length fields are filled in only
 * after the parts they measure are final. Every method threads currentVirtualGlobalButtonIndex by
 * ref, so the order of the calls decides which index each button gets. The two touchpad methods
 * only reserve buttons and stop at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Policy;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using BelsaZo;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        /// <summary>
        /// Emits one gyro direction (Y or Z, plus or minus) as a guarded block that sets the
        /// direction button and its High, Med and Low zone buttons. Returns null on a bad
        /// controller type, an unsupported direction, or when any of the four buttons cannot be
        /// obtained.
        /// </summary>
        private static byte[] CompileGamepadGyroYZAxis
            (ref uint currentVirtualGlobalButtonIndex, byte varSrcRawDeltaFirst, byte varSrcRawDeltaSecond,
                VirtualGlobalAnalogButtonEnum directionGlobalAnalogButtonType,
                ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType,
                ushort controllerIndexBitmask, int modeIndex)
        {
            // Collects the four finished parts at the end, in output order, so they can be
            // flattened into one array.
            List<byte[]> bytes = new List<byte[]>();

            // A null return here reaches the manager's null check, which turns it into false for
            // the whole routine.
            if (!controllerType.IsGamepad())
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid ControllerType");
                return null;
            }

            // The switch maps each direction to its three zone buttons. For example, GyroZMinus
            // gives GyroHighZMinus, GyroMedZMinus and GyroLowZMinus.
            VirtualGlobalAnalogButtonEnum standardGlobalAnalogButtonType;
            VirtualGlobalAnalogButtonEnum medGlobalAnalogButtonType;
            VirtualGlobalAnalogButtonEnum lowGlobalAnalogButtonType;
            switch ((directionGlobalAnalogButtonType))
            {
                case VirtualGlobalAnalogButtonEnum.GyroYPlus:
                    standardGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighYPlus;
                    medGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedYPlus;
                    lowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowYPlus;
                    break;

                case VirtualGlobalAnalogButtonEnum.GyroYMinus:
                    standardGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighYMinus;
                    medGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedYMinus;
                    lowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowYMinus;
                    break;

                case VirtualGlobalAnalogButtonEnum.GyroZPlus:
                    standardGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighZPlus;
                    medGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedZPlus;
                    lowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowZPlus;
                    break;

                case VirtualGlobalAnalogButtonEnum.GyroZMinus:
                    standardGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroHighZMinus;
                    medGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroMedZMinus;
                    lowGlobalAnalogButtonType = VirtualGlobalAnalogButtonEnum.GyroLowZMinus;
                    break;

                // Any other enum value, including the X directions and the combined YZ, Low, Med
                // and High buttons, is rejected here.
                default:
                    Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid DirectionGlobalButtonType");
                    return null;
            }

            // The minus directions use the other comparison opcode, so one template can serve both
            // signs of the same delta.
            byte localOpCode = 0xC3;
            // Only the two minus directions switch the opcode, and it is placed in VarLocalDelta
            // right after varSrcRawDeltaFirst.
            if (directionGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.GyroYMinus ||
                directionGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.GyroZMinus)
            {
                localOpCode = 0xC4;
            }

            // The four lookups advance currentVirtualGlobalButtonIndex in a fixed order:
            // direction, High, Med, Low. Changing that order reassigns indices.
            VirtualGlobalAnalogButton localGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionGlobalAnalogButtonType,
                (byte) modeIndex);
                
            VirtualGlobalAnalogButton localStandardGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, standardGlobalAnalogButtonType,
                (byte) modeIndex);
            VirtualGlobalAnalogButton localMedGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, medGlobalAnalogButtonType,
                (byte) modeIndex);
            VirtualGlobalAnalogButton localLowGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, lowGlobalAnalogButtonType,
                (byte) modeIndex);

            // All four buttons must be non-null and valid. One bad lookup fails the whole
            // direction, and nothing already done by the lookups is undone here.
            if (localGlobalAnalogButton == null ||
                !localGlobalAnalogButton.IsValid() ||
                localStandardGlobalAnalogButton == null ||
                !localStandardGlobalAnalogButton.IsValid() ||
                localMedGlobalAnalogButton == null ||
                !localMedGlobalAnalogButton.IsValid() ||
                localLowGlobalAnalogButton == null ||
                !localLowGlobalAnalogButton.IsValid())
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: GetVirtualGlobalAnalogButton failed");
                return null;
            }

            // The list order is direction, High, Med, Low, and it is passed by ref to the reset
            // compiler.
            List<VirtualGlobalAnalogButton> rangeVirtualGlobalAnalogButtons = new List<VirtualGlobalAnalogButton>
                {localGlobalAnalogButton, localStandardGlobalAnalogButton, localMedGlobalAnalogButton, localLowGlobalAnalogButton};

            // The last two bytes are placeholders that are patched later with the length of
            // PSetOpEnd.
            byte[] PSetOpStart = {0xD0, 0x06, 0x00, 0x00, 0x00};
            // modeIndex is cast to byte here and in every lookup above, so it is expected to fit
            // in one byte.
            byte[] PSetOpEnd = {0xD0, 0x01, (byte) modeIndex, 0x00, 0x00};

            // The registered variables are the reset bytes for the four buttons followed by a
            // 3-byte slot whose last two bytes are patched later.
            List<byte[]> registeredVariables = new List<byte[]>();
            registeredVariables.Add(CompileVirtualGlobalAnalogButtonReset(ref rangeVirtualGlobalAnalogButtons));
            registeredVariables.Add(new byte[] { 0x06, 0x00, 0x00 });

            // The later patch writes into this flattened copy, not into the arrays held by the
            // list, so it must not be rebuilt after that point.
            byte[] registeredVariablesBytes = registeredVariables.SelectMany(x => x).ToArray();

            // This block is 19 bytes long, and the direction button's index is written into it
            // twice as little-endian 16 bits. For example, index 300 becomes 0x2C, 0x01, so
            // indices must stay below 65536.
            byte[] VarGlobalSetAnalog =
            {
                0xAA, 0xA1, 0x01, 0x00, 0x08, 0x00, 0x5B, 0x00, 0x00, (byte) (localGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
                (byte) (localGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 6, 5, 0, 0x5A, 0x00, 0x00,
                (byte) (localGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte) (localGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };

            // Each zone block uses the same first argument and a level of 3, 2 and 1 that matches
            // the High, Med and Low buttons.
            byte[] ZoneHighDirection = CompileSingleAxisZones(0xA1, 3, localStandardGlobalAnalogButton);
            byte[] ZoneMedDirection = CompileSingleAxisZones(0xA1, 2, localMedGlobalAnalogButton);
            byte[] ZoneLowDirection = CompileSingleAxisZones(0xA1, 1, localLowGlobalAnalogButton);

            // This block is 23 bytes long. varSrcRawDeltaSecond is read before
            // varSrcRawDeltaFirst, and localOpCode follows the first.
            byte[] VarLocalDelta =
            {
                0xAE, 0x9E, 0x00, 0x00, 0x06, 0x00, 0xB6, 0x5A, varSrcRawDeltaSecond, 0x06, 0x03, 0x00, 0xB6, 0x5A,
                varSrcRawDeltaFirst, localOpCode, 0x5A, 0x04, 0x00, 0x96, 0x5A, 0x00, 0x00
            };

            // This block is a fixed 7 bytes with no parameters.
            byte[] PopOpStart =
            {
                0xBF, 0x5A, 0xE0, 0x5A, 0x03, 0xA2, 0xA1
            };

            // This block is 8 bytes long, and its last two bytes are placeholders for the jump
            // offset.
            byte[] VSetOpEnd =
            {
                0xBD, 0x9D, 0x9E, 0x03, 0x00, 0x06, 0x00, 0x00
            };

            // This is a backward jump that goes only over the end block and the
            // registered-variable bytes, which gives a negative offset. For example, an 8-byte end
            // block with a 10-byte reset gives -21, stored as 0xEB, 0xFF.
            int totalMacroSizeWithoutSize =
                0 - (VSetOpEnd.Length + registeredVariablesBytes.Length);

            // Masking a negative int keeps its two's-complement bits, so no sign handling is
            // needed before the byte casts.
            byte sizeFirstByte = (byte) (totalMacroSizeWithoutSize & 0x0000ff);
            byte sizeSecondByte = (byte) ((totalMacroSizeWithoutSize & 0x00ff00) >> 8);

            // The size is patched into the last two bytes of the end block, overwriting its
            // placeholder zeros.
            VSetOpEnd[VSetOpEnd.Length - 2] = sizeFirstByte;
            VSetOpEnd[VSetOpEnd.Length - 1] = sizeSecondByte;

            // The body starts with the patched end block. The body's length is known only after
            // this concatenation, and it is needed for the registered-variable slot.
            byte[] byteResult = new List<byte[]>
                {VSetOpEnd, VarLocalDelta, PopOpStart, VarGlobalSetAnalog, ZoneHighDirection, ZoneMedDirection, ZoneLowDirection}.SelectMany(x => x)
                .ToArray();

            // The length fields are chained: the start block holds the length of PSetOpEnd,
            // PSetOpEnd holds the length of the registered variables, and the registered variables
            // hold the length of the body. Each must be patched after the thing it measures is
            // final.
            PSetOpStart[PSetOpStart.Length - 2] = (byte) (PSetOpEnd.Length % 256);
            // PSetOpEnd is always 5 bytes, so this always writes 0x05, 0x00.
            PSetOpStart[PSetOpStart.Length - 1] = (byte) (PSetOpEnd.Length / 256);

            // For example, a 10-byte reset plus the 3-byte slot gives 13, which is written as
            // 0x0D, 0x00.
            PSetOpEnd[PSetOpEnd.Length - 2] = (byte) (registeredVariablesBytes.Length % 256);
            PSetOpEnd[PSetOpEnd.Length - 1] = (byte) (registeredVariablesBytes.Length / 256);

            // The trailing { 0x06, 0x00, 0x00 } added to registeredVariables is the slot being
            // patched here. It becomes a forward jump over the whole body.
            registeredVariablesBytes[registeredVariablesBytes.Length - 2] = (byte) (byteResult.Length % 256);
            // The body length is split into two bytes, so the body must stay under 65536 bytes.
            registeredVariablesBytes[registeredVariablesBytes.Length - 1] = (byte) (byteResult.Length / 256);

            // The final layout is PSetOpStart (5 bytes), PSetOpEnd (5 bytes), the registered
            // variables and then the body. With a 10-byte reset, the body starts at offset 23.
            bytes.Add(PSetOpStart);
            bytes.Add(PSetOpEnd);
            bytes.Add(registeredVariablesBytes);
            bytes.Add(byteResult);
           
            // Every caller in this document passes the result straight into the manager's byte
            // list.
            return bytes.SelectMany(x => x).ToArray();
        }


        
        /// <summary>
        /// Y/Z counterpart of the X manager. It also builds the combined YZ buttons and the overall
        /// Low, Med and High buttons that combine every axis, including X. For this reason the X
        /// zone buttons must already be allocated in the same virtualGlobalButtons set when this
        /// runs.
        /// </summary>
        private static bool CompileGamepadGyroYZZonesVirtualGlobalButtonManager
            (ref uint currentVirtualGlobalButtonIndex, BaseDirectionalAnalogGroup analogGroup,
                ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType,
                ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter,
                int modeIndex, ref uint totalMacroSizeError,
                ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            // The parts are appended in execution order. initSize and the final jump offset depend
            // on this order.
            List<byte[]> bytes = new List<byte[]>();

            // A non-gamepad controller returns false before any virtual global button is looked
            // up.
            if (!controllerType.IsGamepad())
                return false;

            //Init manager
            byte[] InitYZVars = { 0xE8, 0x00, 0x0A, 0x00, 0xE8, 0x01, 0x0A, 0x00, 0x96, 0xA2, (byte) (analogGroup.YLow % 256), (byte) (analogGroup.YLow / 256), 0x96, 0xA3, (byte) (analogGroup.YMed % 256), (byte) (analogGroup.YMed / 256), 0x96, 0xA4, (byte) (analogGroup.YHigh % 256), (byte) (analogGroup.YHigh / 256), 0x2E, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA9, 0x2F, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xAA};
            // A global bit, chosen by the lowest set bit of the controller bitmask, is copied to
            // local 0x9E before the init vars. This copy is included in initSize, so it runs only
            // once.
            bytes.Add(SetVarGlobalBitToLocal(0x1F, 0x9E, GetFirstNonZeroBit(controllerIndexBitmask)));
            // InitYZVars is 28 bytes long. Only YLow, YMed and YHigh are read from analogGroup,
            // and the controller bitmask is written into it twice.
            bytes.Add(InitYZVars);

            // initSize covers the bit copy plus the 28-byte init. The reset-flag copy that follows
            // is part of the repeated body.
            int initSize = bytes.SelectMany(x => x).ToArray().Length;

            //Reset global var flag
            bytes.Add(SetVarGlobalBitToLocal(0x1F, 0x9D, GetFirstNonZeroBit(controllerIndexBitmask)));

            //Deltas
            byte[] DeltasInit = { 0x2E, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA6, 0xB6, 0xAC, 0xA6, 0xB8, 0xAC, 0xA9, 0xB6, 0xA9, 0xA6, 0xE9, 0x00, 0xAC, 0xAC, 0x2F, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA7, 0xB6, 0xAD, 0xA7, 0xB8, 0xAD, 0xAA, 0xB6, 0xAA, 0xA7, 0xE9, 0x01, 0xAD, 0xAD, 0x9E, 0xAC, 0x00, 0x80, 0x9E, 0xAD, 0x00, 0x80, 0xB5, 0xAC, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x00, 0x06, 0x04, 0x00, 0x96, 0xAC, 0x00, 0x00, 0xB5, 0xAD, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x00, 0x06, 0x04, 0x00, 0x96, 0xAD, 0x00, 0x00, 0x9C, 0xAC, 0x64, 0x00, 0x9C, 0xAD, 0x64, 0x00 };
            // DeltasInit writes the two variables 0xAC and 0xAD, which the four direction calls
            // below take as their delta sources.
            bytes.Add(DeltasInit);

            //Zones
            bytes.Add(CompileGamepadGyroYZAxis(ref currentVirtualGlobalButtonIndex, 0xAC, 0xAD, VirtualGlobalAnalogButtonEnum.GyroYPlus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));
            bytes.Add(CompileGamepadGyroYZAxis(ref currentVirtualGlobalButtonIndex, 0xAC, 0xAD, VirtualGlobalAnalogButtonEnum.GyroYMinus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));
            // The Z calls swap the two delta arguments. Each direction's own delta is then passed
            // as varSrcRawDeltaFirst, the one compared with localOpCode.
            bytes.Add(CompileGamepadGyroYZAxis(ref currentVirtualGlobalButtonIndex, 0xAD, 0xAC, VirtualGlobalAnalogButtonEnum.GyroZPlus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));
            bytes.Add(CompileGamepadGyroYZAxis(ref currentVirtualGlobalButtonIndex, 0xAD, 0xAC, VirtualGlobalAnalogButtonEnum.GyroZMinus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));

            //YZ
            bytes.Add(CompileOrVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<VirtualGlobalAnalogButtonEnum>
            {
                VirtualGlobalAnalogButtonEnum.GyroYPlus, VirtualGlobalAnalogButtonEnum.GyroZPlus
            }, VirtualGlobalAnalogButtonEnum.GyroYZPlus, ref virtualGlobalButtons, controllerIndexBitmask,
                modeIndex));

            // The combined-button calls share the same index counter after the four direction
            // blocks. Their order, YZPlus, YZMinus, Low, Med, High, fixes the indices they
            // receive.
            bytes.Add(CompileOrVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<VirtualGlobalAnalogButtonEnum>
            {
                VirtualGlobalAnalogButtonEnum.GyroYMinus, VirtualGlobalAnalogButtonEnum.GyroZMinus
            }, VirtualGlobalAnalogButtonEnum.GyroYZMinus, ref virtualGlobalButtons, controllerIndexBitmask,
                modeIndex));

            //Low
            bytes.Add(CompileOrVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<VirtualGlobalAnalogButtonEnum>
            {
                VirtualGlobalAnalogButtonEnum.GyroLowXPlus, VirtualGlobalAnalogButtonEnum.GyroLowXMinus, VirtualGlobalAnalogButtonEnum.GyroLowYPlus,
                VirtualGlobalAnalogButtonEnum.GyroLowYMinus, VirtualGlobalAnalogButtonEnum.GyroLowZPlus, VirtualGlobalAnalogButtonEnum.GyroLowZMinus
            }, VirtualGlobalAnalogButtonEnum.GyroLow, ref virtualGlobalButtons, controllerIndexBitmask,
                modeIndex));

            //Med
            bytes.Add(CompileOrVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<VirtualGlobalAnalogButtonEnum>
            {
                VirtualGlobalAnalogButtonEnum.GyroMedXPlus, VirtualGlobalAnalogButtonEnum.GyroMedXMinus, VirtualGlobalAnalogButtonEnum.GyroMedYPlus,
                VirtualGlobalAnalogButtonEnum.GyroMedYMinus, VirtualGlobalAnalogButtonEnum.GyroMedZPlus, VirtualGlobalAnalogButtonEnum.GyroMedZMinus
            }, VirtualGlobalAnalogButtonEnum.GyroMed, ref virtualGlobalButtons, controllerIndexBitmask,
                modeIndex));

            //High
            bytes.Add(CompileOrVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<VirtualGlobalAnalogButtonEnum>
            {
                VirtualGlobalAnalogButtonEnum.GyroHighXPlus, VirtualGlobalAnalogButtonEnum.GyroHighXMinus,
                VirtualGlobalAnalogButtonEnum.GyroHighYPlus, VirtualGlobalAnalogButtonEnum.GyroHighYMinus,
                VirtualGlobalAnalogButtonEnum.GyroHighZPlus, VirtualGlobalAnalogButtonEnum.GyroHighZMinus
            }, VirtualGlobalAnalogButtonEnum.GyroHigh, ref virtualGlobalButtons, controllerIndexBitmask,
                modeIndex));
            // The check runs only after all ten appends. If one part is null, the calls after it
            // have still run and may have used button indices.
            if (bytes.Any(x => x == null))
                return false;

            //VSetOp end
            byte[] VSetOpEnd = { 0xBD, 0x9D, 0x9E, 0x00, 0x00 };

            // These bytes follow VSetOpEnd directly, so its patched length is exactly the number
            // of bytes it skips.
            List<byte[]> registeredVariables = new List<byte[]>();
            // The init vars are emitted a second time as the registered-variable tail, so they are
            // re-run when the end-block check fires. The end block skips exactly
            // registeredVariablesBytes.Length bytes when it does not.
            registeredVariables.Add(InitYZVars);
            // This 6-byte tail plus the 28-byte InitYZVars gives 34 registered bytes.
            registeredVariables.Add(new byte[] { 0xB6, 0x9E, 0x9D, 0x14, 0x04, 0x00 });

            byte[] registeredVariablesBytes = registeredVariables.SelectMany(x => x).ToArray();

            // With the 34 bytes above, VSetOpEnd ends in 0x22, 0x00.
            VSetOpEnd[VSetOpEnd.Length - 2] = (byte) (registeredVariablesBytes.Length % 256);
            VSetOpEnd[VSetOpEnd.Length - 1] = (byte) (registeredVariablesBytes.Length / 256);

            bytes.Add(VSetOpEnd);
            bytes.Add(registeredVariablesBytes);

            // This closing 3-byte block matches the one the X manager appends before its jump.
            byte[] VSetOpEndEnd = { 0x14, 0x04, 0x00 };
            bytes.Add(VSetOpEndEnd);



            // This total includes the one-time prefix. Subtracting initSize below makes the jump
            // land just past it.
            int totalMacroSizeWithoutSize = XBUtils.GetListRangeElementsTotalSize(ref bytes, 0, bytes.Count);

            // This works the same way as the X manager: a negative jump back to just after the
            // one-time prefix (bit copy and init), accounting for its own 3 bytes.
            int totalMacroSize = initSize - (totalMacroSizeWithoutSize + 3);

            // Only the low 16 bits are kept, so the whole routine must stay within a 16-bit jump
            // range.
            byte sizeFirstByte = (byte) (totalMacroSize & 0x0000ff);
            byte sizeSecondByte = (byte) ((totalMacroSize & 0x00ff00) >> 8);

            // This block must be appended last, because its offset is computed from everything
            // before it.
            byte[] VSetOpStart = { 0x06, sizeFirstByte, sizeSecondByte };
            bytes.Add(VSetOpStart);

            // The fixed blocks are never empty, so byteResult always has bytes and this branch is
            // always taken.
            byte[] byteResult = bytes.SelectMany(x => x).ToArray();
            if (byteResult.Length > 0)
            {
                // This one-byte array is passed by ref as the press-time bytes for the custom
                // macro.
                byte[] dummyPressTimeBytes = { 0x00 };

                //manager should be everytime in the macro
                //otherwise there're problems with analog stick and/or gyro buttons
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref byteResult,
                    ref dummyPressTimeBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0,
                    0, 0, 0, 0xB2, 0, 0, 0, true, "skip"))
                {
                    Tracer.TraceWrite(
                        "CompileGamepadGyroXZonesVirtualGlobalButtonManager: TotalMacroSizeError!");
                    // When AddCustomMacrosToList fails, the routine is not added. The button
                    // indices used while building it are not released here.
                    return false;
                }
            }

            // True means the routine was built and accepted by AddCustomMacrosToList.
            return true;
        }


        //
        // TrackPad
        //
        private static bool InitTrackPadVirtualGlobalButtons(ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType,
            ushort controllerIndexBitmask)
        {
            // A controller without an allowed touchpad counts as success, so callers can continue
            // without touchpad buttons.
            if (!IsAnyTrackPadAllowed(controllerType))
            {
                return true;
            }

            // The eight buttons are reserved in a fixed order, and the index is passed by ref, so
            // reordering these calls changes which index each button gets.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1))
            {
                return false;
            }

            // Each failure returns false at once. Buttons already reserved stay reserved, and the
            // later ones are skipped.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1Tap))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Tap))
            {
                return false;
            }

            // TrackPad2 gets a click button, while TrackPad1 gets only its base and tap buttons in
            // this method.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Click))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1OneVirtualFinger))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2OneVirtualFinger))
            {
                return false;
            }

            // This is the last of the eight reservations, and it covers both touchpads together.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPadsTwoVirtualFingers))
            {
                return false;
            }

            // True is returned only after all eight reservations succeed.
            return true;
        }

        /// <summary>
        /// Allocates the eight direction zones for touchpad 1 and then touchpad 2, in a fixed
        /// order. It returns true without allocating when no touchpad is allowed, and false on the
        /// first failure, with earlier allocations kept.
        /// </summary>
        private static bool InitTrackPadZonesVirtualGlobalButtons(ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType,
            ushort controllerIndexBitmask)
        {
            if (!IsAnyTrackPadAllowed(controllerType))
            {
                return true;
            }

            // TrackPad1 gets its four straight directions first and then its four diagonals.
            // TrackPad2 repeats the same order below.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1Up))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1Down))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1Left))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1Right))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1UpLeft))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1UpRight))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1DownLeft))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad1DownRight))
            {
                return false;
            }

            // The TrackPad2 zones start only after all eight TrackPad1 zones have been reserved,
            // so their indices follow those of TrackPad1.
            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Up))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Down))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Left))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2Right))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2UpLeft))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2UpRight))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2DownLeft))
            {
                return false;
            }

            if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.TrackPad2DownRight))
            {
                return false;
            }

            // True is returned only after all sixteen zone reservations succeed.
            return true;
        }
    }
}
