/*
 * Checks the extension methods on the driver's controller profile struct. They cover its byte
 * layout for the driver, the bit fields packed into GuiContext and GuiContextExtended, and the
 * external-device name built from its Bluetooth and serial-port fields. They also cover how
 * profile-info collections are laid into the struct's fixed controller slots. Each check starts
 * from CreateBlankInstance and sets only the fields it needs. FillWithBytes and
 * FillControllerInfos return the filled struct, and the tests assign that result back before
 * reading it.
 */
using System;
using System.Collections.Generic;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Utils.Extensions;
using Xunit;
using NewProfileInfo = reWASDCommon.DataModels.ControllerProfileInfo;

namespace Tests.Protocol
{
    public class ProfileExtensionsTests
    {
        [Fact]
        public void ProfileBytesRoundTripThroughTheDriverLayout()
        {
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            // The upper 32 bits, 7, are the slots wrapper id that is read back after the round
            // trip.
            profile.GuiContext = 0x0000000700000211;
            profile.Id[1] = 0xABCD;
            profile.Remap[3].Gamepad.Flags = 0x0900;

            byte[] bytes = profile.GetBytes(ControllerType.Xbox360);
            // The layout is 420528 bytes before the remap entries, then 128 bytes per entry;
            // 422448 - 420528 = 1920, which is room for 15 entries.
            Assert.Equal(422448, bytes.Length);
            // Flags 0x0900 is stored low byte first, so its 0x09 sits at byte 1 of entry 3: 420528
            // + 384 + 1.
            Assert.Equal(9, bytes[420528 + 3 * 128 + 1]); // after the header, entry 3 of 128 bytes

            var copy = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            // The returned struct is the one that holds the bytes, so it replaces the local.
            copy = copy.FillWithBytes(bytes);
            Assert.Equal(7u, copy.GetSlotsWrapperId());
            Assert.Equal(0xABCDul, copy.Id[1]);
            Assert.Equal(0x0900u, copy.Remap[3].Gamepad.Flags);
        }

        [Fact]
        public void GuiContextBitsDecodeSlotFeaturesAndSpecialProfiles()
        {
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            profile.GuiContext = 0x0000_0000_0006_0381; // flags2 0x06, slot 3, low 0x81
            // Slot byte 3 gives Slot4, because byte 0 is Slot1.
            Assert.Equal(Slot.Slot4, profile.GetSlot());
            Assert.True(profile.IsSlotManagerProfile() && profile.IsSlotWithAdaptiveTriggerSettings());
            Assert.True(profile.IsSpecialProfilePresent() && profile.IsHiddenAppliedConfig());
            Assert.False(profile.IsUdpPresent() || profile.IsNeedAnyFeature() || profile.IsExclusiveCaptureProfile());

            // The radial menu flag sits in the second flag byte yet still counts as a feature.
            profile.GuiContext = 0x0000_0000_0009_FF00;
            // Slot byte 0xFF is past the known slots and falls back to Slot1.
            Assert.Equal(Slot.Slot1, profile.GetSlot());
            Assert.True(profile.IsUdpPresent() && profile.IsNeedAnyFeature());
            Assert.False(profile.IsSpecialProfilePresent() || profile.IsNeedMacroFeature());
        }

        [Fact]
        public void ExternalDeviceIdNamesBluetoothEsp32OrGimx()
        {
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            Assert.False(profile.IsExternalDevicePresent());
            // A blank profile has no external device, and its id compares equal to the empty
            // string.
            Assert.True(profile.IsExternalDeviceEqual(""));

            profile.RemoteBthAddr = 0x1122;
            Assert.False(profile.IsExternalDevicePresent()); // an address without the flag bit
            profile.VirtualFlags = 0x01;
            // With bit 0 of VirtualFlags set and no serial port, the id is "Bluetooth".
            Assert.Equal("Bluetooth", profile.GetExternalDeviceId());

            "com3".CopyTo(0, profile.GimxPortName, 0, 4);
            Assert.Equal("Bluetooth", profile.GetExternalDeviceId()); // a port without a baud rate is no adapter
            profile.GimxBaudRate = 115200;
            // Once a baud rate is set, the port joins the id with an ESP32 prefix while bit 0 of
            // VirtualFlags is set, and such a device is not reported as a Bluetooth adapter.
            Assert.Equal("ESP32COM3", profile.GetExternalDeviceId());
            Assert.False(profile.IsExternalBluetoothAdapterPresent());

            profile.VirtualFlags = 0;
            // Clearing VirtualFlags turns the same port into a GIMX id; GetPortName gives the port
            // alone.
            Assert.True(profile.IsExternalDeviceEqual("GIMXCOM3"));
            Assert.Equal("COM3", profile.GetPortName());
        }

        [Fact]
        public void SlotTableLookupsUseTheLowestMaskBitAndSkipEmptyOrRepeatedIds()
        {
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            Assert.False(profile.GetApplyToPhysicalGamepadIdAndType(out _));
            // Slots 0 and 2 hold the same id, slot 3 holds a second id, and slot 1 holds none.
            profile.Id[0] = 0x1A; profile.Id[2] = 0x1A; profile.Id[3] = 0x2B;
            profile.Type[2] = 23;
            // The low half, 0x0014, sets mask bits 2 and 4; the lowest of them, bit 2, picks Id[2]
            // and Type[2], and the all-ones high half does not change that choice.
            profile.GuiContextExtended = 0xFFFF0000 | 0x0014;
            Assert.True(profile.GetApplyToPhysicalGamepadIdAndType(out var gamepad));
            Assert.Equal(new KeyValuePair<ulong, uint>(0x1A, 23), gamepad);

            // GetID joins the ids in slot order, dropping the empty slot 1 and the repeated 0x1A.
            Assert.Equal("0x1A;0x2B", profile.GetID());
            Assert.True(profile.IsControllerPresent(0x1A, 23));
            // 0x2B sits in slot 3, whose type is still 0, so the pair with type 23 is not found.
            Assert.False(profile.IsControllerPresent(0x2B, 23));
        }

