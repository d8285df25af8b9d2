/*
 * Holds one saved link between a controller, a game and config, an external output device, a
 * client and an authentication gamepad, and converts it to and from the
 * ExternalDeviceRelationsModel record type. CopyFromModel and CopyToModel both check the record
 * first, and their bool result says whether anything was copied. The collection versions use that
 * result to drop incomplete entries. Both constructors put placeholders in the device, client and
 * auth slots, so from construction until Dispose the copy and Reset methods write into those
 * objects without null checks. ControllerIds is a numeric cache parsed from the ControllerId
 * string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.ViewModels.Base;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelations
{
    /// <summary>
    /// Bindable relation in which only the device, client and auth properties raise
    /// PropertyChanged; assigning the string properties notifies nothing.
    /// </summary>
    public class ExternalDeviceRelation : ZBindable
    {
        private ExternalDevice _externalDevice;
        public ExternalDevice ExternalDevice
        {
            get { return _externalDevice; }
            set
            {
                // Reference comparison, so assigning an equal but distinct clone still replaces
                // the field and raises a change.
                if (ReferenceEquals(_externalDevice, value)) return;
                _externalDevice = value;
                OnPropertyChanged();
            }
        }

        private ExternalClient _externalClient;
        public ExternalClient ExternalClient
        {
            get { return _externalClient; }
            set
            {
                if (ReferenceEquals(_externalClient, value)) return;
                _externalClient = value;
                OnPropertyChanged();
            }
        }

        private GamepadAuth _authGamepad;
        public GamepadAuth AuthGamepad
        {
            get { return _authGamepad; }
            set
            {
                if (ReferenceEquals(_authGamepad, value)) return;
                _authGamepad = value;
                OnPropertyChanged();
            }
        }

        public string ControllerId { get; set; }
        public string ControllerDescription { get; set; }

        /// <summary>
        /// Cache of the numbers in ControllerId; it is rebuilt by CopyFromModel and cleared by
        /// Reset, and assigning ControllerId directly does not refresh it.
        /// </summary>
        private UInt64[] _controllerIds;
        public UInt64[] ControllerIds
        {
            get
            {
                // Parsed lazily on first read, so a relation built by a constructor gets its array
                // here.
                if(_controllerIds == null)
                    CalcControllerIdsArray();
                return _controllerIds;
            }
        }


        public string GameName { get; set; }
        public string ConfigName { get; set; }

        /// <summary>
        /// Same text as ExternalDevice.ExternalDeviceId but guarded against a null device; a GIMX
        /// device on port com3 gives GIMXCOM3, and NotSelected gives empty.
        /// </summary>
        public string ExternalDeviceId
        {
            get
            {
                if (ExternalDevice == null)
                    return "";

                switch (ExternalDevice.DeviceType)
                {
                    case reWASDCommon.Enums.ExternalDeviceType.Bluetooth:
                        return "Bluetooth";
                    case reWASDCommon.Enums.ExternalDeviceType.GIMX:
                        return "GIMX" + ExternalDevice.SerialPort.ToUpper();
                }
                return "";
            }
        }


        /// <summary>
        /// Placeholders: a NotSelected device, which CopyToModel treats as dummy, a client flagged
        /// Dummy, and an auth gamepad with empty ID and Unknown type.
        /// </summary>
        public ExternalDeviceRelation()
        {
            _externalDevice = new ExternalDevice { DeviceType = ExternalDeviceType.NotSelected };
            _externalClient = new ExternalClient { Dummy = true };
            _authGamepad = new GamepadAuth("", "", reWASDCommon.Enums.ControllerTypeEnum.Unknown);
        }

        public ExternalDeviceRelation(string controllerId, string controllerDescription, 
                                      string gameName, string configName, ExternalDevice externalDevice, 
                                      ExternalClient externalClient, GamepadAuth authGamepad)
        {
            ControllerId = controllerId;
            ControllerDescription = controllerDescription;
            GameName = gameName;
            ConfigName = configName;
            // ExternalDevice.Clone builds a new device, so later edits here don't touch the
            // caller's instance.
            ExternalDevice = externalDevice.Clone();

            if(externalClient != null)
                ExternalClient = externalClient.Clone();
            else
            {
                // Placeholders go straight into the fields, so no PropertyChanged is raised for
                // them.
                _externalClient = new ExternalClient { Dummy = true };
            }
            if(authGamepad != null)
                AuthGamepad = authGamepad.Clone();
            else
            {
                _authGamepad = new GamepadAuth("", "", reWASDCommon.Enums.ControllerTypeEnum.Unknown);
            }
        }

        public bool CopyFromModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelation model)
        {
            if (model == null)
                return false;

            // Rejects dummy or incomplete records before anything is written, so on false this
            // relation keeps its old values.
            if ((model.IsExternalDeviceDummy == true) ||
                (String.IsNullOrEmpty(model.ControllerId)) ||
                (String.IsNullOrEmpty(model.GameName)) ||
                (String.IsNullOrEmpty(model.ConfigName)))
                return false;


            ControllerId = model.ControllerId;
            // Rebuilds the cache right after the new ID string, since the lazy getter won't
            // replace an array that is already there.
            CalcControllerIdsArray();
            ControllerDescription = model.ControllerDescription;
            GameName = model.GameName;
            ConfigName = model.ConfigName;

            ExternalDevice.DeviceType = model.ExternalDeviceType;
            ExternalDevice.SerialPort = model.ExternalDeviceSerialPort;
            ExternalDevice.Alias = model.ExternalDeviceAlias;


            ExternalClient.MacAddress = model.ExternalClientMacAddress;
            ExternalClient.Alias = model.ExternalClientAlias;
            ExternalClient.ConsoleType = model.ExternalClientConsoleType;
            // A nonzero MAC marks the client as real; a zero MAC leaves Dummy as it was.
            if(ExternalClient.MacAddress != 0)
                ExternalClient.Dummy = false;

            AuthGamepad.ID = model.AuthId;
            AuthGamepad.ControllerType = model.AuthType;
            AuthGamepad.DisplayName = model.AuthDescription;
            return true;
        }

        public bool CopyToModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelation model)
        {
            if (model == null)
                return false;

            // Same completeness rules as CopyFromModel, with the device test done through IsDummy
            // (DeviceType NotSelected); on false the model is left unmodified.
            if((ExternalDevice.IsDummy) ||
                (String.IsNullOrEmpty(ControllerId)) ||
                (String.IsNullOrEmpty(GameName)) ||
                (String.IsNullOrEmpty(ConfigName)))
            return false;


            model.ControllerId = ControllerId;
            model.ControllerDescription = ControllerDescription;
            model.GameName = GameName;
            model.ConfigName = ConfigName;

            model.ExternalDeviceType = ExternalDevice.DeviceType;
            model.ExternalDeviceSerialPort = ExternalDevice.SerialPort;
            model.ExternalDeviceAlias = ExternalDevice.Alias;


            model.ExternalClientMacAddress = ExternalClient.MacAddress;
            model.ExternalClientAlias = ExternalClient.Alias;
            model.ExternalClientConsoleType = ExternalClient.ConsoleType;

            model.AuthId = AuthGamepad.ID;
            model.AuthType = AuthGamepad.ControllerType;
            model.AuthDescription = AuthGamepad.DisplayName;

            return true;

        }

        private void CalcControllerIdsArray()
        {
            // Example: "12; 34,56" splits into "12", "", "34", "56"; the empty token is dropped,
            // giving {12, 34, 56}. Each remaining token must parse as a UInt64, or
            // Convert.ToUInt64 throws.
            char[] trimChars = {';', ' ', ',', '.', ':', '\t'}; 
            var test = ControllerId.Split(trimChars);
            List<string> lst = test.Where(x => !string.IsNullOrEmpty(x)).ToList();
            
            _controllerIds = lst.Select(item => Convert.ToUInt64(item)).ToArray();
        }


        /// <summary>
        /// The ID cache is not copied; the clone parses its own on the first read of ControllerIds.
        /// </summary>
        public ExternalDeviceRelation Clone()
        {
            return new ExternalDeviceRelation()
            {
                ControllerId = this.ControllerId,
                ControllerDescription = this.ControllerDescription,
                GameName = this.GameName,
                ConfigName = this.ConfigName,

                ExternalDevice = ExternalDevice.Clone(),
                ExternalClient = ExternalClient.Clone(),
                AuthGamepad = AuthGamepad.Clone()
            };
        }



        /// <summary>
        /// ControllerDescription is not compared, and the device comparison ignores Alias, as
        /// ExternalDevice.Equals does.
        /// </summary>
        public bool Equals(ExternalDeviceRelation other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            bool bRet = (ControllerId == other.ControllerId) &&
                        (GameName == other.GameName) &&
                        (ConfigName == other.ConfigName) &&
                        ExternalDevice.Equals(other.ExternalDevice) &&
                        ExternalClient.Equals(other.ExternalClient) &&
                        AuthGamepad.Equals(other.AuthGamepad);
            return bRet;
        }
        /// <summary>
        /// Clears values inside the existing device, client and auth objects rather than replacing
        /// them, and leaves the client's Dummy flag as it is.
        /// </summary>
        public void Reset()
        {
            GameName = "";
            ConfigName = "";
            ControllerId = "";
            _controllerIds = null;

            ExternalDevice.DeviceType = reWASDCommon.Enums.ExternalDeviceType.NotSelected;
            ExternalDevice.SerialPort = "";
            ExternalDevice.Alias = "";

            ExternalClient.MacAddress = 0;
            ExternalClient.ConsoleType = reWASDCommon.Enums.ConsoleType.Unknown;
            ExternalClient.Alias = "";

            AuthGamepad.ID = "";
            AuthGamepad.ControllerType = reWASDCommon.Enums.ControllerTypeEnum.Unknown;
            AuthGamepad.DisplayName = "";
        }

        /// <summary>
        /// After the base cleanup, drops the device and client references; the auth gamepad
        /// reference is kept.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _externalDevice = null;
            _externalClient = null;
        }
    }

    public class ExternalDeviceRelationsCollection : ObservableCollection<ExternalDeviceRelation>
    {
        public ExternalDeviceRelationsCollection() : base(){}
        public ExternalDeviceRelationsCollection(ObservableCollection<ExternalDeviceRelation> collection) : base(collection) {}

        public void CopyFromModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsCollection model)
        {
            foreach (var item in model)
            {
                // Skips entries with no device type or a missing ID, game or config before
                // building a relation; CopyFromModel then also rejects entries whose device is
                // flagged dummy.
                if ((item.ExternalDeviceType == reWASDCommon.Enums.ExternalDeviceType.NotSelected) ||
                    (string.IsNullOrEmpty(item.ControllerId)) ||
                    (string.IsNullOrEmpty(item.GameName)) ||
                    (string.IsNullOrEmpty(item.ConfigName)))
                    continue;

                var relation = new ExternalDeviceRelation();
                if (relation.CopyFromModel(item))
                {
                    // Appends; the collection is not cleared first, so relations already present
                    // stay.
                    this.Add(relation);
                }

            }
        }

        public void CopyToModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsCollection model)
        {
            foreach (var item in this)
            {
                var relation = new XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelation();
                // Only relations that pass CopyToModel's check reach the model, so one with a
                // NotSelected device is left out without notice.
                if (item.CopyToModel(relation))
                {
                    model.Add(relation);
                }
            }
        }

        /// <summary>
        /// Plain method, not an IDisposable implementation: disposes every relation, then empties
        /// the collection.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in this)
            {
                item.Dispose();
            } 
            this.Clear();
        }
    }

}
