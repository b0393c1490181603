using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Text;


namespace Tizen.TV.Service.ViewPlugin
{
  /// <summary>
  /// This class is to handle ButtonPreview ViewPlugin.
  /// </summary>
  /// <remarks>
  /// This ViewPlugin is used to display Button in Contents Browser Bottom.
  /// </remarks>
  internal class VPButtonView : VPViewBase
  {
    /// <summary>
    /// Value is "ButtonPreview"
    /// </summary>
    public static readonly string CLASS_ID = "ButtonPreview";

    /// <summary>
    /// Value is "This ViewPlugin is used to display Button in Contents Browser Bottom."
    /// </summary>
    public static readonly string DOXYGEN = "This ViewPlugin is used to display Button in Contents Browser Bottom.";
    /// <summary>
    /// Created in Create and disposed in Destroy; UpdateView uses it, so it must not run before
    /// Create or after Destroy.
    /// </summary>
    protected ButtonBasicIcon button = null;

    /// <summary>
    /// The same 9 by 9 size is given to the button and to the plugin view, and is reported as the
    /// unfocused size.
    /// </summary>
    protected UnitSize unfocusedSize = new UnitSize(9, 9);

    /// <summary>
    /// Constructor
    /// </summary>
    public VPButtonView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
    {
      FSLogger.DebugC("");
    }

    /// <summary>
    /// Allocate this class
    /// custom class should be chaged directly by user.
    /// </summary>
    /// <param name="parent">parent</param>
    /// <param name="instanceId">instance id</param>
    /// <returns>inctance of this class</returns>
    public static new ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
    {
      FSLogger.DebugC("Alloc : %s1 %s2", s1: instanceId, s2: CLASS_ID);
      return new VPButtonView(parent, CLASS_ID, instanceId);
    }


    /// <summary>
    /// Create ViewPlugin
    /// This ViewPlugin will be created, wheh corresponding entity rollin(Display Rollin Method)
    /// </summary>
    /// <param name="myView">Its view</param>
    /// <param name="entity">Its Entity</param>
    public override void Create(FluxView myView, Entity entity)
    {
      FSLogger.DebugC("Create: %s1 - %s2", s1: ClassID, s2: InstanceID);
      base.Create(myView,entity);
      // The timer covers the whole build, so its logged time includes the first UpdateView.
      using (var checkTime = new CheckTime("Create ButtonPreview"))
      {
        checkTime.Check();
        // NoScale is set before the button is built and added.
        NoScale = true;
        button = new ButtonBasicIcon("C_ButtonBasicIcon_01",null);
        button.Name = "Button";
        button.UnitSize = new UnitSize(9, 9);
        // Touch, tap and focus are turned off so the button only shows an icon; input and focus
        // are handled by the plugin itself.
        button.InputEnabler["Touch"] = false;
        button.InputEnabler["Tap"] = false;
        button.Focusable = false;
        myView.Add(button);
        // The first data is bound right away so the button has an icon as soon as it is added.
        UpdateView(entity);
      }
    }

      /// <summary>
      /// Destroy ViewPlugin
      /// This ViewPlugin will be destroyed, when coressponding entity rollout(Display Rollout Method)
      /// </summary>
    public override void Destroy()
    {
      FSLogger.DebugC("Destroy %s1 - %s2", s1: ClassID, s2: InstanceID);
      // The button is disposed and the field cleared before the base teardown runs.
      EraseUtil.DisposeAndErase<ButtonBasicIcon>(ref button);
      base.Destroy();
    }

      /// <summary>
      /// Give focused to ViewPlugin
      /// </summary>
      /// <param name="notifyEvent">If value is true, it will call OnFocused callback function.</param>
    public override void OnFocused(bool notifyEvent = true)
    {
      FSLogger.DebugC("OnFocused %s1 - %s2", s1: ClassID, s2: InstanceID);
      base.OnFocused(notifyEvent);
    }


      /// <summary>
      /// Remove focused to ViewPlugin
      /// </summary>
      /// <param name="notifyEvent">If value is true, it will call OnUnfocused callback function.</param>
    public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
    {
      FSLogger.DebugC("OnUnfocused %s1 - %s2", s1: ClassID, s2: InstanceID);
      base.OnUnfocused(selected, notifyEvent);
    }

    /// <summary>
    /// UpdateView with specific entity
    /// </summary>
    /// <param name="entity">entity</param>
   public void UpdateView(Entity entity)
   {
      using(new CheckTime("BindData ButtonPreview"))
      {
        var ui = GetUIData(entity);
        // Only the focused icon path is used below; the unfocused path is resolved and then left
        // unused.
        this.rmInstance.GetLocalPath(entity, ui.focused_icon, ui.unfocused_icon, out var iconFocusedPath, out var iconUnfocusedPath);
        // The size is reset on every update, which undoes any change to the view size since the
        // last one.
        MyFluxView.UnitSize = unfocusedSize;
        // The layout is refreshed only when the icon path really changes, so repeat updates with
        // the same data cost nothing.
        if (button.IconResourceURL != iconFocusedPath)
        {
          button.IconResourceURL = iconFocusedPath;
          button.UpdateLayout();
        }
      }
   }

      /// <summary>
      /// Update ViewPlugin with specific entity.
      /// This ViewPlugin will be updated, wheh corresponding entity refreshed(Display Refresh Method)
      /// </summary>
      /// <param name="entity">its entity</param>
    public override void Update(Entity entity)
    {
      FSLogger.DebugC("Update %s1 - %s2", s1: ClassID, s2: InstanceID);
      // The base update runs first so the data it stores is in place before the view reads the
      // entity.
      base.Update(entity);
      UpdateView(entity);
    }

      /// <summary>
      /// Get unfocused size of ViewPlugin
      /// </summary>
      /// <returns>size of unfocused ViewPlugin</returns>
    public override UnitSize UnfocusedUnitSize()
    {
      return unfocusedSize;
    }

      /// <summary>
      /// Get focused size of ViewPlugin
      /// </summary>
      /// <returns></returns>
    public override Size2D FocusedSize()
    {
      return base.FocusedSize();
    }

      /// <summary>
      /// Get description about this view plugin
      /// </summary>
      /// <returns>Doxygen string</returns>
    public override string Doxygen()
    {
      return DOXYGEN;
    }
  }
}
