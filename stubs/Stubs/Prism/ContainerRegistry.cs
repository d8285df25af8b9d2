// Stand-in for Prism.Ioc's container (see PrismApplication.cs): the registry the application fills
// in RegisterTypes and the provider it resolves from. A small container: a service registered as a
// singleton is built on its first request, through the public constructor with the most
// parameters, each parameter resolved from the container in turn; later requests get the same
// instance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    internal class ContainerRegistry : IContainerRegistry, IContainerProvider
    {
        private readonly Dictionary<Type, Type> _registrations = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _registrations[typeof(TFrom)] = typeof(TTo);
            return this;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        private object Resolve(Type type)
        {
            if (_instances.TryGetValue(type, out var instance))
            {
                return instance;
            }

            if (!_registrations.TryGetValue(type, out var implementation))
            {
                throw new InvalidOperationException($"{type.FullName} is not registered in the container.");
            }

            var constructor = implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            instance = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            _instances[type] = instance;
            return instance;
        }
    }
}
