/*
 * A system event reporting a new input locale id. The constructor fixes Type to InputLanguage and
 * stores the id in LID.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class InputLocaleIdChangedEvent : SystemEvent
    {
        public uint LID { get; set; }

        public InputLocaleIdChangedEvent(uint localeId)
            : base(SystemEventType.InputLanguage)
        {
            this.LID = localeId;
        }
    }
}
