/*
 * Adapts a plugin object to IViewFactory<View>. MakeViewFactory returns the object itself when it
 * already implements the interface, and otherwise wraps it in this proxy, whose methods forward
 * each call by name through DllProxy.Call and cast the result. The constructor checks all eight
 * forwarded method names before any call is made.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.NUI.BaseComponents;
using System.Drawing;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ViewFactoryDllProxy : DllProxy, IViewFactory<View>
    {
        public ViewFactoryDllProxy(object wrappedObject): base(wrappedObject)
        {
            AssertMethodExists("GetSupportedUiTypes");
            AssertMethodExists("CanCreateView");
            AssertMethodExists("CreateOrUpdateView");
            AssertMethodExists("GetUnfocusedSize");
            AssertMethodExists("GetFocusedSize");
            AssertMethodExists("OnFocused");
            AssertMethodExists("OnUnfocused");
            AssertMethodExists("OnClicked");
            FSLogger.Debug($"ViewFactoryDllProxy done for {wrappedObject?.ToString()}");
        }

        public string[] GetSupportedUiTypes()
        {
            // A null result casts to null, and a result of another type throws
            // InvalidCastException.
            return (string[])Call("GetSupportedUiTypes");
        }
        public bool CanCreateView(string json)
        {
            // Unboxing to bool throws if the plugin returns null or a non-bool value.
            return (bool)Call("CanCreateView", new object[]{ json });
        }
        public View CreateOrUpdateView(string json, View oldView)
        {
            object retObj = Call("CreateOrUpdateView", new object[]{ json, oldView });
            // A null result from the plugin is logged and returned as null. A non-View result becomes
            // null.
            FSLogger.Error($"Type of returned object is {retObj?.GetType().FullName}");
            return retObj as View;
        }
        public Nullable<global::System.Drawing.Size> GetUnfocusedSize(string json)
        {
            // The as cast yields null both when the plugin returns null and when it returns
            // something other than a Size.
            return Call("GetUnfocusedSize", new object[]{ json }) as Nullable<global::System.Drawing.Size>;
        }
        public Nullable<global::System.Drawing.Size> GetFocusedSize(string json)
        {
            return Call("GetFocusedSize", new object[]{ json }) as Nullable<global::System.Drawing.Size>;
        }
        /// <summary>
        /// The three event methods discard whatever the plugin returns.
        /// </summary>
        public void OnFocused(View view)
        {
            Call("OnFocused", new object[]{ view });
        }
        public void OnUnfocused(View view)
        {
            Call("OnUnfocused", new object[]{ view });
        }
        public void OnClicked(View view)
        {
            Call("OnClicked", new object[]{ view });
        }

        public static IViewFactory<View> MakeViewFactory(object factoryObj)
        {
            // An object already typed as the interface is used directly, without the name checks
            // or by-name calls.
            if (factoryObj is IViewFactory<View> localObj)
            {
                return localObj;
            }
            return new ViewFactoryDllProxy(factoryObj);
        }
    }
}
