// Stand-in for CoreWCF (the server side of WCF on ASP.NET Core), which no registry here serves. It
// holds the members the helper process calls to host its service on a named pipe: the bindings,
// behaviours and attributes, and hosting calls that record the service and its endpoints. It carries
// no WCF transport of its own, so a client reaches the service only on Windows with the real CoreWCF.
using System;
using System.Collections.Generic;
using CoreWCF.Channels;

namespace CoreWCF
{
    public enum InstanceContextMode
    {
        PerSession,
        PerCall,
        Single
    }

    public enum ConcurrencyMode
    {
        Single,
        Reentrant,
        Multiple
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; }

        public ConcurrencyMode ConcurrencyMode { get; set; }

        public bool UseSynchronizationContext { get; set; }
    }

    public class NetNamedPipeBinding : Binding
    {
    }
}

namespace CoreWCF.Channels
{
    public abstract class Binding
    {
        public TimeSpan SendTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public TimeSpan CloseTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public TimeSpan OpenTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public TimeSpan ReceiveTimeout { get; set; } = TimeSpan.FromMinutes(10);
    }
}

namespace CoreWCF.Description
{
    public interface IServiceBehavior
    {
    }

    public class UseRequestHeadersForMetadataAddressBehavior : IServiceBehavior
    {
    }
}

namespace CoreWCF.Configuration
{
    public class NamedPipeOptions
    {
        public List<Uri> Addresses { get; } = new List<Uri>();

        public void Listen(Uri uri)
        {
            Addresses.Add(uri);
        }
    }

    public class ServiceEndpoint
    {
        public Type ServiceType { get; set; }

        public Type ContractType { get; set; }

        public Binding Binding { get; set; }

        public Uri Address { get; set; }
    }

    public interface IServiceBuilder
    {
        IServiceBuilder AddService(Type service);

        IServiceBuilder AddServiceEndpoint(Type service, Type implementedContract, Binding binding, Uri address);
    }

    internal class ServiceBuilder : IServiceBuilder
    {
        internal List<Type> Services { get; } = new List<Type>();

        internal List<ServiceEndpoint> Endpoints { get; } = new List<ServiceEndpoint>();

        public IServiceBuilder AddService(Type service)
        {
            Services.Add(service);
            return this;
        }

        public IServiceBuilder AddServiceEndpoint(Type service, Type implementedContract, Binding binding, Uri address)
        {
            Endpoints.Add(new ServiceEndpoint { ServiceType = service, ContractType = implementedContract, Binding = binding, Address = address });
            return this;
        }
    }
}
