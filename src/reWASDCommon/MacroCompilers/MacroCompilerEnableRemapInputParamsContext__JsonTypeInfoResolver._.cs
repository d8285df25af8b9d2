namespace reWASDCommon.MacroCompilers {
    using global::MacroCompiler;
    using global::reWASDProtocol.Infrastructure;
    using global::reWASDProtocol.Infrastructure.Enums;
    using global::System;
    using global::System.Buffers;
    using global::System.Buffers.Text;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Globalization;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Nodes;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Converters;
    using global::System.Text.Json.Serialization.Metadata;

#nullable disable

    [JsonSerializable(typeof(global::MacroCompiler.MacroCompilerEnableRemapInputParams))]
    [GeneratedCode("System.Text.Json.SourceGeneration", "8.0.10.11423")]
    internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] MacroCompilerEnableRemapSlotParamsPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[7];

            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).SlotIndex,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).SlotIndex = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SlotIndex",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).GameName,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).GameName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "GameName",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).ConfigName,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).ConfigName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ConfigName",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).ConfigPath,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).ConfigPath = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ConfigPath",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).AdaptiveLeftTriggerPresent,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).AdaptiveLeftTriggerPresent = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AdaptiveLeftTriggerPresent",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).AdaptiveRightTriggerPresent,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).AdaptiveRightTriggerPresent = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AdaptiveRightTriggerPresent",
                JsonPropertyName = null
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<KeyValuePair<ulong, uint>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapSlotParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).PhysicalControllerForApply,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapSlotParams)obj).PhysicalControllerForApply = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PhysicalControllerForApply",
                JsonPropertyName = null
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            return properties;
        }

        private void MacroCompilerEnableRemapSlotParamsSerializeHandler(Utf8JsonWriter writer, global::MacroCompiler.MacroCompilerEnableRemapSlotParams value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_SlotIndex, value.SlotIndex);
            writer.WriteString(PropName_GameName, value.GameName);
            writer.WriteString(PropName_ConfigName, value.ConfigName);
            writer.WriteString(PropName_ConfigPath, value.ConfigPath);
            writer.WriteBoolean(PropName_AdaptiveLeftTriggerPresent, value.AdaptiveLeftTriggerPresent);
            writer.WriteBoolean(PropName_AdaptiveRightTriggerPresent, value.AdaptiveRightTriggerPresent);
            writer.WritePropertyName(PropName_PhysicalControllerForApply);
            KeyValuePairUInt64UInt32SerializeHandler(writer, value.PhysicalControllerForApply);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams> MacroCompilerEnableRemapUserSettingsParams => _MacroCompilerEnableRemapUserSettingsParams ??= (JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams>)Options.GetTypeInfo(typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams));

        private JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams> Create_MacroCompilerEnableRemapUserSettingsParams(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams>(options, out JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams>
                {
                    ObjectCreator = static () => new global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MacroCompilerEnableRemapUserSettingsParamsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = MacroCompilerEnableRemapUserSettingsParamsSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] MacroCompilerEnableRemapUserSettingsParamsPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[6];

            var info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).TurnOffControllerOption,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).TurnOffControllerOption = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TurnOffControllerOption",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).TurnOffControllerTimeout,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).TurnOffControllerTimeout = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TurnOffControllerTimeout",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayEnable,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayEnable = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsOverlayEnable",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayShowGamepadEnable,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayShowGamepadEnable = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsOverlayShowGamepadEnable",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayShowMappingsEnable,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).IsOverlayShowMappingsEnable = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsOverlayShowMappingsEnable",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).LEDSupportedDeviceExclusiveAccess,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams)obj).LEDSupportedDeviceExclusiveAccess = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LEDSupportedDeviceExclusiveAccess",
                JsonPropertyName = null
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            return properties;
        }

        private void MacroCompilerEnableRemapUserSettingsParamsSerializeHandler(Utf8JsonWriter writer, global::MacroCompiler.MacroCompilerEnableRemapUserSettingsParams value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_TurnOffControllerOption, value.TurnOffControllerOption);
            writer.WriteNumber(PropName_TurnOffControllerTimeout, value.TurnOffControllerTimeout);
            writer.WriteBoolean(PropName_IsOverlayEnable, value.IsOverlayEnable);
            writer.WriteBoolean(PropName_IsOverlayShowGamepadEnable, value.IsOverlayShowGamepadEnable);
            writer.WriteBoolean(PropName_IsOverlayShowMappingsEnable, value.IsOverlayShowMappingsEnable);
            writer.WritePropertyName(PropName_LEDSupportedDeviceExclusiveAccess);
            JsonSerializer.Serialize(writer, value.LEDSupportedDeviceExclusiveAccess, DictionaryLEDSupportedDeviceBoolean);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapBundle> EnableRemapBundle => _EnableRemapBundle ??= (JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapBundle>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.EnableRemapBundle));

        private JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapBundle> Create_EnableRemapBundle(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.EnableRemapBundle>(options, out JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapBundle> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapBundle>
                {
                    ObjectCreator = static () => new global::reWASDProtocol.Infrastructure.EnableRemapBundle(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnableRemapBundlePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = EnableRemapBundleSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::reWASDProtocol.Infrastructure.EnableRemapBundle>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] EnableRemapBundlePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<List<EnableRemapButtonAction>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapBundle),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapBundle)obj).UserActions,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapBundle)obj).UserActions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserActions",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapBundle),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapBundle)obj).IsUI,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapBundle)obj).IsUI = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsUI",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        private void EnableRemapBundleSerializeHandler(Utf8JsonWriter writer, global::reWASDProtocol.Infrastructure.EnableRemapBundle value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_UserActions);
            ListEnableRemapButtonActionSerializeHandler(writer, value.UserActions);
            writer.WriteBoolean(PropName_IsUI, value.IsUI);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::reWASDCommon.Enums.ControllerFamily> ControllerFamily => _ControllerFamily ??= (JsonTypeInfo<global::reWASDCommon.Enums.ControllerFamily>)Options.GetTypeInfo(typeof(global::reWASDCommon.Enums.ControllerFamily));
    }
}
#nullable restore
