/*
 * Builds and tears down a shared window layout tree for keypad views and supplies animation
 * helpers for them. OnInit must run first: it creates a root layout on the window's default layer
 * and a base layout inside it, and subscribes to window resizes. The root, base, blur-parent and
 * fake-view layouts are static, so every instance shares them. A view is then built in order:
 * OnCreateViewLayout, then OnCreateMainBoard inside the blur parent, then OnCreateSettingLayout
 * inside the main board. Opacity fades run on their own 150 ms animation, while scale, opacity and
 * move steps queue on a second animation until PlayAni starts it.
 */
using System;
using Tizen.NUI;
using View = Tizen.NUI.BaseComponents.View;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Logger;
using static Tizen.TV.FLUX.Component.LayoutItemParam;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// A Class With The Basic Structure
    /// </summary>
    internal abstract class KeyPadBase
    {
        /// <summary>
        /// Run this func when the window is created
        /// </summary>
        public static void OnInit()
        {
            CommLogger.Error("[PERFORMANCE_TEST] OnInit START");
            // Sets up rootLayout and baseLayout and hooks Resized, so it must run before any
            // OnCreate* helper that reads those fields.
            CreateBG();
            CommLogger.Error("[PERFORMANCE_TEST] OnInit END");
        }

        public abstract void OnStart();

        /// <summary>
        /// Run this func to destroy
        /// </summary>
        public virtual void OnDestory()
        {
            // Animations are stopped and disposed first, then the setting layouts are destroyed
            // and the blur parent is unparented; the root and base layouts survive until
            // OnRemoveRootBase.
            OnRemoveAnis();
            OnRemoveLayouts();
        }

        /// <summary>
        /// Run this func to destory the fake viwe.
        /// </summary>
        public static void OnDestoryFakeView()
        {
            CommLogger.Error($"[TOGGLELAYOUT]: Remove fake and toggle view!");
            // Both fields are static and shared by all instances; OnCreateFakeView and
            // OnCreateViewLayout create new ones only when the field is null.
            DestroyUtility.DestroyView(ref fakeView);
            DestroyUtility.DestroyView(ref blurViewParent);
        }


        protected void OnRemoveAnis()
        {
            CommLogger.Error($"OnRemoveAnis {isAddOpAniFinishHaddle} {isAddMvAniFinishHaddle}");
            // The flag is set by OnShowOpcAnimation when it attached a Finished handler; in that
            // case ProgressFinished is detached before disposal and the flag is cleared for the
            // next animation.
            if (isAddOpAniFinishHaddle)
            {
                OnRmvAni(ref opAni, ProgressFinished);
                isAddOpAniFinishHaddle = false;
            }
            else
            {
                OnRmvAni(ref opAni);
            }

            if (isAddMvAniFinishHaddle)
            {
                OnRmvAni(ref mvAni, ProgressFinished);
                isAddMvAniFinishHaddle = false;
            }
            else
            {
                OnRmvAni(ref mvAni);
            }

            // opscAni is disposed here; the next AddScaleAni, AddOpacityAni or AddMoveAni call
            // creates a fresh one.
            OnRmvAni(ref opscAni);
        }


        protected void OnRemoveRootBase()
        {
            // The base layout is destroyed before its parent root, and the Resized handler is
            // removed; OnInit has to run again to rebuild the tree.
            DestroyUtility.DestroyView(ref baseLayout);
            DestroyUtility.DestroyView(ref rootLayout);
            Window.Instance.Resized -= WindowResized;
        }

        protected void OnRemoveLayouts()
        {
            RemoveOnBaseLayout();
        }

        protected Layout OnCreateFakeView(Layout parent, bool displayDone = true)
        {
            CommLogger.Error($"OnCreateFakeView");
            // An existing fake view is reused as is, so the parent argument only takes effect on
            // the first call.
            if (fakeView == null)
            {
                CommLogger.Error($"[TOGGLELAYOUT]: Create FakeView");
                fakeView = CreateLayout(parent, LayoutTypes.Linear);
            }

            fakeView.LayoutParam.Align = Aligns.LeftCenter;
            fakeView.LayoutParam.ItemGap = 0;
            // CreateLayout already gives a new view this same height, so the flag only matters for
            // a reused view whose height was changed since.
            if (displayDone)
            {
                fakeView.UnitSizeHeight = ResourceDef.SettingListUnitSize.Height;
            }

            return fakeView;
        }

        protected void OnUpdateLayout()
        {
            rootLayout.UpdateLayout();
        }

        protected void SetInputRegion()
        {
            // With mouse support the whole window keeps receiving input; otherwise input is
            // limited to the bottom strip covered by blurViewParent, which must already exist.
            if (EnviromentCheck.IsSupportMouse())
            {
                CommLogger.Error($"Dont set input region.");
                return;
            }

            // Example: a window 192 units tall with a blur parent 40 units tall gives a region
            // starting at the pixel value of 152 units, spanning the full width and 40 units high.
            UnitSize size = TVWindow.GetWindowUnitSize(Window.Instance);
            int height = blurViewParent.UnitSizeHeight;
            int x = 0;
            int y = DisplayMetrics.Instance.UnitToPixel(size.Height - height);
            int width = DisplayMetrics.Instance.UnitToPixel(size.Width);
            int hainput = DisplayMetrics.Instance.UnitToPixel(height);
            CommLogger.Error($"Set Input Region:  Window Size ({size.Width}, {size.Height}), Rect ({x}, {y}, {width}, {hainput})");
            Window.Instance.SetInputRegion(new Rectangle(x, y, width, hainput));
        }

        /// <summary>
        /// Read once when the type loads, which also sets KeyPadCheck.IsLandScapeMode;
        /// WindowResized keeps both values in step afterwards.
        /// </summary>
        protected static bool isLandScapeMode = KeyPadCheck.GetLandScapeMode();

        /// <summary>
        /// Detaches the given handler, then stops, clears and disposes the animation and nulls the
        /// caller's field through ref; a null animation does nothing, and an exception is logged
        /// and swallowed, leaving the field set if it came before the null assignment.
        /// </summary>
        protected void OnRmvAni(ref Animation ani, EventHandler ProgressReached = null)
        {
            CommLogger.Info($"ani : {ani}, ProgressReached : {ProgressReached}");
            try
            {
                if (ani != null)
                {
                    if (ProgressReached != null)
                    {
                        ani.Finished -= ProgressReached;
                    }

                    ani.Stop();
                    ani.Clear();
                    ani.Dispose();
                    ani = null;
                }
            }
            catch (Exception ex)
            {
                CommLogger.Error("error: " + ex.Message);
            }
        }

        protected void ProgressFinished(object sender, EventArgs e)
        {
            // Serves as a Finished handler and raises the same exit event that the null-layout
            // path below raises.
            EventMgr.Instance.OnExitEvent(true, false);
        }

        protected void OnShowOpcAnimation(Layout layout, float progress = 1.0f, EventHandler OnProgressFinished = null)
        {
            // Any earlier opacity animation is torn down first, so at most one opAni exists per
            // instance.
            if (isAddOpAniFinishHaddle)
            {
                OnRmvAni(ref opAni, ProgressFinished);
                isAddOpAniFinishHaddle = false;
            }
            else
            {
                OnRmvAni(ref opAni);
            }

            opAni = new Animation(150);
            if (OnProgressFinished != null)
            {
                // Setting the flag tells OnRemoveAnis and the next call to detach ProgressFinished
                // before disposing.
                isAddOpAniFinishHaddle = true;
                opAni.Finished += OnProgressFinished;
            }

            if (layout != null)
            {
                // Fades Opacity from its current value to progress over 150 ms; for example, 0
                // fades the layout out and 1 fades it in.
                opAni.AnimateTo(layout, "Opacity", progress);
                opAni.Play();
            }
            else
            {
                // With no layout nothing animates and Finished would never fire, so the exit event
                // is raised here directly, but only when a callback was requested.
                CommLogger.Error($"layout is null");
                if (OnProgressFinished != null)
                {
                    CommLogger.Error($"exit");
                    EventMgr.Instance.OnExitEvent(true, false);
                }
            }
        }

        protected void ClearAni()
        {
            // Stops and clears the queued steps but keeps the instance, so later Add*Ani calls
            // reuse it.
            opscAni?.Stop();
            opscAni?.Clear();

        }

        protected void AddScaleAni(View Icon, bool enlarge = true, int start_time = 0, int end_time = 500, AlphaFunction alpha = null)
        {
            CommLogger.Error($"Scale,{start_time},{end_time}");
            // Steps accumulate on the single opscAni and nothing runs until PlayAni; start_time
            // and end_time bound each step in milliseconds, with linear easing by default.
            if (opscAni == null)
            {
                opscAni = new Animation();
            }

            if (alpha == null)
            {
                alpha = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
            }

            if (Icon != null)
            {
                // Enlarging scales to 1 on all axes, otherwise to 0; a null Icon skips the step
                // but the animation is still created.
                if (enlarge)
                {
                    opscAni.AnimateTo(Icon, "Scale", new Vector3(1.0f, 1.0f, 1.0f), start_time, end_time, alpha);
                }
                else
                {
                    opscAni.AnimateTo(Icon, "Scale", new Vector3(0.0f, 0.0f, 0.0f), start_time, end_time, alpha);
                }
            }
        }

        protected void AddOpacityAni(View Icon, float op = 1.0f, int start_time = 0, int end_time = 500, AlphaFunction alpha = null)
        {
            CommLogger.Error($"Opacity,{op}，{start_time},{end_time}");
            if (opscAni == null)
            {
                opscAni = new Animation();
            }

            if (alpha == null)
            {
                alpha = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
            }

            if (Icon != null)
            {
                // Animates Opacity toward op between start_time and end_time, on the same queue as
                // the other steps.
                opscAni.AnimateTo(Icon, "Opacity", op, start_time, end_time, alpha);
            }
        }

        protected void AddMoveAni(View Icon, float PosY, int start_time = 0, int end_time = 500, AlphaFunction alpha = null)
        {
            CommLogger.Error($"PositionY,{PosY}，{start_time},{end_time}");
            if (opscAni == null)
            {
                opscAni = new Animation();
            }

            if (alpha == null)
            {
                alpha = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
            }

            if (Icon != null)
            {
                // PosY is an absolute target PositionY, not an offset.
                opscAni.AnimateTo(Icon, "PositionY", PosY, start_time, end_time, alpha);
            }
        }

        protected void AddAniFinishFunction(EventHandler OnProgressFinished = null)
        {
            // Handlers attach to the current opscAni only; called before any Add*Ani step, this
            // does nothing.
            if (opscAni != null && OnProgressFinished != null)
            {
                opscAni.Finished += OnProgressFinished;
            }
        }

        protected void RemoveAniFinishFunction(EventHandler OnProgressFinished = null)
        {
            if (opscAni != null && OnProgressFinished != null)
            {
                opscAni.Finished -= OnProgressFinished;
            }
        }

        protected void PlayAni()
        {
            opscAni?.Play();
        }

        protected Layout OnCreateViewLayout(int height, Layout parent = null)
        {
            UnitSize size = TVWindow.GetWindowUnitSize(Window.Instance);

            // The blur parent is created once and reused; each call adds it again under baseLayout
            // or the given parent and resets its size.
            if (blurViewParent == null)
            {
                blurViewParent = new Layout(LayoutTypes.Frame) { Name = "blurViewParent" };
            }

            if (parent == null)
            {
                baseLayout.Add(blurViewParent);
            }
            else
            {
                parent.Add(blurViewParent);
            }

            // The blur parent is registered with QSBlurView each time it is placed.
            QSBlurView.Add(blurViewParent);

            blurViewParent.UnitSizeHeight = height;

            // Width is window width minus SettingListPaddingLeftRight; for example, 192 units with
            // padding 10 gives 182.
            blurViewParent.UnitSizeWidth = size.Width - ResourceDef.SettingListPaddingLeftRight;
            CommLogger.Error($"Window Size: {size.Width}, {size.Height}, {rootLayout.UnitSizeWidth}, {rootLayout.UnitSizeHeight}");

            return blurViewParent;
        }

        protected Layout OnCreateMainBoard()
        {
            // Any previous main board is destroyed first, so repeated calls do not stack boards;
            // blurViewParent must already exist.
            DestroyUtility.DestroyView(ref mainBoard);
            mainBoard = new Layout(LayoutTypes.Linear);
            mainBoard.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            mainBoard.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            mainBoard.LayoutParam.Align = Aligns.BottomCenter;
            mainBoard.LayoutParam.ItemGap = 0;
            blurViewParent.Add(mainBoard);
            return mainBoard;
        }

        protected Layout OnCreateSettingLayout()
        {
            // Two nested linear layouts, each SettingListUnitSize.Height tall and filling parent
            // width; mainBoard must already exist.
            settingLayoutParent = CreateLayout(mainBoard, LayoutTypes.Linear);
            settingLayoutParent.LayoutParam.Align = Aligns.Center;
            settingLayout = CreateLayout(settingLayoutParent, LayoutTypes.Linear);
            settingLayout.LayoutParam.Align = Aligns.Center;
            if (TVProductCheck.IsLite())
            {
                settingLayout.ThemeBackgroundColorChip = "CC_QuickSetting_BG_Blur_Tizen";
            }
            else
            {
                settingLayout.ThemeBackgroundColorChip = "CC_QuickSetting_BG_Blur_Home";
            }

            // Rounds all four corners by 2 units.
            settingLayout.UnitCornerRadius = new Vector4(2.0f);
            return settingLayout;
        }

        /// <summary>
        /// Create a background to Detect global events about window rotation.
        /// </summary>
        private static void CreateBG()
        {
            RootLayout root = new RootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Linear)
            {
                WidthResizePolicy = ResizePolicyType.FillToParent
            };
            rootLayout = root;
            CreateBaseLayout();
            // Subscribed once per OnInit and removed in OnRemoveRootBase.
            Window.Instance.Resized += WindowResized;
        }

        /// <summary>
        /// Update layout when window resized.
        /// </summary>
        private static void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            CommLogger.Error("====================<<WINDOW RESIZE>>============");
            if (blurViewParent != null)
            {
                UnitSize size = TVWindow.GetWindowUnitSize(Window.Instance);

                // The width is recomputed as window width minus 10 units, e.g. 192 gives 182, and
                // the tree is laid out again.
                blurViewParent.UnitSizeWidth = size.Width - 10;
                CommLogger.Error($"Blur Parent Width: {blurViewParent.UnitSizeWidth}, {size.Width}");
                rootLayout.UpdateLayout();
            }

            var state = Window.Instance.GetCurrentOrientation();
            // No orientation preference leaves both landscape flags unchanged.
            if (state == Window.WindowOrientation.NoOrientationPreference)
            {
                CommLogger.Info("Window is not rotated");
            }
            else
            {
                CommLogger.Info($"WindowRotated  {state}");
                if (state == Window.WindowOrientation.Landscape || state == Window.WindowOrientation.LandscapeInverse)
                {
                    isLandScapeMode = true;
                    // The rotation event is raised only when KeyPadCheck's flag actually changes,
                    // so repeated resizes in one orientation raise it once.
                    if (!KeyPadCheck.IsLandScapeMode)
                    {
                        KeyPadCheck.IsLandScapeMode = true;
                        EventMgr.Instance.OnRotationEventHandler(isLandScapeMode);
                    }
                }
                else
                {
                    isLandScapeMode = false;
                    if (KeyPadCheck.IsLandScapeMode)
                    {
                        KeyPadCheck.IsLandScapeMode = false;
                        EventMgr.Instance.OnRotationEventHandler(isLandScapeMode);
                    }
                }
            }
        }

        /// <summary>
        ///create Baselayout
        /// </summary>
        private static void CreateBaseLayout()
        {
            // Replaces an existing base layout so OnInit can run more than once without stacking
            // them.
            if (baseLayout != null)
            {
                rootLayout.Remove(baseLayout);
                baseLayout.Dispose();
            }

            baseLayout = new Layout(LayoutTypes.Linear) { Name = "baseLayout" };
            baseLayout.LayoutParam.ExpandWidthToUIArea = true;
            baseLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            baseLayout.LayoutParam.ItemGap = 0;
            baseLayout.LayoutParam.Align = Aligns.LeftCenter;
            rootLayout.Add(baseLayout);
            rootLayout.UpdateLayout();
        }

        /// <summary>
        /// Clear all layout under baselayout
        /// </summary>
        private void RemoveOnBaseLayout()
        {
            // Setting layouts are destroyed, but the static blur parent is only unparented so
            // OnCreateViewLayout can place it again.
            OnRmvSettingLayout();
            if (blurViewParent)
            {
                blurViewParent.Unparent();
            }
        }

        private Layout CreateLayout(Layout parent, LayoutTypes types)
        {
            Layout layout = new Layout(types);
            layout.UnitSizeHeight = ResourceDef.SettingListUnitSize.Height;
            layout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            parent.Add(layout);
            return layout;
        }

        private void OnRmvSettingLayout()
        {
            // Children are destroyed before their parents.
            DestroyUtility.DestroyView(ref settingLayout);
            DestroyUtility.DestroyView(ref settingLayoutParent);
            DestroyUtility.DestroyView(ref mainBoard);
        }

        /// <summary>
        /// The animations belong to each instance, while the two flags below are static and so
        /// shared by all instances.
        /// </summary>
        private Animation opAni = null;
        private Animation mvAni = null;
        private Animation opscAni = null;
        private static bool isAddOpAniFinishHaddle = false;
        private static bool isAddMvAniFinishHaddle = false;

        /// <summary>
        /// Static tree shared by every keypad view, built by OnInit.
        /// </summary>
        private static RootLayout rootLayout = null;

        private static Layout baseLayout = null;

        private static Layout fakeView = null;

        private static Layout blurViewParent = null;

        private Layout settingLayout = null;

        private Layout mainBoard = null;
        private Layout settingLayoutParent = null;
        public abstract void OnEnd();

        protected abstract void OnCreate();

        protected abstract void OnUpdate();

        protected Layout BaseLayout
        {
            get { return baseLayout; }
        }

        protected bool IsLandScapeMode
        {
            get { return isLandScapeMode; }
        }
    }
}
