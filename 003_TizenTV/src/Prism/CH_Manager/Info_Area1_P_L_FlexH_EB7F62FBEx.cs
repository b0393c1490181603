/*
 * Subclasses Info_Area1_P_L_FlexH_EB7F62FB without adding any members, so instances behave like
 * the base class.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen;
using static Tizen.NUI.CollectionView;
using Tizen.TV.System;
using Picker = Tizen.NUI.Components.Picker;
using static System.Net.Mime.MediaTypeNames;
using static Tizen.NUI.Accessibility.AccessibilityActionEventArgs;
namespace Tizen.TV.Prism.CH_Manager
{
    public class Info_Area1_P_L_FlexH_EB7F62FBEx : Info_Area1_P_L_FlexH_EB7F62FB
    {
        /// <summary>
        /// Adds no setup of its own and only runs the base parameterless constructor.
        /// </summary>
        public Info_Area1_P_L_FlexH_EB7F62FBEx() : base()
        {
        }
    }
}
