/*
 * Builds and runs a TV notification center panel: a header, then a body that shows either a
 * scrollable list of notification banners or a "no notifications" message with a close button
 * below it. NotificationCenterView owns the layouts and routes every add, update and delete
 * through NotificationListBridge, which edits a single list group and tells the ListV which rows
 * changed. Each count change then flows through OnCountChanged, which refreshes the header,
 * resizes the body and swaps between list and empty area. Each list row is a NotiCenterItem that
 * keeps real focus on itself and moves a simulated highlight across its banner buttons. Rows reach
 * the view through the static CurrentView to share flags that decide which button the next row
 * highlights.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using ButtonBasicText = Tizen.TV.FLUX.Component.ButtonBasicText;

using TextTileSingleLine = Tizen.TV.FLUX.Component.TextTileSingleLine;
using UIDirection = Tizen.TV.FLUX.UIDirection;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Voice;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Key = Tizen.NUI.Key;
using Tizen.Applications.NotificationEventListener;

namespace Com.Quavilor.TV.NotificationApp.UI
{
	/// <summary>
	/// The root is a vertical flex layout of 52 by 125 units. Every child layout hangs under
	/// mainLayout, which holds the header, the body and, only in the empty state, the close-button
	/// row.
	/// </summary>
	internal class NotificationCenterView : Layout
	{
		/// <summary>
		/// Set in the constructor and cleared in Dispose only when the disposed view is the one
		/// stored, so disposing an older view does not clear a newer one. List rows read it for the
		/// shared focus flags and the item count.
		/// </summary>
		private static NotificationCenterView CurrentView { get; set; }

		private Layout mainLayout;
		public NotificationCenterHeader header;
		private Layout bodyLayout;
		private Layout listAreaLayout;
		private Layout noNotificationLayout;
		private ImageBox bgImage;
		private ListV notiList;
		private ButtonBasicText closeButton;
		private TextBox noNotificationText;
		private Layout closeButtonLayout;
		private FluxAnimation disappearAni;
		private FluxAnimation appearAni;

		/// <summary>
		/// Shared width, in units, of the list, the close-button row and each list row.
		/// </summary>
		private const int baseLayoutUnitWidth = 52;
		/// <summary>
		/// Body height used whenever there are no items to show.
		/// </summary>
		private const int bodyLayoutNoItemUnitHeight = 28;
		/// <summary>
		/// Upper bound for the body height, in units; taller lists scroll inside it.
		/// </summary>
		private const int bodyLayoutMaxUnitHeight = 116;

		/// <summary>
		/// Subscriptions go straight to the header's delete-icon event, so this view stores no
		/// handler of its own.
		/// </summary>
		public event Action OnDeleteAllButtonClick
		{
			add	{		header.DeleteIconClick += value;}
			remove	{		header.DeleteIconClick -= value;}
		}

		public event Action OnSettingButtonClick
		{
			add	{		header.SettingIconClick += value;}
			remove	{		header.SettingIconClick -= value;}
		}
		/// <summary>
		/// Raised from the close button, by a key press or by an Execute event.
		/// </summary>
		public event Action OnReturnButtonClick;

		public NotificationCenterView()
			: base(LayoutTypes.FlexV)
		{

			UnitSize = new UnitSize(baseLayoutUnitWidth, 125);

			mainLayout = new Layout(LayoutTypes.Linear);
			mainLayout.LayoutParam.Padding.Bottom = 1;
			mainLayout.LayoutParam.Padding.Top = 0;
			mainLayout.LayoutParam.Padding.Right = 0;
			mainLayout.LayoutParam.Padding.Left = 0;
			mainLayout.LayoutParam.ItemGap = 2;
			mainLayout.LayoutParam.Align = Aligns.LeftCenter;
			Add(mainLayout);


			header = new NotificationCenterHeader()
			{
				UnitSizeHeight = 6
			};
			header.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			mainLayout.Add(header);

			// With nothing to show, the delete-all icon starts hidden.
			int notificationCount = NotificationDataProvider.GetNotificationCount();
			if (notificationCount == 0)
			{
				header.deleteAllIcon.Hide();
			}

			// The first body height comes from a throwaway list laid out over the controller's
			// data. CalculateListHeight sorts that list in place.
			bodyLayout = new Layout(LayoutTypes.FlexV)
			{
				UnitSizeHeight = CalculateListHeight(NotificationDataController.Instance.GetNotificationList()),
			};
			bodyLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			bodyLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
			mainLayout.Add(bodyLayout);

			bgImage = new ImageBox()
			{
				SynchronousLoading = true,
				ResourceUrl = Resource.SlimBannerBG
			};
			bodyLayout.Add(bgImage);

			// Keeps the header drawn above the body.
			header.RaiseToTop();
			CurrentView = this;

			// Returns true for every touch, so touches on the body are consumed here and go no
			// further.
			bodyLayout.TouchEvent += (object s, View.TouchEventArgs e) =>
			{
				if (e.Touch.GetState(0) == PointStateType.Down)
				{
					NotiLogger.Info("Touch on Center Area");
				}
				return true;
			};
		}

		/// <summary>
		/// Children are released before the layouts that contain them, and the animations last.
		/// firstEnterIntoCloseButton is reset so a reused flag starts fresh.
		/// </summary>
		protected override void Dispose(DisposeTypes type)
		{
			if (CurrentView != null && CurrentView.ID == ID)
			{
				CurrentView = null;
			}

			header?.UnparentAndDispose();
			header = null;

			// Bridge is derived from notiList, so the focus-lost handler must be unhooked before
			// notiList is disposed and set to null.
			if (Bridge != null)
			{
				Bridge.OnListViewFocusLost -= OnNotiListFocusLost;
			}
			notiList?.UnparentAndDispose();
			notiList = null;

			noNotificationText?.UnparentAndDispose();
			noNotificationText = null;

			closeButton?.UnparentAndDispose();
			closeButton = null;

			closeButtonLayout?.UnparentAndDispose();
			closeButtonLayout = null;

			noNotificationLayout?.UnparentAndDispose();
			noNotificationLayout = null;

			listAreaLayout?.UnparentAndDispose();
			listAreaLayout = null;

			bgImage?.UnparentAndDispose();
			bgImage = null;

			bodyLayout?.UnparentAndDispose();
			bodyLayout = null;
			firstEnterIntoCloseButton = true;

			mainLayout?.UnparentAndDispose();
			mainLayout = null;

			if (appearAni != null)
			{
				appearAni.Dispose();
				appearAni = null;
			}
			if (disappearAni != null)
			{
				disappearAni.Dispose();
				disappearAni = null;
			}
			base.Dispose(type);
		}

		/// <summary>
		/// Yields 0 when there is no list, no bridge, or no data list.
		/// </summary>
		public int ItemCount => (Bridge?.NotificationList?.Count).GetValueOrDefault();

		/// <summary>
		/// Null when there is no list, or when its bridge is not a NotificationListBridge.
		/// </summary>
		private NotificationListBridge Bridge => (notiList?.GetBridge() as NotificationListBridge) ?? null;

		private bool IsListVisible => !(notiList == null) && notiList.Visibility;

		/// <summary>
		/// A null list is ignored. An empty list builds no list area, but OnCountChanged(0) still
		/// switches the view to the empty state.
		/// </summary>
		public void SetNotificationList(List<NotificationInfo> value)
		{
			if (value == null) return;

			if (value.Count != 0)
			{
				CreateListArea(value);

				UpdateLayout();
			}

			OnCountChanged(value.Count);
		}

		/// <summary>
		/// A pair item is kept at index 0 by AdjustPairPosition and AddPairData, so only the first
		/// entry is checked.
		/// </summary>
		public NotificationInfo GetPairInfo()
		{
			List<NotificationInfo> infoList = GetNotificationList();
			if (infoList != null && infoList.Count != 0)
			{
				if (infoList[0].IsPair == true)
				{
					NotiLogger.Info("Center Has Pair item!");
					return infoList[0];
				}
			}
			return null;
		}

		public List<NotificationInfo> GetNotificationList()
		{
			if (Bridge != null)
			{
				return Bridge.NotificationList;
			}
			return null;
		}

		/// <summary>
		/// With no list yet, an empty list area is created first, and the new bridge wraps that
		/// empty list. A pair item replaces any existing pair instead of being added next to it.
		/// </summary>
		public void AddItem(NotificationInfo info)
		{
			if (notiList == null || Bridge == null)
			{
				CreateListArea(new List<NotificationInfo>());

				UpdateLayout();
			}

			if (Bridge == null) return;

			if (info.IsPair)
			{
				Bridge.AddPairData(info);
			}
			else
			{
				Bridge.AddData(info);
			}

			OnCountChanged(Bridge.GetItemCount(0));
		}

		/// <summary>
		/// An item already at index 0 is changed in place. An item found further down is removed
		/// and added again, which moves it to the top. For example, an item at index 3 is inserted
		/// at 0, or at 1 when a pair holds 0. Neither path changes the count, so OnCountChanged is
		/// not called.
		/// </summary>
		public void UpdateItem(NotificationInfo info)
		{
			NotiLogger.Info("update. noti : " + info.UniqueId);
			if (notiList == null)
			{
				AddItem(info);
			}
			else
			{
				if (Bridge == null)
				{
					return;
				}

				int idx = Bridge.FindIndex(info.UniqueId);
				NotiLogger.Info("returned index : " + idx);
				if (idx == -1)
				{
					AddItem(info);
				}
				else if (idx == 0)
				{
					Bridge.UpdateData(idx, info);
				}
				else
				{
					Bridge.RemoveData(idx, 1);
					Bridge.AddData(info);
				}
			}
		}

		/// <summary>
		/// An id that is not in the list is ignored without a count change.
		/// </summary>
		public void DeleteItem(int uniqueID)
		{
			if (Bridge == null) return;

			int idx = Bridge.FindIndex(uniqueID);
			NotiLogger.Info("remove at " + idx);
			if (idx == -1)
			{
				return;
			}

			Bridge.RemoveData(idx, 1);
			OnCountChanged(Bridge.GetItemCount(0));
		}

		/// <summary>
		/// Switches to the empty state even when no bridge exists.
		/// </summary>
		public void DeleteAll()
		{
			Bridge?.RemoveAll();
			OnCountChanged(0);
		}

		/// <summary>
		/// Focus goes to the first available target in this order. A popup blocks everything. A
		/// visible list keeps its current focus, or focuses its first non-pair row, or falls back
		/// to the delete icon. The empty view focuses the close button. Anything else falls back to
		/// the setting icon.
		/// </summary>
		public void SetFocus()
		{
			NotiLogger.Info("SetFocus");
			if (NotificationApp.Instance.IsPopupOn)
			{
				NotiLogger.Error("Failed to set the focus since Popup is above the notificationCenter");
				return;
			}
			else if (IsListVisible)
			{
				notiList.GetFocusedItemIndex(out int groupIndex, out int focusedIndex);
				NotiLogger.Info($"group : {groupIndex} focusedIndex : {focusedIndex}");
				// A focusedIndex of -1 means no row in the list holds focus; only then is focus
				// moved.
				if (focusedIndex == -1 && ItemCount > 0)
				{
					notiList.ScrollTo(0, 0);
					if (!SetProperFocus())
					{
						if (header != null && header.deleteAllIcon != null)
						{
							FocusManager.Instance.SetCurrentFocusView(header.deleteAllIcon);
						}
					}
				}
			}
			else if (closeButton != null && noNotificationLayout != null && noNotificationLayout.Visibility)
			{
				FocusManager.Instance.SetCurrentFocusView(closeButton);
			}
			else if (header != null && header.settingIcon != null)
			{
				FocusManager.Instance.SetCurrentFocusView(header.settingIcon);
			}
			else
			{
				NotiLogger.Error("currently no item to be focused");
			}
		}

		/// <summary>
		/// The animation is built once and reused. The start values are reset to 0.5 opacity and
		/// 0.9 scale on each call so every replay runs from the same point. Opacity takes 200 ms
		/// and scale takes 500 ms with an elastic curve.
		/// </summary>
		public void Appear()
		{
			if (appearAni == null)
			{
				appearAni = new FluxAnimation();
				appearAni.AnimateTo(this, "Opacity", 1.0f, 0, 200, Style.GetAlphaFunction(AnimationStyle.Basic));
				appearAni.AnimateTo(this, "Scale", new Size(1f, 1f, 1f), 0, 500, Style.GetAlphaFunction(AnimationStyle.Elastic));
			}

			this.Opacity = 0.5f;
			this.Scale = new Vector3(0.9f, 0.9f, 0.9f);
			appearAni.Play();
		}

		/// <summary>
		/// Each call builds a new animation. Callbacks from several calls pile up in
		/// OnAnimationFinishedAction, and the first finished animation runs all of them and then
		/// clears them.
		/// </summary>
		public void Disappear(Action callback = null)
		{
			// Focus is cleared before the fade starts, so no view keeps focus while the panel
			// disappears.
			FocusManager.Instance.ClearFocus();
			disappearAni = new FluxAnimation();
			disappearAni.AnimateTo(this, "Opacity", 0.0f, 0, 200, Style.GetAlphaFunction(AnimationStyle.Basic));

			disappearAni.AnimateTo(this, "Scale", new Size(0.95f, 0.95f, 0.95f), 0, 500, Style.GetAlphaFunction(AnimationStyle.Out));
			disappearAni.Finished += OnDisappearAniFinished;

			if (callback != null)
			{
				OnAnimationFinishedAction += callback;
			}

			disappearAni.Play();
		}

		public Action OnAnimationFinishedAction { get; private set; }

		private void OnDisappearAniFinished(object sender, EventArgs e)
		{
			OnAnimationFinishedAction?.Invoke();

			OnAnimationFinishedAction = null;
		}

		/// <summary>
		/// Resetting firstEnterIntoCloseButton makes the next close-button focus read the "no
		/// notifications" text again.
		/// </summary>
		private void ShowNoNotification()
		{
			NotiLogger.Info("Show");
			RemoveNotificationList();
			firstEnterIntoCloseButton = true;
			CreateNoNotificationArea();
			UpdateLayout();
		}

		/// <summary>
		/// The focus-lost handler is unhooked while Bridge can still be read through notiList.
		/// </summary>
		private void RemoveNotificationList()
		{
			if (notiList != null)
			{
				if (Bridge != null)
				{
					Bridge.OnListViewFocusLost -= OnNotiListFocusLost;
				}
				notiList.UnparentAndDispose();
				notiList = null;
			}

			if (listAreaLayout != null)
			{
				listAreaLayout.UnparentAndDispose();
				listAreaLayout = null;
			}
		}

		/// <summary>
		/// Ends with a layout pass even when nothing was removed.
		/// </summary>
		private void RemoveNoNotifications()
		{
			if (closeButton != null)
			{
				closeButton.UnparentAndDispose();
				closeButton = null;
			}

			if (closeButtonLayout != null)
			{
				closeButtonLayout?.UnparentAndDispose();
				closeButtonLayout = null;
			}

			if (noNotificationText != null)
			{
				noNotificationText.UnparentAndDispose();
				noNotificationText = null;
			}

			if (noNotificationLayout != null)
			{
				noNotificationLayout.UnparentAndDispose();
				noNotificationLayout = null;
			}

			UpdateLayout();
		}

		/// <summary>
		/// Moves the first pair found after index 0 to the front and leaves the rest in order.
		/// Example: [A, B, P, C] becomes [P, A, B, P, C] after the insert. i then rises from 2 to
		/// 3, and RemoveAt(3) drops the old P, leaving [P, A, B, C].
		/// </summary>
		private void AdjustPairPosition(ref List<NotificationInfo> notifications)
		{
			if (notifications.Count > 0)
			{
				if (notifications[0].IsPair)
				{
					return;
				}

				for (int i = 1; i < notifications.Count; i++)
				{
					var item = notifications[i];
					if (item.IsPair && i != 0)
					{
						notifications.Insert(0, item);
						notifications.RemoveAt(++i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// True until the close button has been announced once since the empty state was last
		/// shown.
		/// </summary>
		private bool firstEnterIntoCloseButton = true;
		/// <summary>
		/// Set by a row that hands focus upward, so the row above highlights its last button rather
		/// than its first.
		/// </summary>
		private bool flagLastComponentInListItemShouldBeFocused = false;
		/// <summary>
		/// Records whether the right-hand button of a horizontal button row was highlighted, so the
		/// next row can land in the same column.
		/// </summary>
		private bool LastItemHori2ndBtnFocused = false;

		/// <summary>
		/// Pair rows are never focusable (see InitializeFakeInteraction), so focus goes to the
		/// first non-pair row. Returns false when the list has only pairs or is empty.
		/// </summary>
		private bool SetProperFocus()
		{
			List<NotificationInfo> infoList = GetNotificationList();
			if (infoList != null)
			{
				for (int i = 0; i < infoList.Count; i++)
				{
					if (!infoList[i].IsPair)
					{
						NotiLogger.Error($"focus to item {i}");
						notiList.SetFocusTo(0, i);
						return true;
					}
				}
			}
			NotiLogger.Error("no item to focus!");
			return false;
		}

		/// <summary>
		/// The bridge raises this when a row view is destroyed and no non-pair row remains. Calling
		/// SetFocus again moves focus out of the list.
		/// </summary>
		private void OnNotiListFocusLost()
		{
			NotiLogger.Error("list lost focus, no item focusable!");
			SetFocus();
		}

		/// <summary>
		/// Lays out a separate ListV over the sorted data and adds up the heights of the loaded
		/// rows, stopping once the sum plus 4 reaches 116. It then adds 4 and caps the result at
		/// 116. Rows of 30 and 40 give 74. Rows of 60 and 60 reach 120, which plus 4 is 124 and is
		/// capped to 116. No loaded rows gives 28. The 4 matches the 2 + 2 padding of
		/// listAreaLayout.
		/// </summary>
		private int CalculateListHeight(List<NotificationInfo> notifications)
		{
			ListV notiListv = new ListV("P_ListV_01")
			{
				Padding = new Extents(0, 0, 0, 0),
				AutoFocusEnabled = true
			};

			notiListv.ColumnGap = 0;
			notiListv.RowGap = 0;
			notiListv.GroupGap = 0;
			notiListv.TitleGap = 0;

			notiListv.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			notiListv.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
			notiListv.UnitSizeHeight = bodyLayoutMaxUnitHeight;
			notiListv.UnitSizeWidth = baseLayoutUnitWidth;

			int result = 0;

			NotiLogger.Info($"notis count : {notifications.Count}");

			notifications.Sort();

			NotificationListBridge notificationListBridge = new NotificationListBridge(notifications);
			notiListv.SetBridge(notificationListBridge);

			notiListv.UpdateLayout();
			NotiLogger.Info("updateLayout");

			List<ListBase.Item> items = notiListv.GetLoadedItems();

			NotiLogger.Info($"list count : {items.Count}");

			if (items.Count > 0)
			{
				foreach (var item in items)
				{
					result += item.ItemView.UnitSizeHeight;
                    NotiLogger.Error($"{item.ItemView.UnitSizeHeight}");
					if (result + 4 >= bodyLayoutMaxUnitHeight)
					{
						NotiLogger.Error("list size exceed MAX!");
						break;
					}
				}
				// Extra height: to show unfocus child whole items
				result += 4;
                NotiLogger.Error($"list size is {result}!");
				return result < bodyLayoutMaxUnitHeight ? result : bodyLayoutMaxUnitHeight;
			}
			else
			{
				return bodyLayoutNoItemUnitHeight;
			}
		}

		/// <summary>
		/// When a list already exists, this call only tears it down and leaves notiList null.
		/// Otherwise it builds the ListV inside listAreaLayout, which has 2 units of padding top
		/// and bottom. The bridge keeps the same list object it was given, so later bridge edits
		/// change that list.
		/// </summary>
		private void CreateListArea(List<NotificationInfo> notifications)
		{
			if (notiList != null)
			{
				if (Bridge != null)
				{
					Bridge.OnListViewFocusLost -= OnNotiListFocusLost;
				}

				notiList?.UnparentAndDispose();
				notiList = null;
			}
			else
			{
				notiList = new ListV("P_ListV_01")
				{
					Padding = new Extents(0, 0, 0, 0),
					AutoFocusEnabled = true
				};

				notiList.ColumnGap = 0;
				notiList.RowGap = 0;
				notiList.GroupGap = 0;
				notiList.TitleGap = 0;

				notiList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
				notiList.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
				notiList.UnitSizeHeight = bodyLayoutMaxUnitHeight;
				notiList.UnitSizeWidth = baseLayoutUnitWidth;

				listAreaLayout = new Layout(LayoutTypes.Linear);
				listAreaLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
				listAreaLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
				listAreaLayout.LayoutParam.Padding.Top = listAreaLayout.LayoutParam.Padding.Bottom = 2;
				listAreaLayout.Add(notiList);
				bodyLayout.Add(listAreaLayout);

				// Sorting comes first so the pair, if any, is then pulled to index 0.
				notifications.Sort();
				AdjustPairPosition(ref notifications);
				NotificationListBridge listBridge = new NotificationListBridge(notifications);
				notiList.SetBridge(listBridge);
				// Focus starts on the first row, group 0, item 0.
				notiList.SetFocusTo(0, 0);

				listBridge.OnListViewFocusLost += OnNotiListFocusLost;

				notiList.BounceBackEnabled = false;
				notiList.PushedBackEnabled = false;
				notiList.PressFeedbackEnabled = false;
				notiList.RemindEnabled = false;
			}
		}

		/// <summary>
		/// Does nothing if the empty area already exists. The body shrinks to 28 units. The
		/// close-button row is added to mainLayout, below the body, rather than inside it.
		/// </summary>
		private void CreateNoNotificationArea()
		{
			if (noNotificationLayout != null) return;

			noNotificationLayout = new Layout(LayoutTypes.Linear);
			noNotificationLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			noNotificationLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
			noNotificationLayout.LayoutParam.Align = Aligns.Center;
			bodyLayout.Add(noNotificationLayout);

			bodyLayout.UnitSizeHeight = bodyLayoutNoItemUnitHeight;

			noNotificationText = new TextBox("C_TextBoxMultiLine_01")
			{
				Text = NotificationAppTextResources.Resources.TV_SID_THERE_NO_NOTIFICATIONS,
				UnitSize = new UnitSize(50, 15),
				PointSize = Constant.T24,
				ThemeTextColorPreset = "CP_Info1100",
				TextWeight = "QuavilorOneUI_400",
				OverflowOption = TextBox.OverFlowOption1,
			};

			noNotificationText.VerticalAlign = VerticalAlignment.Center;
			noNotificationText.HorizontalAlign = HorizontalAlignment.Center;

			noNotificationLayout.Add(noNotificationText);

			closeButtonLayout = new Layout(LayoutTypes.Linear)
			{
				UnitSize = new UnitSize(baseLayoutUnitWidth, 7),
			};
			closeButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			closeButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
			closeButtonLayout.LayoutParam.Align = Aligns.RightCenter;
			closeButtonLayout.LayoutParam.ItemGap = 0;
			mainLayout.Add(closeButtonLayout);

			closeButton = new ButtonBasicText("C_ButtonBasicText_01")
			{
				UnitSize = new UnitSize(40, 7),
				Text = NotificationAppTextResources.Resources.COM_SID_CLOSE,
			};

			// The font size is set only when the button exposes a TextBox label element.
			var closeButtonLabel = closeButton.GetElement("Label") as TextBox;
			if (closeButtonLabel != null)
			{
				closeButtonLabel.PointSize = Constant.T24;
			}

			closeButton.KeyEvent += OnReturnButtonKeyEvent;
			closeButton.Execute += OnReturnButtonExecute;
			closeButton.FocusGained += OnReturnButtonFocusGained;

			closeButtonLayout.Add(closeButton);
		}

		/// <summary>
		/// With TTS on, the first focus of the session, or the first since the empty state was
		/// shown, reads the "no notifications" text and then the button label; later focuses read
		/// only the label. With TTS off, only the app-wide first-entry flag is cleared.
		/// </summary>
		private void OnReturnButtonFocusGained(object sender, EventArgs e)
		{
			if (SystemConfig.IsTTSON)
			{
				var buttonText = closeButton.Text + "," + NotificationAppTextResources.Resources.TV_SID_BUTTON;

				if (AppStatus.IsFirstEnterIntoNotificationCenter || firstEnterIntoCloseButton)
				{
					var voiceGuideMessage = NotificationAppTextResources.Resources.TV_SID_THERE_NO_NOTIFICATIONS + "," + buttonText;

					TtsHelper.Instance.PlayVoiceGuide(voiceGuideMessage);
					AppStatus.IsFirstEnterIntoNotificationCenter = false;
					firstEnterIntoCloseButton = false;
				}
				else
				{
					TtsHelper.Instance.PlayVoiceGuide(buttonText);
				}
			}
			else
			{
				if (AppStatus.IsFirstEnterIntoNotificationCenter)
				{
					AppStatus.IsFirstEnterIntoNotificationCenter = false;
				}
			}
		}

		/// <summary>
		/// Recomputes the body height from the live list, using the same capped sum as
		/// CalculateListHeight but with the real padding. The height is written only when it
		/// differs. Two loaded rows of 30 give 30 + 30 + 2 + 2 = 64. If no rows are loaded, the
		/// height stays as it is.
		/// </summary>
		private void AutoResizeList()
		{
			if (notiList == null)
			{
				NotiLogger.Info("notiList is null！");
				return;
			}
			notiList.UpdateLayout();

			int result = 0;

			List<ListBase.Item> items = notiList.GetLoadedItems();

			NotiLogger.Info($"list count : {items.Count}");

			if (items.Count > 0)
			{
				foreach (var item in items)
				{
					result += item.ItemView.UnitSizeHeight;
					NotiLogger.Error($"{item.ItemView.UnitSizeHeight}");
					// listAreaLayout is created together with notiList in CreateListArea, so it is
					// present whenever the list is.
					if (result + listAreaLayout.LayoutParam.Padding.Top + listAreaLayout.LayoutParam.Padding.Bottom >= bodyLayoutMaxUnitHeight)
					{
						NotiLogger.Error("list size exceed MAX!");
						break;
					}
				}
				result += listAreaLayout.LayoutParam.Padding.Top + listAreaLayout.LayoutParam.Padding.Bottom;
				if (result != bodyLayout.UnitSizeHeight)
				{
					NotiLogger.Error($"list resize {result}!");
					if (result < bodyLayoutMaxUnitHeight)
					{
						bodyLayout.UnitSizeHeight = result;
					}
					else
					{
						bodyLayout.UnitSizeHeight = bodyLayoutMaxUnitHeight;
					}
				}

			}

		}

		/// <summary>
		/// The order matters: the header count, then the resize, then the swap between list and
		/// empty area, then focus recovery. Focus is restored only when the center is the current
		/// view and nothing holds focus, for example after the focused row was deleted.
		/// </summary>
		private void OnCountChanged(int count)
		{
			header.NotificationCount = count;
			NotiLogger.Info("NotificationCount : " + count);
			AutoResizeList();

			if (count == 0)
			{
				ShowNoNotification();
			}
			else
			{
				RemoveNoNotifications();
			}
			if (ViewManager.Instance.Current == ViewManager.Instance.NotiCenter && FocusManager.Instance.GetCurrentFocusView() == null)
			{
				SetFocus();
			}
		}

		/// <summary>
		/// When IsPressed reports true, OnReturnButtonClick is raised and the event is consumed;
		/// other key events go on.
		/// </summary>
		private bool OnReturnButtonKeyEvent(object source, View.KeyEventArgs e)
		{
			if (e.IsPressed())
			{
				OnReturnButtonClick?.Invoke();
				return true;
			}
			return false;
		}

		private void OnReturnButtonExecute(object source, ExecuteEventArgs e)
		{
			NotiLogger.Error("OnReturnButtonExecute!");
			// Only a ButtonBasicText source raises the event.
			if (OnReturnButtonClick != null && source is ButtonBasicText)
			{
				NotiLogger.Info("Invoke return action");
				OnReturnButtonClick();
			}
		}

		/// <summary>
		/// Adapter between the data and ListV. It supports several groups, but every edit here
		/// touches group 0 only and sends the matching Notify call, so the list refreshes just the
		/// affected rows.
		/// </summary>
		public class NotificationListBridge : BindableBridge
		{
			public event Action OnListViewFocusLost;
			private List<List<NotificationInfo>> mDatas;
			/// <summary>
			/// Assumes at least one group exists.
			/// </summary>
			public List<NotificationInfo> NotificationList => mDatas[0];

			public NotificationListBridge(List<List<NotificationInfo>> datas)
			{
				mDatas = datas;
			}

			public NotificationListBridge(List<NotificationInfo> datas)
			{
				// Keeps the caller's list object inside a new outer list, so bridge edits change
				// that same list.
				mDatas = new List<List<NotificationInfo>> { datas };
			}

			public bool IsNeedItemDivider(int groupIndex, int itemIndex)
			{
				return false;
			}
			/// <summary>
			/// Newest entries go to the top. A known id is replaced in place. Otherwise the entry
			/// is inserted at index 1 when a pair holds index 0, so the pair stays pinned, and at
			/// index 0 in every other case.
			/// </summary>
			public void AddData(NotificationInfo data)
			{
				int idx = FindIndex(data.UniqueId);
				NotiLogger.Info("found idx " + idx);
				if (idx != -1)
				{
					UpdateData(idx, data);
				}
				else if (mDatas[0].Count != 0 && mDatas[0][0] != null && mDatas[0][0].IsPair == true)
				{
					NotiLogger.Info("insert idx 1 with data");
					mDatas[0].Insert(1, data);
					NotifyDataInserted(0, 1, 1);
				}
				else
				{
					NotiLogger.Info("insert idx 0 with data");
					mDatas[0].Insert(0, data);
					NotifyDataInserted(0, 0, 1);
				}
			}

			/// <summary>
			/// Only one pair is kept. An existing pair is overwritten at its index, and the old one
			/// is deleted from the controller by its app id and unique id. With no pair, the new
			/// one goes to the top.
			/// </summary>
			public void AddPairData(NotificationInfo data)
			{
				int idx = FindIndexOfPair();
				NotiLogger.Info("add pair");
				if (idx != -1)
				{
					NotificationInfo prev = mDatas[0][idx];
					UpdateData(idx, data);
					NotificationDataController.Instance.Delete(prev.AppID, prev.UniqueId);
				}
				else
				{
					mDatas[0].Insert(0, data);
					NotifyDataInserted(0, 0, 1);
				}
			}

			/// <summary>
			/// Out-of-range requests are silently ignored. With 3 items, RemoveData(2, 2) needs 4
			/// &gt; 3 and does nothing.
			/// </summary>
			public void RemoveData(int fromIndex, int removeNum)
			{
				if (fromIndex < 0 || fromIndex + removeNum > GetItemCount(0))
				{
					NotiLogger.Info("return");
					return;
				}

				NotiLogger.Info("remove");
				mDatas[0].RemoveRange(fromIndex, removeNum);
				NotifyDataRemoved(0, fromIndex, removeNum);
			}

			public void RemoveAll()
			{
				mDatas[0].Clear();
				NotifyDataReset();
			}

			/// <summary>
			/// Indexes outside 0 to count-1 are ignored.
			/// </summary>
			public void UpdateData(int index, NotificationInfo data)
			{
				if (index < 0 || index >= GetItemCount(0))
				{
					return;
				}

				mDatas[0][index] = data;
				NotiLogger.Info("notify " + index);
				NotifyDataChanged(0, index, 1);
			}

			/// <summary>
			/// Linear search by UniqueId that logs each entry; returns -1 when the id is not found.
			/// </summary>
			public int FindIndex(int uniqueId)
			{
				for (int i = 0; i < mDatas[0].Count; i++)
				{
					NotiLogger.Info($"mDatas[0][{i}] = {mDatas[0][i].UniqueId}/{mDatas[0][i].TitleText}");
					if (mDatas[0][i].UniqueId == uniqueId)
					{
						return i;
					}
				}
				return -1;
			}

			public int FindIndexOfPair()
			{
				for (int i = 0; i < mDatas[0].Count; i++)
				{
					if (mDatas[0][i].IsPair)
					{
						return i;
					}
				}

				return -1;
			}

			/// <summary>
			/// Replaces the whole group set and forces a full rebind.
			/// </summary>
			public void ResetData(List<List<NotificationInfo>> datas)
			{
				mDatas.Clear();
				mDatas = datas;
				NotifyDataReset();
			}

			/// <summary>
			/// Every row uses the same item type whatever viewType is.
			/// </summary>
			public override Component OnCreateItemView(string viewType)
			{
				NotiLogger.Info("CreateItemView : " + viewType);
				return new NotiCenterItem();
			}

			/// <summary>
			/// Any view other than a NotiCenterItem makes this throw.
			/// </summary>
			public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
			{
				NotiLogger.Info($"OnBindItemView... groupIndex: {groupIndex}, itemIndex: {itemIndex}");
				if (itemView is NotiCenterItem tile)
				{
					tile.Bind(mDatas[groupIndex][itemIndex]);
				}
				else
				{
					throw new InvalidCastException($"the type of item is invalid ({itemView.GetType()})");
				}
			}

			/// <summary>
			/// True as soon as one non-pair entry exists.
			/// </summary>
			public bool IsDataListFocusable()
			{
				if (NotificationList != null)
				{
					for (int i = 0; i < NotificationList.Count; i++)
					{
						if (!NotificationList[i].IsPair)
						{
							NotiLogger.Error("datalist is focusable!");
							return true;
						}
					}
				}
				NotiLogger.Error("no item in list focusable!");
				return false;
			}
			/// <summary>
			/// After each row view is freed, focus-lost is raised if only pairs, or nothing,
			/// remain.
			/// </summary>
			public override void OnDestroyItemView(Component tile)
			{
				NotiLogger.Info($"OnDestroyViewHolder... viewID: {tile?.ID}");

				tile?.Dispose();
				if (IsDataListFocusable() == false)
				{
					OnListViewFocusLost?.Invoke();
				}
			}

			public override int GetGroupCount()
			{
				return mDatas.Count;
			}

			public override int GetItemCount(int groupIndex)
			{
				return mDatas[groupIndex].Count;
			}

			/// <summary>
			/// Groups get a title only when there are two or more.
			/// </summary>
			public override string GetTitleText(int groupIndex)
			{
				if (mDatas.Count <= 1)
				{
					return null;
				}
				return "Group" + groupIndex;
			}
			/// <summary>
			/// A list row. The row itself takes real focus, while its banner controls are made
			/// non-focusable. The highlight among them is simulated through focusedComponentIndex
			/// and FakeMotionHelper, and arrow keys move it.
			/// </summary>
			public class NotiCenterItem : Component
			{
				/// <summary>
				/// Marks that no inner control is highlighted.
				/// </summary>
				private const int NotAvailable = -1;

				public BannerGUI banner;
				public NotificationInfo notification;
				private bool isFocused;
				private bool isFirstEnteredIntoBanner = true;
				private int focusedComponentIndex = -1;

				/// <summary>
				/// Does nothing unless the banner and its focusable items exist. Otherwise it
				/// unhighlights the old control, stores the value, highlights the new one and
				/// announces it. Setting the same index again repeats the out, in and announce
				/// steps.
				/// </summary>
				private int FocusedComponentIndex
				{
					get => focusedComponentIndex;
					set
					{
						if (banner != null && banner.btnContent != null && banner.btnContent.FocusableItems != null)
						{

							NotiLogger.Info($"current : {focusedComponentIndex} value: {value}");
							if (focusedComponentIndex != NotAvailable)
							{
								var item = banner.btnContent.FocusableItems[FocusedComponentIndex];
								FakeMotionHelper.FocusOut(item);
							}

							focusedComponentIndex = value;

							if (value != NotAvailable)
							{
								var item = banner.btnContent.FocusableItems[focusedComponentIndex];
								FakeMotionHelper.FocusIn(item);
								OnComponentFocused(banner.btnContent.GetItemText(focusedComponentIndex));
							}
						}
					}
				}

				/// <summary>
				/// The banner is reused when possible. A progress banner only refreshes its bar,
				/// while any other type is rebuilt from scratch.
				/// </summary>
				public void Bind(NotificationInfo noti)
				{
					notification = noti;
					if (banner == null)
					{
						NotiLogger.Info("Create Banner");
						CreateBanner(noti);
					}
					else
					{
						NotiLogger.Info("Update Banner");
						if (noti.BannerType == BannerViewType.Progress)
						{
							banner.content.UpdateProgressBar(noti);
						}
						else
						{
							DestroyBanner();
							CreateBanner(noti);
						}
					}
				}

				/// <summary>
				/// The row takes the banner's height at the fixed width of 52 units; nothing
				/// happens without a banner.
				/// </summary>
				public override void UpdateLayout()
				{
					if (banner != null)
					{
						banner.UpdateLayout();

						UnitSize = new UnitSize(baseLayoutUnitWidth, banner.UnitSize.Height);

						base.UpdateLayout();
					}
				}

				protected override void Dispose(DisposeTypes type)
				{
					DestroyBanner();
					base.Dispose(type);
				}

				/// <summary>
				/// The focus state is reset even when there is no banner.
				/// DeInitializeFakeInteraction clears the highlight before the banner handlers are
				/// removed.
				/// </summary>
				public void DestroyBanner()
				{
					isFocused = false;
					isFirstEnteredIntoBanner = true;

					if (banner == null) return;
					DeInitializeFakeInteraction();
					banner.btnContent.ButtonClick -= OnComponentClicked;
					banner.UnparentAndDispose();
					banner = null;
				}

				/// <summary>
				/// Non-pair banners get a timestamp, and buttonless ones get a default button. The
				/// banner is added and laid out before the focus hooks are attached and the
				/// post-show step runs. notification is the same object as noti, because Bind sets
				/// it first.
				/// </summary>
				private void CreateBanner(NotificationInfo noti)
				{
					NotiLogger.Info("Create Banner");
					isFirstEnteredIntoBanner = true;
					banner = new BannerGUI(noti);
					if (!notification.IsPair)
					{
						banner.content?.CreateTimestamp(noti.CreateTime);
						if (notification.IsButtonless)
						{
							banner.btnContent.CreateDefaultButton();
						}
					}
					banner.PivotPoint = Tizen.NUI.PivotPoint.Center;
					banner.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
					banner.PositionUsesPivotPoint = true;
					Add(banner);

					UpdateLayout();
					InitializeFakeInteraction();
					banner.ProcessContentPostShow(noti);
				}

				/// <summary>
				/// Pair rows never take focus. The banner controls are made non-focusable so focus
				/// and key events stay on this row.
				/// </summary>
				private void InitializeFakeInteraction()
				{
					if(notification.IsPair == true){
						Focusable = false;
					}
					else{
						Focusable = true;
					}
					FocusGained += OnNotiCenterItemFocusGained;
					FocusLost += OnNotiCenterItemFocusLost;
					KeyEvent += OnNotiCenterItemKeyEvent;

					foreach (var item in banner.btnContent.FocusableItems)
					{
						item.Focusable = false;
					}
					banner.btnContent.ButtonClick += OnComponentClicked;
				}

				private void DeInitializeFakeInteraction()
				{
					FocusedComponentIndex = NotAvailable;

					FocusGained -= OnNotiCenterItemFocusGained;
					FocusLost -= OnNotiCenterItemFocusLost;
					KeyEvent -= OnNotiCenterItemKeyEvent;
				}

				/// <summary>
				/// Swaps Left and Right in right-to-left layouts, so the key logic below is written
				/// for left-to-right only.
				/// </summary>
				private string CheckToRevertLeftRightKey(string keyName)
				{
					if (UIDirection == UIDirection.RTL)
					{
						if (keyName == "Left")
						{
							return "Right";
						}
						if (keyName == "Right")
						{
							return "Left";
						}
					}
					return keyName;
				}

				/// <summary>
				/// Returning true keeps navigation inside the row; returning false lets the list
				/// move focus to a neighbouring row. Only key-down events are handled, and only
				/// while this row is focused.
				/// </summary>
				private bool OnNotiCenterItemKeyEvent(object source, View.KeyEventArgs e)
				{
					if (!isFocused)
						return false;

					var processed = false;
					if (e.Key.State == Key.StateType.Down)
					{
						var keyName = CheckToRevertLeftRightKey(e.Key.KeyPressedName);
						NotiLogger.Info("key navi => " + e.Key.KeyPressedName + ", converted key " + keyName);
						switch (keyName)
						{
							case "Up":
								CurrentView.LastItemHori2ndBtnFocused = false;
								NotiLogger.Info($"FocusedComponentIndex {FocusedComponentIndex} , banner.btnContent.FocusableItems.Length {banner.btnContent.FocusableItems.Length}");
								// Up leaves the row from index 0, or from index 1 in a horizontal
								// button row without a check box.
								bool FocusIndexShouldBePrevBtn;
								if (FocusedComponentIndex == 0)
								{
									FocusIndexShouldBePrevBtn = true;
								}
								else
								{
									FocusIndexShouldBePrevBtn = banner.btnContent.IsButtonLayoutFlexH() && !banner.btnContent.HasCheckBox() && FocusedComponentIndex == 1;
								}

								if (FocusIndexShouldBePrevBtn)
								{
									// IsOnlyItem is true when this row sits at index 0;
									// BeforeIsPair is true when it sits at index 1 below a pair.
									// In both cases no row above can take focus, so the key is
									// passed on without setting the flag.
									var IsOnlyItem = 0 == CurrentView.Bridge?.FindIndex(notification.UniqueId);
									var BeforeIsPair = !IsOnlyItem && 1 == CurrentView.Bridge?.FindIndex(notification.UniqueId) &&
										CurrentView.Bridge?.NotificationList?[0].IsPair == true;

									if (IsOnlyItem || BeforeIsPair)
									{
										CurrentView.flagLastComponentInListItemShouldBeFocused = false;
										processed = false;
									}
									else
									{
										// Tells the row above to highlight its last control. In a
										// horizontal row it also records whether the right-hand
										// button was left, so the row above picks the matching
										// column.
										CurrentView.flagLastComponentInListItemShouldBeFocused = true;
										if (banner.btnContent.IsButtonLayoutFlexH() && !banner.btnContent.HasCheckBox())
										{
											CurrentView.LastItemHori2ndBtnFocused = FocusedComponentIndex == 1;
											NotiLogger.Info($"{CurrentView.LastItemHori2ndBtnFocused}");
										}
									}
								}
								else
								{
									// Inside the row, a horizontal layout with a check box jumps
									// to the check box at index 0, and a vertical layout moves up
									// one.
									if (banner.btnContent.IsButtonLayoutFlexH())
									{
										if (banner.btnContent.HasCheckBox())
										{
											FocusedComponentIndex = 0;
										}
									}
									else if (FocusedComponentIndex != NotAvailable)
									{
										FocusedComponentIndex--;
									}
									processed = true;
									NotiLogger.Info("changed focused button index" + FocusedComponentIndex);
								}
								break;
							case "Down":
								NotiLogger.Info($"FocusedComponentIndex {FocusedComponentIndex} , banner.btnContent.FocusableItems.Length {banner.btnContent.FocusableItems.Length}");
								CurrentView.LastItemHori2ndBtnFocused = false; /*set to default index(vert 1st item)*/

								// By operator precedence, Down leaves the row when the last
								// control is highlighted, when a horizontal row with a check box
								// is not on the check box, or at any index of a horizontal row
								// without one.
								bool FocusIndexShoudBeNextBtn = FocusedComponentIndex == banner.btnContent.FocusableItems.Length - 1
									|| banner.btnContent.IsButtonLayoutFlexH()
									&& banner.btnContent.HasCheckBox()
									&& FocusedComponentIndex != 0
									|| banner.btnContent.IsButtonLayoutFlexH()
									&& !banner.btnContent.HasCheckBox();

								if (FocusIndexShoudBeNextBtn)
								{
									CurrentView.flagLastComponentInListItemShouldBeFocused = false;
									if (banner.btnContent.IsButtonLayoutFlexH())
									{
										// Records whether the right-hand button was left, so the
										// next row can start on its index 1.
										CurrentView.LastItemHori2ndBtnFocused = FocusedComponentIndex == banner.btnContent.FocusableItems.Length - 1;
										NotiLogger.Info($"{CurrentView.LastItemHori2ndBtnFocused}");
									}
								}
								else
								{
									if (FocusedComponentIndex != NotAvailable)
									{
										FocusedComponentIndex++;
									}
								}
								processed = !FocusIndexShoudBeNextBtn;
								break;
							case "Return":
								if (FocusedComponentIndex != NotAvailable)
								{
									NotiLogger.Info($"item{FocusedComponentIndex} clicked");
									OnComponentClicked(FocusedComponentIndex);
									processed = true;
								}
								break;
							// In a horizontal layout the buttons are the last two controls, so
							// Left moves only from the last control to the one before it.
							case "Left":
								bool FocusIndexShoudBePrev = banner.btnContent.IsButtonLayoutFlexH()
								&& FocusedComponentIndex == banner.btnContent.FocusableItems.Length - 1;
								{
									if (FocusIndexShoudBePrev)
									{
										FocusedComponentIndex--;
										processed = true;
										NotiLogger.Info("changed focused button index" + FocusedComponentIndex);
									}
								}
								break;
							case "Right":
								// Right moves from the left-hand button to the right-hand one:
								// index 1 with a check box, or index 0 without.
								bool FocusIndexShoudBeNext = banner.btnContent.IsButtonLayoutFlexH()
								&& banner.btnContent.HasCheckBox()
								&& FocusedComponentIndex == 1
								|| banner.btnContent.IsButtonLayoutFlexH()
								&& !banner.btnContent.HasCheckBox()
								&& FocusedComponentIndex == 0;
								if (FocusIndexShoudBeNext)
								{
									FocusedComponentIndex++;
									processed = true;
									NotiLogger.Info("changed focused button index" + FocusedComponentIndex);
								}
								break;
						}
					}
					return processed;
				}

				private void OnNotiCenterItemFocusLost(object sender, EventArgs e)
				{
					NotiLogger.Info("NotiCenterItem FocusLost");
					isFocused = false;

					if (FocusedComponentIndex != NotAvailable)
					{
						FakeMotionHelper.FocusOut(banner.btnContent.FocusableItems[FocusedComponentIndex]);
						FocusedComponentIndex = NotAvailable;
					}

					isFirstEnteredIntoBanner = true;
				}

				/// <summary>
				/// Picks the starting control from the view's shared flags. Coming from below, it
				/// takes the last control, or the second to last in a horizontal row whose left
				/// button was left. Coming from above, it takes index 1 if the right-hand column
				/// was remembered and this row is horizontal without a check box, and index 0
				/// otherwise.
				/// </summary>
				private void OnNotiCenterItemFocusGained(object sender, EventArgs e)
				{
					NotiLogger.Info("NotiCenterItem FocusGained");
					isFocused = true;
					var shouldBeFocused = banner.btnContent.IsButtonLayoutFlexH() && !banner.btnContent.HasCheckBox();
					if (CurrentView.flagLastComponentInListItemShouldBeFocused)
					{
						if (banner.btnContent.IsButtonLayoutFlexH() && !CurrentView.LastItemHori2ndBtnFocused)
						{
							FocusedComponentIndex = banner.btnContent.FocusableItems.Length - 2;
						}
						else
						{
							FocusedComponentIndex = banner.btnContent.FocusableItems.Length - 1;
						}
						CurrentView.flagLastComponentInListItemShouldBeFocused = false;
					}
					else
					{
						if (CurrentView.LastItemHori2ndBtnFocused && shouldBeFocused)
						{
							FocusedComponentIndex = 1;
						}
						else
						{
							FocusedComponentIndex = 0;
						}
					}
					// The setter above has already announced the full banner text while this flag
					// was still true.
					isFirstEnteredIntoBanner = false;
				}

				/// <summary>
				/// False when the banner, its content or its buttons are missing or empty;
				/// otherwise a range check against the button count.
				/// </summary>
				private bool IsValidButtonIndex(int index)
				{
					if (banner == null || banner.content == null || banner.btnContent.Buttons == null ||
						banner.btnContent.Buttons.Length == 0)
					{
						return false;
					}

					return index >= 0 && index < banner.btnContent.Buttons.Length;
				}


				/// <summary>
				/// A button press runs its action and then deletes the notification, unless the
				/// action's extra data carries the remind key. A check box toggles and reports its
				/// new state.
				/// </summary>
				private void OnComponentClicked(int index)
				{
					if (banner.btnContent.FocusableItems[index] is ButtonBasicText)
					{
						// When the "no show again" check box exists it occupies index 0, so button
						// indexes shift down by one. With a check box and two buttons, index 2
						// maps to button 1.
						var buttonIndex = banner.btnContent.CheckBoxNoShowAgain == null ? index : index - 1;
						if (notification != null)
						{
							NotificationApp.Instance.PerformNotificationButtonPressedAction(notification, buttonIndex, "center");
							if (notification?.GetBtnAction(buttonIndex)?.ExtraData?.TryGet("KEY_NOTIFICATION_REMIND_REQUESTED", out string _) == true)
							{
								NotiLogger.Info("HiddenByUser, DisableAutoDelete");
							}
							else
							{
								// Emit Event
								NotificationDataController.Instance.SendEvent(notification, UserEventType.ClickOnThumbnail);
								NotificationDataController.Instance.Delete(notification.AppID, notification.UniqueId);
							}
						}
						FakeMotionHelper.FocusOut(banner.btnContent.FocusableItems[index]);
						FocusedComponentIndex = NotAvailable;
					}
					else if (banner.btnContent.FocusableItems[index] is TextTileSingleLine item)
					{
						NotiLogger.Info($"checkBox pressed and will toggle: {item.Checked} -> {!item.Checked}");
						item.Checked = !item.Checked;
						NotificationDataController.Instance.FeedbackCheckState(banner.btnContent.NotiInfo, item.Checked);
					}

				}

				/// <summary>
				/// The voice text is built before the first-entry flags are cleared, so the first
				/// announcement can include the center and banner summary.
				/// </summary>
				private void OnComponentFocused(string buttonText)
				{
					if (SystemConfig.IsTTSON)
					{
						TtsHelper.Instance.PlayVoiceGuide(GetVoiceGuideMessage(FocusedComponentIndex));
					}

					if (AppStatus.IsFirstEnterIntoNotificationCenter)
					{
						AppStatus.IsFirstEnterIntoNotificationCenter = false;
					}

					if (isFirstEnteredIntoBanner)
					{
						isFirstEnteredIntoBanner = false;
					}
				}

				/// <summary>
				/// On the first highlight after entering a row, reads the whole banner, and on the
				/// first entry into the center it prefixes the notification label and the item
				/// count. Later highlights read only the control's text with a "button" or "check
				/// box" suffix, and yield null for any other control type.
				/// </summary>
				private string GetVoiceGuideMessage(int focusedItemIndex)
				{
					string voiceGuideMessage;

					if (isFirstEnteredIntoBanner)
					{
						string centerPrefixText = null;
						string bannerText = TtsHelper.BuildVoiceText(notification, banner, focusedItemIndex);

						if (AppStatus.IsFirstEnterIntoNotificationCenter && CurrentView != null)
						{
							NotiLogger.Info("first entered into NotificationCenter.");
							string notificationCountText = string.Format(NotificationAppTextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, CurrentView.ItemCount);
							centerPrefixText = NotificationAppTextResources.Resources.COM_SID_VOICE_NOTIFICATION + "," + notificationCountText;
						}

						voiceGuideMessage = centerPrefixText + "," + bannerText;
					}
					else
					{
						if (banner.btnContent.FocusableItems[focusedItemIndex] is ButtonBasicText)
						{
							voiceGuideMessage = banner.btnContent.GetItemText(focusedItemIndex) + "," + NotificationAppTextResources.Resources.TV_SID_BUTTON;
						}
						else if (banner.btnContent.FocusableItems[focusedItemIndex] is TextTileSingleLine)
						{
							voiceGuideMessage = banner.btnContent.GetItemText(focusedItemIndex) + ", check box";
						}
						else
						{
							NotiLogger.Error("Invalid item voice guide!");
							voiceGuideMessage = null;
						}
					}

					return voiceGuideMessage;

				}
			}
		}
	}
}
