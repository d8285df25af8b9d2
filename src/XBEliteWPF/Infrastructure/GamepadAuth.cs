/*
 * Holds one gamepad's authorization entry (identifier, display name and controller type) for data
 * binding and JSON, and raises PropertyChanged only for the offline flag. A change to IsOffline
 * notifies both IsOffline and the derived GamepadAuthStatus text, so bound views refresh together.
 * Equality and hashing use only ID and DisplayName, so two entries that differ only in controller
 * type or offline state compare equal.
 */
using System.ComponentModel;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using Newtonsoft.Json;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GamepadAuth : INotifyPropertyChanged
    {
        private string _id;
        private string _displayName;
        private ControllerTypeEnum _controllerType;
        private bool _isOffline = false;

        /// <summary>
        /// A null backing value reads as an empty string, so Equals and GetHashCode never see null
        /// here.
        /// </summary>
        public string ID
        {
            get { return _id ?? ""; }
            set { _id = value; }
        }

        public string DisplayName
        {
            get { return _displayName ?? ""; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Empty when no name is set; otherwise the name followed by the ID in parentheses, e.g.
        /// name "Pad" and ID "42" give "Pad (42)".
        /// </summary>
        public string DisplayNameComboBox
        {
            get { return string.IsNullOrEmpty(_displayName) ? "" : $"{_displayName} ({ID})"; }
        }

        public ControllerTypeEnum ControllerType
        {
            get { return _controllerType; }
            set { _controllerType = value; }
        }

        public GamepadAuth(string id, string name, ControllerTypeEnum controllerType)
        {
            _id = id;
            _displayName = name;
            _controllerType = controllerType;
        }

        /// <summary>
        /// Valid only with a non-empty ID and a controller type that the IsGamepad extension
        /// accepts.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(ID) && ControllerType.IsGamepad();
        }

        /// <summary>
        /// Computed on every read; picks one of two localized strings depending on IsOffline.
        /// </summary>
        public string GamepadAuthStatus =>
            !IsOffline ? DTLocalization.GetString(11993) : DTLocalization.GetString(11994);

        public bool IsOffline
        {
            get
            {
                return _isOffline;
            }

            set
            {
                // Returning on an unchanged value keeps listeners from getting notifications when
                // nothing changed.
                if (value == _isOffline)
                    return;
                _isOffline = value;
                OnPropertyChanged("IsOffline");
                OnPropertyChanged("GamepadAuthStatus");
            }
        }

        /// <summary>
        /// The copy starts with IsOffline at its default of false.
        /// </summary>
        public GamepadAuth Clone()
        {
            return new GamepadAuth(ID, DisplayName, ControllerType);
        }

        public bool Equals(GamepadAuth other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ControllerType is not compared, and the getters turn null into "", so a null ID and
            // an empty ID count as equal.
            return ID == other.ID && DisplayName == other.DisplayName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires an exact type match, so an instance of a subclass never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;

            return Equals((GamepadAuth) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply-add wrap instead of throwing in a checked build; it
                // hashes the same two fields that Equals compares.
                return ((25 * 11) + ID.GetHashCode()) * 11 + DisplayName.GetHashCode();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
