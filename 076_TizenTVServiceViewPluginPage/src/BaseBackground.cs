/*
 * Base class for page background implementations that keeps a reference to a scroll view. Every
 * virtual member here does nothing, so subclasses override only what they need. By default no
 * background layer is returned (null) and the count is -1.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX.Component;
using NUIView = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class BaseBackground
    {
        protected BaseScrollView bgScrollView = null;

        public BaseBackground(BaseScrollView bgScrollView)
        {
            this.bgScrollView = bgScrollView;
        }

        public virtual void OnHighContrastChanged()
        {
        }

        public virtual void SetDim(bool isDim)
        {
        }

        public virtual Layout GetBackgroundLayer(int index)
        {
            return null;
        }

        /// <summary>
        /// Returns -1 rather than 0, so "no count available" can be told apart from "zero layers".
        /// </summary>
        public virtual int GetCount(NUIView view)
        {
            return -1;
        }

        public virtual void Destroy()
        {
        }

        public virtual void UpdateBackgroundScrollType(int bgIndex, int layerHeight, string scrollType, float scrollOffset)
        {
        }

        public virtual void UpdateLayerBackground(IReadOnlyList<TileViewModel> layerList, bool isDim = false)
        {
        }
    }
}
