/*
 * Describes gamepad inputs for display and lookup. Each instance pairs a GamepadButton with a
 * shown name, a sort index and a shift-modifier flag, and the shared static table holds one
 * instance per known input plus blank placeholders. Named static accessors pick fixed positions
 * out of that table, and a dictionary built from it on first use maps each GamepadButton back to
 * its shared instance. GetPressedButtons turns a 64-bit pressed-button mask into descriptions
 * through XBUtils.GetGamepadButton, then appends dictionary lookups for an extra list of buttons.
 * Names come from a plain string, from a Localizable whose changes are pushed into FriendlyName,
 * or from the static CustomFriendlyName hook, which overrides both whenever it returns a non-empty
 * string.
 */
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils.Clases;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Only members marked JsonProperty are written or read: FriendlyName, Button,
    /// ShiftModifierAble and IndexForSorting. The Localizable link is not serialized, so a
    /// deserialized instance carries its name as a fixed string that no later Localizable change
    /// updates.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GamepadButtonDescription : NotifyPropertyChangedObject
    {
        /// <summary>
        /// Stored name. FriendlyName returns it only when CustomFriendlyName is null or yields null
        /// or empty. It stays null for entries built by the parameterless constructor or with a
        /// null string.
        /// </summary>
        private string _friendlyName;
        /// <summary>
        /// Backing value for Button. Together with IndexForSorting it decides Equals and
        /// GetHashCode, so changing it on an instance held in a hash-based collection puts that
        /// instance under a different hash.
        /// </summary>
        private GamepadButton _button;
        /// <summary>
        /// Set only by the Localizable constructor, and kept so the PropertyChanged handler can
        /// reread its Value. It is null for every other construction path, Clone included.
        /// </summary>
        private Localizable _nameLocalizable;

        /// <summary>
        /// Signature of the global name override. It receives the description being read and
        /// returns the name to show, or null or empty to fall back to the stored name.
        /// </summary>
        public delegate string CustomFriendlyNameFunc(GamepadButtonDescription button);
        /// <summary>
        /// Static, so one hook serves every instance, the table entries included. It is consulted
        /// on every read of FriendlyName, and assigning it raises no PropertyChanged, so bound
        /// views show a new hook's names only after they read the property again.
        /// </summary>
        public static CustomFriendlyNameFunc CustomFriendlyName { get; set; } = null;

        /// <summary>
        /// Serialization reads this getter, so a non-empty CustomFriendlyName result is what gets
        /// written. Deserialization goes through the setter into the stored field.
        /// </summary>
        [JsonProperty(PropertyName = "FriendlyName")]
        public string FriendlyName
        {
            get
            {
                if (CustomFriendlyName != null)
                {
                    // The hook runs on every read. For example, a hook returning "Jump" for
                    // BUTTON_1 makes the A entry read "Jump", while a hook returning "" leaves it
                    // reading "A".
                    string customName = CustomFriendlyName(this);
                    if (!string.IsNullOrEmpty(customName))
                        return customName;
                }

                return _friendlyName;
            }
            set
            {
                // This compares against the stored field, not the getter result. Assigning a value
                // equal to the stored name raises no PropertyChanged, even while the hook is
                // overriding what readers see.
                if (_friendlyName != value)
                {
                    _friendlyName = value;
                    // Raised after the field is updated, so handlers that read FriendlyName see
                    // the new stored value, unless the hook overrides it.
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Identity of the input. The lookup dictionary keys on it, and GetPressedButtons filters
        /// on it.
        /// </summary>
        [JsonProperty(PropertyName = "Button")]
        public GamepadButton Button
        {
            get => _button;
            set
            { 
                // The early return keeps a same-value assignment from raising PropertyChanged.
                if(_button == value)
                    return;
                _button = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A plain auto-property: unlike Button and FriendlyName, changing it raises no
        /// PropertyChanged.
        /// </summary>
        [JsonProperty(PropertyName = "ShiftModifierAble")]
        public bool ShiftModifierAble { get; set; }

        /// <summary>
        /// Byte range 0–255. The table gives 255 to Unmapped and 190 to NotSelected, and leaves 0
        /// for entries that pass none. It takes part in Equals and GetHashCode, yet changing it
        /// raises no notification.
        /// </summary>
        [JsonProperty(PropertyName = "IndexForSorting")]
        public byte IndexForSorting { get; set; }

        /// <summary>
        /// Base constructor that the other overloads chain to. It leaves the stored name null, so
        /// the parameterless constructor and the table's blank placeholders give entries with
        /// Button BTN_EMPTY, sort index 0 and no name.
        /// </summary>
        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, byte sortIndex = 0, bool shiftModifierAble = false)
        {
            Button = btn;
            ShiftModifierAble = shiftModifierAble;
            IndexForSorting = sortIndex;
        }

        /// <summary>
        /// Localizable overload, used by the table's localized entries. A null Localizable gives an
        /// empty-string name rather than null, and no subscription is made.
        /// </summary>
        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, Localizable friendlyName = null, byte sortIndex = 0, bool shiftModifierAble = false) : this(btn, sortIndex, shiftModifierAble)
        {
            if (friendlyName != null)
            {
                // The initial name comes from the Localizable's ToString and is set before the
                // handler is attached. The first value therefore does not depend on a
                // PropertyChanged event arriving.
                FriendlyName = friendlyName.ToString();
                _nameLocalizable = friendlyName;
                // The anonymous handler rereads Value on any PropertyChanged from the Localizable
                // and pushes it through the FriendlyName setter. That setter raises this object's
                // own PropertyChanged only when the text differs. Each table entry builds its own
                // Localizable, even where the same number repeats, so each entry holds its own
                // subscription.
                _nameLocalizable.PropertyChanged += delegate { FriendlyName = _nameLocalizable.Value; };
            }
            else
            {
                // Empty rather than null, unlike the string overload when it is given a null
                // argument.
                FriendlyName = "";
            }
        }

        /// <summary>
        /// String overload: the object itself never updates the name. Passing null leaves the
        /// stored name null and raises nothing, since the setter sees no change.
        /// </summary>
        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, string friendlyName = null, byte sortIndex = 0, bool shiftModifierAble = false) : this(btn, sortIndex, shiftModifierAble)
        {
            FriendlyName = friendlyName;
        }

        /// <summary>
        /// Parameterless form. The blank placeholder slots in the table use it, and Json.NET can
        /// use it when deserializing.
        /// </summary>
        public GamepadButtonDescription() : this(GamepadButton.BTN_EMPTY, 0, false){}

        /// <summary>
        /// Master table, where position matters. The named accessors below read fixed indices, so
        /// inserting or removing an entry shifts every later accessor onto a different input. The
        /// blank entries hold positions: the blank at 23 and the two at 28 and 29 are what put
        /// DPadUp at 24 and LeftStickUp at 35. Some entries share a sort index, such as BUTTON_8
        /// and BTN_GYRO_TILT_UP at 15, but they differ in Button, so Equals still tells them apart.
        /// The field is public and can be reassigned or edited.
        /// </summary>
        public static GamepadButtonDescription[] GAMEPAD_BUTTON_DESCRIPTIONS = 
        {
            new GamepadButtonDescription(GamepadButton.BUTTON_1, "A", 1, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_2, "B", 2, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_3, "X", 3, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_4, "Y", 4, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_5, new Localizable(11051), 5, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_6, new Localizable(11052), 6, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_7, new Localizable(11046), 16, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_8, new Localizable(11045), 15, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_9, new Localizable(11055), 7, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_10, new Localizable(11056), 8, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_11, new Localizable(11154), 29, false),
            new GamepadButtonDescription(GamepadButton.BTN_CONNECT, new Localizable(11044), 0, false),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_UPPER_PADDLE, new Localizable(11057), 51, true),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_UPPER_PADDLE, new Localizable(11059), 52, true), 
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_LOWER_PADDLE, new Localizable(11058), 53, true), 
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_LOWER_PADDLE, new Localizable(11060), 54, true), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_UP, "Gyro up", 15, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_DOWN, "Gyro down", 16, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEFT, "Gyro left", 17, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_RIGHT, "Gyro right", 18, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW, "Gyroscope low", 21, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED, "Gyroscope med", 22, false), 
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH, "Gyroscope high", 23, false),
            new GamepadButtonDescription(), 
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP, new Localizable(11047), 11, true), 
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN, new Localizable(11048), 12, true), 
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT, new Localizable(11049), 13, true), 
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT, new Localizable(11050), 14, true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LEFT, "Gyro lean left", 19, false),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT, "Gyro lean right", 20, false), 
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new Localizable(11061)), 
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_MED, new Localizable(11068)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_HIGH, new Localizable(11069)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER, new Localizable(11053), 9, true),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_MED, new Localizable(11068)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new Localizable(11069)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER, new Localizable(11054), 10, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_12, "Touchpad Click", 30, true),
            new GamepadButtonDescription(GamepadButton.BUTTON_13, "Assistant", 31, true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_NOT_SELECTED, "Not selected", 190, true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_EMPTY, new Localizable(11112), 255),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new Localizable(11250)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new Localizable(11251)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new Localizable(11252)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new Localizable(11253)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new Localizable(11254)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new Localizable(11255)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new Localizable(11256)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new Localizable(11257)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new Localizable(11258)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new Localizable(11259)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new Localizable(11260)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new Localizable(11261)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new Localizable(11262)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new Localizable(11263)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP, new Localizable(11927)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN, new Localizable(11928)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_LEFT, new Localizable(11929)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_RIGHT, new Localizable(11930)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_CLICK, new Localizable(11931)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP, new Localizable(11933)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN, new Localizable(11934)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_LEFT, new Localizable(11935)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_RIGHT, new Localizable(11936)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_CLICK, new Localizable(11937)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_TAP, new Localizable(11932)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_TAP, new Localizable(11938)),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, "BTN_VIRTUAL_TOUCHPAD_UP"),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, "BTN_VIRTUAL_TOUCHPAD_DOWN"),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, "BTN_VIRTUAL_TOUCHPAD_LEFT"),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, "BTN_VIRTUAL_TOUCHPAD_RIGHT"),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL, new Localizable(11957)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new Localizable(11958)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_UP, new Localizable(11754)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_DOWN, new Localizable(11753)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_LEFT, new Localizable(11751)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_RIGHT, new Localizable(11752)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BUTTON_14, "Button 14", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_15, "Button 15", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_16, "Button 16", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_17, "Button 17", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_18, "Button 18", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_19, "Button 19", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_20, "Button 20", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_21, "Button 21", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_22, "Button 22", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_23, "Button 23", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_24, "Button 24", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_25, "Button 25", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_26, "Button 26", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_27, "Button 27", shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE, "Left Trackpad Pressure"),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE, "Right Trackpad Pressure"),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_UP, new Localizable(12790)),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_DOWN, new Localizable(12791)),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_LEFT, new Localizable(12793)),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_RIGHT, new Localizable(12792)),
        };

        /// <summary>
        /// NotSelected (index 61) and Unmapped (index 63) return the shared table instances, not
        /// copies. Any change made to the returned object, such as assigning FriendlyName, is seen
        /// by every other holder of that entry.
        /// </summary>
        public static GamepadButtonDescription NotSelected => GAMEPAD_BUTTON_DESCRIPTIONS[61];

        /// <summary>
        /// Entry 63 is the BTN_EMPTY description with a localized name and sort index 255. The
        /// blank placeholder slots also carry BTN_EMPTY but have sort index 0, so Equals does not
        /// match them to this entry.
        /// </summary>
        public static GamepadButtonDescription Unmapped => GAMEPAD_BUTTON_DESCRIPTIONS[63];

        /// <summary>
        /// The paddles occupy 12 through 15 in upper-left, upper-right, lower-left, lower-right
        /// order, matching these four accessors.
        /// </summary>
        public static GamepadButtonDescription LeftUpperPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[12];

        public static GamepadButtonDescription RightUpperPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[13];

        public static GamepadButtonDescription LeftLowerPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[14];

        public static GamepadButtonDescription RightLowerPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[15];

        /// <summary>
        /// Button1 to Button11 map straight onto indices 0 to 10. Button12 and Button13 jump to 54
        /// and 55, just after the right trigger block.
        /// </summary>
        public static GamepadButtonDescription Button1 => GAMEPAD_BUTTON_DESCRIPTIONS[0];

        public static GamepadButtonDescription Button2 => GAMEPAD_BUTTON_DESCRIPTIONS[1];

        public static GamepadButtonDescription Button3 => GAMEPAD_BUTTON_DESCRIPTIONS[2];

        public static GamepadButtonDescription Button4 => GAMEPAD_BUTTON_DESCRIPTIONS[3];

        public static GamepadButtonDescription Button5 => GAMEPAD_BUTTON_DESCRIPTIONS[4];

        public static GamepadButtonDescription Button6 => GAMEPAD_BUTTON_DESCRIPTIONS[5];

        public static GamepadButtonDescription Button7 => GAMEPAD_BUTTON_DESCRIPTIONS[6];

        public static GamepadButtonDescription Button8 => GAMEPAD_BUTTON_DESCRIPTIONS[7];

        public static GamepadButtonDescription Button9 => GAMEPAD_BUTTON_DESCRIPTIONS[8];

        public static GamepadButtonDescription Button10 => GAMEPAD_BUTTON_DESCRIPTIONS[9];

        public static GamepadButtonDescription Button11 => GAMEPAD_BUTTON_DESCRIPTIONS[10];

        public static GamepadButtonDescription Button12 => GAMEPAD_BUTTON_DESCRIPTIONS[54];

        public static GamepadButtonDescription Button13 => GAMEPAD_BUTTON_DESCRIPTIONS[55];

        /// <summary>
        /// Each stick's low, med and high entries come first, then its four directions in up, down,
        /// left, right order. The left stick spans 32–38 and the right stick 39–45, so their up
        /// entries sit at 35 and 42.
        /// </summary>
        public static GamepadButtonDescription LeftStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[35];

        public static GamepadButtonDescription LeftStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[36];

        public static GamepadButtonDescription LeftStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[37];

        public static GamepadButtonDescription LeftStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[38];

        public static GamepadButtonDescription RightStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[42];

        public static GamepadButtonDescription RightStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[43];

        public static GamepadButtonDescription RightStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[44];

        public static GamepadButtonDescription RightStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[45];

        /// <summary>
        /// The BTN_THUMBSTICK_3 block starts at 214 with low, med and high, so its up entry lands
        /// on 217 and the other three directions follow.
        /// </summary>
        public static GamepadButtonDescription AdditionalStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[217];

        public static GamepadButtonDescription AdditionalStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[218];

        public static GamepadButtonDescription AdditionalStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[219];

        public static GamepadButtonDescription AdditionalStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[220];

        /// <summary>
        /// The first four gyro tilt entries, 16–19. The low, med and high tilt entries follow at
        /// 20–22.
        /// </summary>
        public static GamepadButtonDescription GyroUp => GAMEPAD_BUTTON_DESCRIPTIONS[16];

        public static GamepadButtonDescription GyroDown => GAMEPAD_BUTTON_DESCRIPTIONS[17];

        public static GamepadButtonDescription GyroLeft => GAMEPAD_BUTTON_DESCRIPTIONS[18];

        public static GamepadButtonDescription GyroRight => GAMEPAD_BUTTON_DESCRIPTIONS[19];

        /// <summary>
        /// LeftBumper and RightBumper return the same instances as Button5 and Button6, so both
        /// names refer to one object.
        /// </summary>
        public static GamepadButtonDescription LeftBumper => GAMEPAD_BUTTON_DESCRIPTIONS[4];

        public static GamepadButtonDescription RightBumper => GAMEPAD_BUTTON_DESCRIPTIONS[5];

        /// <summary>
        /// Each trigger entry follows its own low, med and high level entries, which puts LT at 49
        /// and RT at 53.
        /// </summary>
        public static GamepadButtonDescription LeftTrigger => GAMEPAD_BUTTON_DESCRIPTIONS[49];

        public static GamepadButtonDescription RightTrigger => GAMEPAD_BUTTON_DESCRIPTIONS[53];

        /// <summary>
        /// The stick clicks share instances with Button9 and Button10.
        /// </summary>
        public static GamepadButtonDescription LeftStickClick => GAMEPAD_BUTTON_DESCRIPTIONS[8];

        public static GamepadButtonDescription RightStickClick => GAMEPAD_BUTTON_DESCRIPTIONS[9];

        /// <summary>
        /// The D-pad entries sit at 24–27, in the same up, down, left, right order as the sticks.
        /// </summary>
        public static GamepadButtonDescription DPadUp => GAMEPAD_BUTTON_DESCRIPTIONS[24];

        public static GamepadButtonDescription DPadDown => GAMEPAD_BUTTON_DESCRIPTIONS[25];

        public static GamepadButtonDescription DPadLeft => GAMEPAD_BUTTON_DESCRIPTIONS[26];

        public static GamepadButtonDescription DPadRight => GAMEPAD_BUTTON_DESCRIPTIONS[27];



        /// <summary>
        /// Trackpad 1's cardinal directions are 86–89. Its four diagonals fill 90–93, Click follows
        /// at 94, and Tap sits much later at 150.
        /// </summary>
        public static GamepadButtonDescription TrackPad1Up => GAMEPAD_BUTTON_DESCRIPTIONS[86];

        public static GamepadButtonDescription TrackPad1Down => GAMEPAD_BUTTON_DESCRIPTIONS[87];

        public static GamepadButtonDescription TrackPad1Left => GAMEPAD_BUTTON_DESCRIPTIONS[88];

        public static GamepadButtonDescription TrackPad1Right => GAMEPAD_BUTTON_DESCRIPTIONS[89];

        public static GamepadButtonDescription TrackPad1Click => GAMEPAD_BUTTON_DESCRIPTIONS[94];

        public static GamepadButtonDescription TrackPad1Tap => GAMEPAD_BUTTON_DESCRIPTIONS[150];

        /// <summary>
        /// Trackpad 2 repeats the same layout nine entries later: directions at 95–98, diagonals at
        /// 99–102, Click at 103 and Tap at 151.
        /// </summary>
        public static GamepadButtonDescription TrackPad2Up => GAMEPAD_BUTTON_DESCRIPTIONS[95];

        public static GamepadButtonDescription TrackPad2Down => GAMEPAD_BUTTON_DESCRIPTIONS[96];

        public static GamepadButtonDescription TrackPad2Left => GAMEPAD_BUTTON_DESCRIPTIONS[97];

        public static GamepadButtonDescription TrackPad2Right => GAMEPAD_BUTTON_DESCRIPTIONS[98];

        public static GamepadButtonDescription TrackPad2Click => GAMEPAD_BUTTON_DESCRIPTIONS[103];

        public static GamepadButtonDescription TrackPad2Tap => GAMEPAD_BUTTON_DESCRIPTIONS[151];

        /// <summary>
        /// The full-pull entries sit at 156 and 157, right after the four virtual touchpad entries.
        /// </summary>
        public static GamepadButtonDescription LeftTriggerFullPull => GAMEPAD_BUTTON_DESCRIPTIONS[156];

        public static GamepadButtonDescription RightTriggerFullPull => GAMEPAD_BUTTON_DESCRIPTIONS[157];

        /// <summary>
        /// BUTTON_14 to BUTTON_27 are fourteen consecutive entries, 170 to 183. All have sort index
        /// 0 and the shift-modifier flag set.
        /// </summary>
        public static GamepadButtonDescription Button14 => GAMEPAD_BUTTON_DESCRIPTIONS[170];

        public static GamepadButtonDescription Button15 => GAMEPAD_BUTTON_DESCRIPTIONS[171];

        public static GamepadButtonDescription Button16 => GAMEPAD_BUTTON_DESCRIPTIONS[172];

        public static GamepadButtonDescription Button17 => GAMEPAD_BUTTON_DESCRIPTIONS[173];

        public static GamepadButtonDescription Button18 => GAMEPAD_BUTTON_DESCRIPTIONS[174];

        public static GamepadButtonDescription Button19 => GAMEPAD_BUTTON_DESCRIPTIONS[175];

        public static GamepadButtonDescription Button20 => GAMEPAD_BUTTON_DESCRIPTIONS[176];

        public static GamepadButtonDescription Button21 => GAMEPAD_BUTTON_DESCRIPTIONS[177];

        public static GamepadButtonDescription Button22 => GAMEPAD_BUTTON_DESCRIPTIONS[178];

        public static GamepadButtonDescription Button23 => GAMEPAD_BUTTON_DESCRIPTIONS[179];

        public static GamepadButtonDescription Button24 => GAMEPAD_BUTTON_DESCRIPTIONS[180];

        public static GamepadButtonDescription Button25 => GAMEPAD_BUTTON_DESCRIPTIONS[181];

        public static GamepadButtonDescription Button26 => GAMEPAD_BUTTON_DESCRIPTIONS[182];

        public static GamepadButtonDescription Button27 => GAMEPAD_BUTTON_DESCRIPTIONS[183];



        /// <summary>
        /// Cache behind the property below. It is public, so setting it back to null makes the next
        /// read rebuild it from the current array contents. Until then, edits to the array are not
        /// reflected in lookups.
        /// </summary>
        public static Dictionary<GamepadButton, GamepadButtonDescription> _gamepadButtonDescriptionDictionary = null;
        /// <summary>
        /// Built lazily on first read. It fills through the indexer, not Add, so a repeated Button
        /// value overwrites instead of throwing, and the last entry in array order wins.
        /// </summary>
        public static Dictionary<GamepadButton, GamepadButtonDescription> GamepadButtonDescriptionDictionary
        {
            get
            {
                if (_gamepadButtonDescriptionDictionary == null)
                {
                    _gamepadButtonDescriptionDictionary = new Dictionary<GamepadButton, GamepadButtonDescription>();
                    // The walk goes in index order, which fixes which of several entries with the
                    // same Button ends up in the map.
                    foreach (var item in GAMEPAD_BUTTON_DESCRIPTIONS)
                    {
                        _gamepadButtonDescriptionDictionary[item.Button] = item;
                    }
                }

                return _gamepadButtonDescriptionDictionary;
            }
        }

        /// <summary>
        /// Builds the list of pressed inputs for one controller state. Each set bit i of the mask
        /// is passed to XBUtils.GetGamepadButton as BelsaZo.JALRALIA_GAMEPAD_BUTTON value i, along
        /// with the controller arguments. The descriptions for gamepadButtonsList are then
        /// appended. gamepadButtonsList must be non-null, since its Count is read unconditionally.
        /// </summary>
        public static List<GamepadButtonDescription> GetPressedButtons(ulong buttons, List<GamepadButton> gamepadButtonsList, ControllerTypeEnum controllerType, bool isVirtualGamepad = false, bool returnElitePhysSlot = false, ulong controllerId = 0)
        {
            List<GamepadButtonDescription> gamepadButtonDescriptionList = new List<GamepadButtonDescription>();
            // BitConverter.GetBytes gives 8 bytes in the machine's byte order, and BitArray
            // numbers bits from the lowest bit of the first byte. On a little-endian machine, bit
            // i is therefore (buttons >> i) & 1, and Length is 64. Example: buttons = 0x12 sets
            // bits 1 and 4, so only values 1 and 4 are looked up.
            System.Collections.BitArray bitArray = new System.Collections.BitArray(BitConverter.GetBytes(buttons));

            // The ascending bit order sets the order of the mask-derived part of the result, ahead
            // of anything from the list.
            for (int i = 0; i < bitArray.Length; i++)
            {
                if (bitArray.Get(i))
                {
                    GamepadButtonDescription description = null;

                    // The cast uses the bit position as the enum value. Any position the helper
                    // resolves to null or to BTN_EMPTY is dropped by the check below.
                    description = XBUtils.GetGamepadButton((BelsaZo.JALRALIA_GAMEPAD_BUTTON)i, controllerType, isVirtualGamepad, returnElitePhysSlot, controllerId);

                    if (description != null && description.Button != GamepadButton.BTN_EMPTY)
                    {
                        // For Steam Deck controller types, BUTTON_14 and BUTTON_15 reported
                        // through the mask are left out, while every other controller type keeps
                        // them. Entries appended from gamepadButtonsList are not filtered this
                        // way.
                        if (!controllerType.IsSteamDeck() || ((description.Button != GamepadButton.BUTTON_14) && (description.Button != GamepadButton.BUTTON_15))) // hack for steam deck
                            gamepadButtonDescriptionList.Add(description);
                    }
                }
            }

            // The Count check only skips an empty Select. Each listed button goes through the
            // dictionary indexer, so a button with no table entry throws KeyNotFoundException.
            // Nothing removes duplicates, so a button present in both the mask and the list
            // appears twice.
            if (gamepadButtonsList.Count > 0)
            {
                gamepadButtonDescriptionList.AddRange(gamepadButtonsList.Select(FindGamepadButtonDescriptionByGamepadButton));
            }

            return gamepadButtonDescriptionList;
        }
        
        /// <summary>
        /// Array.IndexOf compares with the overridden Equals. The result is the first entry with
        /// the same Button and IndexForSorting, or -1 if there is none. A Clone of an entry finds
        /// its source's position, and any blank instance finds 23, the first placeholder.
        /// </summary>
        private static int GetButtonIndex(GamepadButtonDescription source)
        {
            return Array.IndexOf(GAMEPAD_BUTTON_DESCRIPTIONS, source);
        }

        /// <summary>
        /// Two descriptions are equal when the base comparison succeeds, or when Button and
        /// IndexForSorting both match; FriendlyName and ShiftModifierAble are ignored. Example: a
        /// description built as (BUTTON_1, "Jump", 1) equals the table's A entry, while (BUTTON_1,
        /// "A", 2) does not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            // The as cast yields null for a null argument or a different type, which makes the
            // check below return false.
            var other = obj as GamepadButtonDescription;

            if (other == null)
                return false;

            return Button == other.Button && IndexForSorting == other.IndexForSorting;
        }

        /// <summary>
        /// Uses the lazily built dictionary, so the first call pays for building it. It returns the
        /// shared instance, not a copy, and throws KeyNotFoundException for a GamepadButton with no
        /// table entry.
        /// </summary>
        public static GamepadButtonDescription FindGamepadButtonDescriptionByGamepadButton(GamepadButton gamepadButton)
        {
            return GamepadButtonDescriptionDictionary[gamepadButton];
        }

        /// <summary>
        /// Enum.ToObject accepts any integer, including values with no named member. The only
        /// failure point is the dictionary lookup, which throws for a value not present in the
        /// table.
        /// </summary>
        public static GamepadButtonDescription GetGamepadButtonDescriptionByGamepadButtonEnumIndex(int gbEnumIndex)
        {
            return FindGamepadButtonDescriptionByGamepadButton((GamepadButton)Enum.ToObject(typeof(GamepadButton), gbEnumIndex));
        }

        /// <summary>
        /// Copies Button, IndexForSorting, ShiftModifierAble and the stored name. The copy has no
        /// language subscription, so its name does not follow later language switches. It still
        /// compares equal to the source.
        /// </summary>
        public GamepadButtonDescription Clone()
        {
            // The object initializer writes the backing field directly, so it copies the stored
            // name rather than the FriendlyName getter result. A CustomFriendlyName result is not
            // baked into the copy, and no PropertyChanged is raised for the name.
            return new GamepadButtonDescription(Button, IndexForSorting, ShiftModifierAble) { _friendlyName = _friendlyName };
        }

        /// <summary>
        /// Uses the same two fields as Equals, so equal descriptions reached through that
        /// comparison hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // The sum is taken as an int and shifted 16 bits left; the shift never throws, and any
            // bits moved past bit 31 are dropped. Example: if (int)_button were 3 and
            // IndexForSorting 2, the hash is 5 << 16 = 327680. That matches the hash for 2 and 3,
            // a pair Equals still tells apart.
            return ((int)_button + IndexForSorting) << 16;
        }
    }
}
