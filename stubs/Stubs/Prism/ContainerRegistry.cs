// Stand-in for Prism.Ioc's container registry (see PrismApplication.cs).
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
    }

    internal class ContainerRegistry : IContainerRegistry
    {
    }
}
