/*
 * Describes the pieces of a macro sequence that a user sees: each subclass fixes a
 * MacroAnnotationType in its constructor and supplies an icon resource key and a short caption
 * through GetIconUri and GetDescription, which the base class exposes as IconResource and
 * Description. Only the type tag and, where present, the key fields and their extra data are
 * persisted as JSON. Equality first requires the same runtime type. Subclasses that carry a key
 * then also require the very same KeyScanCodeV2 instance plus their extra fields.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    /// <summary>
    /// With opt-in serialization only members marked JsonProperty are written, so the Is* flags,
    /// IconResource and Description are never stored and are recomputed after loading.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseMacroAnnotation : IEquatable<BaseMacroAnnotation>
    {
        /// <summary>
        /// The tag that every subclass constructor passes to the base and that all Is* flags read;
        /// it is a public field, so it can be changed after construction.
        /// </summary>
        [JsonProperty(PropertyName = "MacroAnnotationType")]
        public MacroAnnotationType MacroAnnotationType;

        public BaseMacroAnnotation(MacroAnnotationType type)
        {
            MacroAnnotationType = type;
        }

        /// <summary>
        /// Each flag compares only the tag. No flag exists for GamepadStick, GamepadSwipeOrZoom,
        /// Timer or Long, so, for example, a MacroGamepadStickAnnotation reports false for
        /// IsGamepadAnnotation.
        /// </summary>
        public bool IsRumbleAnnotation => MacroAnnotationType == MacroAnnotationType.Rumble;

        public bool IsPauseAnnotation => MacroAnnotationType == MacroAnnotationType.Pause;

        public bool IsBreakAnnotation => MacroAnnotationType == MacroAnnotationType.Break;

        public bool IsKeyAnnotation => MacroAnnotationType == MacroAnnotationType.Key;

        public bool IsGamepadAnnotation => MacroAnnotationType == MacroAnnotationType.Gamepad;

        public bool IsSeparatorAnnotation => MacroAnnotationType == MacroAnnotationType.Separator;

        public bool IsPlusAnnotation => MacroAnnotationType == MacroAnnotationType.Plus;

        public bool IsParenthesesOpenAnnotation => MacroAnnotationType == MacroAnnotationType.ParenthesesOpen;

        public bool IsParenthesesCloseAnnotation => MacroAnnotationType == MacroAnnotationType.ParenthesesClose;

        public bool IsRepeatAnnotation => MacroAnnotationType == MacroAnnotationType.Repeat;

        /// <summary>
        /// Both are recomputed through the virtual hooks on every read, with no caching, so a key
        /// replaced on a subclass shows its new icon and caption at once.
        /// </summary>
        public string IconResource => GetIconUri();

        public string Description => GetDescription();

        /// <summary>
        /// Base equality treats two annotations as equal whenever their runtime types match, which
        /// suits the subclasses that carry no data: two MacroPauseAnnotation objects are equal, but
        /// a pause and a break are not. Subclasses holding a key override this.
        /// </summary>
        public virtual bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            return this.GetType() == macroAnnotation.GetType();
        }

        /// <summary>
        /// Defaults for subclasses that do not override. The separator and parenthesis subclasses
        /// return null instead of an empty string, so callers have to cope with both.
        /// </summary>
        protected virtual string GetIconUri()
        {
            return "";
        }

        protected virtual string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Icon-only mark with an empty caption; the remaining data-less subclasses follow the same
    /// pattern.
    /// </summary>
    public class MacroRumbleAnnotation : BaseMacroAnnotation
    {
        public MacroRumbleAnnotation() : base(MacroAnnotationType.Rumble) { }

        protected override string GetDescription()
        {
            return "";
        }

        protected override string GetIconUri()
        {
            return "UriRumble";
        }
    }

    public class MacroPauseAnnotation : BaseMacroAnnotation
    {
        public MacroPauseAnnotation() : base(MacroAnnotationType.Pause) { }

        protected override string GetDescription()
        {
            return "";
        }

        protected override string GetIconUri()
        {
            return "KeyComboPause";
        }
    }

    public class MacroBreakAnnotation : BaseMacroAnnotation
    {
        public MacroBreakAnnotation() : base(MacroAnnotationType.Break) { }

        protected override string GetIconUri()
        {
            return "KeyComboBreak";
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
        /// Stored under the JSON name "Key", the same name the gamepad subclasses use for their Key
        /// property.
        /// </summary>
        [JsonProperty(PropertyName = "Key")]
        public KeyScanCodeV2 _key;

        public MacroKeyAnnotation(KeyScanCodeV2 key) : base(MacroAnnotationType.Key)
        {
            _key = key;
        }

        /// <summary>
        /// The icon comes from the shared drawing lookup for the key, called with the flag set to
        /// true.
        /// </summary>
        protected override string GetIconUri()
        {
            return XBUtils.GetAnnotationDrawingForBaseRewasdMappingResourceName(_key, true);
        }

        protected override string GetDescription()
        {
            // A caption is shown for keys mapped to a numeric key or mapped at all; for an
            // unmapped key the annotation falls back to its icon with an empty caption.
            if (_key.IsMappedToNumKey || !_key.IsNotMapped)
            {
                return _key.ShortFriendlyName;
            }
            return "";
        }

        public override bool Equals(BaseMacroAnnotation macroAnnotation)
        {
            if (this.GetType() != macroAnnotation.GetType())
            {
                return false;
            }
            // Equality holds only when both annotations point at the same KeyScanCodeV2 instance,
            // so a separately created key with equal contents compares unequal.
            return ReferenceEquals(this._key, ((MacroKeyAnnotation)macroAnnotation)._key);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadStickAnnotation : BaseMacroAnnotation
    {
        [JsonProperty(PropertyName = "Key")]
        public KeyScanCodeV2 Key
        {
            get; set;
        }

        [JsonProperty(PropertyName = "DeflectionPercentage")]
        public short _deflectionPercentage;

        /// <summary>
        /// Tagged GamepadStick rather than Gamepad, so it is told apart from plain button
        /// annotations by type and tag.
        /// </summary>
        public MacroGamepadStickAnnotation(KeyScanCodeV2 key, short deflectionPercentage) : base(MacroAnnotationType.GamepadStick)
        {
            Key = key;
            _deflectionPercentage = deflectionPercentage;
        }

        protected override string GetIconUri()
        {
            // At zero deflection the icon shows the axis being centred, not the direction. Up and
            // down share the Y-axis icon, and left and right share the X-axis icon. For example,
            // BTN_LEFT_THUMBSTICK_DOWN at 0 gives IcoXBLStickYaxisZero, while any other key
            // description gives null. A non-zero deflection uses the shared drawing lookup
            // instead.
            if (_deflectionPercentage == 0)
            {
                string iconUri = null;
                switch (Key.Description)
                {
                    case "BTN_LEFT_THUMBSTICK_UP":
                    case "BTN_LEFT_THUMBSTICK_DOWN":
                        iconUri = "IcoXBLStickYaxisZero";
                        break;
                    case "BTN_LEFT_THUMBSTICK_LEFT":
                    case "BTN_LEFT_THUMBSTICK_RIGHT":
                        iconUri = "IcoXBLStickXaxisZero";
                        break;
                    case "BTN_RIGHT_THUMBSTICK_DOWN":
                    case "BTN_RIGHT_THUMBSTICK_UP":
                        iconUri = "IcoXBRStickYaxisZero";
                        break;
                    case "BTN_RIGHT_THUMBSTICK_LEFT":
                    case "BTN_RIGHT_THUMBSTICK_RIGHT":
                        iconUri = "IcoXBRStickXaxisZero";
                        break;
                }
                return iconUri;
            }
            return XBUtils.GetAnnotationDrawingForBaseRewasdMappingResourceName(Key, true);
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
            // Both the key instance and the deflection must match, so the same stick direction at
            // 50 and at 100 gives two distinct annotations.
            return ReferenceEquals(this.Key, ((MacroGamepadStickAnnotation)macroAnnotation).Key) &&
                   this._deflectionPercentage == ((MacroGamepadStickAnnotation)macroAnnotation)._deflectionPercentage;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadSwipeOrZoomAnnotation : BaseMacroAnnotation
    {
        [JsonProperty(PropertyName = "Key")]
        public KeyScanCodeV2 Key
        {
            get; set;
        }

        [JsonProperty(PropertyName = "ControllerType")]
        public reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType { get; set; }

        /// <summary>
        /// The controller type is kept because the gesture icon depends on whether that controller
        /// is expected to have a touchpad.
        /// </summary>
        public MacroGamepadSwipeOrZoomAnnotation(KeyScanCodeV2 key, reWASDProtocol.Infrastructure.Enums.ControllerType controllerType) : base(MacroAnnotationType.GamepadSwipeOrZoom)
        {
            Key = key;
            ControllerType = controllerType;
        }

        protected override string GetIconUri()
        {
            // Each gesture key gets its own icon only when ControllerType.IsTouchpadExpected() is
            // true. For example, BTN_TOUCHPAD_ZOOM_IN gives IcoZoomIn on a touchpad controller.
            string iconUri = null;
            switch (Key.Description)
            {
                case "BTN_TOUCHPAD_ZOOM_IN":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoZoomIn";
                    break;
                case "BTN_TOUCHPAD_ZOOM_OUT":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoZoomOut";
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoSwipeUp";
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoSwipeDown";
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoSwipeLeft";
                    break;
                case "BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoSwipeRight";
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoTwoSwipeUp";
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoTwoSwipeDown";
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoTwoSwipeLeft";
                    break;
                case "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT":
                    if (ControllerType.IsTouchpadExpected())
                        iconUri = "IcoTwoSwipeRight";
                    break;
            }
            // Unknown keys and controllers without an expected touchpad both end here, so this
            // getter never returns null.
            if (iconUri == null)
            {
                iconUri = "UriBtnUnknown";
            }
            return iconUri;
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
            // The same gesture key recorded for two different controller types counts as two
            // distinct annotations.
            return ReferenceEquals(this.Key, ((MacroGamepadSwipeOrZoomAnnotation)macroAnnotation).Key) &&
                   this.ControllerType == ((MacroGamepadSwipeOrZoomAnnotation)macroAnnotation).ControllerType;
        }
    }

    /// <summary>
    /// Plain gamepad button annotation; the icon comes straight from the shared drawing lookup and
    /// the caption is empty.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MacroGamepadAnnotation : BaseMacroAnnotation
    {
        [JsonProperty(PropertyName = "Key")]
        public KeyScanCodeV2 Key
        {
            get; set;
        }

        public MacroGamepadAnnotation(KeyScanCodeV2 key) : base(MacroAnnotationType.Gamepad)
        {
            Key = key;
        }

        protected override string GetIconUri()
        {
            return XBUtils.GetAnnotationDrawingForBaseRewasdMappingResourceName(Key, true);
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
            return ReferenceEquals(this.Key, ((MacroGamepadAnnotation)macroAnnotation).Key);
        }
    }

    /// <summary>
    /// Timer mark; it has no matching Is* flag in the base class.
    /// </summary>
    public class MacroTimerAnnotation : BaseMacroAnnotation
    {
        public MacroTimerAnnotation() : base(MacroAnnotationType.Timer) { }

        protected override string GetIconUri()
        {
            return "KeyComboTimer";
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Text-only mark: the null icon and the "," caption let it render as a comma between steps.
    /// </summary>
    public class MacroSeparatorAnnotation : BaseMacroAnnotation
    {
        public MacroSeparatorAnnotation() : base(MacroAnnotationType.Separator) { }

        protected override string GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return ",";
        }
    }

    /// <summary>
    /// Icon-only join mark with an empty caption.
    /// </summary>
    public class MacroPlusAnnotation : BaseMacroAnnotation
    {
        public MacroPlusAnnotation() : base(MacroAnnotationType.Plus) { }

        protected override string GetIconUri()
        {
            return "KeyComboSeparator";
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// Text-only mark whose caption is the bracket character itself; the closing counterpart below
    /// mirrors it.
    /// </summary>
    public class MacroParenthesesOpenAnnotation : BaseMacroAnnotation
    {
        public MacroParenthesesOpenAnnotation() : base(MacroAnnotationType.ParenthesesOpen) { }

        protected override string GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return "(";
        }
    }

    public class MacroParenthesesCloseAnnotation : BaseMacroAnnotation
    {
        public MacroParenthesesCloseAnnotation() : base(MacroAnnotationType.ParenthesesClose) { }

        protected override string GetIconUri()
        {
            return null;
        }

        protected override string GetDescription()
        {
            return ")";
        }
    }

    /// <summary>
    /// The repeat and long marks are icon-only, each with a fixed resource key and an empty
    /// caption.
    /// </summary>
    public class MacroRepeatAnnotation : BaseMacroAnnotation
    {
        public MacroRepeatAnnotation() : base(MacroAnnotationType.Repeat) { }

        protected override string GetIconUri()
        {
            return "Cycle";
        }

        protected override string GetDescription()
        {
            return "";
        }
    }

    public class LongMacroAnnotation : BaseMacroAnnotation
    {
        public LongMacroAnnotation() : base(MacroAnnotationType.Long) { }

        protected override string GetIconUri()
        {
            return "MacrosMapping";
        }

        protected override string GetDescription()
        {
            return "";
        }
    }
}
