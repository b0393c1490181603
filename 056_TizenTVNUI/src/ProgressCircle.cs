using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// ProgressCircle is a class of component.
    /// ProgressCircle supports circular progress bar.
    /// ProgressCircle displays an image which is changed sequentially according to the current value of a progress bar.
    /// </summary>
    public class ProgressCircle : Control
    {
        private static ProgressCircle CreateInstance()
        {
            TNLog.I("static CreateInstance()");
            return new ProgressCircle();
        }

        static ProgressCircle()
        {
            TNLog.I("static ProgressCircle()");
        }

        /// <summary>
        /// The attributes of the ProgressCircle.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Whether to show the current progress rate in text format.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public bool? StateTextEnable = null;
            /// <summary>
            /// The Max value.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public uint? MaxValue = null;
            /// <summary>
            /// The current value.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public uint? CurrentValue = null;
            /// <summary>
            /// The image list.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public List<string> ImageList = null;
            /// <summary>
            /// The text attributes.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// The constructor.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public Attributes()
            {
                TNLog.I("Attributes()");
                ImageList = new List<string>();
                TextAttrs = new TextAttributes();
            }

            /// <summary>
            /// The constructor.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            /// <param name="attrs">The attributes of the ProgressCircle.</param>
            public Attributes(ProgressCircle.Attributes attrs) : base(attrs)
            {
                TNLog.I("Attributes(attrs)");
                if (attrs == null)
                {
                    return;
                }
                MaxValue = attrs.MaxValue;
                CurrentValue = attrs.CurrentValue;
                StateTextEnable = attrs.StateTextEnable;
                if (attrs.ImageList != null)
                {
                    int count = attrs.ImageList.Count;
                    TNLog.I("count = " + count.ToString());
                    if (count > 0)
                    {
                        // An empty source list leaves this copy's list as created.
                        if (ImageList != null)
                        {
                            ImageList.Clear();
                        }
                        else
                        {
                            ImageList = new List<string>();
                        }
                        for (int i = 0; i < count; i++)
                        {
                            ImageList.Add(attrs.ImageList[i]);
                        }
                    }
                }
                if (attrs.TextAttrs != null)
                {
                    if (TextAttrs == null)
                    {
                        TextAttrs = new TextAttributes();
                    }
                    // The text attributes are cloned so the copy does not share them with the
                    // source.
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
            }
            /// <summary>
            /// Clone Attributes
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            /// <returns>The attributes of the ProgressCircle</returns>
            public override Control.Attributes Clone()
            {
                TNLog.I("Clone Attributes");
                return new ProgressCircle.Attributes(this);
            }
        }

        /// <summary>
        /// The attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private Attributes progressCircleAttrs = null;
        /// <summary>
        /// The main view.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private ImageView imageView = null;
        /// <summary>
        /// The text label.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private TextLabel textLabel = null;
        /// <summary>
        /// Whether to show the current progress rate in text format.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private bool? isTextEnabled = null;
        /// <summary>
        /// The Max value.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private uint? maxValue = null;
        /// <summary>
        /// The current value.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private uint? currentValue = null;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ProgressCircle()
        {
            if (progressCircleAttrs == null)
            {
                progressCircleAttrs = new Attributes();
            }
            Initialize();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ProgressCircle(string style) : base(style, "ProgressCircle")
        {
            TNLog.I("style = " + style + ";");
            if (progressCircleAttrs == null)
            {
                progressCircleAttrs = new Attributes();
            }
            Initialize();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="attrs">The attributes of the ProgressCircle.</param>
        public ProgressCircle(Attributes attrs = null) : base(attrs, "ProgressCircle")
        {
            TNLog.I("ProgressCircle(attrs)");
            if (progressCircleAttrs == null)
            {
                progressCircleAttrs = new Attributes();
            }
            Initialize();
        }

        /// <summary>
        /// Whether to show the current progress rate in text format.
        /// If it is true, the current rate will be shown.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool StateTextEnable
        {
            get
            {
                // A value set through the property wins over the attribute value; false is the
                // fallback when neither is set.
                if (isTextEnabled.HasValue)
                {
                    return isTextEnabled.Value;
                }
                else
                {
                    if (progressCircleAttrs.StateTextEnable.HasValue)
                    {
                        return (bool)progressCircleAttrs.StateTextEnable;
                    }
                    return false;
                }
            }
            set
            {
                TNLog.I("value = " + value.ToString());
                isTextEnabled = value;
                ValueChanged();
            }
        }

        /// <summary>
        /// Get or set max value.
        /// If it is null, the default value will be used.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <exception cref="ArgumentOutOfRangeException">If value is 0</exception>
        public uint MaxValue
        {
            get
            {
                if (maxValue.HasValue)
                {
                    return (uint)maxValue;
                }
                else
                {
                    // The default 0 is returned when no max has been set by either the property
                    // or the attributes.
                    return progressCircleAttrs.MaxValue ?? 0;
                }
            }
            set
            {
                // A max of zero would leave no range for progress, so it is refused before it is
                // stored.
                if (value == 0)
                {
                    TNLog.E("The max value is 0.");
                    throw new ArgumentOutOfRangeException("Wrong max value. It should be greater than 0!");
                }
                TNLog.I("value = " + value.ToString());
                maxValue = value;
                ValueChanged();
            }
        }

        /// <summary>
        /// Get or set current value.
        /// If it is null, the default value will be used.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <exception cref="ArgumentOutOfRangeException">If the current value is greater than the max value</exception>
        public uint CurrentValue
        {
            get
            {
                if (currentValue.HasValue)
                {
                    return (uint)currentValue;
                }
                else
                {
                    // The default 0 is returned when no current value has been set by either the
                    // property or the attributes.
                    return progressCircleAttrs.CurrentValue ?? 0;
                }
            }
            set
            {
                // The check compares against the max set through the property, or the attribute
                // max when the property has not been set.
                if (value > (maxValue ?? progressCircleAttrs.MaxValue))
                {
                    TNLog.E("Current value is greater than the Max value. value = " + value.ToString() + ";");
                    throw new ArgumentOutOfRangeException("Wrong Current value. It shoud be less than the Max value!");
                }
                TNLog.I("value = " + value.ToString());
                currentValue = value;
                ValueChanged();
            }
        }

        /// <summary>
        /// Dispose ProgressCircle and all children on it.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            // Children are removed and released only on explicit disposal.
            if (type == DisposeTypes.Explicit)
            {
                if (imageView != null)
                {
                    Remove(imageView);
                    imageView.Dispose();
                    imageView = null;
                }
                if (textLabel != null)
                {
                    Remove(textLabel);
                    textLabel.Dispose();
                    textLabel = null;
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// The callback function for processing common attributes when the Style is changed
        /// </summary> 
        /// <since_tizen> 9 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("update ProgressCircle");
            // Only ProgressCircle attributes are merged; other attribute types are ignored here.
            if (attrs is ProgressCircle.Attributes anotherAttr)
            {
                // Attributes are merged first so that the text settings and the image choice below
                // use the new values.
                UpdateAttributes(anotherAttr);
                ApplyTextAttributes();
                ValueChanged();
            }
        }

        /// <summary>
        /// Initialize the components.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void Initialize()
        {
            TNLog.I("initialize components");
            // The image fills the control and the label sits centred on top of it, because it is
            // added after the image.
            imageView = new ImageView()
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            Add(imageView);

            textLabel = new TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                MatchSystemLanguageDirection = true
            };
            Add(textLabel);
        }

        /// <summary>
        /// Process when the value changed.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ValueChanged()
        {
            TNLog.I("value changed");
            // Nothing is drawn until both a current and a max value exist, from either the setters
            // or the attributes, and an image list is present.
            if (imageView == null || progressCircleAttrs.ImageList == null || (progressCircleAttrs.CurrentValue == null && currentValue == null) || (progressCircleAttrs.MaxValue == null && maxValue == null))
            {
                return;
            }
            int curVal = -1;
            if (currentValue.HasValue)
            {
                curVal = (int)currentValue.Value;
            }
            else
            {
                if (progressCircleAttrs.CurrentValue.HasValue)
                {
                    curVal = (int)progressCircleAttrs.CurrentValue.Value;
                }
            }
            TNLog.I("curVal = " + curVal.ToString());
            // A current value of -1 means neither source has a value.
            if (curVal < 0)
            {
                return;
            }

            int maxVal = -1;
            if (maxValue.HasValue)
            {
                maxVal = (int)maxValue.Value;
            }
            else
            {
                if (progressCircleAttrs.MaxValue.HasValue)
                {
                    maxVal = (int)progressCircleAttrs.MaxValue.Value;
                }
            }
            TNLog.I("maxVal = " + maxVal.ToString());
            // A max of zero would divide by zero below, so the update is skipped.
            if (maxVal <= 0)
            {
                return;
            }

            // A current value above max could index past the end of the image list, so the image
            // is left as it is.
            if (curVal > maxVal)
            {
                return;
            }

            int imageCount = progressCircleAttrs.ImageList.Count;
            TNLog.I("imageCount = " + imageCount.ToString());
            // An empty image list leaves the image unchanged.
            if (imageCount <= 0)
            {
                return;
            }

            int rateIndex = 0;
            int imageIndex = 0;
            // Zero and max are handled apart so that the first and last images and the 0 and 100
            // labels are exact whatever float rounding gives.
            if (curVal == 0)
            {
                rateIndex = 0;
                imageIndex = 0;
            }
            else if (curVal == maxVal)
            {
                rateIndex = 100;
                imageIndex = imageCount - 1;
            }
            else
            {
                // The percentage is rounded to the nearest whole number; for example 1 of 3 gives
                // 33.33 plus 0.5, which becomes 33.
                rateIndex = (int)(((float)curVal / (float)maxVal) * 100 + 0.5f);
                // A single image is shown for every value between zero and max.
                if (imageCount == 1)
                {
                    imageIndex = 0;
                }
                else
                {
                    // With more than one image, the first image covers 0 and the last covers max;
                    // for example max 100 and 5 images gives a step of 25, so value 60 shows image
                    // 2.
                    float tmp = (float)maxVal / (float)(imageCount - 1);
                    imageIndex = (int)(curVal / tmp);
                }
            }
            TNLog.I("imageIndex = " + imageIndex.ToString() + ", image URL = " + progressCircleAttrs.ImageList[imageIndex]);
            imageView.SetImage(progressCircleAttrs.ImageList[imageIndex]);

            // The label shows only the number, with no percent sign, and is hidden whenever text
            // is turned off.
            if (textLabel != null)
            {
                bool textEnabled = false;
                if (isTextEnabled.HasValue)
                {
                    textEnabled = (bool)isTextEnabled;
                }
                else
                {
                    if (progressCircleAttrs.StateTextEnable.HasValue)
                    {
                        textEnabled = (bool)progressCircleAttrs.StateTextEnable;
                    }
                }
                TNLog.I("textEnabled = " + textEnabled.ToString() + ", rateIndex = " + rateIndex.ToString());
                if (textEnabled)
                {
                    textLabel.Text = rateIndex.ToString();
                    textLabel.Show();
                }
                else
                {
                    textLabel.Hide();
                }
            }
        }

        /// <summary>
        /// Update attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.I("update attributes");
            if (attrs == null)
            {
                return;
            }
            // Only values that are present are merged, so a style that leaves a field unset keeps
            // the earlier value.
            if (attrs.MaxValue.HasValue)
            {
                progressCircleAttrs.MaxValue = attrs.MaxValue;
            }
            if (attrs.CurrentValue.HasValue)
            {
                progressCircleAttrs.CurrentValue = attrs.CurrentValue;
            }
            if (attrs.ImageList != null)
            {
                int count = attrs.ImageList.Count;
                TNLog.I("attrs.ImageList.Count = " + count.ToString());
                // An empty incoming list leaves the current images in place, not cleared.
                if (count > 0)
                {
                    progressCircleAttrs.ImageList.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        progressCircleAttrs.ImageList.Add(attrs.ImageList[i]);
                    }
                }
            }
            if (attrs.StateTextEnable.HasValue)
            {
                progressCircleAttrs.StateTextEnable = attrs.StateTextEnable;
            }
            if (attrs.TextAttrs != null)
            {
                if (attrs.TextAttrs.FontFamily != null)
                {
                    progressCircleAttrs.TextAttrs.FontFamily = attrs.TextAttrs.FontFamily;
                }
                if (attrs.TextAttrs.PointSize.HasValue)
                {
                    progressCircleAttrs.TextAttrs.PointSize = attrs.TextAttrs.PointSize;
                }

                if (attrs.TextAttrs.TextColor != null)
                {
                    progressCircleAttrs.TextAttrs.TextColor = attrs.TextAttrs.TextColor;
                }
            }
        }

        private void ApplyTextAttributes()
        {
            TNLog.I("apply attributes");
            if (progressCircleAttrs.TextAttrs.FontFamily != null)
            {
                textLabel.FontFamily = progressCircleAttrs.TextAttrs.FontFamily;
            }
            if (progressCircleAttrs.TextAttrs.PointSize.HasValue)
            {
                textLabel.PointSize = (float)progressCircleAttrs.TextAttrs.PointSize;
            }
            if (progressCircleAttrs.TextAttrs.TextColor != null)
            {
                textLabel.TextColor = progressCircleAttrs.TextAttrs.TextColor;
            }
        }
    }
}
