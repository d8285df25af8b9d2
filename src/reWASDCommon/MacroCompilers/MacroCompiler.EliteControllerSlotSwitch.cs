/*
 * Builds byte-code macros that read the physical slot of an Elite or Elite2 controller, keep it in
 * a global variable, and pick one of four profile ids according to that slot.
 * CompileEliteControllerSlotSwitch first calls InitGlobalPhysSlotState to register a macro that
 * stores the starting slot. It then builds larger macros from the blocks made by
 * GetPhysSlotStateFromController and SetGlobalPhysSlotStateFromController, plus fixed arrays, and
 * registers them through AddCustomMacrosToList. Each macro is a list of byte arrays flattened with
 * SelectMany, so the order of the Add calls is the order of the emitted bytes. Several headers end
 * in two bytes that are patched afterwards with the length of the block that follows, low byte
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;

using XBEliteWPF.DataModels.ControllerProfileInfo;

using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Utils.Extensions;

using reWASDCommon.Infrastructure;

using XBEliteWPF.Utils.XBUtilModel;
using BelsaZo;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;

namespace reWASDCommon.MacroCompilers {
	public static partial class MacroCompiler {

		#region HOTKEYS

		/// <summary>
		/// Emits the macros that follow the hardware profile slot of an Elite or Elite2 controller.
		/// The slot is cached in the global varGlobal, and the profile for the selected slot is
		/// switched. The macros are triggered by the pad's own slot buttons, so the slot manager's
		/// virtual global buttons are passed on unchanged. Any other controller type returns false
		/// without adding anything.
		/// </summary>
		private static bool CompileEliteControllerSlotSwitch(ref REWASD_CONTROLLER_PROFILE controllerProfile,
			ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ushort[] profileIds,
			byte varGlobal, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
			ref uint macroCounter, ref uint totalMacroSizeError,
			ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {

			// Only the two Elite types build anything; every other value falls through to the
			// trace and the false at the end.
			switch (controllerType) {
				case ControllerTypeEnum.XboxElite:
				case ControllerTypeEnum.XboxElite2:

					if (profileIds == null) {
						Tracer.TraceWrite("CompileSlotManagerProfile: ProfileIds is null");
						return false;
					}
					// Indices 0 to 3 are read when switch_profile_code1 is built, so fewer than
					// four entries would throw there; entries beyond the fourth are ignored.
					if (profileIds.Length < 4) {
						Tracer.TraceWrite("CompileSlotManagerProfile: invalid ProfileIds length");
						return false;
					}

					// Runs before any other macro is built, so the macro that stores the initial
					// slot in varGlobal enters slotMacroList ahead of the switch macros.
					if (!InitGlobalPhysSlotState(ref controllerProfile, controllerType, controllerIndexBitmask, varGlobal,
						ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex)) {
						Tracer.TraceWrite("CompileSlotManagerProfile: InitGlobalPhysSlotState failed");
						return false;
					}

					string loggerString = "";

					List<byte[]> condition_01 = new List<byte[]>();

					byte[] condition_01_cond = new byte[] {
						174, 157, 0, 0,
						3, 0, 6, 0, 0
					};

					// The size of this block must be known before the header above can be
					// finished; an empty result means the controller type had no read block.
					byte[] condition_01_Val = SetGlobalPhysSlotStateFromController(controllerType, controllerIndexBitmask, varGlobal, 157);
					if (condition_01_Val.Length == 0) {
						Tracer.TraceWrite("CompileSlotManagerProfile: SetGlobalPhysSlotStateFromController failed");
						return false;
					}

					// The length goes into the header's last two bytes, low byte first. For
					// example, a 45-byte block gives 45, 0 and a 300-byte block gives 44, 1; a
					// length above 65535 would not fit.
					condition_01_cond[condition_01_cond.Length - 2] = (byte)(condition_01_Val.Length % 256);
					condition_01_cond[condition_01_cond.Length - 1] = (byte)(condition_01_Val.Length / 256);

					// The global is copied into local 157 first, then come the header and its
					// guarded block, and only then the fresh read into local 158.
					condition_01.Add(SetVarGlobalToLocal(varGlobal, 157, 9));
					condition_01.Add(condition_01_cond);
					condition_01.Add(condition_01_Val);

					// Reads the current physical slot into local 158; the same array is reused
					// later in condition_02_concat.
					byte[] condition_02 = GetPhysSlotStateFromController(controllerType, controllerIndexBitmask, 158);
					if (condition_02.Length == 0) {
						Tracer.TraceWrite("CompileSlotManagerProfile: GetPhysSlotStateFromController failed");
						return false;
					}
					condition_01.Add(condition_02);

					byte[] condition_01_1 = new byte[] {
						189, 157, 158, 3, 0, 6, 1, 0, 0,
						182, 157, 158
					};
					condition_01.Add(condition_01_1);

					// Writes local 158 back into varGlobal before the profile selection, so the
					// stored value matches the slot just read.
					condition_01.Add(SetVarLocalToGlobal(varGlobal, 158));

					// Holds one block for each value 1 to 4 of local 158. The block for value N
					// puts profileIds[N-1] after the 230 byte and the other three ids after 231
					// bytes. Each id is split low byte then high byte, so 0x0102 becomes 2, 1.
					byte[] switch_profile_code1 = new byte[] {
						174, 158, 1, 0,
						3, 0, 6, 13, 0,
						231, (byte)(profileIds[1] & 0xFF), (byte)((profileIds[1] >> 8) & 0xFF),
						231, (byte)(profileIds[2] & 0xFF), (byte)((profileIds[2] >> 8) & 0xFF),
						231, (byte)(profileIds[3] & 0xFF), (byte)((profileIds[3] >> 8) & 0xFF),

						230, (byte)(profileIds[0] & 0xFF), (byte)((profileIds[0] >> 8) & 0xFF),
						0,
						174, 158, 2, 0,
						3, 0, 6, 13, 0,
						231, (byte)(profileIds[0] & 0xFF), (byte)((profileIds[0] >> 8) & 0xFF),
						231, (byte)(profileIds[2] & 0xFF), (byte)((profileIds[2] >> 8) & 0xFF),
						231, (byte)(profileIds[3] & 0xFF), (byte)((profileIds[3] >> 8) & 0xFF),

						230, (byte)(profileIds[1] & 0xFF), (byte)((profileIds[1] >> 8) & 0xFF),
						0,
						174, 158, 3, 0,
						3, 0, 6, 13, 0,
						231, (byte)(profileIds[0] & 0xFF), (byte)((profileIds[0] >> 8) & 0xFF),
						231, (byte)(profileIds[1] & 0xFF), (byte)((profileIds[1] >> 8) & 0xFF),
						231, (byte)(profileIds[3] & 0xFF), (byte)((profileIds[3] >> 8) & 0xFF),

						230, (byte)(profileIds[2] & 0xFF), (byte)((profileIds[2] >> 8) & 0xFF),
						0,
						174, 158, 4, 0,
						3, 0, 6, 12, 0,
						231, (byte)(profileIds[0] & 0xFF), (byte)((profileIds[0] >> 8) & 0xFF),
						231, (byte)(profileIds[1] & 0xFF), (byte)((profileIds[1] >> 8) & 0xFF),
						231, (byte)(profileIds[2] & 0xFF), (byte)((profileIds[2] >> 8) & 0xFF),

						230, (byte)(profileIds[3] & 0xFF), (byte)((profileIds[3] >> 8) & 0xFF),
						0
					};
					condition_01.Add(switch_profile_code1);

					// Flattens the blocks in the order they were added into the first macro body.
					byte[] condition_01_concat = condition_01.SelectMany(x => x).ToArray();

					List<byte[]> condition_02_concat = new List<byte[]>();
					// Repeats the copy to local 157, the read into 158, the write-back and the
					// profile selection of condition_01. It has its own fixed prefix and compare
					// block and leaves out the guarded block that sets the global.
					condition_02_concat.Add(new byte[] {
						20, 30,
						0
					});
					condition_02_concat.Add(SetVarGlobalToLocal(varGlobal, 157, 9));
					condition_02_concat.Add(condition_02);
					condition_02_concat.Add(new byte[] {
						189, 157, 158, 3, 0, 6, 1, 0, 0,
						150, 34, 0, 0,
						174, 157, 2, 0,
						3, 0, 6, 4, 0,
						152, 34, 1, 0,

						174, 158, 1, 0,
						3, 0, 6, 4, 0,
						152, 34, 1, 0,

						174, 34, 2, 0,
						1, 0, 0
					});
					condition_02_concat.Add(SetVarLocalToGlobal(varGlobal, 158));
					condition_02_concat.Add(switch_profile_code1);

					byte[] condition_02_result = condition_02_concat.SelectMany(x => x).ToArray();

					// Elite registers a single macro that passes condition_01_concat for both byte
					// arrays. Elite2 registers two macros: the one with 19 takes
					// condition_02_result as its second array, and the one with 20 takes
					// condition_01_concat for both.
					if (controllerType == ControllerTypeEnum.XboxElite) {
						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_01_concat,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							17, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							0, true,
							loggerString.ToString())) {
							Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
							return false;
						}
					} else if (controllerType == ControllerTypeEnum.XboxElite2) {
						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_02_result,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							19, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							0, true,
							loggerString.ToString())) {
							Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
							return false;
						}

						// Reached only when the registration with 19 succeeded.
						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_01_concat,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							20, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							0, true,
							loggerString.ToString())) {
							Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
							return false;
						}
					}

					return true;
			}

			Tracer.TraceWrite("CompileSlotManagerProfile: invalid ControllerType");
			return false;
		}

		/// <summary>
		/// Returns the block that reads the controller's slot into varLocal, or an empty array for
		/// any type other than the two Elites, which callers treat as a failure. Elite gets one
		/// fixed 18-byte block; Elite2 gets three chained blocks.
		/// </summary>
		private static byte[] GetPhysSlotStateFromController(ControllerTypeEnum controllerType, ushort controllerIndexBitmask, byte varLocal) {
			List<byte[]> physSlotReadMacro = new List<byte[]>();

			if (controllerType == ControllerTypeEnum.XboxElite) {
				byte[] if_condition = new byte[] {
					30, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
					16, 0,
					7, 0,
					150, varLocal, 1, 0,
					6, 4, 0,
					150, varLocal, 2, 0,
				};
				physSlotReadMacro.Add(if_condition);
			}
			if (controllerType == ControllerTypeEnum.XboxElite2) {
				byte[] if_condition = new byte[] {
				30, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
					19, 0,
					0, 0
				};

				byte[] if_condition_L1 = new byte[] {
				30, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
					18, 0,
					7, 0,
					150, varLocal, 1, 0,
					6, 4, 0,
					150, varLocal, 2, 0,
					6,0,0
				};

				byte[] if_condition_R1 = new byte[] {
				30, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
					18, 0,
					7, 0,
					150, varLocal, 3, 0,
					6, 4, 0,
					150, varLocal, 4, 0
				};

				// Each Elite2 block ends in two bytes holding the length of the next block, low
				// byte first. if_condition_L1 is 21 bytes, so if_condition ends 21, 0.
				// if_condition_R1 is 18 bytes, so the trailing 0, 0 of if_condition_L1 become 18,
				// 0.
				if_condition[if_condition.Length - 2] = (byte)(if_condition_L1.Length % 256);
				if_condition[if_condition.Length - 1] = (byte)(if_condition_L1.Length / 256);
				if_condition_L1[if_condition_L1.Length - 2] = (byte)(if_condition_R1.Length % 256);
				if_condition_L1[if_condition_L1.Length - 1] = (byte)(if_condition_R1.Length / 256);

				physSlotReadMacro.Add(if_condition);
				physSlotReadMacro.Add(if_condition_L1);
				physSlotReadMacro.Add(if_condition_R1);
			}
			return physSlotReadMacro.SelectMany(x => x).ToArray();
		}

		/// <summary>
		/// Registers a standalone macro that reads the slot into local 157 and stores it in
		/// varGlobal, with a one-zero-byte second array and the logger text "skip". Returns false
		/// for a type with no read block or when AddCustomMacrosToList fails. The ref counters and
		/// list are forwarded, so updates made by that call reach the caller.
		/// </summary>
		private static bool InitGlobalPhysSlotState(ref REWASD_CONTROLLER_PROFILE controllerProfile,
										ControllerTypeEnum controllerType, ushort controllerIndexBitmask,
										byte varGlobal,
										ref uint macroCounter, ref uint totalMacroSizeError,
										ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {

			byte[] globalStateVal = SetGlobalPhysSlotStateFromController(controllerType, controllerIndexBitmask,
				varGlobal, 157);
			if (globalStateVal.Length != 0) {

				byte[] globalOutputList = new byte[1];

				if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
								ref globalStateVal, ref globalOutputList,
								ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
								0, 0, 0, 0, 0, 0, 0, 0, 178, 0, 0,
								0, true,
								"skip")) {
					Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
					return false;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Produces the read block, then the copy of varLocal into varGlobal, then one zero byte.
		/// When the read block is empty nothing is added, so the result is empty and callers can
		/// check Length.
		/// </summary>
		private static byte[] SetGlobalPhysSlotStateFromController(ControllerTypeEnum controllerType, ushort controllerIndexBitmask,
																	byte varGlobal, byte varLocal) {

			List<byte[]> setGlobalSlotState = new List<byte[]>();

			byte[] currentStateVal = GetPhysSlotStateFromController(controllerType, controllerIndexBitmask, varLocal);
			if (currentStateVal.Length != 0) {
				setGlobalSlotState.Add(currentStateVal);
				setGlobalSlotState.Add(SetVarLocalToGlobal(varGlobal, varLocal));
				setGlobalSlotState.Add(new byte[1]);
			}
			return setGlobalSlotState.SelectMany(x => x).ToArray();
		}

		#endregion

		#region SUPPORT_METHODS

		#endregion

	}
}
