/*
 * The Newtonsoft converters the schema 3.0 enums name in their JsonConverter attributes: each
 * writes its enum as a fixed string and reads it back, accepting a JSON null for a nullable
 * member. An unknown string fails the read with a JsonSerializationException ("... is not a
 * valid ..."), which the profile loader counts as a damaged file.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0
{
    /// <summary>
    /// Gives every schema enum its string form through one generic base: each subclass supplies
    /// only a table of (value, text) pairs, and the base scans that table from the start in both
    /// directions. Reading compares the JSON string with each text using exact, case-sensitive
    /// string equality; writing compares the value with each entry through Equals. The first match
    /// wins. A text or a value that is missing from the table throws JsonSerializationException, so
    /// a new enum member needs a table entry before it can be written or read.
    /// </summary>
    internal abstract class EnumStringConverter<T> : JsonConverter where T : struct, System.Enum
    {
        /// <summary>
        /// Each subclass builds its table once per converter instance through a property
        /// initializer; if a text or a value appeared twice, only its first entry would ever be
        /// used.
        /// </summary>
        protected abstract (T, string)[] Names { get; }

        /// <summary>
        /// Accepting T? lets the same converter serve nullable properties such as
        /// HardwareDevice.Type as well as plain ones such as Activator.Type.
        /// </summary>
        public override bool CanConvert(System.Type t) => t == typeof(T) || t == typeof(T?);

        public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
        {
            // A null token gives null whatever the target type, before any table lookup.
            if (reader.TokenType == JsonToken.Null) return null;
            var text = serializer.Deserialize<string>(reader);
            foreach (var name in Names)
            {
                // The match is exact: "single" gives ActivatorType.Single, while "Single" matches
                // no entry and falls through to the throw.
                if (name.Item2 == text) return name.Item1;
            }
            // The message quotes the text and names the enum, for example "\"Single\" is not a
            // valid ActivatorType value.".
            throw new JsonSerializationException($"\"{text}\" is not a valid {typeof(T).Name} value.");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // A null value, as from an empty nullable property, is written as JSON null without
            // consulting the table.
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            // A boxed T? holding a value is boxed as a plain T, so this unboxing works for both
            // property kinds.
            var value = (T)untypedValue;
            foreach (var name in Names)
            {
                // Equals on the boxed enum compares the underlying values, so any member listed in
                // Names is found.
                if (name.Item1.Equals(value))
                {
                    serializer.Serialize(writer, name.Item2);
                    return;
                }
            }
            // Reached for a value that has no entry, such as a number cast to T that names no
            // listed member.
            throw new JsonSerializationException($"Cannot marshal type {typeof(T).Name}");
        }
    }

    /// <summary>
    /// Action is this namespace's schema enum, used by the action of the gamepad, keyboard and
    /// mouse macro steps.
    /// </summary>
    internal class ActionConverter : EnumStringConverter<Action>
    {
        protected override (Action, string)[] Names { get; } =
        {
            (Action.Down, "down"), (Action.SingleDown, "single_down"), (Action.Up, "up"),
        };
    }

    /// <summary>
    /// Six activator kinds, written in Activator.Type.
    /// </summary>
    internal class ActivatorTypeConverter : EnumStringConverter<ActivatorType>
    {
        protected override (ActivatorType, string)[] Names { get; } =
        {
            (ActivatorType.Single, "single"), (ActivatorType.Long, "long"), (ActivatorType.Double, "double"),
            (ActivatorType.Triple, "triple"), (ActivatorType.Release, "release"), (ActivatorType.Start, "start"),
        };
    }

    /// <summary>
    /// Two entries, "x" and "y".
    /// </summary>
    internal class AxisConverter : EnumStringConverter<Axis>
    {
        protected override (Axis, string)[] Names { get; } =
        {
            (Axis.X, "x"), (Axis.Y, "y"),
        };
    }

    /// <summary>
    /// Serves both MacroMouse.Direction and MacroMouse.Wheel.
    /// </summary>
    internal class DirectionConverter : EnumStringConverter<Direction>
    {
        protected override (Direction, string)[] Names { get; } =
        {
            (Direction.Down, "down"), (Direction.Left, "left"), (Direction.Right, "right"), (Direction.Up, "up"),
        };
    }

    /// <summary>
    /// Used for MappingSource.ItemElement; MappingSource.Element is a plain string and does not go
    /// through this table.
    /// </summary>
    internal class ElementConverter : EnumStringConverter<Element>
    {
        protected override (Element, string)[] Names { get; } =
        {
            (Element.StickLeftUp, "stick-left-up"), (Element.StickLeftDown, "stick-left-down"),
            (Element.StickLeftLeft, "stick-left-left"), (Element.StickLeftRight, "stick-left-right"),
            (Element.StickRightUp, "stick-right-up"), (Element.StickRightDown, "stick-right-down"),
            (Element.StickRightLeft, "stick-right-left"), (Element.StickRightRight, "stick-right-right"),
        };
    }

    /// <summary>
    /// The text "360" belongs to the member The360, showing that the texts need not follow the
    /// member names.
    /// </summary>
    internal class GamepadTypeConverter : EnumStringConverter<GamepadType>
    {
        protected override (GamepadType, string)[] Names { get; } =
        {
            (GamepadType.Ds4, "ds4"), (GamepadType.The360, "360"), (GamepadType.XboxOneBT, "xboxOneBT"),
            (GamepadType.NintendoSwitchPro, "nintendoSwitchPro"), (GamepadType.Ds3, "ds3"),
        };
    }

    /// <summary>
    /// Used by the nullable HardwareDevice.Type.
    /// </summary>
    internal class HardwareDeviceTypeConverter : EnumStringConverter<HardwareDeviceType>
    {
        protected override (HardwareDeviceType, string)[] Names { get; } =
        {
            (HardwareDeviceType.Multimedia, "multimedia"), (HardwareDeviceType.Standard, "standard"),
        };
    }

    /// <summary>
    /// Used by IconTypeJson through its JsonConverter attribute.
    /// </summary>
    internal class IconTypeJsonConverter : EnumStringConverter<IconTypeJson>
    {
        protected override (IconTypeJson, string)[] Names { get; } =
        {
            (IconTypeJson.Standard, "standard"), (IconTypeJson.User, "user"),
        };
    }

    /// <summary>
    /// Serves the mode of the default LED setting and of each LED shift entry.
    /// </summary>
    internal class LedDefaultModeConverter : EnumStringConverter<LedDefaultMode>
    {
        protected override (LedDefaultMode, string)[] Names { get; } =
        {
            (LedDefaultMode.Solid, "solid"), (LedDefaultMode.Shimmer, "shimmer"), (LedDefaultMode.Heartbeat, "heartbeat"),
            (LedDefaultMode.Stroboscope, "stroboscope"), (LedDefaultMode.Rainbow, "rainbow"), (LedDefaultMode.Breath, "breath"),
        };
    }

    /// <summary>
    /// Shared by trigger names, vibration channel names and virtual stick names; "gyro" is accepted
    /// wherever the enum appears.
    /// </summary>
    internal class LeftRightEnumConverter : EnumStringConverter<LeftRightEnum>
    {
        protected override (LeftRightEnum, string)[] Names { get; } =
        {
            (LeftRightEnum.Left, "left"), (LeftRightEnum.Right, "right"), (LeftRightEnum.Gyro, "gyro"),
        };
    }

    /// <summary>
    /// The texts are the ones the loader's ConvertToMacroSequenceType works with.
    /// </summary>
    internal class ModeConverter : EnumStringConverter<Mode>
    {
        /// <summary>
        /// Texts use snake_case, so "hold_until_release" reads and "holdUntilRelease" throws.
        /// </summary>
        protected override (Mode, string)[] Names { get; } =
        {
            (Mode.HoldUntilRelease, "hold_until_release"), (Mode.Onetime, "onetime"), (Mode.Repeat, "repeat"),
            (Mode.Toggle, "toggle"), (Mode.Turbo, "turbo"),
        };
    }

    /// <summary>
    /// Used by the nullable KeyboardConfig.RepeatMode.
    /// </summary>
    internal class RepeatModeConverter : EnumStringConverter<RepeatMode>
    {
        protected override (RepeatMode, string)[] Names { get; } =
        {
            (RepeatMode.Fixed, "fixed"), (RepeatMode.Random, "random"),
        };
    }

    /// <summary>
    /// "radialMenu" is camelCase, unlike the snake_case mode texts; each text must match exactly as
    /// listed.
    /// </summary>
    internal class ShiftTypeConverter : EnumStringConverter<ShiftTypeJson>
    {
        protected override (ShiftTypeJson, string)[] Names { get; } =
        {
            (ShiftTypeJson.Default, "default"), (ShiftTypeJson.Toggle, "toggle"), (ShiftTypeJson.Unlock, "unlock"),
            (ShiftTypeJson.RadialMenu, "radialMenu"),
        };
    }

    /// <summary>
    /// "left" and "right" also appear in LeftRightEnumConverter, but each converter reads only into
    /// its own enum.
    /// </summary>
    internal class StickEnumConverter : EnumStringConverter<StickEnum>
    {
        protected override (StickEnum, string)[] Names { get; } =
        {
            (StickEnum.Left, "left"), (StickEnum.Mouse, "mouse"), (StickEnum.Right, "right"),
            (StickEnum.Gyro, "gyro"), (StickEnum.Additional, "additional"),
        };
    }

    /// <summary>
    /// Used by the nullable TouchpadElement.Mode.
    /// </summary>
    internal class TouchpadModeConverter : EnumStringConverter<TouchpadMode>
    {
        protected override (TouchpadMode, string)[] Names { get; } =
        {
            (TouchpadMode.Analog, "analog"), (TouchpadMode.Digital, "digital"),
        };
    }

    /// <summary>
    /// Two entries, "normal" and "high".
    /// </summary>
    internal class VirtualDevicePerformanceTypeConverter : EnumStringConverter<VirtualDevicePerformanceType>
    {
        protected override (VirtualDevicePerformanceType, string)[] Names { get; } =
        {
            (VirtualDevicePerformanceType.Normal, "normal"), (VirtualDevicePerformanceType.High, "high"),
        };
    }

    /// <summary>
    /// The table order (high, low, med) affects only the order in which entries are checked.
    /// </summary>
    internal class ZoneNameConverter : EnumStringConverter<ZoneName>
    {
        protected override (ZoneName, string)[] Names { get; } =
        {
            (ZoneName.High, "high"), (ZoneName.Low, "low"), (ZoneName.Med, "med"),
        };
    }
}
