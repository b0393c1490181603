using System;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The base of the TV widgets: it keeps the widget's attributes (given, or made by the widget's style table
    /// from a style name) and hands them to OnUpdate once the widget is on a window, and again on each change.
    /// </summary>
    public class Control : ControlBase
    {
        /// <summary>The attributes of a widget; each widget's own Attributes derive from it.</summary>
        public class Attributes
        {
            public Attributes()
            {
            }

            public Attributes(Attributes attrs)
            {
            }

            /// <summary>A copy of the attributes.</summary>
            public virtual Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>The attributes in force.</summary>
        protected Attributes attributes;
        private string style;
        private bool updated;

        public Control() : this((Attributes)null, null)
        {
        }

        public Control(Attributes attrs, string name = null)
        {
            if (name != null)
            {
                Name = name;
            }
            attributes = attrs?.Clone();
            AddedToWindow += OnControlAddedToWindow;
        }

        public Control(string style, string name = null) : this((Attributes)null, name)
        {
            this.style = style;
            attributes = GetStyleAttributes(style);
        }

        /// <summary>The style name the widget was made with.</summary>
        public string Style => style;

        /// <summary>
        /// The attributes that the style table of this widget (the class NAMEStyle, NAME being the widget's class
        /// or a base of it, with or without a trailing "View") gives for the style at the widget's size.
        /// </summary>
        private Attributes GetStyleAttributes(string styleName)
        {
            for (Type type = GetType(); type != null && type != typeof(Control); type = type.BaseType)
            {
                foreach (string name in new[] { type.Name + "Style", type.Name.Replace("View", "") + "Style" })
                {
                    Type styleType = typeof(Control).Assembly.GetType("Tizen.TV.NUI." + name);
                    if (styleType == null || !typeof(Style).IsAssignableFrom(styleType))
                    {
                        continue;
                    }
                    Style table = styleType.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as Style;
                    return table?.GetAttr(styleName, new Size(SizeWidth, SizeHeight, 0), false, EnlargeType.TextOnly, false);
                }
            }
            return null;
        }

        /// <summary>Sets new attributes and applies them.</summary>
        public void SetAttributes(Attributes attrs)
        {
            attributes = attrs?.Clone();
            if (attributes != null)
            {
                OnUpdate(attributes);
            }
        }

        /// <summary>Applies the attributes to the widget's views.</summary>
        protected virtual void OnUpdate(Attributes attrs)
        {
        }

        /// <summary>Called when the system's enlarge mode changes.</summary>
        protected virtual void OnEnlargeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>Shows the widget, its opacity and scale animated from start to end.</summary>
        public virtual void ShowWithAnimation(string opacityMotionCurve = "SinInOut70", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 0, float opacityEnd = 1.0f, string scaleMotionCurve = "SinInOut70", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 0.96f, float scaleEnd = 1f)
        {
            Show();
            PlayShowHide(opacityMotionCurve, opacityStartTime, opacityDuration, opacityStart, opacityEnd, scaleMotionCurve, scaleStartTime, scaleDuration, scaleStart, scaleEnd, null);
        }

        /// <summary>Animates the widget's opacity and scale from start to end, then hides it (and disposes it with autoDestroy).</summary>
        public virtual void HideWithAnimation(string opacityMotionCurve = "Basic", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 1f, float opacityEnd = 0f, string scaleMotionCurve = "Out", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 1f, float scaleEnd = 0.96f, bool autoDestroy = false)
        {
            PlayShowHide(opacityMotionCurve, opacityStartTime, opacityDuration, opacityStart, opacityEnd, scaleMotionCurve, scaleStartTime, scaleDuration, scaleStart, scaleEnd, () =>
            {
                Hide();
                if (autoDestroy)
                {
                    Dispose();
                }
            });
        }

        private void PlayShowHide(string opacityCurve, int opacityStartTime, int opacityDuration, float opacityStart, float opacityEnd, string scaleCurve, int scaleStartTime, int scaleDuration, float scaleStart, float scaleEnd, Action finished)
        {
            Opacity = opacityStart;
            Scale = new Vector3(scaleStart, scaleStart, 1);
            AnimationPlayer player = new AnimationPlayer(Math.Max(opacityStartTime + opacityDuration, scaleStartTime + scaleDuration), AnimatorType.NUIAnimator);
            player.AnimateTo(this, "Opacity", opacityEnd, opacityStartTime, opacityStartTime + opacityDuration, AnimationStyle.GetAnimationCurve(opacityCurve));
            player.AnimateTo(this, "Scale", new Vector3(scaleEnd, scaleEnd, 1), scaleStartTime, scaleStartTime + scaleDuration, AnimationStyle.GetAnimationCurve(scaleCurve));
            player.Finished += (s, e) =>
            {
                finished?.Invoke();
                player.Dispose();
            };
            player.Play();
        }

        private void OnControlAddedToWindow(object sender, EventArgs e)
        {
            if (!updated && attributes != null)
            {
                updated = true;
                OnUpdate(attributes);
            }
        }
    }
}
