/*
 * Names two LED blink modes, Сonsistently and Together; nothing here defines their timing.
 */
namespace reWASD3rdPartyHelper.Enums
{
    public enum LEDBlinkMode
    {
        Сonsistently,
        Together
    }
}
