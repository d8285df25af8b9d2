/*
 * Describes to System.Text.Json how WMI connection settings and management objects are read and
 * written, so values of these types can travel inside input-remap settings without reflection.
 * Each public typed property lazily fetches and caches its JsonTypeInfo through Options, and the
 * matching Create_ method builds that metadata the first time. Create_ methods first let a
 * converter registered on the options take over, and otherwise build value, collection or object
 * metadata by hand. The PropInit methods list each property with its getter and setter.
 * ConnectionOptionsSerializeHandler writes ConnectionOptions directly and reuses the cached type
 * infos for its nested values.
 */
using System.Text.Json.Serialization;
using System;
using System.ComponentModel;
using System.Management;
using System.Security;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using static reWASDCommon.MacroCompilers.MacroCompiler;
using reWASDCommon.MacroCompilers;

namespace reWASDCommon.MacroCompilers
{
    internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        #nullable enable
        /// <summary>
        /// Cached metadata for the ImpersonationLevel enum, used by
        /// ConnectionOptionsSerializeHandler when it writes the Impersonation value.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ImpersonationLevel> ImpersonationLevel
        {
            // Options.GetTypeInfo returns the non-generic JsonTypeInfo, so the cast restores the
            // typed form. The ??= keeps the first result, so later reads skip the lookup and share
            // one instance.
            get => _ImpersonationLevel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ImpersonationLevel>)Options.GetTypeInfo(typeof(global::System.Management.ImpersonationLevel));
        }
        #nullable restore
        /// <summary>
        /// Builds the enum metadata for ImpersonationLevel. A converter registered on the options
        /// always wins over the built-in enum converter.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ImpersonationLevel> Create_ImpersonationLevel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for this type, the helper returns metadata
            // wrapping it, and the block below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Management.ImpersonationLevel>(options, out JsonTypeInfo<global::System.Management.ImpersonationLevel> jsonTypeInfo))
            {
                // The built-in enum converter gets only the options and no naming policy, so the
                // enum is written in its numeric form unless a string converter was registered on
                // the options. A value outside the defined members is still written as its number.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::System.Management.ImpersonationLevel>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::System.Management.ImpersonationLevel>(options));
            }
            // Marks this context as the source of the metadata, on both branches, so the options
            // can tell which resolver produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #nullable enable
        /// <summary>
        /// Cached metadata for ManagementNamedValueCollection, the type of the Context property of
        /// ConnectionOptions. ConnectionOptionsSerializeHandler uses it.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementNamedValueCollection> ManagementNamedValueCollection
        {
            // Same lazy pattern as ImpersonationLevel: one lookup through Options, then the field
            // is reused.
            get => _ManagementNamedValueCollection ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementNamedValueCollection>)Options.GetTypeInfo(typeof(global::System.Management.ManagementNamedValueCollection));
        }
        #nullable restore
        /// <summary>
        /// Describes ManagementNamedValueCollection as a plain enumerable collection rather than an
        /// object with properties. Its JSON shape is whatever the collection's own enumerator
        /// yields.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementNamedValueCollection> Create_ManagementNamedValueCollection(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Management.ManagementNamedValueCollection>(options, out JsonTypeInfo<global::System.Management.ManagementNamedValueCollection> jsonTypeInfo))
            {
                // ObjectCreator supplies an empty collection when JSON is read. SerializeHandler
                // is null, so writing always goes through the collection converter and never a
                // fast path.
                JsonCollectionInfoValues<global::System.Management.ManagementNamedValueCollection> objectInfo = new()
                {
                    ObjectCreator = static () => new global::System.Management.ManagementNamedValueCollection(),
                    SerializeHandler = null
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Management.ManagementNamedValueCollection>(options, objectInfo);
                // A null NumberHandling means the collection takes its number handling from the
                // options and overrides nothing.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #nullable enable
        /// <summary>
        /// Cached metadata for ManagementObject, resolved once through Options and then reused.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementObject> ManagementObject
        {
            get => _ManagementObject ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementObject>)Options.GetTypeInfo(typeof(global::System.Management.ManagementObject));
        }
        #nullable restore
        /// <summary>
        /// Builds object metadata for ManagementObject. The parameterless constructor creates
        /// instances when JSON is read, and there is no constructor-parameter metadata.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Management.ManagementObject> Create_ManagementObject(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter registered on the options for ManagementObject replaces all of the
            // object metadata below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Management.ManagementObject>(options, out JsonTypeInfo<global::System.Management.ManagementObject> jsonTypeInfo))
            {
                // The property list is produced only when the initializer lambda runs, so
                // ManagementObjectPropInit is not called until the properties are first needed.
                // The lambda captures the options passed to this method, so the properties are
                // built against those same options.
                JsonObjectInfoValues<global::System.Management.ManagementObject> objectInfo = new()
                {
                    ObjectCreator = static () => new global::System.Management.ManagementObject(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ManagementObjectPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = ManagementObjectSerializeHandler
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Management.ManagementObject>(options, objectInfo);
                // Leaves number handling to the options, as in the collection case.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Lists the ten ConnectionOptions properties known to JSON, in a fixed order that array
        /// slots 0 to 9 keep. Eight are declared on ConnectionOptions itself, and Context and
        /// Timeout on its base class ManagementOptions, which is why those two getters cast to the
        /// base type.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ConnectionOptionsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size 10 must match the number of slots filled below. Adding or removing a
            // property means changing it too.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[10];

            // Authentication uses the AuthenticationLevel enum metadata, so it follows the same
            // numeric-or-registered-converter rule as ImpersonationLevel.
            JsonPropertyInfoValues<global::System.Management.AuthenticationLevel> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).Authentication,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Authentication = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Authentication",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Authority is a string. Since no ignore condition is set, a null value is written as
            // JSON null rather than left out.
            JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).Authority,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Authority = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Authority",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // EnablePrivileges is a bool, so no null case arises. The JSON literal true or false
            // maps straight to the property.
            JsonPropertyInfoValues<bool> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).EnablePrivileges,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).EnablePrivileges = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EnablePrivileges",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Impersonation is resolved through the ImpersonationLevel metadata built by
            // Create_ImpersonationLevel.
            JsonPropertyInfoValues<global::System.Management.ImpersonationLevel> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).Impersonation,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Impersonation = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Impersonation",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Locale is a plain string property with both getter and setter, so it is written out
            // and read back.
            JsonPropertyInfoValues<string> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).Locale,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Locale = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Locale",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // Password has a setter but no getter, so it is accepted when JSON is read and never
            // written out.
            JsonPropertyInfoValues<string> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = null,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Password = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Password",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // SecurePassword is write-only in the same way: only the setter is given. Reading it
            // needs metadata for SecureString from the options.
            JsonPropertyInfoValues<global::System.Security.SecureString> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = null,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).SecurePassword = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SecurePassword",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // Username is a readable and writable string, so it is written out and read back like
            // Locale.
            JsonPropertyInfoValues<string> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ConnectionOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ConnectionOptions)obj).Username,
                Setter = static (obj, value) => ((global::System.Management.ConnectionOptions)obj).Username = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Username",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Context is declared on ManagementOptions, so DeclaringType and both accessors name
            // the base type. Its values use the ManagementNamedValueCollection collection
            // metadata.
            JsonPropertyInfoValues<global::System.Management.ManagementNamedValueCollection> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ManagementOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementOptions)obj).Context,
                Setter = static (obj, value) => ((global::System.Management.ManagementOptions)obj).Context = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Context",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Timeout is a TimeSpan on ManagementOptions. With default options it appears in JSON
            // as a duration string, so a 30-second timeout is written as "00:00:30".
            JsonPropertyInfoValues<global::System.TimeSpan> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ManagementOptions),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementOptions)obj).Timeout,
                Setter = static (obj, value) => ((global::System.Management.ManagementOptions)obj).Timeout = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Timeout",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // The returned array is the full property set. Slots 5 and 6 take part only when
            // reading.
            return properties;
        }

        #nullable enable
        /// <summary>
        /// Writes a ConnectionOptions directly with the writer, property by property, in the same
        /// order as ConnectionOptionsPropInit. Password and SecurePassword are left out, since the
        /// metadata gives them no getter, so the output has eight properties.
        /// </summary>
        private void ConnectionOptionsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Management.ConnectionOptions? value)
        {
            // A null instance becomes the JSON literal null and no object is started, so the
            // caller always gets exactly one JSON value.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Enum and nested values need the property name written first and the value serialized
            // next with its own metadata, whereas strings and bools are written as name and value
            // in one call.
            writer.WritePropertyName(PropName_Authentication);
            // Going through the AuthenticationLevel type info keeps this output the same as the
            // metadata path, including any converter registered on the options.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Authentication, AuthenticationLevel);
            // A null Authority is written as JSON null under its name, not skipped.
            writer.WriteString(PropName_Authority, value.Authority);
            writer.WriteBoolean(PropName_EnablePrivileges, value.EnablePrivileges);
            writer.WritePropertyName(PropName_Impersonation);
            // Uses the cached ImpersonationLevel property, so the first write here triggers
            // Create_ImpersonationLevel once.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Impersonation, ImpersonationLevel);
            writer.WriteString(PropName_Locale, value.Locale);
            writer.WriteString(PropName_Username, value.Username);
            writer.WritePropertyName(PropName_Context);
            // Context belongs to ManagementOptions, so it is reached through a cast to the base
            // class. The collection metadata has no fast path, so this nested value is written by
            // the collection converter.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::System.Management.ManagementOptions)value).Context, ManagementNamedValueCollection);
            writer.WritePropertyName(PropName_Timeout);
            // Timeout is written through TimeSpan metadata from this context, so for example 2
            // minutes becomes "00:02:00".
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::System.Management.ManagementOptions)value).Timeout, TimeSpan);
            // Closes the object opened above. Each start must be matched, or the writer's depth
            // check fails.
            writer.WriteEndObject();
        }
        #nullable restore

        /// <summary>
        /// Lists the ten ManagementObject properties in the order ManagementObject, then
        /// ManagementBaseObject, then Component. Entries with a null Setter are written but never
        /// assigned when reading; only Options, Path, Scope and Site can be set from JSON.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ManagementObjectPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Ten slots, matching info0 to info9 below.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[10];

            // ClassPath as seen through ManagementObject is read-only here: the getter is set and
            // the setter is null.
            JsonPropertyInfoValues<global::System.Management.ManagementPath> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementObject)obj).ClassPath,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClassPath",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Options holds an ObjectGetOptions. Both accessors are set, so it is written and can
            // be replaced from JSON.
            JsonPropertyInfoValues<global::System.Management.ObjectGetOptions> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ManagementObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementObject)obj).Options,
                Setter = static (obj, value) => ((global::System.Management.ManagementObject)obj).Options = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Options",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Path is virtual and settable, so a value read from JSON is handed to the Path setter
            // of the created object.
            JsonPropertyInfoValues<global::System.Management.ManagementPath> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementObject)obj).Path,
                Setter = static (obj, value) => ((global::System.Management.ManagementObject)obj).Path = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Path",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Scope takes a ManagementScope and is both written and read.
            JsonPropertyInfoValues<global::System.Management.ManagementScope> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Management.ManagementObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementObject)obj).Scope,
                Setter = static (obj, value) => ((global::System.Management.ManagementObject)obj).Scope = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Scope",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // A second ClassPath entry, declared on ManagementBaseObject and reached through a
            // cast to that type. It has the same JSON name as slot 0 and is also read-only.
            JsonPropertyInfoValues<global::System.Management.ManagementPath> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementBaseObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementBaseObject)obj).ClassPath,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClassPath",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // Properties is the object's PropertyDataCollection. It is written but, with no
            // setter, never assigned from JSON.
            JsonPropertyInfoValues<global::System.Management.PropertyDataCollection> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementBaseObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementBaseObject)obj).Properties,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Properties",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // Qualifiers is read-only in the same way, exposing the QualifierDataCollection.
            JsonPropertyInfoValues<global::System.Management.QualifierDataCollection> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementBaseObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementBaseObject)obj).Qualifiers,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Qualifiers",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // SystemProperties is another read-only PropertyDataCollection taken from
            // ManagementBaseObject.
            JsonPropertyInfoValues<global::System.Management.PropertyDataCollection> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Management.ManagementBaseObject),
                Converter = null,
                Getter = static (obj) => ((global::System.Management.ManagementBaseObject)obj).SystemProperties,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SystemProperties",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Container is inherited from Component and exposed only through its getter, so it is
            // written and ignored when reading.
            JsonPropertyInfoValues<global::System.ComponentModel.IContainer> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.ComponentModel.Component),
                Converter = null,
                Getter = static (obj) => ((global::System.ComponentModel.Component)obj).Container,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Container",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Site is the one Component property with a setter, so it can be assigned from JSON.
            // Its declared type is the ISite interface, and its metadata is resolved from the
            // options.
            JsonPropertyInfoValues<global::System.ComponentModel.ISite> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.ComponentModel.Component),
                Converter = null,
                Getter = static (obj) => ((global::System.ComponentModel.Component)obj).Site,
                Setter = static (obj, value) => ((global::System.ComponentModel.Component)obj).Site = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Site",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // All ten entries are returned together. Which of them can be read back depends only
            // on whether a setter was given.
            return properties;
        }
    }
}
