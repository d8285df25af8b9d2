namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// The button as the JSON profile names it.
    /// </summary>
    public partial class GamepadButtonDescription
    {
        /// <summary>
        /// The button id a profile stores for this button (the GamepadButton number, as
        /// AssociatedControllerButton.GetButtonId writes it), as text.
        /// </summary>
        public string GamepadButton_5 => ((int)Button).ToString();
    }
}
