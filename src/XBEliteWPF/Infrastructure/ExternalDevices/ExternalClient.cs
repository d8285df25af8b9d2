/*
 * Models a console client, identified by its MAC address and console type, which the user can
 * alias and edit in the UI. The console type decides whether the client counts as a console and
 * whether it needs authentication. Alias and IsEditing raise change notifications so bound views
 * refresh.
 */
using Newtonsoft.Json;
using reWASDCommon.Utils;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XBEliteWPF.Infrastructure.ExternalDevices
{
    /// <summary>
    /// Opt-out JSON writes every public member not marked to be ignored. The NonSerialized event
    /// field keeps subscribers out of binary serialization.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptOut)]
    public class ExternalClient : INotifyPropertyChanged
    {
        public bool IsDummy => Dummy;
        public bool Dummy { get; set; }

        public int SortIndex { get; set; }

        public ulong MacAddress { get; set; }
        public string MacAddressText => UtilsCommon.MacAddressToString(MacAddress, ":");

        public ConsoleType ConsoleType { get; set; }
        
        public bool IsConsole => ConsoleType != ConsoleType.Unknown;
        public bool IsSonyConsole => ConsoleType == ConsoleType.PS4 || ConsoleType == ConsoleType.PS5;
        public bool IsXboxConsole => ConsoleType == ConsoleType.Xbox;
        public bool IsNintendoSwitchConsole => ConsoleType == ConsoleType.NintendoSwitch;
        /// <summary>
        /// Only Sony and Xbox consoles need authentication; a Nintendo Switch does not.
        /// </summary>
        public bool IsConsoleAuthRequired => IsSonyConsole || IsXboxConsole;


        private string _alias;
        public string Alias
        {
            get => _alias;
            set
            {
                if (value == _alias) return;
                _alias = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// For example, a PS5 client gives "PS5-" followed by its colon-separated MAC in upper
        /// case. Any client with ConsoleType.Unknown gives "AddNewClient".
        /// </summary>
        public string ExternalClientFriendlyString
        {
            get
            {
                if (IsConsole)
                {
                    return $"{ConsoleType}-" + MacAddressText.ToUpper();
                }
                return "AddNewClient";
            }
        }

        private bool _isEditing;
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                if (value == _isEditing) return;
                _isEditing = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// The copy starts with no event subscribers, IsEditing false and the default SortIndex and
        /// Dummy values.
        /// </summary>
        public ExternalClient Clone() =>
            new ExternalClient
            {
                Alias = Alias,
                MacAddress = MacAddress,
                ConsoleType = ConsoleType,
            };

        public bool Equals(ExternalClient other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Identity is the MAC plus the console type; Alias and editing state are ignored.
            return MacAddress.Equals(other.MacAddress) && ConsoleType == other.ConsoleType;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            var handlers = PropertyChanged;
            if (handlers != null)
                handlers(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
