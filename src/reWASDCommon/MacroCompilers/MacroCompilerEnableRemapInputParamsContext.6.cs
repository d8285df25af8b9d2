/*
 * Supplies compile-time System.Text.Json metadata, as one piece of a partial serializer context,
 * for a secret text value, a time span, a controller-to-external-device relation and the external
 * client. Each Create_ method first defers to any converter registered on the options at runtime.
 * Otherwise it builds metadata from creator delegates, a lazily run property initializer and a
 * fast-path serialize handler. Public properties hand out that metadata by asking the context's
 * options and caching the result in a backing field. The relation's handler writes its members in
 * a fixed order and calls the nested handlers directly, so nested objects are written without a
 * further metadata lookup.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;

namespace reWASDCommon.MacroCompilers;

internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds metadata for SecureString as an ordinary object with a parameterless creator and a
    /// single Length property. The fast-path handler below writes only that length and never the
    /// characters the value holds.
    /// </summary>
    private JsonTypeInfo<SecureString> Create_SecureString(JsonSerializerOptions options)
    {
        // When the options carry a runtime converter for SecureString, this call supplies type
        // info built around that converter, and the generated metadata below is skipped entirely.
        if (!JsonSerializerContext.TryGetTypeInfoForRuntimeCustomConverter<SecureString>(options, out JsonTypeInfo<SecureString> jsonTypeInfo))
        {
            JsonObjectInfoValues<SecureString> jsonObjectInfoValues = new JsonObjectInfoValues<SecureString>()
            {
                ObjectCreator = () => new SecureString(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (JsonSerializerContext _) => SecureStringPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = SecureStringSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SecureString>(options, jsonObjectInfoValues);
            // A null number handling means the type takes whatever number handling the options
            // set.
            jsonTypeInfo.NumberHandling = new JsonNumberHandling?();
        }
        // This is set on both branches, so the returned info always reports this context as its
        // source, whether it wraps a runtime converter or the generated metadata.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Describes Length as a public, non-virtual int property with a getter only. Because there is
    /// no setter, a Length found in JSON is not assigned to the created SecureString when reading.
    /// </summary>
    private static JsonPropertyInfo[] SecureStringPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] jsonPropertyInfo = new JsonPropertyInfo[1];
        JsonPropertyInfoValues<int> jsonPropertyInfoValues = new JsonPropertyInfoValues<int>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SecureString),
            Converter = null,
            Getter = (object obj) => ((SecureString)obj).Length,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "Length",
            JsonPropertyName = null
        };
        jsonPropertyInfo[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, jsonPropertyInfoValues);
        return jsonPropertyInfo;
    }

    /// <summary>
    /// Writes a null reference as JSON null. Otherwise it writes an object with one numeric member
    /// named by PropName_Length. For example, a SecureString holding four characters is written as
    /// an object whose single member has the value 4.
    /// </summary>
    private void SecureStringSerializeHandler(Utf8JsonWriter writer, SecureString value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteNumber(PropName_Length, value.Length);
        writer.WriteEndObject();
    }

    /// <summary>
    /// The backing field starts null. The first read asks the options for TimeSpan info, casts it
    /// and stores it, and later reads return the stored instance without another lookup.
    /// </summary>
    public JsonTypeInfo<TimeSpan> TimeSpan
    {
        get
        {
            return this._TimeSpan ?? (this._TimeSpan = (JsonTypeInfo<TimeSpan>)base.Options.GetTypeInfo(typeof(TimeSpan)));
        }
    }

    /// <summary>
    /// TimeSpan is treated as a single JSON value rather than an object, so it gets value info
    /// wrapping the library's built-in TimeSpan converter instead of property metadata. This
    /// applies unless a runtime converter for TimeSpan is registered. The built-in converter writes
    /// a string, so 1.5 seconds becomes "00:00:01.5000000".
    /// </summary>
    private JsonTypeInfo<TimeSpan> Create_TimeSpan(JsonSerializerOptions options)
    {
        if (!JsonSerializerContext.TryGetTypeInfoForRuntimeCustomConverter<TimeSpan>(options, out JsonTypeInfo<TimeSpan> jsonTypeInfo))
        {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TimeSpan>(options, JsonMetadataServices.TimeSpanConverter);
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Uses the same lazy pattern as TimeSpan: the options are asked once, the result is cast to
    /// the relation's typed info, and that result is kept in the backing field.
    /// </summary>
    public JsonTypeInfo<ExternalDeviceRelation> ExternalDeviceRelation
    {
        get
        {
            return this._ExternalDeviceRelation ?? (this._ExternalDeviceRelation = (JsonTypeInfo<ExternalDeviceRelation>)base.Options.GetTypeInfo(typeof(ExternalDeviceRelation)));
        }
    }

    /// <summary>
    /// Builds object metadata for the relation with a parameterless creator, a deferred nine-entry
    /// property list and the fast-path handler that follows it.
    /// </summary>
    private JsonTypeInfo<ExternalDeviceRelation> Create_ExternalDeviceRelation(JsonSerializerOptions options)
    {
        if (!JsonSerializerContext.TryGetTypeInfoForRuntimeCustomConverter<ExternalDeviceRelation>(options, out JsonTypeInfo<ExternalDeviceRelation> jsonTypeInfo))
        {
            JsonObjectInfoValues<ExternalDeviceRelation> jsonObjectInfoValues = new JsonObjectInfoValues<ExternalDeviceRelation>()
            {
                ObjectCreator = () => new ExternalDeviceRelation(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (JsonSerializerContext _) => ExternalDeviceRelationPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = ExternalDeviceRelationSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ExternalDeviceRelation>(options, jsonObjectInfoValues);
            jsonTypeInfo.NumberHandling = new JsonNumberHandling?();
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Lists the nine public properties in the same order the fast-path handler writes them. The
    /// handler does not read this array, so each member added here also needs its own write in
    /// ExternalDeviceRelationSerializeHandler, and the reverse.
    /// </summary>
    private static JsonPropertyInfo[] ExternalDeviceRelationPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] jsonPropertyInfo = new JsonPropertyInfo[9];
        JsonPropertyInfoValues<ExternalDevice> jsonPropertyInfoValues = new JsonPropertyInfoValues<ExternalDevice>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ExternalDevice,
            Setter = delegate (object obj, ExternalDevice value)
            {
                ((ExternalDeviceRelation)obj).ExternalDevice = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ExternalDevice",
            JsonPropertyName = null
        };
        // ExternalDevice, ExternalClient and GamepadAuth are object types whose own metadata is
        // resolved through the options. These entries only say how to get and set the member on
        // the relation.
        jsonPropertyInfo[0] = JsonMetadataServices.CreatePropertyInfo<ExternalDevice>(options, jsonPropertyInfoValues);
        JsonPropertyInfoValues<ExternalClient> jsonPropertyInfoValues2 = new JsonPropertyInfoValues<ExternalClient>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ExternalClient,
            Setter = delegate (object obj, ExternalClient value)
            {
                ((ExternalDeviceRelation)obj).ExternalClient = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ExternalClient",
            JsonPropertyName = null
        };
        jsonPropertyInfo[1] = JsonMetadataServices.CreatePropertyInfo<ExternalClient>(options, jsonPropertyInfoValues2);
        JsonPropertyInfoValues<GamepadAuth> jsonPropertyInfoValues3 = new JsonPropertyInfoValues<GamepadAuth>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).AuthGamepad,
            Setter = delegate (object obj, GamepadAuth value)
            {
                ((ExternalDeviceRelation)obj).AuthGamepad = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "AuthGamepad",
            JsonPropertyName = null
        };
        jsonPropertyInfo[2] = JsonMetadataServices.CreatePropertyInfo<GamepadAuth>(options, jsonPropertyInfoValues3);
        JsonPropertyInfoValues<string> jsonPropertyInfoValues4 = new JsonPropertyInfoValues<string>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ControllerId,
            Setter = delegate (object obj, string value)
            {
                ((ExternalDeviceRelation)obj).ControllerId = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ControllerId",
            JsonPropertyName = null
        };
        jsonPropertyInfo[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, jsonPropertyInfoValues4);
        JsonPropertyInfoValues<string> jsonPropertyInfoValues5 = new JsonPropertyInfoValues<string>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ControllerDescription,
            Setter = delegate (object obj, string value)
            {
                ((ExternalDeviceRelation)obj).ControllerDescription = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ControllerDescription",
            JsonPropertyName = null
        };
        jsonPropertyInfo[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, jsonPropertyInfoValues5);
        // ControllerIds has a getter but no setter, so reading JSON cannot replace the list
        // instance held by the relation.
        JsonPropertyInfoValues<List<ulong>> jsonPropertyInfoValues6 = new JsonPropertyInfoValues<List<ulong>>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ControllerIds,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ControllerIds",
            JsonPropertyName = null
        };
        jsonPropertyInfo[5] = JsonMetadataServices.CreatePropertyInfo<List<ulong>>(options, jsonPropertyInfoValues6);
        JsonPropertyInfoValues<string> jsonPropertyInfoValues7 = new JsonPropertyInfoValues<string>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).GameName,
            Setter = delegate (object obj, string value)
            {
                ((ExternalDeviceRelation)obj).GameName = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "GameName",
            JsonPropertyName = null
        };
        jsonPropertyInfo[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, jsonPropertyInfoValues7);
        JsonPropertyInfoValues<string> jsonPropertyInfoValues8 = new JsonPropertyInfoValues<string>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ConfigName,
            Setter = delegate (object obj, string value)
            {
                ((ExternalDeviceRelation)obj).ConfigName = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ConfigName",
            JsonPropertyName = null
        };
        jsonPropertyInfo[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, jsonPropertyInfoValues8);
        // ExternalDeviceId is getter-only as well. It is written out, but no value is assigned to
        // it on read.
        JsonPropertyInfoValues<string> jsonPropertyInfoValues9 = new JsonPropertyInfoValues<string>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ExternalDeviceRelation),
            Converter = null,
            Getter = (object obj) => ((ExternalDeviceRelation)obj).ExternalDeviceId,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = new JsonNumberHandling?(),
            PropertyName = "ExternalDeviceId",
            JsonPropertyName = null
        };
        jsonPropertyInfo[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, jsonPropertyInfoValues9);
        return jsonPropertyInfo;
    }

    /// <summary>
    /// Writes the relation's members in a fixed order: three nested objects, two strings, the id
    /// list, and then three more strings. A null relation becomes JSON null instead of an object.
    /// </summary>
    private void ExternalDeviceRelationSerializeHandler(Utf8JsonWriter writer, ExternalDeviceRelation value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WritePropertyName(PropName_ExternalDevice);
        // Each nested member is written by calling its handler directly on the same writer, right
        // after its property name. Each nested handler must therefore write exactly one JSON
        // value, null included, or the surrounding object is left malformed.
        this.ExternalDeviceSerializeHandler(writer, value.ExternalDevice);
        writer.WritePropertyName(PropName_ExternalClient);
        this.ExternalClientSerializeHandler(writer, value.ExternalClient);
        writer.WritePropertyName(PropName_AuthGamepad);
        this.GamepadAuthSerializeHandler(writer, value.AuthGamepad);
        // WriteString writes JSON null when the string is null. A relation with no ControllerId
        // still emits that member, with the value null, rather than leaving it out.
        writer.WriteString(PropName_ControllerId, value.ControllerId);
        writer.WriteString(PropName_ControllerDescription, value.ControllerDescription);
        writer.WritePropertyName(PropName_ControllerIds);
        // The member name is written before the list handler runs, so the list handler must always
        // write exactly one value in that position.
        this.ListUInt64SerializeHandler(writer, value.ControllerIds);
        writer.WriteString(PropName_GameName, value.GameName);
        writer.WriteString(PropName_ConfigName, value.ConfigName);
        // ExternalDeviceId is written even though its metadata has no setter. The value therefore
        // appears in the output but is not assigned when the JSON is read back.
        writer.WriteString(PropName_ExternalDeviceId, value.ExternalDeviceId);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Cached on first access like the other type-info properties. Both this getter and the
    /// relation's handler depend on the ExternalClient metadata that Create_ExternalClient
    /// supplies.
    /// </summary>
    public JsonTypeInfo<ExternalClient> ExternalClient
    {
        get
        {
            return this._ExternalClient ?? (this._ExternalClient = (JsonTypeInfo<ExternalClient>)base.Options.GetTypeInfo(typeof(ExternalClient)));
        }
    }

    /// <summary>
    /// Follows the same shape as the relation. A runtime converter is used first if one is
    /// registered. Otherwise the metadata gets a parameterless creator, a deferred property list
    /// from ExternalClientPropInit and ExternalClientSerializeHandler as the fast path.
    /// </summary>
    private JsonTypeInfo<ExternalClient> Create_ExternalClient(JsonSerializerOptions options)
    {
        if (!JsonSerializerContext.TryGetTypeInfoForRuntimeCustomConverter<ExternalClient>(options, out JsonTypeInfo<ExternalClient> jsonTypeInfo))
        {
            JsonObjectInfoValues<ExternalClient> jsonObjectInfoValues = new JsonObjectInfoValues<ExternalClient>()
            {
                ObjectCreator = () => new ExternalClient(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (JsonSerializerContext _) => ExternalClientPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = ExternalClientSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ExternalClient>(options, jsonObjectInfoValues);
            jsonTypeInfo.NumberHandling = new JsonNumberHandling?();
        }
        // This is assigned on both outcomes, so callers can always trace the client metadata back
        // to this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
