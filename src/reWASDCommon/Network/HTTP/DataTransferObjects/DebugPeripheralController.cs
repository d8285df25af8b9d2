/*
 * Holds the debug view of a peripheral: its physical type and name, whether a mouse or keyboard is
 * present, a PS2 flag, its vendor ID and an optional Guid id.
 */
using System;
using Newtonsoft.Json;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects;

[JsonObject(MemberSerialization.OptOut)]
public class DebugPeripheralController
{
    public PeripheralPhysicalType Type { get; set; }
    public string Name { get; set; }
    public bool IsMousePresent { get; set; }
    public bool IsKeyboardPresent { get; set; }
    public bool IsPS2 { get; set; }
    public ushort VendorID { get; set; }
    public Guid? Id { get; set; }
}
