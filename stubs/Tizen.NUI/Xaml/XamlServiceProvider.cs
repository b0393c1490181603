// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the services (target, names, types, place) a markup extension is given.
using System;
using System.Collections.Generic;

namespace Tizen.NUI.Xaml
{
    public class XamlServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public XamlServiceProvider() { }

        public void Add(Type type, object service) => services[type] = service;

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out object service) ? service : null;
    }
}
