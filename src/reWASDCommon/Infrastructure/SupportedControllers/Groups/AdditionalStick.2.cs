/*
 * Lists the buttons offered for a third analog stick, as a BaseGamepadGroup dictionary keyed by
 * GamepadButton. The entries fall into four kinds: whole deflection zones (low, medium, high), the
 * four plain directions, each zone split by direction, and the four diagonals. Plain directions
 * reuse the localized strings that the _8BitDo table uses for its D-pad labels, and each carries a
 * RealButton tied to the matching right-thumbstick direction. Zone entries share one label and one
 * first icon per zone, so only the third argument tells low-up from low-left.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups;

/// <summary>
/// Only overrides Buttons and holds no state, so instances are interchangeable and cheap to create
/// for a one-off read.
/// </summary>
internal class AdditionalStick : BaseGamepadGroup
{
    /// <summary>
    /// Built anew on each get, so labels are looked up again every time, and a caller may change
    /// the returned dictionary without affecting later reads. The argument count differs by kind:
    /// zones pass a label, a zone icon and a direction-specific icon; directions add false and a
    /// RealButton; diagonals pass only a label and an icon. The RealButton for the up entry is
    /// given BTN_RIGHT_THUMBSTICK_UP twice plus true, and the other three directions follow the
    /// same pattern with their own right-stick button.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
    {
        {GamepadButton.BTN_THUMBSTICK_3_LOW, new SupportedGamepadButton(DTLocalization.GetString(12398),"UriZoneLow","UriZoneLowAllRS")},
        {GamepadButton.BTN_THUMBSTICK_3_MED, new SupportedGamepadButton(DTLocalization.GetString(12399),"UriZoneMed","UriZoneMedAllRS")},
        {GamepadButton.BTN_THUMBSTICK_3_HIGH, new SupportedGamepadButton(DTLocalization.GetString(12400),"UriZoneHigh","UriZoneHighAllRS")},
        {GamepadButton.BTN_THUMBSTICK_3_UP, new SupportedGamepadButton(DTLocalization.GetString(11047),"IcoFA2AStickUp", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, GamepadButton.BTN_RIGHT_THUMBSTICK_UP, true))},
        {GamepadButton.BTN_THUMBSTICK_3_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048),"IcoFA2AStickDown", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, true))},
        {GamepadButton.BTN_THUMBSTICK_3_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049),"IcoFA2AStickLeft", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, true))},
        {GamepadButton.BTN_THUMBSTICK_3_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoFA2AStickRight", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, true))},
        {GamepadButton.BTN_THUMBSTICK_3_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(12398),"UriZoneLow","UriZoneLowUpRS")},
        {GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12398),"UriZoneLow","UriZoneLowDownRS")},
        {GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12398),"UriZoneLow","UriZoneLowLeftRS")},
        {GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12398),"UriZoneLow","UriZoneLowRightRS")},
        {GamepadButton.BTN_THUMBSTICK_3_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(12399),"UriZoneMed","UriZoneMedUpRS")},
        {GamepadButton.BTN_THUMBSTICK_3_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12399),"UriZoneMed","UriZoneMedDownRS")},
        {GamepadButton.BTN_THUMBSTICK_3_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12399),"UriZoneMed","UriZoneMedLeftRS")},
        {GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12399),"UriZoneMed","UriZoneMedRightRS")},
        {GamepadButton.BTN_THUMBSTICK_3_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(12400),"UriZoneHigh","UriZoneHighUpRS")},
        {GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12400),"UriZoneHigh","UriZoneHighDownRS")},
        {GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12400),"UriZoneHigh","UriZoneHighLeftRS")},
        {GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12400),"UriZoneHigh","UriZoneHighRightRS")},
        {GamepadButton.BTN_THUMBSTICK_3_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890),"IcoSStickUp-LeftL")},
        {GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889),"IcoSStickUp-RightL")},
        {GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892),"IcoSStickDown-LeftL")},
        {GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891),"IcoSStickDown-RightL")},
    };
}
