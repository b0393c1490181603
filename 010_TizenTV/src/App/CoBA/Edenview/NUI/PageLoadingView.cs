/*
 * Shows a dimmed full-size overlay on a background layout while a page loads, optionally with a
 * looping frame animation whose file path is read from the tile's UI extension JSON under
 * "loading_icon". Show builds or reuses the overlay and moves focus to a hidden focusable
 * component that swallows key-down events. Hide fades the overlay's opacity to zero, and the
 * fade's Finished handler then disposes the overlay, the image box and the focus holder.
 * DestroyItems does the same teardown and also releases the fade animation, which Show and Hide
 * both need.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class PageLoadingView
    {
        private Layout bgLayout = null;
        private Layout loadingLayout = null;
        private FrameImageBox loadingImageBox = null;
        private FluxAnimation hideAnimation = null;
        private Component dummyComponent = null;

        public PageLoadingView(Layout bgLayout)
        {
            this.bgLayout = bgLayout;

            if(hideAnimation == null)
            {
                hideAnimation = new FluxAnimation(300);
                hideAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_FLUX_BASIC;
                // StopFinal makes a stopped fade land on its end value, which is why Show sets
                // Opacity back to 1 after stopping it.
                hideAnimation.EndAction = Animation.EndActions.StopFinal;
                hideAnimation.Finished += HideAnimation_Finished;
            }
        }

        /// <summary>
        /// Teardown waits for the fade to finish, so the overlay stays visible while it fades out.
        /// </summary>
        private void HideAnimation_Finished(object sender, EventArgs e)
        {
            StopLoading();
        }

        /// <summary>
        /// Parts are built lazily and reused across calls. An empty or whitespace path disposes any
        /// earlier image box, which leaves only the dim layer and the focus holder.
        /// </summary>
        private void CreateLoadingAnimation(string loadingImagePath)
        {
            if( loadingLayout == null )
            {
                loadingLayout = new Layout(LayoutTypes.Linear);
                loadingLayout.Name = "loadingLayout";
                loadingLayout.UnitSize = GUIDef.DEFAULT_CONTENT_VIEW_UNITSIZE;
                loadingLayout.ThemeBackgroundColorChip = "CC_Dim50";

                loadingLayout.LayoutParam.ItemGap = 0;
                loadingLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.Align = Aligns.Center;

                bgLayout.Add(loadingLayout);
            }

            if( !string.IsNullOrWhiteSpace(loadingImagePath) )
            {
                if( loadingImageBox == null )
                {
                    loadingImageBox = new FrameImageBox();
                    loadingImageBox.Name = "loadingImageBox";
                    loadingImageBox.LoopCount = -1;
                    loadingImageBox.UnitSize = new UnitSize(15, 15);
                    loadingImageBox.LiteAnimationOff = false;
                    loadingImageBox.SynchronousLoading = false;
                    loadingImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
                    loadingImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                    loadingLayout.Add(loadingImageBox);
                }

                // The path is reassigned only when it differs, so showing the same icon again does
                // not reload it.
                if( loadingImageBox.JsonFilePath != loadingImagePath )
                {
                    loadingImageBox.JsonFilePath = loadingImagePath;
                }
                loadingImageBox.UpdateLayout();
            }
            else
            {
                EraseUtil.DisposeAndEraseComponent(ref loadingImageBox);
            }


            // This hidden 1x1 component can take focus. Show gives it focus so that key input
            // reaches it instead of the page underneath.
            if( dummyComponent == null )
            {
                dummyComponent = new Component();
                dummyComponent.Focusable = true;
                dummyComponent.UnitSize = new UnitSize(1, 1);
                dummyComponent.Hide();
                loadingLayout.Add(dummyComponent);
                dummyComponent.KeyEvent += OnDummyKeyEvent;
                dummyComponent.UpdateLayout();
            }

            loadingLayout.UpdateLayout();
        }

        /// <summary>
        /// Every key-down is consumed by returning true. Other key states return false and pass on.
        /// </summary>
        private bool OnDummyKeyEvent(Object sender, View.KeyEventArgs e)
        {
            FSLogger.DebugC("OnDummyKeyEvent");
            if( e.Key.State == Key.StateType.Down ) // Disable
            {
                return true;
            }
            return false;
        }

        private void StopLoading()
        {
            FSLogger.InfoC();
            EraseUtil.DisposeAndEraseLayout(ref loadingLayout);
            EraseUtil.DisposeAndEraseComponent(ref loadingImageBox);

            // If the holder still owns focus when it is disposed, focus is sent back to the page.
            if( dummyComponent != null )
            {
                if( dummyComponent.HasFocus() )
                {
                    FSLogger.ErrorC("DummyComponent has focus !!!");
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, false);
                }
                dummyComponent.KeyEvent -= OnDummyKeyEvent;
                EraseUtil.DisposeAndEraseComponent(ref dummyComponent);
            }
        }

        /// <summary>
        /// Call this last: it disposes hideAnimation, and Show and Hide both call into that
        /// animation.
        /// </summary>
        public void DestroyItems()
        {
            StopLoading();

            hideAnimation.Finished -= HideAnimation_Finished;
            EraseUtil.DisposeAndEraseAni(ref hideAnimation);
        }

        internal void Show(Tile loadingTile)
        {
            FSLogger.DebugC("");
            AllAnimationStop();

            // This stays empty when the tile, its element or its extension object is null, or when
            // the JSON does not parse. In that case only the dim layer is shown.
            string loadingIconStr = "";

            if( loadingTile?.CurrentElement?.UiExtensionObject != null )
            {
                JsonMap jsonMap = new JsonMap();
                if( jsonMap.Parse(loadingTile.CurrentElement.UiExtensionObject) )
                {
                    loadingIconStr = jsonMap.GetValueStr(jsonMap.GetNode("loading_icon"));
                }
                // The map is disposed whether or not parsing succeeded.
                jsonMap.Dispose();
            }

            CreateLoadingAnimation(loadingIconStr);
            if( loadingLayout != null )
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("HideSideBar", null)); // hide side bar
                FocusManager.Instance.SetCurrentFocusView(dummyComponent);

                // Raising the overlay keeps it above layouts added to the same background.
                // Resetting opacity undoes any fade that was partly run.
                loadingLayout.RaiseToTop();
                loadingLayout.Opacity = 1.0f;
                loadingImageBox?.Play();
            }
        }

        private void AllAnimationStop()
        {
            hideAnimation.Stop();
        }

        /// <summary>
        /// Any running fade is stopped and a new one starts from the current opacity. Nothing
        /// happens once the overlay has been torn down.
        /// </summary>
        internal void Hide()
        {
            AllAnimationStop();
            if( loadingLayout != null )
            {
                loadingLayout.RaiseToTop();

                // Clear drops earlier AnimateTo targets so that repeated Hide calls do not stack
                // them.
                hideAnimation.Clear();
                hideAnimation.AnimateTo(loadingLayout, "Opacity", 0f);
                hideAnimation.Play();
            }
        }
    }
}
