using reWASDCommon.MacroCompilers;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    /// <summary>
    /// The compiler's working state for this activator (its compiled bytes, saved jumps), made on
    /// first use and kept with it.
    /// </summary>
    public partial class ActivatorXBBinding
    {
        private MacroCompiler.MacroCompilerActivatorBinding _macroCompilerActivatorBinding;

        public MacroCompiler.MacroCompilerActivatorBinding MacroCompilerActivatorBinding =>
            _macroCompilerActivatorBinding ??= new MacroCompiler.MacroCompilerActivatorBinding(this);
    }
}
