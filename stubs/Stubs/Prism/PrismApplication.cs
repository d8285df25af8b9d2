// Stand-in for Prism (Prism.Unity's PrismApplication and Prism.Ioc's container), which no registry
// here serves. It holds only what the program calls: an Application that lets the subclass register
// its services in a small container (ContainerRegistry.cs), which builds and hands them out through
// Container, and then creates and shows the shell window.
using System.Windows;
using Prism.Ioc;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        private readonly ContainerRegistry _container = new ContainerRegistry();

        public IContainerProvider Container => _container;

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            RegisterTypes(_container);
            Window shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
                shell.Show();
            }
        }
    }
}
