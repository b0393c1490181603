using System;
using System.Collections.Generic;
using System.Reflection;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace FrontEnd.Tests.VirtualRemoteControlCore
{
    /// <summary>A test double of a host interface: records each call (not getters), keeps the last arguments per
    /// method, answers from Answers (a value, or a function of the arguments), else the return type's default.</summary>
    public class Fake<T> : DispatchProxy
    {
        public List<string> Calls = new List<string>();
        public Dictionary<string, object[]> Args = new Dictionary<string, object[]>();
        public Dictionary<string, object> Answers = new Dictionary<string, object>();

        public static Fake<T> Make() => (Fake<T>)(object)Create<T, Fake<T>>();

        public T It => (T)(object)this;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Args[method.Name] = args;
            if (!method.Name.StartsWith("get_") && typeof(T) != typeof(ILogger))
                Calls.Add(method.Name + (args.Length > 0 ? "(" + string.Join(",", args) + ")" : ""));
            if (Answers.TryGetValue(method.Name, out object answer))
                return answer is Func<object[], object> f ? f(args) : answer;
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    /// <summary>The host's service manager, each of its services a Fake; the two timers are Fakes too.</summary>
    public class Host
    {
        public Fake<IServiceManager> Svc = Fake<IServiceManager>.Make();
        public Fake<ISystemInfoManager> Sys = Fake<ISystemInfoManager>.Make();
        public Fake<IVirtualKeyManager> Keys = Fake<IVirtualKeyManager>.Make();
        public Fake<IMbrManager> Mbr = Fake<IMbrManager>.Make();
        public Fake<IKPILogger> Kpi = Fake<IKPILogger>.Make();
        public Fake<ITtsService> Tts = Fake<ITtsService>.Make();
        public Fake<ISwitchViewManager> Switch = Fake<ISwitchViewManager>.Make();
        public Fake<ITimer> TuneTimer = Fake<ITimer>.Make();
        public Fake<ITimer> ExitTimer = Fake<ITimer>.Make();

        public Host()
        {
            Svc.Answers["get_Logger"] = Fake<ILogger>.Make().It;
            Svc.Answers["get_SystemInfoManager"] = Sys.It;
            Svc.Answers["get_VirtualKeyManager"] = Keys.It;
            Svc.Answers["get_MbrManager"] = Mbr.It;
            Svc.Answers["get_KPILogger"] = Kpi.It;
            Svc.Answers["get_TtsService"] = Tts.It;
            Svc.Answers["get_SwitchViewManger"] = Switch.It;
        }

        public IServiceManager It => Svc.It;

        /// <summary>The switch-view manager answers this pad for "number" and "option".</summary>
        public void StoredPads(LayoutKind number, CategoryKind optionCategory, LayoutKind option)
        {
            Switch.Answers["GetLayoutKind"] = (Func<object[], object>)(a => (string)a[0] == "number"
                ? new MainPadLayout { category = CategoryKind.NumericPad, layoutKind = number }
                : new MainPadLayout { category = optionCategory, layoutKind = option });
        }

        /// <summary>Runs the handler a timer was created with, as the timer's expiry does.</summary>
        public static void Expire(Fake<ITimer> timer) => ((Action)timer.Args["Create"][1])();
    }
}
