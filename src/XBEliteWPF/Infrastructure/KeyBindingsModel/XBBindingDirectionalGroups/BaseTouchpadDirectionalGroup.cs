using BelsaZo;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// A touchpad or trackpad. In analog mode the finger position drives a virtual stick, the
    /// mouse or a virtual touchpad; in digital mode the pad is split into direction zones that
    /// act as buttons, when touched or, if a click is required, when clicked.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class BaseTouchpadDirectionalGroup : BaseDirectionalAnalogGroup
    {
        protected BaseTouchpadDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
            TouchpadAnalogMode = DefaultTouchpadAnalogMode;
            SpringMode = Constants.TouchpadDefaultSpringMode;
            ScaleFactorX = Constants.TouchpadScaleFactor;
            ScaleFactorY = Constants.TouchpadScaleFactor;
            MouseSmoothing = Constants.SteamTrackpadVirtualMouseSmoothing;
            MouseFlickSmoothing = Constants.MouseFlickSmoothingOnTrackpad;
        }

        public bool DefaultTouchpadAnalogMode => Constants.TouchpadDefaultAnalogMode;

        /// <summary>
        /// Analog and digital mode exclude each other: setting one clears the other.
        /// </summary>
        [JsonProperty("TouchpadAnalogMode")]
        public bool TouchpadAnalogMode { get; set; }

        public bool TouchpadDigitalMode
        {
            get => !TouchpadAnalogMode;
            set => TouchpadAnalogMode = !value;
        }

        public bool IsDigitalMode => TouchpadDigitalMode;

        /// <summary>
        /// Whether a digital zone needs a click; null when the config does not say.
        /// </summary>
        [JsonProperty("TouchpadZoneClickRequired")]
        public bool? TouchpadZoneClickRequired { get; set; }

        /// <summary>
        /// The click requirement in force: the configured one, else a click on Steam trackpads
        /// and a touch elsewhere.
        /// </summary>
        public bool GetTouchpadZoneClickRequired(ControllerTypeEnum controllerType)
        {
            return TouchpadZoneClickRequired ?? controllerType.IsSteam();
        }

        /// <summary>
        /// Whether the controller has this pad; analog output needs the pad in analog mode.
        /// </summary>
        protected abstract bool IsPresentOn(ControllerTypeEnum controllerType);

        public bool IsAnalogModeVirtualStickAllowed(ControllerTypeEnum controllerType)
        {
            return TouchpadAnalogMode && IsPresentOn(controllerType);
        }

        public bool IsAnalogModeVirtualMouseAllowed(ControllerTypeEnum controllerType)
        {
            return TouchpadAnalogMode && IsPresentOn(controllerType);
        }

        public bool IsAnalogModeVirtualTouchpadAllowed(ControllerTypeEnum controllerType)
        {
            return TouchpadAnalogMode && IsPresentOn(controllerType);
        }

        /// <summary>
        /// The four directions mapped to the virtual touchpad's directions, so the pad drives a
        /// DualShock 4 style touchpad.
        /// </summary>
        public bool IsBoundToDS4Touchpad => IsBoundToAxes(KeyScanCodeV2.GamepadTouchpadLeft, KeyScanCodeV2.GamepadTouchpadRight, KeyScanCodeV2.GamepadTouchpadUp, KeyScanCodeV2.GamepadTouchpadDown);

        public bool IsFlickStickDefault()
        {
            return FlickStickSensitivity == Constants.FlickStickSensitivity
                   && FlickStickThreshold == Constants.FlickStickThreshold
                   && FlickStickDuration == Constants.FlickStickDuration
                   && IsMouseFlickSmoothingDefault();
        }

        public bool IsMouseFlickSmoothingDefault()
        {
            return MouseFlickSmoothing == Constants.MouseFlickSmoothingOnTrackpad;
        }

        /// <summary>
        /// A pad has no zones: XLow is its deadzone, and the other thresholds keep the same
        /// default unused.
        /// </summary>
        public override ushort DefaultXLow => Constants.TrackpadLowZone;
        public override ushort DefaultYLow => Constants.TrackpadLowZone;
        public override ushort DefaultXMed => Constants.TrackpadLowZone;
        public override ushort DefaultYMed => Constants.TrackpadLowZone;
        public override ushort DefaultXHigh => Constants.TrackpadLowZone;
        public override ushort DefaultYHigh => Constants.TrackpadLowZone;

        protected override void SetDefaultCurve(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref deflection);
        }
    }
}
