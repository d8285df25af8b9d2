using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalraLia.NET.Common.Utils.Attributes;
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    /// <summary>
    /// Unknown is first, so an unset or default family reads as Unknown.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ControllerFamily
    {
        [Description("Unknown")]
        [LocalizedDescription(11540)]
        Unknown,

        [Description("Gamepad")]
        [LocalizedDescription(11322)]
        Gamepad,

        [Description("Keyboard")]
        [LocalizedDescription(11323)]
        Keyboard,

        [Description("Mouse")]
        [LocalizedDescription(11324)]
        Mouse,

        /// <summary>
        /// Composite covers a device that presents more than one of the other families.
        /// </summary>
        [Description("Composite")]
        [LocalizedDescription(11541)]
        Composite,

        /// <summary>
        /// The members below are the names the other generations of the files use: None and
        /// NotAssigned for an empty controller slot, FakeController and Footpedals for the
        /// slots those devices fill, VIDEO for a video device, and the upper-case spellings of
        /// Keyboard and Mouse.
        /// </summary>
        None,
        NotAssigned = None,
        FakeController,
        Footpedals,
        VIDEO,
        KEYBOARD = Keyboard,
        MOUSE = Mouse
    }
}
