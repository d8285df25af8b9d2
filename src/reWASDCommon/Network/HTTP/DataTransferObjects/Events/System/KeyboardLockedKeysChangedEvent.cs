/*
 * A system event of type LockedKeys carrying a byte list. The list reference is stored as passed,
 * so later changes to that list show up in the event.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class KeyboardLockedKeysChangedEvent : SystemEvent
    {
        public List<byte> LockedKeys { get; set; }

        public KeyboardLockedKeysChangedEvent(List<byte> lockedKeys)
            : base(SystemEventType.LockedKeys)
        {
            this.LockedKeys = lockedKeys;
        }
    }
}
