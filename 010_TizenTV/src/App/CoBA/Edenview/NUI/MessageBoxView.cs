/*
 * Shows one message box at a time as a bottom popup on its own window layer, through a shared
 * instance created on first use. Show calls CreatePopup to build the layer, popup, custom content
 * and buttons, then shows the popup, raises the layer, moves focus to the popup and speaks the
 * title, contents and focused button. The popup closes on a button click, a Back or Exit key, a
 * primary-button press on the background, or a rotation for any type but Nudge. Each of these
 * calls Hide, which tears everything down through DestroyPopup, and then raises
 * VisibleChangeHandler with false.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Constants;
using Tizen.NUI.Binding;
using static Tizen.NUI.BaseComponents.View;

using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.FLUX.Component;

using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	public class MessageBoxView
	{
		/// <summary>
		/// Created on first read of Instance and kept from then on.
		/// </summary>
		private static MessageBoxView instance = null;
		/// <summary>
		/// SetButton fills this in button order, so entry i belongs to popup button i.
		/// </summary>
		private List<MessageBox.Button.ButtonSelectHandler> selectHandler = new List<MessageBox.Button.ButtonSelectHandler>();
		private Layer layer = null;
		private RootLayout popupLayout = null;
		private PopupBase popup = null;
		private CustomPopup customPopup = null;
		/// <summary>
		/// Show sets this and Hide resets it to NONE; OnAngleChanged reads it to choose between
		/// resizing and closing.
		/// </summary>
		private MessageBox.MsgType currentType = MessageBox.MsgType.NONE;

		public event WidgetManager.WidgetVisibleChangeHandler VisibleChangeHandler = null;
		/// <summary>
		/// Stays -1 until a click sets it, and only a click changes it.
		/// </summary>
		internal int SelectedButtonIndex = -1;
		internal int CurrentMsgBoxID = -1;

		public bool IsWaitToastPopup { get; set; } = false;

		public static MessageBoxView Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MessageBoxView();
				}

				return instance;
			}
		}

		public void Show(MessageBox msgBox)
		{
			currentType = msgBox.Type();
			FSLogger.DebugC($"start: {msgBox.ID}, type={FSLogger.GetEnumName(currentType)}");

			// DestroyPopup leaves popup null after any earlier Hide, so CreatePopup must run
			// before popup.Show.
			CreatePopup(msgBox);

			CurrentMsgBoxID = msgBox.ID;
			popup.Show();

			layer.RaiseToTop();
			popup.UpdateLayout();
			VisibleChangeHandler?.Invoke(true, msgBox.GetDimType());

			FocusManager.Instance.SetCurrentFocusView(popup);

			// For title "Update", contents "Install now?" and focused button "OK", this speaks
			// "Update, Install now?, OK button". FocusButtonIndex must be a valid index into
			// ListButtons.
			string msg = msgBox.Title() + ", " + customPopup.GetContents() +
				", " + msgBox.ListButtons()[msgBox.FocusButtonIndex()].Text() + " button";
			TtsPlayer.Play(msg);
			FSLogger.DebugC("end");
		}

		public void Hide()
		{
			DestroyPopup();
			currentType = MessageBox.MsgType.NONE;
		}

		private void DestroyPopup()
		{
			// The custom view is detached from the popup before its content is destroyed.
			popup?.RemoveFromCustom(customPopup.CustomView);
			customPopup?.DestroyCustom();
			customPopup = null;

			if (popup != null)
			{
				// Handlers are removed before Dispose so that a disposed popup can no longer call
				// into this instance.
				popup.ButtonEvent -= OnStateChangeEvent;
				popup.KeyEvent -= KeyEventHandler;

				layer?.Remove(popup);

				popup.Dispose();
				popup = null;
			}

			if (layer != null)
			{
				// popupLayout is made only together with layer, so it is released inside the layer
				// branch.
				if (popupLayout != null)
				{
					popupLayout.PortraitHandler -= OnAngleChanged;
					popupLayout.LandscapeHandler -= OnAngleChanged;
					popupLayout.TouchEvent -= BackgroundTouchEvent;
					popupLayout.HoverEvent -= BackgroundHoverEvent;
					popupLayout.Dispose();
					popupLayout = null;
				}

				Window.Instance.RemoveLayer(layer);
				layer.Dispose();
				layer = null;
			}
		}

		/// <summary>
		/// Builds the layer, popup and custom content; a popup still open from an earlier Show is
		/// destroyed first so nothing of it is reused; buttons are always reset.
		/// </summary>
		private void CreatePopup(MessageBox msgBox)
		{
			DestroyPopup();

			// DestroyPopup has just set layer, popup and customPopup to null, so this check and
			// the two below are true on every call.
			if (layer == null)
			{
				layer = new Layer();
				Window.Instance.AddLayer(layer);

				popupLayout = new RootLayout(layer);
				popupLayout.PortraitHandler += OnAngleChanged;
				popupLayout.LandscapeHandler += OnAngleChanged;
				// The background layout's touch and hover handlers return true, which consumes
				// input aimed at views behind the popup.
				popupLayout.DispatchGestureEvents = false;
				popupLayout.TouchEvent += BackgroundTouchEvent;
				popupLayout.HoverEvent += BackgroundHoverEvent;
				popupLayout.UpdateLayout();
			}

			if (popup == null)
			{
				if (msgBox.Type() == MessageBox.MsgType.Nudge)
				{
					// On a 4K resolution the images are taken from the "4k/" subfolder; on other
					// resolutions they come from the base path.
					string resPath = FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? "4k/" : "";
					// Nudge gets no MessageText; its body comes from the custom view.
					// OnAngleChanged repeats these per-orientation unit sizes.
					popup = new PopupBottom("P_PopupLargeBottom_02")
					{
						UnitSize = CurrentState.PortraitMode ? new UnitSize(121, 109) : new UnitSize(161, 97),
						BackgroundImageURL = SystemProperty.Instance.HighContrast ? ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", resPath + "account_img_nudge_popup_hc.9.webp") : ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", resPath + "account_img_nudge_popup.9.webp"),
					};
				}
				else
				{
					// An empty or whitespace-only title selects the small layout, which has no
					// title.
					if (string.IsNullOrWhiteSpace(msgBox.Title()))
					{
						popup = new PopupBottom("P_PopupSmallBottom_01");
					}
					else
					{
						popup = new PopupBottom("P_PopupBasicBottom_01");
						popup.TitleText = msgBox.Title();
					}

					popup.MessageText = msgBox.Contents();
				}

				popup.Name = "EdenMessage";
				popup.PositionUsesPivotPoint = true;
				popup.ParentOrigin = ParentOrigin.Center;
				popup.PivotPoint = PivotPoint.Center;
				layer.Add(popup);
				// The popup is added hidden; Show makes it visible.
				popup.Hide();

				popup.ButtonEvent += OnStateChangeEvent;
				popup.KeyEvent += KeyEventHandler;
			}

			if (customPopup == null)
			{
				customPopup = new CustomPopup();
				customPopup.CreateCustom(msgBox);
			}

			// When CreateCustom produced no view, no custom area is added.
			if (customPopup.CustomView != null)
			{
				popup.AddToCustom(customPopup.CustomView);
				popup.CustomHeight = customPopup.Height();
				popup.ThemeCustomAreaColorChip = "CC_BG200";
			}

			popup.UpdateLayout();
			// Buttons are set last, after the layout update, for this message box's list and focus
			// index.
			SetButton(msgBox.ListButtons(), msgBox.FocusButtonIndex());
		}

		private bool BackgroundHoverEvent(object source, HoverEventArgs e)
		{
			return true;
		}

		private bool BackgroundTouchEvent(object source, TouchEventArgs e)
		{
			// Only a primary-button Down closes the popup, and the close is passed to
			// FSEventManager.Send as a delegate instead of running inside the touch callback.
			if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
			{
				if (e.Touch.GetState(0) == PointStateType.Down)
				{
					FSEventManager.Send(delegate (FSEventManager.Object o) {
						Hide();
						VisibleChangeHandler?.Invoke(false, DimType.DIM_LEVEL_2);
					});
				}
			}
			// Every background touch is consumed, whether or not it closed the popup.
			return true;
		}

		private bool KeyEventHandler(object source, KeyEventArgs e)
		{
			if (e.Key == null)
			{
				FSLogger.ErrorC("key is null");
				return false;
			}

			if (e.Key.State == Key.StateType.Down)
			{
				FSLogger.DebugC($"{e.Key.KeyPressedName} is pressed");

				// Back and Exit close the popup and are consumed; other keys return false and pass
				// on.
				if (e.Key.KeyPressedName == "XF86Back" ||
				  e.Key.KeyPressedName == "XF86Exit")
				{
					Hide();
					VisibleChangeHandler?.Invoke(false, DimType.DIM_LEVEL_2);
					return true;
				}
			}
			return false;
		}

		private void OnAngleChanged(object sender, EventArgs e)
		{
			FSLogger.InfoC($"PortraitMode  = %s1, WINDOW WIDTH = %d1 WINDOW HEIGHT = %d2",
				GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT, s1: CurrentState.PortraitMode ? "T" : "F");

			// A Nudge popup stays open and is resized for the new orientation; any other type is
			// closed.
			if (currentType == MessageBox.MsgType.Nudge)
			{
				popup.UnitSize = CurrentState.PortraitMode ? new UnitSize(121, 109) : new UnitSize(161, 97);
				customPopup.UpdateLayout();
				popup.CustomHeight = customPopup.Height();
			}
			else
			{
				FSEventManager.Send(delegate (FSEventManager.Object o) {
					Hide();
					VisibleChangeHandler?.Invoke(false, DimType.DIM_LEVEL_2);
				});
			}
		}

		public bool IsVisible()
		{
			// Returns false when no popup exists.
			return popup?.Visibility ?? false;
		}

		public void FocusToSelf()
		{
			if (IsVisible())
				popup?.FocusToSelf();
		}

		private void OnStateChangeEvent(object sender, PopupBase.ButtonEventArgs e)
		{
			PopupBase pb = sender as PopupBase;
			FSLogger.InfoC($"event={FSLogger.GetEnumName(e.EventType)} focusedIndex={e.ButtonIndex}");
			switch (e.EventType)
			{
				case PopupBase.EventTypes.ButtonClicked:
					// Hide runs first, so the popup is gone when the selected handler runs. An
					// index past the handler list is ignored, but VisibleChangeHandler still
					// fires.
					Hide();
					int index = e.ButtonIndex;
					if (index < selectHandler.Count)
					{
						SelectedButtonIndex = index;
						selectHandler[index]?.Invoke();
					}
					VisibleChangeHandler?.Invoke(false, DimType.DIM_LEVEL_2);
					break;
				case PopupBase.EventTypes.ButtonFocusChanged:
					// -1 means no button has focus, so nothing is spoken.
					if (e.ButtonIndex != -1)
					{
						TtsPlayer.Play(pb?.GetButtonText(e.ButtonIndex) + ", button");
					}
					break;
			}
		}

		private void SetButton(List<MessageBox.Button> listButtons, int focusIndex)
		{
			FSLogger.DebugC($"button_count = %d1", listButtons.Count);
			popup.ButtonCount = listButtons.Count;
			popup.FocusedButtonIndex = focusIndex;
			selectHandler.Clear();
			for (int i = 0; i < listButtons.Count; i++)
			{
				FSLogger.DebugC($"button_text = %s1", s1: listButtons[i].Text());
				popup.SetButtonText(i, listButtons[i].Text());
				// Each button is enabled again whenever buttons are set.
				popup.DisableButton(i, false);
				selectHandler.Add(listButtons[i].Handler());
			}
		}

		/// <summary>
		/// Tears down the same objects as Hide but leaves currentType unchanged.
		/// </summary>
		public void Dispose()
		{
			DestroyPopup();
		}
	}
}
