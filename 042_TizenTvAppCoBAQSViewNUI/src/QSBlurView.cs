/*
 * A static holder for one shared BlurEffectView. OnCreate creates it hidden, and it is then moved
 * in and out of a parent layout. The expected order is OnCreate, then Add(parent), then Active to
 * show it and start the blur, then DeActive to stop it and detach it, and finally Destory to
 * release it. Parent remembers the last layout it was added to, so DeActive knows where to remove
 * it from.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class QSBlurView
    {
        private static Layout Parent;
        private static BlurEffectView CurBlurView;
        public static void OnCreate()
        {
            CommLogger.Error("[PERFORMANCE_TEST] VrBlurView.OnCreate START");
            CurBlurView = new BlurEffectView();
            // Zero opacity keeps the view invisible until Active raises it to 1.
            CurBlurView.Opacity = 0f;
           
            CommLogger.Error("[PERFORMANCE_TEST] VrBlurView.OnCreate END");
        }

        public static void Add(Layout parent)
        {
            // Does nothing before OnCreate has run or when parent is null, and Parent keeps its
            // previous value in that case.
            if (CurBlurView != null && parent != null)
            {
                CommLogger.Info("[BlurView] Add Blur view");
                // Alignment and height are reset before every insertion.
                CurBlurView.Update(Aligns.LeftCenter);

                parent.Add(CurBlurView);

                parent.UpdateLayout();

                Parent = parent;
            }
        }

        public static void Active()
        {
            CurBlurView.Opacity = 1f;
            CurBlurView?.Active();
        }

        public static void DeActive()
        {
            try
            {
                CommLogger.Info("[BlurView] Blur View DeActive");
                CurBlurView?.DeActive();

                if (Parent != null)
                {
                    Parent.Remove(CurBlurView);
                    Parent.UpdateLayout();
                }
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }
        }

        public static void Destory()
        {
            CommLogger.Info("[BlurView] Blur View Destory");
            // Passed by ref so the helper can clear the shared field.
            DestroyUtility.DestroyView<BlurEffectView>(ref CurBlurView);
        }

        public static BlurEffectView GetBlurView()
        {
            return CurBlurView;
        }
    }
}
