using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Utils
{
    public static partial class UtilsCommon
    {
        /// <summary>
        /// Overwrites a profile that cannot be read with the default profile and records why in
        /// result, which is created when the caller passes none.
        /// </summary>
        public static void RevertCorruptedConfigToDefault(string configFileName, ref ParseConfigOutputResult result, Exception exception)
        {
            Tracer.TraceWrite($"RevertCorruptedConfigToDefault: {configFileName}: {exception?.Message}");
            File.WriteAllText(configFileName, GetDefaultConfig());
            result ??= new ParseConfigOutputResult();
            result.exception = exception;
        }
    }
}
