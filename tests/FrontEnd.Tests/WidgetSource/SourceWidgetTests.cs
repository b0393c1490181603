/*
 * Loads the source widget package through the home's WidgetLoader and checks the two service
 * commands it registers. The constructor installs the package, creates the loader singleton, waits
 * up to 10 seconds for launch_usb_detail_info to be ready, and installs a proxy BPI if none is
 * set. Each UI test runs an App on the headless loop, with standard input set to a wait-then-exit
 * script. Its OnCreate empties the default layer and runs Create, which invokes the command and
 * walks the views the widget added. The assertions run after Run returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using FrontEnd.Tests.HomeComponents;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.WidgetSource
{
    /// <summary>
    /// 004's widget (CobaSourceWidget.dll in shared/res/ of its package) as the home loads it: 060's WidgetLoader finds
    /// the package by its widget metadata and calls Load, which registers the widget's service commands; 009's source
    /// menus then invoke them through the ServiceManager, here on the headless loop.
    /// </summary>
    [Collection("MainLoop")]
    public class SourceWidgetTests
    {
        private const string Package = "com.quavilor.tv.coba.widget.source";

        /// <summary>
        /// Answers every BPIBase call with a default: a new zeroed value for value-type results,
        /// and null for reference types and void.
        /// </summary>
        public class Presentation : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        class App : NUIApplication
        {
            public Action Create;

            /// <summary>
            /// ComponentEntry.Initialize runs before any component is made; the layer's children
            /// are copied to a list before removal, because removing while iterating Children would
            /// change the collection being walked.
            /// </summary>
            protected override void OnCreate()
            {
                base.OnCreate();
                ComponentEntry.Initialize();
                Layer layer = Window.Instance.GetDefaultLayer();
                foreach (View view in new List<View>(layer.Children))
                {
                    layer.Remove(view);
                }
                // Runs only after the layer is empty, so whatever the walk finds was added by the
                // command.
                Create();
            }
        }

        public SourceWidgetTests()
        {
            ComponentPackages.Install(Package);
            Singleton<WidgetLoader>.GetInstance();
            // Ready means the widget's Load has already registered its commands; after 10 s
            // without it the constructor fails.
            Assert.True(SpinWait.SpinUntil(() => ServiceManager.GetInstance().IsServiceReady("launch_usb_detail_info"), 10000));
            // A BPI set earlier, by another test or by the widget, is kept; only a missing one is
            // replaced.
            if (BPIFactory.GetInstance() == null)
            {
                BPIFactory.SetInstance(DispatchProxy.Create<BPIBase, Presentation>());
            }
        }

        /// <summary>
        /// Depth-first, in child order: it adds the text of each visible TextBox, while the
        /// children of a hidden view are still walked.
        /// </summary>
        private static void Texts(View view, List<string> texts)
        {
            if (view is TextBox text && view.Visibility)
            {
                texts.Add(text.Text);
            }
            foreach (View child in view.Children)
            {
                Texts(child, texts);
            }
        }

        [Fact]
        public void LoadRegistersTheEditSourceAndUsbDetailCommands()
        {
            Assert.True(ServiceManager.GetInstance().IsServiceReady("launch_edit_source_popup"));
            Assert.True(ServiceManager.GetInstance().IsServiceReady("launch_usb_detail_info"));
        }

        [Fact]
        public void UsbDetailInfoCommandShowsTheUsbDevicesInfoAndItsSpace()
        {
            // Space carries sizes instead of a value; the other entries are label and value pairs.
            string uiJson = "{\"device_type\":{\"label\":\"Device Type\",\"value\":\"USB\"},\"name\":{\"label\":\"Name\",\"value\":\"Stick\"},"
                + "\"picture_mode\":{\"label\":\"Picture Mode\",\"value\":\"Standard\"},"
                + "\"space\":{\"label\":\"Space\",\"total_size\":\"32GB\",\"used_size\":\"8GB\"},\"usb_icon\":\"usb.png\",\"ok\":\"OK\"}";
            var texts = new List<string>();
            ProgressBarWide bar = null;
            Console.SetIn(new StringReader("wait 10\nexit\n"));
            new App
            {
                Create = () =>
                {
                    Assert.True(ServiceManager.GetInstance().InvokeService("launch_usb_detail_info", new Dictionary<string, string> { { "uiJson", uiJson } }));
                    Layer layer = Window.Instance.GetDefaultLayer();
                    foreach (View view in layer.Children)
                    {
                        Texts(view, texts);
                        // The ??= keeps the first bar found across all layer children.
                        bar ??= Find<ProgressBarWide>(view);
                    }
                }
            }.Run(new string[0]);

            // Null and empty texts are dropped; each label and value pair shows with a ":" between
            // them, and Space shows only its label, its sizes going to the bar.
            Assert.Equal(new List<string> { "Device Type", ":", "USB", "Name", ":", "Stick", "Picture Mode", ":", "Standard", "Space", "OK" },
                texts.FindAll(t => t != null && t != ""));
            // 8GB used of 32GB total gives 8 / 32 = 25 percent.
            Assert.Equal(25, bar.CurrentValue);
        }

        [Fact]
        public void EditSourceCommandListsTheSourceAndItsDeviceTypesWithTheTypeInUseSelected()
        {
            string uiJson = "{\"editSourceInfo\":{\"sourceId\":\"HDMI1\",\"deviceType\":\"GAME\",\"sourceName\":\"HDMI 1\","
                + "\"sourceData\":{\"enumType\":\"NONE\",\"name\":\"HDMI 1\",\"iconPath\":\"hdmi.png\"}},"
                + "\"fixedInfo\":{\"popupTitle\":\"Edit\",\"deviceIcon\":\"Device Icon\",\"editName\":\"Edit Name\",\"ok\":\"OK\",\"mixItems\":\"{0} items\"},"
                + "\"deviceDataList\":[{\"enumType\":\"PC\",\"name\":\"PC\",\"iconPath\":\"pc.png\"},{\"enumType\":\"GAME\",\"name\":\"Game Console\",\"iconPath\":\"game.png\"}]}";
            ListOption list = null;
            Console.SetIn(new StringReader("wait 10\nexit\n"));
            new App
            {
                Create = () =>
                {
                    // callbackId is passed alongside the JSON; nothing in this test waits on a
                    // reply.
                    ServiceManager.GetInstance().InvokeService("launch_edit_source_popup", new Dictionary<string, string> { { "uiJson", uiJson }, { "callbackId", "7" } });
                    foreach (View view in Window.Instance.GetDefaultLayer().Children)
                    {
                        // The plug-in's own types, as its loader made them (its assembly is not the tests').
                        list ??= (ListOption)Find<View>(view, "SourceWidgetListOption");
                    }
                }
            }.Run(new string[0]);

            // The list holds the source's own entry first, then each device in order; the in-use
            // type GAME matches "Game Console", which is index 2 counting the source entry as 0.
            Assert.Equal(new List<string> { "HDMI 1", "PC", "Game Console" }, list.DataList.ConvertAll(item => item.MainText));
            Assert.Equal(2, list.SelectItemIndex);
        }

        /// <summary>
        /// Depth-first search for the first view of type T whose runtime type name also equals
        /// typeName when one is given; null if the tree has none.
        /// </summary>
        private static T Find<T>(View view, string typeName = null) where T : View
        {
            if (view is T found && (typeName == null || view.GetType().Name == typeName))
            {
                return found;
            }
            foreach (View child in view.Children)
            {
                T inner = Find<T>(child, typeName);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }
    }
}
