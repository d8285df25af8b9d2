/*
 * Describes one gamepad-type controller for the remapping tool: its type value, a fixed service
 * type number, icon and image resource names, and the buttons it exposes. The Buttons property
 * rebuilds its map on every read. It starts with an explicit set of numbered buttons and the four
 * d-pad directions, then adds the left stick entries from a fresh Groups.LeftStick (after
 * replacing their RealButton), then the standard mouse buttons. Everything is merged into one
 * dictionary keyed by GamepadButton. Each explicit entry is marked non-analog and gets a
 * RealButton built with null.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class AzeronCyro : SupportedGamepad
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.AzeronCyro;

    public override uint ServiceControllerType => 0x66u;

    public override string Icon => "MiniGamepadAzeronCyro";

    /// <summary>
    /// This property always returns null, so callers must handle a missing icon for this variant.
    /// </summary>
    public override string IconBT => null;

    public override string Image => "GamepadAzeronCyro";

    /// <summary>
    /// Because the property is expression-bodied, each read builds new button objects, and changes
    /// made to one returned entry do not carry into the next read. Union removes only pairs that
    /// its default comparer finds equal. Any key shared between the explicit list, the stick group
    /// and the mouse group therefore reaches ToDictionary, which throws on a duplicate key. The
    /// three sources must keep their keys disjoint. The d-pad labels come from DTLocalization by
    /// numeric id, so the shown names depend on the current language.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            {
                GamepadButton.BUTTON_1,
                new SupportedGamepadButton("Button 1", "IcoACBtnButton1", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_2,
                new SupportedGamepadButton("Button 2", "IcoACBtnButton2", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_3,
                new SupportedGamepadButton("Button 3", "IcoACBtnButton3", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_4,
                new SupportedGamepadButton("Button 4", "IcoACBtnButton4", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_5,
                new SupportedGamepadButton("Button 5", "IcoACBtnButton5", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_6,
                new SupportedGamepadButton("Button 6", "IcoACBtnButton6", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_7,
                new SupportedGamepadButton("Button 7", "IcoACBtnButton7", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_8,
                new SupportedGamepadButton("Button 8", "IcoACBtnButton8", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_9,
                new SupportedGamepadButton("Button 9", "IcoXBLThumb", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_10,
                new SupportedGamepadButton("Button 10", "IcoABtnButton10", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_13,
                new SupportedGamepadButton("Button 13", "IcoACBtnButton13", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_14,
                new SupportedGamepadButton("Button 14", "IcoACBtnButton14", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_15,
                new SupportedGamepadButton("Button 15", "IcoACBtnButton15", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_16,
                new SupportedGamepadButton("Button 16", "IcoACBtnButton16", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_17,
                new SupportedGamepadButton("Button 17", "IcoACBtnButton17", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_18,
                new SupportedGamepadButton("Button 18", "IcoACBtnButton18", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_19,
                new SupportedGamepadButton("Button 19", "IcoACBtnButton19", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BUTTON_20,
                new SupportedGamepadButton("Button 20", "IcoACBtnButton20", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BTN_DPAD_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BTN_DPAD_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BTN_DPAD_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, isVirtual: false, new RealButton(null))
            },
            {
                GamepadButton.BTN_DPAD_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, isVirtual: false, new RealButton(null))
            }
        }.Union(new Groups.LeftStick().Buttons.Select(delegate (KeyValuePair<GamepadButton, SupportedGamepadButton> b)
        {
            // Select is lazy, so this assignment runs only while ToDictionary enumerates the
            // sequence. It replaces whatever RealButton the stick group supplied, so the stick
            // entries match the explicit entries. The change lands on the group's own objects, and
            // nothing else sees it because the group instance is created here and dropped once the
            // dictionary is built.
            b.Value.RealButton = new RealButton(null);
            // Returning the same pair keeps the stick key and its value object, which now carries
            // the replaced RealButton, so the dictionary stores that modified object.
            return b;
        })).Union(new Groups.MouseStandardGamepadButtons().Buttons).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
}
