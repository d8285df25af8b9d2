/*
 * Holds a debug snapshot of one controller, serialized with every public property: type code,
 * name, capability flags, vendor and product IDs, and battery level and kind, which are nullable
 * and may be absent.
 */
using Newtonsoft.Json;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects;

[JsonObject(MemberSerialization.OptOut)]

public class DebugController
{
    public uint ControllerType { get; set; }
    public string Name { get; set; }
    public bool IsAnalogTriggers { get; set; }
    public bool IsRumbleTriggers { get; set; }
    public bool IsGyro { get; set; }
    public bool IsBluetooth { get; set; }
    public bool IsInitialized { get; set; }
    public ushort VendorID { get; set; }
    public ushort ProductID { get; set; }
    public string ContainerDescription { get; set; }
    public BatteryLevel? BatteryLevel { get; set; }
    public Infrastructure.Enums.BatteryKind? BatteryKind { get; set; }
}
