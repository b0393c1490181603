/*
 * Builds and manages a single bottom popup that shows a USB device's details, with its type, name,
 * picture mode and storage usage, from a JSON description. Show parses the JSON into the
 * USBDetailInfo classes and replaces any existing view with a new one, which it registers with the
 * BPI factory. The constructor builds the popup, icon, text rows, progress bar and button in a
 * fixed order, reads the text aloud when TTS is on, makes the popup visible and starts a close
 * timer. The timer, the OK button and the Back or Home keys all request the same hide. Hide and
 * Dispose tear it down and clear the shared static instance.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// A label/value pair from the JSON; the property names match the JSON keys as written, and a
    /// missing key leaves the property null.
    /// </summary>
    internal class Info
    {

        public string label { get; set; } = null;
        public string value { get; set; } = null;
    }

    /// <summary>
    /// Storage entry; total_size and used_size are size strings such as "1.5GB" that StringToSize
    /// converts for the progress bar and that are also shown as text.
    /// </summary>
    internal class Space
    {
        public string label { get; set; } = null;
        public string total_size { get; set; } = null;
        public string used_size { get; set; } = null;
    }

    /// <summary>
    /// Root of the deserialized JSON; usb_icon is passed to the image box as its source and ok
    /// becomes the text of the popup's only button.
    /// </summary>
    internal class USBDetailInfo
    {
        public Info device_type { get; set; } = null;
        public Info name { get; set; } = null;
        public Info picture_mode { get; set; } = null;
        public Space space { get; set; } = null;
        public string usb_icon { get; set; } = null;
        public string ok { get; set; } = null;
    }

    public class USBDetailInfoView : ExternalWidget
    {
        private static readonly int POPUP_WIDTH = 119;
        private static readonly int POPUP_HEIGHT = 65;

        /// <summary>
        /// Three rows of LABEL_HEIGHT plus the space label and the progress bar, each 6 high, add
        /// up to this 30.
        /// </summary>
        private static readonly int CONTENT_LAYOUT_HEIGHT = 30;

        /// <summary>
        /// Equals a label (42) plus a colon (1) plus a value (42), so each complete row spans the
        /// full info column.
        /// </summary>
        private static readonly int LABEL_WIDTH = 85;
        private static readonly int LABEL_HEIGHT = 6;

        // usbIcon width + right padding
        private static readonly int ICON_LAYOUT_WIDTH = 17;

        /// <summary>
        /// The one live view; Dispose resets it to null, which is what IsVisible and Show test.
        /// </summary>
        private static USBDetailInfoView instance = null;
        /// <summary>
        /// Deserialization is case-sensitive by default, so JSON keys must match the property names
        /// exactly. A JSON null yields a null object and leaves any current view untouched.
        /// Otherwise the old view is unregistered and disposed before its replacement is built and
        /// registered, so only one view exists at a time.
        /// </summary>
        public static void Show(string UIJson)
        {
            JsonNode usbDetailJson = JsonNode.Parse(UIJson);
            USBDetailInfo usbDetailInfo = JsonSerializer.Deserialize<USBDetailInfo>(usbDetailJson);

            if(usbDetailInfo == null)
            {
                FSLogger.Info("parse json failed");
                return;
            }

            if (instance != null)
            {
                BPIFactory.GetInstance().UnregisterWidget(instance);
                instance.Dispose();
            }

            instance = new USBDetailInfoView(usbDetailInfo);
            BPIFactory.GetInstance().RegisterWidget(instance);
        }

        public static void Hide()
        {
            BPIFactory.GetInstance().UnregisterWidget(instance);
            instance?.Dispose();
        }

        /// <summary>
        /// Returns false when no view exists or the popup has already been disposed.
        /// </summary>
        internal static bool IsVisible()
        {
            return instance?.usbDetailInfoPopup?.Visibility == true;
        }

        // Popup
        private SourceWidgetPopupBottomNoTitle usbDetailInfoPopup = null;
        private RootLayout usbDetailInfoPopupLayout = null;
        private Layout usbIconLayout = null;
        private Layout contentLayout = null;
        private Layout usbInfoLayout = null;

        // Labels
        private SourceWidgetTextBox deviceTypeLabel = null;
        private SourceWidgetTextBox deviceTypeColon = null;
        private SourceWidgetTextBox deviceTypeValue = null;
        private SourceWidgetTextBox deviceNameLabel = null;
        private SourceWidgetTextBox deviceNameColon = null;
        private SourceWidgetTextBox deviceNameValue = null;
        private SourceWidgetTextBox pictureModeLabel = null;
        private SourceWidgetTextBox pictureModeColon = null;
        private SourceWidgetTextBox pictureModeValue = null;
        private SourceWidgetTextBox spaceLabel = null;

        // Progress
        private SourceWidgetProgressBarWide progressView = null;

        private SourceWidgetUIPlateRound uiPlateRound = null;
        private SourceWidgetImageBox usbIcon = null;

        private Timer timer = null;

        private USBDetailInfo usbDetailInfo;

        /// <summary>
        /// The steps run in this order because each one depends on the last. CreatePopup creates
        /// contentLayout, which the icon and contents are added to. The icon column is added before
        /// the info column. The progress bar follows the space label in usbInfoLayout. PlayTts
        /// reads button 0's text, so CreateButton must run first.
        /// </summary>
        private USBDetailInfoView(USBDetailInfo usbDetailInfo)
        {
            this.usbDetailInfo = usbDetailInfo;
            CreatePopup();
            CreateUSBIcon();
            CreateContents();
            CreateProgressView();
            CreateButton();

            usbDetailInfoPopupLayout.UpdateLayout();

            PlayTts();

            BPIFactory.GetInstance().VisibleChange(true, true, DimType.Short, false);

            // The NUI Timer interval is in milliseconds, so the popup asks to be hidden after 30
            // seconds.
            timer = new Timer(30000);
            timer.Tick += TimeUpHandler;
            timer.Start();
        }

        /// <summary>
        /// Builds a single utterance from every label and value, the used and total sizes, and the
        /// button text with " button" appended, then plays it only when the TTS wrapper reports it
        /// is enabled.
        /// </summary>
        private void PlayTts()
        {
            if(!TtsWrapper.GetInstance().FlagEnable())
            {
                return;
            }

            string ttsText = usbDetailInfo.device_type.label + " " + usbDetailInfo.device_type.value + " "
                + usbDetailInfo.name.label + " " + usbDetailInfo.name.value + " "
                + usbDetailInfo.picture_mode.label + " " + usbDetailInfo.picture_mode.value + " "
                + usbDetailInfo.space.label + " " + usbDetailInfo.space.used_size + " " + usbDetailInfo.space.total_size + " "
                + usbDetailInfoPopup.GetButtonText(0) + " button";

            TtsWrapper.GetInstance().Play(ttsText);
        }

        /// <summary>
        /// Returning false stops the NUI timer after this first tick, so the hide request is made
        /// only once.
        /// </summary>
        private bool TimeUpHandler(object source, Timer.TickEventArgs e)
        {
            BPIFactory.GetInstance().VisibleChange(false, true, DimType.None, false);
            return false;
        }

        /// <summary>
        /// Detaches the timer first so it cannot fire during teardown, then disposes children
        /// before the layouts that hold them. The popup's handlers are removed before the popup is
        /// disposed, and the root layout goes last. Clearing the static instance lets a later Show
        /// start fresh.
        /// </summary>
        private void Dispose()
        {
            if (timer != null)
            {
                timer.Tick -= TimeUpHandler;
                timer.Dispose();
                timer = null;
            }

            WidgetCommon.DisposeAndEraseComponent(ref deviceTypeLabel);
            WidgetCommon.DisposeAndEraseComponent(ref deviceTypeColon);
            WidgetCommon.DisposeAndEraseComponent(ref deviceTypeValue);
            WidgetCommon.DisposeAndEraseComponent(ref deviceNameLabel);
            WidgetCommon.DisposeAndEraseComponent(ref deviceNameColon);
            WidgetCommon.DisposeAndEraseComponent(ref deviceNameValue);
            WidgetCommon.DisposeAndEraseComponent(ref pictureModeLabel);
            WidgetCommon.DisposeAndEraseComponent(ref pictureModeColon);
            WidgetCommon.DisposeAndEraseComponent(ref pictureModeValue);
            WidgetCommon.DisposeAndEraseComponent(ref spaceLabel);
            WidgetCommon.DisposeAndEraseComponent(ref progressView);
            WidgetCommon.DisposeAndEraseComponent(ref usbIcon);
            WidgetCommon.DisposeAndEraseComponent(ref uiPlateRound);
            WidgetCommon.DisposeAndEraseLayout(ref usbInfoLayout);
            WidgetCommon.DisposeAndEraseLayout(ref usbIconLayout);
            WidgetCommon.DisposeAndEraseLayout(ref contentLayout);

            if (usbDetailInfoPopup != null)
            {
                usbDetailInfoPopup.ButtonEvent -= ButtonEventHandler;
                usbDetailInfoPopup.KeyEvent -= KeyEventHandler;
                WidgetCommon.DisposeAndEraseComponent(ref usbDetailInfoPopup);
            }
            WidgetCommon.DisposeAndEraseLayout(ref usbDetailInfoPopupLayout);

            instance = null;
        }

        /// <summary>
        /// The root layout sits on the window's default layer and is aligned bottom-center.
        /// contentLayout, 102 wide (17 for the icon plus 85 for the info), is placed in the popup's
        /// "Custom" area. The popup's layout is updated before that element is looked up. If the
        /// element is missing, its background and alignment are left alone, but contentLayout is
        /// still added.
        /// </summary>
        private void CreatePopup()
        {
            usbDetailInfoPopupLayout = new RootLayout(Window.Instance.GetDefaultLayer());
            usbDetailInfoPopupLayout.LayoutParam.Align = Tizen.TV.FLUX.Component.Aligns.BottomCenter;
            usbDetailInfoPopup = new SourceWidgetPopupBottomNoTitle("P_PopupBasicBottom_02", new UnitSize(POPUP_WIDTH, POPUP_HEIGHT));
            usbDetailInfoPopup.KeyEvent += KeyEventHandler;
            usbDetailInfoPopupLayout.Add(usbDetailInfoPopup);

            contentLayout = new Layout(LayoutTypes.Linear);
            contentLayout.UnitSize = new UnitSize(ICON_LAYOUT_WIDTH + LABEL_WIDTH, CONTENT_LAYOUT_HEIGHT);
            contentLayout.LayoutParam.ItemGap = 0;

            SourceWidgetPopupBottomNoTitle tempPopup = usbDetailInfoPopup;
            tempPopup.UpdateLayout();
            tempPopup.CustomHeight = CONTENT_LAYOUT_HEIGHT;

            Layout customLayout = tempPopup.GetElement("Custom") as Layout;

            if (customLayout != null)
            {
                customLayout.ClearBackground();
                customLayout.LayoutParam.Align = Tizen.TV.FLUX.Component.Aligns.BottomCenter;
            }
            tempPopup.AddToCustom(contentLayout);
        }

        /// <summary>
        /// Each row is added as label, colon and value in that order, and each creator adds to
        /// usbInfoLayout itself. The space entry gets only a label, because its sizes are shown by
        /// the progress bar.
        /// </summary>
        private void CreateContents()
        {
            usbInfoLayout = new Layout(LayoutTypes.Linear);
            usbInfoLayout.UnitSize = new UnitSize(LABEL_WIDTH, CONTENT_LAYOUT_HEIGHT);
            usbInfoLayout.LayoutParam.ItemGap = 0;

            contentLayout.Add(usbInfoLayout);
            contentLayout.UpdateLayout();

            deviceTypeLabel = CreateLabel(usbDetailInfo.device_type.label);
            deviceTypeColon = CreateColon();
            deviceTypeValue = CreateValue(usbDetailInfo.device_type.value);

            deviceNameLabel = CreateLabel(usbDetailInfo.name.label);
            deviceNameColon = CreateColon();
            deviceNameValue = CreateValue(usbDetailInfo.name.value);

            pictureModeLabel = CreateLabel(usbDetailInfo.picture_mode.label);
            pictureModeColon = CreateColon();
            pictureModeValue = CreateValue(usbDetailInfo.picture_mode.value);

            spaceLabel = CreateLabel(usbDetailInfo.space.label);
        }

        /// <summary>
        /// Returns null without adding anything when the text is null or empty, so that part of its
        /// row is left out while the colon is still created.
        /// </summary>
        private SourceWidgetTextBox CreateLabel(string text)
        {
            if (text == null || text == string.Empty)
            {
                return null;
            }
            SourceWidgetTextBox textView = new SourceWidgetTextBox("C_TextBoxSingleLine_01", new UnitSize(42, 6), text);
            textView.BindStyle("R_WHITETEXT_BODY1");
            usbInfoLayout.Add(textView);
            return textView;
        }

        private SourceWidgetTextBox CreateColon()
        {
            SourceWidgetTextBox textView = new SourceWidgetTextBox("C_TextBoxSingleLine_01", new UnitSize(1, 6), ":");
            textView.BindStyle("R_WHITETEXT_BODY1");
            usbInfoLayout.Add(textView);
            return textView;
        }

        /// <summary>
        /// Follows the same empty-text rule as CreateLabel, but right-aligns the text so values
        /// line up against the column's end.
        /// </summary>
        private SourceWidgetTextBox CreateValue(string text)
        {

            if (text == null || text == string.Empty)
            {
                return null;
            }
            SourceWidgetTextBox textView = new SourceWidgetTextBox("C_TextBoxSingleLine_01", new UnitSize(42, 6), text);
            textView.BindStyle("R_WHITETEXT_BODY1");
            textView.HorizontalAlign = HorizontalAlignment.End;
            usbInfoLayout.Add(textView);
            return textView;
        }

        /// <summary>
        /// The bar's value is a whole percentage, guarded against a zero total. For example, used
        /// "32GB" and total "64GB" both scale by 1024^3, so 32*100/64 gives 50. A total that fails
        /// to parse becomes 0 and the value shows 0. The raw strings are shown as the bar's text.
        /// </summary>
        private void CreateProgressView()
        {
            float totalSize = StringToSize(usbDetailInfo.space.total_size);
            float usedSize = StringToSize(usbDetailInfo.space.used_size);

            progressView = new SourceWidgetProgressBarWide("C_ProgressBarWide_01", new UnitSize(LABEL_WIDTH, LABEL_HEIGHT))
            {
                CurrentValue = totalSize != 0 ? (int)(usedSize * 100 / totalSize) : 0,
                CurrentValueText = usbDetailInfo.space.used_size,
                TotalValueText = usbDetailInfo.space.total_size,
            };

            usbInfoLayout.Add(progressView);
            progressView.Show();
            usbInfoLayout.UpdateLayout();
        }

        /// <summary>
        /// Reads the last two characters as a unit: TB, GB, MB or KB multiply by 1024 four, three,
        /// two or one times. Any other ending removes only the final character, so "512B" parses
        /// 512 with no scaling. For example, "1.5GB" becomes 1.5 × 1024 × 1024 × 1024. Only a
        /// FormatException is caught, which returns 0 and logs the input.
        /// </summary>
        private float StringToSize(string strSize)
        {
            float returnValue = 0.0F;
            try
            {
                string unit = strSize.Substring(strSize.Length - 2);
                int shiftNumber = 0;
                if (unit == "TB")
                {
                    shiftNumber = 4;
                }
                else if (unit == "GB")
                {
                    shiftNumber = 3;
                }
                else if (unit == "MB")
                {
                    shiftNumber = 2;
                }
                else if (unit == "KB")
                {
                    shiftNumber = 1;
                }

                string strValue = string.Empty;
                if (shiftNumber == 0)
                {
                    strValue = strSize.Substring(0, strSize.Length - 1);
                }
                else
                {
                    strValue = strSize.Substring(0, strSize.Length - 2);
                }
                returnValue = Convert.ToSingle(strValue);
                for (int i = 0; i < shiftNumber; i++)
                {
                    returnValue *= 1024;
                }
            }
            catch (FormatException e)
            {
                returnValue = 0.0F;
                FSLogger.Error("strSize: " + strSize);
                FSLogger.Error(e);
            }
            return returnValue;
        }

        /// <summary>
        /// A 12×12 round plate holds the 10×10 icon, centered at the top of a 17-wide column.
        /// </summary>
        private void CreateUSBIcon()
        {
            usbIconLayout = new Layout();
            usbIconLayout.UnitSize = new UnitSize(ICON_LAYOUT_WIDTH, CONTENT_LAYOUT_HEIGHT); // icon size + top/right/bottom padding
            usbIconLayout.LayoutParam.ItemGap = 0;
            usbIconLayout.LayoutParam.Align = Tizen.TV.FLUX.Component.Aligns.TopCenter;
            contentLayout.Add(usbIconLayout);

            uiPlateRound = new SourceWidgetUIPlateRound(new UnitSize(12, 12));
            usbIconLayout.Add(uiPlateRound);

            usbIcon = new SourceWidgetImageBox(usbDetailInfo.usb_icon, new UnitSize(10, 10));
            uiPlateRound.Add(usbIcon);
        }

        /// <summary>
        /// Sets exactly one button at index 0 and focuses it; PlayTts reads the same index
        /// afterward.
        /// </summary>
        private void CreateButton()
        {
            usbDetailInfoPopup.ButtonCount = 1;
            usbDetailInfoPopup.SetButtonText(0, usbDetailInfo.ok);
            usbDetailInfoPopup.ButtonEvent += ButtonEventHandler;
            usbDetailInfoPopup.FocusedButtonIndex = 0;
        }

        /// <summary>
        /// A click requests the same hide as the timer and the Back or Home keys; other event types
        /// are ignored.
        /// </summary>
        private void ButtonEventHandler(object sender, PopupBase.ButtonEventArgs e)
        {
            switch (e.EventType)
            {
                case PopupBase.EventTypes.ButtonClicked:
                    BPIFactory.GetInstance().VisibleChange(false, true, DimType.None, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only on key-down. Back and Home request a hide and return true so the key is
        /// consumed. A null key and every other key return false so handling can continue
        /// elsewhere.
        /// </summary>
        private bool KeyEventHandler(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            if (e.Key == null)
            {
                FSLogger.Error("key is null");
                return false;
            }

            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.Info($"{e.Key.KeyPressedName} is pressed");

                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                    case "XF86Home":
                        BPIFactory.GetInstance().VisibleChange(false, true, DimType.None, false);
                        return true;
                }
            }

            return false;
        }

        public void OnShow()
        {
            FSLogger.Info($"");
        }

        /// <summary>
        /// Runs the same teardown as the static Hide, unregistering and disposing the current
        /// instance.
        /// </summary>
        public void OnHide()
        {
            FSLogger.Info($"");
            Hide();
        }
    }


    /// <summary>
    /// Maps a style name to a text weight, point size and color theme using only its suffix after
    /// the last underscore. For example, "R_WHITETEXT_BODY1" gives "BODY1", so weight
    /// "QuavilorOneUI_500", color "FC_White01" and size Constant.T28. A name without an underscore
    /// is matched as a whole.
    /// </summary>
    public static class TextLabelExtension
    {
        internal static void BindStyle(this SourceWidgetTextBox self, string type)
        {
            self.TextWeight = GetTextWeight(type);
            self.PointSize = GetPointSize(type);
            self.ColorTheme = GetColorTheme(type);
        }

        private static string GetTextWeight(string type)
        {
            string weight = type.Substring(type.LastIndexOf('_') + 1);
            switch (weight)
            {
                case "BODY1": return "QuavilorOneUI_500";
                case "BODY2": return "QuavilorOneUI_600";
            }
            // Only BODY1 and BODY2 are accepted; any other suffix throws, and so does BindStyle.
            throw new global::System.Exception("There is no such TextFont whose type is " + type);
        }

        private static string GetColorTheme(string type)
        {
            string colorLevel = type.Substring(type.LastIndexOf('_') + 1);
            switch (colorLevel)
            {
                case "BODY1": return "FC_White01";
                case "BODY2": return "FC_White04";
            }
            throw new global::System.Exception("There is no such TextFont whose type is " + type);
        }

        private static int GetPointSize(string type)
        {
            string size = type.Substring(type.LastIndexOf('_') + 1);
            switch (size)
            {
                case "BODY1":
                case "BODY2":
                    // Both supported suffixes share one point size and differ only in weight and
                    // color.
                    return Constant.T28;
            }
            throw new global::System.Exception("There is no such TextFont whose type is " + type);
        }

    }
}
