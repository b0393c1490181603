/*
 * Turns an arrow image into a press-and-hold button. A primary-button press starts a 350 ms delay
 * timer, whose single tick sends one execute event and starts a 120 ms repeat timer. That timer
 * sends another event on every tick until release. Touched drives the Pressed visual state. Held
 * for one second, the arrow fires at about 350, 470, 590, 710, 830 and 950 ms, six events in all.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component;

internal class TouchableArrow : FrameImageBox
{
  private Timer delayTimer;
  private Timer repeatTimer;
  private const uint delayTimerTime = 350;
  private const uint repeatTimerTime = 120;

  public TouchableArrow()
  {
    InputEnabler["Touch"] = true;
    InputEnabler["Tap"] = true;
    InputEnabler["Hover"] = true;
  }

  protected override void Dispose(DisposeTypes type)
  {
    // Returns early on a second dispose, so the timers are not unhooked or destroyed twice.
    if (disposed)
    {
      return;
    }

    if (type == DisposeTypes.Explicit)
    {
      InputEnabler["Touch"] = false;
      InputEnabler["Tap"] = false;
      InputEnabler["Hover"] = false;

      if (delayTimer != null)
      {
        delayTimer.Tick -= OnDelayTimerTick;
        DestroyUtility.DestroyTimer(ref delayTimer);
      }

      if (repeatTimer != null)
      {
        repeatTimer.Tick -= OnRepeatTimerTick;
        DestroyUtility.DestroyTimer(ref repeatTimer);
      }
    }

    base.Dispose(type);
  }

  internal override void ApplyStateProperty(string changeState, FluxAnimationPlayer? animator = null)
  {
    // The incoming state is ignored: Pressed is set from Touched, and the resulting combined state
    // is applied instead.
    State.UpdateState(StateUtility.Pressed, Touched);
    base.ApplyStateProperty(State.CurrentState, animator);
  }

  internal override bool OnTouched(object source, View.TouchEventArgs e)
  {
    if (!HasBody())
    {
      FluxLogger.DebugP("[OnTouched] No body return false");
      return false;
    }

    // Other mouse buttons are consumed without starting any repeat.
    if (e.Touch!.GetMouseButton(0) != Tizen.NUI.MouseButton.Primary)
      return true;

    if (e.Touch.GetState(0) == PointStateType.Down)
    {
      // Timers are created on first use and reused across later presses.
      if (delayTimer == null)
      {
        delayTimer = new Timer(delayTimerTime);
        delayTimer.Tick += OnDelayTimerTick;
      }

      delayTimer.Start();
      Touched = true;
    }
    else if (e.Touch.GetState(0) == PointStateType.Up || e.Touch.GetState(0) == PointStateType.Interrupted || e.Touch.GetState(0) == PointStateType.Leave)
    {
      // Release, interruption or leaving stops both timers, so repeating ends whether or not it has started.
      delayTimer?.Stop();
      repeatTimer?.Stop();
      Touched = false;
    }

    return true;
  }

  private bool OnDelayTimerTick(object source, Timer.TickEventArgs e)
  {
    SendExecuteEvent();

    if (repeatTimer == null)
    {
      repeatTimer = new Timer(repeatTimerTime);
      repeatTimer.Tick += OnRepeatTimerTick;
    }

    repeatTimer.Start();

    // Returning false makes the delay timer fire only once per press, after which the repeat timer
    // takes over.
    return false;
  }

  private bool OnRepeatTimerTick(object source, Timer.TickEventArgs e)
  {
    SendExecuteEvent();
    // Returning true keeps this timer running until OnTouched or Dispose stops it.
    return true;
  }
}
