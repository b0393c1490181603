/*
 * Shows a modal popup where the user picks a device type from a list and edits a source name, then
 * reports any change through a reply callback. Show parses the "uiJson" entry of the input
 * dictionary into three sections, disposes any earlier popup and registers a new one. The
 * constructor builds the popup, its two content columns and its OK button, links focus between the
 * list and the name field, grabs keys, focuses the list, shows a full dim and starts an inactivity
 * timer. Key and focus handlers move focus among the list, the name field and OK, restarting the
 * timer as they go. The selected row, the committed name and two "edited" flags are shared state
 * that ButtonEventHandler packs into the result sent on OK.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// At most one popup is kept, in the static instance field; Show replaces it and Dispose clears
    /// it. ITimer lets the timer obtained in UpdateTimer call OnTimer back.
    /// </summary>
    public class EditSourcePopupView : ExternalWidget, ITimer
    {
        // Resource constants ================================================================
        private static readonly int POPUP_WIDTH = 119;
        /// <summary>
        /// Sizes are in UnitSize units and go to SourceWidgetPopupBottom in CreatePopup.
        /// </summary>
        private static readonly int POPUP_HEIGHT = 89;
        /// <summary>
        /// Two columns of this width plus 7 units for gap and divider make the content row 49 * 2 +
        /// 7 = 105 wide.
        /// </summary>
        private static readonly int CONTENT_LAYOUT_WIDTH = 49;
        private static readonly int CONTENT_LAYOUT_HEIGHT = 54;
        /// <summary>
        /// Shared width of every child in both columns, so labels, list and input field line up.
        /// </summary>
        private static readonly int CONTENT_WIDTH = 49;
        /// <summary>
        /// Timeout handed to GetTimer; each UpdateTimer call restarts it, and OnTimer hides the
        /// popup when it runs out.
        /// </summary>
        private static readonly uint SHOW_TIME = 30000;

        // ===================================================================================

        // View constants ====================================================================
        // Popup
        private SourceWidgetPopupBottom editSourcePopup = null;
        /// <summary>
        /// Root layout on the window's default layer; it owns the popup and is disposed last in
        /// Dispose.
        /// </summary>
        private RootLayout editSourcePopupLayout = null;

        // Content
        private Layout contentLayout = null;
        private Layout leftContentLayout = null;
        private Layout rightContentLayout = null;
        private Layout dividerLayout = null;
        private Layout deviceIconLayout = null;

        /// <summary>
        /// Vertical line between the columns; its height of 45 is less than the 54-high column, and
        /// dividerLayout's top padding of 8 places it.
        /// </summary>
        private SourceWidgetDivider contentDivider = null;

        private SourceWidgetTextBox leftSubTitle = null;
        private SourceWidgetTextBox rightSubTitle = null;
        /// <summary>
        /// Shows "current/max" characters, for example "3/12". It stays transparent until the name
        /// field has focus.
        /// </summary>
        private SourceWidgetTextBox currentNameLength = null;
        private SourceWidgetInputFieldWide nameInputfield = null;
        private SourceWidgetUIPlateRound uiPlateRound = null;
        private SourceWidgetImageBox deviceIcon = null;
        /// <summary>
        /// Row 0 is the source itself and rows 1..N are the entries of deviceDataList, matching
        /// dataList position for position.
        /// </summary>
        private SourceWidgetListOption deviceList = null;

        // ===================================================================================

        // Input data ========================================================================
        private EditSourceUserData editSourceUserData;
        /// <summary>
        /// Receives the result dictionary when OK is clicked after a change; it is never called
        /// when nothing changed.
        /// </summary>
        private ServiceManager.ReplyCallback okButtonHandler;
        /// <summary>
        /// Static so Show can unregister and dispose the previous popup before building a new one.
        /// </summary>
        private static EditSourcePopupView instance = null;
        /// <summary>
        /// Set by Show from the input dictionary; TryGetValue leaves it null when the key is
        /// missing, which the IsNullOrEmpty check in ButtonEventHandler covers.
        /// </summary>
        private static string callbackId = "";
        // ===================================================================================

        // Source data =======================================================================
        private List<DeviceListItemData> dataList = null;

        // When the OK button is pressed, the actual index is returned.
        // Send the actual index to the App
        private int curSelectedIndex = 0;
        /// <summary>
        /// Row selected when the popup opened; comparing it with curSelectedIndex sets
        /// isDeviceTypeEdited.
        /// </summary>
        private int orgSelectedIndex = 0;
        /// <summary>
        /// Row the list cursor is on, which may differ from the clicked row; it is used to put
        /// focus back on the same row when the list is re-entered.
        /// </summary>
        private int curFocusedIndex = 0;

        // When the OK button is pressed, the actual device name is returned.
        // Send the device name to the App
        private string curDeviceName = "";
        /// <summary>
        /// Name at open, the baseline for isSourceNameEdited; curDeviceName holds the last
        /// committed name, not every keystroke.
        /// </summary>
        private string orgDeviceName = "";
        /// <summary>
        /// True until the first ItemFocused event, which reads the whole popup intro by TTS; later
        /// focus moves read only the row name.
        /// </summary>
        private bool firstRead = true;
        /// <summary>
        /// Either flag being true makes an OK click send the result; both are recomputed on each
        /// commit or row click.
        /// </summary>
        private bool isSourceNameEdited = false;
        private bool isDeviceTypeEdited = false;
        //==================================================
        // TTS ----------
        public delegate void ButtonSelectHandler(string jsonStr);
        /// <summary>
        /// Last string given to TTS.
        /// </summary>
        private string tts = "";
        //---------------
        private CSTimer timer = null;

        /// <summary>
        /// Entry point: a null dictionary is only logged, and the existing popup, if any, is left
        /// as it is.
        /// </summary>
        public static void Show(Dictionary<string, string> editSourceUserData, ServiceManager.ReplyCallback okButtonHandler)
        {
            if (editSourceUserData == null)
            {
                FSLogger.ErrorC("EditSourceUserData is null");
                return;
            }

            // Read before parsing, so a failed parse below still leaves callbackId updated.
            editSourceUserData.TryGetValue("callbackId", out callbackId);
            FSLogger.InfoC($"callbackId: {callbackId}");

            EditSourceUserData newEditSourceUserData = new EditSourceUserData();
            try
            {
                // Each of the three sections is turned back into JSON text and deserialized
                // separately with JsonMap; a missing section makes the ! access throw, and
                // malformed JSON ends in the JsonException catch.
                JsonNode jsonNode = JsonNode.Parse(editSourceUserData["uiJson"])!;
                newEditSourceUserData.editSourceInfo = JsonMap.Deserialize<EditSourceInfo>(jsonNode["editSourceInfo"]!.ToString());
                newEditSourceUserData.fixedInfo = JsonMap.Deserialize<FixedInfo>(jsonNode["fixedInfo"]!.ToString());
                newEditSourceUserData.deviceDataList = JsonMap.Deserialize<List<DeviceData>>(jsonNode["deviceDataList"]!.ToString());

                // The check runs before the old instance is touched, so bad data never removes a
                // popup that is already showing.
                if (newEditSourceUserData.editSourceInfo == null || newEditSourceUserData.fixedInfo == null || newEditSourceUserData.deviceDataList == null)
                {
                    FSLogger.ErrorC($"Converted information is null");
                    return;
                }

                // Unregister the old widget and register the new widget
                if (instance != null)
                {
                    // The old popup is unregistered before it is disposed; Dispose also sets
                    // instance to null, which the next line then replaces.
                    BPIFactory.GetInstance().UnregisterWidget(instance);
                    instance.Dispose();
                }

                // The constructor builds the whole UI and starts the timer, so the widget is
                // complete before it is registered.
                instance = new EditSourcePopupView(newEditSourceUserData, okButtonHandler);

                BPIFactory.GetInstance().RegisterWidget(instance);
            }
            catch (global::System.Text.Json.JsonException e)
            {
                // Parse errors are only logged; no popup is created and no callback is made.
                FSLogger.ErrorC(e.Message);
            }
        }

        // For widget hide
        public static void Hide()
        {
            // Runs from OnHide; disposal clears instance, so a second Hide only reaches
            // UnregisterWidget with null.
            BPIFactory.GetInstance().UnregisterWidget(instance);
            instance?.Dispose();
        }

        /// <summary>
        /// The order matters: the contents go into the popup made by CreatePopup, CreateButton uses
        /// editSourcePopup, and SetMoveFocusPolicy needs deviceList and nameInputfield from
        /// CreateContents.
        /// </summary>
        private EditSourcePopupView(EditSourceUserData editSourceUserData, ServiceManager.ReplyCallback okButtonHandler)
        {
            this.editSourceUserData = editSourceUserData;
            this.okButtonHandler = okButtonHandler;

            CreatePopup();
            CreateContents();
            CreateButton();
            SetMoveFocusPolicy();

            // KeyEvents
            WidgetCommon.SetGrabKey();

            // Focus Policy
            FocusManager.Instance.SetCurrentFocusView(deviceList);

            // Show the fullscreen dim
            BPIFactory.GetInstance().VisibleChange(true, true, DimType.Full);

            // Start timeout timer
            UpdateTimer();
        }

        /// <summary>
        /// 1. Create popup base.
        /// </summary>
        private void CreatePopup()
        {
            // Create root layout
            editSourcePopupLayout = new RootLayout(Window.Instance.GetDefaultLayer());
            // Centers the popup on the layer.
            editSourcePopupLayout.LayoutParam.Align = Aligns.Center;

            // Create popup
            editSourcePopup = new SourceWidgetPopupBottom("P_PopupBasicBottom_01", new UnitSize(POPUP_WIDTH, POPUP_HEIGHT), editSourceUserData.fixedInfo.popupTitle);

            // The popup must be in the root layout before CreateContents calls UpdateLayout and
            // adds to its custom area.
            editSourcePopupLayout.Add(editSourcePopup);
        }


        /// <summary>
        /// 2. Create popup contents.
        /// </summary>
        private void CreateContents()
        {
            // Create contents layout
            contentLayout = new Layout(LayoutTypes.Linear)
            {
                UnitSize = new UnitSize((CONTENT_LAYOUT_WIDTH * 2) + 7, CONTENT_LAYOUT_HEIGHT)
            };
            // Horizontal row of left column, divider and right column, 3 units apart.
            contentLayout.LayoutParam.ItemGap = 3;
            // Lays out the root first so the popup's custom area has a size before the custom
            // height is set and content is added.
            editSourcePopupLayout.UpdateLayout();

            // Change layout height according to the case
            editSourcePopup.CustomHeight = CONTENT_LAYOUT_HEIGHT;

            // Add contents layout in popup
            if (editSourcePopup.GetElement("Custom") is Layout customLayout)
            {
                // The custom area's own background is cleared, so only the popup and list
                // backgrounds show.
                customLayout.ClearBackground();
                customLayout.LayoutParam.Align = Aligns.Center;
            }
            // Everything built below hangs under contentLayout, which sits in the popup's custom
            // area.
            editSourcePopup.AddToCustom(contentLayout);

            // Create left contents layout
            leftContentLayout = new Layout(LayoutTypes.FlexV)
            {
                UnitSize = new UnitSize(CONTENT_LAYOUT_WIDTH, CONTENT_LAYOUT_HEIGHT)
            };
            // Vertical column: the subtitle and then the device list, stacked in the order they
            // are added.
            leftContentLayout.LayoutParam.ItemGap = 2;
            contentLayout.Add(leftContentLayout);

            // Create divider contents layout
            dividerLayout = new Layout()
            {
                UnitSize = new UnitSize(1, CONTENT_LAYOUT_HEIGHT)
            };
            // Pushes the 45-high divider down inside the 54-high slot.
            dividerLayout.LayoutParam.Padding.Top = 8;
            contentLayout.Add(dividerLayout);

            contentDivider = new SourceWidgetDivider("I_DividerV", new UnitSize(1, 45));
            // The divider stays in the middle of the three children because of the order the
            // layouts are added.
            dividerLayout.Add(contentDivider);

            // Create right contents layout
            rightContentLayout = new Layout(LayoutTypes.FlexV)
            {
                UnitSize = new UnitSize(CONTENT_LAYOUT_WIDTH, CONTENT_LAYOUT_HEIGHT)
            };
            // Right column order follows the add order below: subtitle, name field, length label,
            // icon row.
            rightContentLayout.LayoutParam.ItemGap = 2;
            contentLayout.Add(rightContentLayout);

            // Layout runs before the children are added so the columns have their sizes;
            // AddLengthLabel must follow AddInutField because it reads the field's text length and
            // limit.
            contentLayout.UpdateLayout();

            // Add the left sub title label
            leftSubTitle = AddSubTitleLabel(editSourceUserData.fixedInfo.deviceIcon, true);

            // Add the right sub title label
            rightSubTitle = AddSubTitleLabel(editSourceUserData.fixedInfo.editName, false);

            // Add the device list
            deviceList = AddDeviceListView();

            // Add the input field 
            nameInputfield = AddInutField(editSourceUserData.editSourceInfo.sourceName);

            // Add the length label
            currentNameLength = AddLengthLabel(nameInputfield.Text.Length, nameInputfield.MaximumInputtedTextLength);

            // Add the device icon layout
            deviceIconLayout = new Layout()
            {
                UnitSize = new UnitSize(CONTENT_WIDTH, 25)
            };
            // A 25-high row that centers a 20x20 plate holding the 16x16 icon of the source's own
            // device.
            deviceIconLayout.LayoutParam.Align = Aligns.Center;
            rightContentLayout.Add(deviceIconLayout);
            rightContentLayout.UpdateLayout();

            // Add the device icon background
            uiPlateRound = new SourceWidgetUIPlateRound(new UnitSize(20, 20));
            // The icon starts as the source's iconPath; UpdateDeviceIcon and ListEventHandler
            // later change it to follow the selection or focus.
            deviceIconLayout.Add(uiPlateRound);

            // Add the device icon
            deviceIcon = new SourceWidgetImageBox(editSourceUserData.editSourceInfo.sourceData.iconPath, new UnitSize(16, 16));
            // The icon is added to the plate, so the plate must exist first.
            uiPlateRound.Add(deviceIcon);
        }

        /// <summary>
        /// 3. Create the popup button.
        /// </summary>
        private void CreateButton()
        {
            // One button, so index 0 is always OK; the key handlers move focus to it with
            // FocusedButtonIndex = 0.
            editSourcePopup.ButtonCount = 1;
            editSourcePopup.ButtonEvent += ButtonEventHandler;

            // Widget KeyEvents
            editSourcePopup.KeyEvent += KeyPressedHandlerForPopup;

            // The label comes from fixedInfo, and TTS reads the same text on focus.
            editSourcePopup.SetButtonText(0, editSourceUserData.fixedInfo.ok);
        }

        /// <summary>
        /// Add the sub title label.
        /// </summary>
        /// <returns></returns>
        private SourceWidgetTextBox AddSubTitleLabel(string text, bool isLeftLayout)
        {
            // Both subtitles use this 6-high single-line style; isLeftLayout only picks which
            // column receives it.
            SourceWidgetTextBox label = new SourceWidgetTextBox("C_TextBoxSingleLine_01", new UnitSize(CONTENT_WIDTH, 6), text);
            label.BindStyle("R_WHITETEXT_BODY1");

            if (isLeftLayout)
            {
                leftContentLayout.Add(label);
            }
            else
            {
                rightContentLayout.Add(label);
            }

            return label;
        }

        /// <summary>
        /// Add the input field.
        /// </summary>
        /// <returns></returns>
        private SourceWidgetInputFieldWide AddInutField(string text)
        {
            // The limit of 12 is set on the field and also sent to the input panel as entrylimit,
            // so the on-screen keyboard and the field agree.
            SourceWidgetInputFieldWide inputField = new SourceWidgetInputFieldWide("C_InputFieldW_01", new UnitSize(CONTENT_WIDTH, 10), text);
            inputField.MaximumInputtedTextLength = 12;
            inputField.SendSpecificDataToInputPanel($"action=floating_ui&entrylimit=12");

            // Widget focus gained
            inputField.FocusGained += InputFieldFocusGained;

            // Widget KeyEvents
            inputField.KeyEvent += InputFieldKey;
            // Execute and Return both open the keyboard; InputPanelKey then decides whether to
            // commit or restore the text.
            inputField.Execute += InputFieldExecute;
            inputField.InputPanelKey += InputPanelKey;
            inputField.TextChanged += InputPanelTextChanged;
            // Focus changes only show or hide the length counter.
            inputField.FocusChanged += InputFieldFocusChanged;

            // Baseline and current name both start as the name at open, so nothing counts as
            // edited until a commit changes it.
            curDeviceName = orgDeviceName = text;

            // Added after the right subtitle, so it stacks second in the right column.
            rightContentLayout.Add(inputField);
            inputField.UpdateLayout();

            return inputField;
        }

        /// <summary>
        /// Add the length label.
        /// </summary>
        /// <returns></returns>
        private SourceWidgetTextBox AddLengthLabel(int currentLength, int maxLength)
        {
            // For example a 2-character name and limit 12 give "2/12"; UpdateCurrentLengthLabel
            // builds the same format.
            string text = currentLength.ToString() + "/" + maxLength.ToString();

            SourceWidgetTextBox label = new SourceWidgetTextBox("C_TextBoxSingleLine_01", new UnitSize(CONTENT_WIDTH, 5), text);
            label.BindStyle("R_WHITETEXT_BODY1");
            label.PointSize = Constant.T20;
            label.ThemeColor["TextColor"].ColorChip = "CC_Basic160";
            label.VerticalAlign = VerticalAlignment.Top;
            label.HorizontalAlign = HorizontalAlignment.End;
            // Hidden at start; InputFieldFocusChanged sets opacity to 1 while the field has focus.
            label.Opacity = 0;
            rightContentLayout.Add(label);

            return label;
        }

        /// <summary>
        /// InputField KeyEvent handler.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool InputFieldKey(object? source, View.KeyEventArgs? e)
        {
            // Handles key-down only. Down goes to OK and Return opens the keyboard. The arrow
            // toward the list moves focus to the list row last focused. The opposite arrow is
            // still consumed, so focus does not leave. Back hides the popup. Other keys return
            // false and get default handling.
            if (e?.Key?.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Down":
                        editSourcePopup.FocusedButtonIndex = 0;
                        UpdateTimer();
                        return true;
                    case "Return":
                        // The timeout is stopped while typing so the popup cannot close mid-edit;
                        // the next focus move runs UpdateTimer and starts it again.
                        timer?.Stop(true);
                        nameInputfield.ShowInputPanel();
                        return true;
                    case "Right":
                        if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                        {
                            deviceList.SetFocusTo(curFocusedIndex);
                            UpdateTimer();
                        }
                        return true;
                    case "Left":
                        // In LTR the list is to the left and in RTL to the right, matching
                        // SetMoveFocusPolicy.
                        if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
                        {
                            deviceList.SetFocusTo(curFocusedIndex);
                            UpdateTimer();
                        }
                        return true;
                    case "XF86Back":
                        // Back only changes visibility with BGDim; no result is sent.
                        BPIFactory.GetInstance().VisibleChange(false, true, DimType.BGDim);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// InputField Execute event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputFieldExecute(object? sender, ExecuteEventArgs e)
        {
            // Same as Return in InputFieldKey, for a select that arrives as Execute.
            timer?.Stop(true);
            nameInputfield.ShowInputPanel();
        }

        /// <summary>
        /// The Event that is called when the Key Event is generated in InputPanel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="keyName"></param>
        private void InputPanelKey(object? sender, string keyName)
        {
            // Cancel throws away the typed text and restores the last committed name, not the
            // original one.
            if (keyName == "Cancel")
            {
                nameInputfield.HideInputPanel();
                nameInputfield.Text = curDeviceName;
            }
            else if (keyName == "Select" || keyName == "Return")
            {
                // Select and Return commit; nothing changes when the text equals the last
                // committed name.
                nameInputfield.HideInputPanel();

                if (curDeviceName != nameInputfield.Text)
                {
                    if (string.IsNullOrEmpty(nameInputfield.Text))
                    {
                        // An empty entry falls back to a default. If ReplacedSourceName is set and
                        // the source is named "PC", it uses that replaced name; otherwise it uses
                        // the source's own name. Example: source "HDMI 1" with a replaced name set
                        // gets "HDMI 1".
                        curDeviceName = nameInputfield.Text = (!string.IsNullOrEmpty(editSourceUserData.editSourceInfo.ReplacedSourceName) && editSourceUserData.editSourceInfo.sourceData.name == "PC") ? editSourceUserData.editSourceInfo.ReplacedSourceName : editSourceUserData.editSourceInfo.sourceData.name;
                    }
                    else
                    {
                        curDeviceName = nameInputfield.Text;
                    }

                    // Compared with the name at open, so typing the original name back clears the
                    // flag.
                    isSourceNameEdited = curDeviceName != orgDeviceName;
                }
            }
        }

        /// <summary>
        /// The Event that is called when the InputPanel text is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="text"></param>
        private void InputPanelTextChanged(object? sender, string text)
        {
            // Runs on each text change: TTS reads the text and the counter updates, for example
            // typing "abc" shows "3/12".
            PlayInputFieldTts();
            UpdateCurrentLengthLabel(nameInputfield.Text.Length, nameInputfield.MaximumInputtedTextLength);
        }

        /// <summary>
        /// InputField FocusChanged event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isFocused"></param>
        private void InputFieldFocusChanged(object? sender, bool isFocused)
        {
            // Shows the length label only while the field is focused.
            if (isFocused)
            {
                currentNameLength.Opacity = 1;
            }
            else
            {
                currentNameLength.Opacity = 0;
            }
        }

        /// <summary>
        /// Add the device list.
        /// </summary>
        /// <returns></returns>
        private SourceWidgetListOption AddDeviceListView()
        {
            // The list is added and laid out before its data so it has a size when the rows are
            // added.
            SourceWidgetListOption list = new SourceWidgetListOption("P_ListOption_02", new UnitSize(CONTENT_WIDTH, 45));
            leftContentLayout.Add(list);
            leftContentLayout.UpdateLayout();

            dataList = new List<DeviceListItemData>();

            // Add default data
            editSourceUserData.editSourceInfo.sourceData.index = 0;
            // Row 0 is the source's own entry, with index 0; device entries below get index + 1,
            // so each DeviceData.index equals its dataList position.
            dataList.Add(new DeviceListItemData(editSourceUserData.editSourceInfo.sourceData));

            UIPlate? backgroundUIPlate = list.GetElement("Background") as UIPlate;

            if (backgroundUIPlate != null)
            {
                // Overrides the list background color chip when a Background element exists.
                backgroundUIPlate.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG14100";
            }

            List<ListOption.ItemData> itemDataList = new List<ListOption.ItemData>();
            ListOption.ItemData itemData = new ListOption.ItemData
            {
                MainText = editSourceUserData.editSourceInfo.sourceData.name,
            };
            itemDataList.Add(itemData);

            // dataList and itemDataList grow in step, so a list row number indexes dataList
            // directly.
            for (int index = 0; index < editSourceUserData.deviceDataList.Count; index++)
            {
                DeviceData deviceData = editSourceUserData.deviceDataList[index];
                // This writes into the DeviceData objects in deviceDataList.
                deviceData.index = index + 1;

                dataList.Add(new DeviceListItemData(deviceData));

                ListOption.ItemData item = new ListOption.ItemData
                {
                    MainText = editSourceUserData.deviceDataList[index].name
                };

                itemDataList.Add(item);

                // The row whose enumType equals the current deviceType becomes the initial
                // selection; if several match, the last wins, and if none match row 0 stays
                // selected. Example: with three devices and the second matching, curSelectedIndex
                // is 2.
                if (editSourceUserData.editSourceInfo.deviceType == editSourceUserData.deviceDataList[index].enumType)
                {
                    curSelectedIndex = index + 1;
                }
            }

            list.AddData(itemDataList);
            list.UpdateLayout();

            // Set the initial Index.
            list.SetFocusTo(curSelectedIndex);
            // Focus, selection, focused index and the baseline all start on the same row.
            list.SelectItemIndex = curSelectedIndex;
            // orgSelectedIndex is fixed here and later used only for comparison.
            curFocusedIndex = orgSelectedIndex = curSelectedIndex;

            // Widget focus gained
            list.FocusGained += ListViewFocusGained;

            // Widget KeyEvents
            list.KeyEvent += KeyEventHandlerForListVeiw;
            // ListEvent tracks the focused row and drives the icon preview and TTS; ItemClickEvent
            // changes the selection.
            list.ListEvent += ListEventHandler;
            list.ItemClickEvent += OnItemClickEvent;

            return list;
        }

        /// <summary>
        /// InputField FocusGained event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputFieldFocusGained(object? sender, EventArgs e)
        {
            // Focus on the field resets the icon to the selected row, undoing the focus preview
            // from the list.
            UpdateDeviceIcon();

            PlayInputFieldTts();
            UpdateTimer();
        }

        /// <summary>
        /// ListView FocusGained event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewFocusGained(object? sender, EventArgs e)
        {
            // Re-entering the list puts focus on the last focused row, not the default one.
            deviceList.SetFocusTo(curFocusedIndex);
        }

        /// <summary>
        /// ListView KeyEvent handler.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool KeyEventHandlerForListVeiw(object? source, View.KeyEventArgs? e)
        {
            // Only the edges are handled here. Up on row 0 keeps focus there, and Down on the last
            // row (dataList.Count - 1) moves to OK. Both are consumed. Other keys return false so
            // the list scrolls itself.
            if (e?.Key?.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                        if (curFocusedIndex == 0)
                        {
                            deviceList.SetFocusTo(curFocusedIndex);
                            UpdateTimer();
                            return true;
                        }
                        break;
                    case "Down":
                        if (curFocusedIndex == dataList.Count - 1)
                        {
                            editSourcePopup.FocusedButtonIndex = 0;
                            UpdateTimer();
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// ListView item click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemClickEvent(object? sender, ListBase.ItemClickEventArgs e)
        {
            // A row click replaces any typed name with the row's name, and both flags are
            // recomputed below.
            isSourceNameEdited = false;

            deviceList.SelectItemIndex = e.ItemIndex;

            DeviceListItemData itemData = dataList[deviceList.SelectItemIndex];

            // The field and curDeviceName can differ. For row 0 named "PC" with a
            // ReplacedSourceName, the field shows the replaced name while curDeviceName holds
            // "PC". Because of that difference, ButtonFocusChanged later commits the shown text.
            nameInputfield.Text = (!string.IsNullOrEmpty(editSourceUserData.editSourceInfo.ReplacedSourceName) && itemData.GetDeviceData().index == 0 && itemData.GetDeviceData().name == "PC") ? editSourceUserData.editSourceInfo.ReplacedSourceName : itemData.GetDeviceData().name;
            curDeviceName = itemData.GetDeviceData().name;

            curSelectedIndex = deviceList.SelectItemIndex;
            // Clicking the row selected at open again clears the type flag.
            isDeviceTypeEdited = curSelectedIndex != orgSelectedIndex;

            isSourceNameEdited = curDeviceName != orgDeviceName;

            UpdateDeviceIcon();

            if (TtsWrapper.GetInstance().FlagEnable())
            {
                // TTS reads the focused row's name.
                tts = dataList[curFocusedIndex].GetDeviceData().name + ".";

                TtsWrapper.GetInstance().Play(tts);
            }
        }


        /// <summary>
        /// PopupButton touch event handler.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void ButtonEventHandler(object? source, PopupBase.ButtonEventArgs e)
        {
            // The dictionary is built for both event types but used only on ButtonClicked.
            Dictionary<string, object> dic = new Dictionary<string, object>();

            // An out-of-range selection throws instead of sending; the same check is in
            // UpdateDeviceIcon.
            if (curSelectedIndex < 0 || dataList.Count - 1 < curSelectedIndex)
            {
                throw new Exception("curSelectedIndex is invalid");
            }

            DeviceListItemData sendItemData = dataList[curSelectedIndex];

            // Only logs when the type is unchanged; the result is still built.
            if (editSourceUserData.editSourceInfo.deviceType == sendItemData.GetDeviceData().enumType?.ToString())
            {
                FSLogger.InfoC($"no change : {editSourceUserData.editSourceInfo.deviceType}");
            }

            // Rows 1..N send their own index. Row 0 sends -1 when the type changed back to it
            // without a name edit. Example: opened on row 2, the user clicks row 0 and leaves the
            // name, so index -1 is sent.
            int index = sendItemData.GetDeviceData().index;
            if (isSourceNameEdited == false && isDeviceTypeEdited == true)
            {
                if (index == 0)
                {
                    // In that case a replaced "PC" source sends "PC" as the name rather than the
                    // replaced name.
                    if (!string.IsNullOrEmpty(editSourceUserData.editSourceInfo.ReplacedSourceName) && sendItemData.GetDeviceData().name == "PC")
                    {
                        curDeviceName = sendItemData.GetDeviceData().name;
                    }
                    index = -1;
                }
            }

            // The result holds the selected row's enumType, the computed index and the committed
            // name, serialized by JsonMap below.
            dic.Add("deviceType", sendItemData.GetDeviceData().enumType);
            dic.Add("index", index);
            dic.Add("sourceName", curDeviceName);

            // The result goes to the caller only on OK's click and only when the name or type
            // changed; the focus moving onto OK just commits the typed name and plays TTS.
            switch (e.EventType)
            {
                case PopupBase.EventTypes.ButtonClicked:
                    // A click always hides the popup, whether or not anything changed.
                    BPIFactory.GetInstance().VisibleChange(false, true, DimType.BGDim);

                    // Nothing is sent when neither the name nor the type differs from the values
                    // at open.
                    if (isSourceNameEdited || isDeviceTypeEdited)
                    {
                        FSLogger.DebugC($"[callbackId: {callbackId}] :{dic.ToString()}");

                        Dictionary<string, string> dicResult = new Dictionary<string, string>()
                        {
                            { "result",  JsonMap.Serialize(dic) }
                        };

                        // callbackId is added only when Show found one, so the reply can be
                        // matched by the caller.
                        if (!string.IsNullOrEmpty(callbackId))
                        {
                            dicResult.Add("callbackId", callbackId);
                        }

                        // The reply goes through the handler passed to Show; a null handler is
                        // skipped.
                        okButtonHandler?.Invoke(dicResult);
                    }

                    break;
                case PopupBase.EventTypes.ButtonFocusChanged:
                    // Focus reaching OK commits the typed text with the same rules as
                    // InputPanelKey, so an edit not confirmed on the keyboard still counts when OK
                    // is clicked.
                    if (curDeviceName != nameInputfield.Text)
                    {
                        if (string.IsNullOrEmpty(nameInputfield.Text))
                        {
                            // The same empty-name fallback as in InputPanelKey: the replaced name
                            // for a "PC" source, otherwise the source's name.
                            curDeviceName = nameInputfield.Text = (!string.IsNullOrEmpty(editSourceUserData.editSourceInfo.ReplacedSourceName) && editSourceUserData.editSourceInfo.sourceData.name == "PC") ? editSourceUserData.editSourceInfo.ReplacedSourceName : editSourceUserData.editSourceInfo.sourceData.name;
                        }
                        else
                        {
                            curDeviceName = nameInputfield.Text;
                        }

                        isSourceNameEdited = curDeviceName != orgDeviceName;
                    }

                    // Resets any focus preview back to the selected row's icon.
                    UpdateDeviceIcon();

                    if (TtsWrapper.GetInstance().FlagEnable())
                    {
                        // TTS reads the button label followed by ",button.".
                        tts = editSourceUserData.fixedInfo.ok + ",button.";

                        TtsWrapper.GetInstance().Play(tts);
                    }
                    break;
            }
        }

        /// <summary>
        /// Popup KeyEvent handler.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool KeyPressedHandlerForPopup(object? source, View.KeyEventArgs? e)
        {
            // Keys while OK has focus: Up returns to the last focused list row, the arrow toward
            // the name field focuses it (Right in LTR, Left in RTL), and Back or Home hides the
            // popup. All of these are consumed, including the arrow that has no target.
            if (e?.Key?.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                        deviceList.SetFocusTo(curFocusedIndex);
                        UpdateTimer();
                        return true;
                    case "Right":
                        if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
                        {
                            FocusManager.Instance.SetCurrentFocusView(nameInputfield);
                            UpdateTimer();
                        }
                        return true;
                    case "Left":
                        if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                        {
                            FocusManager.Instance.SetCurrentFocusView(nameInputfield);
                            UpdateTimer();
                        }
                        return true;
                    case "XF86Back":
                    case "XF86Home":
                        BPIFactory.GetInstance().VisibleChange(false, true, DimType.BGDim);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// ListEvent handler.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void ListEventHandler(object? source, ListBase.ListEventArgs e)
        {
            // Only ItemFocused is handled; param[3] is used as the focused row, and out-of-range
            // values are ignored.
            if (e.EventType == ListBase.ListEventType.ItemFocused)
            {
                FSLogger.InfoC("ListEventHandler e.param[3] : " + e.param[3]);

                if (e.param[3] < 0 || e.param[3] > dataList.Count - 1)
                {
                    return;
                }

                curFocusedIndex = e.param[3];

                DeviceListItemData itemData = dataList[curFocusedIndex];
                // The icon previews the focused row, not the selected one; UpdateDeviceIcon puts
                // back the selected row's icon when focus moves to the field or OK.
                UpdateDeviceIconResourceUrl(itemData.GetDeviceData().iconPath);

                if (!TtsWrapper.GetInstance().FlagEnable())
                {
                    return;
                }

                if (firstRead == true)
                {
                    // The first read joins the popup title, the list subtitle, mixItems formatted
                    // with the row count and the focused row's name. With four rows, mixItems gets
                    // "4".
                    tts = editSourceUserData.fixedInfo.popupTitle + ","
                        + editSourceUserData.fixedInfo.deviceIcon + ","
                        + string.Format(editSourceUserData.fixedInfo.mixItems, deviceList.NumOfItem.ToString()) + ","
                        + dataList[curFocusedIndex].GetDeviceData().name + ".";
                     firstRead = false;
                }
                else
                {
                    // Later focus moves read only the row name.
                    tts = dataList[curFocusedIndex].GetDeviceData().name + ".";
                }

                TtsWrapper.GetInstance().Play(tts);
            }
        }

        /// <summary>
        /// Set move focus policy by UIdirection.
        /// </summary>
        private void SetMoveFocusPolicy()
        {
            // The name field sits on the list's far side in reading order: left of it in RTL,
            // right of it in LTR. The key handlers mirror the same directions.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                deviceList.LeftFocusableView = nameInputfield;
                nameInputfield.RightFocusableView = deviceList;
            }
            else
            {
                deviceList.RightFocusableView = nameInputfield;
                nameInputfield.LeftFocusableView = deviceList;
            }
        }

        /// <summary>
        /// Play the input field tts.
        /// </summary>
        private void PlayInputFieldTts()
        {
            if (!TtsWrapper.GetInstance().FlagEnable())
            {
                return;
            }

            // With the field focused, TTS reads the editName label before the text; otherwise it
            // reads the text alone.
            View? curFocusdView = FocusManager.Instance.GetCurrentFocusView();
            if (curFocusdView == nameInputfield)
            {
                tts = editSourceUserData.fixedInfo.editName + "," + nameInputfield.Text + ".";
            }
            else
            {
                tts = nameInputfield.Text + ".";
            }

            TtsWrapper.GetInstance().Play(tts);
        }

        /// <summary>
        /// Update the current length label.
        /// </summary>
        /// <param name="currentLength"></param>
        /// <param name="maxLength"></param>
        private void UpdateCurrentLengthLabel(int currentLength, int maxLength)
        {
            // The same "current/max" format as AddLengthLabel.
            currentNameLength.Text = currentLength.ToString() + "/" + maxLength.ToString();
        }

        /// <summary>
        /// Update the device icon.
        /// </summary>
        private void UpdateDeviceIcon()
        {
            // The icon follows curSelectedIndex, which row clicks change and list focus does not.
            if (curSelectedIndex < 0 || dataList.Count - 1 < curSelectedIndex)
            {
                throw new Exception("curSelectedIndex is invalid");
            }

            DeviceListItemData itemData = dataList[curSelectedIndex];
            UpdateDeviceIconResourceUrl(itemData.GetDeviceData().iconPath);
        }

        /// <summary>
        /// Change in device icon resource URL.
        /// </summary>
        /// <param name="path"></param>
        private void UpdateDeviceIconResourceUrl(string path)
        {
            // The assignment is skipped when the path is unchanged.
            if (deviceIcon.ResourceUrl != path)
            {
                deviceIcon.ResourceUrl = path;
            }
        }

        /// <summary>
        /// Teardown runs in order. First it releases the grabbed keys. It then detaches handlers
        /// from the field, list and popup before disposing them, and disposes children before the
        /// layouts that hold them. Last it stops the timer and clears instance so the next Show
        /// starts fresh.
        /// </summary>
        private void Dispose()
        {
            // Release KeyEvents
            WidgetCommon.SetUnGrabKey();

            // DisposeAndEraseComponent takes each field by ref.
            WidgetCommon.DisposeAndEraseComponent(ref rightSubTitle!);

            if (nameInputfield != null)
            {
                nameInputfield.FocusGained -= InputFieldFocusGained;
                nameInputfield.KeyEvent -= InputFieldKey;
                nameInputfield.Execute -= InputFieldExecute;
                nameInputfield.InputPanelKey -= InputPanelKey;
                nameInputfield.TextChanged -= InputPanelTextChanged;
                nameInputfield.FocusChanged -= InputFieldFocusChanged;

                WidgetCommon.DisposeAndEraseComponent(ref nameInputfield!);
            }

            WidgetCommon.DisposeAndEraseComponent(ref currentNameLength!);
            WidgetCommon.DisposeAndEraseComponent(ref deviceIcon!);
            WidgetCommon.DisposeAndEraseComponent(ref uiPlateRound!);
            WidgetCommon.DisposeAndEraseLayout(ref deviceIconLayout!);
            WidgetCommon.DisposeAndEraseLayout(ref rightContentLayout!);

            WidgetCommon.DisposeAndEraseComponent(ref leftSubTitle!);

            if (deviceList != null)
            {
                deviceList.FocusGained -= ListViewFocusGained;
                deviceList.KeyEvent -= KeyEventHandlerForListVeiw;
                deviceList.ListEvent -= ListEventHandler;
                deviceList.ItemClickEvent -= OnItemClickEvent;

                WidgetCommon.DisposeAndEraseComponent(ref deviceList!);
            }

            WidgetCommon.DisposeAndEraseLayout(ref leftContentLayout!);

            WidgetCommon.DisposeAndEraseComponent(ref contentDivider!);

            WidgetCommon.DisposeAndEraseLayout(ref dividerLayout!);
            WidgetCommon.DisposeAndEraseLayout(ref contentLayout!);

            if (editSourcePopup != null)
            {
                editSourcePopup.ButtonEvent -= ButtonEventHandler;

                // Widget KeyEvents
                editSourcePopup.KeyEvent -= KeyPressedHandlerForPopup;

                WidgetCommon.DisposeAndEraseComponent(ref editSourcePopup!);
            }

            WidgetCommon.DisposeAndEraseLayout(ref editSourcePopupLayout!);

            tts = null;

            timer?.Stop(true);
            timer = null;

            // Clearing the static reference lets Show skip the unregister and dispose step next
            // time.
            instance = null;
        }

        /// <summary>
        /// The timer is created once on first use, with this object as its handler, then stopped
        /// and started again on every call, so each navigation step pushes the timeout back. If
        /// GetLibrary returns null, timer stays null and the popup has no timeout. Errors are only
        /// logged so navigation keeps working.
        /// </summary>
        private void UpdateTimer()
        {
            try
            {
                if (timer == null)
                {
                    timer = BPIFactory.GetInstance().GetLibrary()?.GetTimer(SHOW_TIME);
                    timer?.SetHandler(this);
                }

                timer?.Stop(true);
                timer?.Start();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"Can't update timer {e.Message}");
            }
        }

        /// <summary>
        /// On timeout the popup is hidden with BGDim, like Back, and no result is sent.
        /// </summary>
        public bool OnTimer()
        {
            BPIFactory.GetInstance().VisibleChange(false, true, DimType.BGDim);
            return false;
        }

        public void OnShow()
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// A hide notification leads to Hide, which unregisters and disposes this popup.
        /// </summary>
        public void OnHide()
        {
            FSLogger.InfoC("");
            Hide();
        }
    }
}
