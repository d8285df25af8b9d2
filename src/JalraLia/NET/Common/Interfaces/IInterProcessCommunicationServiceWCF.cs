/*
 * Base WCF contract of the helper processes: a client pings to learn whether the helper's pipe
 * answers.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.Interfaces
{
    [ServiceContract]
    public interface IInterProcessCommunicationServiceWCF
    {
        [OperationContract]
        bool Ping();

        [OperationContract]
        Task<bool> PingAsyncZ();
    }
}
