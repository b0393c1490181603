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

        /// <summary>The attributes in force; each widget keeps them here in its OnUpdate.</summary>
        protected Attributes attrs;
        private Attributes attributes;
        protected string style;
        private AnimationPlayer showHidePlayer;
        private bool isShowing;
        private readonly VoiceIndex voiceIndex = new VoiceIndex();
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
            attributes = StyleSet.GetAttribute(style);
        }

        /// <summary>Whether the widget has the focus.</summary>
        public bool IsFocused => HasFocus();

        /// <summary>The texts a voice command names the widget by.</summary>
        public string[] VoiceTexts { get; set; }

        /// <summary>The translatable texts a voice command names the widget by.</summary>
        public string[] TranslatableVoiceTexts { get; set; }

        /// <summary>Where the widget's voice texts point.</summary>
        public VoiceIndex VoiceIndex => voiceIndex;

        /// <summary>What the enlarge mode enlarges for this widget.</summary>
        public EnlargeType EnlargeType { get; set; } = EnlargeType.TextOnly;

        /// <summary>Whether the widget follows the system's enlarge mode.</summary>
        public bool EnlargeEnable { get; set; }

        /// <summary>Whether the widget is modal (keys and focus stay in it).</summary>
        public bool StateModalEnable { get; set; }

        /// <summary>Whether a linear view selects the widget as its item.</summary>
        public bool StateLinearViewSelect { get; set; }

        /// <summary>Whether the widget takes the focus on a touch.</summary>
        public bool StateFocusableOnTouchMode { get; set; }

        /// <summary>Whether a voice touch reaches the widget.</summary>
        public bool StateVoiceTouchEnable { get; set; }

        /// <summary>
        /// Copies the attributes that are set (not null) onto the view's properties of the same name (ResourceURL
        /// onto ResourceUrl).
        /// </summary>
        public static void ApplyAttributes(View view, ViewAttributes viewAttrs)
        {
            if (view == null || viewAttrs == null)
            {
                return;
            }
            foreach (FieldInfo field in viewAttrs.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(viewAttrs);
                PropertyInfo property = view.GetType().GetProperty(field.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (value == null || property == null || !property.CanWrite || !property.PropertyType.IsInstanceOfType(value))
                {
                    continue;
                }
                property.SetValue(view, value);
            }
        }

        /// <summary>The style name the widget was made with.</summary>
        public string Style => style;

        /// <summary>Sets new attributes and applies them.</summary>
        public void Update(Attributes attrs)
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
            isShowing = opacityEnd >= opacityStart;
            AnimationPlayer player = new AnimationPlayer(Math.Max(opacityStartTime + opacityDuration, scaleStartTime + scaleDuration), AnimatorType.NUIAnimator);
            player.AnimateTo(this, "Opacity", opacityEnd, opacityStartTime, opacityStartTime + opacityDuration, AnimationStyle.GetAnimationCurve(opacityCurve));
            player.AnimateTo(this, "Scale", new Vector3(scaleEnd, scaleEnd, 1), scaleStartTime, scaleStartTime + scaleDuration, AnimationStyle.GetAnimationCurve(scaleCurve));
            player.Finished += (s, e) =>
            {
                if (showHidePlayer == player)
                {
                    showHidePlayer = null;
                }
                finished?.Invoke();
                player.Dispose();
            };
            showHidePlayer = player;
            player.Play();
        }

        /// <summary>Whether the widget's show animation plays.</summary>
        protected bool IsShowAnimationPlaying()
        {
            return showHidePlayer != null && isShowing && showHidePlayer.State == Animation.States.Playing;
        }

        /// <summary>Whether the widget's hide animation plays.</summary>
        protected bool IsHideAnimationPlaying()
        {
            return showHidePlayer != null && !isShowing && showHidePlayer.State == Animation.States.Playing;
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
