/*
 * Compiles slot-switch hotkeys and overlay hotkeys into custom macros that are appended to the
 * controller profile. Both methods turn one button combination into mask condition collections.
 * For each collection they work out which controller each condition belongs to, move buttons on a
 * Joy-Con pair to the half that has them, allocate a virtual global button per condition, and pack
 * four trigger words for AddCustomMacrosToList. They differ in the payload written before the
 * trigger: slot hotkeys carry three disable profile ids and one enable profile id, while overlay
 * hotkeys carry a user command id looked up in REWASD_USER_COMMAND_TABLE. The button index, macro
 * counter, macro index, size error and macro list are passed by ref so their changes persist for
 * the caller, and a false return means a macro could not be added.
 */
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
    /// Emits one macro per condition collection derived from the slot's buttons. It returns false
    /// at the first collection whose macro cannot be added; macros added for earlier collections
    /// stay in slotMacroList.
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
      bool isJoyconPair = MacroCompiler.IsJoyconPair(ref controllerInfos);
      // Slot 0 passes no feature flag, and every other slot passes 64 to AddCustomMacrosToList.
      uint featureFlags = (uint) ((int) slot == 0 ? 0 : 64);
      // The converter takes a list of button lists, so the single slot collection is wrapped in
      // one.
      List<List<AssociatedControllerButton>> associatedControllerList = new List<List<AssociatedControllerButton>>()
      {
        slotAssociatedButtonCollection
      };
      foreach (MaskItemConditionCollection itemConditionCollection in XBUtils.ConvertSlotHotkeyToMaskItemConditionCollectionList(ref associatedControllerList).ToList<MaskItemConditionCollection>())
      {
        List<MaskItemConditionCompiler> maskItemConditions = new MaskItemConditionCompilerCollection(itemConditionCollection).GetRelevantItemsCollection().ToList<MaskItemConditionCompiler>();
        List<ControllerTypeEnum> controllerTypeEnumList;
        List<int> controllerBitmaskList;
        MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditions, out controllerTypeEnumList, out controllerBitmaskList, false, true);
        // Four trigger slots match the four button/mask pairs passed to AddCustomMacrosToList.
        // Unused slots stay 0, and triggerMasks is never written, so every mask passed is 0.
        ushort[] triggerButtons = new ushort[4];
        ushort[] triggerMasks = new ushort[4];
        int conditionIndex = 0;
        // The slot number is traced one-based, so slot 0 appears as "SlotHotkey 1: ".
        string traceText = $"SlotHotkey {(int) slot + 1}: ";
        foreach (MaskItemConditionCompiler itemConditionCompiler in maskItemConditions)
        {
          if (isJoyconPair)
          {
            ControllerTypeEnum controllerType = ((IEnumerable<ControllerProfileInfo>) controllerInfos[0].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
            // On a Joy-Con pair, a button that the first controller's half does not have is moved
            // to the second controller. Its mask becomes 2, so the trace
            // shows index 1.
            if (controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemConditionCompiler.GamepadButton.IsJoyConLeftContainsButton() || controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemConditionCompiler.GamepadButton.IsJoyConRightContainsButton())
            {
              if (conditionIndex < controllerBitmaskList.Count)
              {
                controllerBitmaskList[conditionIndex] = 2;
              }
              if (conditionIndex < controllerTypeEnumList.Count)
              {
                controllerTypeEnumList[conditionIndex] = ((IEnumerable<ControllerProfileInfo>) controllerInfos[1].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              }
            }
          }
          // A " + " separator is added only once traceText has grown past the bare prefix, which
          // means it goes between conditions and never before the first one.
          string currentTraceText = traceText;
          string tracePrefix = $"SlotHotkey {(int) slot + 1}: ";
          if (currentTraceText != tracePrefix)
            traceText += " + ";
          string maskIndicesText = "";
          if (conditionIndex < controllerBitmaskList.Count)
          {
            int controllerBitmask = controllerBitmaskList[conditionIndex];
            // A bitmask of 0 or short.MaxValue (0x7FFF, all fifteen bits set) prints no indices.
            // Otherwise each set bit among the low fifteen is listed, so a bitmask of 5 prints "0
            // 2".
            if (controllerBitmask != 0 && controllerBitmask != (int) short.MaxValue)
            {
              maskIndicesText = "";
              for (int bitIndex = 0; bitIndex < 15; ++bitIndex)
              {
                if (Convert.ToBoolean(controllerBitmaskList[conditionIndex] & 1 << bitIndex))
                {
                  if (!string.IsNullOrEmpty(maskIndicesText))
                    maskIndicesText += " ";
                  maskIndicesText += bitIndex.ToString();
                }
              }
            }
          }
          if (itemConditionCompiler.ControllerFamily.IsGamepad())
          {
            // The running currentVirtualGlobalButtonIndex is shared by ref with the other compile
            // calls that allocate virtual global buttons.
            VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.GamepadButton), (byte) 170, false));
            // Adding 1 makes even index 0 produce a nonzero value, which keeps used slots distinct
            // from unused ones left at 0.
            triggerButtons[conditionIndex] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
            if (conditionIndex < controllerTypeEnumList.Count)
              traceText = $"{traceText}Gamepad [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[conditionIndex])} {maskIndicesText}: {MacroCompiler.GetGamepadButtonDescriptionForTrace(itemConditionCompiler.GamepadButton, controllerTypeEnumList[conditionIndex], itemConditionCompiler.IsTiltMode)}]";
          }
          else if (itemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
          {
            VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.KeyScanCode), (byte) 170, false));
            triggerButtons[conditionIndex] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
            if (conditionIndex < controllerTypeEnumList.Count)
              traceText = $"{traceText}Peripheral [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[conditionIndex])} {maskIndicesText}: 0x{KeyScanCodeV2.GetIndex(itemConditionCompiler.KeyScanCode):X2} - {itemConditionCompiler.KeyScanCode.Description}]";
          }
          // The high bit is set on every filled slot. For example, virtual index 4 becomes 5 |
          // 0x8000 = 0x8005.
          triggerButtons[conditionIndex] |= (ushort) 32768;
          ++conditionIndex;
        }
        Tracer.TraceWrite("CompileSlotManagerProfile: " + traceText, false);
        // The layout is three 3-byte entries, each carrying one disable id low byte first, then
        // one entry carrying the enable id, then a trailing zero. An id of 0x0102 is written as
        // 0x02, 0x01.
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
        // The delay is stored in tens of milliseconds so it fits a byte. A press time of 300 ms
        // gives 30, and any value outside 50–2500 ms keeps the default of 50.
        byte macroDelay = 50;
        if ((int) Constants.SlotHotkeyPressTimeInMs >= 50 && (int) Constants.SlotHotkeyPressTimeInMs <= 2500)
          macroDelay = (byte) ((uint) Constants.SlotHotkeyPressTimeInMs / 10U);
        // Slot macros pass 0 before featureFlags, whereas overlay macros pass 8 and no flags. The
        // trace text is passed along with the macro.
        if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref aDataBefore, ref aDataAfter, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, triggerButtons[0], triggerMasks[0], triggerButtons[1], triggerMasks[1], triggerButtons[2], triggerMasks[2], triggerButtons[3], triggerMasks[3], (byte) 202, macroDelay, (byte) 0, featureFlags, false, traceText))
        {
          Tracer.TraceWrite("SwitchToSlot: TotalMacroSizeError!", false);
          return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Emits one macro per valid, non-duplicate condition collection derived from the overlay
    /// hotkey's buttons, carrying the id of the user command that matches
    /// overlayRewasdHiddenServiceCommand. uniqueMaskConditionsList is supplied and extended by the
    /// caller, so duplicates are detected across calls.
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
      bool isJoyconPair = MacroCompiler.IsJoyconPair(ref controllerInfos);
      List<List<AssociatedControllerButton>> associatedControllerList = new List<List<AssociatedControllerButton>>()
      {
        overlayHotkeyAssociatedButtonCollection.Value
      };
      // The hold button index is the matching controller's position among controllers of its own
      // family, not its position in controllerInfos.
      int overlayHoldButtonIndex = 0;
      byte gamepadCount = 0;
      byte keyboardCount = 0;
      byte mouseCount = 0;
      foreach (ControllerProfileInfoCollection infoCollection in controllerInfos)
      {
        // Collections before the match increment the counter for their family. With controllers
        // [Gamepad, Keyboard, Gamepad(match)], the gamepad count is 1 at the match, so the index
        // is 1.
        if (infoCollection.CalculateID() == overlayHotkeyAssociatedButtonCollection.Key)
        {
          switch (infoCollection.ControllerFamily)
          {
            case ControllerFamily.Gamepad:
              overlayHoldButtonIndex = (int) gamepadCount;
              break;
            case ControllerFamily.Keyboard:
              overlayHoldButtonIndex = (int) keyboardCount;
              break;
            case ControllerFamily.Mouse:
              overlayHoldButtonIndex = (int) mouseCount;
              break;
          }
          // The loop stops at the first match. If no collection matches the key, the index stays
          // 0; families other than these three are not counted.
          break;
        }
        switch (infoCollection.ControllerFamily)
        {
          case ControllerFamily.Gamepad:
            ++gamepadCount;
            break;
          case ControllerFamily.Keyboard:
            ++keyboardCount;
            break;
          case ControllerFamily.Mouse:
            ++mouseCount;
            break;
        }
      }
      foreach (MaskItemConditionCollection itemConditionCollection in XBUtils.ConvertOverlayHotkeyToMaskItemConditionCollectionList((byte) overlayHoldButtonIndex, ref associatedControllerList).ToList<MaskItemConditionCollection>())
      {
        MaskItemConditionCollection maskItemConditionCollection = itemConditionCollection;
        List<MaskItemConditionCompiler> maskItemConditions = new MaskItemConditionCompilerCollection(maskItemConditionCollection).GetRelevantItemsCollection().ToList<MaskItemConditionCompiler>();
        List<ControllerTypeEnum> controllerTypeEnumList;
        List<int> controllerBitmaskList;
        MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditions, out controllerTypeEnumList, out controllerBitmaskList, false, false);
        // Collections that fail validation produce no macro and no trace, and do not cause a false
        // return.
        if (XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeEnumList, controllerBitmaskList))
        {
          ushort[] triggerButtons = new ushort[4];
          ushort[] triggerMasks = new ushort[4];
          int conditionIndex = 0;
          // Unlike the slot trace, this text has no prefix and no separator, so segments for
          // multiple conditions run together.
          string traceText = "";
          foreach (MaskItemConditionCompiler itemConditionCompiler in maskItemConditions)
          {
            if (isJoyconPair)
            {
              ControllerTypeEnum controllerType = ((IEnumerable<ControllerProfileInfo>) controllerInfos[0].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              if (controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !itemConditionCompiler.GamepadButton.IsJoyConLeftContainsButton() || controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !itemConditionCompiler.GamepadButton.IsJoyConRightContainsButton())
              {
                controllerBitmaskList[conditionIndex] = 2;
                controllerTypeEnumList[conditionIndex] = ((IEnumerable<ControllerProfileInfo>) controllerInfos[1].ControllerProfileInfos).Where<ControllerProfileInfo>((Func<ControllerProfileInfo, bool>) (controllerProfileInfos => ControllerTypeExtensions.IsGamepad(controllerProfileInfos.ControllerType))).Select<ControllerProfileInfo, ControllerTypeEnum>((Func<ControllerProfileInfo, ControllerTypeEnum>) (controllerProfileInfos => controllerProfileInfos.ControllerType)).FirstOrDefault<ControllerTypeEnum>();
              }
            }
            string maskIndicesText = "";
            if (controllerBitmaskList[conditionIndex] != 0 && controllerBitmaskList[conditionIndex] != (int) short.MaxValue)
            {
              maskIndicesText = "";
              for (int bitIndex = 0; bitIndex < 15; ++bitIndex)
              {
                if (Convert.ToBoolean(controllerBitmaskList[conditionIndex] & 1 << bitIndex))
                {
                  if (!string.IsNullOrEmpty(maskIndicesText))
                    maskIndicesText += " ";
                  maskIndicesText += bitIndex.ToString();
                }
              }
            }
            if (itemConditionCompiler.ControllerFamily.IsGamepad())
            {
              VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.GamepadButton), (byte) 170, false));
              triggerButtons[conditionIndex] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
              traceText = $"{traceText}Gamepad [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[conditionIndex])} {maskIndicesText}: {MacroCompiler.GetGamepadButtonDescriptionForTrace(itemConditionCompiler.GamepadButton, controllerTypeEnumList[conditionIndex], itemConditionCompiler.IsTiltMode)}]";
            }
            else if (itemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
            {
              VirtualGlobalButton virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort) 32768, new AssociatedControllerButtonCompiler(itemConditionCompiler.KeyScanCode), (byte) 170, false));
              triggerButtons[conditionIndex] = (ushort) ((uint) virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1U);
              traceText = $"{traceText}Peripheral [{ControllerTypeExtensions.GetLetter(controllerTypeEnumList[conditionIndex])} {maskIndicesText}: 0x{KeyScanCodeV2.GetIndex(itemConditionCompiler.KeyScanCode):X2} - {itemConditionCompiler.KeyScanCode.Description}]";
            }
            triggerButtons[conditionIndex] |= (ushort) 32768;
            ++conditionIndex;
          }
          Tracer.TraceWrite("CompileOverlayHotkey: " + traceText, false);
          // The command is found by its hidden service command value. If none matches, the method
          // returns false before any macro is added for this collection.
          BaseRewasdUserCommand rewasdUserCommand = ((IEnumerable<BaseRewasdUserCommand>) BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE).FirstOrDefault<BaseRewasdUserCommand>((Func<BaseRewasdUserCommand, bool>) (x => x is BaseServiceHiddenCommand baseServiceHiddenCommand && baseServiceHiddenCommand.RewasdHiddenServiceCommand == overlayRewasdHiddenServiceCommand));
          if (rewasdUserCommand == null)
          {
            Tracer.TraceWrite($"CompileOverlayHotkey: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! RewasdHiddenServiceCommand {overlayRewasdHiddenServiceCommand}", false);
            return false;
          }
          int commandId = rewasdUserCommand.CommandId;
          // The command id is split low byte first and followed by a zero. An id of 300 gives 210,
          // 44, 1, 0.
          byte[] aDataBefore = new byte[4]
          {
            (byte) 210,
            (byte) (commandId % 256),
            (byte) (commandId / 256),
            (byte) 0
          };
          byte[] aDataAfter = new byte[1];
          byte macroDelay = 50;
          if ((int) Constants.SlotHotkeyPressTimeInMs >= 50 && (int) Constants.SlotHotkeyPressTimeInMs <= 2500)
            macroDelay = (byte) ((uint) Constants.SlotHotkeyPressTimeInMs / 10U);
          // Every processed condition sets the 0x8000 bit, so this test fails only when the
          // collection yielded no conditions.
          if (((IEnumerable<ushort>) triggerButtons).Any<ushort>((Func<ushort, bool>) (x => (int) x != 0)))
          {
            // Two collections count as duplicates when their bit mask wrappers compare equal under
            // Equals(x, true). Later duplicates are skipped and only traced.
            if (uniqueMaskConditionsList.Any<MaskItemBitMaskWrapper>((Func<MaskItemBitMaskWrapper, bool>) (x => maskItemConditionCollection.MaskItemBitMaskWrapper.Equals(x, true))))
            {
              Tracer.TraceWrite("CompileOverlayHotkey: Skip duplicate! " + traceText, false);
            }
            else
            {
              // The wrapper is recorded before the macro is added, so it stays in the list even if
              // AddCustomMacrosToList then fails.
              uniqueMaskConditionsList.Add(maskItemConditionCollection.MaskItemBitMaskWrapper);
              // Overlay macros pass 8 where slot macros pass 0, and they pass no feature flags.
              // The trigger bytes and delay are the same kind as for slot macros.
              if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref aDataBefore, ref aDataAfter, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, triggerButtons[0], triggerMasks[0], triggerButtons[1], triggerMasks[1], triggerButtons[2], triggerMasks[2], triggerButtons[3], triggerMasks[3], (byte) 202, macroDelay, (byte) 8, 0U, false, traceText))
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
