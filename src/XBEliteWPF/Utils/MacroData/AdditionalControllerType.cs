namespace XBEliteWPF.Utils.MacroData
{
    /// <summary>
    /// The role of an extra device that belongs to a gamepad: its built-in keyboard or mouse, or
    /// the controller part of an NVIDIA Shield 2015.
    /// </summary>
    public enum AdditionalControllerType
    {
        GamepadInternalKeyboard,
        GamepadInternalMouse,
        Nvidia20015Controller
    }
}
