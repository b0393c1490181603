using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the lists: items in a row or column that scroll with the focus, in the scrollable list
    /// of the component's preset.</summary>
    public class ListBase : Component
    {
        internal ListBasePreset listBasePreset;
        private bool textEnlargeEnabled = true;

        /// <summary>A list made from the preset registered under a key (a plain list preset when the key gives none).</summary>
        public ListBase(string preset) : base(preset)
        {
            listBasePreset = this.preset as ListBasePreset;
            if (listBasePreset == null)
            {
                listBasePreset = new ListBasePreset();
                InitializeComponent(listBasePreset);
            }
        }

        /// <summary>Whether the texts of the items grow with the enlarged text setting.</summary>
        public bool TextEnlargeEnabled
        {
            get => textEnlargeEnabled;
            set
            {
                textEnlargeEnabled = value;
                ApplyTextEnlarge(listBasePreset?.List);
            }
        }

        /// <summary>Gives the list its data.</summary>
        public void SetBridge(BindableBridge bridge)
        {
            listBasePreset?.List?.SetBridge(bridge);
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            listBasePreset?.List?.UpdateLayout();
        }

        private void ApplyTextEnlarge(View view)
        {
            if (view == null)
            {
                return;
            }
            foreach (View child in view.Children)
            {
                if (child is TextBox text)
                {
                    text.IsTextEnlarge = textEnlargeEnabled;
                }
                ApplyTextEnlarge(child);
            }
        }
    }
}
