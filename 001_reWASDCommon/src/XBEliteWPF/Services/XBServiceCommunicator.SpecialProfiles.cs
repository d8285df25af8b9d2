using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.XBEliteService;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Services
{
    /// <summary>
    /// The communicator the program created (the profile compiler reaches it as Instance), and the
    /// removal of the special profiles: those whose second flag byte marks them special
    /// (IsSpecialProfilePresent), which the compiler drops before it applies a config.
    /// </summary>
    public partial class XBServiceCommunicator
    {
        public static XBServiceCommunicator Instance { get; private set; }

        /// <summary>
        /// Lists the service's profiles, reads each one, and deletes the special ones in one
        /// request. Nothing is sent when the list is invalid or holds no special profile.
        /// </summary>
        public async Task DeleteSpecialProfiles()
        {
            await WaitForCommunicatorInited();
            var specialProfileIds = new List<ushort>();

            var responseProfileList = await GetProfileInfo();
            if (!responseProfileList.IsResponseValid || responseProfileList.ServiceResponse.Header.Status != 0 || responseProfileList.ServiceResponse.Header.Size == 0)
                return;

            var itemSize = (uint)ServiceStructSizes.REWASD_CONTROLLER_PROFILE_INFO_SIZE;
            var dataSize = responseProfileList.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
            if (dataSize % itemSize != 0)
            {
                Tracer.TraceWrite($"XBServiceCommunicator: DeleteSpecialProfiles: " +
                                  $"List of profiles is invalid. DataSize {dataSize} ItemSize {itemSize}");
                return;
            }

            var numProfiles = dataSize / itemSize;
            for (int i = 0; i < numProfiles && i < responseProfileList.ServiceResponse.Info.Length; i++)
            {
                var responseProfile = await GetProfile(responseProfileList.ServiceResponse.Info[i].ProfileId);
                if (responseProfile.IsResponseValid && responseProfile.ServiceResponse.Profile.IsSpecialProfilePresent())
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: DeleteSpecialProfiles: delete ServiceProfileId 0x{responseProfile.ServiceResponse.ProfileId:X}");
                    specialProfileIds.Add(responseProfile.ServiceResponse.ProfileId);
                }
            }

            if (specialProfileIds.Count > 0)
                await DeleteProfiles(specialProfileIds.ToArray());
        }
    }
}
