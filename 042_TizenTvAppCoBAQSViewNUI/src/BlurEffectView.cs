/*
 * Builds a full-size horizontal flex container that holds a rounded, tinted inner layout with a
 * detail blur child, and lets callers switch the blur on and off. The constructor nests the blur
 * view inside the inner layout, whose height follows the settings list unit size. Update refreshes
 * that height and the outer alignment. Active and DeActive forward to the blur view and log
 * failures instead of throwing them. On explicit disposal, Dispose releases the blur view before
 * its layout.
 */
using System;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// blur effect view
    /// </summary>
    internal class BlurEffectView : Layout
    {
        /// <summary>
        /// The blur child. It stays null if its construction throws, which the null-conditional
        /// calls in Active and DeActive tolerate.
        /// </summary>
        private BlurView blurView = null;
        /// <summary>
        /// Inner container that carries the tint color and the rounded corners behind the blur
        /// view.
        /// </summary>
        private Layout blurLayout = null;

        /// <summary>
        /// Constructor of BlurEffectView
        /// </summary>
        public BlurEffectView() : base(LayoutTypes.FlexH)
        {
            this.Name = "_BlurEffectView_FlexH";

            // The outer container fills its parent in both directions. Its left-center alignment
            // is only a starting value, because Update overwrites it.
            this.LayoutParam.Align = Aligns.LeftCenter;
            this.LayoutParam.ItemGap = 0;
            this.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            this.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            // Height comes from ResourceDef.SettingListUnitSize.Height, width fills the parent
            // (set below), and all four corners get radius 2.
            blurLayout = new Layout(LayoutTypes.FlexH)
            {
                UnitSizeHeight = ResourceDef.SettingListUnitSize.Height,
                UnitCornerRadius = new Vector4(2, 2, 2, 2)
            };

            blurLayout.LayoutParam.Align = Aligns.Center;
            blurLayout.LayoutParam.ItemGap = 0;
            blurLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            this.Add(blurLayout);

            // Blur creation, the alpha mask and the tint share one try block, so any exception is
            // logged and the constructor still finishes.
            try
            {
                blurView = new BlurView(BlurView.BlurViewType.DetailBlur, BlurView.BlurViewStyle.Outer)
                {
                    Name = "BlurView",
                    UnitCornerRadius = 2,
                    UnitSizeHeight = ResourceDef.SettingListUnitSize.Height
                };
                CommLogger.Error("---------------------------Remove blurview.BackgroundImage------------------------------");
                // Makes the blur stretch over the whole inner layout.
                blurView.LayoutParam = new LayoutItemParam
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                };

                // The relative part has no leading slash, so the result is only a well-formed path
                // when LocalResPath ends in a separator.
                blurView.AlphaMaskUrl = ResourceDef.LocalResPath + "images/CONTROL_UI/Alpha.png";
                // Both tints are black. Alpha is 0.92 when TVProductCheck.IsLite() is true and 0.6
                // otherwise.
                if (TVProductCheck.IsLite())
                {
                    CommLogger.Error("---------------------------blurLayout.BackgroundColor 0.0f, 0.0f, 0.0f, 0.92f------------------------------");
                    blurLayout.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.0f, 0.0f, 0.92f);
                }
                else
                {
                    CommLogger.Error("---------------------------blurLayout.BackgroundColor 0.0f, 0.0f, 0.0f, 0.60f------------------------------");
                    blurLayout.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.0f, 0.0f, 0.6f);
                }
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }

            // This runs after the try block, so a blur view that was created before a later step
            // failed is still attached.
            blurLayout.Add(blurView);
        }

        /// <summary>
        /// call to active blurview effect
        /// </summary>
        public void Active()
        {
            try
            {
                CommLogger.Info("[BlurView] Blur View Active");
                // The null-conditional skips the call when blur creation failed in the
                // constructor.
                blurView?.Activate();
            }
            catch (Exception e)
            {

                CommLogger.Error(e.Message ?? "");
            }
        }
        /// <summary>
        /// Re-reads the unit height so a changed SettingListUnitSize applies on the next call. The
        /// alignment goes to the outer container, not the inner layout. QSBlurView.Add calls this
        /// before each insertion.
        /// </summary>
        public void Update(Aligns align)
        {
            this.blurView.UnitSizeHeight = ResourceDef.SettingListUnitSize.Height;
            this.LayoutParam.Align = align;

        }
        /// <summary>
        /// call to deactive blurview effect
        /// </summary>
        public void DeActive()
        {
            try
            {
                blurView?.Deactivate();
            }
            catch (Exception e)
            {

                CommLogger.Error(e.Message ?? "");
            }
        }

        /// <summary>
        /// Dispose all resource of BlurView
        /// </summary>
        /// <param name="type"></param>
        protected override void Dispose(DisposeTypes type)
        {
            // Makes a second Dispose call a no-op.
            if (Disposed)
            {
                return;
            }

            // Children are released only on explicit disposal, blur view first and then its
            // layout. Both are passed by ref, which lets the helper clear the fields.
            if (type == DisposeTypes.Explicit)
            {
                DestroyUtility.DestroyView<BlurView>(ref blurView);
                DestroyUtility.DestroyView<Layout>(ref blurLayout);
            }

            // The base class is disposed last, after the children it contains.
            base.Dispose(type);
        }
    }
}
