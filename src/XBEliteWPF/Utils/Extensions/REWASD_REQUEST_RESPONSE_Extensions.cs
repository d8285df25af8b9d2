/*
 * Turns raw driver replies into structures and requests into byte arrays by splitting each message
 * into a fixed-size header and a nested part. For a reply, the header bytes are copied into a
 * zeroed buffer sized to the marshalled struct and turned into the struct; the nested state or
 * profile is then filled from the remaining bytes by its own FillWithBytes. For a request, the
 * struct is serialized, cut to its header prefix, and the nested part's own GetBytes output is
 * appended.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using BelsaZo;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions
{
	public static class REWASD_REQUEST_RESPONSE_Extensions
    {
        public static REWASD_GET_CONTROLLER_STATE_RESPONSE FillWithBytes(this REWASD_GET_CONTROLLER_STATE_RESPONSE instance, byte[] bytes)
        {
            // The buffer is sized to the marshalled struct, but only the first 56 bytes come from
            // the reply, so any bytes past them stay zero; a reply shorter than 56 bytes makes
            // Array.Copy throw.
            byte[] requestBytes = new byte[Marshal.SizeOf<REWASD_GET_CONTROLLER_STATE_RESPONSE>()];
            Array.Copy(bytes, requestBytes, 56);

            var result = XBUtilModel.XBUtils.ByteArrayToStructure<REWASD_GET_CONTROLLER_STATE_RESPONSE>(requestBytes);
            result.State = new REWASD_CONTROLLER_STATE();
            // State is rebuilt from the next 128 bytes; if the reply is shorter, Take passes on
            // fewer bytes.
            result.State.FillWithBytes(bytes.Skip(56).Take(128).ToArray());

            return result;
        }

        public static REWASD_GET_PROFILE_RESPONSE FillWithBytes(this ref REWASD_GET_PROFILE_RESPONSE instance, byte[] bytes)
        {
            int rewasdSizeOfRealStruct = 16;
            byte[] requestBytes = new byte[Marshal.SizeOf<REWASD_GET_PROFILE_RESPONSE>()];
            // A 16-byte header; every byte after it goes to the profile, so its length is set by
            // the reply.
            Array.Copy(bytes, requestBytes, rewasdSizeOfRealStruct);

            var result = XBUtilModel.XBUtils.ByteArrayToStructure<REWASD_GET_PROFILE_RESPONSE>(requestBytes);
            result.Profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            result.Profile = result.Profile.FillWithBytes(bytes.Skip(rewasdSizeOfRealStruct).ToArray());
            return result;
        }

        public static REWASD_GET_PROFILE_STATE_RESPONSE FillWithBytes(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance, byte[] bytes)
        {
            int rewasdSizeOfRealStruct = 75792;
            byte[] requestBytes = new byte[Marshal.SizeOf<REWASD_GET_PROFILE_STATE_RESPONSE>()];
            // Needs both the reply and the marshalled struct to be at least 75792 bytes long, or
            // Array.Copy throws.
            Array.Copy(bytes, requestBytes, rewasdSizeOfRealStruct);

            return XBUtilModel.XBUtils.ByteArrayToStructure<REWASD_GET_PROFILE_STATE_RESPONSE>(requestBytes);
        }

		public static byte[] GetBytes(this ref REWASD_ADD_PROFILE_REQUEST instance, ControllerType[] controllerTypes)
		{
			// The result is 16 header bytes followed by the profile encoded for the given
			// controller types, so its length is 16 plus the profile's byte count.
			var generatedBytes = XBUtilModel.XBUtils.ObjectToByteArray(instance);
			generatedBytes = generatedBytes.Take(16).ToArray();
			var newBuf = instance.Profile.GetBytes(controllerTypes);
			byte[] result = new byte[newBuf.Length + generatedBytes.Length];
			Buffer.BlockCopy(generatedBytes, 0, result, 0, generatedBytes.Length);
			Buffer.BlockCopy(newBuf, 0, result, generatedBytes.Length, newBuf.Length);

			return result;
		}

		public static byte[] GetBytes(this ref REWASD_SET_CONTROLLER_STATE_REQUEST instance, uint type)
        {
            // Same layout as the add-profile request, but with a 28-byte header followed by the
            // state encoded for the given type.
            byte[] bytes1 = XBUtils.ObjectToByteArray(instance).Take(28).ToArray();
            byte[] bytes2 = instance.State.GetBytes(type);

            return bytes1.Concat(bytes2).ToArray();
        }
    }
}
