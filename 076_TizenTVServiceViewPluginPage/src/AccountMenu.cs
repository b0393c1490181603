/*
 * Builds a one-button edit icon that hangs below a tile view, shows or hides it, and turns a press
 * on it into an edit-mode request for the selected tile. Only the first entry of the data list is
 * read: it supplies the icon image and the Show, Hide and Selected callbacks. CreateEditIcon must
 * run before UpdateData, because UpdateData moves the layout that CreateEditIcon builds and does
 * not check it for null. Key and touch input both lead to ItemClicked, which always hides the
 * menu, and Dispose detaches the handlers and removes the layout from its parent.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class AccountMenu
    {
        /// <summary>
        /// Invoked with "none" when the user leaves with Back or Up, or when Dispose runs while the
        /// icon holds focus.
        /// </summary>
        public Action<String> MenuReturned { get; set; } = null;
        protected List<MenuItemData> dataList = null;
        protected Object parent = null;
        protected Layout iconLayout = null;
        protected ButtonBasicIcon buttonBasicIcon = null;
        /// <summary>
        /// Each read builds a new FocusState of type FocusedWithinChild.
        /// </summary>
        protected FocusState MenuFocusState { get { return new FocusState(FocusType.FocusedWithinChild); } }
        public Tile SelectedTile { get; set; } = null;

        /// <summary>
        /// With a null parent both fields stay null, so CreateEditIcon later attaches the layout to
        /// nothing.
        /// </summary>
        public AccountMenu(List<MenuItemData> datas, Object parent)
        {
            FSLogger.Debug();
            if (parent == null)
                return;
            this.parent = parent;
            this.dataList = datas;
        }

        public void UpdateData(List<MenuItemData> datas, Tile selectedTile, object parent)
        {
            FSLogger.Debug();
            // Compares by reference: a new list object with the same parent still counts as a
            // change and moves the layout.
            if (parent == null || (this.parent == parent && this.dataList == datas))
            {
                FSLogger.Debug("Same Parent");
                return;
            }

            FSLogger.Debug("Diff Parent");
            this.parent = parent;
            this.dataList = datas;

            // SelectedTile changes only when the new parent is a TileView; otherwise the previous
            // tile stays the edit target.
            TileView tileView = parent as TileView;
            if (tileView != null)
            {
                // Detaching first lets the same layout be added to the new tile view.
                iconLayout.Unparent();
                tileView.Add(iconLayout);
                iconLayout.UpdateLayout();
                this.SelectedTile = selectedTile;
            }

        }

        public void CreateEditIcon()
        {
            FSLogger.Debug();
            // A 6 by 1 strip whose top centre sits on the parent's bottom centre, so it hangs just
            // below the tile.
            this.iconLayout = new Layout(LayoutTypes.Linear)
            { UnitSize = new UnitSize(6, 1), ParentOrigin = ParentOrigin.BottomCenter, PivotPoint = PivotPoint.TopCenter, PositionUsesPivotPoint = true };

            iconLayout.LayoutParam.ItemGap = 0;
            this.buttonBasicIcon = new ButtonBasicIcon(UiConstName.C_ButtonBasicIcon_01.ToString())
            {
                UnitSize = new UnitSize(6, 6),
                IconResourceURL = dataList?.Count > 0 ? dataList[0]?.TitleImage : null,
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.BottomCenter,
                PositionUsesPivotPoint = true
            };
            buttonBasicIcon.KeyEvent += OnKeyEvent;
            buttonBasicIcon.TouchEvent += ButtonBasicIcon_TouchEvent;
            iconLayout.Add(buttonBasicIcon);

            TileView tileView = parent as TileView;
            if (tileView != null)
            {
                tileView.Add(iconLayout);
                iconLayout.UpdateLayout();
            }
        }
        private bool ButtonBasicIcon_TouchEvent(object source, View.TouchEventArgs e)
        {
            // Only a primary-button press counts; releases and other buttons return false, so the
            // event passes on.
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary
                && e.Touch.GetState(0) == PointStateType.Down)
            {
                ItemClicked();
                return true;
            }
            return false;
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs keyEventArgs)
        {
            try
            {
                if (keyEventArgs.Key.State == Key.StateType.Down)
                {
                    FSLogger.Debug("On %s1 key pressed, key name is %s2", source.GetType().Name, keyEventArgs.Key.KeyPressedName);
                    // Left, Right and Down are consumed so focus cannot leave the icon that way;
                    // Back and Up hand control back through MenuReturned.
                    switch (keyEventArgs.Key.KeyPressedName)
                    {
                        case "XF86Back":
                        case "Up":
                            MenuReturned?.Invoke("none");
                            return true;
                        case "Left":
                        case "Right":
                        case "Down":
                            return true;
                        case "Return":
                            ItemClicked();
                            return true;
                    }
                }
            }
            catch
            {
                // Any exception is logged and the key is reported as unhandled.
                FSLogger.Error("Error OnKeyEvent");
            }
            return false;
        }

        private void ItemClicked()
        {
            FSLogger.Debug();
            if (dataList?.Count > 0)
            {
                // Edit mode is requested only for an enabled first item outside maintenance mode,
                // but its Selected callback runs in every case.
                if (dataList[0]?.Enable == true && VPGUIConfig.MAINTENANCE_MODE == false)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EditModeOn, new ViewEventArgs(SelectedTile, 20));
                }
                dataList[0]?.Selected?.Invoke();
            }
            HideMenu();
        }

        public virtual void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.Debug("oldFocus %s1, newFocus %s2", oldFocus.Type.GetEnumName(), newFocus.Type.GetEnumName());
            // Every state other than Focused, including FocusedWithinChild, hides the menu.
            if (newFocus.Type != FocusType.Focused)
                HideMenu();
        }

        public void ShowMenu()
        {
            if (dataList?.Count > 0)
            {
                dataList[0]?.Show?.Invoke();
            }
            iconLayout?.Show();
        }

        public void HideMenu()
        {
            if (dataList?.Count > 0)
            {
                dataList[0]?.Hide?.Invoke();
            }
            iconLayout?.Hide();
        }

        public void Dispose()
        {
            FSLogger.Debug();
            // Focus is handed back only while the icon holds it, so Dispose does not pull focus
            // from elsewhere.
            if (buttonBasicIcon?.HasFocus() == true && CurrentState.IsFocused(FocusType.Focused))
            {
                MenuReturned?.Invoke("none");
            }

            TileView tileView = parent as TileView;
            if (tileView != null)
            {
                // The layout is removed from the tile view before it is disposed.
                tileView.Remove(iconLayout);
            }
            EraseUtil.DisposeAndEraseLayout(ref iconLayout);

            if (buttonBasicIcon != null)
            {
                // Handlers are unhooked before the button is disposed, so it no longer calls into
                // this object.
                buttonBasicIcon.KeyEvent -= OnKeyEvent;
                buttonBasicIcon.TouchEvent -= ButtonBasicIcon_TouchEvent;
                buttonBasicIcon.Dispose();
                buttonBasicIcon = null;
            }
        }

        public void TrySetFocus()
        {
            FSLogger.Debug();
            // Does nothing before CreateEditIcon or after Dispose.
            if (buttonBasicIcon != null)
            {
                FocusManager.Instance.SetCurrentFocusView(buttonBasicIcon);

            }
        }
    }
}
