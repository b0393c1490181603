using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The focus algorithm the components set on the focus manager: an arrow moves the focus to the view the current
    /// one names for that direction, else to the one the manager proposes.
    /// </summary>
    internal class AutoFocusAlgorithm : FocusManager.ICustomFocusAlgorithm
    {
        private static AutoFocusAlgorithm instance;

        private AutoFocusAlgorithm()
        {
        }

        internal static AutoFocusAlgorithm Instance => instance ??= new AutoFocusAlgorithm();

        public View GetNextFocusableView(View current, View proposed, View.FocusDirection direction)
        {
            View next = null;
            if (current != null)
            {
                switch (direction)
                {
                    case View.FocusDirection.Left:
                        next = current.LeftFocusableView;
                        break;
                    case View.FocusDirection.Right:
                        next = current.RightFocusableView;
                        break;
                    case View.FocusDirection.Up:
                        next = current.UpFocusableView;
                        break;
                    case View.FocusDirection.Down:
                        next = current.DownFocusableView;
                        break;
                }
            }
            return next ?? proposed;
        }
    }
}
