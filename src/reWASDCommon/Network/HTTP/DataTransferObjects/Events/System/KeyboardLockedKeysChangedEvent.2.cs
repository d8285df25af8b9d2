/*
 * A system event tagged SystemEventType.LockedKeys that lists keys as bytes. The constructor keeps
 * the caller's list reference, so later edits to that list show here.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class KeyboardLockedKeysChangedEvent : SystemEvent
    {
        public List<byte> LockedKeys
        {
            get;
            set;
        }

        public KeyboardLockedKeysChangedEvent(List<byte> lockedKeys)
            : base(SystemEventType.LockedKeys)
        {
            LockedKeys = lockedKeys;
        }
    }
}
