/*
 * Configures the optional child widgets of a text item from the attribute object textItemAttrs: a
 * progress bar, switch or slider chosen by componentTypes, plus a check box, a check icon and the
 * information icons. ApplyComponents is the entry point for the component. It first sizes and
 * places the widget, which is also where the widget is created, and then pushes its value state
 * such as min, max and current values or on/off. Most methods return early when the widget or its
 * attribute block is null, and they mirror positions through the matching Relayout* method when
 * uiDirection is RTL. Showing or hiding the check box re-lays out the main icon and the texts,
 * because they are shifted by UsedSpaceByCheckBox.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Xaml;
namespace Tizen.TV.NUI
{
    public partial class TextItem
    {
        /// <summary>
        /// Shows the check icon through its opacity. It is fully opaque when isSelected is true and
        /// transparent otherwise, with one exception. In Optional selection mode with any of the
        /// three *_Expand style states, the icon is transparent whatever the selection is.
        /// </summary>
        private void UpdateCheckIconOpacity()
        {
            if (this.checkIcon == null)
            {
                return;
            }

            TextItem.TypeState typeState = this.StyleTypeState();

            // Example: selectedType Optional with style WhiteMultiline01_Expand gives opacity 0
            // even when isSelected is true; the same style with any other selectedType falls
            // through to the isSelected check.
            if (this.selectedType == SelectedTypes.Optional &&
                (typeState == TypeState.WhiteSingleline01_Expand
                 || typeState == TypeState.WhiteSingleline02_Expand
                 || typeState == TypeState.WhiteMultiline01_Expand))
            {
                this.checkIcon.Opacity = 0.0f;
                return;
            }

            TNLog.I("isSelected = " + this.isSelected);
            if (this.isSelected)
            {
                this.checkIcon.Opacity = 1.0f;
            }
            else
            {
                this.checkIcon.Opacity = 0.0f;
            }
        }

        /// <summary>
        /// Sets the size, position and image of each information icon from the matching entry of
        /// IconAttributesArray. The image comes from the entry's ResourceURL, or from
        /// informationIconURLArray[i] when ResourceURL is null. The loop runs over
        /// informationIconArray.Length, so IconAttributesArray and informationIconURLArray must
        /// have at least as many entries, or indexing throws IndexOutOfRangeException. Null icons
        /// and null attribute entries are skipped one by one, so a sparse array only leaves those
        /// icons untouched.
        /// </summary>
        private void ApplyInformationIcon()
        {
            if (this.textItemAttrs.InformationIconAttrs == null || this.informationIconURLArray == null)
            {
                return;
            }

            if (this.informationIconArray == null)
            {
                return;
            }

            if (this.textItemAttrs.InformationIconAttrs.IconAttributesArray == null)
            {
                return;
            }

            int total = this.informationIconArray.Length;
            TNLog.I("Apply InformationIcon, iconArrayLength = " + total);

            for (int i = 0; i < total; i++)
            {
                if (this.informationIconArray[i] != null)
                {
                    if (this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i] != null)
                    {
                        if (this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                        {
                            float width = this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Width;
                            float height = this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Height;

                            TNLog.I("width = " + width + ", height = " + height);

                            // The float size is truncated by the int cast, not rounded: a width of
                            // 120.7 becomes 120.
                            this.informationIconArray[i].Size2D = new Size2D((int)width, (int)height);
                        }

                        if (this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position != null)
                        {
                            float x = this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.X;
                            float y = this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.Y;

                            TNLog.I("x = " + x + ", y = " + y);

                            this.informationIconArray[i].Position = new Position(x, y, 0.0f);
                        }

                        // An explicit ResourceURL takes priority. With no ResourceURL and a null
                        // fallback URL, SetImage is not called and the icon keeps whatever image
                        // it already had.
                        if (this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL == null)
                        {
                            string url = this.informationIconURLArray[i];

                            TNLog.I("informationIconURLArray, i = " + i + ", url = " + url);

                            if (url != null)
                            {
                                this.informationIconArray[i].SetImage(url);
                            }
                        }
                        else
                        {
                            string url = this.textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL;

                            TNLog.I("IconAttributesArray, i = " + i + ", ResourceURL = " + url);

                            this.informationIconArray[i].SetImage(url);
                        }
                    }
                }
            }

            // The RTL relayout runs after every icon has its left-to-right position, so the
            // mirroring works on the final values.
            if (this.uiDirection == UIDirection.RTL)
            {
                this.RelayoutInformationIcon();
            }
        }

        /// <summary>
        /// Layout runs before values. ApplyComponentCommonAttrs calls the Initialize* method that
        /// creates the widget, and ApplyComponentsSelfAttrs does nothing while that widget is null.
        /// Only the WhiteSingleline06 style re-applies the main text size and scroll here; the
        /// progress bar is then refreshed for the current state.
        /// </summary>
        private void ApplyComponents()
        {
            TNLog.I("Apply Components");

            this.ApplyComponentCommonAttrs();
            this.ApplyComponentsSelfAttrs();

            TypeState tmpTypeState = this.StyleTypeState();

            if (tmpTypeState == TypeState.WhiteSingleline06)
            {
                this.ApplyMainTextSize();
                this.UpdateMainTextScroll();
            }

            this.UpdateProgressBarByState();
        }

        /// <summary>
        /// Creates the widget for the current componentTypes and, for the progress bar and switch,
        /// pushes its attribute block through Update. It then copies the configured size and
        /// position into the ref outputs. When Size or Position is null, the outputs keep the
        /// caller's values, which start at 0. The slider's Update is not called here; it runs in
        /// the After step instead.
        /// </summary>
        private void ApplyComponentCommonAttrsBeforeUpdate(ref float height, ref float width, ref float x, ref float y)
        {
            if (this.componentTypes == ComponentTypes.ProgressBar)
            {
                if (this.textItemAttrs.ProgressBarViewAttrs != null)
                {
                    this.InitializeProgressBar();

                    if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
                    {
                        TNLog.I("ProgressBar, Update(Attributes)");
                        this.progressBar.Update(this.textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs);
                    }

                    if (this.textItemAttrs.ProgressBarViewAttrs.Size != null)
                    {
                        width = this.textItemAttrs.ProgressBarViewAttrs.Size.Width;
                        height = this.textItemAttrs.ProgressBarViewAttrs.Size.Height;

                        TNLog.I("ProgressBar, width = " + width + ", height = " + height);
                    }

                    if (this.textItemAttrs.ProgressBarViewAttrs.Position != null)
                    {
                        x = this.textItemAttrs.ProgressBarViewAttrs.Position.X;
                        y = this.textItemAttrs.ProgressBarViewAttrs.Position.Y;

                        TNLog.I("ProgressBar, x = " + x + ", y = " + y);
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.Switch)
            {
                if (this.textItemAttrs.SwitchViewAttrs != null)
                {
                    this.InitializeSwitch();

                    if (this.switchObj != null && this.textItemAttrs.SwitchViewAttrs.SwitchAttrs != null)
                    {
                        TNLog.I("Switch, Update(Attributes)");
                        this.switchObj.Update(this.textItemAttrs.SwitchViewAttrs.SwitchAttrs);
                    }

                    if (this.textItemAttrs.SwitchViewAttrs.Size != null)
                    {
                        width = this.textItemAttrs.SwitchViewAttrs.Size.Width;
                        height = this.textItemAttrs.SwitchViewAttrs.Size.Height;

                        TNLog.I("Switch, width = " + width + ", height = " + height);
                    }

                    if (this.textItemAttrs.SwitchViewAttrs.Position != null)
                    {
                        x = this.textItemAttrs.SwitchViewAttrs.Position.X;
                        y = this.textItemAttrs.SwitchViewAttrs.Position.Y;

                        TNLog.I("Switch, x = " + x + ", y = " + y);
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.Slider)
            {
                if (this.textItemAttrs.SliderViewAttrs != null)
                {
                    this.InitializeSlider();

                    if (this.textItemAttrs.SliderViewAttrs.Size != null)
                    {
                        width = this.textItemAttrs.SliderViewAttrs.Size.Width;
                        height = this.textItemAttrs.SliderViewAttrs.Size.Height;

                        TNLog.I("Slider, width = " + width + ", height = " + height);
                    }

                    if (this.textItemAttrs.SliderViewAttrs.Position != null)
                    {
                        x = this.textItemAttrs.SliderViewAttrs.Position.X;
                        y = this.textItemAttrs.SliderViewAttrs.Position.Y;

                        TNLog.I("Slider, x = " + x + ", y = " + y);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the size and position worked out by the Before step and the componentWidth
        /// override onto the existing widget, then mirrors it for RTL. A widget still null after
        /// initialization is skipped. Size values are truncated to int the same way as for the
        /// icons.
        /// </summary>
        private void ApplyComponentCommonAttrsAfterUpdate(ref float height, ref float width, ref float x, ref float y)
        {
            if (this.componentTypes == ComponentTypes.ProgressBar)
            {
                if (this.progressBar != null)
                {
                    TNLog.I("Apply ProgressBar");

                    this.progressBar.Size2D = new Size2D((int)width, (int)height);
                    this.progressBar.Position = new Position(x, y, 0.0f);

                    if (this.uiDirection == UIDirection.RTL)
                    {
                        this.RelayoutProgressBar();
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.Switch)
            {
                if (this.switchObj != null)
                {
                    TNLog.I("Apply Switch");

                    this.switchObj.Size2D = new Size2D((int)width, (int)height);
                    this.switchObj.Position = new Position(x, y, 0.0f);

                    if (this.uiDirection == UIDirection.RTL)
                    {
                        this.RelayoutSwitch();
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.Slider)
            {
                if (this.slider != null)
                {
                    TNLog.I("Apply Slider");

                    this.slider.Size2D = new Size2D((int)width, (int)height);
                    this.slider.Position = new Position(x, y, 0.0f);

                    if (this.uiDirection == UIDirection.RTL)
                    {
                        this.RelayoutSlider();
                    }

                    // For the slider, its attribute block is applied only after size, position and
                    // RTL relayout, the reverse of the progress bar and switch order.
                    if (this.textItemAttrs.SliderViewAttrs != null)
                    {
                        if (this.textItemAttrs.SliderViewAttrs.SliderAttrs != null)
                        {
                            TNLog.I("Slider, Update(Attributes)");
                            this.slider.Update(this.textItemAttrs.SliderViewAttrs.SliderAttrs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out the component's size and position. WhiteMultiline02 with a progress bar uses
        /// only the configured size and position and ignores componentWidth. Every other case goes
        /// Before step, optional componentWidth override, then After step, with the four ref locals
        /// carrying the values between them.
        /// </summary>
        private void ApplyComponentCommonAttrs()
        {
            TNLog.I("Apply Components size & position, componentTypes = " + this.componentTypes);

            // These zeros are what reach the widget when the attributes give no Size or Position,
            // so such a component gets a 0 by 0 size at the origin.
            float height = 0.0f;
            float width = 0.0f;
            float x = 0.0f;
            float y = 0.0f;

            TypeState typeState = this.StyleTypeState();

            if (typeState == TypeState.WhiteMultiline02 && this.componentTypes == ComponentTypes.ProgressBar)
            {
                if (this.textItemAttrs.ProgressBarViewAttrs != null)
                {
                    this.InitializeProgressBar();

                    if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
                    {
                        TNLog.I("ProgressBar, Update(Attributes)");
                        this.progressBar.Update(this.textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs);
                    }

                    // Each value here is written straight to the progress bar as it is read,
                    // rather than collected for a later step as in the general path.
                    if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs.Size != null)
                    {
                        width = this.textItemAttrs.ProgressBarViewAttrs.Size.Width;
                        height = this.textItemAttrs.ProgressBarViewAttrs.Size.Height;

                        TNLog.I("ProgressBar for WhiteMultiline02, width = " + width + ", height = " + height);

                        this.progressBar.Size2D = new Size2D((int)width, (int)height);
                    }

                    if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs.Position != null)
                    {
                        x = this.textItemAttrs.ProgressBarViewAttrs.Position.X;
                        y = this.textItemAttrs.ProgressBarViewAttrs.Position.Y;

                        TNLog.I("ProgressBar for WhiteMultiline02, x = " + x + ", y = " + y);

                        this.progressBar.Position = new Position(x, y, 0.0f);
                    }

                    if (this.uiDirection == UIDirection.RTL)
                    {
                        this.RelayoutProgressBar();
                    }
                }
            }
            else
            {
                this.ApplyComponentCommonAttrsBeforeUpdate(ref height, ref width, ref x, ref y);

                // A non-null componentWidth replaces the configured width. For every style except
                // WhiteSingleline01_AutoWrap_001, the component is also right-aligned inside the
                // item, leaving parentGap at the right edge, and centered vertically using the
                // height from the Before step. Example: item 1920x120, parentGap 60,
                // componentWidth 200, height 80 gives x = 1920 - 60 - 200 = 1660 and y = (120 -
                // 80) / 2 = 20.
                if (this.componentWidth != null)
                {
                    width = (float)this.componentWidth;
                    TNLog.I("componentWidth = " + width);

                    TypeState tmpTypeState = this.StyleTypeState();

                    // For WhiteSingleline01_AutoWrap_001 only the width changes; x and y stay as
                    // read from the attributes.
                    if (tmpTypeState != TypeState.WhiteSingleline01_AutoWrap_001)
                    {
                        float parentWidth = this.Size2D.Width;
                        float parentHeight = this.Size2D.Height;

                        float parentGap = 0.0f;
                        // A null parentGap means the component touches the item's right edge.
                        if (this.textItemAttrs.parentGap != null)
                        {
                            parentGap = (float)this.textItemAttrs.parentGap;
                            TNLog.I("parentGap = " + parentGap);
                        }

                        x = parentWidth - parentGap - width;
                        y = (parentHeight - height) / 2.0f;

                        TNLog.I("update Position for style, x = " + x + ", y = " + y + ", componentTypes = " + this.componentTypes);
                    }
                }

                this.ApplyComponentCommonAttrsAfterUpdate(ref height, ref width, ref x, ref y);
            }
        }

        /// <summary>
        /// Pushes the value state onto the widget created during layout. The WhiteMultiline02
        /// progress-bar branch applies the same three values as the general progress-bar branch.
        /// Every branch needs both the widget and its attribute block to be non-null, so a
        /// component without configured attributes never receives values.
        /// </summary>
        private void ApplyComponentsSelfAttrs()
        {
            TNLog.I("componentTypes = " + this.componentTypes);

            TypeState typeState = this.StyleTypeState();

            if (typeState == TypeState.WhiteMultiline02 && this.componentTypes == ComponentTypes.ProgressBar)
            {
                if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs != null)
                {
                    TNLog.I("Apply ProgressBar attributes for WhiteMultiline02");

                    // Each value is applied only when set, so a null field leaves the widget's
                    // current value in place. The progress bar takes max, then min, then current.
                    if (this.progressBarMaxValue != null)
                    {
                        TNLog.I("progressBarMaxValue = " + this.progressBarMaxValue);
                        this.progressBar.MaxValue = (uint)this.progressBarMaxValue;
                    }

                    if (this.progressBarMinValue != null)
                    {
                        TNLog.I("progressBarMinValue = " + this.progressBarMinValue);
                        this.progressBar.MinValue = (uint)this.progressBarMinValue;
                    }

                    if (this.progressBarCurrentValue != null)
                    {
                        TNLog.I("progressBarCurrentValue = " + this.progressBarCurrentValue);
                        this.progressBar.CurrentValue = (uint)this.progressBarCurrentValue;
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.ProgressBar)
            {
                if (this.progressBar != null && this.textItemAttrs.ProgressBarViewAttrs != null)
                {
                    TNLog.I("Apply ProgressBar attributes");

                    if (this.progressBarMaxValue != null)
                    {
                        TNLog.I("progressBarMaxValue = " + this.progressBarMaxValue);
                        this.progressBar.MaxValue = (uint)this.progressBarMaxValue;
                    }

                    if (this.progressBarMinValue != null)
                    {
                        TNLog.I("progressBarMinValue = " + this.progressBarMinValue);
                        this.progressBar.MinValue = (uint)this.progressBarMinValue;
                    }

                    if (this.progressBarCurrentValue != null)
                    {
                        TNLog.I("progressBarCurrentValue = " + this.progressBarCurrentValue);
                        this.progressBar.CurrentValue = (uint)this.progressBarCurrentValue;
                    }
                }
            }
            else if (this.componentTypes == ComponentTypes.Switch)
            {
                if (this.switchObj != null && this.textItemAttrs.SwitchViewAttrs != null)
                {
                    TNLog.I("Apply Switch attributes, switchState = " + this.switchState);

                    // The boolean switchState maps to the two on/off states: true gives OnState,
                    // false gives OffState.
                    this.switchObj.CurrentState = this.switchState ? Switch.OnOffStates.OnState : Switch.OnOffStates.OffState;
                }
            }
            else if (this.componentTypes == ComponentTypes.Slider)
            {
                if (this.slider != null && this.textItemAttrs.SliderViewAttrs != null)
                {
                    TNLog.I("Apply Slider attributes");

                    // The slider is given min before max, then current, and its values are cast to
                    // int where the progress bar uses uint.
                    if (this.sliderMinValue != null)
                    {
                        TNLog.I("sliderMinValue = " + this.sliderMinValue);
                        this.slider.MinValue = (int)this.sliderMinValue;
                    }

                    if (this.sliderMaxValue != null)
                    {
                        TNLog.I("sliderMaxValue = " + this.sliderMaxValue);
                        this.slider.MaxValue = (int)this.sliderMaxValue;
                    }

                    if (this.sliderCurrentValue != null)
                    {
                        TNLog.I("sliderCurrentValue = " + this.sliderCurrentValue);
                        this.slider.CurrentValue = (int)this.sliderCurrentValue;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the check box if needed, then applies its configured size, position and
        /// attribute block. Next it sets its checked state and visibility, and mirrors it for RTL
        /// last. Nothing is applied when the check box, textItemAttrs or CheckBoxViewAttrs is null.
        /// </summary>
        private void ApplyCheckBox()
        {
            this.InitializeCheckBox();

            if (this.checkBox == null || this.textItemAttrs == null)
            {
                return;
            }

            if (this.textItemAttrs.CheckBoxViewAttrs == null)
            {
                return;
            }

            TNLog.I("Apply CheckBox");

            if (this.textItemAttrs.CheckBoxViewAttrs.Size != null)
            {
                float width = this.textItemAttrs.CheckBoxViewAttrs.Size.Width;
                float height = this.textItemAttrs.CheckBoxViewAttrs.Size.Height;

                TNLog.I("width = " + width + ", height = " + height);

                this.checkBox.Size2D = new Size2D((int)width, (int)height);
            }

            if (this.textItemAttrs.CheckBoxViewAttrs.Position != null)
            {
                float x = this.textItemAttrs.CheckBoxViewAttrs.Position.X;
                float y = this.textItemAttrs.CheckBoxViewAttrs.Position.Y;

                TNLog.I("x = " + x + ", y = " + y);

                this.checkBox.Position = new Position(x, y, 0.0f);
            }

            if (this.textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs != null)
            {
                TNLog.I("CheckBoxAttrs != null, update CheckBox Attributes");
                this.checkBox.Update(this.textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs);
            }

            // State and visibility come after size and position. UpdateCheckBoxShowEnabled goes on
            // to re-lay out the icon and texts around the check box.
            this.UpdateCheckBoxState();
            this.UpdateCheckBoxShowEnabled();

            if (this.uiDirection == UIDirection.RTL)
            {
                this.RelayoutCheckBox();
            }
        }

        /// <summary>
        /// Any selectedState other than UnSelected counts as checked, so every other state ticks
        /// the box.
        /// </summary>
        private void UpdateCheckBoxState()
        {
            if (this.checkBox == null)
            {
                return;
            }

            TNLog.I("update CheckBox state, selectedState = " + this.selectedState);

            if (this.selectedState == SelectedStates.UnSelected)
            {
                this.checkBox.CheckState = false;
            }
            else
            {
                this.checkBox.CheckState = true;
            }
        }

        /// <summary>
        /// The check box is visible only while isEditabled is true. Each call then re-lays out the
        /// neighbouring components, because the space the check box uses depends on this.
        /// </summary>
        private void UpdateCheckBoxShowEnabled()
        {
            if (this.checkBox == null)
            {
                return;
            }

            TNLog.I("update CheckBox show or not, isEditabled = " + this.isEditabled);

            if (this.isEditabled)
            {
                this.checkBox.Show();
            }
            else
            {
                this.checkBox.Hide();
            }

            this.UpdateComponentsSizeAndPositionByCheckBoxEnabled();
        }

        /// <summary>
        /// Recomputes the horizontal layout of everything that sits after the check box. The main
        /// icon is moved, and the main text, sub text 1 and sub text 2 are each resized before
        /// being repositioned and having their scroll updated. The icon text and check icon are
        /// only repositioned.
        /// </summary>
        private void UpdateComponentsSizeAndPositionByCheckBoxEnabled()
        {
            if (this.textItemAttrs == null)
            {
                return;
            }

            if (this.mainIcon != null)
            {
                float positionX = 0.0f;
                if (this.textItemAttrs.MainIconAttrs != null)
                {
                    if (this.textItemAttrs.MainIconAttrs.Position != null)
                    {
                        positionX = this.textItemAttrs.MainIconAttrs.Position.X;
                    }
                }

                // The X is rebuilt from the configured base each call, not from the current
                // PositionX, so repeated calls do not pile up offsets. Example: configured X 40
                // and 80 used by the check box give 120; with no configured position the icon sits
                // at 0 + 80.
                this.mainIcon.PositionX = positionX + this.UsedSpaceByCheckBox();

                // The mirror runs after the new X is set, since the RTL relayout works from the
                // left-to-right position.
                if (this.uiDirection == UIDirection.RTL)
                {
                    this.RelayoutMainIcon();
                }
            }

            this.ApplyMainTextSize();
            this.ApplyMainTextPosition();
            this.UpdateMainTextScroll();

            this.ApplySubText1Size();
            this.ApplySubText1Position();
            this.UpdateSubText1Scroll();

            this.ApplySubText2Size();
            this.ApplySubText2Position();
            this.UpdateSubText2Scroll();

            this.ApplyIconTextPosition();

            this.ApplyCheckIconPosition();
        }
    }
}
