namespace XBEliteWPF.Infrastructure.KeyBindingsModel.LayerBehaviors
{
    /// <summary>
    /// Controller index masks of a mask condition (bit n = controller n). A button that only the
    /// second Joy-Con of a pair has goes to the second controller, bit 1.
    /// </summary>
    public enum ControllerProfileTimelineIndex
    {
        GamepadSwitchJoyConIndex = 2
    }
}
