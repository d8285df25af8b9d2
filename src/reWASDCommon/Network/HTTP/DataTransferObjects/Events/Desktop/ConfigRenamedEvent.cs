/*
 * An event tagged EventType.ConfigRenamed that wraps a whole RenameConfigParams instead of copying
 * its fields, so its JSON nests them under Parameters.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ConfigRenamedEvent : BaseEvent
    {
        public RenameConfigParams Parameters
        {
            get;
            set;
        }
        public ConfigRenamedEvent(RenameConfigParams parameters) : base(EventType.ConfigRenamed)
        {
            // Keeps the reference, not a copy, so later changes to the passed object show through
            // this event.
            Parameters = parameters;
        }
        
        internal static BaseEvent GetTestInstance()
        {
            return new ConfigRenamedEvent(new RenameConfigParams
            {
                ClientID = "clientId", 
                GameName = "gameName", 
                Name = "name", 
                NewName = "newName", 
                NewPath = "newPath"
            });
        }
    }
}
