/*
 * Moves focus to a control after a touch, when the control allows focus in touch mode, and then
 * points that control at an item index. SetFocus returns early if StateFocusableOnTouchMode is
 * false. Otherwise it can enable state selection on the currently focused LinearView, picks the
 * control, or its focusable parent when the control cannot take focus, and either saves that view
 * through InputDeviceManager while the focus effect is off or sets it through FocusManager. Last,
 * it passes the indices to whichever of six container types the control is.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;


namespace Tizen.TV.NUI
{
    internal sealed class TouchFocusManager
    {
        //Singleton
        private static readonly TouchFocusManager instance = new TouchFocusManager();
        public static TouchFocusManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// How index1 and index2 are used depends on the control type: LinearView checks the pair
        /// before using it, GridView takes them in order, Banner takes them swapped, and ListView,
        /// BannerView and Popup use only index1.
        /// </summary>
        public void SetFocus(Control control,int index1=0,int index2=0)
        {
            // Leaves focus and item index untouched, and only logs the touch-mode flag and the
            // focus-effect state.
            if (!control.StateFocusableOnTouchMode)
            {
                TNLog.I(string.Format("[Name : {0} : StateFocusableOnTouchMode = {1}, FocusEffectEnabled = {2}", control.Name, control.StateFocusableOnTouchMode, InputDeviceManager.Instance.FocusEffectEnabled));
                return;
            }
            // the state had linearview and stateselect
            if (FocusManager.Instance.GetCurrentFocusView() is LinearView && control.StateLinearViewSelect)
            {
                ((FocusManager.Instance.GetCurrentFocusView() as LinearView)).StateSelectEnable = true;
            }
            // A control that cannot take focus hands it to its parent only when the parent is a
            // View and is focusable; otherwise no focus call is made, but the item-index step
            // below still runs.
            if (!control.Focusable)
            {
                View parentView = (control.GetParent() as View);
                if (parentView != null && parentView.Focusable)
                {
                    // With the focus effect off, the view is only recorded through
                    // InputDeviceManager rather than focused, so nothing is drawn as focused yet.
                    if (!InputDeviceManager.Instance.FocusEffectEnabled)
                    {
                        InputDeviceManager.Instance.SaveCurrentFocusView (parentView);
                    }
                    else
                    {
                        FocusManager.Instance.SetCurrentFocusView (parentView);
                    }
                }
            }
            else
            {
                if (!InputDeviceManager.Instance.FocusEffectEnabled)
                {
                    InputDeviceManager.Instance.SaveCurrentFocusView(control);
                }
                else
                {
                    FocusManager.Instance.SetCurrentFocusView(control);
                }
            }

            // Only the first matching type in this chain is handled, and a control of any other
            // type gets no item focus.
            if (control is LinearView)
            {
                LinearView linearView = control as LinearView;
                // Invalid indices are logged and no item is focused.
                if(linearView.IsItemIndexValid(index1,index2))
                {
                    linearView.SetFocusTo(index1, index2, true);
                }
                else
                {
                    TNLog.E(string.Format("{0} and {1} are invalid", index1, index2));
                }
            }
            else if (control is ListView)
            {
                ListView listView = control as ListView;
                listView.FocusItemIndex = index1;
            }
            else if (control is GridView)
            {
                (control as GridView).SetFoucsItemIndex(index1, index2);
            }
            else if (control is BannerView)
            {
                BannerView bannerview = control as BannerView;
                bannerview.FocusItemIndex = index1;
            }
            else if(control is Banner)
            {
                Banner banner = control as Banner;
                // Arguments are passed as (index2, index1), the reverse of the GridView call
                // above.
                banner.SetFoucsItemIndex(index2,index1);
            }
            else if (control is Popup)
            {
                Popup popup = control as Popup;
                popup.FocusedButtonIndex = index1;
            }
        }
    }
}
