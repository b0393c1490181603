/*
 * Wraps any object and invokes its public methods by name through reflection. The constructor
 * caches the methods once, and derived classes check for a name with AssertMethodExists before
 * calling it with Call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class DllProxy
    {
        private object wrappedObject;
        private Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// A null object throws at construction, so every later call has an instance to invoke on.
        /// </summary>
        public DllProxy(object wrappedObject)
        {
            if (wrappedObject == null)
            {
                throw new Exception("Can't make proxy to null object");
            }
            this.wrappedObject = wrappedObject;
            var objectType = wrappedObject.GetType();

            foreach (var method in objectType.GetMethods())
            {
                // The methods are keyed by name only. For an overloaded name the first
                // overload found is kept.
                if (!methods.ContainsKey(method.Name))
                {
                    methods.Add(method.Name, method);
                }
            }
        }

        protected void AssertMethodExists(string name)
        {
            if (!methods.ContainsKey(name))
            {
                // The message names the wrapped type's full name to show which object lacked the
                // method.
                throw new Exception("Method " + name + " does not exist in object of type " + wrappedObject.GetType().FullName);
            }
        }

        /// <summary>
        /// An unknown name throws from the dictionary lookup, and the arguments must fit the single
        /// overload kept for that name.
        /// </summary>
        protected object Call(string name, params object[] args)
        {
            return methods[name].Invoke(wrappedObject, args);
        }
    }
}
