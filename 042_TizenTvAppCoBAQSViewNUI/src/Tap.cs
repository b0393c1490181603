using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// tap area object
    /// </summary>
    internal class TapArea
    {
        /// <summary>
        /// name of the area
        /// </summary>
        public string name;

        /// <summary>
        /// layout of tap gesture
        /// </summary>
        public Layout tapLayout;
    }

    /// <summary>
    /// the gesture of tap
    /// </summary>
    internal class Tap
    {
        /// <summary>
        /// Kept so Dispose can unsubscribe the same delegate it attached.
        /// </summary>
        private DaliEventHandler<object, TapGestureDetector.DetectedEventArgs> detected;
        protected List<TapArea> tapAreaList = null;
        private TapGestureDetector tapDetector = null;

        /// <summary>
        /// tap gesture of QS
        /// </summary>
        /// <param name="func">callback func of tap event</param>
        public Tap(DaliEventHandler<object, TapGestureDetector.DetectedEventArgs> func)
        {
            if (tapDetector == null)
            {
                CommLogger.Error("[TAP]: Tap");
                // Requires a single tap.
                tapDetector = new TapGestureDetector(1);
                tapDetector.Detected += func;
                this.detected = func;
                tapAreaList = new List<TapArea>();
            }
        }

        /// <summary>
        /// destroy the tap gesture object
        /// </summary>
        public void Dispose()
        {
            // A second call does nothing. The area list is not cleared, so its entries hold the
            // destroyed layouts.
            if (tapDetector != null)
            {
                CommLogger.Error("[TAP]: Tap Dispose");
                foreach (TapArea area in tapAreaList)
                {
                    if (area != null)
                    {
                        DestroyUtility.DestroyView<Layout>(ref area.tapLayout);
                    }
                }

                tapDetector.Detected -= this.detected;
                tapDetector.DetachAll();
                tapDetector.Dispose();
                tapDetector = null;
            }
        }

        /// <summary>
        /// attach the tap gesture to view
        /// </summary>
        /// <param name="obj">view</param>
        public void Attach(View obj)
        {
            if (tapDetector != null && obj != null)
            {
                CommLogger.Error("[TAP]: Attach");
                tapDetector.Attach(obj);
            }
        }

        /// <summary>
        /// detach the tap gesture from view
        /// </summary>
        /// <param name="obj">view</param>
        public void Detach(View obj)
        {
            if (tapDetector != null && obj != null)
            {
                CommLogger.Error("[TAP]: Detach");
                tapDetector.Detach(obj);
            }
        }

        /// <summary>
        /// The layout is added to parent before it is returned, so the caller never has to add it.
        /// Sizes and positions are in units.
        /// </summary>
        private Layout CreateLayout(View parent, int x, int y, int width, int height, string name = "")
        {
            Layout layout = new Layout();
            layout.Name = name;
            layout.UnitSize = new UnitSize(width, height);
            layout.UnitPosition = new UnitPosition(x, y);
            layout.LayoutParam.ItemGap = 0;
            layout.LayoutParam.Align = Aligns.Center;
            parent.Add(layout);
            return layout;
        }

        /// <summary>
        /// attach the tap gesture to view
        /// </summary>
        /// <param name="parent">parent view</param>
        /// <param name="name">tap area name</param>
        /// <param name="x">x of top</param>
        /// <param name="y">y of top</param>
        /// <param name="w">w of tap area</param>
        /// <param name="h">h of tap area</param>
        public void Attach(View parent, string name, int x, int y, int w, int h)
        {
            // Each call makes a new area, even for a name already in the list. After Dispose the
            // layout is still created and added to parent but not attached.
            CommLogger.Error("[TAP]: Attach");
            TapArea tapArea = new TapArea();
            tapArea.name = name;
            tapArea.tapLayout = this.CreateLayout(parent, x, y, w, h, name);

            tapAreaList?.Add(tapArea);

            tapDetector?.Attach(tapArea.tapLayout);
        }
    }
}
