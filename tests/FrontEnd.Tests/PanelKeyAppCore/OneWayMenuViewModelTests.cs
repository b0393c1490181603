/*
 * Tests OneWayMenuViewModel with Recorder proxies standing in for its host interfaces. Menu builds
 * the view model over a system-info recorder and a navigation recorder, and first primes the named
 * bool methods to answer true. It then clears the calls the constructor made, so each test sees
 * only the calls caused by its own commands. The asserts compare the recorded names, with their
 * arguments, in call order.
 */
using System.Collections.Generic;
using System.Reflection;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.Core.Shared;
using PanelKeyApp.Core.ViewModels;
using Xunit;

namespace FrontEnd.Tests.PanelKeyAppCore
{
    /// <summary>A test double of a host interface: records each call, answers a bool from Answers (else false).</summary>
    public class Recorder<T> : DispatchProxy
    {
        public List<string> Calls = new List<string>();
        public Dictionary<string, object> Answers = new Dictionary<string, object>();

        public static (T, Recorder<T>) Create()
        {
            // DispatchProxy.Create builds an object that implements T and routes every call to
            // Invoke. That object is also the Recorder<T>, hence the cast through object to reach
            // its lists.
            T proxy = Create<T, Recorder<T>>();
            return (proxy, (Recorder<T>)(object)proxy);
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Arguments are joined with commas, as in "OpenToast(Not available,3)", and a call
            // without arguments records just its name, as in "QuitApp". ILogger calls never record
            // their arguments.
            Calls.Add(method.Name + (args.Length > 0 && method.DeclaringType != typeof(ILogger) ? "(" + string.Join(",", args) + ")" : ""));
            if (Answers.TryGetValue(method.Name, out object answer))
                return answer;
            // Answers are looked up by method name alone, so overloads share one answer; an
            // unprimed bool method gives false and any other method gives null.
            return method.ReturnType == typeof(bool) ? false : null;
        }
    }

    public class OneWayMenuViewModelTests
    {
        private static (OneWayMenuViewModel, Recorder<ISystemInfoManager>, Recorder<INavigation>) Menu(params string[] trueAnswers)
        {
            var (sys, sysRec) = Recorder<ISystemInfoManager>.Create();
            var (navi, naviRec) = Recorder<INavigation>.Create();
            foreach (string name in trueAnswers)
                sysRec.Answers[name] = true;
            var menu = new OneWayMenuViewModel(Recorder<ILogger>.Create().Item1, sys, navi);
            sysRec.Calls.Clear(); // the device-kind questions of the constructor
            return (menu, sysRec, naviRec);
        }

        [Fact]
        public void ItemsFollowTheDeviceKind()
        {
            // Signage plus Sero leaves only PowerOff and Source; Sero alone puts Rotation at index
            // 6, the seventh item; with neither answer there are six items.
            Assert.Equal(new[] { MenuItemId.PowerOff, MenuItemId.Source }, Menu("IsSignage", "IsSero").Item1.MenuItems);
            Assert.Equal(MenuItemId.Rotation, Menu("IsSero").Item1.MenuItems[6]);
            Assert.Equal(6, Menu().Item1.MenuItems.Count);
        }

        [Fact]
        public void AppearTextCountsTheItemsAndNamesTheFirst()
        {
            Assert.StartsWith("Control menu, 2 items, Cmd power off, ", Menu("IsSignage").Item1.AppearTTSText);
        }

        [Fact]
        public void CommandSendsItsKey()
        {
            var (menu, sys, _) = Menu("IsSero");
            menu.OnCommand(MenuItemId.ChannelUp);
            menu.OnCommand(MenuItemId.Rotation);
            menu.OnCommand(MenuItemId.PowerOff);
            // Each item sends only its key, except PowerOff, which also quits the app after
            // sending Power.
            Assert.Equal(new[] { "SendKey(ChannelUp)", "SendKey(Rotate)", "SendKey(Power)", "QuitApp" }, sys.Calls);
        }

        [Fact]
        public void SourceSwitchesWhenItCanElseShowsNotAvailable()
        {
            var (menu, sys, navi) = Menu("CanSwitchToNextSource");
            menu.OnCommand(MenuItemId.Source);
            // Source first prepares the data and asks CanSwitchToNextSource. A true answer
            // switches without any navigation call; the default false instead opens the "Not
            // available" toast with 3.
            Assert.Equal(new[] { "PrepareSourceData", "CanSwitchToNextSource", "SwitchToNextSource" }, sys.Calls);
            Assert.Empty(navi.Calls);

            (menu, sys, navi) = Menu();
            menu.OnCommand(MenuItemId.Source);
            Assert.DoesNotContain("SwitchToNextSource", sys.Calls);
            Assert.Equal(new[] { "OpenToast(Not available,3)" }, navi.Calls);
        }

        [Fact]
        public void HeldKeyIsPressedThenReleasedOnce()
        {
            var (menu, sys, _) = Menu();
            menu.OnContinousStart(MenuItemId.VolumeUp);
            menu.OnLongRelease(MenuItemId.VolumeUp);
            menu.OnLongRelease(MenuItemId.VolumeUp);
            menu.OnContinousStart(MenuItemId.Source);
            menu.OnLongRelease(MenuItemId.Source);
            // The second release sends nothing because no key is held any more, and Source neither
            // presses nor releases a key.
            Assert.Equal(new[] { "SendKeyPress(VolumeUp)", "SendKeyRelease(VolumeUp)" }, sys.Calls);
        }
    }
}
