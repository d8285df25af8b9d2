namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftBinding
{
    /// <summary>
    /// The service's numbers for the virtual gamepad a profile emulates (REWASD_CONTROLLER_PROFILE
    /// VirtualType). XBOXONE is 2, the number the compiler writes for a virtual Xbox One gamepad.
    /// </summary>
    public enum VirtualTypeEnum : uint
    {
        XBOXONE = 2
    }
}
