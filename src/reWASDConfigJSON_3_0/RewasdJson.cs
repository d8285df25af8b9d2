/*
 * Maps a profile file of schema 3.0 onto plain classes and back through Newtonsoft.Json.
 * RewasdJson is the root: config (names, process list, LED colours), devices (hardware groups,
 * hardware devices with their stick, trigger, touchpad and analog-button settings per layer, and
 * the virtual gamepads and mouse), shifts, masks (button sets an activator listens to), mappings
 * (a condition on a mask, layer or hardware button, with the macro steps it plays) and user
 * commands. Property names are the camelCase forms of the member names; enums are written as
 * strings by the converter named on each enum; null members are left out of the written text.
 * Shift and Mask are union entries: an object, or (for a shift) a bare number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace reWASDConfigJSON_3_0
{
    public partial class RewasdJson
    {
        /// <summary>
        /// Holds a whole profile as plain property bags named through JsonProperty, with logic only
        /// in MaskMask.Equals and the two converters for the Shift and Mask structs. FromJson and
        /// ToJson both use Converter.Settings, so reading and writing follow the same rules.
        /// Because null values are ignored, optional settings are declared long? or bool?: when
        /// they are null they are left out of the written text, and when they are absent they read
        /// back as null. Non-nullable members such as ids are always written and read as 0 or false
        /// when absent. Enum members take their text from the converter attribute on the enum type,
        /// not from these classes.
        /// </summary>
        [JsonProperty("schemaVersion")]
        public double SchemaVersion { get; set; }

        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty("config")]
        public RewasdJsonConfig Config { get; set; }

        [JsonProperty("devices")]
        public Devices Devices { get; set; }

        /// <summary>
        /// Each entry passes through ShiftConverter, so the list may mix objects and bare numbers.
        /// </summary>
        [JsonProperty("shifts")]
        public List<Shift> Shifts { get; set; }

        /// <summary>
        /// Each entry passes through MaskConverter, which accepts only objects.
        /// </summary>
        [JsonProperty("masks")]
        public List<Mask> Masks { get; set; }

        /// <summary>
        /// List order is kept exactly as it appears in the file.
        /// </summary>
        [JsonProperty("mappings")]
        public List<Mapping> Mappings { get; set; }

        [JsonProperty("userCommands")]
        public List<UserCommandElement> UserCommands { get; set; }
    }

    public partial class RewasdJsonConfig
    {
        [JsonProperty("appName")]
        public string AppName { get; set; }

        [JsonProperty("author")]
        public string Author { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("processNames")]
        public List<string> ProcessNames { get; set; }

        /// <summary>
        /// Left out of the written text when null.
        /// </summary>
        [JsonProperty("minTimeUnit")]
        public long? MinTimeUnit { get; set; }

        [JsonProperty("led")]
        public LedClass Led { get; set; }
    }

    public partial class LedClass
    {
        [JsonProperty("default")]
        public LedDefaultClass Default { get; set; }

        [JsonProperty("shifts")]
        public List<LedShiftElement> Shifts { get; set; }
    }

    public partial class LedDefaultClass
    {
        /// <summary>
        /// Not nullable, so a mode is always written; a text that LedDefaultModeConverter does not
        /// know fails the whole read.
        /// </summary>
        [JsonProperty("mode")]
        public LedDefaultMode Mode { get; set; }

        /// <summary>
        /// One [r, g, b] triple per colour.
        /// </summary>
        [JsonProperty("colors")]
        public List<List<long>> Colors { get; set; }

        /// <summary>
        /// A null Loop is left out of the written text.
        /// </summary>
        [JsonProperty("loop")]
        public bool? Loop { get; set; }
    }

    public partial class LedShiftElement
    {
        /// <summary>
        /// Always written, since it is not nullable.
        /// </summary>
        [JsonProperty("shiftId")]
        public long ShiftId { get; set; }

        [JsonProperty("mode")]
        public LedDefaultMode Mode { get; set; }

        [JsonProperty("colors")]
        public List<List<long>> Colors { get; set; }

        [JsonProperty("loop")]
        public bool? Loop { get; set; }
    }

    public partial class Devices
    {
        [JsonProperty("groups")]
        public List<HardwareGroup> Groups { get; set; }

        /// <summary>
        /// The entries here are the devices that Set.DeviceId numbers.
        /// </summary>
        [JsonProperty("hardware")]
        public List<HardwareDevice> Hardware { get; set; }

        [JsonProperty("virtual")]
        public Virtual Virtual { get; set; }
    }

    public partial class HardwareGroup
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class HardwareDevice
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// "gamepad", "keyboard" or "mouse".
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("groupId")]
        public long? GroupId { get; set; }

        /// <summary>
        /// Nullable; LedDevices-style text "multimedia" or "standard" through
        /// HardwareDeviceTypeConverter, and omitted when null.
        /// </summary>
        [JsonProperty("type")]
        public HardwareDeviceType? Type { get; set; }

        [JsonProperty("convertToVirtual")]
        public bool? ConvertToVirtual { get; set; }

        /// <summary>
        /// Reuses the virtual wrapper, so keyboard settings nest one level down, for example
        /// "keyboard": {"config": {"repeatMode": "fixed"}}.
        /// </summary>
        [JsonProperty("keyboard")]
        public VirtualKeyboard Keyboard { get; set; }

        /// <summary>
        /// Likewise nested as "mouse": {"config": {...}} through VirtualMouse.
        /// </summary>
        [JsonProperty("mouse")]
        public VirtualMouse Mouse { get; set; }

        [JsonProperty("default")]
        public HardwareDeviceDefault Default { get; set; }

        /// <summary>
        /// One entry per shift layer, each with the same kinds of lists as Default apart from
        /// vibration and scrolls.
        /// </summary>
        [JsonProperty("shifts")]
        public List<HardwareDeviceShift> Shifts { get; set; }
    }

    /// <summary>
    /// Settings of a hardware device on the main layer.
    /// </summary>
    public partial class HardwareDeviceDefault
    {
        [JsonProperty("sticks")]
        public List<StickElement> Sticks { get; set; }

        [JsonProperty("triggers")]
        public List<TriggerElement> Triggers { get; set; }

        [JsonProperty("analogButtons")]
        public List<AnalogButtonElement> AnalogButtons { get; set; }

        [JsonProperty("touchpads")]
        public List<TouchpadElement> Touchpads { get; set; }

        /// <summary>
        /// A single object kept beside the Sticks list, with its own fields (deadzone, spring mode,
        /// return time) instead of StickElement's.
        /// </summary>
        [JsonProperty("stick")]
        public StickClass Stick { get; set; }

        /// <summary>
        /// A list even though each entry already carries both a motor channel and a trigger
        /// channel.
        /// </summary>
        [JsonProperty("vibration")]
        public List<Vibration> Vibration { get; set; }

        [JsonProperty("scrolls")]
        public Scrolls Scrolls { get; set; }
    }

    public partial class Scrolls
    {
        /// <summary>
        /// Both deltas are optional and are left out when null.
        /// </summary>
        [JsonProperty("scrollUpDelta")]
        public long? ScrollUpDelta { get; set; }

        [JsonProperty("scrollDownDelta")]
        public long? ScrollDownDelta { get; set; }
    }

    /// <summary>
    /// Settings of a hardware device on one shift layer (ShiftId 1 to 4).
    /// </summary>
    public partial class HardwareDeviceShift
    {
        [JsonProperty("shiftId")]
        public long ShiftId { get; set; }

        [JsonProperty("sticks")]
        public List<StickElement> Sticks { get; set; }

        [JsonProperty("triggers")]
        public List<TriggerElement> Triggers { get; set; }

        [JsonProperty("analogButtons")]
        public List<AnalogButtonElement> AnalogButtons { get; set; }

        [JsonProperty("touchpads")]
        public List<TouchpadElement> Touchpads { get; set; }

        [JsonProperty("stick")]
        public StickClass Stick { get; set; }
    }

    public partial class StickElement
    {
        /// <summary>
        /// Not nullable: every stick entry writes a name, and an unknown text fails the read.
        /// </summary>
        [JsonProperty("name")]
        public StickEnum Name { get; set; }

        [JsonProperty("zones")]
        public List<ZoneElement> Zones { get; set; }

        [JsonProperty("sensitivity")]
        public Sensitivity Sensitivity { get; set; }

        [JsonProperty("diagonalZones")]
        public bool? DiagonalZones { get; set; }

        /// <summary>
        /// Stored as a plain whole number; nothing here limits its range.
        /// </summary>
        [JsonProperty("rotation")]
        public long? Rotation { get; set; }

        [JsonProperty("nativeMode")]
        public bool? NativeMode { get; set; }

        /// <summary>
        /// Present on a gyro stick in tilt mode; only its presence is read.
        /// </summary>
        [JsonProperty("tilt")]
        public JObject Tilt { get; set; }

        [JsonProperty("curves")]
        public Curves Curves { get; set; }

        /// <summary>
        /// Shares MouseConfig with touchpads and the virtual mouse.
        /// </summary>
        [JsonProperty("mouse")]
        public MouseConfig Mouse { get; set; }
    }

    /// <summary>
    /// A mouse-driven stick (the stick of a mouse device).
    /// </summary>
    public partial class StickClass
    {
        [JsonProperty("zones")]
        public List<ZoneElement> Zones { get; set; }

        /// <summary>
        /// All numeric settings here are optional longs, written only when set.
        /// </summary>
        [JsonProperty("deadzone")]
        public long? Deadzone { get; set; }

        [JsonProperty("scaleFactorX")]
        public long? ScaleFactorX { get; set; }

        [JsonProperty("scaleFactorY")]
        public long? ScaleFactorY { get; set; }

        [JsonProperty("springMode")]
        public bool? SpringMode { get; set; }

        [JsonProperty("noiseFilter")]
        public long? NoiseFilter { get; set; }

        [JsonProperty("returnTime")]
        public long? ReturnTime { get; set; }

        [JsonProperty("smoothing")]
        public long? Smoothing { get; set; }

        [JsonProperty("curves")]
        public Curves Curves { get; set; }
    }

    public partial class ZoneElement
    {
        /// <summary>
        /// The zone name is required; the x and y values are optional.
        /// </summary>
        [JsonProperty("name")]
        public ZoneName Name { get; set; }

        [JsonProperty("x")]
        public long? X { get; set; }

        [JsonProperty("y")]
        public long? Y { get; set; }
    }

    public partial class Sensitivity
    {
        [JsonProperty("x")]
        public long? X { get; set; }

        [JsonProperty("y")]
        public long? Y { get; set; }
    }

    public partial class Curves
    {
        [JsonProperty("points")]
        public Points Points { get; set; }
    }

    public partial class Points
    {
        /// <summary>
        /// Each curve point is stored as an AnalogButtonId, for horizontal and vertical curves
        /// alike.
        /// </summary>
        [JsonProperty("horizontal")]
        public List<AnalogButtonId> Horizontal { get; set; }

        [JsonProperty("vertical")]
        public List<AnalogButtonId> Vertical { get; set; }
    }

    /// <summary>
    /// One curve point: Id 1 to 4, the stick travel and the value it gives.
    /// </summary>
    public partial class AnalogButtonId
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("travel")]
        public long Travel { get; set; }

        [JsonProperty("value")]
        public long Value { get; set; }
    }

    public partial class TriggerElement
    {
        /// <summary>
        /// LeftRightEnum names the trigger; LeftRightEnumConverter also accepts "gyro" here.
        /// </summary>
        [JsonProperty("name")]
        public LeftRightEnum Name { get; set; }

        [JsonProperty("zones")]
        public List<ZoneElement> Zones { get; set; }

        [JsonProperty("highZoneMax")]
        public long? HighZoneMax { get; set; }

        [JsonProperty("affectHardware")]
        public bool? AffectHardware { get; set; }

        /// <summary>
        /// A free text stored beside the numeric adaptive settings.
        /// </summary>
        [JsonProperty("adaptiveDescription")]
        public string AdaptiveDescription { get; set; }

        /// <summary>
        /// The adaptive settings are plain optional numbers rather than an enum, so any value read
        /// is written back unchanged.
        /// </summary>
        [JsonProperty("adaptiveMode")]
        public long? AdaptiveMode { get; set; }

        [JsonProperty("adaptiveStartResistance")]
        public long? AdaptiveStartResistance { get; set; }

        [JsonProperty("adaptiveEndResistance")]
        public long? AdaptiveEndResistance { get; set; }

        [JsonProperty("adaptiveForce")]
        public long? AdaptiveForce { get; set; }

        [JsonProperty("adaptiveStrength")]
        public long? AdaptiveStrength { get; set; }

        [JsonProperty("adaptiveFrequency")]
        public long? AdaptiveFrequency { get; set; }
    }

    public partial class AnalogButtonElement
    {
        /// <summary>
        /// Required, so a missing "buttonId" reads as 0.
        /// </summary>
        [JsonProperty("buttonId")]
        public long ButtonId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("zones")]
        public List<ZoneElement> Zones { get; set; }
    }

    public partial class TouchpadElement
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Optional, unlike the required names of sticks and triggers.
        /// </summary>
        [JsonProperty("mode")]
        public TouchpadMode? Mode { get; set; }

        [JsonProperty("zones")]
        public List<ZoneElement> Zones { get; set; }

        [JsonProperty("deadzone")]
        public long? Deadzone { get; set; }

        [JsonProperty("sensitivity")]
        public Sensitivity Sensitivity { get; set; }

        [JsonProperty("scaleFactorX")]
        public long? ScaleFactorX { get; set; }

        [JsonProperty("scaleFactorY")]
        public long? ScaleFactorY { get; set; }

        [JsonProperty("diagonalZones")]
        public bool? DiagonalZones { get; set; }

        [JsonProperty("zoneClickRequired")]
        public bool? ZoneClickRequired { get; set; }

        [JsonProperty("springMode")]
        public bool? SpringMode { get; set; }

        [JsonProperty("rotation")]
        public long? Rotation { get; set; }

        /// <summary>
        /// Optional, like every numeric touchpad setting here.
        /// </summary>
        [JsonProperty("trackballFriction")]
        public long? TrackballFriction { get; set; }

        [JsonProperty("curves")]
        public Curves Curves { get; set; }

        [JsonProperty("mouse")]
        public MouseConfig Mouse { get; set; }
    }

    public partial class Vibration
    {
        /// <summary>
        /// Either channel may be absent and then reads as null.
        /// </summary>
        [JsonProperty("motor")]
        public VibrationChannel Motor { get; set; }

        [JsonProperty("trigger")]
        public VibrationChannel Trigger { get; set; }
    }

    /// <summary>
    /// Rumble settings of the motors or of the triggers: a left/right name, its amplitude, whether
    /// it is turned off, and which other channel it plays instead.
    /// </summary>
    public partial class VibrationChannel
    {
        [JsonProperty("name")]
        public LeftRightEnum Name { get; set; }

        [JsonProperty("amplitude")]
        public long? Amplitude { get; set; }

        [JsonProperty("turnedOff")]
        public bool? TurnedOff { get; set; }

        [JsonProperty("insteadMotorLeft")]
        public bool? InsteadMotorLeft { get; set; }

        [JsonProperty("insteadMotorRight")]
        public bool? InsteadMotorRight { get; set; }

        [JsonProperty("insteadTriggerLeft")]
        public bool? InsteadTriggerLeft { get; set; }

        [JsonProperty("insteadTriggerRight")]
        public bool? InsteadTriggerRight { get; set; }
    }

    public partial class MouseConfig
    {
        /// <summary>
        /// One class serves stick, touchpad and virtual-mouse settings, so a field added here
        /// appears in all three places.
        /// </summary>
        [JsonProperty("sensitivity")]
        public long? Sensitivity { get; set; }

        [JsonProperty("sensitivityY")]
        public long? SensitivityY { get; set; }

        [JsonProperty("deflection")]
        public long? Deflection { get; set; }

        [JsonProperty("wheelDeflection")]
        public long? WheelDeflection { get; set; }

        [JsonProperty("acceleration")]
        public long? Acceleration { get; set; }

        [JsonProperty("smoothing")]
        public long? Smoothing { get; set; }

        [JsonProperty("flickSensitivity")]
        public long? FlickSensitivity { get; set; }

        [JsonProperty("flickDuration")]
        public long? FlickDuration { get; set; }

        [JsonProperty("flickThreshold")]
        public long? FlickThreshold { get; set; }

        [JsonProperty("flickSmoothing")]
        public long? FlickSmoothing { get; set; }
    }

    public partial class KeyboardConfig
    {
        /// <summary>
        /// The repeat mode is optional; when present it is written as "fixed" or "random".
        /// </summary>
        [JsonProperty("repeatMode")]
        public RepeatMode? RepeatMode { get; set; }

        [JsonProperty("repeatValue")]
        public long? RepeatValue { get; set; }
    }

    public partial class VirtualKeyboard
    {
        [JsonProperty("config")]
        public KeyboardConfig Config { get; set; }
    }

    public partial class VirtualMouse
    {
        [JsonProperty("config")]
        public MouseConfig Config { get; set; }
    }

    public partial class Virtual
    {
        /// <summary>
        /// Each virtual gamepad holds stick settings for the main layer and for each shift layer.
        /// </summary>
        [JsonProperty("gamepads")]
        public List<GamepadElement> Gamepads { get; set; }

        [JsonProperty("mouse")]
        public VirtualMouse Mouse { get; set; }
    }

    public partial class GamepadElement
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Optional; the texts come from GamepadTypeConverter, for example "360" for The360.
        /// </summary>
        [JsonProperty("type")]
        public GamepadType? Type { get; set; }

        [JsonProperty("external")]
        public bool? External { get; set; }

        /// <summary>
        /// Optional flag, left out when null.
        /// </summary>
        [JsonProperty("udp")]
        public bool? Udp { get; set; }

        [JsonProperty("default")]
        public GamepadDefault Default { get; set; }

        [JsonProperty("shifts")]
        public List<GamepadShift> Shifts { get; set; }
    }

    public partial class GamepadDefault
    {
        /// <summary>
        /// Virtual gamepads carry only stick settings, on both the main layer and the shift layers.
        /// </summary>
        [JsonProperty("sticks")]
        public List<VirtualStick> Sticks { get; set; }
    }

    public partial class GamepadShift
    {
        [JsonProperty("shiftId")]
        public long ShiftId { get; set; }

        [JsonProperty("sticks")]
        public List<VirtualStick> Sticks { get; set; }
    }

    /// <summary>
    /// How a virtual stick moves when it is driven by keys or buttons.
    /// </summary>
    public partial class VirtualStick
    {
        /// <summary>
        /// Required name; every other virtual stick setting is optional.
        /// </summary>
        [JsonProperty("name")]
        public LeftRightEnum Name { get; set; }

        [JsonProperty("initialDeflection")]
        public long? InitialDeflection { get; set; }

        [JsonProperty("maxDeflection")]
        public long? MaxDeflection { get; set; }

        [JsonProperty("initialSpeed")]
        public long? InitialSpeed { get; set; }

        [JsonProperty("acceleration")]
        public long? Acceleration { get; set; }

        /// <summary>
        /// X has no Y suffix, while each vertical counterpart ends in Y (initialDeflectionY,
        /// initialSpeedY, accelerationY, multiplierY).
        /// </summary>
        [JsonProperty("multiplierX")]
        public long? MultiplierX { get; set; }

        [JsonProperty("initialDeflectionY")]
        public long? InitialDeflectionY { get; set; }

        [JsonProperty("initialSpeedY")]
        public long? InitialSpeedY { get; set; }

        [JsonProperty("accelerationY")]
        public long? AccelerationY { get; set; }

        [JsonProperty("multiplierY")]
        public long? MultiplierY { get; set; }

        /// <summary>
        /// Optional, written only when set.
        /// </summary>
        [JsonProperty("flashDeadzone")]
        public long? FlashDeadzone { get; set; }
    }

    /// <summary>
    /// An entry of "shifts": normally an object (ShiftShift); a bare number gives only an Id.
    /// </summary>
    [JsonConverter(typeof(ShiftConverter))]
    public partial struct Shift
    {
        /// <summary>
        /// Set only when the entry was a bare number, for example 2 reads as Id = 2 with ShiftShift
        /// null.
        /// </summary>
        public long? Id;
        /// <summary>
        /// Set only when the entry was an object; when writing it takes precedence over Id.
        /// </summary>
        public ShiftShift ShiftShift;

        /// <summary>
        /// Lets code put a ShiftShift straight into a List&lt;Shift&gt;; the result always has the
        /// object form.
        /// </summary>
        public static implicit operator Shift(ShiftShift ShiftShift) => new Shift { ShiftShift = ShiftShift };
    }

    public partial class ShiftShift
    {
        /// <summary>
        /// Layer number, 1 to 4.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Optional; written with ShiftTypeConverter texts such as "radialMenu".
        /// </summary>
        [JsonProperty("type")]
        public ShiftTypeJson? Type { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// The button that switches to this layer (legacy shift modifier).
        /// </summary>
        [JsonProperty("set")]
        public List<Set> Set { get; set; }

        /// <summary>
        /// Ids of masks whose base-layer mappings this layer does not take over.
        /// </summary>
        [JsonProperty("unheritableMasks")]
        public List<long> UnheritableMasks { get; set; }
    }

    /// <summary>
    /// One button of a set: a 1-based device id (an entry of devices.hardware) and a button id.
    /// </summary>
    public partial class Set
    {
        [JsonProperty("deviceId")]
        public long DeviceId { get; set; }

        [JsonProperty("buttonId")]
        public long ButtonId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// An entry of "masks", written as its MaskMask object.
    /// </summary>
    [JsonConverter(typeof(MaskConverter))]
    public partial struct Mask
    {
        /// <summary>
        /// Null when the entry was JSON null, and then the mask cannot be written back.
        /// </summary>
        public MaskMask MaskMask;

        /// <summary>
        /// Lets a MaskMask be added straight to a List&lt;Mask&gt;.
        /// </summary>
        public static implicit operator Mask(MaskMask MaskMask) => new Mask { MaskMask = MaskMask };
    }

    /// <summary>
    /// A numbered set of buttons that mappings refer to by Id.
    /// </summary>
    public partial class MaskMask
    {
        /// <summary>
        /// Required, so a missing "id" reads as 0.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("set")]
        public List<Set> Set { get; set; }

        /// <summary>
        /// Two masks are equal when they hold the same buttons in the same order; the Id and the
        /// descriptions are not compared, so a new mask for an existing set is found as a repeat.
        /// </summary>
        public bool Equals(MaskMask other)
        {
            // A null argument never equals this mask.
            if (other == null) return false;
            // Two null sets are equal, while a null set and an empty list are not: null against
            // Count 0 returns false here.
            if (Set == null || other.Set == null) return Set == null && other.Set == null;
            // Different lengths can never match, so the loop can index both lists safely.
            if (Set.Count != other.Set.Count) return false;
            for (int i = 0; i < Set.Count; i++)
            {
                // Order counts: [(1,5),(1,6)] and [(1,6),(1,5)] differ at index 0 and compare
                // unequal.
                if (Set[i].DeviceId != other.Set[i].DeviceId || Set[i].ButtonId != other.Set[i].ButtonId)
                    return false;
            }
            // All pairs matched, for example two single-button sets [(1,5)] and [(1,5)] with
            // different mask ids.
            return true;
        }
    }

    public partial class Mapping
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// A mapping may carry any mix of the sections below; since nulls are skipped, only the
        /// sections that are set appear in the written text.
        /// </summary>
        [JsonProperty("condition")]
        public Condition Condition { get; set; }

        [JsonProperty("source")]
        public MappingSource Source { get; set; }

        [JsonProperty("action")]
        public MappingAction Action { get; set; }

        /// <summary>
        /// Optional; when absent it reads as null.
        /// </summary>
        [JsonProperty("jumpToLayer")]
        public JumpToLayer JumpToLayer { get; set; }

        /// <summary>
        /// Optional, like every section of a mapping.
        /// </summary>
        [JsonProperty("hardware")]
        public MappingHardware Hardware { get; set; }

        /// <summary>
        /// Kept as read; nothing here fills it.
        /// </summary>
        [JsonProperty("mouseRegion")]
        public JObject MouseRegion { get; set; }

        /// <summary>
        /// Steps keep their list order.
        /// </summary>
        [JsonProperty("macros")]
        public List<RewasdJso> Macros { get; set; }
    }

    /// <summary>
    /// When a mapping plays: an activator on a mask, optionally only on one shift layer.
    /// </summary>
    public partial class Condition
    {
        /// <summary>
        /// Optional; a null value is left out of the written text.
        /// </summary>
        [JsonProperty("shiftId")]
        public long? ShiftId { get; set; }

        /// <summary>
        /// Optional; a mapping's condition may name a mask, a hardware button, or both.
        /// </summary>
        [JsonProperty("mask")]
        public ConditionMask Mask { get; set; }

        [JsonProperty("hardware")]
        public ConditionHardware Hardware { get; set; }
    }

    public partial class ConditionMask
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("activator")]
        public Activator Activator { get; set; }
    }

    public partial class ConditionHardware
    {
        [JsonProperty("deviceId")]
        public long DeviceId { get; set; }

        [JsonProperty("buttonId")]
        public long ButtonId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public partial class Activator
    {
        /// <summary>
        /// Required activator kind, one of the six ActivatorTypeConverter texts.
        /// </summary>
        [JsonProperty("type")]
        public ActivatorType Type { get; set; }

        /// <summary>
        /// Optional; written only when set.
        /// </summary>
        [JsonProperty("mode")]
        public Mode? Mode { get; set; }

        [JsonProperty("params")]
        public ActivatorParams Params { get; set; }
    }

    public partial class ActivatorParams
    {
        /// <summary>
        /// Each parameter is optional and is left out of the written text when null.
        /// </summary>
        [JsonProperty("times")]
        public long? times { get; set; }

        [JsonProperty("pause")]
        public long? pause { get; set; }

        [JsonProperty("delay")]
        public long? delay { get; set; }

        [JsonProperty("macro")]
        public bool? macro { get; set; }

        [JsonProperty("expert")]
        public bool? expert { get; set; }
    }

    /// <summary>
    /// The hardware element a mapping takes its input from (a stick as a whole or one of its
    /// directions).
    /// </summary>
    public partial class MappingSource
    {
        /// <summary>
        /// Optional here, unlike the required DeviceId of ConditionHardware.
        /// </summary>
        [JsonProperty("deviceId")]
        public long? DeviceId { get; set; }

        [JsonProperty("buttonId")]
        public long? ButtonId { get; set; }

        /// <summary>
        /// A whole stick: "stick-left", "stick-right" or "stick-additional".
        /// </summary>
        [JsonProperty("element")]
        public string Element { get; set; }

        /// <summary>
        /// Read through ElementConverter, so only the eight "stick-..." direction texts are
        /// accepted.
        /// </summary>
        [JsonProperty("itemElement")]
        public Element? ItemElement { get; set; }
    }

    /// <summary>
    /// What a mapped source does: it is switched off, or it drives another stick.
    /// </summary>
    public partial class MappingAction
    {
        /// <summary>
        /// Optional; left out of the written text when null.
        /// </summary>
        [JsonProperty("isDisabled")]
        public bool? IsDisabled { get; set; }

        [JsonProperty("element")]
        public ActionElement Element { get; set; }
    }

    /// <summary>
    /// A hardware remap of the condition's button: switched off (Unmap) or sent as another button.
    /// </summary>
    public partial class MappingHardware
    {
        [JsonProperty("unmap")]
        public bool? Unmap { get; set; }

        /// <summary>
        /// Optional target button, left out when null.
        /// </summary>
        [JsonProperty("buttonId")]
        public long? ButtonId { get; set; }
    }

    public partial class ActionElement
    {
        /// <summary>
        /// Each stick target is a separate optional object holding one element string.
        /// </summary>
        [JsonProperty("stickLeft")]
        public ActionStick StickLeft { get; set; }

        [JsonProperty("stickRight")]
        public ActionStick StickRight { get; set; }

        [JsonProperty("stickAdditional")]
        public ActionStick StickAdditional { get; set; }
    }

    public partial class ActionStick
    {
        /// <summary>
        /// A free string that no converter checks.
        /// </summary>
        [JsonProperty("element")]
        public string Element { get; set; }
    }

    public partial class JumpToLayer
    {
        /// <summary>
        /// Required layer number; a missing "layer" reads as 0.
        /// </summary>
        [JsonProperty("layer")]
        public long Layer { get; set; }

        /// <summary>
        /// Optional delay and postpone settings, left out when null.
        /// </summary>
        [JsonProperty("delay")]
        public long? Delay { get; set; }

        [JsonProperty("postpone")]
        public bool? Postpone { get; set; }
    }

    /// <summary>
    /// One step of a mapping's macro; exactly one member is set.
    /// </summary>
    public partial class RewasdJso
    {
        /// <summary>
        /// Null steps are left out, so a pause step is written as {"pause": {"value": 50}} with no
        /// other keys.
        /// </summary>
        [JsonProperty("gamepad")]
        public Gamepad Gamepad { get; set; }

        [JsonProperty("keyboard")]
        public MacroKeyboard Keyboard { get; set; }

        [JsonProperty("mouse")]
        public MacroMouse Mouse { get; set; }

        [JsonProperty("pause")]
        public Pause Pause { get; set; }

        [JsonProperty("rumble")]
        public Rumble Rumble { get; set; }

        [JsonProperty("userCommand")]
        public UserCommand UserCommand { get; set; }

        [JsonProperty("break")]
        public Break Break { get; set; }
    }

    public partial class Gamepad
    {
        /// <summary>
        /// 1-based virtual gamepad number.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Required, so a missing "buttonId" reads as 0.
        /// </summary>
        [JsonProperty("buttonId")]
        public long ButtonId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Optional; the texts come from ActionConverter, for example "single_down".
        /// </summary>
        [JsonProperty("action")]
        public Action? Action { get; set; }

        /// <summary>
        /// Optional value, with optional absolute and compensation flags that follow it.
        /// </summary>
        [JsonProperty("value")]
        public long? Value { get; set; }

        [JsonProperty("absolute")]
        public bool? Absolute { get; set; }

        [JsonProperty("compensation")]
        public bool? Compensation { get; set; }
    }

    public partial class MacroKeyboard
    {
        [JsonProperty("buttonId")]
        public long ButtonId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("action")]
        public Action? Action { get; set; }
    }

    public partial class MacroMouse
    {
        /// <summary>
        /// Optional here, since a mouse step may be a direction, a wheel turn or a flick instead of
        /// a button.
        /// </summary>
        [JsonProperty("buttonId")]
        public long? ButtonId { get; set; }

        [JsonProperty("direction")]
        public Direction? Direction { get; set; }

        /// <summary>
        /// Uses the same enum and texts as Direction.
        /// </summary>
        [JsonProperty("wheel")]
        public Direction? Wheel { get; set; }

        [JsonProperty("flick")]
        public bool? Flick { get; set; }

        [JsonProperty("action")]
        public Action? Action { get; set; }
    }

    public partial class Pause
    {
        /// <summary>
        /// Required, so a pause always writes its value and a missing one reads as 0.
        /// </summary>
        [JsonProperty("value")]
        public long Value { get; set; }
    }

    public partial class Rumble
    {
        /// <summary>
        /// Motor and trigger amplitudes are separate optional objects with optional left and right
        /// values.
        /// </summary>
        [JsonProperty("amplitude")]
        public Amplitude Amplitude { get; set; }

        /// <summary>
        /// Optional length, left out of the written text when null.
        /// </summary>
        [JsonProperty("duration")]
        public long? Duration { get; set; }

        /// <summary>
        /// True when the rumble is a step of the macro rather than a rumble of its own.
        /// </summary>
        [JsonProperty("macro")]
        public bool? Macro { get; set; }
    }

    public partial class Amplitude
    {
        [JsonProperty("motor")]
        public Motor Motor { get; set; }

        [JsonProperty("trigger")]
        public Trigger Trigger { get; set; }
    }

    public partial class Motor
    {
        [JsonProperty("left")]
        public long? Left { get; set; }

        [JsonProperty("right")]
        public long? Right { get; set; }
    }

    public partial class Trigger
    {
        /// <summary>
        /// Holds only rumble amplitudes; unrelated to TriggerElement.
        /// </summary>
        [JsonProperty("left")]
        public long? Left { get; set; }

        [JsonProperty("right")]
        public long? Right { get; set; }
    }

    public partial class UserCommand
    {
        /// <summary>
        /// Required id, the only member of a user-command step.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
    }

    /// <summary>
    /// A macro step that stops the macro; it carries no values.
    /// </summary>
    public partial class Break
    {
    }

    public partial class UserCommandElement
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// A plain number rather than an enum, so any value read is written back unchanged.
        /// </summary>
        [JsonProperty("type")]
        public long Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class RewasdJson
    {
        /// <summary>
        /// Newtonsoft's own messages come through unchanged on bad text; the loader matches them.
        /// </summary>
        public static RewasdJson FromJson(string json) => JsonConvert.DeserializeObject<RewasdJson>(json, Converter.Settings);
    }

    /// <summary>
    /// Extension form of writing, for example profile.ToJson(), using the same settings as
    /// FromJson.
    /// </summary>
    public static class Serialize
    {
        public static string ToJson(this RewasdJson self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// One shared instance serves both directions, so changing it changes reading and writing
        /// alike. Ignoring metadata makes keys such as "$id" ordinary properties,
        /// DateParseHandling.None keeps date-like text as strings (including inside the JObject
        /// members), null values are skipped, and output is indented.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented,
        };
    }

    /// <summary>
    /// Reads a shift entry from an object or a bare number and writes the object form (or the
    /// number when only the Id is set).
    /// </summary>
    internal class ShiftConverter : JsonConverter
    {
        /// <summary>
        /// Covers Shift and Shift?, the forms a shift entry can be declared with.
        /// </summary>
        public override bool CanConvert(System.Type t) => t == typeof(Shift) || t == typeof(Shift?);

        public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // JSON null gives an empty Shift for the plain struct and null for Shift?; an
                    // empty Shift cannot be written back.
                    return t == typeof(Shift) ? new Shift() : null;
                case JsonToken.Integer:
                    // A bare number such as 3 becomes Shift { Id = 3 }.
                    return new Shift { Id = serializer.Deserialize<long>(reader) };
                case JsonToken.StartObject:
                    // An object is read as ShiftShift with the same serializer, so its enum
                    // converters apply.
                    return new Shift { ShiftShift = serializer.Deserialize<ShiftShift>(reader) };
            }
            // Any other token, such as the string "3" or an array, fails the read.
            throw new JsonSerializationException("Cannot unmarshal type Shift");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            var value = (Shift)untypedValue;
            // The object wins: a Shift holding both an Id and a ShiftShift is written as the
            // object, and the Id is lost.
            if (value.ShiftShift != null)
            {
                serializer.Serialize(writer, value.ShiftShift);
                return;
            }
            // Only the Id is set, so the entry goes out as a bare number and reads back the same
            // way.
            if (value.Id != null)
            {
                serializer.Serialize(writer, value.Id.Value);
                return;
            }
            // Neither form is set, as after reading JSON null into a plain Shift.
            throw new JsonSerializationException("Cannot marshal type Shift");
        }
    }

    internal class MaskConverter : JsonConverter
    {
        /// <summary>
        /// Covers Mask and Mask?, the forms a mask entry can be declared with.
        /// </summary>
        public override bool CanConvert(System.Type t) => t == typeof(Mask) || t == typeof(Mask?);

        public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // JSON null gives an empty Mask or a null Mask?, which cannot be written back.
                    return t == typeof(Mask) ? new Mask() : null;
                case JsonToken.StartObject:
                    // An object is read as MaskMask with the same serializer.
                    return new Mask { MaskMask = serializer.Deserialize<MaskMask>(reader) };
            }
            // Masks have no bare-number form: an integer token such as 4 fails here.
            throw new JsonSerializationException("Cannot unmarshal type Mask");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // An entry without a MaskMask has nothing to write.
            var value = (Mask)untypedValue;
            if (value.MaskMask != null)
            {
                serializer.Serialize(writer, value.MaskMask);
                return;
            }
            // Reached only for an empty Mask, as after reading JSON null into a plain Mask.
            throw new JsonSerializationException("Cannot marshal type Mask");
        }
    }
}
