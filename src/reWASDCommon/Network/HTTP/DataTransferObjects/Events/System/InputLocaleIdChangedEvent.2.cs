/*
 * A system event tagged SystemEventType.InputLanguage that carries one unsigned locale id; the
 * constructor's localeId parameter lands in LID.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class InputLocaleIdChangedEvent : SystemEvent
    {
        public uint LID
        {
            get;
            set;
        }

        public InputLocaleIdChangedEvent(uint localeId) 
            : base(SystemEventType.InputLanguage)
        {
            LID = localeId;
        }
    }
}
