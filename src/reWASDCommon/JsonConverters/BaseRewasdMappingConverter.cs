/*
 * Reads BaseRewasdMapping values from JSON by matching each object to an entry of a static table
 * rather than building a new one. Objects whose MappedKeyType is "KeyScanCodeV2" are looked up in
 * the scan code table by Description. Others are looked up in the user command table by Id, and
 * anything else gives null.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;

namespace reWASDCommon.JsonConverters
{
    class BaseRewasdMappingConverter : JsonConverter
    {
        /// <summary>
        /// Json.NET skips this converter when serializing, so mappings are written with default
        /// serialization and only reading goes through here.
        /// </summary>
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(BaseRewasdMapping).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            JObject jsonObject = JObject.Load(reader);

            if (jsonObject["MappedKeyType"].Value<string>() == "KeyScanCodeV2")
            {
                var description = jsonObject["Description"].Value<string>();
                
                // First throws when no entry has this Description, so an unknown key fails the
                // whole read.
                return KeyScanCodeV2.SCAN_CODE_TABLE.First(el => el.Description == description);
            }

            if (jsonObject.ContainsKey("Id"))
            {
                var commandId = jsonObject["Id"].Value<int>();

                // A missing Id, an Id of 0, or an Id with no matching command all give null. The
                // table has empty slots, which the search passes over.
                if (commandId != 0)
                {
                    return BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE
                        .FirstOrDefault(command => command != null && command.CommandId == commandId);
                }
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var toWrite = JObject.FromObject(value, serializer);
            toWrite.WriteTo(writer);
        }
    }
}
