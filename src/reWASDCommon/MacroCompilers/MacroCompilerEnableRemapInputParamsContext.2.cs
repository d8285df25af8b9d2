/*
 * Describes to System.Text.Json how to build and write a request object that turns on input
 * remapping, and the nested types it contains, so that no reflection is needed at run time. Each
 * Create_ method builds the type metadata for one type, unless the options already carry a
 * converter for that type, and marks this context as its owner. The lazily cached public
 * properties obtain that metadata through Options.GetTypeInfo. When writing, the request's handler
 * writes its fields in a fixed order and hands each nested value to that value's own handler, such
 * as the array handler below.
 */
using MacroCompiler;
using reWASDCommon.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;

namespace reWASDCommon.MacroCompilers
{
    internal partial class MacroCompilerEnableRemapInputParamsContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the metadata for arrays of ControllerProfileInfoCollection. Arrays have no
        /// parameterless constructor to call, so the metadata describes the array only through its
        /// element type and a write handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]> Create_ControllerProfileInfoCollectionArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // TryGetTypeInfoForRuntimeCustomConverter returns true when the options hold a
            // converter for this exact array type. In that case the converter's metadata is kept,
            // and the block below is skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]> jsonTypeInfo))
            {
                // With ObjectCreator left null, the library builds arrays itself when reading. It
                // does not call a factory delegate here.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = ControllerProfileInfoCollectionArraySerializeHandler
                };

