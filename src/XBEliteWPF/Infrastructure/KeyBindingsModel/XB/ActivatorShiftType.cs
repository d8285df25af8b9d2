namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XB
{
    /// <summary>
    /// How an activator's layer jump is undone: not at all (no jump), by releasing the control
    /// (Hold), by pressing it again (Toggle), or by some other jump (Custom).
    /// </summary>
    public enum ActivatorShiftType
    {
        None,
        Hold,
        Toggle,
        Custom
    }
}
