/*
 * A game rename request that pairs the current game name with the new one.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class RenameGameParams
    {
        public string GameName { get; set; }

        public string NewGameName { get; set; }
    }
}
