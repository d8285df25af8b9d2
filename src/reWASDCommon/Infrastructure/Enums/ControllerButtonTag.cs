/*
 * Groups of keys a controller button can be bound to, each with an English display text and a
 * LocalizedDescription number.
 */
using JalraLia.NET.Base.Utils.Attributes;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    /// <summary>
    /// This type sets no JSON converter, and its values run from 0 in declaration order, so
    /// inserting a group shifts every later value.
    /// </summary>
    public enum ControllerButtonTag
    {
        /// <summary>
        /// NotSelected is 0, so an unset field reads as NotSelected.
        /// </summary>
        [Description("Not selected")]
        [LocalizedDescription(11626)]
        NotSelected,
        
        [Description("Standard keyboard")]
        [LocalizedDescription(11627)]
        StandardKeyboard,
        
        /// <summary>
        /// Shown as "Media keys" rather than by its member name, so look members up by member, not
        /// by text.
        /// </summary>
        [Description("Media keys")]
        [LocalizedDescription(11628)]
        MediaKeyboard,
        
        [Description("Mouse buttons")]
        [LocalizedDescription(11629)]
        Mouse,
        
        [Description("Control keys")]
        [LocalizedDescription(11630)]
        Control,
        
        [Description("Function keys")]
        [LocalizedDescription(11631)]
        Function,
        
        [Description("System keys")]
        [LocalizedDescription(11632)]
        System,
        
        [Description("Typing keys")]
        [LocalizedDescription(11633)]
        Typing,
        
        [Description("Navigation keys")]
        [LocalizedDescription(11634)]
        Navigation,
        
        [Description("Numeric keypad")]
        [LocalizedDescription(11635)]
        Numeric,
        
        [Description("Gaming keys")]
        [LocalizedDescription(11636)]
        Gaming
    }
}
