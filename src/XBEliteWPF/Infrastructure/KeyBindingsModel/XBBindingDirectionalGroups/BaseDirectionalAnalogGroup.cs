using System.Linq;
using BelsaZo;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// A directional group of an analog control: besides its four directions it has three
    /// deflection zones (X and Y thresholds), a response curve (Sensitivity) and the settings
    /// used when it drives a virtual stick, the mouse or flick stick. Every setting starts at
    /// its default; each kind of control sets its own defaults in its constructor.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class BaseDirectionalAnalogGroup : BaseDirectionalGroup
    {
        #region Buttons

        /// <summary>
        /// Diagonal directions, zones, zone directions and click; BTN_EMPTY where the control has
        /// none.
        /// </summary>
        public virtual GamepadButton UpLeft => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton LowZone => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton MedZone => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton HighZone => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton LowZoneUp => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton LowZoneDown => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton LowZoneLeft => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton LowZoneRight => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton MedZoneUp => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton MedZoneDown => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton MedZoneLeft => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton MedZoneRight => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton HighZoneUp => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton HighZoneDown => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton HighZoneLeft => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton HighZoneRight => GamepadButton.BTN_EMPTY;
        public virtual GamepadButton Click => GamepadButton.BTN_EMPTY;

        public XBBinding LowZoneValue => HostCollection[LowZone];
        public XBBinding MedZoneValue => HostCollection[MedZone];

        public bool IsDiagonalDirectionsAllowed => UpLeft != GamepadButton.BTN_EMPTY;

        #endregion

        #region Kind of control

        public bool IsLeftStickGroup => this is LeftStickDirectionalGroup;
        public bool IsRightStickGroup => this is RightStickDirectionalGroup;
        public bool IsAdditionalStickGroup => this is AdditionalStickDirectionalGroup;
        public bool IsGyroTiltGroup => this is GyroTiltDirectionalGroup;
        public bool IsTrackPad1Group => this is Touchpad1DirectionalGroup;
        public bool IsTrackPad2Group => this is Touchpad2DirectionalGroup;
        public bool IsAnyTrackPadGroup => this is BaseTouchpadDirectionalGroup;

        #endregion

        #region Zones

        public abstract ushort DefaultXLow { get; }
        public abstract ushort DefaultYLow { get; }
        public abstract ushort DefaultXMed { get; }
        public abstract ushort DefaultYMed { get; }
        public abstract ushort DefaultXHigh { get; }
        public abstract ushort DefaultYHigh { get; }

        [JsonProperty("XLow")]
        public ushort XLow { get; set; }

        [JsonProperty("YLow")]
        public ushort YLow { get; set; }

        [JsonProperty("XMed")]
        public ushort XMed { get; set; }

        [JsonProperty("YMed")]
        public ushort YMed { get; set; }

        [JsonProperty("XHigh")]
        public ushort XHigh { get; set; }

        [JsonProperty("YHigh")]
        public ushort YHigh { get; set; }

        /// <summary>
        /// Radial zones are circles, elliptic zones have their own Y thresholds; the loaders set
        /// one and clear the other.
        /// </summary>
        [JsonProperty("IsRadialZoning")]
        public bool IsRadialZoning { get; set; } = true;

        [JsonProperty("IsEllipticZoning")]
        public bool IsEllipticZoning { get; set; }

        /// <summary>
        /// Y thresholds other than the X ones only count for elliptic zones.
        /// </summary>
        public bool IsZonesShapeChangeAllowed => IsEllipticZoning;

        /// <summary>
        /// XLow is a deadzone applied by the device rather than a zone.
        /// </summary>
        [JsonProperty("IsHardwareDeadzone")]
        public bool IsHardwareDeadzone { get; set; }

        [JsonProperty("IsDiagonalDirections")]
        public bool IsDiagonalDirections { get; set; } = Constants.DefaultDiagonalDirections;

        /// <summary>
        /// True when a threshold differs from its default.
        /// </summary>
        public bool IsZoneChangesPresent()
        {
            return XLow != DefaultXLow || YLow != DefaultYLow || XMed != DefaultXMed || YMed != DefaultYMed || XHigh != DefaultXHigh || YHigh != DefaultYHigh;
        }

        #endregion

        #region Response

        /// <summary>
        /// Response curve; starts as the control's default curve.
        /// </summary>
        [JsonProperty("Sensitivity")]
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE Sensitivity { get; set; }

        [JsonProperty("XSensitivity")]
        public ushort XSensitivity { get; set; } = Constants.DefaultStickSensitivity;

        [JsonProperty("YSensitivity")]
        public ushort YSensitivity { get; set; } = Constants.DefaultStickSensitivity;

        /// <summary>
        /// Rotation of the control's axes in degrees.
        /// </summary>
        [JsonProperty("Rotation")]
        public short Rotation { get; set; }

        [JsonProperty("ScaleFactorX")]
        public uint ScaleFactorX { get; set; } = Constants.TouchpadScaleFactor;

        [JsonProperty("ScaleFactorY")]
        public uint ScaleFactorY { get; set; } = Constants.TouchpadScaleFactor;

        [JsonProperty("NoiseFilter")]
        public uint NoiseFilter { get; set; } = Constants.MouseStickNoiseFilter;

        [JsonProperty("Smoothing")]
        public uint Smoothing { get; set; } = Constants.MouseStickSmoothing;

        /// <summary>
        /// The output springs back to the centre when the control is released.
        /// </summary>
        [JsonProperty("SpringMode")]
        public bool SpringMode { get; set; }

        [JsonProperty("ReturnTime")]
        public byte ReturnTime { get; set; } = Constants.MouseStickReturnTimeInMs;

        [JsonProperty("TrackballFriction")]
        public ushort TrackballFriction { get; set; } = Constants.TrackballFrictionDefault;

        [JsonProperty("IsTrackballFriction")]
        public bool IsTrackballFriction { get; set; }

        /// <summary>
        /// Writes the control's default curve into the given deflection.
        /// </summary>
        protected virtual void SetDefaultCurve(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            XBUtils.SetStickCurveDeflectionDefault(ref deflection);
        }

        protected JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE CreateDefaultSensitivity()
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            SetDefaultCurve(ref deflection);
            return new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(deflection);
        }

        /// <summary>
        /// True when the curve is the control's default one; a missing curve counts as default.
        /// </summary>
        public bool IsSensitivityDefault()
        {
            if (Sensitivity == null)
            {
                return true;
            }

            JALRALIA_GAMEPAD_STICK_DEFLECTION defaultDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            SetDefaultCurve(ref defaultDeflection);
            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.CopyStickDeflectionFromBinding(Sensitivity, ref deflection);
            return XBUtils.IsStickCurveDeflectionEqual(ref deflection, ref defaultDeflection);
        }

        /// <summary>
        /// Whether the curve may be compiled: the default always, a hand-made curve only with the
        /// advanced mapping feature, a preset curve also on controllers that allow hardware
        /// mapping without that feature.
        /// </summary>
        public bool IsSensitivityAllowedForController(ControllerTypeEnum controllerType, bool isAdvancedMappingFeatureUnlocked)
        {
            if (IsSensitivityDefault() || isAdvancedMappingFeatureUnlocked)
            {
                return true;
            }

            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.CopyStickDeflectionFromBinding(Sensitivity, ref deflection);
            return !XBUtils.IsStickCurveDeflectionCustom(ref deflection) && controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature();
        }

        #endregion

        #region Mouse and flick stick

        /// <summary>
        /// The layer-wide mouse sensitivity, from the main layer.
        /// </summary>
        public ushort GlobalMouseSensitivity
        {
            get
            {
                MainXBBindingCollection mainCollection = HostCollection as MainXBBindingCollection ?? (HostCollection as ShiftXBBindingCollection)?.ParentBindingCollection;
                return mainCollection != null ? (ushort)mainCollection.MouseSensitivity : Constants.MouseSensitivity;
            }
        }

        /// <summary>
        /// When set the group uses GlobalMouseSensitivity, otherwise its own X and Y values.
        /// </summary>
        [JsonProperty("IsUseGlobalMouseSensitivity")]
        public bool IsUseGlobalMouseSensitivity { get; set; } = true;

        [JsonProperty("MouseSensitivity")]
        public ushort MouseSensitivity { get; set; } = Constants.MouseSensitivity;

        [JsonProperty("MouseSensitivityY")]
        public ushort MouseSensitivityY { get; set; } = Constants.MouseSensitivity;

        [JsonProperty("MouseSmoothing")]
        public ushort MouseSmoothing { get; set; } = Constants.VirtualMouseSmoothingMin;

        [JsonProperty("FlickStickSensitivity")]
        public ushort FlickStickSensitivity { get; set; } = Constants.FlickStickSensitivity;

        [JsonProperty("FlickStickThreshold")]
        public ushort FlickStickThreshold { get; set; } = Constants.FlickStickThreshold;

        [JsonProperty("FlickStickDuration")]
        public ushort FlickStickDuration { get; set; } = (ushort)Constants.FlickStickDuration;

        [JsonProperty("MouseFlickSmoothing")]
        public ushort MouseFlickSmoothing { get; set; } = Constants.MouseFlickSmoothingOnStick;

        /// <summary>
        /// Set by the compiler once the flick stick program of this group is built, so layers
        /// that inherit it do not build it again.
        /// </summary>
        public bool FlickStickCompiled { get; set; }

        #endregion

        #region Directions

        /// <summary>
        /// Left and right mapped to the mouse X directions and up and down to the Y directions,
        /// straight or inverted.
        /// </summary>
        public bool IsBoundToAnyInvertedMouse => IsBoundToAxes(KeyScanCodeV2.MouseXLeft, KeyScanCodeV2.MouseXRight, KeyScanCodeV2.MouseYUp, KeyScanCodeV2.MouseYDown);

        public bool AllDirectionExists => Directions.All(direction => HostCollection.Contains(direction));

        public bool IsAnyDirectionRemapedOrUnmapped => Directions.Any(direction => FindBinding(direction)?.IsRemapedOrUnmapped == true);

        public bool IsAnyDirectionRadialMenuMappingPresent => Directions.Any(direction => FindBinding(direction)?.IsAnyActivatorRadialMenuPresent == true);

        public bool IsBoundToRadialMenuDirections => Directions.All(direction => FindBinding(direction)?.IsAnyActivatorRadialMenuPresent == true);

        #endregion

        /// <summary>
        /// Starts the zone thresholds and the curve at the control's defaults; the defaults are
        /// constants of the concrete group, so they are known already here.
        /// </summary>
        protected BaseDirectionalAnalogGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
            XLow = DefaultXLow;
            YLow = DefaultYLow;
            XMed = DefaultXMed;
            YMed = DefaultYMed;
            XHigh = DefaultXHigh;
            YHigh = DefaultYHigh;
            Sensitivity = CreateDefaultSensitivity();
        }
    }
}
