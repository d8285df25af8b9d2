/*
 * Reports the external state for a game: whether its config is external, the config's virtual
 * gamepad type and name, the controller id, the slot, and the external device, client and gamepad
 * auth objects. The nullable type and slot may be absent.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDevices;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GetExternalStateInfo
    {
        public string GameName { get; set; }
        public bool IsConfigExternal { get; set; }
        public VirtualGamepadType? ConfigVirtualGamepadType { get; set; }
        public string ConfigName { get; set; }
        public string ControllerId { get; set; }
        public Slot? Slot { get; set; }
        public ExternalDevice ExternalDevice { get; set; }
        public ExternalClient ExternalClient { get; set; }
        public GamepadAuth GamepadAuth { get; set; }
    }
}
