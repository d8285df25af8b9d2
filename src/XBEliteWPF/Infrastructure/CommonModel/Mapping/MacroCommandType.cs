namespace XBEliteWPF.Infrastructure.CommonModel.Mapping
{
    /// <summary>
    /// One-byte commands that make up a whole press or release macro on their own. The values are
    /// the bytes MacroCompilerButtonBinding writes and tests for the same commands (0 to 5).
    /// </summary>
    public enum MacroCommandType : byte
    {
        RETURN = 0,
        RESET_AND_RET = 1,
        STOP_PRESS_MACRO = 2,
        STOP_PRESS_MACRO_AND_RET = 3,
        STOP_PRESS_MACRO_RESET_AND_RET = 4,
        STOP_RELEASE_MACRO = 5
    }
}
