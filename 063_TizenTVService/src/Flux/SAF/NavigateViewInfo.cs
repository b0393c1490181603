/*
 * Collects the options of one navigation request in a mutable object: history and destroy flags,
 * the target view identity and type, a parent layout, a widget to focus and a free parameter.
 * Every property passes straight through to its private field with no validation, so any value,
 * null included, is stored as given.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using System.Text.Json;

namespace Tizen.TV.Service.Flux.SAF
{
    public class NavigateViewInfo
    {
        private bool isReplaceHistory;
        private Tizen.TV.FLUX.Component.Layout parentView;
        private bool isDestroyView;
        private ViewType viewType;
        private Object parameter;
        private string viewID;
        private Tizen.TV.FLUX.FluxView focusWidget;

        /// <summary>
        /// Starts from a neutral request: both flags false, view type DEFAULT, and no parent,
        /// parameter or focus widget. ViewID starts as an empty string rather than null, so reading
        /// it before it is set yields "".
        /// </summary>
        public NavigateViewInfo()
        {
            isReplaceHistory = false;
            viewType = ViewType.DEFAULT;
            isDestroyView = false;
            parentView = null;
            parameter = null;
            viewID = "";
            focusWidget = null;
        }

        public bool IsReplaceHistory
        {
            get
            {
                return isReplaceHistory;
            }
            set
            {
                isReplaceHistory = value;
            }
        }

        public Tizen.TV.FLUX.Component.Layout ParentView
        {
            get
            {
                return parentView;
            }
            set
            {
                parentView = value;
            }
        }

        public bool IsDestroyView
        {
            get
            {
                return isDestroyView;
            }
            set
            {
                isDestroyView = value;
            }
        }

        public ViewType ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                viewType = value;
            }
        }

        public Object Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }

        public string ViewID
        {
            get
            {
                return viewID;
            }
            set
            {
                viewID = value;
            }
        }

        public Tizen.TV.FLUX.FluxView FocusWidget
        {
            get
            {
                return focusWidget;
            }
            set
            {
                focusWidget = value;
            }
        }
    }
}
