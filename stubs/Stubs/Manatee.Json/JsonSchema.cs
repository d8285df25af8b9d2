// Stand-in for Manatee.Json (JSON values, serializer and JSON-schema validation), which no registry
// here serves. It holds the members the program calls to load its schema and validate a config
// file; the validation itself is handed on to the served JsonSchema.Net package.
using System.Text.Json;
using Manatee.Json.Schema;

namespace Manatee.Json
{
    public class JsonValue
    {
        internal string Text { get; private set; }

        public static JsonValue Parse(string source)
        {
            using (JsonDocument.Parse(source))
            {
            }
            return new JsonValue { Text = source };
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace Manatee.Json.Serialization
{
    public class JsonSerializer
    {
        public T Deserialize<T>(JsonValue json)
        {
            if (typeof(T) == typeof(JsonSchema))
            {
                return (T)(object)new JsonSchema(global::Json.Schema.JsonSchema.FromText(json.ToString()));
            }
            return System.Text.Json.JsonSerializer.Deserialize<T>(json.ToString());
        }
    }
}

namespace Manatee.Json.Schema
{
    public class JsonSchema
    {
        private readonly global::Json.Schema.JsonSchema _schema;

        internal JsonSchema(global::Json.Schema.JsonSchema schema)
        {
            _schema = schema;
        }

        public ValidationResults Validate(JsonValue json)
        {
            using (JsonDocument document = JsonDocument.Parse(json.ToString()))
            {
                return new ValidationResults { IsValid = _schema.Evaluate(document.RootElement).IsValid };
            }
        }
    }

    public class ValidationResults
    {
        public bool IsValid { get; internal set; }
    }
}