                // CreateArrayInfo takes the element metadata from the same options. Each element
                // is therefore read and written with whatever metadata the options resolve for
                // ControllerProfileInfoCollection.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection>(options, objectInfo);
                // A null NumberHandling sets no per-type override. Numbers inside the array follow
                // the number handling set on the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both branches reach this line, so even a custom-converter result is stamped as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes one JSON value for the whole array and nothing else. The caller has already
        /// written the property name, so exactly one value must follow it.
        /// </summary>
        private void ControllerProfileInfoCollectionArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]? value)
        {
            // A null array becomes the JSON literal null rather than an empty array. This is the
            // one place where null and empty come out differently.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // An array with zero elements still writes the brackets, giving [] and keeping the
            // output well formed.
            writer.WriteStartArray();
            // Elements are written in index order. For an array of length 3, the handler runs for
            // indexes 0, 1 and 2, and each result is separated by a comma inside the brackets.
            for (int i = 0; i < value.Length; i++)
            {
                // Each element goes through ControllerProfileInfoCollectionSerializeHandler. That
                // handler must write exactly one value per call, including for a null element, or
                // the array would be malformed.
                ControllerProfileInfoCollectionSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        ///Defines the JsonTypeInfo&lt;ConsoleType&gt; for the current context.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType> ConsoleType
            => _ConsoleType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType>)Options.GetTypeInfo(typeof(global::reWASDCommon.Infrastructure.Enums.ConsoleType));

        /// <summary>
        /// Builds the metadata for the ConsoleType enum. It follows the same pattern as the other
        /// Create_ methods but uses a value converter instead of object metadata.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType> Create_ConsoleType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter for ConsoleType registered on the options, for example one that writes
            // names instead of numbers, takes priority over the default below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDCommon.Infrastructure.Enums.ConsoleType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType>? jsonTypeInfo))
            {
                // GetEnumConverter returns the library's default enum converter. That converter
                // writes the member's underlying numeric value, not its name.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDCommon.Infrastructure.Enums.ConsoleType>(options));
            }

            // Marking this context as the origin lets the library know which resolver produced the
            // metadata, even when the runtime converter path was taken.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        ///Defines the JsonTypeInfo&lt;LEDSupportedDevice&gt; for the current context.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice> LEDSupportedDevice
            => _LEDSupportedDevice ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice>)Options.GetTypeInfo(typeof(global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice));

        /// <summary>
        /// Builds the metadata for the LEDSupportedDevice enum, handling it exactly like
        /// ConsoleType.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice> Create_LEDSupportedDevice(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice>? jsonTypeInfo))
            {
                // Without a custom converter on the options, LEDSupportedDevice values are read
                // and written as their underlying numbers.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        ///Defines the JsonTypeInfo&lt;MacroCompilerEnableRemapInputParams&gt; for the current context.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapInputParams> MacroCompilerEnableRemapInputParams
            => _MacroCompilerEnableRemapInputParams ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapInputParams>)Options.GetTypeInfo(typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams));

        /// <summary>
        /// Builds the metadata for the top-level request type. It links three pieces together: the
        /// parameterless constructor used when reading, the property table from
        /// MacroCompilerEnableRemapInputParamsPropInit, and the direct write handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapInputParams> Create_MacroCompilerEnableRemapInputParams(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a converter for the request type, that converter fully replaces
            // the object metadata and the write handler below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::MacroCompiler.MacroCompilerEnableRemapInputParams>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapInputParams>? jsonTypeInfo))
            {
                // The property table is only produced when the library first asks for it, for
                // example to read JSON or to write when the direct handler cannot be used. The
                // options are captured from the enclosing call, and the lambda's own argument is
                // ignored.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::MacroCompiler.MacroCompilerEnableRemapInputParams> objectInfo = new()
                {
                    ObjectCreator = static () => new global::MacroCompiler.MacroCompilerEnableRemapInputParams(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MacroCompilerEnableRemapInputParamsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = MacroCompilerEnableRemapInputParamsSerializeHandler
                };

                // CreateObjectInfo combines the creator, the lazy property table and the handler
                // into one JsonTypeInfo. The handler is the fast path for writing.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::MacroCompiler.MacroCompilerEnableRemapInputParams>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Both branches set this context as the owner before the metadata is returned and
            // cached.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one JsonPropertyInfo per request property, twelve in all. The array index order
        /// matches the order in which MacroCompilerEnableRemapInputParamsSerializeHandler writes
        /// them.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] MacroCompilerEnableRemapInputParamsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size is fixed at 12, so adding a property to the request means enlarging this
            // array, adding an entry below, and writing it in the handler.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[12];

            // Every entry has the same shape. The getter and setter cast the boxed object to the
            // request type, and the JSON name is the fixed string given, so a naming policy on the
            // options does not change it.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).GamepadProfilesId,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).GamepadProfilesId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "GamepadProfilesId",
                JsonPropertyName = "GamepadProfilesId"
            };

            // CreatePropertyInfo turns the plain description into the library's property metadata,
            // using the options to find the converter for string.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // The ! in the setter only silences nullability warnings. When reading, a JSON null
            // for CurrentControllerId is stored in the property as null.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).CurrentControllerId,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).CurrentControllerId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CurrentControllerId",
                JsonPropertyName = "CurrentControllerId"
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // CurrentSlot is an int with no NumberHandling of its own. Under the default options
            // it must arrive as a JSON number, so a quoted value such as "2" is rejected.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).CurrentSlot,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).CurrentSlot = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CurrentSlot",
                JsonPropertyName = "CurrentSlot"
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // IsAllControllersOffline is a bool property. Its converter accepts only JSON true or
            // false when reading.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).IsAllControllersOffline,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).IsAllControllersOffline = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsAllControllersOffline",
                JsonPropertyName = "IsAllControllersOffline"
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // EnableRemapBundle is a nested object. Its metadata is resolved through the same
            // options when the property metadata is created.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapBundle?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).EnableRemapBundle,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).EnableRemapBundle = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EnableRemapBundle",
                JsonPropertyName = "EnableRemapBundle"
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // ExternalDeviceRelationsCollection is described as a nullable List of
            // ExternalDeviceRelation, so the list and its elements are handled through the
            // metadata the options resolve for those types.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ExternalDeviceRelationsCollection,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ExternalDeviceRelationsCollection = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExternalDeviceRelationsCollection",
                JsonPropertyName = "ExternalDeviceRelationsCollection"
            };

            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // Slots holds a list of per-slot parameter objects, each described by the
            // MacroCompilerEnableRemapSlotParams metadata at the end of this class.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).Slots,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).Slots = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Slots",
                JsonPropertyName = "Slots"
            };

            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // UserSettings is a single nested object. When reading, a JSON null in its place is
            // assigned to the property as null.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).UserSettings,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).UserSettings = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserSettings",
                JsonPropertyName = "UserSettings"
            };

            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // ControllerProfileInfoCollections uses the array metadata built by
            // Create_ControllerProfileInfoCollectionArray at the top of this class.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection[]?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ControllerProfileInfoCollections,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ControllerProfileInfoCollections = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ControllerProfileInfoCollections",
                JsonPropertyName = "ControllerProfileInfoCollections"
            };

            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ShowGuiMessages,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ShowGuiMessages = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowGuiMessages",
                JsonPropertyName = "ShowGuiMessages"
            };

            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // ChangeGamepadSlot and the SlotNumber that follows it sit in the same object as
            // CurrentSlot but are separate fields. Each keeps its own value when read or written.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ChangeGamepadSlot,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).ChangeGamepadSlot = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChangeGamepadSlot",
                JsonPropertyName = "ChangeGamepadSlot"
            };

            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // SlotNumber follows the same int rules as CurrentSlot: a JSON number is required
            // unless the options relax number handling.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).SlotNumber,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapInputParams)obj).SlotNumber = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SlotNumber",
                JsonPropertyName = "SlotNumber"
            };

            // Index 11 is the last slot, which fills all twelve entries.
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            // The library keeps this array after the first request, so the initializer runs at
            // most once per type metadata instance.
            return properties;
        }
        /// <summary>
        /// Writes a whole request as one JSON object without going through the property table. The
        /// keys come out in a fixed order, and null members are written as null rather than
        /// skipped.
        /// </summary>
        private void MacroCompilerEnableRemapInputParamsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::MacroCompiler.MacroCompilerEnableRemapInputParams? value)
        {
            // A null request is written as the JSON literal null, and no object braces follow it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Everything between this call and WriteEndObject becomes members of one object. Each
            // WritePropertyName must be followed by exactly one value.
            writer.WriteStartObject();

            // WriteString writes a null string as JSON null. For example, with GamepadProfilesId
            // "p1" and CurrentControllerId null, the output begins
            // {"GamepadProfilesId":"p1","CurrentControllerId":null.
            writer.WriteString(PropName_GamepadProfilesId, value.GamepadProfilesId);
            writer.WriteString(PropName_CurrentControllerId, value.CurrentControllerId);
            // Numbers and booleans are written as raw JSON values. A CurrentSlot of 2 becomes
            // "CurrentSlot":2, not "2".
            writer.WriteNumber(PropName_CurrentSlot, value.CurrentSlot);
            writer.WriteBoolean(PropName_IsAllControllersOffline, value.IsAllControllersOffline);
            // Nested values are written in two steps: the name first, then a handler that must
            // write exactly one value. Skipping that value would leave the writer holding a name
            // with nothing after it.
            writer.WritePropertyName(PropName_EnableRemapBundle);
            EnableRemapBundleSerializeHandler(writer, value.EnableRemapBundle);
            // The device relation list and the slot list each go through their own list handler,
            // so each becomes a JSON array or null under the same rules as the array handler
            // above.
            writer.WritePropertyName(PropName_ExternalDeviceRelationsCollection);
            ListExternalDeviceRelationSerializeHandler(writer, value.ExternalDeviceRelationsCollection);
            writer.WritePropertyName(PropName_Slots);
            ListMacroCompilerEnableRemapSlotParamsSerializeHandler(writer, value.Slots);
            writer.WritePropertyName(PropName_UserSettings);
            MacroCompilerEnableRemapUserSettingsParamsSerializeHandler(writer, value.UserSettings);
            // This reuses the array handler above. An empty array gives
            // "ControllerProfileInfoCollections":[] and a null one gives
            // "ControllerProfileInfoCollections":null.
            writer.WritePropertyName(PropName_ControllerProfileInfoCollections);
            ControllerProfileInfoCollectionArraySerializeHandler(writer, value.ControllerProfileInfoCollections);
            // The last three members are simple values written directly. This order has to stay in
            // step with the property table for the two ways of writing to produce the same layout.
            writer.WriteBoolean(PropName_ShowGuiMessages, value.ShowGuiMessages);
            writer.WriteBoolean(PropName_ChangeGamepadSlot, value.ChangeGamepadSlot);
            // SlotNumber is written as a plain JSON number, like CurrentSlot. A SlotNumber of 3
            // becomes "SlotNumber":3.
            writer.WriteNumber(PropName_SlotNumber, value.SlotNumber);

            // This closes the object opened above. All twelve members have been written by this
            // point, whatever their values.
            writer.WriteEndObject();
        }

        /// <summary>
        ///Defines the JsonTypeInfo&lt;MacroCompilerEnableRemapSlotParams&gt; for the current context.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapSlotParams> MacroCompilerEnableRemapSlotParams
            => _MacroCompilerEnableRemapSlotParams ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>)Options.GetTypeInfo(typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams));

        /// <summary>
        /// Builds the metadata for one slot's parameters, used for each element of the request's
        /// Slots list. It uses a parameterless constructor, a lazy property table and a direct
        /// write handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapSlotParams> Create_MacroCompilerEnableRemapSlotParams(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the other types, a converter on the options for the slot type replaces all
            // of the metadata below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>? jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::MacroCompiler.MacroCompilerEnableRemapSlotParams> objectInfo = new()
                {
                    ObjectCreator = static () => new global::MacroCompiler.MacroCompilerEnableRemapSlotParams(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MacroCompilerEnableRemapSlotParamsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = MacroCompilerEnableRemapSlotParamsSerializeHandler
                };

                // The property table from MacroCompilerEnableRemapSlotParamsPropInit is built only
                // when first needed, using the options captured from this call.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // The result is stamped as coming from this context whichever branch produced it, then
            // returned for the options to cache.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