        [Fact]
        public void ControllerArraysStopAtFifteenSlotsWhenBuiltInKeypadsFillThem()
        {
            // Each pad with a built-in keypad takes two slots, so the eighth pad fills the last one.
            var keypad = new List<REWASD_CONTROLLER_INFO> { new REWASD_CONTROLLER_INFO { Id = 0x11, Type = 0x80000002u } };
            // Every entry the collection already holds is set to the same Ipega pad.
            var pads = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Gamepad };
            foreach (var info in pads.ControllerProfileInfos)
            {
                info.Id = 0x10;
                info.ControllerType = ControllerType.Ipega;
            }
            var ids = new[] { pads }.GetControllerIds(false, keypad);
            // Pads and keypads alternate from slot 0, so slot 12 holds the seventh pad and slot 13
            // its keypad 0x11; slot 14 takes the eighth pad, whose keypad is dropped.
            Assert.Equal((0x11ul, 0x10ul), (ids[13], ids[14]));
            Assert.Equal(ControllerType.Ipega, new[] { pads }.GetControllerTypes(false, keypad)[14]);

            // The newer profile-info model, filled with 15 pads through Add, gives the same id and
            // type in the last slot.
            var newPads = new NewProfileInfo.ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Gamepad };
            for (int i = 0; i < 15; i++)
                newPads.ControllerProfileInfos.Add(new NewProfileInfo.ControllerProfileInfo { Id = 0x10, ControllerType = ControllerType.Ipega });
            Assert.Equal(0x10ul, NewProfileInfo.IControllerProfileInfoCollectionContainerExtensions.GetControllerIds(new[] { newPads }, false, keypad)[14]);
            Assert.Equal(ControllerType.Ipega, NewProfileInfo.IControllerProfileInfoCollectionContainerExtensions.GetControllerTypes(new[] { newPads }, false, keypad)[14]);
        }

        [Fact]
        public void FillControllerInfosPlacesDevicesMasksAndSwappedHiddenDuplicates()
        {
            var pads = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Gamepad };
            pads.ControllerProfileInfos[0].Id = 0; // an empty slot takes no place
            pads.ControllerProfileInfos[0].ControllerType = ControllerType.Xbox360;
            pads.ControllerProfileInfos[1].Id = 0x10;
            pads.ControllerProfileInfos[1].ControllerType = ControllerType.SonyDS4USB;
            var keys = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Keyboard };
            keys.ControllerProfileInfos[0].Id = 0x20;
            keys.ControllerProfileInfos[0].ControllerType = ControllerType.Keyboard;
            var video = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.VIDEO };
            video.ControllerProfileInfos[0].Id = 0x30;
            video.ControllerProfileInfos[0].ControllerType = ControllerType.Xbox360;

            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            var duplicates = new List<Tuple<ulong, uint>> { Tuple.Create(0x10ul, 24u), Tuple.Create(0x10ul, 23u) };
            // With hideGamepad set, the appended duplicate is the slot that ends up hidden.
            profile = profile.FillControllerInfos(new[] { pads, keys, video }, null, duplicates, hideGamepad: true);

            // The USB/BT pair of one DS4: the main slot takes the BT code, the appended duplicate USB.
            Assert.Equal(new ulong[] { 0x10, 0x20, 0x10, 0 }, profile.Id[..4]);
            // The keyboard slot takes type 0x80000000, and the video entry 0x30 is not among the
            // first four slots.
            Assert.Equal(new uint[] { 24, 0x80000000u, 23, 0 }, profile.Type[..4]);
            // Mask bits 0 to 2 mark the three written slots; the hidden mask has only bit 2, the
            // appended duplicate.
            Assert.Equal(0b111, profile.WriteControllersMask);
            Assert.Equal(0b100, profile.HiddenControllersMask);
            Assert.Equal(0x01ul, profile.DeviceStatFlags & 0x03); // keyboard only
        }

        [Fact]
        public void FillControllerInfosSkipsTheKeypadOfAGamepadInTheLastSlot()
        {
            var pads = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Gamepad };
            for (int i = 0; i < 15; i++)
            {
                // Ids run from 0x10 to 0x1E, one per slot.
                pads.ControllerProfileInfos[i].Id = 0x10ul + (ulong)i;
                pads.ControllerProfileInfos[i].ControllerType = ControllerType.Xbox360;
            }
            var container = Guid.NewGuid();
            pads.ControllerProfileInfos[14].ControllerType = ControllerType.Ipega;
            pads.ControllerProfileInfos[14].ContainerId = container;
            var keypad = new REWASD_CONTROLLER_INFO { Id = 0x99, Type = 0x80000002u, ContainerId = container };

            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            profile = profile.FillControllerInfos(new[] { pads }, null, null, fullControllersList: new List<REWASD_CONTROLLER_INFO> { keypad });

            // All 15 slots hold the pads; the last pad's keypad finds no slot left.
            Assert.Equal(0x1Eul, profile.Id[14]);
            Assert.DoesNotContain(0x99ul, profile.Id);
            // 0x7FFF sets 15 bits, one for each filled slot, and no bit beyond them.
            Assert.Equal(0x7FFF, profile.WriteControllersMask);
        }
    }
}
