/*
 * Stand-in for the mapping service's state (the service and its driver are a host not in this
 * project): the profiles the client has added, the controllers, Bluetooth radios and Bluetooth
 * devices the stand-in is configured with, and the controllers' input and output state.
 *
 * The devices come from a JSON file (--devices), for example:
 *   { "Controllers": [ { "Id": 4660, "Type": 1, "ConnectionType": 1, "VendorId": 1118,
 *                        "ProductId": 2821, "ContainerId": "7d1c0f5e-...", "Properties": 0,
 *                        "Buttons": [ 1, 0 ], "LeftTrigger": 0, "RightTrigger": 0,
 *                        "LeftStickX": 0, "LeftStickY": 0, "RightStickX": 0, "RightStickY": 0 } ],
 *     "Radios": [ { "Flags": 1 } ],
 *     "BluetoothDevices": [ { "Address": 1, "ClassOfDevice": 1288, "Paired": true, "Name": "Pad" } ] }
 * Type, ConnectionType and Properties are the service's codes (JalraLiaReWASDService); the
 * gamepad fields are the controller's state as the service reports it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using BelsaZo;

namespace ServiceStandIn
{
    public class StandInState
    {
        public class HeldProfile
        {
            public ushort Id;
            public uint SessionId;
            public bool Enabled;

            /// <summary>The profile as it came on the wire (REWASD_CONTROLLER_PROFILE_SIZE bytes).</summary>
            public byte[] Profile;
        }

        public class HeldController
        {
            public REWASD_CONTROLLER_INFO Info;
            public REWASD_CONTROLLER_STATE State;
        }

        public readonly object Lock = new object();

        public readonly SortedDictionary<ushort, HeldProfile> Profiles = new SortedDictionary<ushort, HeldProfile>();

        public readonly List<HeldController> Controllers = new List<HeldController>();

        public readonly List<REWASD_RADIO_INFO> Radios = new List<REWASD_RADIO_INFO>();

        public readonly List<REWASD_BLUETOOTH_DEVICE_INFO> BluetoothDevices = new List<REWASD_BLUETOOTH_DEVICE_INFO>();

        public uint LastSessionId;

        public HeldController FindController(ulong id, uint type)
        {
            return Controllers.Find(c => c.Info.Id == id && c.Info.Type == type);
        }

        public static HeldController NewController(ulong id, uint type, uint connectionType)
        {
            var info = REWASD_CONTROLLER_INFO.CreateBlankInstance();
            info.Id = id;
            info.Type = type;
            info.ConnectionType = connectionType;
            return new HeldController { Info = info, State = REWASD_CONTROLLER_STATE.CreateBlankInstance() };
        }

        #region Devices file

        public class DevicesFile
        {
            public List<ControllerEntry> Controllers { get; set; } = new List<ControllerEntry>();
            public List<RadioEntry> Radios { get; set; } = new List<RadioEntry>();
            public List<BluetoothDeviceEntry> BluetoothDevices { get; set; } = new List<BluetoothDeviceEntry>();
        }

        public class ControllerEntry
        {
            public ulong Id { get; set; }
            public uint Type { get; set; }
            public uint ConnectionType { get; set; }
            public ushort VendorId { get; set; }
            public ushort ProductId { get; set; }
            public Guid ContainerId { get; set; }
            public uint Properties { get; set; }
            public ulong[] Buttons { get; set; }
            public ushort LeftTrigger { get; set; }
            public ushort RightTrigger { get; set; }
            public short LeftStickX { get; set; }
            public short LeftStickY { get; set; }
            public short RightStickX { get; set; }
            public short RightStickY { get; set; }
        }

        public class RadioEntry
        {
            public uint Flags { get; set; }
        }

        public class BluetoothDeviceEntry
        {
            public ulong Address { get; set; }
            public uint ClassOfDevice { get; set; }
            public bool Paired { get; set; }
            public string Name { get; set; } = "";
        }

        public void LoadDevices(string path)
        {
            var file = JsonSerializer.Deserialize<DevicesFile>(File.ReadAllText(path));
            foreach (var entry in file.Controllers)
            {
                var controller = NewController(entry.Id, entry.Type, entry.ConnectionType);
                controller.Info.VendorId = entry.VendorId;
                controller.Info.ProductId = entry.ProductId;
                controller.Info.ContainerId = entry.ContainerId;
                controller.Info.Properties = entry.Properties;
                if (entry.Buttons != null)
                    Array.Copy(entry.Buttons, controller.State.Gamepad.Buttons, Math.Min(entry.Buttons.Length, controller.State.Gamepad.Buttons.Length));
                controller.State.Gamepad.LeftTrigger = entry.LeftTrigger;
                controller.State.Gamepad.RightTrigger = entry.RightTrigger;
                controller.State.Gamepad.LeftStickX = entry.LeftStickX;
                controller.State.Gamepad.LeftStickY = entry.LeftStickY;
                controller.State.Gamepad.RightStickX = entry.RightStickX;
                controller.State.Gamepad.RightStickY = entry.RightStickY;
                Controllers.Add(controller);
            }
            foreach (var entry in file.Radios)
            {
                var radio = REWASD_RADIO_INFO.CreateBlankInstance();
                radio.Flags = entry.Flags;
                Radios.Add(radio);
            }
            foreach (var entry in file.BluetoothDevices)
            {
                var device = REWASD_BLUETOOTH_DEVICE_INFO.CreateBlankInstance();
                device.Address = entry.Address;
                device.ClassOfDevice = entry.ClassOfDevice;
                device.Paired = entry.Paired;
                entry.Name.CopyTo(0, device.Name, 0, Math.Min(entry.Name.Length, device.Name.Length - 1));
                BluetoothDevices.Add(device);
            }
        }

        #endregion
    }
}
