/*
 * Wraps one relation between a controller, a game and profile, an external adapter, a target
 * client and an authorising gamepad as a bindable object, and copies it to and from the flat model
 * type of the same name. CopyFromModel fills the existing ExternalDevice, ExternalClient and
 * AuthGamepad in place, so those objects must already exist, which both constructors ensure.
 * CopyFromModel and CopyToModel both refuse relations that lack a controller ID, game or profile
 * name, or an adapter, and the collection classes then skip them. ControllerIds is a cached parse
 * of ControllerId, so anything that changes ControllerId must clear or recompute the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.ExternalDevices;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelations
{
    public class ExternalDeviceRelation : JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase
    {
        #region **members
        private ExternalDevices.ExternalDevice _externalDevice;
        private ExternalDevices.ExternalClient _externalClient;
        private GamepadAuth _authGamepad;
        /// <summary>
        /// Parsed form of ControllerId, built lazily by the ControllerIds getter and refreshed by
        /// CopyFromModel; null means not yet computed.
        /// </summary>
        private List<ulong> _controllerIds; 
        #endregion

        #region **properties
        public ExternalDevices.ExternalDevice ExternalDevice
        {
            get { return _externalDevice; }
            // Notifies bindings only when the assigned value differs; changing the current device
            // in place, as CopyFromModel and Reset do, raises no notification here.
            set { if (_externalDevice != value) { _externalDevice = value; OnPropertyChanged("ExternalDevice"); } }
        }
        public ExternalDevices.ExternalClient ExternalClient
        {
            get { return _externalClient; }
            set { if (_externalClient != value) { _externalClient = value; OnPropertyChanged("ExternalClient"); } }
        }
        public GamepadAuth AuthGamepad
        {
            get { return _authGamepad; }
            set { if (_authGamepad != value) { _authGamepad = value; OnPropertyChanged("AuthGamepad"); } }
        }
        /// <summary>
        /// Holds one or more numeric IDs as text, separated by any of the characters listed in
        /// CalcControllerIdsArray.
        /// </summary>
        public string ControllerId { get; set; }
        public string ControllerDescription { get; set; }
        public List<ulong> ControllerIds
        {
            get 
            { 
                // The first read computes the list; later reads return the cached list even if
                // ControllerId has since been set directly.
                if (_controllerIds == null)
                    CalcControllerIdsArray();
                return _controllerIds; 
            }
        }
        public string GameName { get; set; }
        public string ConfigName { get; set; }

        public string ExternalDeviceId
        {
            get
            {
                // Returns an empty string when there is no adapter, for example after Dispose has
                // dropped it.
                if (ExternalDevice == null)
                    return "";

                return ExternalDevice.ExternalDeviceId;
            }
        } 
        #endregion

        #region **constructors
        public ExternalDeviceRelation()
            : base()
        {
            // Starts with placeholder parts, an adapter of type NotExist, a client marked Dummy
            // and an empty XboxOne gamepad, so CopyFromModel and Reset can write into them without
            // null checks.
            _externalDevice = new XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice
            {
                DeviceType = ExternalDeviceType.NotExist,
            };
            _externalClient = new XBEliteWPF.Infrastructure.ExternalDevices.ExternalClient
            {
                Dummy = true,
            };
            _authGamepad = new GamepadAuth("", "", ControllerType.XboxOne);
        }
        public ExternalDeviceRelation(string controllerId, string controllerDescription, string gameName, string configName, ExternalDevices.ExternalDevice externalDevice, ExternalDevices.ExternalClient externalClient, GamepadAuth authGamepad)
        {
            ControllerId = controllerId;
            ControllerDescription = controllerDescription;
            GameName = gameName;
            ConfigName = configName;
            // externalDevice must not be null, since Clone is called on it with no check.
            ExternalDevice = externalDevice.Clone();
            // A null client or gamepad is replaced by the same placeholders the default
            // constructor uses; these are assigned to the fields, so no change notification is
            // raised.
            if (externalClient != null)
                ExternalClient = externalClient.Clone();
            else
                _externalClient = new XBEliteWPF.Infrastructure.ExternalDevices.ExternalClient
                {
                    Dummy = true,
                };
            if (authGamepad != null)
                AuthGamepad = authGamepad.Clone();
            else
                _authGamepad = new GamepadAuth("", "", ControllerType.XboxOne);
        }
        #endregion

        #region **methods

        public bool CopyFromModel(ExternalDeviceRelationsModel.ExternalDeviceRelation model)
        {
            if (model == null)
                return false;

            // Rejects a model with no adapter (type NotExist) or with a missing controller ID,
            // game or profile, and leaves this object unchanged.
            if (model.IsExternalDeviceDummy || string.IsNullOrEmpty(model.ControllerId) || string.IsNullOrEmpty(model.GameName) || string.IsNullOrEmpty(model.ConfigName))
                return false;

            ControllerId = model.ControllerId;
            // Recomputes the cached IDs at once; every piece of ControllerId must be a number,
            // since Convert.ToUInt64 throws on anything else.
            CalcControllerIdsArray();
            ControllerDescription = model.ControllerDescription;
            GameName = model.GameName;
            ConfigName = model.ConfigName;

            ExternalDevice.DeviceType = model.ExternalDeviceType;
            ExternalDevice.SerialPort = model.ExternalDeviceSerialPort;

            ExternalDevice.HardwareDongleBluetoothMacAddress = model.ExternalDeviceHardwareDongleBluetoothMacAddress;
            ExternalDevice.HardwareDongleLedPresent = model.ExternalDeviceHardwareDongleLedPresent;
            ExternalDevice.BaudRate = model.ExternalDeviceBaudRate;
            ExternalDevice.Alias = model.ExternalDeviceAlias;

            ExternalClient.MacAddress = model.ExternalClientMacAddress;
            ExternalClient.Alias = model.ExternalClientAlias;
            ExternalClient.ConsoleType = model.ExternalClientConsoleType;
            // The client's Dummy flag is not stored in the model, so it is derived again here: a
            // non-zero MAC marks a real client, while zero leaves the flag as it was.
            if (ExternalClient.MacAddress != 0)
                ExternalClient.Dummy = false;

            AuthGamepad.ID = model.AuthId;
            AuthGamepad.ControllerType = model.AuthType;
            AuthGamepad.DisplayName = model.AuthDescription;

            return true;
        }
        public bool CopyToModel(ExternalDeviceRelationsModel.ExternalDeviceRelation model)
        {
            if (model == null)
                return false;

            // Refuses relations whose adapter reports IsDummy or that lack a controller ID, game
            // or profile, and leaves the model untouched; the collection then skips them.
            if (ExternalDevice.IsDummy || string.IsNullOrEmpty(ControllerId)
                || string.IsNullOrEmpty(GameName) || string.IsNullOrEmpty(ConfigName))
                return false;

            model.ControllerId = ControllerId;
            model.ControllerDescription = ControllerDescription;
            model.GameName = GameName;
            model.ConfigName = ConfigName;

            model.ExternalDeviceType = ExternalDevice.DeviceType;
            model.ExternalDeviceSerialPort = ExternalDevice.SerialPort;

            model.ExternalDeviceHardwareDongleBluetoothMacAddress = ExternalDevice.HardwareDongleBluetoothMacAddress;
            model.ExternalDeviceHardwareDongleLedPresent = ExternalDevice.HardwareDongleLedPresent;
            model.ExternalDeviceBaudRate = ExternalDevice.BaudRate;
            model.ExternalDeviceAlias = ExternalDevice.Alias;

            model.ExternalClientMacAddress = ExternalClient.MacAddress;
            model.ExternalClientAlias = ExternalClient.Alias;
            model.ExternalClientConsoleType = ExternalClient.ConsoleType;

            model.AuthId = AuthGamepad.ID;
            model.AuthType = AuthGamepad.ControllerType;
            model.AuthDescription = AuthGamepad.DisplayName;

            return true;
        }
        /// <summary>
        /// Example: "123; 456,789" splits into "123", "", "456", "789"; the empty piece from the
        /// two adjacent separators is dropped, which gives [123, 456, 789]. An empty ControllerId
        /// gives an empty list.
        /// </summary>
        private void CalcControllerIdsArray()
        {
            char[] separators = { ';', ' ', ',', '.', ':', '\t' };

            var trimmed = ControllerId.Split(separators).Where(x => { return !string.IsNullOrEmpty(x); }).ToList();

            _controllerIds = trimmed.Select(item => Convert.ToUInt64(item)).ToList();
        }
        public ExternalDeviceRelation Clone()
        {
            // The default constructor runs first, then its placeholder parts are replaced by
            // clones of this relation's parts; the ID cache is not copied and is rebuilt on first
            // read.
            return new ExternalDeviceRelation
            {
                ControllerId = this.ControllerId,
                ControllerDescription = this.ControllerDescription,
                GameName = this.GameName,
                ConfigName = this.ConfigName,

                ExternalDevice = this.ExternalDevice.Clone(),
                ExternalClient = this.ExternalClient.Clone(),
                AuthGamepad = this.AuthGamepad.Clone(),
            };
        }
        /// <summary>
        /// Two relations match when controller ID, game, profile and the adapter, client and
        /// gamepad all compare equal; ControllerDescription takes no part.
        /// </summary>
        public bool Equals(ExternalDeviceRelation other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return this.ControllerId == other.ControllerId && this.GameName == other.GameName && this.ConfigName == other.ConfigName
                    && this.ExternalDevice.Equals(other.ExternalDevice) && this.ExternalClient.Equals(other.ExternalClient) && this.AuthGamepad.Equals(other.AuthGamepad);
        }
        public void Reset()
        {
            // Returns the relation to its empty state by writing into the existing parts rather
            // than replacing them, so references already held to those parts stay valid.
            GameName = "";
            ConfigName = "";
            ControllerId = "";
            // Clearing the cache makes the next ControllerIds read parse the now empty
            // ControllerId into an empty list.
            _controllerIds = null;

            ExternalDevice.DeviceType = ExternalDeviceType.NotExist;
            ExternalDevice.SerialPort = "";
            ExternalDevice.HardwareDongleBluetoothMacAddress = "";
            ExternalDevice.HardwareDongleLedPresent = false;
            ExternalDevice.Alias = "";

            ExternalClient.MacAddress = 0;
            ExternalClient.ConsoleType = ConsoleType.Unknown;
            ExternalClient.Alias = "";

            AuthGamepad.ID = "";
            AuthGamepad.ControllerType = ControllerType.XboxOne;
            AuthGamepad.DisplayName = "";
        }

        /// <summary>
        /// Drops the adapter and client references after the base cleanup; the gamepad is kept.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _externalDevice = null;
            _externalClient = null;
        }
        #endregion
    }
}
