/*
 * Directions with display texts, stored in JSON by member name, running from All through the four
 * diagonals.
 */
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Direction
    {
        /// <summary>
        /// All is 0, so an unset Direction reads as All rather than as a single direction.
        /// </summary>
        [Description("All")] 
        [LocalizedDescription(11872)]
        All,
        
        /// <summary>
        /// Left and Right come before Up and Down, so Direction.Up is 3, while GamepadButton groups
        /// list up, down, left, right (the d-pad's up member is first of its four); map between
        /// them by name, not by offset.
        /// </summary>
        [Description("Left")]
        [LocalizedDescription(11049)]
        Left,
        
        [Description("Right")]
        [LocalizedDescription(11050)]
        Right,
        
        [Description("Up")]
        [LocalizedDescription(11047)]
        Up,
        
        [Description("Down")]
        [LocalizedDescription(11048)]
        Down,
        
        [Description("Lean Left")]
        [LocalizedDescription(11721)]
        LeanLeft,
        
        [Description("Lean Right")]
        [LocalizedDescription(11722)]
        LeanRight,

        [Description("Up-Left")]
        [LocalizedDescription(11890)]
        UpLeft,

        [Description("Up-Right")]
        [LocalizedDescription(11889)]
        UpRight,

        [Description("Down-Left")]
        [LocalizedDescription(11892)]
        DownLeft,

        [Description("Down-Right")]
        [LocalizedDescription(11891)]
        DownRight
    }
}
