#pragma warning disable CS8669


namespace reWASDCommon.MacroCompilers
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "8.0.10.11423")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult))]
    internal partial class MacroCompilerEnableRemapOutputResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static readonly global::System.Text.Json.JsonSerializerOptions s_defaultOptions = new();

        /// <summary>
        /// The default <see cref="global::System.Text.Json.JsonSerializerContext"/> associated with a default <see cref="global::System.Text.Json.JsonSerializerOptions"/> instance.
        /// </summary>
        public static global::reWASDCommon.MacroCompilers.MacroCompilerEnableRemapOutputResultContext Default { get; } = new global::reWASDCommon.MacroCompilers.MacroCompilerEnableRemapOutputResultContext(new global::System.Text.Json.JsonSerializerOptions(s_defaultOptions));

        /// <summary>
        /// The source-generated options associated with this context.
        /// </summary>
        protected override global::System.Text.Json.JsonSerializerOptions GeneratedSerializerOptions { get; } = s_defaultOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroCompilerEnableRemapOutputResultContext"/> class.
        /// </summary>
        public MacroCompilerEnableRemapOutputResultContext() : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroCompilerEnableRemapOutputResultContext"/> class
        /// with a specified <see cref="global::System.Text.Json.JsonSerializerOptions"/>.
        /// </summary>
        public MacroCompilerEnableRemapOutputResultContext(global::System.Text.Json.JsonSerializerOptions options) : base(options)
        {
        }

        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(global::System.Text.Json.JsonSerializerOptions options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            global::System.Text.Json.Serialization.JsonConverter? converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            jsonTypeInfo = null;
            return false;
        }

        private static global::System.Text.Json.Serialization.JsonConverter? GetRuntimeConverterForType(global::System.Type type, global::System.Text.Json.JsonSerializerOptions options)
        {
            for (int i = 0; i < options.Converters.Count; i++)
            {
                global::System.Text.Json.Serialization.JsonConverter? converter = options.Converters[i];
                if (converter?.CanConvert(type) == true)
                {
                    return ExpandConverter(type, converter, options, validateCanConvert: false);
                }
            }

            return null;
        }

        private static global::System.Text.Json.Serialization.JsonConverter ExpandConverter(global::System.Type type, global::System.Text.Json.Serialization.JsonConverter converter, global::System.Text.Json.JsonSerializerOptions options, bool validateCanConvert = true)
        {
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new global::System.InvalidOperationException(global::System.String.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
            }

            if (converter is global::System.Text.Json.Serialization.JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options);
                if (converter is null || converter is global::System.Text.Json.Serialization.JsonConverterFactory)
                {
                    throw new global::System.InvalidOperationException(global::System.String.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
                }
            }

            return converter;
        }

        /// <inheritdoc/>
        public override global::System.Text.Json.Serialization.Metadata.JsonTypeInfo? GetTypeInfo(global::System.Type type)
        {
            _ = Options.TryGetTypeInfo(type, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo? typeInfo);
            return typeInfo;
        }

        global::System.Text.Json.Serialization.Metadata.JsonTypeInfo? global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver.GetTypeInfo(global::System.Type type, global::System.Text.Json.JsonSerializerOptions options)
        {
            if (type == typeof(bool))
            {
                return Create_Boolean(options);
            }
            if (type == typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult))
            {
                return Create_MacroCompilerEnableRemapOutputResult(options);
            }
            if (type == typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse))
            {
                return Create_EnableRemapResponse(options);
            }
            if (type == typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseButton))
            {
                return Create_EnableRemapResponseButton(options);
            }
            if (type == typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog))
            {
                return Create_EnableRemapResponseDialog(options);
            }
            if (type == typeof(global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction))
            {
                return Create_EnableRemapButtonAction(options);
            }
            if (type == typeof(global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction))
            {
                return Create_EnableRemapPostAction(options);
            }
            if (type == typeof(global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>))
            {
                return Create_ListEnableRemapResponseButton(options);
            }
            if (type == typeof(global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>))
            {
                return Create_ListEnableRemapResponseDialog(options);
            }
            if (type == typeof(global::System.Collections.Generic.List<int>))
            {
                return Create_ListInt32(options);
            }
            if (type == typeof(int))
            {
                return Create_Int32(options);
            }
            if (type == typeof(string))
            {
                return Create_String(options);
            }
            if (type == typeof(ushort))
            {
                return Create_UInt16(options);
            }
            return null;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> _Boolean;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="bool"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Boolean
        {
            get => _Boolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
        }
    
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Create_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<bool>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.BooleanConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult> _MacroCompilerEnableRemapOutputResult;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::MacroCompiler.MacroCompilerEnableRemapOutputResult"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult> MacroCompilerEnableRemapOutputResult
        {
            get => _MacroCompilerEnableRemapOutputResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult>)Options.GetTypeInfo(typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult> Create_MacroCompilerEnableRemapOutputResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::MacroCompiler.MacroCompilerEnableRemapOutputResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::MacroCompiler.MacroCompilerEnableRemapOutputResult>
                {
                    ObjectCreator = static () => new global::MacroCompiler.MacroCompilerEnableRemapOutputResult(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MacroCompilerEnableRemapOutputResultPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = MacroCompilerEnableRemapOutputResultSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::MacroCompiler.MacroCompilerEnableRemapOutputResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] MacroCompilerEnableRemapOutputResultPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ushort>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ProfileId,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ProfileId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProfileId",
                JsonPropertyName = "ProfileId"
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ushort>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ShouldReloadConfig,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ShouldReloadConfig = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShouldReloadConfig",
                JsonPropertyName = "ShouldReloadConfig"
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<int>>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).SlotChanged,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).SlotChanged = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SlotChanged",
                JsonPropertyName = "SlotChanged"
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).SlotToSwitch,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).SlotToSwitch = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SlotToSwitch",
                JsonPropertyName = "SlotToSwitch"
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ReconnectToNintendoConsole,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ReconnectToNintendoConsole = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ReconnectToNintendoConsole",
                JsonPropertyName = "ReconnectToNintendoConsole"
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ClearSlot,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).ClearSlot = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClearSlot",
                JsonPropertyName = "ClearSlot"
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<int>>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).UserConfigCompiled,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).UserConfigCompiled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserConfigCompiled",
                JsonPropertyName = "UserConfigCompiled"
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapResponse>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).EnableRemapResponse,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).EnableRemapResponse = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EnableRemapResponse",
                JsonPropertyName = "EnableRemapResponse"
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse>(options, info7);

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::MacroCompiler.MacroCompilerEnableRemapOutputResult),
                Converter = null,
                Getter = static obj => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).LicenseChanged,
                Setter = static (obj, value) => ((global::MacroCompiler.MacroCompilerEnableRemapOutputResult)obj).LicenseChanged = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LicenseChanged",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            return properties;
        }

        private static readonly global::System.Text.Json.JsonEncodedText PropName_ProfileId = global::System.Text.Json.JsonEncodedText.Encode("ProfileId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShouldReloadConfig = global::System.Text.Json.JsonEncodedText.Encode("ShouldReloadConfig");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SlotChanged = global::System.Text.Json.JsonEncodedText.Encode("SlotChanged");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SlotToSwitch = global::System.Text.Json.JsonEncodedText.Encode("SlotToSwitch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ReconnectToNintendoConsole = global::System.Text.Json.JsonEncodedText.Encode("ReconnectToNintendoConsole");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ClearSlot = global::System.Text.Json.JsonEncodedText.Encode("ClearSlot");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UserConfigCompiled = global::System.Text.Json.JsonEncodedText.Encode("UserConfigCompiled");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_EnableRemapResponse = global::System.Text.Json.JsonEncodedText.Encode("EnableRemapResponse");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LicenseChanged = global::System.Text.Json.JsonEncodedText.Encode("LicenseChanged");

        private void MacroCompilerEnableRemapOutputResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::MacroCompiler.MacroCompilerEnableRemapOutputResult? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteNumber(PropName_ProfileId, (int)value.ProfileId);
            writer.WritePropertyName(PropName_ShouldReloadConfig);
            ListInt32SerializeHandler(writer, value.ShouldReloadConfig);
            writer.WriteBoolean(PropName_SlotChanged, value.SlotChanged);
            writer.WriteNumber(PropName_SlotToSwitch, value.SlotToSwitch);
            writer.WriteBoolean(PropName_ReconnectToNintendoConsole, value.ReconnectToNintendoConsole);
            writer.WritePropertyName(PropName_ClearSlot);
            ListInt32SerializeHandler(writer, value.ClearSlot);
            writer.WriteBoolean(PropName_UserConfigCompiled, value.UserConfigCompiled);
            writer.WritePropertyName(PropName_EnableRemapResponse);
            EnableRemapResponseSerializeHandler(writer, value.EnableRemapResponse);
            writer.WriteBoolean(PropName_LicenseChanged, value.LicenseChanged);

            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse> _EnableRemapResponse;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::reWASDProtocol.Infrastructure.EnableRemapResponse"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse> EnableRemapResponse
        {
            get => _EnableRemapResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse> Create_EnableRemapResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.EnableRemapResponse>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapResponse>
                {
                    ObjectCreator = static () => new global::reWASDProtocol.Infrastructure.EnableRemapResponse(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnableRemapResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = EnableRemapResponseSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponse>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnableRemapResponsePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).Dialogs,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).Dialogs = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Dialogs",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).PostAction,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).PostAction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PostAction",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).IsSucceded,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).IsSucceded = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsSucceded",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponse),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).DontReCallEnableRemap,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponse)obj).DontReCallEnableRemap = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DontReCallEnableRemap",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            return properties;
        }

        private static readonly global::System.Text.Json.JsonEncodedText PropName_Dialogs = global::System.Text.Json.JsonEncodedText.Encode("Dialogs");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PostAction = global::System.Text.Json.JsonEncodedText.Encode("PostAction");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsSucceded = global::System.Text.Json.JsonEncodedText.Encode("IsSucceded");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DontReCallEnableRemap = global::System.Text.Json.JsonEncodedText.Encode("DontReCallEnableRemap");

        private void EnableRemapResponseSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::reWASDProtocol.Infrastructure.EnableRemapResponse? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Dialogs);
            ListEnableRemapResponseDialogSerializeHandler(writer, value.Dialogs);
            writer.WritePropertyName(PropName_PostAction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.PostAction, EnableRemapPostAction);
            writer.WriteBoolean(PropName_IsSucceded, value.IsSucceded);
            writer.WriteBoolean(PropName_DontReCallEnableRemap, value.DontReCallEnableRemap);

            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton> _EnableRemapResponseButton;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::reWASDProtocol.Infrastructure.EnableRemapResponseButton"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton> EnableRemapResponseButton
        {
            get => _EnableRemapResponseButton ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseButton));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton> Create_EnableRemapResponseButton(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>
                {
                    ObjectCreator = static () => new global::reWASDProtocol.Infrastructure.EnableRemapResponseButton(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnableRemapResponseButtonPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = EnableRemapResponseButtonSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnableRemapResponseButtonPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseButton),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseButton)obj).Text,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseButton)obj).Text = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Text",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseButton),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseButton)obj).ButtonAction,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseButton)obj).ButtonAction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ButtonAction",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, info1);

            return properties;
        }

        private static readonly global::System.Text.Json.JsonEncodedText PropName_Text = global::System.Text.Json.JsonEncodedText.Encode("Text");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ButtonAction = global::System.Text.Json.JsonEncodedText.Encode("ButtonAction");

        private void EnableRemapResponseButtonSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::reWASDProtocol.Infrastructure.EnableRemapResponseButton? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_Text, value.Text);
            writer.WritePropertyName(PropName_ButtonAction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ButtonAction, EnableRemapButtonAction);

            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog> _EnableRemapResponseDialog;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog> EnableRemapResponseDialog
        {
            get => _EnableRemapResponseDialog ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog> Create_EnableRemapResponseDialog(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog() { Message = (string)args[0] },
                    PropertyMetadataInitializer = _ => EnableRemapResponseDialogPropInit(options),
                    ConstructorParameterMetadataInitializer = EnableRemapResponseDialogCtorParamInit,
                    SerializeHandler = EnableRemapResponseDialogSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnableRemapResponseDialogPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).Message,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).Message = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Message",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsRequired = true;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).Buttons,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).Buttons = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Buttons",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).DefaultButtonNumber,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).DefaultButtonNumber = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DefaultButtonNumber",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).AdditionalParameter,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).AdditionalParameter = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AdditionalParameter",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog),
                Converter = null,
                Getter = static obj => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).LicenseInfo,
                Setter = static (obj, value) => ((global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog)obj).LicenseInfo = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LicenseInfo",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

            return properties;
        }

        private static readonly global::System.Text.Json.JsonEncodedText PropName_Message = global::System.Text.Json.JsonEncodedText.Encode("Message");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Buttons = global::System.Text.Json.JsonEncodedText.Encode("Buttons");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultButtonNumber = global::System.Text.Json.JsonEncodedText.Encode("DefaultButtonNumber");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AdditionalParameter = global::System.Text.Json.JsonEncodedText.Encode("AdditionalParameter");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LicenseInfo = global::System.Text.Json.JsonEncodedText.Encode("LicenseInfo");

        private void EnableRemapResponseDialogSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_Message, value.Message);
            writer.WritePropertyName(PropName_Buttons);
            ListEnableRemapResponseButtonSerializeHandler(writer, value.Buttons);
            writer.WriteNumber(PropName_DefaultButtonNumber, value.DefaultButtonNumber);
            writer.WriteString(PropName_AdditionalParameter, value.AdditionalParameter);
            writer.WriteString(PropName_LicenseInfo, value.LicenseInfo);

            writer.WriteEndObject();
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] EnableRemapResponseDialogCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Message",
                ParameterType = typeof(string),
                Position = 0,
            },
        };

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> _EnableRemapButtonAction;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> EnableRemapButtonAction
        {
            get => _EnableRemapButtonAction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> Create_EnableRemapButtonAction(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction> _EnableRemapPostAction;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction> EnableRemapPostAction
        {
            get => _EnableRemapPostAction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction> Create_EnableRemapPostAction(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapPostAction>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>> _ListEnableRemapResponseButton;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::System.Collections.Generic.List{T}"/> where <typeparamref name="T"/> is <see cref="global::reWASDProtocol.Infrastructure.EnableRemapResponseButton"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>> ListEnableRemapResponseButton
        {
            get => _ListEnableRemapResponseButton ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>> Create_ListEnableRemapResponseButton(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>> jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>(),
                    SerializeHandler = ListEnableRemapResponseButtonSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>, global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void ListEnableRemapResponseButtonSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseButton>? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                EnableRemapResponseButtonSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>> _ListEnableRemapResponseDialog;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::System.Collections.Generic.List{T}"/> where <typeparamref name="T"/> is <see cref="global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>> ListEnableRemapResponseDialog
        {
            get => _ListEnableRemapResponseDialog ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>> Create_ListEnableRemapResponseDialog(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>> jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>(),
                    SerializeHandler = ListEnableRemapResponseDialogSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>, global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void ListEnableRemapResponseDialogSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.EnableRemapResponseDialog>? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                EnableRemapResponseDialogSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<int>> _ListInt32;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::System.Collections.Generic.List{T}"/> where <typeparamref name="T"/> is <see cref="int"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<int>> ListInt32
        {
            get => _ListInt32 ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<int>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<int>));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<int>> Create_ListInt32(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<int>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<int>> jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<int>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<int>(),
                    SerializeHandler = ListInt32SerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<int>, int>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void ListInt32SerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<int>? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                writer.WriteNumberValue(value[i]);
            }
            writer.WriteEndArray();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> _Int32;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="int"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Int32
        {
            get => _Int32 ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int>)Options.GetTypeInfo(typeof(int));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Create_Int32(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<int>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> _String;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="string"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> String
        {
            get => _String ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string>)Options.GetTypeInfo(typeof(string));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> Create_String(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<string>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ushort> _UInt16;

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="ushort"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ushort> UInt16
        {
            get => _UInt16 ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ushort>)Options.GetTypeInfo(typeof(ushort));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ushort> Create_UInt16(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ushort>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ushort> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<ushort>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.UInt16Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS8669
