/*
 * Stand-in for the mapping service's command handling (the service and its driver are a host not
 * in this project). Each request (REWASD_REQUEST_HEADER: size, command 0-26 of
 * JalraLiaReWASDService) is answered from StandInState with the product's protocol structs; a
 * reply is exactly as long as its REWASD_RESPONSE_HEADER.Size says; structs go to and from bytes
 * through the product's own XBUtils and REWASD_CONTROLLER_STATE_Extensions. A command it cannot carry out
 * is answered with a header alone and a Win32 error status: an unknown profile, controller or
 * device ERROR_FILE_NOT_FOUND, a full profile table ERROR_BUSY, a command the client never sends
 * ERROR_INVALID_FUNCTION. The licence command is always refused (ERROR_ACCESS_DENIED): the
 * stand-in holds no licence and grants no file access.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.XBEliteService;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using static BelsaZo.JalraLiaReWASDService;

namespace ServiceStandIn
{
    public class Commands
    {
        private const int HEADER = 8;

        /// <summary>ADD_PROFILE and GET_PROFILE carry 16 bytes before the profile.</summary>
        private const int PROFILE_HEAD = ServiceStructSizes.REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE;

        private readonly StandInState _state;

        public Commands(StandInState state)
        {
            _state = state;
        }

        /// <summary>
        /// How many bytes the request of this command holds, header included: the client sends a
        /// profile with its 16-byte head; every other request is as long as its header says.
        /// </summary>
        public static int RequestLength(uint command, uint headerSize)
        {
            switch (command)
            {
                case REWASD_COMMAND_ADD_PROFILE:
                    return ServiceStructSizes.REWASD_ADD_PROFILE_REQUEST_SIZE;
                default:
                    return (int)Math.Max(HEADER, headerSize);
            }
        }

        public byte[] Handle(byte[] request)
        {
            uint command = BitConverter.ToUInt32(request, 4);
            lock (_state.Lock)
            {
                switch (command)
                {
                    case REWASD_COMMAND_GET_VERSION:
                        return Reply(REWASD_GET_VERSION_RESPONSE.CreateBlankInstance(), ServiceStructSizes.REWASD_GET_VERSION_RESPONSE_SIZE);
                    case REWASD_COMMAND_GET_PROFILE_INFO:
                        return GetProfileInfo();
                    case REWASD_COMMAND_GET_PROFILE:
                        return GetProfile(Read<REWASD_GET_PROFILE_REQUEST>(request).ProfileId);
                    case REWASD_COMMAND_ADD_PROFILE:
                        return AddProfile(request);
                    case REWASD_COMMAND_DEL_PROFILES:
                        return DeleteProfiles(request);
                    case REWASD_COMMAND_GET_PROFILE_STATE:
                        return GetProfileState(Read<REWASD_GET_PROFILE_STATE_REQUEST>(request).ProfileId);
                    case REWASD_COMMAND_SET_PROFILE_STATE:
                        return SetProfileState(request);
                    case REWASD_COMMAND_GET_CONTROLLER_LIST:
                        return GetControllerList();
                    case REWASD_COMMAND_GET_CONTROLLER_STATE:
                        return GetControllerState(Read<REWASD_GET_CONTROLLER_STATE_REQUEST>(request));
                    case REWASD_COMMAND_SET_CONTROLLER_STATE:
                        return SetControllerState(request);
                    case REWASD_COMMAND_SET_CONTROLLER_OPTIONS:
                        return SetControllerOptions(Read<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>(request));
                    case REWASD_COMMAND_SET_VIBRATION:
                        return SetVibration(Read<REWASD_SET_VIBRATION_REQUEST>(request));
                    case REWASD_COMMAND_SET_LED:
                        return SetLed(Read<REWASD_SET_LED_REQUEST>(request));
                    case REWASD_COMMAND_SET_ADAPTIVE_TRIGGERS:
                        var triggers = Read<REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST>(request);
                        return _state.FindController(triggers.Id, triggers.Type) == null ? Error(Win32Error.ERROR_FILE_NOT_FOUND) : Success();
                    case REWASD_COMMAND_LICENSE_CONTROL:
                        return Error(Win32Error.ERROR_ACCESS_DENIED);
                    case REWASD_COMMAND_RESTART_BLUETOOTH:
                        return _state.Radios.Count == 0 ? Error(Win32Error.ERROR_NOT_READY) : Success();
                    case REWASD_COMMAND_GET_RADIO_INFO:
                        return GetRadioInfo();
                    case REWASD_COMMAND_BLUETOOTH_SCAN:
                        return BluetoothScan(Read<REWASD_BLUETOOTH_SCAN_REQUEST>(request).Flags);
                    case REWASD_COMMAND_UNPAIR_CONTROLLER:
                        return UnpairController(Read<REWASD_UNPAIR_CONTROLLER_REQUEST>(request).RemoteBthAddr);
                    case REWASD_COMMAND_ADD_ENGINE_CONTROLLER:
                        return AddEngineController(Read<REWASD_ADD_ENGINE_CONTROLLER_REQUEST>(request).Id);
                    default:
                        return Error(Win32Error.ERROR_INVALID_FUNCTION);
                }
            }
        }

        #region Profiles

        private byte[] GetProfileInfo()
        {
            var response = REWASD_GET_PROFILE_INFO_RESPONSE.CreateBlankInstance();
            int count = 0;
            foreach (var profile in _state.Profiles.Values)
                response.Info[count++].ProfileId = profile.Id;
            return Reply(response, HEADER + count * ServiceStructSizes.REWASD_CONTROLLER_PROFILE_INFO_SIZE);
        }

        private byte[] GetProfile(ushort profileId)
        {
            if (!_state.Profiles.TryGetValue(profileId, out var profile))
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            var head = REWASD_GET_PROFILE_RESPONSE.CreateBlankInstance();
            head.ProfileId = profile.Id;
            head.Enabled = profile.Enabled;
            head.SessionId = profile.SessionId;
            byte[] reply = Reply(head, ServiceStructSizes.REWASD_GET_PROFILE_RESPONSE_SIZE);
            Buffer.BlockCopy(profile.Profile, 0, reply, PROFILE_HEAD, profile.Profile.Length);
            return reply;
        }

        /// <summary>
        /// The profile gets the lowest free id (REWASD_MAX_PROFILE_ID_BITS wide) and a new session;
        /// with REWASD_ADD_PROFILE_FLAG_DELETE_OLD the profile OldProfileId names is dropped. A new
        /// profile is disabled until SET_PROFILE_STATE enables it.
        /// </summary>
        private byte[] AddProfile(byte[] request)
        {
            ushort oldProfileId = BitConverter.ToUInt16(request, HEADER);
            ushort flags = BitConverter.ToUInt16(request, HEADER + 2);
            ushort id = 1;
            while (_state.Profiles.ContainsKey(id))
                id++;
            if (id >= REWASD_MAX_PROFILES)
                return Error(Win32Error.ERROR_BUSY);

            if ((flags & REWASD_ADD_PROFILE_FLAG_DELETE_OLD) != 0)
                _state.Profiles.Remove(oldProfileId);
            var profile = new StandInState.HeldProfile
            {
                Id = id,
                SessionId = ++_state.LastSessionId,
                Profile = request.Skip(PROFILE_HEAD).Take(ServiceStructSizes.REWASD_CONTROLLER_PROFILE_SIZE).ToArray()
            };
            _state.Profiles[id] = profile;

            var response = REWASD_ADD_PROFILE_RESPONSE.CreateBlankInstance();
            response.ProfileId = profile.Id;
            response.SessionId = profile.SessionId;
            return Reply(response, ServiceStructSizes.REWASD_ADD_PROFILE_RESPONSE_SIZE);
        }

        /// <summary>A request with no ids (its header alone) deletes every profile.</summary>
        private byte[] DeleteProfiles(byte[] request)
        {
            if (request.Length == HEADER)
            {
                _state.Profiles.Clear();
                return Success();
            }
            bool allFound = true;
            for (int offset = HEADER; offset + 2 <= request.Length; offset += 2)
            {
                ushort id = BitConverter.ToUInt16(request, offset);
                if (id != 0)
                    allFound &= _state.Profiles.Remove(id);
            }
            return allFound ? Success() : Error(Win32Error.ERROR_FILE_NOT_FOUND);
        }

        private byte[] GetProfileState(ushort profileId)
        {
            if (!_state.Profiles.TryGetValue(profileId, out var profile))
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            var response = REWASD_GET_PROFILE_STATE_RESPONSE.CreateBlankInstance();
            response.Enabled = profile.Enabled;
            response.VirtualType = BitConverter.ToUInt32(profile.Profile, ProfileOffset(nameof(REWASD_CONTROLLER_PROFILE.VirtualType)));
            response.GuiContext = BitConverter.ToUInt64(profile.Profile, ProfileOffset(nameof(REWASD_CONTROLLER_PROFILE.GuiContext)));
            response.GuiContextExtended = BitConverter.ToUInt32(profile.Profile, ProfileOffset(nameof(REWASD_CONTROLLER_PROFILE.GuiContextExtended)));
            int typeOffset = ProfileOffset(nameof(REWASD_CONTROLLER_PROFILE.Type));
            int idOffset = ProfileOffset(nameof(REWASD_CONTROLLER_PROFILE.Id));
            for (int i = 0; i < REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT; i++)
            {
                response.Type[i] = BitConverter.ToUInt32(profile.Profile, typeOffset + i * sizeof(uint));
                response.Id[i] = BitConverter.ToUInt64(profile.Profile, idOffset + i * sizeof(ulong));
            }
            return Reply(response, ServiceStructSizes.REWASD_GET_PROFILE_STATE_RESPONSE_SIZE);
        }

        /// <summary>Each entry switches its profile on or off (REWASD_SET_PROFILE_INFO_ENABLED).</summary>
        private byte[] SetProfileState(byte[] request)
        {
            bool allFound = true;
            for (int offset = HEADER; offset + ServiceStructSizes.REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE <= request.Length;
                 offset += ServiceStructSizes.REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE)
            {
                var info = Read<REWASD_SET_PROFILE_INFO>(request, offset);
                if (_state.Profiles.TryGetValue(info.ProfileId, out var profile))
                    profile.Enabled = (info.Flags & REWASD_SET_PROFILE_INFO_ENABLED) != 0;
                else
                    allFound = false;
            }
            return allFound ? Success() : Error(Win32Error.ERROR_FILE_NOT_FOUND);
        }

        /// <summary>Where a field of the profile's header part sits in the profile's wire bytes.</summary>
        private static int ProfileOffset(string field)
        {
            return Marshal.OffsetOf<REWASD_CONTROLLER_PROFILE>(field).ToInt32();
        }

        #endregion

        #region Controllers

        private byte[] GetControllerList()
        {
            var response = REWASD_GET_CONTROLLER_LIST_RESPONSE.CreateBlankInstance();
            int count = Math.Min(_state.Controllers.Count, REWASD_MAX_CONTROLLERS_IN_SERVICE);
            for (int i = 0; i < count; i++)
                response.Controller[i] = _state.Controllers[i].Info;
            return Reply(response, HEADER + count * ServiceStructSizes.REWASD_CONTROLLER_INFO_SIZE);
        }

        private byte[] GetControllerState(REWASD_GET_CONTROLLER_STATE_REQUEST request)
        {
            var controller = _state.FindController(request.Id, request.Type);
            if (controller == null)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            byte[] reply = Reply(REWASD_GET_CONTROLLER_STATE_RESPONSE.CreateBlankInstance(), ServiceStructSizes.REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE);
            byte[] state = controller.State.GetBytes(controller.Info.Type);
            Buffer.BlockCopy(state, 0, reply, ServiceStructSizes.REWASD_GET_CONTROLLER_STATE_RESPONSE_without_union_SIZE, state.Length);
            return reply;
        }

        /// <summary>The state block is read into every view; GET_CONTROLLER_STATE hands back the one the type names.</summary>
        private byte[] SetControllerState(byte[] request)
        {
            var head = Read<REWASD_SET_CONTROLLER_STATE_REQUEST>(request.Take(ServiceStructSizes.REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE).ToArray());
            var controller = _state.FindController(head.Id, head.Type);
            if (controller == null)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            controller.State.FillWithBytes(request.Skip(ServiceStructSizes.REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE).ToArray());
            return Success();
        }

        /// <summary>Powering a controller down disconnects it; other options are taken as they come.</summary>
        private byte[] SetControllerOptions(REWASD_SET_CONTROLLER_OPTIONS_REQUEST request)
        {
            var controller = _state.FindController(request.Id, request.Type);
            if (controller == null)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            if ((request.Flags & REWASD_SET_CONTROLLER_OPTIONS_POWER_DOWN) != 0)
                _state.Controllers.Remove(controller);
            return Success();
        }

        private byte[] SetVibration(REWASD_SET_VIBRATION_REQUEST request)
        {
            var controller = _state.FindController(request.Id, request.Type);
            if (controller == null)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            controller.State.Gamepad.LeftMotor = request.LeftMotor;
            controller.State.Gamepad.RightMotor = request.RightMotor;
            controller.State.Gamepad.LeftTriggerMotor = request.LeftTriggerMotor;
            controller.State.Gamepad.RightTriggerMotor = request.RightTriggerMotor;
            return Success();
        }

        private byte[] SetLed(REWASD_SET_LED_REQUEST request)
        {
            var controller = _state.FindController(request.Id, request.Type);
            if (controller == null)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            if ((request.Flags & REWASD_SET_LED_FLAG_NORMAL) != 0)
            {
                controller.State.Gamepad.RedLed = request.Red;
                controller.State.Gamepad.GreenLed = request.Green;
                controller.State.Gamepad.BlueLed = request.Blue;
            }
            if ((request.Flags & REWASD_SET_LED_FLAG_USER) != 0)
                controller.State.Gamepad.UserLeds = request.UserLeds;
            return Success();
        }

        /// <summary>An engine controller is a virtual gamepad the engine feeds with SET_CONTROLLER_STATE.</summary>
        private byte[] AddEngineController(ulong id)
        {
            if (_state.FindController(id, REWASD_CONTROLLER_TYPE_ENGINE_GAMEPAD) == null)
                _state.Controllers.Add(StandInState.NewController(id, REWASD_CONTROLLER_TYPE_ENGINE_GAMEPAD, REWASD_CONTROLLER_CONNECTION_TYPE_VIRTUAL));
            return Reply(REWASD_ADD_ENGINE_CONTROLLER_RESPONSE.CreateBlankInstance(), ServiceStructSizes.REWASD_ADD_ENGINE_CONTROLLER_RESPONSE_SIZE);
        }

        #endregion

        #region Bluetooth

        private byte[] GetRadioInfo()
        {
            var response = REWASD_GET_RADIO_INFO_RESPONSE.CreateBlankInstance();
            int count = Math.Min(_state.Radios.Count, REWASD_MAX_RADIOS);
            for (int i = 0; i < count; i++)
                response.Info[i] = _state.Radios[i];
            return Reply(response, HEADER + count * ServiceStructSizes.REWASD_RADIO_INFO_SIZE);
        }

        /// <summary>With REWASD_BLUETOOTH_SCAN_FLAG_NEW only the devices not paired are listed.</summary>
        private byte[] BluetoothScan(uint flags)
        {
            if (_state.Radios.Count == 0)
                return Error(Win32Error.ERROR_NOT_READY);
            var found = _state.BluetoothDevices
                .Where(d => (flags & REWASD_BLUETOOTH_SCAN_FLAG_NEW) == 0 || !d.Paired)
                .Take(REWASD_MAX_BLUETOOTH_DEVICES).ToList();
            var response = REWASD_BLUETOOTH_SCAN_RESPONSE.CreateBlankInstance();
            for (int i = 0; i < found.Count; i++)
                response.Info[i] = found[i];
            return Reply(response, HEADER + found.Count * ServiceStructSizes.REWASD_BLUETOOTH_DEVICE_INFO_SIZE);
        }

        private byte[] UnpairController(ulong address)
        {
            int index = _state.BluetoothDevices.FindIndex(d => d.Address == address && d.Paired);
            if (index < 0)
                return Error(Win32Error.ERROR_FILE_NOT_FOUND);
            var device = _state.BluetoothDevices[index];
            device.Paired = false;
            _state.BluetoothDevices[index] = device;
            return Success();
        }

        #endregion

        #region Bytes

        private static byte[] Success()
        {
            return Error(Win32Error.ERROR_SUCCESS);
        }

        private static byte[] Error(Win32Error status)
        {
            var reply = new byte[HEADER];
            BitConverter.GetBytes((uint)HEADER).CopyTo(reply, 0);
            BitConverter.GetBytes((uint)status).CopyTo(reply, 4);
            return reply;
        }

        /// <summary>The response struct's first size bytes, its header stating that size and success.</summary>
        private static byte[] Reply<T>(T response, int size)
        {
            byte[] reply = response.ObjectToByteArray(size);
            BitConverter.GetBytes((uint)size).CopyTo(reply, 0);
            BitConverter.GetBytes((uint)Win32Error.ERROR_SUCCESS).CopyTo(reply, 4);
            return reply;
        }

        /// <summary>The struct at offset; bytes the request lacks read as zeros.</summary>
        private static T Read<T>(byte[] bytes, int offset = 0)
        {
            return bytes.Skip(offset).ToArray().ByteArrayToStructure<T>();
        }

        #endregion
    }
}
