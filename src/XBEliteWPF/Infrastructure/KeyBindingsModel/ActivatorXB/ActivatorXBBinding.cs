using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    /// <summary>
    /// What one way of pressing a control (single, long, double, triple press, press start or
    /// release) does: send one mapped key, run a macro, rumble, and/or jump to another layer.
    /// JumpToShift -1 means no jump; 0 is the main layer, n the n-th shift layer.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public partial class ActivatorXBBinding
    {
        #region Compiler flags

        /// <summary>
        /// Turbo and toggle as the compiler is to apply them; the loaders set them next to
        /// SetIsTurboLocal/SetIsToggleLocal, and the compiler may clear them when unlicensed.
        /// </summary>
        public bool turboFlagForCompiler;

        public bool toggleFlagForCompiler;

        public bool AutoMapFlagForCompiler { get; set; }

        public uint AutoMapFeatureFlag { get; set; }

        #endregion

        #region Constructors

        public ActivatorXBBinding(AssociatedControllerButton controllerButton, ActivatorType activatorType)
        {
            ControllerButton = controllerButton;
            ActivatorType = activatorType;
            MacroSequence = new MacroSequence(controllerButton, DefaultMacroSequenceType(activatorType), activatorType);
        }

        public ActivatorXBBinding(GamepadButton gamepadButton, ActivatorType activatorType)
            : this(new AssociatedControllerButton { GamepadButton = gamepadButton }, activatorType)
        {
        }

        public ActivatorXBBinding(KeyScanCodeV2 keyScanCode, ActivatorType activatorType)
            : this(new AssociatedControllerButton { KeyScanCode = keyScanCode }, activatorType)
        {
        }

        /// <summary>
        /// A null macroSequence gets an empty one; a null mappedKey leaves NoMap.
        /// </summary>
        public ActivatorXBBinding(GamepadButton gamepadButton, ActivatorType activatorType, MacroSequence macroSequence, BaseRewasdMapping mappedKey, string description)
            : this(gamepadButton, activatorType)
        {
            if (macroSequence != null)
            {
                MacroSequence = macroSequence;
            }

            if (mappedKey != null)
            {
                MappedKey = mappedKey;
            }

            Description = description;
        }

        [JsonConstructor]
        private ActivatorXBBinding()
            : this(new AssociatedControllerButton(), ActivatorType.Single)
        {
        }

        /// <summary>
        /// A press start or release happens once; the other presses hold the macro while held.
        /// </summary>
        private static MacroSequenceType DefaultMacroSequenceType(ActivatorType activatorType)
        {
            return activatorType == ActivatorType.Start || activatorType == ActivatorType.Release
                ? MacroSequenceType.Onetime
                : MacroSequenceType.HoldUntilRelease;
        }

        #endregion

        #region Owner

        [JsonProperty("ControllerButton")]
        public AssociatedControllerButton ControllerButton { get; private set; }

        public GamepadButton GamepadButton => ControllerButton.GamepadButton;

        [JsonProperty("ActivatorType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActivatorType ActivatorType { get; private set; }

        public bool IsSingleActivator => ActivatorType == ActivatorType.Single;

        public bool IsLongActivator => ActivatorType == ActivatorType.Long;

        public bool IsDoubleActivator => ActivatorType == ActivatorType.Double;

        public bool IsTripleActivator => ActivatorType == ActivatorType.Triple;

        public bool IsStartActivator => ActivatorType == ActivatorType.Start;

        public bool IsReleaseActivator => ActivatorType == ActivatorType.Release;

        public ActivatorXBBindingDictionary HostDictionary { get; set; }

        public BaseXBBindingCollection HostCollection => HostDictionary?.HostXBBinding?.HostCollection;

        #endregion

        #region Mapping

        [JsonProperty("MacroSequence")]
        public MacroSequence MacroSequence { get; set; }

        private BaseRewasdMapping _mappedKey;

        /// <summary>
        /// The one key sent; NoMap when none was set, NoInheritance to stop a shift layer
        /// inheriting. Unset, it reads as NoMap without the scan code table being touched before.
        /// </summary>
        [JsonProperty("MappedKey")]
        public BaseRewasdMapping MappedKey
        {
            get => _mappedKey ?? KeyScanCodeV2.NoMap;
            set => _mappedKey = value;
        }

        /// <summary>
        /// MappedKey is NoInheritance.
        /// </summary>
        internal bool IsDoNotInheritMapping => _mappedKey != null && _mappedKey.IsDoNotInherit;

        /// <summary>
        /// Scan code table index of MappedKey, 0 for anything that is not a table key.
        /// </summary>
        public uint MappedKeyBytes => _mappedKey is KeyScanCodeV2 keyScanCode ? (uint)KeyScanCodeV2.GetIndex(keyScanCode) : 0;

        [JsonProperty("Description")]
        public string Description { get; set; }

        public bool IsDescriptionPresent => !string.IsNullOrEmpty(Description);

        public bool IsMacroMapping => MacroSequence != null && MacroSequence.Count > 0;

        /// <summary>
        /// A single mapped key and no macro; NoMap and NoInheritance are not mappings.
        /// </summary>
        public bool IsOneKeyVirtualMappingPresent => !IsMacroMapping && _mappedKey != null && !_mappedKey.IsNotMapped && !_mappedKey.IsDoNotInherit;

        public bool IsVirtualMappingPresentSkipJumpToLayer => IsOneKeyVirtualMappingPresent || IsMacroMapping || IsRumble;

        public bool IsVirtualMappingPresent => IsVirtualMappingPresentSkipJumpToLayer || IsJumpToShiftPresent;

        /// <summary>
        /// Mapped, labelled or jumping: the activator holds something worth keeping.
        /// </summary>
        public bool IsNotEmpty => IsVirtualMappingPresent || IsDescriptionPresent || IsDoNotInheritMapping;

        public bool IsOneKeySwipeOrZoomMappingPresent => IsOneKeyVirtualMappingPresent && MappedKey.IsVirtualTouchpadSwipeOrZoom;

        public bool IsOneKeyVirtualTouchpadTapMappingPresent => IsOneKeyVirtualMappingPresent && MappedKey.IsVirtualTouchpad && !MappedKey.IsVirtualTouchpadSwipeOrZoom;

        public bool IsVirtualTouchpadMacroMappingPresent => IsMacroMapping && MacroSequence.Any(m =>
            m.IsTouchSwipe || m.IsTouchZoom || (m is MacroKeyBinding keyBinding && keyBinding.KeyScanCode != null && keyBinding.KeyScanCode.IsVirtualTouchpad));

        public bool IsGamepadStickMacroMappingPresent => IsMacroMapping && MacroSequence.Any(m => m.IsGamepadStick || m.IsGamepadStickCompensation);

        /// <summary>
        /// The mouse (a mouse direction or zone) driving a virtual gamepad stick.
        /// </summary>
        public bool IsMouseToStick => IsOneKeyVirtualMappingPresent && MappedKey.IsGamepadStick &&
            (ControllerButton.GamepadButton.IsMouseStick() || ControllerButton.KeyScanCode?.IsMouseDirection == true);

        public bool HasMacroRumble => IsMacroMapping && MacroSequence.Any(m => m.IsRumble);

        private bool IsGamepadButtonMacroSequencePresent(System.Func<GamepadButton, bool> isButton)
        {
            return IsMacroMapping && MacroSequence.Any(m => m is MacroGamepadBinding gamepadBinding &&
                gamepadBinding.GamepadButtonDescription != null && isButton(gamepadBinding.GamepadButtonDescription.Button));
        }

        public bool IsGamepadButton1MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_1);

        public bool IsGamepadButton2MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_2);

        public bool IsGamepadButton3MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_3);

        public bool IsGamepadButton4MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_4);

        public bool IsGamepadButton5MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_5);

        public bool IsGamepadButton6MacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BUTTON_6);

        public bool IsGamepadDpadUpMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BTN_DPAD_UP);

        public bool IsGamepadDpadDownMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BTN_DPAD_DOWN);

        public bool IsGamepadDpadLeftMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BTN_DPAD_LEFT);

        public bool IsGamepadDpadRightMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b == GamepadButton.BTN_DPAD_RIGHT);

        public bool IsGamepadLeftTriggerMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b.IsLeftTrigger());

        public bool IsGamepadRightTriggerMacroSequencePresent => IsGamepadButtonMacroSequencePresent(b => b.IsRightTrigger());

        #endregion

        #region Turbo and toggle

        [JsonProperty("IsTurbo")]
        public bool IsTurbo { get; private set; }

        [JsonProperty("IsToggle")]
        public bool IsToggle { get; private set; }

        [JsonProperty("TurboDelay")]
        public uint TurboDelay { get; set; }

        /// <summary>
        /// Sets the flag alone, without touching the compiler flags or the macro.
        /// </summary>
        public void SetIsTurboLocal(bool isTurbo)
        {
            IsTurbo = isTurbo;
        }

        public void SetIsToggleLocal(bool isToggle)
        {
            IsToggle = isToggle;
        }

        #endregion

        #region Rumble

        [JsonProperty("IsRumbleLeftMotor")]
        public bool IsRumbleLeftMotor { get; private set; }

        [JsonProperty("IsRumbleRightMotor")]
        public bool IsRumbleRightMotor { get; private set; }

        [JsonProperty("IsRumbleLeftTrigger")]
        public bool IsRumbleLeftTrigger { get; private set; }

        [JsonProperty("IsRumbleRightTrigger")]
        public bool IsRumbleRightTrigger { get; private set; }

        public bool IsRumble => IsRumbleLeftMotor || IsRumbleRightMotor || IsRumbleLeftTrigger || IsRumbleRightTrigger;

        [JsonProperty("RumbleLeftMotorSpeed")]
        public byte RumbleLeftMotorSpeed { get; set; }

        [JsonProperty("RumbleRightMotorSpeed")]
        public byte RumbleRightMotorSpeed { get; set; }

        [JsonProperty("RumbleLeftTriggerSpeed")]
        public byte RumbleLeftTriggerSpeed { get; set; }

        [JsonProperty("RumbleRightTriggerSpeed")]
        public byte RumbleRightTriggerSpeed { get; set; }

        [JsonProperty("RumbleDuration")]
        public uint RumbleDuration { get; set; }

        /// <summary>
        /// Which motors rumble; the speeds and duration are set separately.
        /// </summary>
        public void SetIsRumbleLocal(bool leftMotor, bool rightMotor, bool leftTrigger, bool rightTrigger)
        {
            IsRumbleLeftMotor = leftMotor;
            IsRumbleRightMotor = rightMotor;
            IsRumbleLeftTrigger = leftTrigger;
            IsRumbleRightTrigger = rightTrigger;
        }

        #endregion

        #region Jump to layer

        [JsonProperty("JumpToShift")]
        public int JumpToShift { get; set; } = -1;

        public bool IsJumpToShiftPresent => JumpToShift >= 0;

        [JsonProperty("DelayBerforeJump")]
        public int DelayBerforeJump { get; set; }

        [JsonProperty("IsDelayBerforeJumpChecked")]
        public bool IsDelayBerforeJumpChecked { get; set; }

        /// <summary>
        /// With a delay: the mapping waits until the jump has happened.
        /// </summary>
        [JsonProperty("IsPostponeMapping")]
        public bool IsPostponeMapping { get; set; }

        /// <summary>
        /// Layer number of the collection holding this activator: 0 for the main layer, the shift
        /// number for a shift layer, -1 when it is not in a layer.
        /// </summary>
        private int CurrentLayer
        {
            get
            {
                switch (HostCollection)
                {
                    case MainXBBindingCollection _:
                        return 0;
                    case ShiftXBBindingCollection shiftCollection:
                        return shiftCollection.ShiftModificatorNum;
                    default:
                        return -1;
                }
            }
        }

        /// <summary>
        /// The binding of the same control in the given layer of the same sub config; null when
        /// that layer does not exist, or (without createOnDemand) has no binding for the control.
        /// </summary>
        public XBBinding GetXBBindingByLayer(int layer, bool createOnDemand)
        {
            var collection = HostCollection?.SubConfigData?.MainXBBindingCollection?.GetCollectionByLayer(layer);
            return XBBinding.FindBinding(collection, ControllerButton, createOnDemand);
        }

        /// <summary>
        /// The activator in the jump target that leads back here: that layer's release (a held
        /// shift) or, failing that, its single press (a toggled shift). Null when the jump has no
        /// way back.
        /// </summary>
        public ActivatorXBBinding ShiftActivatorXBBinding
        {
            get
            {
                if (!IsJumpToShiftPresent)
                {
                    return null;
                }

                var currentLayer = CurrentLayer;
                var target = GetXBBindingByLayer(JumpToShift, false)?.ActivatorXBBindingDictionary;
                if (target == null || currentLayer < 0 || currentLayer == JumpToShift)
                {
                    return null;
                }

                var release = target.TryGetValue(ActivatorType.Release);
                if (release != null && release.JumpToShift == currentLayer)
                {
                    return release;
                }

                var single = target.TryGetValue(ActivatorType.Single);
                if (single != null && single.JumpToShift == currentLayer)
                {
                    return single;
                }

                return null;
            }
        }

        /// <summary>
        /// None without a jump; Hold when the target layer's release jumps back, Toggle when its
        /// single press does; Custom for any other jump.
        /// </summary>
        public ActivatorShiftType GetCurrentShiftType()
        {
            if (!IsJumpToShiftPresent)
            {
                return ActivatorShiftType.None;
            }

            var back = ShiftActivatorXBBinding;
            if (back == null)
            {
                return ActivatorShiftType.Custom;
            }

            return back.IsReleaseActivator ? ActivatorShiftType.Hold : ActivatorShiftType.Toggle;
        }

        #endregion

        #region Copy

        public ActivatorXBBinding Clone()
        {
            return Clone(ControllerButton);
        }

        /// <summary>
        /// A copy for controllerButton with its own macro sequence; the host dictionary is not
        /// copied.
        /// </summary>
        public ActivatorXBBinding Clone(AssociatedControllerButton controllerButton)
        {
            var clone = new ActivatorXBBinding(controllerButton, ActivatorType)
            {
                _mappedKey = _mappedKey,
                Description = Description,
                TurboDelay = TurboDelay,
                RumbleLeftMotorSpeed = RumbleLeftMotorSpeed,
                RumbleRightMotorSpeed = RumbleRightMotorSpeed,
                RumbleLeftTriggerSpeed = RumbleLeftTriggerSpeed,
                RumbleRightTriggerSpeed = RumbleRightTriggerSpeed,
                RumbleDuration = RumbleDuration,
                JumpToShift = JumpToShift,
                DelayBerforeJump = DelayBerforeJump,
                IsDelayBerforeJumpChecked = IsDelayBerforeJumpChecked,
                IsPostponeMapping = IsPostponeMapping,
                AutoMapFlagForCompiler = AutoMapFlagForCompiler,
                AutoMapFeatureFlag = AutoMapFeatureFlag,
                turboFlagForCompiler = turboFlagForCompiler,
                toggleFlagForCompiler = toggleFlagForCompiler
            };

            clone.MacroSequence.MacroSequenceType = MacroSequence.MacroSequenceType;
            clone.MacroSequence.RepeatCount = MacroSequence.RepeatCount;
            clone.MacroSequence.RepeatInterval = MacroSequence.RepeatInterval;
            clone.MacroSequence.TurboDelay = MacroSequence.TurboDelay;
            clone.MacroSequence.KeyDelay = MacroSequence.KeyDelay;
            clone.MacroSequence.AddRange(MacroSequence.Select(m => m.Clone()));
            clone.SetIsTurboLocal(IsTurbo);
            clone.SetIsToggleLocal(IsToggle);
            clone.SetIsRumbleLocal(IsRumbleLeftMotor, IsRumbleRightMotor, IsRumbleLeftTrigger, IsRumbleRightTrigger);
            return clone;
        }

        #endregion
    }
}
