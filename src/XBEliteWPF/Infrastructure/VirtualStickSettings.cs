/*
 * Holds the tuning values of one virtual stick as a bindable object, and only members marked with
 * JsonProperty are serialized. While IsRadial is on, each X-axis setter copies its value to the
 * matching Y property. Switching IsRadial on copies all the current X values over, so Y follows X.
 * Clear restores the defaults that IsVirtualStickSettingsNonDefault compares against, and CopyTo
 * transfers the tuning values to another instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using System.ComponentModel.DataAnnotations;
using BelsaZo;
using XBEliteWPF.Utils.Wrappers;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Opt-in serialization means MainVirtualStickSettings, SquareSettings and the shift number
    /// carry no JsonProperty and are not written.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VirtualStickSettings : ZBindable
    {
        private bool _isRadial;
        private uint _initialDeflection;
        private uint _initialDeflectionY;
        private uint _maxDeflection;
        private uint _initialSpeed;
        private uint _initialSpeedY;
        private uint _acceleration;
        private uint _accelerationY;
        private uint _multiplierX;
        private uint _multiplierY;
        private ushort _nintendoSwitchProStickFlashDeadzone;
        private bool _isSquared;
        private ShiftModificatorNum? _shiftModificatorNum;

        /// <summary>
        /// Link to the owning settings; the constructor reads its left stick's flash deadzone for
        /// shifted instances.
        /// </summary>
        public VirtualSticks MainVirtualStickSettings;

        [JsonProperty("Stick")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Stick Stick { get; set; }

        [JsonProperty("IsRadial")]
        public bool IsRadial
        {
            get => _isRadial;
            set
            {
                // Copying happens only on a real change to true. Turning IsRadial off keeps the Y
                // values as they are, and from then on the two axes are tuned separately.
                if (SetProperty(ref _isRadial, value))
                {
                    if (value)
                    {
                        InitialDeflectionY = InitialDeflection;
                        MaxDeflectionY = MaxDeflection;
                        InitialSpeedY = InitialSpeed;
                        AccelerationY = Acceleration;
                        MultiplierY = MultiplierX;
                    }
                }
            }
        }

        [JsonProperty("InitialDeflection")]
        public uint InitialDeflection
        {
            get => _initialDeflection;
            set
            {
                // Mirroring depends on the IsRadial value at the moment of the set, so the order
                // of assignments decides whether a Y value gets overwritten.
                if (SetProperty(ref _initialDeflection, value) && IsRadial)
                {
                    InitialDeflectionY = value;
                }
            }
        }

        [JsonProperty("InitialDeflectionY")]
        public uint InitialDeflectionY
        {
            get => _initialDeflectionY;
            set => SetProperty(ref _initialDeflectionY, value);
        }

        [JsonProperty("MaxDeflection")]
        public uint MaxDeflection
        {
            get => _maxDeflection;
            set
            {
                if (SetProperty(ref _maxDeflection, value) && IsRadial)
                {
                    MaxDeflectionY = value;
                }
            }
        }

        [JsonProperty("MaxDeflectionY")]
        public uint MaxDeflectionY
        {
            get => _maxDeflection;
            set => SetProperty(ref _maxDeflection, value);
        }

        [JsonProperty("InitialSpeed")]
        public uint InitialSpeed
        {
            get => _initialSpeed;
            set
            {
                if (SetProperty(ref _initialSpeed, value) && IsRadial)
                {
                    InitialSpeedY = value;
                }
            }
        }

        [JsonProperty("InitialSpeedY")]
        public uint InitialSpeedY
        {
            get => _initialSpeedY;
            set => SetProperty(ref _initialSpeedY, value);
        }

        [JsonProperty("Acceleration")]
        public uint Acceleration
        {
            get => _acceleration;
            set
            {
                if (SetProperty(ref _acceleration, value) && IsRadial)
                {
                    AccelerationY = value;
                }
            }
        }

        [JsonProperty("AccelerationY")]
        public uint AccelerationY
        {
            get => _accelerationY;
            set => SetProperty(ref _accelerationY, value);
        }

        [JsonProperty("MultiplierX")]
        public uint MultiplierX
        {
            get => _multiplierX;
            set
            {
                if (SetProperty(ref _multiplierX, value) && IsRadial)
                {
                    MultiplierY = value;
                }
            }
        }

        [JsonProperty("MultiplierY")]
        public uint MultiplierY
        {
            get => _multiplierY;
            set => SetProperty(ref _multiplierY, value);
        }

        [JsonProperty("NintendoSwitchProStickFlashDeadzone")]
        public ushort NintendoSwitchProStickFlashDeadzone
        {
            get => _nintendoSwitchProStickFlashDeadzone;
            set => SetProperty(ref _nintendoSwitchProStickFlashDeadzone, value);
        }

        /// <summary>
        /// Whether the virtual stick's round range is drawn out towards a square; the compiler then
        /// writes the changed points of SquareSettings into the profile's squareness table.
        /// </summary>
        [JsonProperty("IsSquared")]
        public bool IsSquared
        {
            get => _isSquared;
            set => SetProperty(ref _isSquared, value);
        }

        /// <summary>
        /// The four squareness points (travel distance to new value) of the stick; kept only in
        /// memory, four straight-line points after Clear.
        /// </summary>
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE SquareSettings { get; set; }

        /// <summary>
        /// Picks one of two localized strings, the first for the left stick and the second
        /// otherwise. The property is get-only yet marked for JSON, so it is written but cannot be
        /// read back.
        /// </summary>
        [JsonProperty("Label")]
        public string Label => JalraLia.NET.Common.Localization.DTLocalization.GetString(Stick == Stick.Left ? 11268 : 11269);

        /// <summary>
        /// Clear runs first so every value starts at its default. A shifted instance that has a
        /// main settings object then takes the deadzone from the main left stick, whichever stick
        /// this one is. The LanguageChanged handler raises Label again so that bound text updates.
        /// </summary>
        public VirtualStickSettings(Stick stick, ShiftModificatorNum? shiftModificatorNum, VirtualSticks main = null)
        {
            Stick = stick;
            _shiftModificatorNum = shiftModificatorNum;
            MainVirtualStickSettings = main;
            Clear();
            if (MainVirtualStickSettings != null && shiftModificatorNum != null) NintendoSwitchProStickFlashDeadzone = MainVirtualStickSettings.VirtualLeftStick.NintendoSwitchProStickFlashDeadzone;

            JalraLia.NET.Common.Localization.TranslationManager.Instance.LanguageChanged += (s, e) => OnPropertyChanged("Label");
        }

        /// <summary>
        /// IsRadial is set first. From the constructor's zeroed state, that switch copies zeros to
        /// Y, and each later X assignment mirrors into Y, so the explicit Y lines repeat values
        /// already set. For example, InitialDeflection = 7000 also sets InitialDeflectionY to 7000.
        /// </summary>
        public void Clear()
        {
            IsRadial = true;
            InitialDeflection = 7000;
            InitialDeflectionY = 7000;
            MaxDeflection = 32768;
            InitialSpeed = 8;
            InitialSpeedY = 8;
            Acceleration = 1;
            AccelerationY = 1;
            MultiplierX = 1;
            MultiplierY = 1;
            NintendoSwitchProStickFlashDeadzone = 150;
            IsSquared = false;
            SquareSettings = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance());
        }

        /// <summary>
        /// Must use the same numbers as Clear. IsRadial, IsSquared and SquareSettings are not
        /// compared. The deadzone counts only when the flag is true, so a deadzone of 200 with the
        /// flag false and every other value at its default still returns false.
        /// </summary>
        public bool IsVirtualStickSettingsNonDefault(bool externalNintendoSwitchPro = false)
        {
            if (_initialDeflection != 7000 ||
                _initialDeflectionY != 7000 ||
                _maxDeflection != 32768 ||
                _initialSpeed != 8 ||
                _initialSpeedY != 8 ||
                _acceleration != 1 ||
                _accelerationY != 1 ||
                _multiplierX != 1 ||
                _multiplierY != 1 ||
                (externalNintendoSwitchPro && _nintendoSwitchProStickFlashDeadzone != 150))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IsRadial is assigned before the axis values. On a radial target, each X assignment
        /// mirrors into Y, and the Y assignment that follows then restores this object's own Y
        /// value. MainVirtualStickSettings, IsSquared and SquareSettings are not copied.
        /// </summary>
        public void CopyTo(VirtualStickSettings item)
        {
            item.Stick = Stick;
            item._shiftModificatorNum = _shiftModificatorNum;
            item.IsRadial = _isRadial;
            item.InitialDeflection = _initialDeflection;
            item.InitialDeflectionY = _initialDeflectionY;
            item.MaxDeflection = _maxDeflection;
            item.InitialSpeed = _initialSpeed;
            item.InitialSpeedY = _initialSpeedY;
            item.Acceleration = _acceleration;
            item.AccelerationY = _accelerationY;
            item.MultiplierX = _multiplierX;
            item.MultiplierY = _multiplierY;
            item.NintendoSwitchProStickFlashDeadzone = _nintendoSwitchProStickFlashDeadzone;
        }
    }
}
