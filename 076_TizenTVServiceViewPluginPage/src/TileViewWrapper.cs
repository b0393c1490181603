/*
 * Wraps a tile view with extra pointer and touch behaviour: a small arrow indicator under the tile
 * that asks the owner to open a menu, a floating description popup, and an account menu for one
 * tile type. Events from the input device manager, hover, long press, mouse wheel, scroll state
 * and window touch interception all lead into the show and hide methods for these pieces. The
 * account menu and floating description are static, so all wrappers share one instance of each,
 * which is refilled for whichever tile last asked. Scroll and window-touch handlers are removed
 * before being added so repeated shows keep one subscription, and Dispose detaches them. The owner
 * hooks the public Action fields to receive size, action, plugin event and menu requests.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.BPI.Interface;
using Tizen.TV.Service.CoBA.BPI.Model;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json.Linq;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Controller;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen;
using Tizen.NUI.Binding;
using Tizen.TV.Service.CoBA.Utils;
using Tizen.TV.Application.Window;
using static Tizen.TV.Application.Window.CursorMgrUtilExtension;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class TileViewWrapper : TileView
    {
        /// <summary>
        /// Arrow image and its slide-in animation are built lazily by CreateIndicator and released
        /// by DestroyItem, so both may be null at any time.
        /// </summary>
        private ImageBox indicator = null;
        private FluxAnimation indicatorAnimation = null;
        public bool NListMode { get; set; } = false;
        /// <summary>
        /// Set by every ShowIndicator call on a preview tile, even when the arrow was not attached;
        /// indicatorVisible below tracks whether the arrow is actually parented and subscribed.
        /// </summary>
        private bool bIsIndicatorShown = false;
        protected bool systemMenuExist = false;

        /// <summary>
        /// Device that was current when indicatorAnimation was last built; a different device
        /// forces a rebuild, because the target offset depends on the device.
        /// </summary>
        DevClass prevInputDev = DevClass.None;

        /// <summary>
        /// True while the current input device is touch; set in the constructor and recomputed on
        /// each device change.
        /// </summary>
        protected bool bIsCurrInputTouch = false;

        bool indicatorVisible = false;

        LongPressGestureDetector longPressGestureDetector = null;

        /// <summary>
        /// True between a hover Down/Motion and a hover Up/Leave/Interrupted; ProcessScroll uses it
        /// to bring the description back once scrolling stops.
        /// </summary>
        bool bHovered = false;
        /// <summary>
        /// A null attribute falls back to the default scales and height. The device manager is a
        /// singleton, so the InputDeviceChanged subscription is removed again in Dispose.
        /// </summary>
        public TileViewWrapper(TileViewAttribute attribute) : base()
        {
            if (attribute == null)
            {
                Attribute = new TileViewAttribute(VPGUIConfig.DEFAULT_FOCUSED_SCALE, VPGUIConfig.DEFAULT_SELECTED_SCALE, VPGUIConfig.DEFAULT_CONTENT_HEIGHT);
            }
            else
            {
                Attribute = attribute;
            }
            if (Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == DevClass.Touch)
            {
                bIsCurrInputTouch = true;
            }

            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
            this.WheelEvent += TileViewWrapper_WheelEvent;
            longPressGestureDetector = new LongPressGestureDetector();
            // GestureOptions.Instance is shared, so this 1000 ms hold time applies beyond this one
            // detector.
            GestureOptions.Instance.SetLongPressMinimumHoldingTime(1000);
            longPressGestureDetector.Detected += LongPressGestureDetector_Detected;
            longPressGestureDetector.Attach(this);
        }

        /// <summary>
        /// Only touch input reacts, and only to the Started state, so the description appears once
        /// per press rather than on every gesture update.
        /// </summary>
        private void LongPressGestureDetector_Detected(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            FSLogger.InfoC("bIsCurrInputTouch: %s1", bIsCurrInputTouch ? "T" : "F");
            if (bIsCurrInputTouch)
            {
                switch (e.LongPressGesture.State)
                {
                    case Gesture.StateType.Started:
                        ShowFloatingDescription();       
                        break;
                }
            }
        }

        /// <summary>
        /// Returning false leaves the wheel event unconsumed, so scrolling still proceeds after the
        /// description is hidden.
        /// </summary>
        private bool TileViewWrapper_WheelEvent(object source, WheelEventArgs e)
        {
            HideFloatingDescription();

            return false;
        }

        /// <summary>
        /// The flag is cleared first, so any device other than touch ends touch mode. Touch shows
        /// the arrow, key hides it, and any other device leaves it as it is.
        /// </summary>
        protected virtual void InputDeviceChanged()
        {
            bIsCurrInputTouch = false;
            if (Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == DevClass.Touch)
            {
                ShowIndicator(true);
                bIsCurrInputTouch = true;
            }
            else if (Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == DevClass.Key)
            {
                HideIndicator(true);
            }
        }

        /// <summary>
        /// Only the first hover point's state is used. The "VPActiveIcon" tile type drives the
        /// account menu; all other types drive the arrow and the description. Returns false, so the
        /// hover is not consumed.
        /// </summary>
        public virtual bool OnHovered(object source, HoverEventArgs e)
        {
            var stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());
            FSLogger.InfoC("%s1", tvm?.Type);
            switch(stateType)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    if (tvm?.Type == "VPActiveIcon")
                    {
                        ShowAccountMenu();
                    }
                    else
                    {
                        if (!bIsIndicatorShown)
                        {
                            ShowIndicator(true);
                        }
                        // Removing and then adding keeps exactly one ProcessScroll subscription,
                        // however many Motion events arrive.
                        VPGUIConfig.ScrollStateChanged -= ProcessScroll;
                        VPGUIConfig.ScrollStateChanged += ProcessScroll;
                        if (VPGUIConfig.BeingScrolled == false)
                        {
                            ShowFloatingDescription();
                        }
                        else
                        {
                            HideFloatingDescription();
                        }
                        bHovered = true;
                    }
                    break;
                case PointStateType.Up:
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    if (tvm?.Type == "VPActiveIcon")
                    {
                        HideAccountMenu();
                    }
                    else
                    {
                        // In touch mode the arrow stays up after the pointer leaves, since touch
                        // mode keeps it visible without hover.
                        if (bIsIndicatorShown && !bIsCurrInputTouch)
                        {
                            HideIndicator(true);
                        }
                        VPGUIConfig.ScrollStateChanged -= ProcessScroll;
                        HideFloatingDescription();
                        bHovered = false;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Does nothing when there is no menu data. The shared menu is created once, then refilled
        /// with this tile's data and owner. An empty list hides it, and the layout is then
        /// refreshed.
        /// </summary>
        public void ShowAccountMenu()
        {
            if (tvm?.CurrentElement?.MenuData == null)
                return;

            if (accountMenu == null)
            {
                accountMenu = new AccountMenu(tvm.CurrentElement.MenuData, this) { SelectedTile = tvm.Tile };
                accountMenu.CreateEditIcon();
            }
            else
            {
                accountMenu.UpdateData(tvm.CurrentElement.MenuData, tvm.Tile, this);
            }

            if (tvm.CurrentElement.MenuData.Count > 0)
                accountMenu.ShowMenu();
            else
                accountMenu.HideMenu();

            UpdateLayout();
        }
        public void HideAccountMenu()
        {
            accountMenu?.HideMenu();
            UpdateLayout();
        }

        /// <summary>
        /// Set from outside; methods here reach it through ?. so that a null model is tolerated.
        /// </summary>
        public TileViewModel tvm = null;

        /// <summary>
        /// Child items are destroyed only on explicit disposal, but every event unsubscription runs
        /// for both dispose types, so singletons and the window stop referencing this wrapper.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                DestroyItem();
            }
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
            bHovered = false;
            VPGUIConfig.ScrollStateChanged -= ProcessScroll;
            this.WheelEvent -= TileViewWrapper_WheelEvent;

            Window.Instance.InterceptTouchEvent -= WindowInstance_InterceptTouchEvent;
            longPressGestureDetector.Detected -= LongPressGestureDetector_Detected;
            longPressGestureDetector.Dispose();
            base.Dispose(type);
        }

        /// <summary>
        /// Releases the arrow and its animation before the base item cleanup.
        /// </summary>
        public override void DisposeItem()
        {
            DestroyItem();
            base.DisposeItem();
        }
        /// <summary>
        /// The arrow is stopped and its touch handler removed before the helpers dispose it and
        /// clear the fields, so the next CreateIndicator builds fresh objects.
        /// </summary>
        private void DestroyItem()
        {
            FSLogger.DebugC("Destroy");
            if (indicator != null)
            {
                indicator.Stop();
                indicator.TouchEvent -= Indicator_TouchEvent;
            }
            EraseUtil.DisposeAndEraseComponent<ImageBox>(ref indicator);
            EraseUtil.DisposeAndEraseAni<FluxAnimation>(ref indicatorAnimation);
        }

        /// <summary>
        /// These raisers forward to the owner's callbacks with this wrapper as the sender; when no
        /// callback is set they do nothing.
        /// </summary>
        protected void SizeChanged()
        {
            if (WrapperSizeChanged != null)
            {
                FSLogger.DebugC("WrapperSizeChanged");
                WrapperSizeChanged?.Invoke(this);
            }
        }
        protected void ViewPluginEvent(string sendData)
        {
            if (WrapperViewPluginEvent != null)
            {
                FSLogger.DebugC("ViewPluginEvent");
                WrapperViewPluginEvent?.Invoke(this,sendData);
            }
        }
        protected void DoAction(JObject obj)
        {
            if (WrapperDoAction != null)
            {
                FSLogger.DebugC("WrapperDoAction");
                WrapperDoAction?.Invoke(this,obj);
            }
        }
        public Action<Component> WrapperSizeChanged = null;
        public Action<Component, JObject> WrapperDoAction = null;
        public Action<Component, string> WrapperViewPluginEvent = null;
        /// <summary>
        /// Shared by every wrapper, so showing the menu or the description for one tile replaces
        /// what another tile showed.
        /// </summary>
        static AccountMenu accountMenu;
        static FloatingDescription floatingDescription;
        /// <summary>
        /// In touch mode, ProcessScroll is subscribed so that a scroll hides the popup. That
        /// subscription happens before the tile-ID check, so the excluded tile still gets it but
        /// never shows a description.
        /// </summary>
        public void ShowFloatingDescription()
        {
            FSLogger.InfoC("ShowFloatingDescription: %s1", tvm?.Tile.ID);
            if (Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == DevClass.Touch)
            {
                VPGUIConfig.ScrollStateChanged -= ProcessScroll;
                VPGUIConfig.ScrollStateChanged += ProcessScroll;
            }
            if (tvm?.Tile?.ID == "s/livetv.recent_pig@Recent")
                return;

            if (floatingDescription == null)
            {
                floatingDescription = new FloatingDescription();
                FSLogger.DebugC("floatingDescription = new FloatingDescription()");
            }
            if (floatingDescription != null)
            {
                floatingDescription.ShowFloatingDescription(this);
            }

            // A touch Down anywhere in the window closes the popup; the handler is removed and
            // then added to keep one subscription.
            Window.Instance.InterceptTouchEvent -= WindowInstance_InterceptTouchEvent;
            Window.Instance.InterceptTouchEvent += WindowInstance_InterceptTouchEvent;
        }

        /// <summary>
        /// Returns false, so the intercepted touch still reaches its normal target.
        /// </summary>
        private bool WindowInstance_InterceptTouchEvent(object source, Window.TouchEventArgs e)
        {
            if (e.Touch.GetState(0) == PointStateType.Down)
            {
                HideFloatingDescription();
            }
            return false;
        }

        /// <summary>
        /// When scrolling starts, the description is hidden; when it stops, the description is
        /// shown again only if the pointer is still hovering this tile.
        /// </summary>
        private void ProcessScroll(bool IsScrolled)
        {
            if (IsScrolled == true)
            {
                HideFloatingDescription();
            }
            else
            {
                if (bHovered == true)
                {
                    ShowFloatingDescription();
                }
            }
        }
        /// <summary>
        /// Outside touch mode, the scroll subscription is left in place; the hover Leave path
        /// removes it. The window intercept is always dropped.
        /// </summary>
        public void HideFloatingDescription()
        {
            FSLogger.InfoC("HideFloatingDescription: %s1", tvm?.Tile.ID);
            if (Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == DevClass.Touch)
            {
                VPGUIConfig.ScrollStateChanged -= ProcessScroll;
            }
            if (floatingDescription != null)
            {
                floatingDescription.HideFloatingDescription();
            }
            Window.Instance.InterceptTouchEvent -= WindowInstance_InterceptTouchEvent;
        }

        /// <summary>
        /// In touch mode the arrow is only ever shown here, never hidden. Otherwise it needs focus,
        /// a system menu, no open menu and no move in progress; if any of these fails, it is hidden
        /// without animation.
        /// </summary>
        public void UpdateIndicator()
        {
            FSLogger.InfoC("systemMenuExist: %s1", systemMenuExist? " T" :"F");
            if (bIsCurrInputTouch)
            {
                if (systemMenuExist)
                {
                    ShowIndicator(true);
                }
            }
            else
            {
                if (Focused && systemMenuExist && !Tizen.TV.Service.ViewPlugin.Page.CurrentState.MenuDisplayed && !Tizen.TV.Service.ViewPlugin.Page.CurrentState.MovingState)
                {
                    ShowIndicator(true);
                    return;
                }
                else
                {
                    HideIndicator(false);
                }
            }
        }

        /// <summary>
        /// Only the "SettingPreview" and "SourcePreview" types have an arrow; any other type
        /// returns without changing state. The condition repeats the rules in UpdateIndicator.
        /// </summary>
        protected override void ShowIndicator(bool withAni)
        {
            if (tvm?.Type != "SettingPreview" && tvm?.Type != "SourcePreview")
                return;
            FSLogger.InfoC("systemMenuExist: %s1", systemMenuExist? " T" :"F");
            base.ShowIndicator(withAni);
            FSLogger.InfoC("systemMenuExist: %s1", systemMenuExist? " T" :"F");
            if ((bIsCurrInputTouch && systemMenuExist) || (!bIsCurrInputTouch && systemMenuExist && !Tizen.TV.Service.ViewPlugin.Page.CurrentState.MenuDisplayed && !Tizen.TV.Service.ViewPlugin.Page.CurrentState.MovingState))
            {
                // Enlarges the touch area by 100 on one edge while the arrow is up; HideIndicator
                // sets it back to zero.
                TouchAreaOffset = new Offset(0, 0, 100, 0);
                CreateIndicator();
                // indicatorVisible blocks a second attach, which would otherwise add a duplicate
                // TouchEvent subscription. Unparent before Add makes sure the arrow has a single
                // parent.
                if (indicator != null && indicatorVisible == false)
                {
                    indicator.Unparent();
                    Add(indicator);
                    indicator.Show();
                    indicator.RaiseToTop();
                    indicator.Play();
                    indicatorVisible = true;
                    indicatorAnimation.Play();
                    indicator.TouchEvent += Indicator_TouchEvent;               
                }
            }
            bIsIndicatorShown = true;
        }

        /// <summary>
        /// Uses the same type filter as ShowIndicator. The arrow is detached only if it was
        /// attached, so repeated hides are harmless.
        /// </summary>
        protected override void HideIndicator(bool withAni)
        {
            if (tvm?.Type != "SettingPreview" && tvm?.Type != "SourcePreview")
                return;

            TouchAreaOffset = new Offset(0, 0, 0, 0);
            base.HideIndicator(withAni);
            if (indicatorVisible && indicator != null)
            {
                indicatorVisible = false;
                indicator.Unparent();
                indicator.Hide();
                indicator.TouchEvent -= Indicator_TouchEvent;
            }
            bIsIndicatorShown = false;
        }

        public virtual bool GetFocusable()
        {
            return true;
        }
        
        public virtual void UpdateDummyResource(bool dummyResource)
        {

        }

        /// <summary>
        /// The image is built once. Under touch it starts fully opaque. Otherwise it starts hidden
        /// at opacity 0, and its state values make it opaque only when focused or hovered.
        /// </summary>
        void CreateIndicator()
        {
            if (indicator == null)
            {
                indicator = new ImageBox
                {
                    Name = "Indicator",
                    UnitSize = new UnitSize(22, 7),
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true,
                    ResourceUrl = VPGUIConfig.FUNCTION_ARROW,
                    Opacity = bIsCurrInputTouch ? 1 : 0,
                };
                indicator.InputEnabler["Touch"] = true;
                indicator.InputEnabler["Tap"] = true;

                if (!bIsCurrInputTouch)
                {
                    indicator.Hide();
                    if (indicator.State != null)
                    {
                        indicator.State.ChangeStatePropertyValue(StateUtility.Normal, "Opacity", 0f);
                        indicator.State.ChangeStatePropertyValue(StateUtility.NormalFocused, "Opacity", 1f);
                        indicator.State.ChangeStatePropertyValue(StateUtility.NormalHovered, "Opacity", 1f);
                    }
                }               
            }
            DevClass type = Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice;
            // The animation is rebuilt when none exists or the device has changed since the last
            // build, so the offset matches the current device.
            if (indicatorAnimation == null || type != prevInputDev)
            {
                prevInputDev = type;
                indicatorAnimation = new FluxAnimation(333)
                {
                    EndAction = Animation.EndActions.Cancel
                };
                // mul is 1 for remote-key input and 2 otherwise. If UnitToPixel(4) returned 12,
                // that is over 10, so 2*2*2=8 is subtracted, giving 4. If UnitToPixel(2) returned
                // 6, then 1*1=1 is subtracted, giving 5.
                int mul = Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey()? 1 : 2;
                int posY = DisplayMetrics.Instance.UnitToPixel(2*mul);
                if(posY > 10){
                    posY -= 2*mul*mul;
                }else{
                    posY -= mul*mul;
                }
                // The arrow slides to posY over 333 ms, and its fade-in starts 83 ms later.
                indicatorAnimation.AnimateTo(indicator, "PositionY", posY, delay: 0, duration: 333, alphaFunction: VPGUIConfig.ALPHAFUNCTION_BASIC);
                indicatorAnimation.AnimateTo(indicator, "Opacity", 1f, delay: 83, duration: 333, alphaFunction: VPGUIConfig.ALPHAFUNCTION_BREATH_IN);
            }
        }

        /// <summary>
        /// On Down, the arrow asks the owner to open the menu for this tile, but only while the
        /// arrow is marked shown. Outside touch mode the arrow then hides. Returning true consumes
        /// the touch.
        /// </summary>
        bool Indicator_TouchEvent(object source, TouchEventArgs e)
        {
            if (e.Touch.GetState(0) == PointStateType.Down)
            {
                if (bIsIndicatorShown == true)
                {
                    ShowMenuByTouch?.Invoke(tvm?.Tile);

                    if (!bIsCurrInputTouch)
                    {
                        HideIndicator(true);
                    }
                }
            }
            return true;
        }
        void IndicatorExecute(object sender, FLUX.Component.ExecuteEventArgs e)
        {
            ShowMenuByExcute?.Invoke();
        }
        public Action ShowMenuByExcute = null;
        /// <summary>
        /// The owner sets this callback; it receives the tile from the model, or null when there is
        /// no model.
        /// </summary>
        public Action<Tile> ShowMenuByTouch = null;
    }
}
