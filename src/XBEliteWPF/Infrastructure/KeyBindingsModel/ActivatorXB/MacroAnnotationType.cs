/*
 * Names the kinds of annotation a macro can hold. Values are implicit, 0 for Rumble through 13 for
 * Long, so reordering members changes every stored number.
 */
namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    public enum MacroAnnotationType
    {
        Rumble,
        Pause,
        Break,
        Key,
        GamepadStick,
        GamepadSwipeOrZoom,
        Gamepad,
        Timer,
        Separator,
        Plus,
        ParenthesesOpen,
        ParenthesesClose,
        Repeat,
        Long
    }
}
