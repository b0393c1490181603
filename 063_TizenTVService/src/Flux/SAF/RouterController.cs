using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// The routers' shared history: one RouteInfoStack per router ID.
    /// </summary>
    public class RouterController
    {
        private static RouterController instance = new RouterController();

        private Dictionary<string, RouteInfoStack> histories = new Dictionary<string, RouteInfoStack>();

        public static RouterController GetInstance()
        {
            return instance;
        }

        private RouteInfoStack GetHistory(string id)
        {
            if (!histories.ContainsKey(id))
            {
                histories[id] = new RouteInfoStack();
            }
            return histories[id];
        }

        /// <summary>
        /// Makes the view of the class named viewName (the constructor taking typeArr, with objArr) and
        /// puts it on the router's history; a replacing navigation takes the current view off first.
        /// </summary>
        public IBaseView Navigate(string id, string viewName, ViewInfo viewInfo, Type[] typeArr, object[] objArr)
        {
            Type type = FindType(viewName);
            if (type == null)
            {
                SAFLogger.E("view class not found: " + viewName);
                return null;
            }
            IBaseView view = (typeArr == null ? Activator.CreateInstance(type)
                : type.GetConstructor(typeArr).Invoke(objArr)) as IBaseView;
            RouteInfoStack history = GetHistory(id);
            if (viewInfo != null && viewInfo.navigateViewInfo.IsReplaceHistory)
            {
                history.Pop();
            }
            history.Push(new RouteInfo { viewInstance = view, viewInfo = viewInfo, viewName = viewName });
            return view;
        }

        /// <summary>
        /// Takes the current view off the router's history.
        /// </summary>
        public void Back(string id, bool isDestroy)
        {
            GetHistory(id).Pop();
        }

        /// <summary>
        /// Takes depth views off the router's history.
        /// </summary>
        public void Back(string id, int depth)
        {
            for (int i = 0; i < depth; i++)
            {
                GetHistory(id).Pop();
            }
        }

        public int GetListCount(string id)
        {
            return GetHistory(id).Count;
        }

        private static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.FullName == name || type.Name == name)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
