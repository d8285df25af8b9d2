/*
 * Holds the parameters for copying one directory to another, optionally recursively; the init-only
 * properties fix the values once the object is built.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CopyDirectoryParams
    {
        public string SourceDir { get; init; }
        public string DestinationDir { get; init; }
        public bool Recursive { get; init; }
    }
}
