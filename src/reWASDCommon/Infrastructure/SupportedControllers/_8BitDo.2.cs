/*
 * Describes one gamepad model for the remapping tool: its controller type, a fixed service type
 * code, icon and image names, and the buttons it can offer. The button set is a hand-written table
 * of face, shoulder, menu, stick-click, D-pad and trigger entries. It is merged with the entries
 * of the LeftStick and RightStick groups into one dictionary keyed by GamepadButton.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class _8BitDo : SupportedGamepad
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum._8BitDo;

    public override uint ServiceControllerType => 203;
    public override string Icon => "MiniGamepadPlain";
    /// <summary>
    /// Returns null rather than an icon name, so callers reading IconBT for this model get no
    /// value.
    /// </summary>
    public override string IconBT => null;
    public override string Image => "GamepadXBElite";

    /// <summary>
    /// Expression-bodied, so every read builds a fresh dictionary and calls
    /// DTLocalization.GetString again for the D-pad and trigger labels, while the ten numbered
    /// buttons keep fixed English labels. Union compares whole key/value pairs. If a stick group
    /// ever returned a key already in this table with a value that does not compare equal, both
    /// pairs would survive the union and ToDictionary would throw on the duplicate key.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
    {
        {GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1","IcoXbBtnA", null)},
        {GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2","IcoXbBtnB", null)},
        {GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3","IcoXbBtnX", null)},
        {GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4","IcoXbBtnY", null)},
        {GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5","IcoXbBtnLB", null)},
        {GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6","IcoXbBtnRB", null)},
        {GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7","IcoXbBtnView", null)},
        {GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8","IcoXbBtnMenu", null)},
        {GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9","IcoXBLThumb", null)},
        {GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10","IcoXBRThumb", null)},
        {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047),"IcoXBDPADUp", null)},
        {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048),"IcoXBDPADDown", null)},
        {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049),"IcoXBDPADLeft", null)},
        {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050),"IcoXBDPADRight", null)},
        {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817),"IcoXbBtnLT", null)},
        {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819),"IcoXbBtnRT", null)},
    }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);

}
