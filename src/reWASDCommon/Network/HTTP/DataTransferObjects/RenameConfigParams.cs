/*
 * A config rename request: client id, game, current name, new name and new path.
 * ConfigRenamedEvent embeds it whole.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class RenameConfigParams
    {
        public string ClientID { get; set; }

        public string GameName { get; set; }

        public string Name { get; set; }

        public string NewName { get; set; }

        public string NewPath { get; set; }
    }
}
