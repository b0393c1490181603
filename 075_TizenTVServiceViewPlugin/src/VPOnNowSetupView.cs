using System.Text.Json;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// VPOnNowSetupView, a ViewPlugin show preview for setup.
    /// </summary>
    internal class VPOnNowSetupView : ViewPluginBase
    {
        /**
         * This class id.
         */
        public static readonly string CLASS_ID = "OnNowSetupView";

        /**
         * This Doxygen.
         */
        public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n" +
                                                "@Required Item : unfocused_bg_icon, title, subtitle\n" +
                                                "@Extension : btn_text";

        /// <summary>
        /// Outer layout sized to the 144 by 24 view; it holds bgLayout, which is 144 by 36, so the
        /// card's background extends past the view's height.
        /// </summary>
        private Layout dummyBgLayout = null;
        private Layout bgLayout = null;
        private TextBox title = null;
        private TextBox subtitle = null;
        private ButtonBasicText button = null;

        /// <summary>
        /// These sizes are in layout units. The title is 106 wide and the subtitle 136 wide; 136
        /// plus the left padding of 10 stays within the 144 width.
        /// </summary>
        private UnitSize myViewSize = new UnitSize(144, 24);
        private UnitSize totalSize = new UnitSize(144, 36);
        private UnitSize titleSize = new UnitSize(106, 6);
        private UnitSize subtitleSize = new UnitSize(136, 10);
        private UnitSize buttonSize = new UnitSize(43, 9);

        /// <summary>
        /// VPOnNowSetupView's constructor.<br/>
        /// Initializes a new instance of the VPOnNowSetupView class.<br/>
        /// Construct VPOnNowSetupView with parent's client, parent's BPI, class id and instance id.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="parent">The interface for parent</param>
        /// <param name="classId">This ViewPlugin's class id</param>
        /// <param name="instanceId">The instance id for internal management</param>
        public VPOnNowSetupView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
        }

        /// <summary>
        /// Alloc block in memory for this ViewPlugin.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="parent">The interface for parent</param>
        /// <param name="instanceId">The instance id for internal management</param>
        /// <returns>ViewPluginBase</returns>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : " + instanceId + " " + CLASS_ID);

            return new VPOnNowSetupView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Create() will be called for plugin objects to create its property. <br/>
        /// This method will be automatically called by framework platform.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="myView">FluxView created for this plugin objects</param>
        /// <param name="entity">entity</param>
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: " + ClassID + " - " + InstanceID);

            base.Create(myView, entity);

            // The order matters: dummyBgLayout goes into the view first, then bgLayout inside it,
            // and both are laid out before the child parts are added.
            dummyBgLayout = new Layout(LayoutTypes.Frame) { UnitSize = myViewSize };
            dummyBgLayout.LayoutParam.Align = Aligns.TopLeft;
            myView.Add(dummyBgLayout);

            bgLayout = new Layout(LayoutTypes.Frame) { UnitSize = totalSize };
            bgLayout.LayoutParam.Padding.Left = 10;
            bgLayout.LayoutParam.Padding.Top = 5;
            bgLayout.LayoutParam.ItemGap = 3;
            dummyBgLayout.Add(bgLayout);

            bgLayout.UpdateLayout();
            dummyBgLayout.UpdateLayout();

            CreateParts();
            UpdateView(entity);
        }

        /// <summary>
        /// Builds the title, subtitle and action button in this order. They are stacked in bgLayout
        /// with a gap of 3 units between items.
        /// </summary>
        private void CreateParts()
        {
            title = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = titleSize,
                ThemeTextColorChip = "CC_Basic1100",
                TextWeight = "QuavilorOneUI_700",
                PointSize = Constant.T28,
                OverflowOption = 2,
                HorizontalAlign = HorizontalAlignment.Begin
            };
            title.InputEnabler[Component.EVENT_TOUCH] = false;
            title.InputEnabler[Component.EVENT_TAP] = false;
            bgLayout.Add(title);

            subtitle = new TextBox("C_TextBoxMultiLine_01")
            {
                UnitSize = subtitleSize,
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T24,
                OverflowOption = 2,
                HorizontalAlign = HorizontalAlignment.Begin
            };
            subtitle.InputEnabler[Component.EVENT_TOUCH] = false;
            subtitle.InputEnabler[Component.EVENT_TAP] = false;
            bgLayout.Add(subtitle);

            // Min, max and preferred size are all set to 43 by 9, so the button never grows or
            // shrinks with its text.
            button = new ButtonBasicText("C_ButtonBasicText_01") { UnitSize = buttonSize, MinimumUnitSize = buttonSize, MaximumUnitSize = buttonSize };
            button.InputEnabler[Component.EVENT_TOUCH] = false;
            button.InputEnabler[Component.EVENT_TAP] = false;
            // A different overflow option than the title and subtitle is used for the button
            // label, because the label must fit the fixed button width.
            if (button.GetElement("Label") is TextBox text)
            {
                text.OverflowOption = 4;
            }

            bgLayout.Add(button);
        }

        /// <summary>
        /// Disposes the children and the outer layout. bgLayout is disposed separately in Destroy,
        /// after its parent.
        /// </summary>
        private void DestroyParts()
        {
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref subtitle);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref dummyBgLayout);
        }

        /// <summary>
        /// Destroy() will be called when plugin objects to release its property. <br/>
        /// This method will be automatically called by framework platform.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy " + ClassID + " - " + InstanceID);

            DestroyParts();

            EraseUtil.DisposeAndErase(ref bgLayout);

            base.Destroy();
        }

        /// <summary>
        /// OnFocused() will be called when plugin objects got a focus.<br/>
        /// If developer need to utilize focused API, this method should be defined by developer.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="notifyEvent">The true if OnFocused event send to parentView of device type.</param>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused " + ClassID + " - " + InstanceID);

            base.OnFocused(notifyEvent);

            // Focus is forwarded to the action button. It throws if called after Destroy, because
            // button is then null.
            button.SetFocus();
        }

        /// <summary>
        /// OnUnfocused() will be called when plugin objects lost its focus. <br/>
        /// If developer need to utilize focused API, this method should be defined by developer.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="notifyEvent">The true if OnUnfocused event send to parentView of device type.</param>
        /// <param name="selected">if true, selected.</param>
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused " + ClassID + " - " + InstanceID);

            base.OnUnfocused(selected, notifyEvent);

            button.KillFocus();
        }

        /// <summary>
        /// OnUpdated() will be called when plugin objects has been updated. <br/>
        /// This method will be automatically called by framework platform.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <param name="entity">The updated entity.</param>
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update " + ClassID + " - " + InstanceID);

            base.Update(entity);

            UpdateView(entity);
        }


        private void UpdateView(Entity entity)
        {
            // Sizes are reapplied on every update, and NoScale is set so the framework keeps this
            // fixed size.
            MyFluxView.UnitSize = myViewSize;
            bgLayout.UnitSize = totalSize;
            NoScale = true;

            JsonMap jsonMap = new JsonMap();
            // The entity's UI JSON is parsed on every update, and the map is disposed at the end
            // of this method. An exception before that point leaves it undisposed.
            jsonMap.Parse(entity.CurrentElement.UIJson);

            string imagePath = jsonMap.GetValueStr(jsonMap.GetNode("unfocused_bg_icon"));

            // An empty or missing path keeps the previous background instead of clearing it, and
            // an unchanged path is not reassigned.
            if (!string.IsNullOrEmpty(imagePath) && bgLayout.BackgroundImage != imagePath)
            {
                FSLogger.DebugC("imagePath = " + imagePath);
                bgLayout.BackgroundImage = imagePath;
            }

            title.Text = jsonMap.GetValueStr(jsonMap.GetNode("title"));
            title.UpdateLayout();

            subtitle.Text = jsonMap.GetValueStr(jsonMap.GetNode("subtitle"));
            subtitle.UpdateLayout();

            // The button text is read from the nested extension object.
            string btnText = jsonMap.GetValueStr(jsonMap.GetNode("extension.btn_text"));

            // The plugin is focusable only when there is button text. Without it, the card cannot
            // take focus and the button is hidden.
            if (!string.IsNullOrEmpty(btnText))
            {
                Focusable = true;
                button.Text = btnText;
                button.Show();

                // The button's focus state is resynchronised here, because the text can appear
                // while the plugin already holds focus.
                if (Focused)
                {
                    button.SetFocus();
                }
                else
                {
                    button.KillFocus();
                }
            }
            else
            {
                Focusable = false;
                button.Hide();
            }

            bgLayout.UpdateLayout();
            jsonMap.Dispose();
        }

        /// <summary>
        /// There is a requirement from the plugin developer.<br/>
        /// Return the unfocused size of this ViewPlugin.
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <returns>Unit size</returns>
        public override UnitSize UnfocusedUnitSize()
        {
            // Reports whatever size the view currently has, which UpdateView keeps at 144 by 24.
            return MyFluxView.UnitSize;
        }

        /// <summary>
        /// Return the Doxygen document
        /// </summary>
        /// <since_tizen>6</since_tizen>
        /// <returns>Doxygen string</returns>
        public override string Doxygen()
        {
            return DOXYGEN;
        }

        /// <summary>
        /// JSON structure
        /// </summary>
        private class ButtonExtension
        {
            public string btn_text { get; set; }
        }
    }
}
