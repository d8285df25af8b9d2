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
		/// Compiles one overlay hotkey into a service hidden-command macro. It returns false only
		/// when the command is missing from the table or the size limit is exceeded. When there are
		/// no valid conditions, it returns true and adds nothing.
		/// </summary>
		private static bool CompileOverlayHotkey(ref REWASD_CONTROLLER_PROFILE controllerProfile,
										KeyValuePair<string, List<AssociatedControllerButton>> overlayHotkeyAssociatedButtonCollection,
										RewasdHiddenServiceCommand overlayRewasdHiddenServiceCommand,
										ControllerProfileInfoCollection[] controllerInfos,
										ref uint macroCounter, ref uint totalMacroSizeError,
										ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {

			bool isJoyconPair = IsJoyconPair(ref controllerInfos);
			int controllerIndex = 0;

			List<List<AssociatedControllerButton>> hotkeyAssociatedButton = new List<List<AssociatedControllerButton>>{ overlayHotkeyAssociatedButtonCollection.Value };

			byte count_Xboxcontrols = 0;
			byte count_PCcontrols = 0;
			byte count_MOUSEcontrols = 0;
			// controllerIndex is the position of the matching controller among earlier controllers
			// of the same family. It stays 0 if no ID matches. Example: pads, keyboard, pad-match
			// gives index 1.
			foreach (var ctrlInfo in controllerInfos) {
				if (ctrlInfo.CalculateID() == overlayHotkeyAssociatedButtonCollection.Key) {
					switch (ctrlInfo.ControllerFamily) {
						case ControllerFamily.Gamepad:
							controllerIndex = count_Xboxcontrols;
							break;

						case ControllerFamily.Keyboard:
							controllerIndex = count_PCcontrols;
							break;

						case ControllerFamily.Mouse:
							controllerIndex = count_MOUSEcontrols;
							break;
					}
					break;
				} else {
					switch (ctrlInfo.ControllerFamily) {
						case ControllerFamily.Gamepad:
							count_Xboxcontrols++;
							break;
						case ControllerFamily.Keyboard:
							count_PCcontrols++;
							break;
						case ControllerFamily.Mouse:
							count_MOUSEcontrols++;
							break;
					}
				}
			}

			var convertedToMaskList =
					XBUtils.ConvertOverlayHotkeyToMaskItemConditionCollectionList((byte)controllerIndex, ref hotkeyAssociatedButton).ToList();
			if (convertedToMaskList.Count > 0) {
				foreach (var itemToAdd in convertedToMaskList) {
					List<MaskItemConditionCompiler> maskItemConditionCompilerList = new MaskItemConditionCompilerCollection(itemToAdd).GetRelevantItemsCollection().ToList();

					GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditionCompilerList, out var maskControllerType, out var maskIndex, onlyHardware: false);

					bool isControllerFamilyCountMoreThanOne = XBUtils.IsMaskItemConditionsValid(maskItemConditionCompilerList, maskControllerType, maskIndex);
					if (isControllerFamilyCountMoreThanOne) {
						ushort[] hotkeyValue = new ushort[4];
						ushort[] mask = new ushort[4];

						int count = 0;
						string loggerString = "";
						foreach (var itemCondition in maskItemConditionCompilerList) {
							if (isJoyconPair) {
								ControllerTypeEnum pairControllerType = controllerInfos[0].ControllerProfileInfos
									.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => {
									return controllerProfileInfos.ControllerType;
								}).FirstOrDefault();
								// On a Joy-Con pair, a button that is absent from the first half's
								// side is redirected to the second half. That happens by setting
								// mask bit 1 and taking the controller type from entry count.
								if (pairControllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemCondition.GamepadButton.IsJoyConLeftContainsButton() ||
									pairControllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemCondition.GamepadButton.IsJoyConRightContainsButton()) {
									maskIndex[count] = 2;
									maskControllerType[count] = controllerInfos[count].ControllerProfileInfos
										.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => {
										return controllerProfileInfos.ControllerType;
									}).FirstOrDefault();
								}
							}

							string maskIndexLog = "";
							// Bits 0 to 14 are listed for the trace. Masks of 0 and 32767 (all 15
							// bits) are left out.
							if (maskIndex[count] != 0 && maskIndex[count] != 32767) {
								maskIndexLog = "";
								for (int i = 0; i < 15; i++) {
									if (Convert.ToBoolean(maskIndex[count] & (1 << i))) {
										if (!String.IsNullOrEmpty(maskIndexLog)) {
											maskIndexLog += " ";
										}
										maskIndexLog += i.ToString();
									}
								}
							}
							if (itemCondition.ControllerFamily.IsGamepad()) {
								var index = GetGamepadButtonIndex(itemCondition.GamepadButton,
											maskControllerType[count], itemCondition.IsTiltMode);
								// Gamepad indices are stored one-based so that a value of 0 can
								// still mean an empty slot.
								hotkeyValue[count] = (ushort)(index + 1);
								loggerString += "Gamepad [" + maskControllerType[count]
									.GetLetter() + " " + maskIndexLog + ": " + GetGamepadButtonDescriptionForTrace((JALRALIA_GAMEPAD_BUTTON)index, maskControllerType[count]) + "]";
							} else if (itemCondition.ControllerFamily.IsKeyboardOrMouse()) {

								ushort pcIndex = itemCondition.KeyScanCode.IsMouse ?
												 (ushort)KeyScanCodeV2.GetMouseServiceButton(itemCondition.KeyScanCode) :
												 (ushort)KeyScanCodeV2.GetIndex(itemCondition.KeyScanCode);

								hotkeyValue[count] = pcIndex;
								loggerString += "Peripheral [" + maskControllerType[count]
									.GetLetter() + " " + maskIndexLog + ": " + $"0x{pcIndex:X2} - {itemCondition.KeyScanCode.Description}]";
							}

							int indexRaw = maskIndex[count];
							mask[count] = (ushort)(indexRaw);
							// Bit 15 marks the slot as used. Only four slots exist, so more than
							// four conditions would overflow the arrays.
							hotkeyValue[count] |= 1 << 15;

							count++;
						}

						Tracer.TraceWrite($"CompileOverlayHotkey: " + loggerString);

						// create the macro
						var REWASD_USER_COMMAND_TABLE_command = BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x => x is BaseServiceHiddenCommand t && t.RewasdHiddenServiceCommand == overlayRewasdHiddenServiceCommand);
						if (REWASD_USER_COMMAND_TABLE_command == null) {
							Tracer.TraceWrite($"CompileOverlayHotkey: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! RewasdHiddenServiceCommand {overlayRewasdHiddenServiceCommand}", false);
							return false;
						}

						var commandIndex = REWASD_USER_COMMAND_TABLE_command.CommandId;

						// The command id is stored little-endian across bytes 1 and 2. Example: id
						// 300 gives 44, 1.
						byte[] commonFlags = new byte[] {
							210, (byte)( commandIndex % 256), (byte)(commandIndex / 256), 0
						};
						byte[] buttons = new byte[] {
							0x00
						};
						// The press time is stored in 10 ms units inside one byte. Values outside
						// 50 to 2500 ms fall back to 50 ms, which becomes 5 units in the byte.
						byte pressDurationMs = 5 * 10;
						if (Constants.SlotHotkeyPressTimeInMs >= 5 * 10 && Constants.SlotHotkeyPressTimeInMs <= 250 * 10) {
							pressDurationMs = (byte)(Constants.SlotHotkeyPressTimeInMs / 10);
						}
						// If every slot is zero there is no trigger at all, so no macro is
						// emitted.
						if (hotkeyValue.Any(x => x != 0)) {
							if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
										ref commonFlags, ref buttons,
										ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
										hotkeyValue[0], mask[0], hotkeyValue[1], mask[1], hotkeyValue[2], mask[2], hotkeyValue[3], mask[3],
										178,
										pressDurationMs, 8, singleMacroSlotId: 0, allowDuplication: false,
										loggerString: loggerString)) {
								Tracer.TraceWrite("CompileOverlayHotkey: TotalMacroSizeError!", false);
								return false;
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Emits the macros that follow the hardware profile slot of an Elite or Elite2 controller.
		/// The slot is cached in the global varGlobal, and the profile for the selected slot is
		/// switched. Any other controller type returns false without adding anything.
		/// </summary>
		private static bool CompileEliteControllerSlotSwitch(ref REWASD_CONTROLLER_PROFILE controllerProfile,
			ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ushort[] profileIds,
			byte varGlobal, ref uint macroCounter, ref uint totalMacroSizeError,
			ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {

			switch (controllerType) {
				case ControllerTypeEnum.XboxElite:
				case ControllerTypeEnum.XboxElite2:

					if (profileIds == null) {
						Tracer.TraceWrite("CompileSlotManagerProfile: ProfileIds is null");
						return false;
					}
					if (profileIds.Length < 4) {
						Tracer.TraceWrite("CompileSlotManagerProfile: invalid ProfileIds length");
						return false;
					}

					// The initial macro seeds the global with the current slot. Without it, the
					// first compare below would run against an unset value.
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

					// Empty means the controller type has no slot-read sequence. Failing here
					// stops a header from being emitted with a zero-length body.
					byte[] condition_01_Val = SetGlobalPhysSlotStateFromController(controllerType, controllerIndexBitmask, varGlobal, 157);
					if (condition_01_Val.Length == 0) {
						Tracer.TraceWrite("CompileSlotManagerProfile: SetGlobalPhysSlotStateFromController failed");
						return false;
					}

					// The trailing two bytes of this header hold the little-endian length of
					// condition_01_Val, which follows it directly. Example: a 300-byte body gives
					// 44, 1.
					condition_01_cond[condition_01_cond.Length - 2] = (byte)(condition_01_Val.Length % 256);
					condition_01_cond[condition_01_cond.Length - 1] = (byte)(condition_01_Val.Length / 256);

					condition_01.Add(SetVarGlobalToLocal(varGlobal, 157, 9));
					condition_01.Add(condition_01_cond);
					condition_01.Add(condition_01_Val);

					byte[] condition_02 = GetPhysSlotStateFromController(controllerType, controllerIndexBitmask, 158);
					if (condition_02.Length == 0) {
						Tracer.TraceWrite("CompileSlotManagerProfile: GetPhysSlotStateFromController failed");
						return false;
					}
					condition_01.Add(condition_02);

					// Compares local 157 (the stored global slot) with local 158 (the slot just
					// read). The order here matters: 158 must be filled before this compare, and
					// it is copied back to the global only afterwards.
					byte[] condition_01_1 = new byte[] {
						189, 157, 158, 3, 0, 6, 1, 0, 0,
						182, 157, 158
					};
					condition_01.Add(condition_01_1);

					condition_01.Add(SetVarLocalToGlobal(varGlobal, 158));

					// One block per physical slot 1 to 4, keyed on local 158. Each block emits 231
					// for the three other profile ids and then 230 for the slot's own id, in
					// low-byte, high-byte order. Only profileIds[0..3] are read, which is why
					// fewer than four ids are rejected above.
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

					byte[] condition_01_concat = condition_01.SelectMany(x => x).ToArray();

					List<byte[]> condition_02_concat = new List<byte[]>();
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

					// Elite uses the same sequence for both outputs. Elite2 gets one macro built
					// with condition_02_result and a second that repeats condition_01_concat,
					// under distinct ids 19 and 20.
					if (controllerType == ControllerTypeEnum.XboxElite) {
						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_01_concat,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							17, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							singleMacroSlotId: 0, allowDuplication: true,
							loggerString: loggerString.ToString())) {
							Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
							return false;
						}
					} else if (controllerType == ControllerTypeEnum.XboxElite2) {
						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_02_result,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							19, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							singleMacroSlotId: 0, allowDuplication: true,
							loggerString: loggerString.ToString())) {
							Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
							return false;
						}

						if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
							ref condition_01_concat, ref condition_01_concat,
							ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
							20, controllerIndexBitmask, 0, 0, 0, 0, 0, 0, 178, 0, 0,
							singleMacroSlotId: 0, allowDuplication: true,
							loggerString: loggerString.ToString())) {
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
		/// Builds bytes that write the current hardware slot, 1 to 4, into local varLocal. Elite
		/// yields only slots 1 and 2, while Elite2 yields 1 to 4. Any other type returns an empty
		/// array, which callers treat as failure.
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

				// Each header's last two bytes are set to the little-endian length of the block
				// after it. Example: if_condition_L1 is 18 bytes long, so if_condition ends in 18,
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
		/// Adds a single macro that stores the current slot in the global. It returns false if no
		/// read sequence exists or if the macro does not fit within the size limit.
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
								singleMacroSlotId: 0, allowDuplication: true,
								loggerString: "skip")) {
					Tracer.TraceWrite("CompileEliteControllerSlotSwitch: TotalMacroSizeError!");
					return false;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the slot into varLocal, then copies it to varGlobal and ends with a 0 terminator.
		/// The result is empty whenever the read sequence is empty.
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

		public static bool IsVirtualGamepadDigitalButtonValid(GamepadButton button, uint virtualType = 1) {
			return !(GetVirtualGamepadDigitalButtonIndex(button, virtualType) == -1);
		}

		/// <summary>
		/// Callers should check validity first: a -1 result casts to 255.
		/// </summary>
		public static byte GetVirtualGamepadDigitalButton(GamepadButton button, uint virtualType = 1) {
			return (byte)GetVirtualGamepadDigitalButtonIndex(button, virtualType);
		}

		/// <summary>
		/// Maps a button to its virtual gamepad index, or returns -1. Share is rejected for virtual
		/// types 23 and 24, and trackpad click is rejected for type 48. Trackpad click maps to the
		/// same index as Share.
		/// </summary>
		private static int GetVirtualGamepadDigitalButtonIndex(GamepadButton button, uint virtualType = 1) {
			bool valid = false;
			int index = -1;
			switch (button) {
				case GamepadButton.BUTTON_1: index = (int)JALRALIA_GAMEPAD_BUTTON.A_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_2: index = (int)JALRALIA_GAMEPAD_BUTTON.B_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_3: index = (int)JALRALIA_GAMEPAD_BUTTON.X_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_4: index = (int)JALRALIA_GAMEPAD_BUTTON.Y_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_5: index = (int)JALRALIA_GAMEPAD_BUTTON.LEFT_BUMPER; valid = true; break;
				case GamepadButton.BUTTON_6: index = (int)JALRALIA_GAMEPAD_BUTTON.RIGHT_BUMPER; valid = true; break;
				case GamepadButton.BUTTON_7: index = (int)JALRALIA_GAMEPAD_BUTTON.VIEW_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_8: index = (int)JALRALIA_GAMEPAD_BUTTON.MENU_BUTTON; valid = true; break;
				case GamepadButton.BUTTON_9: index = (int)JALRALIA_GAMEPAD_BUTTON.LEFT_THUMB; valid = true; break;
				case GamepadButton.BUTTON_10: index = (int)JALRALIA_GAMEPAD_BUTTON.RIGHT_THUMB; valid = true; break;
				case GamepadButton.BUTTON_11: index = (int)JALRALIA_GAMEPAD_BUTTON.BUTTON_XBOX; valid = true; break;
				case GamepadButton.BUTTON_12: index = (int)JALRALIA_GAMEPAD_BUTTON.BUTTON_SHARE;
					valid = true;
					if (virtualType == 23 || virtualType == 24) {
						valid = false;
					}
					break;
				case GamepadButton.BTN_DPAD_UP: index = (int)JALRALIA_GAMEPAD_BUTTON.DPAD_UP; valid = true; break;
				case GamepadButton.BTN_DPAD_DOWN: index = (int)JALRALIA_GAMEPAD_BUTTON.DPAD_DOWN; valid = true; break;
				case GamepadButton.BTN_DPAD_LEFT: index = (int)JALRALIA_GAMEPAD_BUTTON.DPAD_LEFT; valid = true; break;
				case GamepadButton.BTN_DPAD_RIGHT: index = (int)JALRALIA_GAMEPAD_BUTTON.DPAD_RIGHT; valid = true; break;
				case GamepadButton.BTN_LEFT_TRIGGER: index = (int)JALRALIA_GAMEPAD_BUTTON.LEFT_TRIGGER; valid = true; break;
				case GamepadButton.BTN_RIGHT_TRIGGER: index = (int)JALRALIA_GAMEPAD_BUTTON.RIGHT_TRIGGER; valid = true; break;
				case GamepadButton.BTN_TRACKPAD_1_CLICK: index = (int)JALRALIA_GAMEPAD_BUTTON.BUTTON_SHARE;
					valid = true;
					if (virtualType == 48) {
						valid = false;
					}
					break;
			}
			return (valid) ? index : -1;
		}

		public static bool IsGamepadButtonIndexValid(GamepadButton button, ControllerTypeEnum controllerType, bool isTiltMode, bool onlyHardware = false) {
			return !(GetGamepadButtonIndex(button, controllerType, isTiltMode, onlyHardware) == -1);
		}

		#endregion

	}
}
