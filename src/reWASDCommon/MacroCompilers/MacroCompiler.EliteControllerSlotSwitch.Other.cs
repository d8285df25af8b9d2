/*
 * Compiles an overlay hotkey into a slot macro and maps gamepad buttons to virtual button indices.
 * CompileOverlayHotkey finds the hotkey's controller by its ID and turns its buttons into mask
 * conditions. For each valid condition set it packs up to four button values and masks, looks up
 * the hidden service command, and hands the data to AddCustomMacrosToList, which receives the
 * by-ref macro counters and slot list. It returns false only when that command is missing from the
 * command table or the macro cannot be added. The support methods translate GamepadButton values
 * to JALRALIA_GAMEPAD_BUTTON indices, and the validity checks test for -1 as the invalid marker.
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
		/// The Key of overlayHotkeyAssociatedButtonCollection is compared with each controller's
		/// CalculateID, and the Value holds the hotkey's buttons. Returns true both when a macro
		/// was added and when nothing qualified, such as an empty condition list or conditions that
		/// fail validation.
		/// </summary>
		private static bool CompileOverlayHotkey(ref REWASD_CONTROLLER_PROFILE controllerProfile,
										KeyValuePair<string, List<AssociatedControllerButton>> overlayHotkeyAssociatedButtonCollection,
										RewasdHiddenServiceCommand overlayRewasdHiddenServiceCommand,
										ControllerProfileInfoCollection[] controllerInfos,
										ref uint macroCounter, ref uint totalMacroSizeError,
										ref List<byte[]> slotMacroList, ref uint currentMacroIndex) {

			// Read once, before the loop, and used for every condition below.
			bool isJoyconPair = IsJoyconPair(ref controllerInfos);
			int controllerIndex = 0;

			List<List<AssociatedControllerButton>> hotkeyAssociatedButton = new List<List<AssociatedControllerButton>>{ overlayHotkeyAssociatedButtonCollection.Value };

			// Counts controllers of each family that come before the matching one. For example,
			// with [gamepad, keyboard, gamepad(match)] the gamepad count is 1, so controllerIndex
			// becomes 1. If no ID matches, controllerIndex stays 0.
			byte count_Xboxcontrols = 0;
			byte count_PCcontrols = 0;
			byte count_MOUSEcontrols = 0;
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
					// Stop at the first match so that later controllers do not change the counts.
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

			// The hotkey is wrapped in a one-element list because the converter takes a list of
			// button lists.
			var convertedToMaskList =
					XBUtils.ConvertOverlayHotkeyToMaskItemConditionCollectionList((byte)controllerIndex, ref hotkeyAssociatedButton).ToList();
			if (convertedToMaskList.Count > 0) {
				foreach (var itemToAdd in convertedToMaskList) {
					List<MaskItemConditionCompiler> maskItemConditionCompilerList = new MaskItemConditionCompilerCollection(itemToAdd).GetRelevantItemsCollection().ToList();

					// Fills maskControllerType and maskIndex per condition, in the same order as
					// maskItemConditionCompilerList, so count indexes all three together.
					GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditionCompilerList, out var maskControllerType, out var maskIndex, onlyHardware: false);

					// The button values are built only when this check returns true; otherwise the
					// condition set is skipped without making this method fail.
					bool isControllerFamilyCountMoreThanOne = XBUtils.IsMaskItemConditionsValid(maskItemConditionCompilerList, maskControllerType, maskIndex);
					if (isControllerFamilyCountMoreThanOne) {
						// Four entries match the four hotkey/mask pairs that AddCustomMacrosToList
						// takes; unused entries stay 0.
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
								// mask bit 1 and taking the controller type from entry 1.
								if (pairControllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemCondition.GamepadButton.IsJoyConLeftContainsButton() ||
									pairControllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemCondition.GamepadButton.IsJoyConRightContainsButton()) {
									maskIndex[count] = 2;
									maskControllerType[count] = controllerInfos[1].ControllerProfileInfos
										.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => {
										return controllerProfileInfos.ControllerType;
									}).FirstOrDefault();
								}
							}

							string maskIndexLog = "";
							// Lists the set bits 0 to 14 for the trace, for example a mask of 5
							// gives "0 2". A mask of 0, or 32767 with all 15 bits set, leaves the
							// string empty.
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
								// The button index is stored plus one, so index 0 becomes 1.
								hotkeyValue[count] = (ushort)(index + 1);
								loggerString += "Gamepad [" + maskControllerType[count]
									.GetLetter() + " " + maskIndexLog + ": " + GetGamepadButtonDescriptionForTrace((JALRALIA_GAMEPAD_BUTTON)index, maskControllerType[count]) + "]";
							} else if (itemCondition.ControllerFamily.IsKeyboardOrMouse()) {

								// Mouse buttons and keys use different numbering sources, but both
								// are stored directly, with no offset.
								ushort pcIndex = itemCondition.KeyScanCode.IsMouse ?
												 (ushort)KeyScanCodeV2.GetMouseServiceButton(itemCondition.KeyScanCode) :
												 (ushort)KeyScanCodeV2.GetIndex(itemCondition.KeyScanCode);

								hotkeyValue[count] = pcIndex;
								loggerString += "Peripheral [" + maskControllerType[count]
									.GetLetter() + " " + maskIndexLog + ": " + $"0x{pcIndex:X2} - {itemCondition.KeyScanCode.Description}]";
							}

							int indexRaw = maskIndex[count];
							mask[count] = (ushort)(indexRaw);
							// Bit 15 is set on every filled entry, for example 1 becomes 32769.
							// This makes each filled entry nonzero, which the Any check below
							// relies on.
							hotkeyValue[count] |= 1 << 15;

							count++;
						}

						Tracer.TraceWrite($"CompileOverlayHotkey: " + loggerString);

						// create the macro
						var REWASD_USER_COMMAND_TABLE_command = BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE.FirstOrDefault(x => x is BaseServiceHiddenCommand t && t.RewasdHiddenServiceCommand == overlayRewasdHiddenServiceCommand);
						// With no matching hidden command no macro can be built, so the whole
						// compile fails here.
						if (REWASD_USER_COMMAND_TABLE_command == null) {
							Tracer.TraceWrite($"CompileOverlayHotkey: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! RewasdHiddenServiceCommand {overlayRewasdHiddenServiceCommand}", false);
							return false;
						}

						var commandIndex = REWASD_USER_COMMAND_TABLE_command.CommandId;

						// The command id is split into bytes, low byte first; for example, id 300
						// gives 44 and 1.
						byte[] commonFlags = new byte[] {
							210, (byte)( commandIndex % 256), (byte)(commandIndex / 256), 0
						};
						byte[] buttons = new byte[] {
							0x00
						};
						// A SlotHotkeyPressTimeInMs between 50 and 2500 is divided by 10 to fit
						// the byte, so 300 gives 30. Any value outside that range keeps 50.
						byte pressDurationMs = 5 * 10;
						if (Constants.SlotHotkeyPressTimeInMs >= 5 * 10 && Constants.SlotHotkeyPressTimeInMs <= 250 * 10) {
							pressDurationMs = (byte)(Constants.SlotHotkeyPressTimeInMs / 10);
						}
						// False only when no condition was packed, for example when the relevant
						// item list was empty.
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

			// Also reached when no conversion produced a valid condition set.
			return true;
		}

		#endregion

		#region SUPPORT_METHODS

		/// <summary>
		/// True for every button that GetVirtualGamepadDigitalButtonIndex maps to a nonnegative
		/// index.
		/// </summary>
		public static bool IsVirtualGamepadDigitalButtonValid(GamepadButton button, uint virtualType = 1) {
			return !(GetVirtualGamepadDigitalButtonIndex(button, virtualType) == -1);
		}

		/// <summary>
		/// Call IsVirtualGamepadDigitalButtonValid first: an unmapped button gives -1, which this
		/// cast turns into 255 in an unchecked context.
		/// </summary>
		public static byte GetVirtualGamepadDigitalButton(GamepadButton button, uint virtualType = 1) {
			return (byte)GetVirtualGamepadDigitalButtonIndex(button, virtualType);
		}

		/// <summary>
		/// Buttons without a case stay at index -1 and are therefore invalid. Only two cases depend
		/// on virtualType.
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
					// BUTTON_12 is rejected for virtual types 23 and 24.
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
					// BTN_TRACKPAD_1_CLICK shares BUTTON_SHARE's index with BUTTON_12 but is
					// rejected only for virtual type 48, so each button has its own exclusion
					// list.
					if (virtualType == 48) {
						valid = false;
					}
					break;
			}
			// valid is false in two situations: when a case rejected the virtual type, and when no
			// case matched. Either way the result is -1.
			return (valid) ? index : -1;
		}

		/// <summary>
		/// Uses the same -1 convention through GetGamepadButtonIndex, passing along the tilt mode
		/// and onlyHardware.
		/// </summary>
		public static bool IsGamepadButtonIndexValid(GamepadButton button, ControllerTypeEnum controllerType, bool isTiltMode, bool onlyHardware = false) {
			return !(GetGamepadButtonIndex(button, controllerType, isTiltMode, onlyHardware) == -1);
		}
	}
}
