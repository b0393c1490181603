using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.UIFW;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Class TextItem
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Types of ComponentTypes which is the indicator column of TextItem.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public enum ComponentTypes
        {
            /// <summary>
            /// None which is used to set to visible and gone PorgressBar, Switch and Slider.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            None,

            /// <summary>
            /// ProgressBar which is used to controls the rating of multiple items using visual feedback.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            ProgressBar,

            /// <summary>
            /// Switch which is used to allows the user to choose one of two values.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            Switch,

            /// <summary>
            /// Slider which is used to controls the progression of a value.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            Slider

        }

        /// <summary> Main Icon Type </summary>
        /// <since_tizen> 6 </since_tizen>
        public enum MainIconTypes
        {
            /// <summary> SmallType</summary>
            /// <since_tizen> 6 </since_tizen>
            Small,
            /// <summary> LargeType</summary>
            /// <since_tizen> 6 </since_tizen>
            Large
        }

        /// <summary> Normal Type </summary>
        /// <since_tizen> 6 </since_tizen>
        public enum NormalTypes
        {
            /// <summary> Default Type </summary>
            /// <since_tizen> 6 </since_tizen>
            Default,

            /// <summary> Optional Type </summary>
            /// <since_tizen> 6 </since_tizen>
            Optional
        }

        /// <summary> Select Check Status </summary>
        /// <since_tizen> 6 </since_tizen>
        public enum SelectedStates
        {
            /// <summary> unselected </summary>
            /// <since_tizen> 6 </since_tizen>
            UnSelected,
            /// <summary> selected</summary>
            /// <since_tizen> 6 </since_tizen>
            Selected
        }

        /// <summary> Selected Type </summary>
        /// <since_tizen> 6 </since_tizen>
        public enum SelectedTypes
        {
            /// <summary> Default Type </summary>
            /// <since_tizen> 6 </since_tizen>
            Default,

            /// <summary> Optional Type </summary>
            /// <since_tizen> 6 </since_tizen>
            Optional
        }

        /// <summary>
        /// Internal, unlike the public enums above, so it is not part of the control's public API.
        /// Normal is the first member, so an unassigned field of this type reads as Normal.
        /// </summary>
        internal enum CurrentState
        {
            Normal,
            Focused,
            Selected
        }

        /// <summary>
        /// None is the first member, so it is the value of any TypeState field that has not been
        /// set yet.
        /// </summary>
        internal enum TypeState
        {
            None,
            /// <summary>
            /// Each _Expand member comes right after the variant it belongs to.
            /// </summary>
            WhiteSingleline01,
            WhiteSingleline01_Expand,
            WhiteSingleline02,
            WhiteSingleline02_Expand,
            WhiteSingleline03,
            WhiteSingleline04,
            WhiteSingleline05,
            WhiteSingleline06,
            WhiteSingleline07,
            WhiteMultiline01,
            WhiteMultiline01_Expand,
            WhiteMultiline02,
            WhiteMultiline03,
            WhiteMultiline05,
            WhiteSingleline01_AutoWrap_001
        }
    }
}
