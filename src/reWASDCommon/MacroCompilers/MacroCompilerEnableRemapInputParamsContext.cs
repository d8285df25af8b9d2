using System.Text.Json.Serialization;

namespace reWASDCommon.MacroCompilers
{
    [JsonSerializable(typeof(MacroCompiler.MacroCompilerEnableRemapInputParams))]
    internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext
    {
    }
}
