/*
 * Accepts a hidden service command together with a 16-bit profile id.
 */
using reWASDCommon.Enums;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IEventProcessor
    {
        void ProcessHiddenServiceCommand(ushort profileID, RewasdHiddenServiceCommand rewasdHiddenServiceCommand);
    }
}
