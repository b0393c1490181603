/*
 * Keeps one shared object per type in a static dictionary: Register stores an instance once and
 * refuses duplicates, and Resolve returns that instance or null.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public static class Singleton
    {
        public static Dictionary<Type, object> singletonMap = new Dictionary<Type, object>();

        public static bool Register<T>(T obj) where T : class
        {
            // The key is the generic argument, not the runtime type, so an instance registered as
            // a base type resolves only as that base.
            Type type = typeof(T);

            if (singletonMap.ContainsKey(type))
            {
                FSLogger.DebugC($"Type is Already Registered. Type = {type.Name}");
                return false;
            }

            singletonMap[type] = obj;

            return true;
        }

        public static T Resolve<T>() where T : class
        {
            object obj = null;

            // When nothing is registered, obj stays null; the miss is logged and null is returned
            // instead of an exception.
            if (!singletonMap.TryGetValue(typeof(T), out obj))
            {
                FSLogger.DebugC($"No Instance Found. Type = {typeof(T).Name}");
            }

            return obj as T;
        }
    }
}
