/*
 * Models the elements of a macro's displayed sequence as annotation objects. Each one carries a
 * MacroAnnotationType tag and supplies an icon Drawing and a short text for display. The base
 * class stores the tag, offers Is* checks against it, and routes Icon and Description to virtual
 * hooks that each subclass overrides. Icons come either from WPF application resources looked up
 * by key or from XBUtils for key and gamepad mappings. Subclasses that hold data (a scan code, a
 * stick deflection, a controller type) serialize it next to the tag with Newtonsoft.Json and
 * compare it in Equals, while tag-only subclasses treat any two instances of the same runtime type
 * as equal.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    /// <summary>
    /// Opt-in serialization writes and reads only members marked JsonProperty, so the computed Is*,
    /// Icon and Description properties never appear in JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseMacroAnnotation : IEquatable<BaseMacroAnnotation>
    {
        /// <summary>
        /// StringEnumConverter writes the tag as its enum member name, not as a number. The field
        /// is private and only the constructor assigns it, so the Key initializer is always
        /// replaced by whatever tag the subclass passes to base.
        /// </summary>
        [JsonProperty("MacroAnnotationType")]
        [JsonConverter(typeof(StringEnumConverter))]
        MacroAnnotationType MacroAnnotationType = MacroAnnotationType.Key;

        public BaseMacroAnnotation(MacroAnnotationType type)
        {
            this.MacroAnnotationType = type;
        }

        /// <summary>
        /// Each Is* property only compares the stored tag, so at most one is true per instance.
        /// Instances tagged Timer, Long, GamepadStick or GamepadSwipeOrZoom return false from all
        /// of them.
        /// </summary>
        public bool IsRumbleAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Rumble;
            }
        }

        public bool IsPauseAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Pause;
            }
        } 
        
        public bool IsBreakAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Break;
            }
        }

        public bool IsKeyAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Key;
            }
        }

        /// <summary>
        /// True only for MacroGamepadAnnotation's tag, because the stick and swipe/zoom annotations
        /// pass their own tags and report false here.
        /// </summary>
        public bool IsGamepadAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Gamepad;
            }
        }

        public bool IsSeparatorAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Separator;
            }
        }

        public bool IsPlusAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Plus;
            }
        }

        public bool IsParenthesesOpenAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.ParenthesesOpen;
            }
        }

        public bool IsParenthesesCloseAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.ParenthesesClose;
            }
        }

        public bool IsRepeatAnnotation
        {
            get
            {
                return MacroAnnotationType == MacroAnnotationType.Repeat;
            }
        }

        /// <summary>
        /// Calls the virtual GetIconUri hook on every read with no caching, so each binding refresh
        /// repeats the resource lookup or mapping call. Null means no icon, as in the base class
        /// and the separator and parentheses types.
        /// </summary>
        public Drawing Icon
        {
            get
            {
                return GetIconUri();
            }
        }

        /// <summary>
        /// Recomputed on each read through GetDescription. An empty string means the annotation is
        /// shown by its icon alone.
        /// </summary>
        public string Description
        {
            get
            {
                return GetDescription();
            }
        }

        /// <summary>
        /// Base equality is type equality, so two MacroPauseAnnotation instances always compare
        /// equal because tag-only types hold no other state. A null argument throws
        /// NullReferenceException from GetType.
        /// </summary>
        public virtual bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            return GetType() == (macroAnnotation.GetType());
        }

        protected virtual Drawing GetIconUri()
        {
            return null;
        }
        
        protected virtual string GetDescription()
        {
            return "";
        }

    }

    /// <summary>
    /// Tag-only rumble marker that draws the "UriRumble" resource and has no text.
    /// </summary>
    public class MacroRumbleAnnotation : BaseMacroAnnotation
    {
        public MacroRumbleAnnotation() : base(MacroAnnotationType.Rumble)
        {
        }

        protected override string GetDescription()
        {
            return "";
        }

        protected override Drawing GetIconUri()
        {
            // TryFindResource returns null instead of throwing when the key is absent, and the as
            // cast yields null for a resource that is not a Drawing, so a missing icon shows as
            // nothing. Application.Current must be non-null here.
            return Application.Current.TryFindResource("UriRumble") as Drawing;
        }
    }

    /// <summary>
    /// Tag-only pause marker that draws "KeyComboPause" and has no text.
    /// </summary>
    public class MacroPauseAnnotation : BaseMacroAnnotation
    {
        public MacroPauseAnnotation() : base(MacroAnnotationType.Pause)
        {
        }

        protected override string GetDescription()
        {
            return "";
        }

        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("KeyComboPause") as Drawing;
        }
    }

    /// <summary>
    /// Tag-only break marker that draws "KeyComboBreak" and has no text.
    /// </summary>
    public class MacroBreakAnnotation : BaseMacroAnnotation
    {
        public MacroBreakAnnotation() : base(MacroAnnotationType.Break)
        {
        }

        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("KeyComboBreak") as Drawing;
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroKeyAnnotation : BaseMacroAnnotation
    {
        /// <summary>
        /// Public field serialized under "Key", the same JSON name the gamepad classes use for
        /// their Key property.
        /// </summary>
        [JsonProperty("Key")]
        public KeyScanCodeV2 _key;

        public MacroKeyAnnotation(KeyScanCodeV2 key) : base(MacroAnnotationType.Key)
        {
            _key = key;
        }

        protected override Drawing GetIconUri()
        {
            // The drawing comes from XBUtils for this scan code, with the same true argument the
            // gamepad types pass.
            return XBUtils.GetAnnotationDrawingForBaseRewasdMapping(_key, true);
        }

        /// <summary>
        /// Text appears in two cases: a key with IsMappedToNumKey shows its short friendly name
        /// even when it has an icon, and a mapped key with no drawing falls back to the name so it
        /// is not blank. For example, a mapped key whose XBUtils drawing is null fails the first
        /// test, then passes the second because !IsNotMapped is true and the drawing is null, so it
        /// returns ShortFriendlyName. This path calls GetIconUri again, repeating the lookup that
        /// Icon already did.
        /// </summary>
        protected override string GetDescription()
        {
            if (_key.IsMappedToNumKey || (!_key.IsNotMapped && GetIconUri() == null))
            {
                return _key.ShortFriendlyName;
            }
            return "";
        }

        /// <summary>
        /// The exact runtime-type check comes first, so a subclass instance never equals a
        /// MacroKeyAnnotation, and the check also guarantees that the cast below succeeds. Keys are
        /// compared with KeyScanCodeV2's == operator.
        /// </summary>
        public override bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            if (this.GetType() != macroAnnotation.GetType())
            {
                return false;
            }

            return (_key == ((MacroKeyAnnotation)(object)(macroAnnotation))._key);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadStickAnnotation : BaseMacroAnnotation
    {
        [JsonProperty("Key")]
        public KeyScanCodeV2 Key { get; set; }

        /// <summary>
        /// The constructor overwrites the default 0. A value of zero selects the axis-zero icons in
        /// GetIconUri.
        /// </summary>
        [JsonProperty("DeflectionPercentage")]
        public short _deflectionPercentage = 0;

        public MacroGamepadStickAnnotation(KeyScanCodeV2 key, short deflectionPercentage) : base(MacroAnnotationType.GamepadStick)
        {
            Key = key;
            _deflectionPercentage = deflectionPercentage;
        }

        /// <summary>
        /// With zero deflection, the icon is chosen by matching the key's Description string, and
        /// both directions on one axis share an icon. For example, BTN_LEFT_THUMBSTICK_UP and
        /// BTN_LEFT_THUMBSTICK_DOWN both give IcoXBLStickYaxisZero. A description outside the eight
        /// listed strings returns null, with no fallback icon. Any nonzero deflection, positive or
        /// negative, uses the same XBUtils drawing as a plain gamepad annotation, so the value
        /// itself does not change the picture.
        /// </summary>
        protected override Drawing GetIconUri()
        {
            if (_deflectionPercentage == 0)
            {
                Drawing source = null; 
                switch (Key.Description)
                {
                    case "BTN_LEFT_THUMBSTICK_UP":
                    case "BTN_LEFT_THUMBSTICK_DOWN":
                        source = Application.Current.TryFindResource("IcoXBLStickYaxisZero") as Drawing;
                        break;
                    case "BTN_LEFT_THUMBSTICK_LEFT":
                    case "BTN_LEFT_THUMBSTICK_RIGHT":
                        source = Application.Current.TryFindResource("IcoXBLStickXaxisZero") as Drawing;
                        break;
                    case "BTN_RIGHT_THUMBSTICK_UP":
                    case "BTN_RIGHT_THUMBSTICK_DOWN":
                        source = Application.Current.TryFindResource("IcoXBRStickYaxisZero") as Drawing;
                        break;
                    case "BTN_RIGHT_THUMBSTICK_LEFT":
                    case "BTN_RIGHT_THUMBSTICK_RIGHT":
                        source = Application.Current.TryFindResource("IcoXBRStickXaxisZero") as Drawing;
                        break;
                    default:
                        break;
                }
                return source;
            }

            return XBUtils.GetAnnotationDrawingForBaseRewasdMapping(Key, true);
        }

        protected override string GetDescription()
        {
            return "";
        }

        public override bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            if (this.GetType() != macroAnnotation.GetType())
            {
                return false;
            }

            // Equal only when both the key and the deflection match, so the same stick direction
            // at 0 and at 50 counts as two different annotations.
            return (Key == ((MacroGamepadStickAnnotation)(object)(macroAnnotation)).Key) && (_deflectionPercentage == ((MacroGamepadStickAnnotation)(object)(macroAnnotation))._deflectionPercentage);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadSwipeOrZoomAnnotation : BaseMacroAnnotation
    {
        [JsonProperty("Key")]
        public KeyScanCodeV2 Key { get; set; }

        /// <summary>
        /// Stored by enum name. It decides whether the touchpad gesture icons below may be used.
        /// </summary>
        [JsonProperty("ControllerType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ControllerTypeEnum ControllerType { get; set; }

        public MacroGamepadSwipeOrZoomAnnotation(KeyScanCodeV2 key, ControllerTypeEnum controllerType) : base(MacroAnnotationType.GamepadSwipeOrZoom)
        {
            Key = key;
            ControllerType = controllerType;
        }

        /// <summary>
        /// Each recognized gesture key yields its icon only when IsTouchpadExpected() is true for
        /// the stored controller type; otherwise source stays null. For example,
        /// BTN_TOUCHPAD_ZOOM_IN with a controller type where that check is false falls through to
        /// the unknown-button icon.
        /// </summary>
        protected override Drawing GetIconUri()
        {
            Drawing source = null;

            switch (Key.Description)
            {
                case "BTN_TOUCHPAD_ZOOM_IN":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoZoomIn") as Drawing;
                    }    
                    break;
                case "BTN_TOUCHPAD_ZOOM_OUT":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoZoomOut") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoSwipeUp") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoSwipeDown") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoSwipeLeft") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoSwipeRight") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoTwoSwipeUp") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoTwoSwipeDown") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoTwoSwipeLeft") as Drawing;
                    }
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT":
                    if (ControllerType.IsTouchpadExpected())
                    {
                        source = Application.Current.TryFindResource("IcoTwoSwipeRight") as Drawing;
                    }
                    break;
                default:
                    break;
            }
            // One fallback covers both unrecognized descriptions and controller types without an
            // expected touchpad. The result can still be null if the "UriBtnUnknown" lookup fails.
            if (source == null)
            {
                source = Application.Current.TryFindResource("UriBtnUnknown") as Drawing;
            }
            return source;
        }

        protected override string GetDescription()
        {
            return "";
        }

        public override bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            if (this.GetType() != macroAnnotation.GetType())
            {
                return false;
            }

            // Both the key and the controller type must match, so the same gesture recorded for
            // two controller types compares unequal.
            return (Key == ((MacroGamepadSwipeOrZoomAnnotation)(object)(macroAnnotation)).Key) && (ControllerType == ((MacroGamepadSwipeOrZoomAnnotation)(object)(macroAnnotation)).ControllerType);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadAnnotation : BaseMacroAnnotation
    {
        [JsonProperty("Key")]
        public KeyScanCodeV2 Key { get; set; }

        public MacroGamepadAnnotation(KeyScanCodeV2 key) : base(MacroAnnotationType.Gamepad)
        {
            Key = key;
        }

        /// <summary>
        /// Uses the same XBUtils drawing source as key annotations. The description stays empty, so
        /// only the icon is shown.
        /// </summary>
        protected override Drawing GetIconUri()
        {
            return XBUtils.GetAnnotationDrawingForBaseRewasdMapping(Key, true);
        }

        protected override string GetDescription()
        {
            return "";
        }

        /// <summary>
        /// Same pattern as the key annotation: an exact type check, then KeyScanCodeV2's == on Key.
        /// </summary>
        public override bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            if (this.GetType() != macroAnnotation.GetType())
            {
                return false;
            }

            return (Key == ((MacroGamepadAnnotation)(object)(macroAnnotation)).Key);
        }
    }

    /// <summary>
    /// Tag-only timer marker that draws "KeyComboTimer". Its Timer tag has no matching Is* property
    /// in the base class.
    /// </summary>
    public class MacroTimerAnnotation : BaseMacroAnnotation
    {
        public MacroTimerAnnotation() : base(MacroAnnotationType.Timer)
        {
        }
        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("KeyComboTimer") as Drawing;
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Shown as the literal text "," with a null icon. Separator and the two parentheses types are
    /// the shown types whose content is text rather than a drawing.
    /// </summary>
    public class MacroSeparatorAnnotation : BaseMacroAnnotation
    {
        public MacroSeparatorAnnotation() : base(MacroAnnotationType.Separator)
        {
        }
        protected override Drawing GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return ",";
        }
    }

    /// <summary>
    /// Draws the resource named "KeyComboSeparator" and has no text. This is the plus marker, not
    /// MacroSeparatorAnnotation, which draws nothing.
    /// </summary>
    public class MacroPlusAnnotation : BaseMacroAnnotation
    {
        public MacroPlusAnnotation() : base(MacroAnnotationType.Plus)
        {
        }
        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("KeyComboSeparator") as Drawing;
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Renders as a literal "(" with no icon and pairs visually with
    /// MacroParenthesesCloseAnnotation.
    /// </summary>
    public class MacroParenthesesOpenAnnotation : BaseMacroAnnotation
    {
        public MacroParenthesesOpenAnnotation() : base(MacroAnnotationType.ParenthesesOpen)
        {
        }
        protected override Drawing GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return "(";
        }
    }
    
    /// <summary>
    /// Renders as a literal ")" with no icon.
    /// </summary>
    public class MacroParenthesesCloseAnnotation : BaseMacroAnnotation
    {
        public MacroParenthesesCloseAnnotation() : base(MacroAnnotationType.ParenthesesClose)
        {
        }
        protected override Drawing GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return ")";
        }
    }

    /// <summary>
    /// Tag-only repeat marker that draws the "Cycle" resource and has no text.
    /// </summary>
    public class MacroRepeatAnnotation : BaseMacroAnnotation
    {
        public MacroRepeatAnnotation() : base(MacroAnnotationType.Repeat)
        {
        }
        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("Cycle") as Drawing;
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Tag-only marker tagged Long that draws the "MacrosMapping" resource. Like Timer, its tag has
    /// no Is* property in the base class.
    /// </summary>
    public class LongMacroAnnotation : BaseMacroAnnotation
    {
        public LongMacroAnnotation() : base(MacroAnnotationType.Long)
        {
        }
        protected override Drawing GetIconUri()
        {
            return Application.Current.TryFindResource("MacrosMapping") as Drawing;
        }

        protected override string GetDescription()
        {
            return "";
        }
    }
}
