/*
 * Lets an object hand out, and accept, the AdminOperationsDecider it works with.
 */
using XBEliteWPF.Utils;

namespace XBEliteWPF.Infrastructure
{
    public interface IAdminOperationsDeciderContainer
    {
        AdminOperationsDecider AdminOperationsDecider { get; set; }
    }
}
