using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers;

public static partial class MacroCompiler
{
    /// <summary>
    /// Builds one macro per condition collection derived from the slot hotkey. Each macro disables
    /// three profile IDs and enables one when its button combination is held. Returns false on the
    /// first size error. Macros added by earlier iterations are not removed here.
    /// </summary>
    private static bool CompileSlotHotkey(
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      Slot slot,
      ushort enableProfileId,
      ushort disableProfileId1,
      ushort disableProfileId2,
      ushort disableProfileId3,
      List<AssociatedControllerButton> slotAssociatedButtonCollection,
      ControllerProfileInfoCollection[] controllerInfos,
      ref uint currentVirtualGlobalButtonIndex,
      ref VirtualGlobalButtons virtualGlobalButtons,
      ref uint macroCounter,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex)
    {
      bool flag1 = MacroCompiler.IsJoyconPair(ref controllerInfos);
      uint num1 = (uint) ((int) slot == 0 ? 0 : 64);
      List<List<AssociatedControllerButton>> associatedControllerList = new List<List<AssociatedControllerButton>>()
      {
        slotAssociatedButtonCollection
      };
      foreach (MaskItemConditionCollection itemConditionCollection in XBUtils.ConvertSlotHotkeyToMaskItemConditionCollectionList(ref associatedControllerList).ToList<MaskItemConditionCollection>())
      {
        List<MaskItemConditionCompiler> list = new MaskItemConditionCompilerCollection(itemConditionCollection).GetRelevantItemsCollection().ToList<MaskItemConditionCompiler>();
        List<ControllerTypeEnum> controllerTypeEnumList;
        List<int> intList;
        MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref list, out controllerTypeEnumList, out intList, false, true);
        // These hold one entry per condition, so a combination can have at most four. A fifth
        // condition would index past the end and throw.
        ushort[] numArray1 = new ushort[4];
        ushort[] numArray2 = new ushort[4];
        int index1 = 0;
        // Slots are shown 1-based in the trace.
        string text1 = $"SlotHotkey {(int) slot + 1}: ";
        foreach (MaskItemConditionCompiler itemConditionCompiler in list)
        {
          if (flag1)
          {
            ControllerTypeEnum controllerType = ((IEnumerable<ControllerProfileInfo>) controllerInfos[0].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
            // On a Joy-Con pair, a button that the first controller's half does not have is moved
            // to the second controller. Its mask becomes 2, so the trace
            // shows index 1.
            if (controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemConditionCompiler.GamepadButton.IsJoyConLeftContainsButton() || controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemConditionCompiler.GamepadButton.IsJoyConRightContainsButton())
            {
              if (index1 < intList.Count)
              {
                intList[index1] = 2;
              }
              if (index1 < controllerTypeEnumList.Count)
              {
                controllerTypeEnumList[index1] = ((IEnumerable<ControllerProfileInfo>) controllerInfos[1].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              }
            }
          }
          string text2 = text1;
          string str1 = $"SlotHotkey {(int) slot + 1}: ";
          // The text differs from its prefix only after the first condition, so " + " separates
          // conditions without leading the list.
          if (text2 != str1)
            text1 += " + ";
          string str2 = "";
          if (index1 < intList.Count)
          {
            int num2 = intList[index1];
            // Masks use bits 0 to 14. Both 0 and short.MaxValue (all 15 bits set) skip the index
            // list, so indices appear only for a partial mask. For example, a mask of 5 traces as
            // "0 2".
            if (num2 != 0 && num2 != (int) short.MaxValue)
            {
              str2 = "";
              for (int index2 = 0; index2 < 15; ++index2)
              {
                if (Convert.ToBoolean(intList[index1] & 1 << index2))
                {
                  if (!string.IsNullOrEmpty(str2))
                    str2 += " ";
                  str2 += index2.ToString();
                }
              }
            }
          }
          if (itemConditionCompiler.ControllerFamily.IsGamepad())
          {
            VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.GamepadButton), (byte) 170, false));
            // One is added so that a real index of 0 stays distinct from an unused entry, which
            // remains 0.
            numArray1[index1] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
            if (index1 < controllerTypeEnumList.Count)
              text1 = $"{text1}Gamepad [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[index1])} {str2}: {MacroCompiler.GetGamepadButtonDescriptionForTrace(itemConditionCompiler.GamepadButton, controllerTypeEnumList[index1], itemConditionCompiler.IsTiltMode)}]";
          }
          else if (itemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
          {
            VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.KeyScanCode), (byte) 170, false));
            numArray1[index1] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
            if (index1 < controllerTypeEnumList.Count)
              text1 = $"{text1}Peripheral [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[index1])} {str2}: 0x{KeyScanCodeV2.GetIndex(itemConditionCompiler.KeyScanCode):X2} - {itemConditionCompiler.KeyScanCode.Description}]";
          }
          // The top bit is set on every compiled condition whatever its family, so an entry is
          // non-zero exactly when a condition filled it.
          numArray1[index1] |= (ushort) 32768;
          ++index1;
        }
        Tracer.TraceWrite("CompileSlotManagerProfile: " + text1, false);
        // Each profile ID goes in low byte first, then high byte, after its one-byte tag. For
        // example, ID 0x0102 is written as 0x02, 0x01. The trailing 0 ends the sequence.
        byte[] aDataBefore = new byte[13]
        {
          (byte) 231,
          (byte) ((uint) disableProfileId1 & (uint) byte.MaxValue),
          (byte) ((int) disableProfileId1 >> 8 & (int) byte.MaxValue),
          (byte) 231,
          (byte) ((uint) disableProfileId2 & (uint) byte.MaxValue),
          (byte) ((int) disableProfileId2 >> 8 & (int) byte.MaxValue),
          (byte) 231,
          (byte) ((uint) disableProfileId3 & (uint) byte.MaxValue),
          (byte) ((int) disableProfileId3 >> 8 & (int) byte.MaxValue),
          (byte) 230,
          (byte) ((uint) enableProfileId & (uint) byte.MaxValue),
          (byte) ((int) enableProfileId >> 8 & (int) byte.MaxValue),
          (byte) 0
        };
        byte[] aDataAfter = new byte[1];
        byte num3 = 50;
        // The bounds keep the quotient inside a byte: 50 ms gives 5 and 2500 ms gives 250, and 300
        // ms would give 30. A setting outside the range falls back to 50, the same value that 500
        // ms would produce.
        if ((int) Constants.SlotHotkeyPressTimeInMs >= 50 && (int) Constants.SlotHotkeyPressTimeInMs <= 2500)
          num3 = (byte) ((uint) Constants.SlotHotkeyPressTimeInMs / 10U);
        if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref aDataBefore, ref aDataAfter, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, numArray1[0], numArray2[0], numArray1[1], numArray2[1], numArray1[2], numArray2[2], numArray1[3], numArray2[3], (byte) 202, num3, (byte) 0, num1, false, text1))
        {
          Tracer.TraceWrite("SwitchToSlot: TotalMacroSizeError!", false);
          return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Builds a macro that sends the hidden service command for the overlay when the hotkey
    /// combination is held. Collections whose conditions fail validation are skipped without a
    /// trace. Returns false if the command is not in the table or a macro does not fit.
    /// </summary>
    private static bool CompileOverlayHotkey(
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      KeyValuePair<string, List<AssociatedControllerButton>> overlayHotkeyAssociatedButtonCollection,
      RewasdHiddenServiceCommand overlayRewasdHiddenServiceCommand,
      ControllerProfileInfoCollection[] controllerInfos,
      ref uint currentVirtualGlobalButtonIndex,
      ref VirtualGlobalButtons virtualGlobalButtons,
      ref uint macroCounter,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex,
      List<MaskItemBitMaskWrapper> uniqueMaskConditionsList)
    {
      bool flag1 = MacroCompiler.IsJoyconPair(ref controllerInfos);
      List<List<AssociatedControllerButton>> associatedControllerList = new List<List<AssociatedControllerButton>>()
      {
        overlayHotkeyAssociatedButtonCollection.Value
      };
      int overlayHoldButtonIndex = 0;
      byte num1 = 0;
      byte num2 = 0;
      byte num3 = 0;
      foreach (ControllerProfileInfoCollection infoCollection in controllerInfos)
      {
        // The hotkey's key is compared with each controller collection's calculated ID to find
        // which controller owns the hotkey.
        if (infoCollection.CalculateID() == overlayHotkeyAssociatedButtonCollection.Key)
        {
          switch (infoCollection.ControllerFamily)
          {
            case ControllerFamily.Gamepad:
              overlayHoldButtonIndex = (int) num1;
              break;
            case ControllerFamily.Keyboard:
              overlayHoldButtonIndex = (int) num2;
              break;
            case ControllerFamily.Mouse:
              overlayHoldButtonIndex = (int) num3;
              break;
          }
          // This break leaves the foreach, while the breaks inside the switch only leave the
          // switch. The counters therefore stop at the matching controller and hold how many
          // controllers of the same family come before it. For example, with Gamepad, Keyboard and
          // then the matching Gamepad, the result is 1. If no ID matches, the index stays 0.
          break;
        }
        switch (infoCollection.ControllerFamily)
        {
          case ControllerFamily.Gamepad:
            ++num1;
            break;
          case ControllerFamily.Keyboard:
            ++num2;
            break;
          case ControllerFamily.Mouse:
            ++num3;
            break;
        }
      }
      foreach (MaskItemConditionCollection itemConditionCollection in XBUtils.ConvertOverlayHotkeyToMaskItemConditionCollectionList((byte) overlayHoldButtonIndex, ref associatedControllerList).ToList<MaskItemConditionCollection>())
      {
        MaskItemConditionCollection maskItemConditionCollection = itemConditionCollection;
        List<MaskItemConditionCompiler> list = new MaskItemConditionCompilerCollection(maskItemConditionCollection).GetRelevantItemsCollection().ToList<MaskItemConditionCompiler>();
        List<ControllerTypeEnum> controllerTypeEnumList;
        List<int> intList;
        MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref list, out controllerTypeEnumList, out intList, false, false);
        if (XBUtils.IsMaskItemConditionsValid(list, controllerTypeEnumList, intList))
        {
          ushort[] numArray1 = new ushort[4];
          ushort[] numArray2 = new ushort[4];
          int index1 = 0;
          string str1 = "";
          foreach (MaskItemConditionCompiler itemConditionCompiler in list)
          {
            if (flag1)
            {
              ControllerTypeEnum controllerType = ((IEnumerable<ControllerProfileInfo>) controllerInfos[0].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              if (controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemConditionCompiler.GamepadButton.IsJoyConLeftContainsButton() || controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemConditionCompiler.GamepadButton.IsJoyConRightContainsButton())
              {
                intList[index1] = 2;
                controllerTypeEnumList[index1] = ((IEnumerable<ControllerProfileInfo>) controllerInfos[1].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              }
            }
            string str2 = "";
            if (intList[index1] != 0 && intList[index1] != (int) short.MaxValue)
            {
              str2 = "";
              for (int index2 = 0; index2 < 15; ++index2)
              {
                if (Convert.ToBoolean(intList[index1] & 1 << index2))
                {
                  if (!string.IsNullOrEmpty(str2))
                    str2 += " ";
                  str2 += index2.ToString();
                }
              }
            }
            if (itemConditionCompiler.ControllerFamily.IsGamepad())
            {
              VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.GamepadButton), (byte) 170, false));
              numArray1[index1] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
              str1 = $"{str1}Gamepad [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[index1])} {str2}: {MacroCompiler.GetGamepadButtonDescriptionForTrace(itemConditionCompiler.GamepadButton, controllerTypeEnumList[index1], itemConditionCompiler.IsTiltMode)}]";
            }
            else if (itemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
            {
              VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.KeyScanCode), (byte) 170, false));
              numArray1[index1] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
              str1 = $"{str1}Peripheral [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[index1])} {str2}: 0x{KeyScanCodeV2.GetIndex(itemConditionCompiler.KeyScanCode):X2} - {itemConditionCompiler.KeyScanCode.Description}]";
            }
            numArray1[index1] |= (ushort) 32768;
            ++index1;
          }
          Tracer.TraceWrite("CompileOverlayHotkey: " + str1, false);
          BaseRewasdUserCommand rewasdUserCommand = ((IEnumerable<BaseRewasdUserCommand>) BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE).FirstOrDefault<BaseRewasdUserCommand>((Func<BaseRewasdUserCommand, bool>) (x => x is BaseServiceHiddenCommand baseServiceHiddenCommand && baseServiceHiddenCommand.RewasdHiddenServiceCommand == overlayRewasdHiddenServiceCommand));
          // A missing table entry stops the whole compile rather than skipping this one
          // collection.
          if (rewasdUserCommand == null)
          {
            Tracer.TraceWrite($"CompileOverlayHotkey: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! RewasdHiddenServiceCommand {overlayRewasdHiddenServiceCommand}", false);
            return false;
          }
          int commandId = rewasdUserCommand.CommandId;
          // The command ID goes in low byte first. For example, 300 is written as 44, 1. IDs above
          // 65535 would not fit in the two bytes.
          byte[] aDataBefore = new byte[4]
          {
            (byte) 210,
            (byte) (commandId % 256),
            (byte) (commandId / 256),
            (byte) 0
          };
          byte[] aDataAfter = new byte[1];
          byte num4 = 50;
          if ((int) Constants.SlotHotkeyPressTimeInMs >= 50 && (int) Constants.SlotHotkeyPressTimeInMs <= 2500)
            num4 = (byte) ((uint) Constants.SlotHotkeyPressTimeInMs / 10U);
          // Because of the top bit, this is false only when the condition list was empty, and then
          // no macro is added.
          if (((IEnumerable<ushort>) numArray1).Any<ushort>((Func<ushort, bool>) (x => (int) x != 0)))
          {
            // The list belongs to the caller and is shared across calls, so a combination already
            // compiled under an equal mask is only traced and skipped. The method still returns
            // true in that case.
            if (uniqueMaskConditionsList.Any<MaskItemBitMaskWrapper>((Func<MaskItemBitMaskWrapper, bool>) (x => maskItemConditionCollection.MaskItemBitMaskWrapper.Equals(x, true))))
            {
              Tracer.TraceWrite("CompileOverlayHotkey: Skip duplicate! " + str1, false);
            }
            else
            {
              // The mask is recorded before compiling. A later failure returns false anyway, so
              // the list is not reverted.
              uniqueMaskConditionsList.Add(maskItemConditionCollection.MaskItemBitMaskWrapper);
              if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref aDataBefore, ref aDataAfter, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, numArray1[0], numArray2[0], numArray1[1], numArray2[1], numArray1[2], numArray2[2], numArray1[3], numArray2[3], (byte) 202, num4, (byte) 8, 0U, false, str1))
              {
                Tracer.TraceWrite("CompileOverlayHotkey: TotalMacroSizeError!", false);
                return false;
              }
            }
          }
        }
      }
      return true;
    }
}
