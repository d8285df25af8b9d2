/*
 * Builds three looping byte macros that drive virtual global analog buttons for one controller.
 * The first covers sticks and gyro or tilt across every layer, the second the two analog triggers,
 * and the third the DS3 pressure-sensitive buttons. Each method gathers byte blocks into a list,
 * then appends a closing block and a backward jump whose offset spans the whole macro. It flattens
 * the list and hands the result to AddCustomMacrosToList. The counters for virtual button index,
 * macro count, macro index and size error are shared by reference with every helper call, so
 * reordering calls changes the values each later call sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
namespace reWASDCommon.MacroCompilers
{
  public static partial class MacroCompiler
  {
    /// <summary>
    /// Compiles the stick and gyro manager macro. For each layer from 0 to layerTotal - 1 it
    /// requests that layer's virtual buttons, emits a four-block layer section and sorts the layer
    /// into lists by how its sticks are handled. After the loop each list becomes one or more
    /// special-mode blocks, followed by the loop tail. Returns false if any requested button is
    /// null or invalid, or if the macro cannot be registered. remap must hold a row for
    /// controllerIndex with at least layerTotal columns.
    /// </summary>
    private static bool CompileGamepadSticksAndGyroVirtualGlobalButtonManager(
      int layerTotal,
      ref uint currentVirtualGlobalButtonIndex,
      MainXBBindingCollection bindingCollection,
      ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons,
      ControllerTypeEnum controllerType,
      byte controllerIndex,
      ref JALRALIA_KERNEL_REMAP[,] remap,
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      ref uint macroCounter,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex)
    {
      // One bit for this controller: controllerIndex 3 gives binary 1000, which is 8. Only indices
      // 0 to 15 fit in the 16-bit mask.
      ushort controllerIndexBitmask = (ushort) (1 << (int) controllerIndex);
      // Ordered blocks of the final macro; the order they are added here is the byte order that
      // gets registered.
      List<byte[]> macroParts = new List<byte[]>();
      // Layer indices collected per category during the loop. After the loop each list is passed
      // to CompileSpecialModeVirtualGlobalAnalogButton, and each diagonal list is passed four
      // times, once per direction.
      List<int> leftStickLayers = new List<int>();
      List<int> rightStickLayers = new List<int>();
      List<int> leftStickDiagonalLayers = new List<int>();
      List<int> rightStickDiagonalLayers = new List<int>();
      List<int> leftStickInheritLayers = new List<int>();
      List<int> rightStickInheritLayers = new List<int>();
      List<int> additionalStickInheritLayers = new List<int>();
      List<int> leftFlickStickLayers = new List<int>();
      List<int> rightFlickStickLayers = new List<int>();
      List<int> additionalFlickStickLayers = new List<int>();
      // Tilt versus gyro mode is read from the main collection only and applies to every layer.
      bool isTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
      List<MacroCompiler.VirtualGlobalAnalogButton> globalAnalogButtonList = new List<MacroCompiler.VirtualGlobalAnalogButton>();
      // True if the main collection or any shift collection maps a gyro direction virtually. When
      // true, a gyro or tilt button is requested and emitted for every layer, not only for the
      // layers that map it.
      bool isGyroVirtualMappingPresent = bindingCollection.GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent || ((IEnumerable<ShiftXBBindingCollection>) bindingCollection.ShiftXBBindingCollections).Any<ShiftXBBindingCollection>((Func<ShiftXBBindingCollection, bool>) (col => col.GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent));
      // When set, each layer gets a third stick button, and the additional-stick blocks are
      // emitted after the loop.
      bool isFlydigiApex2 = controllerType.IsFlydigiApex2();
      for (int index = 0; index < layerTotal; ++index)
      {
        // Reused per layer, so it holds only this layer's buttons, which the reset block is built
        // from.
        globalAnalogButtonList.Clear();
        // Buttons are requested in a fixed order per layer: left, right, then additional and gyro
        // when enabled. Each request passes the shared index counter by reference and the layer
        // number cast to a byte.
        MacroCompiler.VirtualGlobalAnalogButton leftStickButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStick, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton rightStickButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStick, (byte) index, true);
        // A missing or invalid button aborts the whole compile. Blocks built for earlier layers
        // are discarded, but ref arguments already passed may hold changed values.
        if (leftStickButton == null || !leftStickButton.IsValid() || rightStickButton == null || !rightStickButton.IsValid())
        {
          Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalButton failed");
          return false;
        }
        globalAnalogButtonList.Add(leftStickButton);
        globalAnalogButtonList.Add(rightStickButton);
        MacroCompiler.VirtualGlobalAnalogButton additionalStickButton = (MacroCompiler.VirtualGlobalAnalogButton) null;
        // additionalStickButton stays null unless this flag is set; later uses sit behind the same
        // flag.
        if (isFlydigiApex2)
        {
          additionalStickButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStick, (byte) index, true);
          if (additionalStickButton == null || !additionalStickButton.IsValid())
          {
            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalButton failed");
            return false;
          }
          globalAnalogButtonList.Add(additionalStickButton);
        }
        MacroCompiler.VirtualGlobalAnalogButton gyroButton = (MacroCompiler.VirtualGlobalAnalogButton) null;
        // gyroButton stays null unless this flag is set; both later uses are guarded by it.
        if (isGyroVirtualMappingPresent)
        {
          // Only one of tilt or gyro is requested per layer, selected by isTiltMode.
          gyroButton = isTiltMode ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.Tilt, (byte) index, true) : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.Gyro, (byte) index, true);
          if (gyroButton == null || !gyroButton.IsValid())
          {
            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalButton failed");
            return false;
          }
          globalAnalogButtonList.Add(gyroButton);
        }
        // Each layer gets a four-block section: layerHeader, layerSelector, resetBlock and
        // layerButtons. The last two bytes of each of the first three start as zeros and are later
        // filled with the little-endian length of the block that follows it.
        byte[] layerHeader = new byte[5] { (byte) 208, (byte) 10, (byte) 0, (byte) 0, (byte) 0 };
        // The third byte carries the layer number, so layers are held in a single byte.
        byte[] layerSelector = new byte[5]{ (byte) 208, (byte) 1, (byte) index, (byte) 0, (byte) 0 };
        // Reset bytes for this layer's buttons, followed by a three-byte tail whose zero pair
        // later receives the length of layerButtons.
        byte[] resetBlock = ((IEnumerable<byte[]>) new byte[2][]
        {
          MacroCompiler.CompileVirtualGlobalAnalogButtonReset(ref globalAnalogButtonList),
          new byte[3]{ (byte) 6, (byte) 0, (byte) 0 }
        }).SelectMany<byte[], byte>((Func<byte[], IEnumerable<byte>>) (x => (IEnumerable<byte>) x)).ToArray<byte>();
        // Layer 0 is checked against the main group with a null shift group. Layer k uses
        // ShiftXBBindingCollections[k-1] when it exists, otherwise null. When the helper reports
        // conversion, the layer joins either the diagonal list or the plain left-stick list.
        if (MacroCompiler.IsVirtualStickConvertToVirtual(index, remap[(int) controllerIndex, index].Gamepad.LeftStickX, remap[(int) controllerIndex, index].Gamepad.LeftStickY, bindingCollection.LeftStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].LeftStickDirectionalGroup : null))
        {
          // For shift layers in range the diagonal setting comes from the shift group; otherwise
          // it comes from the main group.
          bool isDiagonalDirections = (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].LeftStickDirectionalGroup : bindingCollection.LeftStickDirectionalGroup).IsDiagonalDirections;
          // IsSNES controllers always land in the plain list, never the diagonal one.
          if (controllerType.IsSNES())
            isDiagonalDirections = false;
          if (!isDiagonalDirections)
            leftStickLayers.Add(index);
          else
            leftStickDiagonalLayers.Add(index);
        }
        // Same classification for the right stick, skipped entirely when IsSteam returns true.
        if (!controllerType.IsSteam() && MacroCompiler.IsVirtualStickConvertToVirtual(index, remap[(int) controllerIndex, index].Gamepad.RightStickX, remap[(int) controllerIndex, index].Gamepad.RightStickY, bindingCollection.RightStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].RightStickDirectionalGroup : null))
        {
          bool isDiagonalDirections = (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].RightStickDirectionalGroup : bindingCollection.RightStickDirectionalGroup).IsDiagonalDirections;
          if (controllerType.IsSNES())
            isDiagonalDirections = false;
          if (!isDiagonalDirections)
            rightStickLayers.Add(index);
          else
            rightStickDiagonalLayers.Add(index);
        }
        // Layers whose left stick inherits from the main layer. The shift group argument is chosen
        // by the same index rule as above.
        if (MacroCompiler.IsVirtualStickInheritFromMainToShift(controllerType, index, bindingCollection.LeftStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].LeftStickDirectionalGroup : null))
        {
          leftStickInheritLayers.Add(index);
        }
        if (!controllerType.IsSteam() && MacroCompiler.IsVirtualStickInheritFromMainToShift(controllerType, index, bindingCollection.RightStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].RightStickDirectionalGroup : null))
        {
          rightStickInheritLayers.Add(index);
        }
        // This check runs for every controller type, but its list is compiled after the loop only
        // when isFlydigiApex2 is set.
        if (MacroCompiler.IsVirtualStickInheritFromMainToShift(controllerType, index, bindingCollection.AdditionalStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].AdditionalStickDirectionalGroup : null))
        {
          additionalStickInheritLayers.Add(index);
        }
        // When the helper reports inheritance, the main group's flick binding decides membership.
        // Otherwise the shift layer's own group decides, which needs a shift collection for that
        // layer. Example: layer 2 with no inheritance and ShiftXBBindingCollections[1] bound to
        // flick goes into leftFlickStickLayers.
        if (MacroCompiler.IsFlickStickInheritFromMainToShift(controllerType, index, bindingCollection.LeftStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].LeftStickDirectionalGroup : null))
        {
          if (bindingCollection.LeftStickDirectionalGroup.IsBoundToFlickStick)
          {
            leftFlickStickLayers.Add(index);
          }
        }
        else if (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count && bindingCollection.ShiftXBBindingCollections[index - 1].LeftStickDirectionalGroup.IsBoundToFlickStick)
        {
          leftFlickStickLayers.Add(index);
        }
        // Right-stick flick handling is skipped when IsSteam returns true, as is the rest of the
        // right stick.
        if (!controllerType.IsSteam())
        {
          if (MacroCompiler.IsFlickStickInheritFromMainToShift(controllerType, index, bindingCollection.RightStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].RightStickDirectionalGroup : null))
          {
            // On this path the layer is also recorded in rightStickInheritLayers, which the
            // left-stick flick path does not do.
            rightStickInheritLayers.Add(index);
            if (bindingCollection.RightStickDirectionalGroup.IsBoundToFlickStick)
            {
              rightFlickStickLayers.Add(index);
            }
          }
          else if (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count && bindingCollection.ShiftXBBindingCollections[index - 1].RightStickDirectionalGroup.IsBoundToFlickStick)
          {
            rightFlickStickLayers.Add(index);
          }
        }
        // Inheritance here also records the layer in additionalStickInheritLayers. Flick
        // membership for the additional stick additionally requires isFlydigiApex2.
        if (MacroCompiler.IsFlickStickInheritFromMainToShift(controllerType, index, bindingCollection.AdditionalStickDirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].AdditionalStickDirectionalGroup : null))
        {
          additionalStickInheritLayers.Add(index);
          if (isFlydigiApex2 && bindingCollection.AdditionalStickDirectionalGroup.IsBoundToFlickStick)
          {
            additionalFlickStickLayers.Add(index);
          }
        }
        else if (isFlydigiApex2 && index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count && bindingCollection.ShiftXBBindingCollections[index - 1].AdditionalStickDirectionalGroup.IsBoundToFlickStick)
        {
          additionalFlickStickLayers.Add(index);
        }
        // Per-layer button blocks, each five bytes, with the virtual button index split
        // little-endian into the last two bytes. For example, index 300 becomes 44, 1.
        List<byte[]> layerButtonParts = new List<byte[]>();
        layerButtonParts.Add(new byte[5]
        {
          (byte) 90,
          (byte) 0,
          (byte) 0,
          (byte) ((int) leftStickButton.VirtualGlobalButtonIndex % 256),
          (byte) ((int) leftStickButton.VirtualGlobalButtonIndex / 256)
        });
        layerButtonParts.Add(new byte[5]
        {
          (byte) 90,
          (byte) 0,
          (byte) 0,
          (byte) ((int) rightStickButton.VirtualGlobalButtonIndex % 256),
          (byte) ((int) rightStickButton.VirtualGlobalButtonIndex / 256)
        });
        // additionalStickButton is non-null here because the same flag requested and validated it.
        if (isFlydigiApex2)
        {
          layerButtonParts.Add(new byte[5]
          {
            (byte) 90,
            (byte) 0,
            (byte) 0,
            (byte) ((int) additionalStickButton.VirtualGlobalButtonIndex % 256),
            (byte) ((int) additionalStickButton.VirtualGlobalButtonIndex / 256)
          });
        }
        if (isGyroVirtualMappingPresent)
        {
          // In tilt mode a 20-byte block comes first. It carries the controller mask in bytes 1–2,
          // XLow in bytes 11–12 and the gyro button index in bytes 18–19, each little-endian. A
          // fixed three-byte block follows it.
          if (isTiltMode)
          {
            layerButtonParts.Add(new byte[20]
            {
              (byte) 44,
              (byte) ((int) controllerIndexBitmask % 256),
              (byte) ((int) controllerIndexBitmask / 256),
              (byte) 83,
              (byte) 84,
              (byte) 222,
              (byte) 83,
              (byte) 84,
              (byte) 82,
              (byte) 170,
              (byte) 82,
              (byte) ((int) bindingCollection.GyroTiltDirectionalGroup.XLow % 256),
              (byte) ((uint) bindingCollection.GyroTiltDirectionalGroup.XLow / 256U),
              (byte) 8,
              (byte) 0,
              (byte) 91,
              (byte) 0,
              (byte) 0,
              (byte) ((int) gyroButton.VirtualGlobalButtonIndex % 256),
              (byte) ((int) gyroButton.VirtualGlobalButtonIndex / 256)
            });
            layerButtonParts.Add(new byte[3]{ (byte) 6, (byte) 5, (byte) 0 });
          }
          // Emitted in both tilt and gyro modes, after the tilt blocks when present.
          layerButtonParts.Add(new byte[5]
          {
            (byte) 90,
            (byte) 0,
            (byte) 0,
            (byte) ((int) gyroButton.VirtualGlobalButtonIndex % 256),
            (byte) ((int) gyroButton.VirtualGlobalButtonIndex / 256)
          });
        }
        // Example length: two sticks only give 10 bytes. Adding a tilt gyro gives 5 + 5 + 20 + 3 +
        // 5 = 38.
        byte[] layerButtons = layerButtonParts.SelectMany<byte[], byte>((Func<byte[], IEnumerable<byte>>) (x => (IEnumerable<byte>) x)).ToArray<byte>();
        // Lengths are patched only once every block is final, since patching earlier would write
        // stale sizes. layerHeader always gets 5, 0 because layerSelector is five bytes. With 10
        // bytes of buttons, the reset tail becomes 6, 10, 0.
        layerHeader[layerHeader.Length - 2] = (byte) (layerSelector.Length % 256);
        layerHeader[layerHeader.Length - 1] = (byte) (layerSelector.Length / 256);
        layerSelector[layerSelector.Length - 2] = (byte) (resetBlock.Length % 256);
        layerSelector[layerSelector.Length - 1] = (byte) (resetBlock.Length / 256);
        resetBlock[resetBlock.Length - 2] = (byte) (layerButtons.Length % 256);
        resetBlock[resetBlock.Length - 1] = (byte) (layerButtons.Length / 256);
        // Sections are appended per layer, so layer 0's section comes first in the macro.
        macroParts.Add(layerHeader);
        macroParts.Add(layerSelector);
        macroParts.Add(resetBlock);
        macroParts.Add(layerButtons);
      }
      // The plain and inherit lists for the left stick are compiled even when empty. Flick and
      // diagonal blocks are added only for non-empty lists. The last byte argument differs by list
      // kind and is passed through unchanged.
      macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStick, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickLayers, (byte) 30));
      macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStick, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickInheritLayers, (byte) 50));
      if (leftFlickStickLayers.Count > 0)
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStick, ref virtualGlobalButtons, controllerIndexBitmask, ref leftFlickStickLayers, (byte) 40));
      if (leftStickDiagonalLayers.Count > 0)
      {
        // A diagonal layer set produces four blocks, one per direction, all sharing the same list
        // and mode byte.
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickUp, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickDiagonalLayers, (byte) 30));
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickDown, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickDiagonalLayers, (byte) 30));
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickLeft, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickDiagonalLayers, (byte) 30));
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftStickRight, ref virtualGlobalButtons, controllerIndexBitmask, ref leftStickDiagonalLayers, (byte) 30));
      }
      // Right-stick blocks are omitted when IsSteam returns true, matching the loop, which left
      // these lists empty in that case.
      if (!controllerType.IsSteam())
      {
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStick, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickLayers, (byte) 30));
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStick, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickInheritLayers, (byte) 50));
        if (rightFlickStickLayers.Count > 0)
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStick, ref virtualGlobalButtons, controllerIndexBitmask, ref rightFlickStickLayers, (byte) 40));
        if (rightStickDiagonalLayers.Count > 0)
        {
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickUp, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickDiagonalLayers, (byte) 30));
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickDown, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickDiagonalLayers, (byte) 30));
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickLeft, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickDiagonalLayers, (byte) 30));
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightStickRight, ref virtualGlobalButtons, controllerIndexBitmask, ref rightStickDiagonalLayers, (byte) 30));
        }
      }
      // Additional-stick blocks appear only when isFlydigiApex2 is set. Any layers collected in
      // its inherit list otherwise are not used.
      if (isFlydigiApex2)
      {
        macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStick, ref virtualGlobalButtons, controllerIndexBitmask, ref additionalStickInheritLayers, (byte) 50));
        if (additionalFlickStickLayers.Count > 0)
          macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.AdditionalStick, ref virtualGlobalButtons, controllerIndexBitmask, ref additionalFlickStickLayers, (byte) 40));
      }
      // Closing block placed after all layer and special-mode blocks; it counts toward the jump
      // offset.
      byte[] loopEnd = new byte[3]
      {
        (byte) 20,
        (byte) 4,
        (byte) 0
      };
      macroParts.Add(loopEnd);
      // Sum of the lengths of every block so far, loopEnd included.
      int totalSize = XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
      // The backward offset covers everything before it plus the jump's own three bytes, so its
      // size spans the whole macro. Example: totalSize 100 gives -103, stored as 16-bit two's
      // complement 0xFF99, which is low 153, high 255. This fits only while totalSize + 3 is at
      // most 32768.
      int jumpOffset = 0 - (totalSize + 3);
      byte jumpOffsetLow = (byte) (jumpOffset & 0xFF);
      byte jumpOffsetHigh = (byte) (jumpOffset >> 8 & (int) byte.MaxValue);
      byte[] jumpBack = new byte[3]{ (byte) 6, jumpOffsetLow, jumpOffsetHigh };
      macroParts.Add(jumpBack);
      // Flattens the blocks, in list order, into the single byte array that gets registered.
      byte[] macro = ((IEnumerable<byte[]>) macroParts).SelectMany<byte[], byte>((Func<byte[], IEnumerable<byte>>) (x => (IEnumerable<byte>) x)).ToArray<byte>();
      if (macro.Length != 0)
      {
        byte[] bytes = new byte[1];
        // Registers the macro into controllerProfile and slotMacroList using the shared counters.
        // A false return is logged as a size error and fails the whole compile.
        if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref macro, ref bytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (ushort) 202, (byte) 0, (byte) 0, 0U, true, "skip"))
        {
          Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: TotalMacroSizeError!");
          return false;
        }
      }
      // true means every layer's buttons were obtained and the macro was accepted.
      return true;
    }

    /// <summary>
    /// Compiles the trigger zones macro. It builds one single-axis block for the left trigger, then
    /// one for the right, each using that trigger's Low, Med and High values unchanged. It then
    /// adds the same closing block, backward jump and registration as the stick manager. The shared
    /// virtual and radial-menu button counters are passed by reference to both helper calls, in
    /// that order.
    /// </summary>
    private static bool CompileGamepadAnalogTriggerZonesVirtualGlobalButtonManager(
      ref uint currentVirtualGlobalButtonIndex,
      MainXBBindingCollection bindingCollection,
      ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons,
      ref MacroCompiler.RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
      ControllerTypeEnum controllerType,
      ushort controllerIndexBitmask,
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      LicenseData licenseData,
      ref uint macroCounter,
      int modeIndex,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex)
    {
      // Left comes before right. This sets the block order in the macro and the order in which the
      // helper sees the shared counters.
      List<byte[]> macroParts = new List<byte[]>()
      {
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.LeftTrigger, bindingCollection.LeftTrigger.Low, bindingCollection.LeftTrigger.Med, bindingCollection.LeftTrigger.High, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.RightTrigger, bindingCollection.RightTrigger.Low, bindingCollection.RightTrigger.Med, bindingCollection.RightTrigger.High, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex)
      };
      // Same loop tail as the stick manager. For example, two 40-byte blocks give totalSize 83 and
      // a jump offset of -86.
      byte[] loopEnd = new byte[3]
      {
        (byte) 20,
        (byte) 4,
        (byte) 0
      };
      macroParts.Add(loopEnd);
      int totalSize = XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
      int jumpOffset = 0 - (totalSize + 3);
      byte jumpOffsetLow = (byte) (jumpOffset & 0xFF);
      byte jumpOffsetHigh = (byte) (jumpOffset >> 8 & (int) byte.MaxValue);
      byte[] jumpBack = new byte[3]{ (byte) 6, jumpOffsetLow, jumpOffsetHigh };
      macroParts.Add(jumpBack);
      byte[] macro = ((IEnumerable<byte[]>) macroParts).SelectMany<byte[], byte>((Func<byte[], IEnumerable<byte>>) (x => (IEnumerable<byte>) x)).ToArray<byte>();
      if (macro.Length != 0)
      {
        byte[] bytes = new byte[1];
        if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref macro, ref bytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (ushort) 202, (byte) 0, (byte) 0, 0U, true, "skip"))
        {
          Tracer.TraceWrite("CompileGamepadAnalogTriggerZonesVirtualGlobalButtonManager: TotalMacroSizeError!");
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Compiles the DS3 analog button zones macro. It builds ten single-axis blocks, adds the
    /// shared loop tail and registers the result. Thresholds stored in the 0–255 range are scaled
    /// by 32678 / 255 with integer division before use.
    /// </summary>
    private static bool CompileDS3AnalogButtonsZonesVirtualGlobalButtonManager(
      ref uint currentVirtualGlobalButtonIndex,
      MainXBBindingCollection bindingCollection,
      ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons,
      ref MacroCompiler.RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
      ControllerTypeEnum controllerType,
      ushort controllerIndexBitmask,
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      LicenseData licenseData,
      ref uint macroCounter,
      int modeIndex,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex)
    {
      // DS3CrossAnalog, DS3CircleAnalog, DS3SquareAnalog and DS3TriangleAnalog feed Button1 to
      // Button4. The bumpers feed Button5 and Button6, then the four D-pad directions follow,
      // which also sets the order in which the shared counters are consumed. Scaling example: 128
      // gives 128 * 32678 / 255 = 16403 after truncation, and 255 gives 32678. The int product
      // stays small, since 255 * 32678 is under 8.4 million.
      List<byte[]> macroParts = new List<byte[]>()
      {
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button1, (ushort) ((int) bindingCollection.DS3CrossAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3CrossAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3CrossAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button2, (ushort) ((int) bindingCollection.DS3CircleAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3CircleAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3CircleAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button3, (ushort) ((int) bindingCollection.DS3SquareAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3SquareAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3SquareAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button4, (ushort) ((int) bindingCollection.DS3TriangleAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3TriangleAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3TriangleAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button5, (ushort) ((int) bindingCollection.LeftBumper.Low * 32678 / 255), (ushort) ((int) bindingCollection.LeftBumper.Med * 32678 / 255), (ushort) ((int) bindingCollection.LeftBumper.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.Button6, (ushort) ((int) bindingCollection.RightBumper.Low * 32678 / 255), (ushort) ((int) bindingCollection.RightBumper.Med * 32678 / 255), (ushort) ((int) bindingCollection.RightBumper.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadUp, (ushort) ((int) bindingCollection.DS3DPADUpAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADUpAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADUpAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadDown, (ushort) ((int) bindingCollection.DS3DPADDownAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADDownAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADDownAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadLeft, (ushort) ((int) bindingCollection.DS3DPADLeftAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADLeftAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADLeftAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
        MacroCompiler.CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, MacroCompiler.VirtualGlobalAnalogButtonEnum.DpadRight, (ushort) ((int) bindingCollection.DS3DPADRightAnalog.Low * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADRightAnalog.Med * 32678 / 255), (ushort) ((int) bindingCollection.DS3DPADRightAnalog.High * 32678 / 255), ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex)
      };
      byte[] loopEnd = new byte[3]
      {
        (byte) 20,
        (byte) 4,
        (byte) 0
      };
      macroParts.Add(loopEnd);
      // Example: ten blocks totaling 400 bytes plus loopEnd give totalSize 403 and offset -406.
      // Stored as 16-bit two's complement 0xFE6A, that is low 106, high 254.
      int totalSize = XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
      int jumpOffset = 0 - (totalSize + 3);
      byte jumpOffsetLow = (byte) (jumpOffset & 0xFF);
      byte jumpOffsetHigh = (byte) (jumpOffset >> 8 & (int) byte.MaxValue);
      byte[] jumpBack = new byte[3]{ (byte) 6, jumpOffsetLow, jumpOffsetHigh };
      macroParts.Add(jumpBack);
      byte[] macro = ((IEnumerable<byte[]>) macroParts).SelectMany<byte[], byte>((Func<byte[], IEnumerable<byte>>) (x => (IEnumerable<byte>) x)).ToArray<byte>();
      if (macro.Length != 0)
      {
        byte[] bytes = new byte[1];
        // Same registration arguments as the other two managers; failure is logged and returns
        // false.
        if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref macro, ref bytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (ushort) 202, (byte) 0, (byte) 0, 0U, true, "skip"))
        {
          Tracer.TraceWrite("CompileDS3AnalogButtonsZonesVirtualGlobalButtonManager: TotalMacroSizeError!");
          return false;
        }
      }
      return true;
    }
  }
}
