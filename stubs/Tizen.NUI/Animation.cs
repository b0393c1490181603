// Stand-in for the OS UI toolkit (Tizen.NUI): an animation played on the main loop. Nothing is drawn in between: each
// animated property takes its destination value at its end time, and Finished is raised when the duration is over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Tizen.NUI
{
    public class Animation : BaseHandle
    {
        public enum States
        {
            Stopped,
            Playing,
            Paused,
        }

        public enum EndActions
        {
            Cancel,
            Discard,
            StopFinal,
        }

        private sealed class Step
        {
            public Animatable Target;
            public PropertyInfo Property;
            public object Value;
            public int? EndTime;
            public bool Done;
        }

        private readonly List<Step> steps = new List<Step>();
        private readonly List<object> scheduled = new List<object>();

        public Animation() { }

        public Animation(int durationMilliSeconds)
        {
            Duration = durationMilliSeconds;
        }

        public event EventHandler Finished;

        public int Duration { get; set; }

        /// <summary>True: at its end the animation plays again, and Finished is not raised.</summary>
        public bool Looping { get; set; }
        public EndActions EndAction { get; set; } = EndActions.Cancel;
        public States State { get; private set; } = States.Stopped;

        private static uint lastId;

        /// <summary>A number of its own for each animation.</summary>
        public uint Id { get; } = ++lastId;

        public void AnimateTo(Animatable target, string property, object destinationValue, AlphaFunction alphaFunction = null)
            => Add(target, property, destinationValue, null);

        public void AnimateTo(Animatable target, string property, object destinationValue, int startTime, int endTime, AlphaFunction alphaFunction = null)
            => Add(target, property, destinationValue, endTime);

        /// <summary>Fades the view from one opacity to another over the animation (it takes the last at the end).</summary>
        public void Opacity(BaseComponents.View view, float from, float to, AlphaFunction alphaFunction = null)
            => Add(view, nameof(BaseComponents.View.Opacity), to, null);

        private void Add(Animatable target, string property, object destinationValue, int? endTime)
        {
            PropertyInfo info = target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (info == null || !info.CanWrite) throw new ArgumentException($"{target.GetType().Name} has no animatable property {property}", nameof(property));
            steps.Add(new Step { Target = target, Property = info, Value = ConvertTo(destinationValue, info.PropertyType), EndTime = endTime });
        }

        public void Play()
        {
            if (State == States.Playing) return;
            State = States.Playing;
            foreach (Step step in steps)
            {
                step.Done = false;
                Step current = step;
                Keep(MainLoopClock.Schedule(Math.Min(step.EndTime ?? Duration, Duration), () => Apply(current)));
            }
            Keep(MainLoopClock.Schedule(Duration, Finish));
            playStart = MainLoopClock.Now;
            if (ProgressNotification > 0) Keep(MainLoopClock.Schedule((long)(Duration * ProgressNotification), () => ProgressReached?.Invoke(this, EventArgs.Empty)));
            foreach (Window window in steps.Select(s => (s.Target as BaseComponents.View)?.OwnerWindow).Where(w => w != null).Distinct().ToList()) DrawWhilePlaying(window);
        }

        /// <summary>The window of an animated view draws while the animation plays: a frame after the work queued now,
        /// then one every 16 ms of the loop until it ends.</summary>
        private void DrawWhilePlaying(Window window)
        {
            if (State != States.Playing) return;
            window.RequestFrame();
            Keep(MainLoopClock.Schedule(16, () => DrawWhilePlaying(window)));
        }

        /// <summary>Holds the animation where it is; Play starts its timing again (its remaining time is not kept).</summary>
        public void Pause()
        {
            if (State != States.Playing) return;
            CancelScheduled();
            State = States.Paused;
        }

        public void Stop()
        {
            if (State == States.Stopped) return;
            CancelScheduled();
            State = States.Stopped;
            if (EndAction == EndActions.StopFinal)
            {
                foreach (Step step in steps) Apply(step);
            }
        }

        /// <summary>Stops with the given end action (kept as the animation's end action).</summary>
        public void Stop(EndActions action)
        {
            EndAction = action;
            Stop();
        }

        /// <summary>The curve of steps added without one; kept (steps move at once at their end time here).</summary>
        public AlphaFunction DefaultAlphaFunction { get; set; }

        public void Clear()
        {
            CancelScheduled();
            State = States.Stopped;
            steps.Clear();
        }

        private void Apply(Step step)
        {
            if (step.Done || step.Target.Disposed) return;
            step.Done = true;
            if (EndAction != EndActions.Discard) step.Property.SetValue(step.Target, step.Value);
        }

        private void Finish()
        {
            lock (scheduled) scheduled.Clear();
            State = States.Stopped;
            if (Looping && Duration > 0)
            {
                Play();
                return;
            }
            Finished?.Invoke(this, EventArgs.Empty);
        }

        // An animation may be played and stopped from more than one thread (lists made side by side): its timers are
        // kept and taken under a lock.
        private void Keep(object entry)
        {
            lock (scheduled) scheduled.Add(entry);
        }

        private void CancelScheduled()
        {
            object[] entries;
            lock (scheduled)
            {
                entries = scheduled.ToArray();
                scheduled.Clear();
            }
            foreach (object entry in entries) MainLoopClock.Cancel(entry);
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            MethodInfo implicitOperator = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (implicitOperator != null) return implicitOperator.Invoke(null, new[] { value });
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        protected override void Dispose(DisposeTypes type)
        {
            CancelScheduled();
            base.Dispose(type);
        }

        /// <summary>The share of the duration (0..1) at which ProgressReached is raised while playing; 0: never.</summary>
        public float ProgressNotification { get; set; }

        public event EventHandler ProgressReached;

        private long playStart;

        /// <summary>The share of the duration played so far (0..1); 0 when not playing.</summary>
        public float CurrentProgress => State != States.Playing || Duration <= 0 ? 0f : Math.Min(1f, (MainLoopClock.Now - playStart) / (float)Duration);
    }
}
