/*
 * Pairs a settable inited flag with an awaitable that returns a bool.
 */
using System.Threading.Tasks;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IServiceInitedAwaitable
    {
        bool IsServiceInited { get; set; }

        Task<bool> WaitForServiceInited();
    }
}
