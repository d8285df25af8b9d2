/*
 * Holds four saved motion-sensor tuning values with fixed defaults, a reset command and a copy
 * routine. Every setter re-checks the reset command when its value really changes, so a bound
 * reset control turns on as soon as any value leaves its default and turns off again after a
 * reset. The constructor's call to Clear makes each new instance start at the defaults.
 */
using JalraLia.NET.Base.Utils.Clases;
using JalraLia.NET.Base.ViewModel.BindableBase;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// With opt-in serialization only the four [JsonProperty] members are written and read;
    /// _shiftIndex and VirtualDeviceSettings are neither saved nor restored.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VirtualGyroSettings : ZBindableBase
    {
        private uint _acceleration;
        [JsonProperty("Acceleration")]
        public uint Acceleration {
            get
            {
                return _acceleration;
            }
            set
            {
                // The bool from SetProperty keeps assigning an equal value from refreshing the
                // command; reading ResetToDefaultCommand here also creates it lazily on first use.
                if (SetProperty(ref _acceleration, value, nameof(Acceleration)))
                {
                    ResetToDefaultCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private uint _initialDeflection;
        [JsonProperty("InitialDeflection")]
        public uint InitialDeflection {
            get
            {
                return _initialDeflection;
            }
            set
            {
                if (SetProperty(ref _initialDeflection, value, nameof(InitialDeflection)))
                {
                    ResetToDefaultCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private uint _maxDeflection;
        [JsonProperty("MaxDeflection")]
        public uint MaxDeflection {
            get
            {
                return _maxDeflection;
            }
            set
            {
                if (SetProperty(ref _maxDeflection, value, nameof(MaxDeflection)))
                {
                    ResetToDefaultCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private uint _multiplierX;
        [JsonProperty("MultiplierX")]
        public uint MultiplierX {
            get
            {
                return _multiplierX;
            }
            set
            {
                if (SetProperty(ref _multiplierX, value, nameof(MultiplierX)))
                {
                    ResetToDefaultCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private int _shiftIndex;
 
        public VirtualDeviceSettings VirtualDeviceSettings;

        public VirtualGyroSettings(int shiftIndex, VirtualDeviceSettings main = null)
        {
            _shiftIndex = shiftIndex;
            VirtualDeviceSettings = main;
            // Clear runs last, so its setters see the fields already assigned and create the
            // command during construction.
            Clear();
        }

        public void Clear()
        {
            // These defaults must match the ones tested in IsVirtualGyroSettingsNonDefault; if
            // they differed, the reset command would stay enabled right after a reset.
            Acceleration = 0;
            InitialDeflection = 1;
            MaxDeflection = 50;
            MultiplierX = 300;
        }

        public bool IsVirtualGyroSettingsNonDefault()
        {
            // Any one differing value is enough, e.g. MultiplierX 250 with the other three at
            // their defaults returns true.
            if (_acceleration != 0 || InitialDeflection != 1 || MaxDeflection != 50 || MultiplierX != 300)
            {
                return true;
            }
            return false;
        }

        public void CopyTo(VirtualGyroSettings item)
        {
            // Values go through the target's setters, so the target raises its own change
            // notifications and refreshes its own reset command; VirtualDeviceSettings is not
            // copied, and a null item throws.
            item._shiftIndex = _shiftIndex;
            item.Acceleration = _acceleration;
            item.InitialDeflection = _initialDeflection;
            item.MaxDeflection = _maxDeflection;
            item.MultiplierX = _multiplierX;
        }

        private DSDelegateCommand _resetToDefaultCommand;
        public DSDelegateCommand ResetToDefaultCommand => _resetToDefaultCommand ?? (_resetToDefaultCommand = new DSDelegateCommand(ResetToDefault, ResetToDefaultCanExecute));
        
        private bool ResetToDefaultCanExecute(object obj)
        {
            return IsVirtualGyroSettingsNonDefault();
        }

        public void ResetToDefault(object obj)
        {
            Clear();
        }
    }
}
