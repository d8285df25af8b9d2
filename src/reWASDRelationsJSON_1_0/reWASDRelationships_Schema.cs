/*
 * Maps the saved adapter-relations document onto plain classes and back through Newtonsoft.Json.
 * reWASDRelationsJson is the root and holds a list of ExternalAdapter records and a list of
 * Relation records. Each Relation points at an adapter by ExternalAdapterId and can also carry an
 * ExternalTarget and an Authorization. FromJson and ToJson both use the shared Converter.Settings,
 * so the adapter-name mapping applies in both directions. Selected string properties are routed
 * through MinMaxLengthCheckConverter by attribute, while ExternalAdapterNameConverter is
 * registered globally in the settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDRelationsJSON_1_0
{
    public partial class reWASDRelationsJson
    {
        [JsonProperty("schemaVersion")]
        public double SchemaVersion { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore a null value is left out of the written JSON; properties
        /// without it, such as externalAdapters, are written as null when unset.
        /// </summary>
        [JsonProperty("appVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string AppVersion { get; set; }

        [JsonProperty("externalAdapters")]
        public List<ExternalAdapter> ExternalAdapters { get; set; }

        [JsonProperty("relations", NullValueHandling = NullValueHandling.Ignore)]
        public List<Relation> Relations { get; set; }
    }

    public partial class ExternalAdapter
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public ExternalAdapterName Name { get; set; }

        [JsonProperty("alias", NullValueHandling = NullValueHandling.Ignore)]
        public string Alias { get; set; }

        /// <summary>
        /// The converter attribute sends this string through MinMaxLengthCheckConverter on both
        /// read and write.
        /// </summary>
        [JsonProperty("serialPort", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string SerialPort { get; set; }

        [JsonProperty("baudRate", NullValueHandling = NullValueHandling.Ignore)]
        public long? BaudRate { get; set; }

        [JsonProperty("hardwareDongleBluetoothMacAddress", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string HardwareDongleBluetoothMacAddress { get; set; }

        /// <summary>
        /// Nullable, so a missing key stays null after reading and is left out again on writing.
        /// </summary>
        [JsonProperty("hardwareDongleLedPresent", NullValueHandling = NullValueHandling.Ignore)]
        public bool? hardwareDongleLedPresent { get; set; }
    }

    public partial class Relation
    {
        /// <summary>
        /// Refers to an ExternalAdapter by its Id; nothing in these classes checks that an adapter
        /// with that Id exists.
        /// </summary>
        [JsonProperty("externalAdapterId")]
        public long ExternalAdapterId { get; set; }

        [JsonProperty("externalAdapterDescription", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string ExternalAdapterDescription { get; set; }

        /// <summary>
        /// Unlike the optional fields, the controller, app and config fields have no Ignore
        /// setting, so a null value here is written out as null.
        /// </summary>
        [JsonProperty("controllerId")]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string ControllerId { get; set; }

        [JsonProperty("controllerDescription")]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string ControllerDescription { get; set; }

        [JsonProperty("appName")]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string AppName { get; set; }

        [JsonProperty("configName")]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string ConfigName { get; set; }

        [JsonProperty("externalTarget", NullValueHandling = NullValueHandling.Ignore)]
        public ExternalTarget ExternalTarget { get; set; }

        [JsonProperty("authorization", NullValueHandling = NullValueHandling.Ignore)]
        public Authorization Authorization { get; set; }
    }

    public partial class Authorization
    {
        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string Description { get; set; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string Id { get; set; }

        /// <summary>
        /// Kept as a plain nullable number; no mapping to named values is applied here, unlike the
        /// adapter name.
        /// </summary>
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public long? Type { get; set; }
    }

    public partial class ExternalTarget
    {
        [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string Address { get; set; }

        [JsonProperty("alias", NullValueHandling = NullValueHandling.Ignore)]
        public string Alias { get; set; }

        [JsonProperty("consoleDescription", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MinMaxLengthCheckConverter))]
        public string ConsoleDescription { get; set; }

        [JsonProperty("consoleType", NullValueHandling = NullValueHandling.Ignore)]
        public long? ConsoleType { get; set; }
    }

    public partial class reWASDRelationsJson
    {
        /// <summary>
        /// Uses the same Settings as ToJson, so text written by ToJson reads back with the same
        /// adapter-name mapping.
        /// </summary>
        public static reWASDRelationsJson FromJson(string json) => JsonConvert.DeserializeObject<reWASDRelationsJson>(json, Converter.Settings);
    }

    public static class Serialize
    {
        /// <summary>
        /// Declared as an extension method, so callers write data.ToJson(); the output is indented
        /// because of Settings.
        /// </summary>
        public static string ToJson(this reWASDRelationsJson self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// MetadataPropertyHandling.Ignore stops keys such as $type or $id from being treated as
        /// serializer metadata. DateParseHandling.None keeps date-like strings as plain strings
        /// when reading. Any DateTime values would be handled as ISO 8601 text, with times that
        /// have no zone taken as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.Indented,
            Converters =
            {
                ExternalAdapterNameConverter.Singleton,
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal },
            },
        };
    }

    internal class ExternalAdapterNameConverter : JsonConverter
    {
        /// <summary>
        /// Also accepting the nullable form lets this one converter serve ExternalAdapterName?
        /// properties as well.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(ExternalAdapterName) || t == typeof(ExternalAdapterName?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null result rather than a default adapter type.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            // Matching is exact and case-sensitive: "esp32s3" gives Esp32s3, but "ESP32" goes to
            // the default branch.
            switch (value)
            {
                case "bluetooth":
                    return ExternalAdapterName.Bluetooth;
                case "esp32":
                    return ExternalAdapterName.Esp32;
                case "esp32s2":
                    return ExternalAdapterName.Esp32s2;
                case "esp32s3":
                    return ExternalAdapterName.Esp32s3;
                case "gimx":
                    return ExternalAdapterName.Gimx;
                // Any unknown name becomes Bluetooth rather than raising an error, so reading
                // never fails on the adapter name alone.
                default:
                    return ExternalAdapterName.Bluetooth;
            }
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // A null value is written as JSON null, mirroring how ReadJson treats a null token.
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (ExternalAdapterName)untypedValue;
            switch (value)
            {
                case ExternalAdapterName.Bluetooth:
                    serializer.Serialize(writer, "bluetooth");
                    return;
                case ExternalAdapterName.Esp32:
                    serializer.Serialize(writer, "esp32");
                    return;
                case ExternalAdapterName.Esp32s2:
                    serializer.Serialize(writer, "esp32s2");
                    return;
                case ExternalAdapterName.Esp32s3:
                    serializer.Serialize(writer, "esp32s3");
                    return;
                case ExternalAdapterName.Gimx:
                    serializer.Serialize(writer, "gimx");
                    return;
            }
            // Reached only for a value outside the five named members, such as one cast from an
            // arbitrary integer.
            throw new Exception("Cannot marshal type ExternalAdapterName");
        }

        /// <summary>
        /// Shared instance; the converter holds no state, so one copy serves every call.
        /// </summary>
        public static readonly ExternalAdapterNameConverter Singleton = new ExternalAdapterNameConverter();
    }

    internal class MinMaxLengthCheckConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(string);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            var MinMaxText = serializer.Deserialize<string>(reader);
            // A string of one or more characters is returned unchanged; for example, "COM3" comes
            // back as "COM3". A null (a relation saved without a controller description) or empty
            // string gives "".
            if (MinMaxText?.Length >= 1)
            {
                return MinMaxText;
            }
            return "";
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {

            var MinMaxText = (string)untypedValue;
            // A non-empty string is written unchanged through the serializer; for example, "COM3"
            // becomes the JSON string "COM3".
            if (MinMaxText.Length >= 1)
            {
                serializer.Serialize(writer, MinMaxText);
                return;
            }
            // An empty string is written as "", which ReadJson reads back as "".
            serializer.Serialize(writer, "");
        }

        /// <summary>
        /// Shared stateless instance; the JsonConverter attributes above create their own instances
        /// from the type.
        /// </summary>
        public static readonly MinMaxLengthCheckConverter Singleton = new MinMaxLengthCheckConverter();
    }
}
