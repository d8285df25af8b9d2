namespace XBEliteWPF.Utils.MacroData
{
    /// <summary>
    /// Variable cells of the macro translator, by the numbers MacroCompiler's constants give them:
    /// VarVirtualGlobalButtonBase (157), VarVirtualGlobalButtonMappingLockLayerLast (201) and
    /// VarMaxInUse (202).
    /// </summary>
    public enum VarName : byte
    {
        VAR_VIRTUAL_GLOBAL_BUTTON_BASE = 157,
        VAR_VIRTUAL_GLOBAL_BUTTON_MAPPING_LOCK_LAYER_LAST = 201,
        VAR_MAX_IN_USE = 202
    }
}
