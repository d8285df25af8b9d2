using System.Text.Json.Serialization;

// The System.Text.Json context for the enable-remap result; the generator fills it in, as it does
// MacroCompilerEnableRemapInputParamsContext for the request.
namespace reWASDCommon.MacroCompilers
{
    [JsonSerializable(typeof(MacroCompiler.MacroCompilerEnableRemapOutputResult))]
    internal partial class MacroCompilerEnableRemapOutputResultContext : JsonSerializerContext
    {
    }
}
