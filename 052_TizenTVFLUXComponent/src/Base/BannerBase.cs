using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the banners: a container of pages made from a preset.</summary>
    public class BannerBase : ContainerComponent
    {
        public BannerBase()
        {
        }

        /// <summary>A banner made from the preset registered under a key.</summary>
        public BannerBase(string preset)
        {
            InitializeComponent(PresetManager.GetPreset(preset));
        }
    }
}
