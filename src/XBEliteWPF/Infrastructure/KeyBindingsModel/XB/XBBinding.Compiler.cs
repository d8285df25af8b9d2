using reWASDCommon.MacroCompilers;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XB
{
    /// <summary>
    /// The compiler's working state for this binding, made on first use and kept with it.
    /// </summary>
    public partial class XBBinding
    {
        private MacroCompiler.MacroCompilerButtonBinding _macroCompilerButtonBinding;

        public MacroCompiler.MacroCompilerButtonBinding MacroCompilerButtonBinding =>
            _macroCompilerButtonBinding ??= new MacroCompiler.MacroCompilerButtonBinding(this);
    }
}
