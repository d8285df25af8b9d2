/*
 * Builds one looping byte-code macro that drives the trackpad virtual global buttons of a
 * controller profile, registers it, then compiles the per-layer zone macros and the
 * convert-to-virtual macros. The main method first obtains the physical-touch and per-layer
 * trackpad buttons from virtualGlobalButtons. For each layer it assembles a header, a selector, a
 * reset block and a body whose two-byte length fields are chained. While doing so it collects
 * layer-index lists that drive the special-mode blocks appended after the loop, followed by a tail
 * and a backward jump. Every helper shares the ref counters (button index, macro counter, size
 * error, slot list), so the order of calls decides the numbering.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers;

public static partial class MacroCompiler
{
    private static bool CompileGamepadTrackPadVirtualGlobalButtonManager(
      int layerTotal,
      ref uint currentVirtualGlobalButtonIndex,
      MainXBBindingCollection bindingCollection,
      ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons,
      ControllerTypeEnum controllerType,
      ushort controllerIndexBitmask,
      ref REWASD_CONTROLLER_PROFILE controllerProfile,
      ref uint macroCounter,
      ref uint totalMacroSizeError,
      ref List<byte[]> slotMacroList,
      ref uint currentMacroIndex)
    {
      // Without any allowed trackpad the method returns false, the same result a failed compile
      // produces, so a caller cannot tell the two cases apart from the return value.
      if (!IsAnyTrackPadAllowed(controllerType))
        return false;
      // macroParts collects the byte blocks that are later flattened into the single main macro.
      // The int lists collect layer indices during the first loop and are consumed after it by the
      // special-mode and convert-to-virtual compilers.
      List<byte[]> macroParts = new List<byte[]>();
      List<int> trackPad2AnalogConvertLayers = new List<int>();
      List<int> trackPad1ConvertLayers = new List<int>();
      List<int> trackPad1StickLayers = new List<int>();
      List<int> trackPad2StickLayers = new List<int>();
      List<int> trackPad1FlickStickLayers = new List<int>();
      List<int> trackPad2FlickStickLayers = new List<int>();
      List<int> trackPad2ClickConvertLayers = new List<int>();
      // Both Init calls must succeed before any button is fetched, and they advance the shared
      // button index first. Each failure is traced and aborts the whole trackpad compile with
      // false.
      if (!InitTrackPadVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, controllerType, controllerIndexBitmask))
      {
        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitTrackPadVirtualGlobalButtons failed", false);
        return false;
      }
      if (!InitTrackPadZonesVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, controllerType, controllerIndexBitmask))
      {
        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitTrackPadZonesVirtualGlobalButtons failed", false);
        return false;
      }
      // The two physical-touch buttons are requested once, outside the layer loop, with a fixed
      // layer argument rather than a loop index. Every layer's Sony-style body therefore
      // references the same two indices.
      MacroCompiler.VirtualGlobalAnalogButton physicalTouchOneFinger = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.PhysicalTouchOneFinger, (byte) 30, true);
      if (physicalTouchOneFinger == null || !physicalTouchOneFinger.IsValid())
      {
        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalButton PhysicalTouchOneFinger LayerConvertToVirtual failed.", false);
        return false;
      }
      MacroCompiler.VirtualGlobalAnalogButton physicalTouchTwoFingers = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.PhysicalTouchTwoFingers, (byte) 30, true);
      if (physicalTouchTwoFingers == null || !physicalTouchTwoFingers.IsValid())
      {
        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalButton PhysicalTouchTwoFingers LayerConvertToVirtual failed.", false);
        return false;
      }
      // The list is reused across iterations and cleared at the top of each one, so the reset
      // block of a layer covers only that layer's eight buttons.
      List<MacroCompiler.VirtualGlobalAnalogButton> layerButtons = new List<MacroCompiler.VirtualGlobalAnalogButton>();
      for (int index = 0; index < layerTotal; ++index)
      {
        layerButtons.Clear();
        // Eight buttons are requested per layer, with the loop index cast to byte as the layer
        // argument. If any one is null or invalid, the compile stops with false before any of this
        // layer's blocks are built.
        MacroCompiler.VirtualGlobalAnalogButton trackPad1 = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad1Tap = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Tap, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad2 = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad2Tap = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Tap, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad2Click = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Click, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad1OneVirtualFinger = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1OneVirtualFinger, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPad2OneVirtualFinger = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2OneVirtualFinger, (byte) index, true);
        MacroCompiler.VirtualGlobalAnalogButton trackPadsTwoVirtualFingers = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPadsTwoVirtualFingers, (byte) index, true);
        if (trackPad1 == null || !trackPad1.IsValid() || trackPad1Tap == null || !trackPad1Tap.IsValid() || trackPad2 == null || !trackPad2.IsValid() || trackPad2Tap == null || !trackPad2Tap.IsValid() || trackPad2Click == null || !trackPad2Click.IsValid() || trackPad1OneVirtualFinger == null || !trackPad1OneVirtualFinger.IsValid() || trackPad2OneVirtualFinger == null || !trackPad2OneVirtualFinger.IsValid() || trackPadsTwoVirtualFingers == null || !trackPadsTwoVirtualFingers.IsValid())
        {
          Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: GetVirtualGlobalAnalogButton failed", false);
          return false;
        }
        layerButtons.Add(trackPad1);
        layerButtons.Add(trackPad1Tap);
        layerButtons.Add(trackPad2);
        layerButtons.Add(trackPad2Tap);
        layerButtons.Add(trackPad2Click);
        layerButtons.Add(trackPad1OneVirtualFinger);
        layerButtons.Add(trackPad2OneVirtualFinger);
        layerButtons.Add(trackPadsTwoVirtualFingers);
        byte[] layerHeader = new byte[5]
        {
          (byte) 208,
          (byte) 10,
          (byte) 0,
          (byte) 0,
          (byte) 0
        };
        // Only the third byte varies per layer: it carries the layer index, for example 2 for the
        // second shift layer.
        byte[] layerSelector = new byte[5]
        {
          (byte) 208,
          (byte) 1,
          (byte) index,
          (byte) 0,
          (byte) 0
        };
        List<byte[]> resetParts = new List<byte[]>();
        // The reset bytes come from the helper and are followed by a three-byte block whose
        // trailing two zero bytes later receive the length of layerBody.
        resetParts.Add(CompileVirtualGlobalAnalogButtonReset(ref layerButtons));
        resetParts.Add(new byte[3]{ (byte) 6, (byte) 0, (byte) 0 });
        byte[] resetBlock = resetParts.SelectMany<byte[], byte>(x => x).ToArray<byte>();
        // Index 0 reads the main collection and index N reads ShiftXBBindingCollections[N-1]. This
        // line indexes the shift list without a bounds guard, so that list must hold at least
        // layerTotal-1 entries. The layer qualifies only in analog mode with at least one of the
        // four directions converting to virtual.
        if ((index == 0 ? bindingCollection.Touchpad2DirectionalGroup : bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup).TouchpadAnalogMode && (TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.UpDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.DownDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.LeftDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.RightDirection, index)))
          trackPad2AnalogConvertLayers.Add(index);
        // The shift group argument is passed as null when index is 0 or past the end of the shift
        // list, so the helper receives null for the main layer.
        if (IsSteamTrackpadInheritVirtualStickFromMainToShift(index, bindingCollection.Touchpad1DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup : (XBBindingDirectionalGroups.Touchpad1DirectionalGroup) null))
          trackPad1StickLayers.Add(index);
        if (IsSteamTrackpadInheritVirtualStickFromMainToShift(index, bindingCollection.Touchpad2DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup : (XBBindingDirectionalGroups.Touchpad2DirectionalGroup) null))
          trackPad2StickLayers.Add(index);
        // When the flick stick is inherited from the main layer, the layer joins the stick list,
        // and it joins the flick list only if the main group is bound to a flick stick. Otherwise
        // the layer joins the flick list only if its own shift group is bound to one.
        if (IsSteamTrackpadInheritFlickStickFromMainToShift(index, bindingCollection.Touchpad1DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup : (XBBindingDirectionalGroups.Touchpad1DirectionalGroup) null))
        {
          trackPad1StickLayers.Add(index);
          if (bindingCollection.Touchpad1DirectionalGroup.IsBoundToFlickStick)
            trackPad1FlickStickLayers.Add(index);
        }
        else if (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count && bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.IsBoundToFlickStick)
          trackPad1FlickStickLayers.Add(index);
        if (IsSteamTrackpadInheritFlickStickFromMainToShift(index, bindingCollection.Touchpad2DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup : (XBBindingDirectionalGroups.Touchpad2DirectionalGroup) null))
        {
          trackPad2StickLayers.Add(index);
          if (bindingCollection.Touchpad2DirectionalGroup.IsBoundToFlickStick)
            trackPad2FlickStickLayers.Add(index);
        }
        else if (index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count && bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.IsBoundToFlickStick)
          trackPad2FlickStickLayers.Add(index);
        List<byte[]> layerParts = new List<byte[]>();
        if (IsTrackPad1Allowed(controllerType))
        {
          if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad())
          {
            // In the Sony and engine touchpad path, every two-byte controller bitmask and button
            // index is split low byte first. For example, a bitmask of 258 becomes 2 then 1.
            layerParts.Add(new byte[]{ (byte) 150, (byte) 33, (byte) 0, (byte) 0, (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 14, (byte) 0, (byte) 4, (byte) 0, (byte) 152, (byte) 33, (byte) 1, (byte) 0, (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 12, (byte) 0, (byte) 4, (byte) 0, (byte) 152, (byte) 33, (byte) 1, (byte) 0, (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 15, (byte) 0, (byte) 4, (byte) 0, (byte) 152, (byte) 33, (byte) 1, (byte) 0, (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 13, (byte) 0, (byte) 4, (byte) 0, (byte) 152, (byte) 33, (byte) 1, (byte) 0, (byte) 174, (byte) 33, (byte) 0, (byte) 0, (byte) 13, (byte) 0, (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad1.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1.VirtualGlobalButtonIndex / 256U), (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad1Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1Tap.VirtualGlobalButtonIndex / 256U), (byte) 6, (byte) 10, (byte) 0, (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad1.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1.VirtualGlobalButtonIndex / 256U), (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad1Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1Tap.VirtualGlobalButtonIndex / 256U) });
            // A second Sony-path block references only the shared physical one-finger and
            // two-finger buttons, so it is identical in every layer apart from the bitmask bytes.
            layerParts.Add(new byte[]{ (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 32, (byte) 0, (byte) 8, (byte) 0, (byte) 90, (byte) 0, (byte) 0, (byte) (physicalTouchOneFinger.VirtualGlobalButtonIndex % 256U), (byte) (physicalTouchOneFinger.VirtualGlobalButtonIndex / 256U), (byte) 6, (byte) 5, (byte) 0, (byte) 91, (byte) 0, (byte) 0, (byte) (physicalTouchOneFinger.VirtualGlobalButtonIndex % 256U), (byte) (physicalTouchOneFinger.VirtualGlobalButtonIndex / 256U), (byte) 31, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 33, (byte) 0, (byte) 8, (byte) 0, (byte) 90, (byte) 0, (byte) 0, (byte) (physicalTouchTwoFingers.VirtualGlobalButtonIndex % 256U), (byte) (physicalTouchTwoFingers.VirtualGlobalButtonIndex / 256U), (byte) 6, (byte) 5, (byte) 0, (byte) 91, (byte) 0, (byte) 0, (byte) (physicalTouchTwoFingers.VirtualGlobalButtonIndex % 256U), (byte) (physicalTouchTwoFingers.VirtualGlobalButtonIndex / 256U) });
          }
          else
          {
            // A Steam Deck gets its block from the conversion helper with pad-specific arguments.
            // Every other non-Sony controller gets a fixed six-byte block carrying the bitmask.
            layerParts.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, (byte) 83, (byte) 84, (byte) 2, (byte) 3) : new byte[6]{ (byte) 52, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 83, (byte) 84, (byte) 89 });
            if (controllerType.IsAnySteam())
            {
              // The stick block is emitted only when this layer uses or inherits a virtual stick.
              // XLow comes from the shift group when one exists for the index, and from the main
              // group otherwise.
              if (IsSteamTrackpadVirtualStickOrInheritVirtualStickFromMain(index, bindingCollection.Touchpad1DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup : (XBBindingDirectionalGroups.Touchpad1DirectionalGroup) null))
              {
                ushort xLow = index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.XLow : bindingCollection.Touchpad1DirectionalGroup.XLow;
                // An XLow of zero emits nothing. Otherwise it is encoded low byte first, so 300
                // becomes 44 then 1.
                if (xLow > 0)
                  layerParts.Add(new byte[]{ (byte) 182, (byte) 32, (byte) 83, (byte) 182, (byte) 33, (byte) 84, (byte) 164, (byte) 32, byte.MaxValue, (byte) 127, (byte) 164, (byte) 33, byte.MaxValue, (byte) 127, (byte) 222, (byte) 32, (byte) 33, (byte) 89, (byte) 170, (byte) 89, (byte) ((uint) xLow % 256U), (byte) ((uint) xLow / 256U), (byte) 8, (byte) 0, (byte) 150, (byte) 83, (byte) 0, (byte) 0, (byte) 150, (byte) 84, (byte) 0, (byte) 0 });
              }
              // The filter block is added only when IsSteam holds, which can be a narrower set
              // than the IsAnySteam branch it sits in.
              if (controllerType.IsSteam())
                layerParts.Add(FilterSteamLeftTrackPad(controllerType, (byte) 83, (byte) 84, (byte) 81));
            }
            // Every non-Sony trackpad-1 path ends with this block, which references trackPad1 and
            // trackPad1Tap by their split indices.
            layerParts.Add(new byte[]{ (byte) 150, (byte) 89, (byte) 0, (byte) 0, (byte) 183, (byte) 89, (byte) 83, (byte) 183, (byte) 89, (byte) 84, (byte) 174, (byte) 89, (byte) 0, (byte) 0, (byte) 13, (byte) 0, (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad1.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1.VirtualGlobalButtonIndex / 256U), (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad1Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1Tap.VirtualGlobalButtonIndex / 256U), (byte) 6, (byte) 10, (byte) 0, (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad1.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1.VirtualGlobalButtonIndex / 256U), (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad1Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad1Tap.VirtualGlobalButtonIndex / 256U) });
          }
        }
        if (IsTrackPad2Allowed(controllerType))
        {
          // Trackpad 2 mirrors trackpad 1's non-Sony path with its own argument bytes, its stick
          // block and its right-pad filter. Its body block is built from trackPad2 and
          // trackPad2Tap.
          layerParts.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, (byte) 94, (byte) 95, (byte) 5, (byte) 6) : new byte[6]{ (byte) 53, (byte) ((uint) controllerIndexBitmask % 256U), (byte) ((uint) controllerIndexBitmask / 256U), (byte) 94, (byte) 95, (byte) 100 });
          if (controllerType.IsAnySteam())
          {
            if (IsSteamTrackpadVirtualStickOrInheritVirtualStickFromMain(index, bindingCollection.Touchpad2DirectionalGroup, index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup : (XBBindingDirectionalGroups.Touchpad2DirectionalGroup) null))
            {
              ushort xLow = index > 0 && index - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.XLow : bindingCollection.Touchpad2DirectionalGroup.XLow;
              if (xLow > 0)
                layerParts.Add(new byte[]{ (byte) 182, (byte) 32, (byte) 94, (byte) 182, (byte) 33, (byte) 95, (byte) 164, (byte) 32, byte.MaxValue, (byte) 127, (byte) 164, (byte) 33, byte.MaxValue, (byte) 127, (byte) 222, (byte) 32, (byte) 33, (byte) 100, (byte) 170, (byte) 100, (byte) ((uint) xLow % 256U), (byte) ((uint) xLow / 256U), (byte) 8, (byte) 0, (byte) 150, (byte) 94, (byte) 0, (byte) 0, (byte) 150, (byte) 95, (byte) 0, (byte) 0 });
            }
            if (controllerType.IsSteam())
              layerParts.Add(FilterSteamRightTrackPad(controllerType, (byte) 94, (byte) 95, (byte) 92));
          }
          layerParts.Add(new byte[]{ (byte) 150, (byte) 100, (byte) 0, (byte) 0, (byte) 183, (byte) 100, (byte) 94, (byte) 183, (byte) 100, (byte) 95, (byte) 174, (byte) 100, (byte) 0, (byte) 0, (byte) 13, (byte) 0, (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad2.VirtualGlobalButtonIndex % 256U), (byte) (trackPad2.VirtualGlobalButtonIndex / 256U), (byte) 90, (byte) 0, (byte) 0, (byte) (trackPad2Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad2Tap.VirtualGlobalButtonIndex / 256U), (byte) 6, (byte) 10, (byte) 0, (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad2.VirtualGlobalButtonIndex % 256U), (byte) (trackPad2.VirtualGlobalButtonIndex / 256U), (byte) 91, (byte) 0, (byte) 0, (byte) (trackPad2Tap.VirtualGlobalButtonIndex % 256U), (byte) (trackPad2Tap.VirtualGlobalButtonIndex / 256U) });
          // The click block references trackPad2Click twice. Only its fourth byte changes with the
          // controller: 25 on a Steam Deck, 9 otherwise.
          byte[] clickBlock = new byte[20]
          {
            (byte) 30,
            (byte) ((uint) controllerIndexBitmask % 256U),
            (byte) ((uint) controllerIndexBitmask / 256U),
            controllerType.IsSteamDeck() ? (byte) 25 : (byte) 9,
            (byte) 0,
            (byte) 8,
            (byte) 0,
            (byte) 91,
            (byte) 0,
            (byte) 0,
            (byte) (trackPad2Click.VirtualGlobalButtonIndex % 256U),
            (byte) (trackPad2Click.VirtualGlobalButtonIndex / 256U),
            (byte) 6,
            (byte) 5,
            (byte) 0,
            (byte) 90,
            (byte) 0,
            (byte) 0,
            (byte) (trackPad2Click.VirtualGlobalButtonIndex % 256U),
            (byte) (trackPad2Click.VirtualGlobalButtonIndex / 256U)
          };
          layerParts.Add(clickBlock);
          // On the main layer, TrackPadsTwoVirtualFingers is combined from TrackPad1 and TrackPad2
          // only when both main groups are bound to the DS4 touchpad.
          if (index == 0)
          {
            if (bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad)
              layerParts.Add(CompileAndVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<MacroCompiler.VirtualGlobalAnalogButtonEnum>()
              {
                MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1,
                MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2
              }, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPadsTwoVirtualFingers, ref virtualGlobalButtons, controllerIndexBitmask, index));
          }
          else
          {
            // On a shift layer, a pad counts as bound when its shift group is bound to the
            // touchpad. It also counts when the main group is bound and the shift group is in
            // analog mode, has no virtual direction mapping and is not unmapped, so it inherits
            // the main binding. Both pads must count for the combined button.
            bool trackPad1BoundToTouchpad = bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad || bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.TouchpadAnalogMode && !bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent && !bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup.IsUnmapped;
            bool trackPad2BoundToTouchpad = bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad || bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.TouchpadAnalogMode && !bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent && !bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup.IsUnmapped;
            if (trackPad1BoundToTouchpad && trackPad2BoundToTouchpad)
              layerParts.Add(CompileAndVirtualGlobalAnalogButtons(ref currentVirtualGlobalButtonIndex, new List<MacroCompiler.VirtualGlobalAnalogButtonEnum>()
              {
                MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1,
                MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2
              }, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPadsTwoVirtualFingers, ref virtualGlobalButtons, controllerIndexBitmask, index));
          }
        }
        // The two-finger check references the combined two-finger button and both one-finger
        // buttons. Its final two bytes are placeholders for the length of oneFingerBlock.
        byte[] twoFingersCheck = new byte[23]
        {
          (byte) 30,
          (byte) 0,
          (byte) 0,
          (byte) (trackPadsTwoVirtualFingers.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPadsTwoVirtualFingers.VirtualGlobalButtonIndex / 256U),
          (byte) 3,
          (byte) 0,
          (byte) 6,
          (byte) 13,
          (byte) 0,
          (byte) 91,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex / 256U),
          (byte) 91,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex / 256U),
          (byte) 6,
          (byte) 0,
          (byte) 0
        };
        // The one-finger block pairs trackPad1 with trackPad1OneVirtualFinger, then trackPad2 with
        // trackPad2OneVirtualFinger.
        byte[] oneFingerBlock = new byte[40]
        {
          (byte) 31,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad1.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad1.VirtualGlobalButtonIndex / 256U),
          (byte) 8,
          (byte) 0,
          (byte) 90,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex / 256U),
          (byte) 6,
          (byte) 5,
          (byte) 0,
          (byte) 91,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad1OneVirtualFinger.VirtualGlobalButtonIndex / 256U),
          (byte) 31,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad2.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad2.VirtualGlobalButtonIndex / 256U),
          (byte) 8,
          (byte) 0,
          (byte) 90,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex / 256U),
          (byte) 6,
          (byte) 5,
          (byte) 0,
          (byte) 91,
          (byte) 0,
          (byte) 0,
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex % 256U),
          (byte) (trackPad2OneVirtualFinger.VirtualGlobalButtonIndex / 256U)
        };
        // The length is written low byte first, so the current 40-byte block yields 40 then 0. The
        // two blocks are added back to back right after, and that adjacency keeps the stored
        // length pointing at the right bytes.
        twoFingersCheck[twoFingersCheck.Length - 2] = (byte) ((uint) oneFingerBlock.Length % 256U);
        twoFingersCheck[twoFingersCheck.Length - 1] = (byte) ((uint) oneFingerBlock.Length / 256U);
        layerParts.Add(twoFingersCheck);
        layerParts.Add(oneFingerBlock);
        if (index == 0)
        {
          // This is emitted only on the main layer, and only when some shift layer binds a pad to
          // the DS4 touchpad while the main layer does not bind that same pad. Both controller
          // bytes come from the first set bit of the bitmask.
          if (!bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections.Any<ShiftXBBindingCollection>(x => x.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad) || !bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections.Any<ShiftXBBindingCollection>(x => x.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad))
            layerParts.Add(new byte[]{ (byte) 209, (byte) 38, GetFirstNonZeroBit(controllerIndexBitmask), (byte) 23, (byte) 0, (byte) 207, (byte) 38, GetFirstNonZeroBit(controllerIndexBitmask), (byte) 150, (byte) 33, (byte) 0, (byte) 0, (byte) 139, (byte) 0, (byte) 128, (byte) 33, (byte) 140, (byte) 0, (byte) 128, (byte) 33, (byte) 137, (byte) 0, (byte) 128, (byte) 33, (byte) 138, (byte) 0, (byte) 128, (byte) 33 });
        }
        // The body is the concatenation of all parts in insertion order, and its byte count
        // becomes the trailing length of the reset block.
        byte[] layerBody = layerParts.SelectMany<byte[], byte>(x => x).ToArray<byte>();
        // Each block stores the size of the next one: the header holds the selector's length
        // (always 5, so 5 then 0), and the selector holds the reset block's length.
        layerHeader[layerHeader.Length - 2] = (byte) ((uint) layerSelector.Length % 256U);
        layerHeader[layerHeader.Length - 1] = (byte) ((uint) layerSelector.Length / 256U);
        layerSelector[layerSelector.Length - 2] = (byte) ((uint) resetBlock.Length % 256U);
        layerSelector[layerSelector.Length - 1] = (byte) ((uint) resetBlock.Length / 256U);
        resetBlock[resetBlock.Length - 2] = (byte) ((uint) layerBody.Length % 256U);
        resetBlock[resetBlock.Length - 1] = (byte) ((uint) layerBody.Length / 256U);
        // The append order header, selector, reset, body must match the length chain patched
        // above.
        macroParts.Add(layerHeader);
        macroParts.Add(layerSelector);
        macroParts.Add(resetBlock);
        macroParts.Add(layerBody);
      }
      // The special-mode blocks run after all layers. The analog-convert, stick and flick lists
      // each hold layer indices collected in the first loop, and each list is paired with its pad
      // and a mode byte.
      macroParts.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2, ref virtualGlobalButtons, controllerIndexBitmask, ref trackPad2AnalogConvertLayers, (byte) 30));
      macroParts.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1, ref virtualGlobalButtons, controllerIndexBitmask, ref trackPad1StickLayers, (byte) 50));
      macroParts.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2, ref virtualGlobalButtons, controllerIndexBitmask, ref trackPad2StickLayers, (byte) 50));
      // Flick-stick blocks are added only when some layer qualified, while the analog-convert and
      // stick blocks are compiled even from empty lists.
      if (trackPad1FlickStickLayers.Count > 0)
        macroParts.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1, ref virtualGlobalButtons, controllerIndexBitmask, ref trackPad1FlickStickLayers, (byte) 40));
      if (trackPad2FlickStickLayers.Count > 0)
        macroParts.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2, ref virtualGlobalButtons, controllerIndexBitmask, ref trackPad2FlickStickLayers, (byte) 40));
      // Tap buttons are routed to the base gamepad tap buttons across all layers. Trackpad 2's tap
      // is added only when that pad is allowed.
      if (IsAnyTrackPadAllowed(controllerType))
      {
        macroParts.Add(CompileVirtualGlobalAnalogButtonToBase(layerTotal, ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Tap, GamepadButton.BTN_TRACKPAD_1_TAP, ref virtualGlobalButtons, controllerType, controllerIndexBitmask));
        if (IsTrackPad2Allowed(controllerType))
          macroParts.Add(CompileVirtualGlobalAnalogButtonToBase(layerTotal, ref currentVirtualGlobalButtonIndex, MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Tap, GamepadButton.BTN_TRACKPAD_2_TAP, ref virtualGlobalButtons, controllerType, controllerIndexBitmask));
      }
      // The fixed tail closes the loop body before the backward jump is appended.
      byte[] tail = new byte[3]
      {
        (byte) 20,
        (byte) 4,
        (byte) 0
      };
      macroParts.Add(tail);
      // The jump magnitude covers every part added so far plus the three bytes of the jump block
      // itself. For a total of 100 bytes the offset is -103, which is stored as the
      // two's-complement bytes 153 and 255.
      int listRangeElementsTotalSize = XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
      int jumpOffset = 0 - (listRangeElementsTotalSize + 3);
      byte jumpLow = (byte) (jumpOffset & (int) byte.MaxValue);
      byte jumpHigh = (byte) (jumpOffset >> 8 & (int) byte.MaxValue);
      byte[] jumpBack = new byte[3]
      {
        (byte) 6,
        jumpLow,
        jumpHigh
      };
      macroParts.Add(jumpBack);
      // The flattened macro is registered with a one-byte zero header. If AddCustomMacrosToList
      // reports failure, the method traces a total-size error and returns false.
      byte[] macro = macroParts.SelectMany<byte[], byte>(x => x).ToArray<byte>();
      if (macro.Length != 0)
      {
        byte[] macroHeader = new byte[1];
        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte) 0, ref macro, ref macroHeader, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 0, (byte) 202, (byte) 0, (byte) 0, 0U, true, "skip"))
        {
          Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: TotalMacroSizeError!", false);
          return false;
        }
      }
      // The second pass runs only after the main macro is registered, so the zone macros take
      // counter values after it. It reads the same per-layer groups, which again requires a shift
      // entry for every index above 0.
      for (int index = 0; index < layerTotal; ++index)
      {
        if (IsTrackPad1Allowed(controllerType))
        {
          XBBindingDirectionalGroups.Touchpad1DirectionalGroup touchpad1DirectionalGroup = index == 0 ? bindingCollection.Touchpad1DirectionalGroup : bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad1DirectionalGroup;
          bool zoneClickRequired = touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType);
          bool convertToVirtual = false;
          // A digital-mode trackpad-1 layer with any direction converting to virtual is recorded
          // for the convert-to-virtual compile, and its zones are compiled even when IsDigitalMode
          // is false.
          if (touchpad1DirectionalGroup.TouchpadDigitalMode && (TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad1DirectionalGroup.UpDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad1DirectionalGroup.DownDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad1DirectionalGroup.LeftDirection, index) || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad1DirectionalGroup.RightDirection, index)))
          {
            convertToVirtual = true;
            trackPad1ConvertLayers.Add(index);
          }
          if (touchpad1DirectionalGroup.IsDigitalMode | convertToVirtual)
          {
            // Sony and engine touchpads use the DS4 zone compiler. Other controllers use the
            // analog-group zone compiler, except an NVidia Shield 2015, which gets no zone macro
            // and no failure.
            if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad())
            {
              if (!CompileDS4TouchpadZonesVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, touchpad1DirectionalGroup, ref virtualGlobalButtons, controllerType, zoneClickRequired, controllerIndexBitmask, ref controllerProfile, ref macroCounter, index, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
              {
                Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: CompileDS4TouchpadZonesVirtualGlobalButtonManager failed", false);
                return false;
              }
            }
            else if (!controllerType.IsNVidiaShield2015() && !CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, touchpad1DirectionalGroup, ref virtualGlobalButtons, controllerType, zoneClickRequired, controllerIndexBitmask, ref controllerProfile, ref macroCounter, index, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
            {
              Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager failed", false);
              return false;
            }
          }
        }
        if (IsTrackPad2Allowed(controllerType))
        {
          XBBindingDirectionalGroups.Touchpad2DirectionalGroup touchpad2DirectionalGroup = index == 0 ? bindingCollection.Touchpad2DirectionalGroup : bindingCollection.ShiftXBBindingCollections[index - 1].Touchpad2DirectionalGroup;
          // The click conversion is collected for every layer regardless of mode, while trackpad-2
          // zones compile only in digital mode.
          if (TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.Click, index))
            trackPad2ClickConvertLayers.Add(index);
          if (touchpad2DirectionalGroup.IsDigitalMode && !CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, touchpad2DirectionalGroup, ref virtualGlobalButtons, controllerType, touchpad2DirectionalGroup.GetTouchpadZoneClickRequired(controllerType), controllerIndexBitmask, ref controllerProfile, ref macroCounter, index, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
          {
            Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager failed", false);
            return false;
          }
        }
      }
      // The four trackpad-1 directions are compiled against the layers collected in the second
      // pass, and an empty list is still passed to the helper. Trackpad 2's click conversion
      // follows only when that pad is allowed.
      if (!CompileConvertToVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, new List<MacroCompiler.VirtualGlobalAnalogButtonEnum>()
      {
        MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Up,
        MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Down,
        MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Left,
        MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad1Right
      }, trackPad1ConvertLayers, ref virtualGlobalButtons, controllerIndexBitmask, ref controllerProfile, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
      {
        Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: CompileConvertToVirtualGlobalButtonManager failed", false);
        return false;
      }
      if (IsTrackPad2Allowed(controllerType) && !CompileConvertToVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, new List<MacroCompiler.VirtualGlobalAnalogButtonEnum>()
      {
        MacroCompiler.VirtualGlobalAnalogButtonEnum.TrackPad2Click
      }, trackPad2ClickConvertLayers, ref virtualGlobalButtons, controllerIndexBitmask, ref controllerProfile, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
      {
        Tracer.TraceWrite("CompileGamepadTrackPadVirtualGlobalButtonManager: CompileConvertToVirtualGlobalButtonManager failed", false);
        return false;
      }
      // True is returned only after the main macro, every zone macro and both conversion compiles
      // have succeeded.
      return true;
    }
}
