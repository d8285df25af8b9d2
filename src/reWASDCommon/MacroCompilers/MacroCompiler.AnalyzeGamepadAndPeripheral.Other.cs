/*
 * Registers the controller buttons used by complex mask bindings, meaning bindings that fire on a
 * combination of two to four conditions, so that later compilation knows which digital buttons
 * each controller must track. AnalyzeComplexMasks takes each valid, not yet seen mask, works out
 * which controller positions and master controller type each condition targets, and adds a digital
 * button to the ControllerInfo at every targeted position. Along the way it records whether the
 * binding's activators carry a virtual mapping or a jump-to-layer for this layer. The shift
 * variant runs the same pass for a shift layer's mask collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF;
using XBEliteWPF.Application.XBEnv;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ButtonsMapping;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings.Gamepad;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ModeCaps;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Shift;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		public partial class ConfigDataAnalyzer
		{
			/// <summary>
			/// Returns false only when a ControllerInfo cannot be obtained for a targeted position.
			/// Masks that are invalid or duplicates are skipped and do not count as failures.
			/// </summary>
			private bool AnalyzeComplexMasks(ref ControllerProfileInfoCollection[] controllerInfos, MaskItemCollection maskItemCollection, int modeIndex, List<REWASD_CONTROLLER_INFO> fullControllersList = null)
			{
				bool joyConPairedController = MacroCompiler.IsJoyconPair(ref controllerInfos);
				// The ids are indexed by controller position, and the bit loop below reads them as
				// controllerIds[j].
				ulong[] controllerIds = controllerInfos.GetControllerIds(false, fullControllersList);
				List<MaskItemBitMaskWrapper> list = new List<MaskItemBitMaskWrapper>();
				// Masks are handled from four conditions down to two, so single-condition masks
				// never reach this pass.
				for (int i = 4; i > 1; i--)
				{
					foreach (MaskItem item in maskItemCollection.Where((MaskItem x) => (x.MaskConditions.RelevantItemsCount == i) & (x.MaskConditions.RelevantItemsCount > 1) & (x.XBBinding != null)))
					{
						if (!item.IsMaskConditionsValid)
						{
							continue;
						}
						item.MaskConditions.RecalculateBitMask();
						MaskItemBitMaskWrapper mainMaskItemBitMaskWrapper = item.MaskConditions.MaskItemBitMaskWrapper;
						// Items whose recalculated bit mask equals one already handled are
						// skipped. A wrapper is recorded only after all of its conditions have
						// been registered.
						if (list.Exists((MaskItemBitMaskWrapper x) => x.Equals(mainMaskItemBitMaskWrapper)))
						{
							continue;
						}
						List<MaskItemConditionCompiler> list2 = new MaskItemConditionCompilerCollection(item.MaskConditions).GetRelevantItemsCollection().ToList();
						// Fills one master controller type and one controller-index bitmask per
						// condition, both in the same order as list2.
						MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref list2, out var masterControllerTypes, out var controllerIndexes, true);
						if (!XBUtilModel.XBUtils.IsMaskItemConditionsValid(list2, masterControllerTypes, controllerIndexes))
						{
							continue;
						}
						XBBinding xBBinding = item.XBBinding;
						// num is the position of the current condition in list2. It is advanced on
						// both the virtual path and the digital path so that it stays aligned with
						// masterControllerTypes and controllerIndexes.
						int num = 0;
						foreach (MaskItemConditionCompiler item2 in list2)
						{
							bool flag = false;
							if (item2.ControllerFamily.IsGamepad())
							{
								// A condition that is a valid virtual global analog input needs no
								// digital button, so it only advances num.
								flag = MacroCompiler.IsVirtualGlobalAnalogEnumValid(item2.GamepadButton, item2.IsTiltMode);
								// Two kinds of condition are forced back onto the digital path:
								// trackpad 1 directions on a DS4 or DualSense master, and any
								// physical trackpad tap whatever the master type.
								if (masterControllerTypes[num].IsSonyDS4OrDualSense() && item2.ControllerFamily.IsGamepad() && item2.GamepadButton.IsPhysicalTrackPad1Direction() || item2.GamepadButton.IsAnyPhysicalTrackPadTap())
								{
									flag = false;
								}
							}
							if (flag)
							{
								num++;
								continue;
							}
							if (joyConPairedController)
							{
								// On a Joy-Con pair, the side is taken from the first
								// gamepad-typed profile of the first collection.
								ControllerTypeEnum type = controllerInfos[0].ControllerProfileInfos.Where((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType.IsGamepad()).Select((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType).FirstOrDefault();
								if ((type == ControllerTypeEnum.NintendoSwitchJoyConL && !item2.GamepadButton.IsJoyConLeftContainsButton()) || (type == ControllerTypeEnum.NintendoSwitchJoyConR && !item2.GamepadButton.IsJoyConRightContainsButton()))
								{
									// A button the first Joy-Con lacks is redirected to index
									// value 2, which sets only bit 1 in the loop below, and the
									// master type is taken from the second entry.
									controllerIndexes[num] = 2;
									masterControllerTypes[num] = controllerInfos[1].ControllerProfileInfos.Where((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType.IsGamepad()).Select((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType).FirstOrDefault();
								}
							}
							// A bitmask value of 0 or 32767 registers nothing for this condition.
							if (controllerIndexes[num] != 0 && controllerIndexes[num] != 32767)
							{
								// Each set bit j among bits 0 to 14 selects controller position j.
								// For example, a value of 5 (binary 101) registers the button at
								// positions 0 and 2.
								for (int j = 0; j < 15; j++)
								{
									// On a Joy-Con pair, a position is also skipped when its
									// master type is a Joy-Con side that lacks the button.
									if (!Convert.ToBoolean(controllerIndexes[num] & (1 << j)) || (!flag && joyConPairedController && ((masterControllerTypes[num] == ControllerTypeEnum.NintendoSwitchJoyConL && !item2.GamepadButton.IsJoyConLeftContainsButton()) || (masterControllerTypes[num] == ControllerTypeEnum.NintendoSwitchJoyConR && !item2.GamepadButton.IsJoyConRightContainsButton()))))
									{
										continue;
									}
									// The condition's family index goes into the gamepad, keyboard
									// or mouse slot that matches its family, and the other two
									// slots get 0.
									ControllerInfo controllerInfo = MacroCompiler.GetControllerInfo(ref controllerInfos, (byte)j, controllerIds[j], masterControllerTypes[num], item2.ControllerFamily.IsGamepad() ? item2.ControllerFamilyIndex : ((byte)0), item2.ControllerFamily.IsKeyboard() ? item2.ControllerFamilyIndex : ((byte)0), item2.ControllerFamily.IsMouse() ? item2.ControllerFamilyIndex : ((byte)0));
									if (controllerInfo == null)
									{
										// A missing entry aborts the whole pass. Buttons already
										// registered for earlier masks stay in place.
										Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ControllerInfo is NULL", false);
										return false;
									}
									controllerInfo.InitDigitalButton(new AssociatedControllerButtonCompiler(item2.ControllerButton));
									// Finds the entry that InitDigitalButton prepared, matched on
									// gamepad button and on the same KeyScanCode reference.
									ConfigDataDigitalButtonInfo configDataDigitalButtonInfo = controllerInfo.DigitalButtonInfoList.Find((ConfigDataDigitalButtonInfo x) => x.ControllerButton.GamepadButton == item2.ControllerButton.GamepadButton && object.ReferenceEquals(x.ControllerButton.KeyScanCode, item2.ControllerButton.KeyScanCode));
									// The flags are per-layer arrays, so only the slot for
									// modeIndex changes.
									configDataDigitalButtonInfo.MaskVirtualMappingPresent[modeIndex] = xBBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;
									configDataDigitalButtonInfo.MaskJumpToLayerPresent[modeIndex] = xBBinding.IsAnyActivatorJumpToLayerPresent;
								}
							}
							num++;
						}
						list.Add(mainMaskItemBitMaskWrapper);
					}
				}
				return true;
			}

			private bool AnalyzeComplexMasksShiftInternal(ref ControllerProfileInfoCollection[] controllerInfos, MaskItemCollection shiftMaskItemCollection, int modeIndex, List<REWASD_CONTROLLER_INFO> fullControllersList = null)
			{
				// Shift layers get the same analysis, and modeIndex selects the per-layer slot
				// that is written.
				return AnalyzeComplexMasks(ref controllerInfos, shiftMaskItemCollection, modeIndex, fullControllersList);
			}
		}
	}
}
