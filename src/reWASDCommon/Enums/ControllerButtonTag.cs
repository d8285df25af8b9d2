/*
 * Lists groups of keys and buttons, numbered explicitly from 0 to 10, each carrying an English
 * Description and a LocalizedDescription id. NotSelected is 0, so an unset tag reads as not
 * selected. Unlike several enums nearby, this one has no StringEnumConverter attribute.
 */
using JalraLia.NET.Common.Utils.Attributes;
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    public enum ControllerButtonTag
    {
        [Description("Not selected")]
        [LocalizedDescription(11626)]
        NotSelected = 0,

        [Description("Standard keyboard")]
        [LocalizedDescription(11627)]
        StandardKeyboard = 1,

        [Description("Media keys")]
        [LocalizedDescription(11628)]
        MediaKeyboard = 2,

        /// <summary>
        /// Mouse, value 3, is the one group whose Description speaks of buttons rather than keys.
        /// </summary>
        [Description("Mouse buttons")]
        [LocalizedDescription(11629)]
        Mouse = 3,

        [Description("Control keys")]
        [LocalizedDescription(11630)]
        Control = 4,

        [Description("Function keys")]
        [LocalizedDescription(11631)]
        Function = 5,

        [Description("System keys")]
        [LocalizedDescription(11632)]
        System = 6,

        [Description("Typing keys")]
        [LocalizedDescription(11633)]
        Typing = 7,

        [Description("Navigation keys")]
        [LocalizedDescription(11634)]
        Navigation = 8,

        [Description("Numeric keypad")]
        [LocalizedDescription(11635)]
        Numeric = 9,

        [Description("Gaming keys")]
        [LocalizedDescription(11636)]
        Gaming = 10
    }
}
