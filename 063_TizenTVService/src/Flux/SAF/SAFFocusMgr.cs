/*
 * Wraps the NUI FocusManager for FluxView widgets. It sets, clears and reads focus, and stores
 * per-direction navigation rules directly in each view's Left/Right/Up/Down FocusableView
 * properties. GetInstance returns one shared instance, and constructing an instance subscribes it
 * to FocusManager's pre-focus, focus-changed and focus-group events. The private OnRaise methods
 * and OnPreFocusChange pass FocusManager event data on to this class's own events. For pre-focus,
 * OnPreFocusChange also answers with the rule-configured next view and tracks it in
 * curFocusedView.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.Flux.SAF;

public class SAFFocusMgr
{
    /// <summary>
    /// These application-facing events are raised by the OnRaise methods and OnPreFocusChange; the
    /// OnRaise methods log instead when no handler is attached.
    /// </summary>
    public event SAFEventHandler<FocusManager.FocusChangedEventArgs> FocusChanged;
    public event SAFEventHandler<FocusManager.FocusedViewActivatedEventArgs> FocusedKeyPressed;
    public event SAFEventHandler<FocusManager.FocusGroupChangedEventArgs> FocusGroupChanged;
    public event SAFEventHandler<FocusManager.PreFocusChangeEventArgs> PreFocusChanged;

    /// <summary>
    /// Created at type initialization, which runs the constructor's FocusManager subscriptions for
    /// this shared instance.
    /// </summary>
    private static readonly SAFFocusMgr Instance = new SAFFocusMgr();

    /// <summary>
    /// Last view this instance tracked as focused, updated by SetFocus, ClearFocus and the
    /// focus-change methods; GetFocus asks FocusManager instead of reading this field.
    /// </summary>
    private FluxView curFocusedView = null;
    /// <summary>
    /// Static, so DeactiveFocusedView is shared by every SAFFocusMgr instance, unlike
    /// curFocusedView.
    /// </summary>
    private static FluxView deactiveFocus = null;

    public FluxView DeactiveFocusedView { get => deactiveFocus; set => deactiveFocus = value; }

    public SAFFocusMgr()
    {
        FocusManager.Instance.PreFocusChange += Instance_PreFocusChange;
        FocusManager.Instance.FocusChanged += Instance_FocusChanged;
        FocusManager.Instance.FocusGroupChanged += Instance_FocusGroupChanged;
    }

    public static SAFFocusMgr GetInstance()
    {
        return Instance;
    }

    private void OnRaiseFocusGroupChanged(object sender, FocusManager.FocusGroupChangedEventArgs e)
    {
        if(FocusGroupChanged != null)
        {
            FocusGroupChanged(sender, e);
        }else{
            SAFLogger.Log("this.FocusGroupChanged is null, Do nothing ");
        }
    }

    private void OnRaiseFocusedViewKeyPressed(object sender, FocusManager.FocusedViewActivatedEventArgs e)
    {
        if(FocusedKeyPressed != null)
        {
            FocusedKeyPressed(sender, e);
        }else{
            SAFLogger.Log("this.FocusedKeyPressed is null, Do nothing ");
        }
    }

    private void OnRaiseFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
    {
        if(e == null)
        {
            return;
        }
       
        SAFLogger.Log("CurrentView:" + e.CurrentView?.Name + " NextView:" + e.NextView?.Name);

        if(e.CurrentView != null && !string.IsNullOrEmpty(e.CurrentView.Name))
        {
            SAFLogger.Log("this.FocusChanged, source = " + e.CurrentView.Name);
        }

        if(e.NextView != null)
        {
            // A NextView named "InputField.SinglelineText" is not recorded, so curFocusedView
            // keeps its previous value. Any other NextView is recorded through an as-cast, which
            // stores null when the view is not a FluxView.
            if(e.NextView.Name != "InputField.SinglelineText")
            {
                SAFLogger.Log("target = " + e.NextView.Name);
                curFocusedView = e.NextView as FluxView;
            }else{
                SAFLogger.Log("exception : target is InputField.SinglelineText");
            }
        }

        if(FocusChanged != null)
        {
            FocusChanged(sender, e);
        }else{
            SAFLogger.Log("this.FocusChanged is null, Do nothing ");
        }
    }

    private FluxView OnPreFocusChange(object source, FocusManager.PreFocusChangeEventArgs e)
    {
        if(source == null || e == null)
        {
            SAFLogger.Log("source or FocusManager.PreFocusChangeEventArgs is null");
            return null;
        }

        SAFLogger.Log("OnPreFocusChange source=" + e.CurrentView);

        try
        {
            // The application's handler runs before the rule lookup, so rules it changes on
            // e.CurrentView already apply to this move. An exception it throws lands in the catch,
            // and the method returns null.
            if(PreFocusChanged != null)
            {
                SAFLogger.Log("will invoke application's CB");
                PreFocusChanged(source, e);
            }

            if(null == e.CurrentView)
            {
                SAFLogger.Log("e.Current view is null, skip");
                return null;
            }

            var curView = e.CurrentView as FluxView;
            if(!string.IsNullOrEmpty(curView?.Name))
            {
                SAFLogger.Log("e.CurrentView = " + curView?.Name);
            }

            FluxView nextView = null;
            // Follows the stored rule for the move's direction; for example, Right reads
            // curView.RightFocusableView. A missing rule, or a current or target view that is not
            // a FluxView, gives null, and curFocusedView is then left alone.
            nextView = getNextItemRule(curView, e.Direction);
            if(nextView != null)
            {
                SAFLogger.Log("nextView name = " + nextView.Name);
                curFocusedView = nextView;
            }else{
                SAFLogger.Log("next view is null");
            }
           
            return nextView;
        }catch(Exception ex)
        {
            SAFLogger.Log("there is Exception:" + ex.Message);
            return null;
        }
    }

    public void SetFocus(FluxView view)
    {
        SAFLogger.Log("Set focus to " + view);
        // A null view is ignored, and the current focus stays as it is.
        if(view == null)
        {
            SAFLogger.Log("The target widget is null");
            return;
        }

        curFocusedView = view;
        FocusManager.Instance.SetCurrentFocusView(view);
    }

    public void ClearFocus()
    {
        SAFLogger.Log("clear all of focus effect");
        // NUI focus is cleared first and the tracked view is dropped after, so both report that
        // nothing is focused.
        FocusManager.Instance.ClearFocus();
        SAFLogger.Log("clear focus 1");
        curFocusedView = null;
        SAFLogger.Log("clear focus end");
    }

    /// <summary>
    /// Gets the currently focused view.
    /// </summary>
    /// <return name="view">The currently focused view or null</return>
    public FluxView GetFocus()
    {
        // Because of the as-cast, the result is also null when the focused view is not a FluxView.
        return FocusManager.Instance.GetCurrentFocusView() as FluxView;
    }
    
    /// <summary>
    /// Sets one directional rule on source. With bSetReverseRule, the opposite rule is also set on
    /// target: (a, Right, b, true) gives a.RightFocusableView = b and b.LeftFocusableView = a. A
    /// null source or target leaves both views unchanged.
    /// </summary>
    public void SetNextItemRule(FluxView source, View.FocusDirection direction, FluxView target, bool bSetReverseRule = false)
    {
        SAFLogger.Log("bSetReverseRule = " + bSetReverseRule);

        if(source == null)
        {
            SAFLogger.Log("source is null");
            return;
        }

        if(target == null)
        {
            SAFLogger.Log("target is null");
            return;
        }

        // Only Left, Right, Up and Down are handled; any other FocusDirection value sets nothing
        // here or in the reverse switch below.
        switch(direction)
        {
            case View.FocusDirection.Left:
              source.LeftFocusableView = target;
              break;
            case View.FocusDirection.Right:
              source.RightFocusableView = target;
              break;
            case View.FocusDirection.Up:
              source.UpFocusableView = target;
              break;
            case View.FocusDirection.Down:
              source.DownFocusableView = target;
              break;
        }

        //如果需要设置反向规则
        if(bSetReverseRule)
        {
            SAFLogger.Log("bSetReverseRule=" + bSetReverseRule);
            switch(direction)
            {
                case View.FocusDirection.Left:
                  target.RightFocusableView = source;
                  break;
                case View.FocusDirection.Right:
                  target.LeftFocusableView = source;
                  break;
                case View.FocusDirection.Up:
                  target.DownFocusableView = source;
                  break;
                case View.FocusDirection.Down:
                  target.UpFocusableView = source;
                  break;
            }
        }
    }
    
    /// <summary>
    /// Public null-checked entry to getNextItemRule; it only reads the stored rule and does not
    /// move focus.
    /// </summary>
    public FluxView GetNextItemRule(FluxView source, View.FocusDirection direction)
    {
        SAFLogger.Log("GetNextItemRule, source = " + source);

        if(null == source)
        {
            SAFLogger.Log("Source is null, return ");
            return null;
        }

        SAFLogger.Log("source is not null");
        FluxView nextView = null;
        nextView = getNextItemRule(source, direction);

        return nextView;
    }

    private void clearNextItemRule(FluxView source, View.FocusDirection direction)
    {
        if(source == null)
        {
            SAFLogger.Log("source is null, return. Plz check in client. ");
            return;
        }

        SAFLogger.Log("clear Next Item rule :" + direction);

        switch(direction)
        {
            case View.FocusDirection.Left:
                source.LeftFocusableView = null;
              break;
            case View.FocusDirection.Right:
                source.RightFocusableView = null;
              break;
            case View.FocusDirection.Up:
                source.UpFocusableView = null;
              break;
            case View.FocusDirection.Down:
                source.DownFocusableView = null;
              break;
        }
    }

    public void ClearNextItemRule(FluxView source, View.FocusDirection direction)
    {
        clearNextItemRule(source, direction);
    }
   
    /// <summary>
    /// Removes all four directional rules of source at once, unlike the overload above that clears
    /// a single direction.
    /// </summary>
    public void ClearNextItemRule(FluxView source)
    {
        if(source == null)
        {
            SAFLogger.Log("source is null, return");
            return;
        }

        source.RightFocusableView = null;
        source.LeftFocusableView = null;
        source.DownFocusableView = null;
        source.UpFocusableView = null;
    }
    
    /// <summary>
    /// Shared lookup for GetNextItemRule and OnPreFocusChange. The as-cast gives null for a rule
    /// that points at a view which is not a FluxView, and directions other than the four arrows
    /// also give null.
    /// </summary>
    private FluxView getNextItemRule(FluxView source, View.FocusDirection direction)
    {
        FluxView target = null;
        if(source == null)
        {
            SAFLogger.Log("source is null, return");
            return null;
        }
        switch(direction)
        {
            case View.FocusDirection.Left:
              target = source.LeftFocusableView as FluxView;
              break;
            case View.FocusDirection.Right:
              target = source.RightFocusableView as FluxView;
              break;
            case View.FocusDirection.Up:
              target = source.UpFocusableView as FluxView;
              break;
            case View.FocusDirection.Down:
              target = source.DownFocusableView as FluxView;
              break;
        }
        return target;
    }


    private void Instance_FocusGroupChanged(object sender, FocusManager.FocusGroupChangedEventArgs e)
    {
    }

    private void Instance_FocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
    {
    }

    /// <summary>
    /// Handler that the constructor attaches to FocusManager.PreFocusChange; it returns null on
    /// every call.
    /// </summary>
    private FluxView Instance_PreFocusChange(object source, FocusManager.PreFocusChangeEventArgs e)
    {
        return null;
    }
}
