#pragma warning disable CS8618, CS0162
namespace reWASDCommon.MacroCompilers
{
    internal partial class MacroCompilerEnableRemapInputParamsContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the metadata for ControllerFamily. If TryGetTypeInfoForRuntimeCustomConverter
        /// returns true, its info is kept unchanged. Only when it returns false does this wrap the
        /// library's enum converter in value metadata, and that converter writes the numeric value
        /// by default, so a member whose underlying value is 3 becomes the JSON number 3.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Enums.ControllerFamily> Create_ControllerFamily(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDCommon.Enums.ControllerFamily> info;
            // The out variable is assigned on both branches, so info is never left unset when the
            // if block is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDCommon.Enums.ControllerFamily>(options, out info))
            {
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDCommon.Enums.ControllerFamily>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDCommon.Enums.ControllerFamily>(options));
            }
            // This runs after both branches, including the custom-converter one, so every instance
            // returned here records this context as the resolver that produced it.
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// The first read goes through Options.GetTypeInfo, which asks the options' resolver chain,
        /// and stores the result in _ControllerType. Later reads return that same instance without
        /// another lookup. The cast cannot fail, because the requested type is exactly
        /// ControllerType.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ControllerType> ControllerType
        {
            get => _ControllerType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ControllerType>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.Enums.ControllerType));
        }

        /// <summary>
        /// Same two-step pattern as ControllerFamily: keep the custom-converter result if there is
        /// one, otherwise use value metadata over the default enum converter.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ControllerType> Create_ControllerType(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ControllerType> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.Enums.ControllerType>(options, out info))
            {
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDProtocol.Infrastructure.Enums.ControllerType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDProtocol.Infrastructure.Enums.ControllerType>(options));
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// ListEnableRemapButtonActionSerializeHandler passes this cached instance for every
        /// element it writes. As a result, a lone EnableRemapButtonAction and one inside a list are
        /// written with the same converter.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> EnableRemapButtonAction
        {
            get => _EnableRemapButtonAction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction));
        }

        /// <summary>
        /// Builds the EnableRemapButtonAction metadata that the property above caches. Whatever
        /// converter this settles on is therefore also the one used for each element of
        /// List&lt;EnableRemapButtonAction&gt;.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> Create_EnableRemapButtonAction(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, out info))
            {
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options));
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Cached on first read like the other properties, and resolved through the options rather
        /// than by calling Create_ExternalDeviceType directly.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType> ExternalDeviceType
        {
            get => _ExternalDeviceType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType>)Options.GetTypeInfo(typeof(global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType));
        }

        /// <summary>
        /// Follows the same rule as the other enums: a runtime custom converter wins, and otherwise
        /// the enum is written as its number.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType> Create_ExternalDeviceType(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType>(options, out info))
            {
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType>(options));
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Resolves the metadata for the map from LEDSupportedDevice to bool once and caches it in
        /// _DictionaryLEDSupportedDeviceBoolean.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>> DictionaryLEDSupportedDeviceBoolean
        {
            get => _DictionaryLEDSupportedDeviceBoolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>));
        }

        /// <summary>
        /// Builds dictionary metadata keyed by LEDSupportedDevice with bool values. ObjectCreator
        /// hands deserialization a fresh empty Dictionary, and entries are added to it as key/value
        /// pairs are read, so a JSON object with two entries yields a two-entry map.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>> Create_DictionaryLEDSupportedDeviceBoolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>>(options, out info))
            {
                // SerializeHandler is null, so there is no hand-written writer for this type and
                // writing goes through the dictionary converter. JSON object keys are always
                // strings, so each enum key is written as a property name rather than as a bare
                // number.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>(),
                    SerializeHandler = null
                };

                // The three type arguments are the collection, its key type and its value type, in
                // that order. The key and value converters come from the same options.
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>, global::reWASDCommon.Infrastructure.Enums.LEDSupportedDevice, bool>(options, collectionInfo);
                // A null NumberHandling defers to the JsonSerializerOptions setting, which decides
                // whether numbers may be read or written as strings. The lists below set it the
                // same way.
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Resolves and caches the metadata for KeyValuePair&lt;ulong, uint&gt;, whose construction
        /// path is laid out in Create_KeyValuePairUInt64UInt32.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.KeyValuePair<ulong, uint>> KeyValuePairUInt64UInt32
        {
            get => _KeyValuePairUInt64UInt32 ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.KeyValuePair<ulong, uint>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.KeyValuePair<ulong, uint>));
        }

        /// <summary>
        /// Describes KeyValuePair&lt;ulong, uint&gt; as a JSON object with Key and Value members.
        /// The pair can only be built through its two-argument constructor, so reading gathers both
        /// members first and constructs the pair at the end.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.KeyValuePair<ulong, uint>> Create_KeyValuePairUInt64UInt32(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.KeyValuePair<ulong, uint>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.KeyValuePair<ulong, uint>>(options, out info))
            {
                // ObjectCreator is null because the pair's properties have no setters. A
                // parameterless instance could never be filled in, so the parameterized creator is
                // the only way to build one.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Collections.Generic.KeyValuePair<ulong, uint>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::System.Collections.Generic.KeyValuePair<ulong, uint>((ulong)args[0], (uint)args[1]),
                    PropertyMetadataInitializer = _ => KeyValuePairUInt64UInt32PropInit(options),
                    ConstructorParameterMetadataInitializer = KeyValuePairUInt64UInt32CtorParamInit,
                    SerializeHandler = KeyValuePairUInt64UInt32SerializeHandler
                };

                // Property metadata is produced lazily. The initializer ignores its own argument
                // and passes the options captured from this method to
                // KeyValuePairUInt64UInt32PropInit.
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Collections.Generic.KeyValuePair<ulong, uint>>(options, objectInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Describes the two read-only properties in declaration order, Key at index 0 and Value at
        /// index 1. Both getters unbox obj as KeyValuePair&lt;ulong, uint&gt;, so they only work on
        /// that exact struct type. Both setters are null, so values only enter through the
        /// constructor.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] KeyValuePairUInt64UInt32PropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length of 2 matches the two properties filled below. Adding a property
            // means resizing it.
            var defaultValues = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // Converter is null, so the property uses the ulong converter supplied by the options.
            // IgnoreCondition is default, so Key is always written, even when it is 0.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ulong> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Collections.Generic.KeyValuePair<ulong, uint>),
                Converter = null,
                Getter = static obj => ((global::System.Collections.Generic.KeyValuePair<ulong, uint>)obj).Key,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Key",
                JsonPropertyName = null
            };

            // CreatePropertyInfo binds the description to the options, which is where the ulong
            // converter and naming policy are picked up.
            defaultValues[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ulong>(options, info0);

            // Value mirrors Key but is typed uint. Its getter reads the pair's Value, and it is
            // matched by name to the constructor's second parameter.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<uint> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Collections.Generic.KeyValuePair<ulong, uint>),
                Converter = null,
                Getter = static obj => ((global::System.Collections.Generic.KeyValuePair<ulong, uint>)obj).Value,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = null
            };

            // Slot 1 must hold Value so that the property order lines up with the constructor
            // order given in KeyValuePairUInt64UInt32CtorParamInit.
            defaultValues[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<uint>(options, info1);


            // The array is returned in declaration order, so when metadata drives the writing, Key
            // comes before Value.
            return defaultValues;
        }

        /// <summary>
        /// Writes the pair as a single JSON object, key first and then value, both as plain numbers
        /// under the names held in PropName_Key and PropName_Value. The pair (5, 7) gives 5 under
        /// the key name and 7 under the value name. There is no null branch because KeyValuePair is
        /// a struct and cannot be null.
        /// </summary>
        private void KeyValuePairUInt64UInt32SerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.KeyValuePair<ulong, uint> value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_Key, value.Key);
            writer.WriteNumber(PropName_Value, value.Value);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lists the constructor parameters in the same order as the args array the creator reads.
        /// The lowercase names match the Key and Value properties without regard to case, which is
        /// how JSON members reach the constructor. HasDefaultValue is false, and the zero in
        /// DefaultValue is what an absent member falls back to, so {"Key":5} reads as (5, 0).
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] KeyValuePairUInt64UInt32CtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "key",
                ParameterType = typeof(ulong),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = default(ulong)!
            },
            new()
            {
                Name = "value",
                ParameterType = typeof(uint),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = default(uint)!
            },
        };

        /// <summary>
        /// Resolves and caches the metadata for lists of ControllerProfileInfo.
        /// ListControllerProfileInfoSerializeHandler is the writer tied to that metadata.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>> ListControllerProfileInfo
        {
            get => _ListControllerProfileInfo ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>));
        }

        /// <summary>
        /// ObjectCreator gives deserialization an empty List, which is filled by appending elements
        /// as they are read. SerializeHandler attaches the fast writer below for serialization.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>> Create_ListControllerProfileInfo(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>(),
                    SerializeHandler = ListControllerProfileInfoSerializeHandler
                };

                // The second type argument names the element type, so deserialization reads each
                // element with ControllerProfileInfo metadata from the same options.
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>, global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo>(options, collectionInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes a list of ControllerProfileInfo as a JSON array, one element at a time.
        /// </summary>
        private void ListControllerProfileInfoSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::reWASDCommon.DataModels.ControllerProfileInfo.ControllerProfileInfo> value)
        {
            // A null list becomes JSON null rather than [], so a reader can tell a missing list
            // from an empty one. An empty list skips the loop and writes [].
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            // Runs in index order with no reordering or filtering, so a three-item list produces a
            // three-element array in the same order.
            for (int i = 0; i < value.Count; i++)
            {
                {
                    // Each element is passed to ControllerProfileInfoSerializeHandler on the same
                    // writer, so the profile objects sit directly inside this array.
                    ControllerProfileInfoSerializeHandler(writer, value[i]);
                }
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolves and caches the metadata for lists of MacroCompilerEnableRemapSlotParams,
        /// following the same lookup-then-cache rule as the other properties.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>> ListMacroCompilerEnableRemapSlotParams
        {
            get => _ListMacroCompilerEnableRemapSlotParams ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>));
        }

        /// <summary>
        /// Mirrors the profile list: an empty List to fill on read, and
        /// ListMacroCompilerEnableRemapSlotParamsSerializeHandler as the fast writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>> Create_ListMacroCompilerEnableRemapSlotParams(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>(),
                    SerializeHandler = ListMacroCompilerEnableRemapSlotParamsSerializeHandler
                };

                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams>, global::MacroCompiler.MacroCompilerEnableRemapSlotParams>(options, collectionInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Null gives JSON null, an empty list gives [], and otherwise each slot is written in
        /// index order.
        /// </summary>
        private void ListMacroCompilerEnableRemapSlotParamsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::MacroCompiler.MacroCompilerEnableRemapSlotParams> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                {
                    // Each slot is written by MacroCompilerEnableRemapSlotParamsSerializeHandler
                    // on the shared writer, which keeps the output one continuous array.
                    MacroCompilerEnableRemapSlotParamsSerializeHandler(writer, value[i]);
                }
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolves and caches the metadata for lists of EnableRemapButtonAction. Each element
        /// reuses the cached enum metadata rather than a separate element writer.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>> ListEnableRemapButtonAction
        {
            get => _ListEnableRemapButtonAction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>));
        }

        /// <summary>
        /// Mirrors the other list builders. The element converter comes from the
        /// EnableRemapButtonAction metadata, so a custom enum converter in the options also governs
        /// list elements.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>> Create_ListEnableRemapButtonAction(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(),
                    SerializeHandler = ListEnableRemapButtonActionSerializeHandler
                };

                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>, global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction>(options, collectionInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes a list of EnableRemapButtonAction as an array, or JSON null when the list itself
        /// is null.
        /// </summary>
        private void ListEnableRemapButtonActionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                // Each element goes through JsonSerializer.Serialize with the
                // EnableRemapButtonAction property. The first call therefore triggers that
                // property's lookup and caching, and every element is written with the same
                // converter as a lone value, for example [2, 0] for two actions whose numeric
                // values are 2 and 0 under the default converter.
                global::System.Text.Json.JsonSerializer.Serialize(writer, value[i], EnableRemapButtonAction);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolves and caches the metadata for lists of ExternalDeviceRelation.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>> ListExternalDeviceRelation
        {
            get => _ListExternalDeviceRelation ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>));
        }

        /// <summary>
        /// Builds list metadata with an empty List for deserialization to fill and
        /// ListExternalDeviceRelationSerializeHandler as the writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>> Create_ListExternalDeviceRelation(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>(),
                    SerializeHandler = ListExternalDeviceRelationSerializeHandler
                };

                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>, global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>(options, collectionInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Null gives JSON null. Otherwise the relations are written in index order inside a single
        /// array.
        /// </summary>
        private void ListExternalDeviceRelationSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<global::XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                {
                    // Each relation is passed to ExternalDeviceRelationSerializeHandler on the
                    // shared writer.
                    ExternalDeviceRelationSerializeHandler(writer, value[i]);
                }
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolves and caches the metadata for List&lt;ulong&gt;.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<ulong>> ListUInt64
        {
            get => _ListUInt64 ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<ulong>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<ulong>));
        }

        /// <summary>
        /// Builds list metadata for ulong elements, with an empty List to fill on read and
        /// ListUInt64SerializeHandler as the writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<ulong>> Create_ListUInt64(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<ulong>> info;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<ulong>>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.List<ulong>> collectionInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<ulong>(),
                    SerializeHandler = ListUInt64SerializeHandler
                };

                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<ulong>, ulong>(options, collectionInfo);
                info.NumberHandling = default;
            }
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes a List&lt;ulong&gt; as a JSON array of numbers, or JSON null when the list is
        /// null.
        /// </summary>
        private void ListUInt64SerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.List<ulong> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                // The ulong overload writes the full unsigned value as a plain number with no
                // conversion, so the list {1, 42} becomes [1,42] and ulong.MaxValue is written
                // digit for digit.
                writer.WriteNumberValue(value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolves the metadata for ComponentCollection through the options on first read and
        /// caches it in _ComponentCollection, so later reads return the same instance.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.ComponentModel.ComponentCollection> ComponentCollection
        {
            get => _ComponentCollection ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.ComponentModel.ComponentCollection>)Options.GetTypeInfo(typeof(global::System.ComponentModel.ComponentCollection));
        }
    }
}
#pragma warning restore CS8618, CS0162
