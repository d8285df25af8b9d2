/*
 * Defines the preset gamepad colours. Each member carries three attributes: an English display
 * name in Description, a "#RRGGBB" hex colour string in Value, and a numeric localized string id
 * in LocalizedDescription. The numeric values run from 0 to 15 with no gaps, but the number in a
 * member's name does not always match its value or its position. Code that maps colours should
 * therefore go by the numeric value and the attributes, not by the member name.
 */
using System.ComponentModel;
using JalraLia.NET.Common.Utils.Attributes;
using JalraLia.NET.Common.Utils.ExtensionMethods;

namespace XBEliteWPF.Infrastructure
{
    public enum GamepadColor
    {
        [Description("Remapped")]
        [Value("#FFE795")]
        [LocalizedDescription(11755)]
        Color1 = 0,

        [Description("Pikachu")]
        [Value("#FFE058")]
        [LocalizedDescription(11756)]
        Color2 = 1,

        [Description("Leeloo Dallas")]
        [Value("#FF9956")]
        [LocalizedDescription(11757)]
        Color3 = 2,

        [Description("Mr Hankey")]
        [Value("#BE7C4E")]
        [LocalizedDescription(11758)]
        Color4 = 3,

        [Description("Shiraz")]
        [Value("#AC0046")]
        [LocalizedDescription(11759)]
        Color5 = 4,

        [Description("Angry Birds")]
        [Value("#EF5765")]
        [LocalizedDescription(11760)]
        Color6 = 5,

        [Description("Cat Toe Bean")]
        [Value("#FF91BB")]
        [LocalizedDescription(11761)]
        Color7 = 6,

        [Description("Turanga Leela")]
        [Value("#B788EC")]
        [LocalizedDescription(11762)]
        Color8 = 7,

        [Description("Smurf")]
        [Value("#41A4DA")]
        [LocalizedDescription(11763)]
        Color9 = 8,

        [Description("Avatar")]
        [Value("#6FDCFE")]
        [LocalizedDescription(11764)]
        Color10 = 9,

        [Description("Shrek")]
        [Value("#A6B200")]
        [LocalizedDescription(11765)]
        Color11 = 10,

        /// <summary>
        /// Color15 has value 11 and string id 11775, so it sits between Color10 and Color12 despite
        /// its name. Its string id also breaks the 11755–11768 run used by its neighbours.
        /// </summary>
        [Description("Dark Field")]
        [Value("#007508")]
        [LocalizedDescription(11775)]
        Color15 = 11,

        [Description("Bugs Bunny")]
        [Value("#C8C8C8")]
        [LocalizedDescription(11766)]
        Color12 = 12,

        [Description("Darth Vader")]
        [Value("#000000")]
        [LocalizedDescription(11767)]
        Color13 = 13,

        [Description("Haters' Tears")]
        [Value("#FFFFFF")]
        [LocalizedDescription(11768)]
        Color14 = 14,

        /// <summary>
        /// Uses the same "#FFFFFF" as Color14, so looking up a member from the hex string alone
        /// cannot tell these two apart.
        /// </summary>
        [Description("My choice")]
        [Value("#FFFFFF")]
        [LocalizedDescription(12458)]
        MyChoise = 15
    }
}
