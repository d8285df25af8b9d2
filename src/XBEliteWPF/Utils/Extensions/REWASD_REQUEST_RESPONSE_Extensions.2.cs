/*
 * Converts driver request and response structs to and from raw bytes. Each FillWithBytes copies a
 * fixed-length leading part into a zeroed buffer of the marshalled size and marshals it. Any
 * nested state or profile is then rebuilt from the bytes after that part. Each GetBytes takes a
 * fixed-length prefix of the marshalled request and appends the nested part serialized for the
 * given controller type or types.
 */
using System.Linq;
using System.Runtime.InteropServices;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions;

public static class REWASD_REQUEST_RESPONSE_Extensions
{
    public static REWASD_GET_CONTROLLER_STATE_RESPONSE FillWithBytes(
        this REWASD_GET_CONTROLLER_STATE_RESPONSE instance, byte[] bytes)
    {
        // The first 48 bytes are the response header, and the 128-byte state follows. The input
        // must have at least 48 bytes, or Array.Copy throws.
        var size = 48;

        var stateResponseBytes = new byte[Marshal.SizeOf<REWASD_GET_CONTROLLER_STATE_RESPONSE>()];
        System.Array.Copy(bytes, stateResponseBytes, size);

        var tempInstance = XBUtils.ByteArrayToStructure<REWASD_GET_CONTROLLER_STATE_RESPONSE>(stateResponseBytes);
        tempInstance.State = new REWASD_CONTROLLER_STATE();
        // Only the 128 bytes after the header reach the state union.
        tempInstance.State.FillWithBytes(bytes.Skip(size).Take(128).ToArray());
        return tempInstance;
    }

    public static REWASD_GET_PROFILE_RESPONSE FillWithBytes(
        this REWASD_GET_PROFILE_RESPONSE instance, byte[] bytes)
    {
        // 4 + 8 + 4 = 16 header bytes, and every byte after them is handed to the profile.
        var size = sizeof(int) + sizeof(ulong) + sizeof(int);

        var stateResponseBytes = new byte[Marshal.SizeOf<REWASD_GET_PROFILE_RESPONSE>()];
        System.Array.Copy(bytes, stateResponseBytes, size);

        var tempInstance = XBUtils.ByteArrayToStructure<REWASD_GET_PROFILE_RESPONSE>(stateResponseBytes);
        tempInstance.Profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
        // The result is assigned back because the profile's FillWithBytes returns a new instance
        // instead of changing the blank one.
        tempInstance.Profile = tempInstance.Profile.FillWithBytes(bytes.Skip(size).ToArray());
        return tempInstance;
    }

    public static REWASD_GET_PROFILE_STATE_RESPONSE FillWithBytes(
        this REWASD_GET_PROFILE_STATE_RESPONSE instance, byte[] bytes)
    {
        // The first 75752 bytes are marshalled directly, with no nested part rebuilt afterwards.
        var size = 75752;

        var stateResponseBytes = new byte[Marshal.SizeOf<REWASD_GET_PROFILE_STATE_RESPONSE>()];
        System.Array.Copy(bytes, stateResponseBytes, size);

        var tempInstance = XBUtils.ByteArrayToStructure<REWASD_GET_PROFILE_STATE_RESPONSE>(stateResponseBytes);
        return tempInstance;
    }

    public static byte[] GetBytes(
        this REWASD_ADD_PROFILE_REQUEST instance, ControllerTypeEnum[] controllerTypes)
    {
        // Get the REWASD_ADD_PROFILE_REQUEST part of the byte array
        var rezPart1 = XBUtils.ObjectToByteArray(instance);
        // Only the first 16 marshalled bytes are kept. The profile is appended in its own
        // serialized form, with one controller type per remap entry.
        rezPart1 = rezPart1.Take(16).ToArray();

        // Get the REWASD_CONTROLLER_PROFILE part of the byte array 
        var rezPart2 = instance.Profile.GetBytes(controllerTypes);

        // Combine both
        var rez = new byte[rezPart2.Length + rezPart1.Length];
        System.Buffer.BlockCopy(rezPart1, 0, rez, 0, rezPart1.Length);
        System.Buffer.BlockCopy(rezPart2, 0, rez, rezPart1.Length, rezPart2.Length);
        return rez;
    }

    public static byte[] GetBytes(
        this REWASD_SET_CONTROLLER_STATE_REQUEST instance, uint type)
    {
        var rez = XBUtils.ObjectToByteArray(instance);
        // The first 28 marshalled bytes are followed by the 128-byte state serialized for the
        // given type, giving 156 bytes in total.
        var tempArray = rez.Take(28).ToArray();

        var subBytes = instance.State.GetBytes(type);

        return tempArray.Concat(subBytes).ToArray();
    }
}
