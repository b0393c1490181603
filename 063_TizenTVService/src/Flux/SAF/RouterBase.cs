/*
 * Defines navigation history types and a base router that forwards requests to the shared
 * RouterController. RouteInfo pairs a view instance with its ViewInfo and name, and RouteInfoStack
 * keeps these entries last-in-first-out on a list. RouterBase tags every Navigate and Back call
 * with its own ID, so the controller is told which router each request belongs to. Before stepping
 * back, Back(depth) reads that ID's history count and clamps the step to it.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.Flux.SAF
{
    public class RouteInfo
    {
        public IBaseView viewInstance;
        public ViewInfo viewInfo;
        public string viewName;
    }

    public class RouteInfoStack
    {
        List<RouteInfo> infoStack = new List<RouteInfo>();

        public int Count
        {
            get { return infoStack.Count; }
        }

        /// <summary>
        /// depth counts from the top: 1 is the last pushed entry, and with three entries depth 2
        /// returns index 1. A depth greater than Count returns null instead of throwing.
        /// </summary>
        public RouteInfo Peek(int depth = 1)
        {
            RouteInfo obj = null;

            if ((Count - depth) >= 0)
            {
                obj = infoStack[Count - depth];
            }

            return obj;
        }

        public RouteInfo Pop()
        {
            RouteInfo obj = null;

            // Returns null on an empty stack; otherwise it reads the top entry through Peek before
            // removing it.
            if (Count > 0)
            {
                obj = Peek();
                infoStack.RemoveAt(infoStack.Count - 1);
            }
            return obj;
        }

        public void Push(RouteInfo obj)
        {
            infoStack.Add(obj);
        }

        public void Clear()
        {
            infoStack.Clear();
        }

        public bool Contains(object obj)
        {
            return false;
        }
    }

    public class RouterBase
    {
        string UId = "";

        public RouterBase(string id = "")
        {
            // An empty id falls back to "default", so every router built without an id gets that
            // same ID.
            if (id == "")
                UId = "default";
            else
                UId = id;
        }

        public string ID
        {
            get { return UId; }
        }

        public virtual IBaseView createViewInstance(string viewName, Type[] typeArr = null, object[] objArr = null)
        {
            return null;
        }

        public virtual IBaseView Navigate(string routerClassName, ViewInfo viewInfo = null, Type[] typeArr = null,
            object[] objArr = null)
        {
            SAFLogger.Log(viewInfo?.currentViewInfo.FocusWidget != null ? "focus = " + viewInfo.currentViewInfo.FocusWidget : "");
            SAFLogger.Log("Navigate this.ID= " + ID);
            IBaseView ret = RouterController.GetInstance()
                .Navigate(ID, routerClassName, viewInfo, typeArr, objArr);
            return ret;
        }

        public virtual void Back()
        {
            SAFLogger.Log("Navigate Back, this.ID= " + ID);
            RouterController.GetInstance().Back(ID, true);
        }

        public virtual void Back(int depth)
        {
            SAFLogger.Log("depth = " + depth.ToString());
            if (depth <= 0)
            {
                return;
            }
            int count = RouterController.GetInstance().GetListCount(ID);
            SAFLogger.Log(ID + " history page count = " + count.ToString());
            // With a single history entry there is nothing to go back to. A depth at or above the
            // count is clamped to count - 1: with 4 entries and depth 6, the call becomes Back(ID,
            // 3).
            if (count == 1)
            {
                SAFLogger.Log("only one history view, can't back. return");
                return;
            }
            else if (depth >= count)
            {
                SAFLogger.Log(depth.ToString() + " is greater than history page count, back to the 1rt page ");
                RouterController.GetInstance().Back(ID, count - 1);
            }
            else
            {
                RouterController.GetInstance().Back(ID, depth);
            }
        }
    }
}
