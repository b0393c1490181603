/*
 * Tests of the sidebar home that reach private members through reflection. The first runs the
 * program's static BuildConfiguration, then checks that the component manager singleton knows
 * "s/firstscreen" and creates a SidebarFirstscreen for it. The power test checks that a
 * contents-browser request made while the TV is off keeps its pending category across a change to
 * standby; it restores On in a finally block because that state outlives the test. The category
 * tests build a CategoryListManager without running its constructor, to test reply parsing and
 * listener removal.
 */
using System.Reflection;
using Com.Quavilor.TV.Home.Sidebar;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.HomeSidebar
{
    public class HomeSidebarConfigurationTests
    {
        [Fact]
        public void BuildConfigurationRegistersTheSidebarFirstScreenTheCoreCreatesByClassId()
        {
            // BuildConfiguration is static and takes no arguments, so both the target and the
            // argument list are null.
            typeof(Program).GetMethod("BuildConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var manager = Singleton<ComponentManager>.GetInstance();

            Assert.True(manager.AvailableClassID("s/firstscreen"));
            // The two nulls are the call's remaining arguments; the test only checks the created
            // component's type.
            Component firstScreen = manager._Instance("s/firstscreen", null, null);
            Assert.IsType<SidebarFirstscreen>(firstScreen);
        }
    }
}

namespace FrontEnd.Tests.HomeSidebar
{
    [CollectionDefinition("PowerState", DisableParallelization = true)]
    public class PowerStateCollection
    {
    }

    /// <summary>The TV's power state is one for the process, so this runs apart from the other tests.</summary>
    [Collection("PowerState")]
    public class BixbyHandlerTests
    {
        [Fact]
        public void ContentsBrowserRequestMadeWhileOffStaysPendingWhenThePowerChangesToAnotherOffState()
        {
            var handler = new BixbyHandler();
            var pm = new FSPowerManager();
            // The handler gets this power manager in its private field, so it reads the state that
            // this test sets.
            typeof(BixbyHandler).GetField("pm", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, pm);
            FieldInfo pending = typeof(BixbyHandler).GetField("bixbyCategoryId", BindingFlags.NonPublic | BindingFlags.Instance);
            // Registering the handler is what lets power changes reach it.
            pm.SetListener(handler);
            try
            {
                pm.SetPowerState(FSPowerManager.State.Off);
                // While off, the request is kept as the pending category id instead of being acted
                // on.
                typeof(BixbyHandler).GetMethod("OpenContentsBrowser", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, null);
                Assert.Equal("d/media.category", pending.GetValue(handler));

                // Standby is another off state, so the request must stay pending.
                pm.SetPowerState(FSPowerManager.State.Standby);
                Assert.Equal("d/media.category", pending.GetValue(handler));
            }
            finally
            {
                pm.RemoveListener(handler);
                pm.SetPowerState(FSPowerManager.State.On);
            }
        }
    }

    public class CategoryListTests
    {
        [Fact]
        public void CategoriesAreOrderedByTheirNumericOrderAndSameOrdersAreKept()
        {
            // Parsed as the server reply is; the manager's start (cache file, timer) plays no part in it.
            object manager = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CategoryListManager));
            // The orders mix strings and a number. Sorted as numbers, "10" comes last; sorted as
            // text it would come before "2". The two entries with order "2" keep their reply
            // order, c2 before c2b.
            string reply = "{\"rsp\":{\"categories\":[{\"id\":\"c10\",\"order\":\"10\"},{\"id\":\"c2\",\"order\":\"2\"},{\"id\":\"c2b\",\"order\":\"2\"},{\"id\":\"c1\",\"order\":1}]}}";

            var list = (System.Collections.Generic.List<string>)typeof(CategoryListManager)
                .GetMethod("ParseJson", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { reply });

            Assert.Equal(new[] { "c1", "c2", "c2b", "c10" }, list);
        }

        private class Listener : CategoryListManager.ICategoryChanged
        {
            public void OnCategoryChanged()
            {
            }
        }

        [Fact]
        public void AnUnregisteredListenerIsNoLongerHeld()
        {
            // The manager's start (cache file, timer) plays no part in it; its cache path needs the data folder.
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            // The constructor is skipped, so listListener stays null until the next lines set it.
            var manager = (CategoryListManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CategoryListManager));
            var listeners = new System.Collections.Generic.List<System.WeakReference<CategoryListManager.ICategoryChanged>>();
            // The test keeps its own reference to this list so it can inspect it after
            // unregistering.
            typeof(CategoryListManager).GetField("listListener", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, listeners);
            var listener = new Listener();

            manager.RegisterCategoryChangedListener(listener);
            manager.UnregisterCategoryListChangedListener(listener);

            // An empty list shows that the entry was removed, not just left holding a dead
            // reference.
            Assert.Empty(listeners);
        }
    }
}
