/*
 * The trigger presets the binding view tells apart (its TriggerPreset). The view was written
 * against a preset list with NONE, NO_RESISTANCE and TOGGLE_OFF, which the config model's
 * AdaptiveTriggerPreset (reWASDCommon.Enums: None, Inherited, FullPress, ...) does not have; declared
 * in the view's namespace, this list is the one the view's name finds. NONE is the default: no
 * trigger mark.
 */
namespace reWASDCommonUI.Controls
{
    public enum AdaptiveTriggerPreset
    {
        NONE,
        NO_RESISTANCE,
        TOGGLE_OFF
    }
}
