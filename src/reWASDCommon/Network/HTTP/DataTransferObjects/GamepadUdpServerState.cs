/*
 * Reports the state of the gamepad UDP server: the listed pads, whether it runs, is enabled in
 * preferences, has hit an exception or is reserved, and its port.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.UDP;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GamepadUdpServerState
    {
        public List<PadMeta> PadList { get; set; }
        public bool IsUdpRunning { get; set; }
        public bool IsUdpEnabledInPreferences { get; set; }
        public bool IsUdpServerHasException { get; set; }
        public bool IsUdpReserved { get; set; }
        public int Port { get; set; }
    }
}
