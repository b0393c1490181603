/*
 * Extends the home image-and-text tile for recommended LiveTV channels and switches to a
 * recorded-content mode when the entity's home extension sets is_playable to 1. In that mode
 * UpdateView swaps title and subtitle, writes them into the text tile, shows the main line and
 * hides the sub line, and NeedDealWithTitle reports false to the base. The focus handlers fade the
 * sub line in on focus and out again on unfocus. Create and Update both call the base first and
 * UpdateView last, so the mode flag is recomputed for every new entity.
 */
using System.Diagnostics;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin;
using Animation = Tizen.NUI.Animation;
using NUIAlignment = Tizen.NUI.Alignment;
using NUIApplication = Tizen.NUI.Application;
using NUIColor = Tizen.NUI.Color;
using NUIControl = Tizen.NUI.Control;
using NUIPosition2D = Tizen.NUI.Position2D;
using NUIVector2 = Tizen.NUI.Vector2;
using NUIVector3 = Tizen.NUI.Vector3;
using NUIVector4 = Tizen.NUI.Vector4;
using BaseComponents = Tizen.NUI.BaseComponents;
using static Tizen.TV.Service.ViewPlugin.FSDefine;

namespace Tizen.TV.Service.ViewPlugin
{
    /// \brief This ViewPlugin is used to display Recommended channel in LiveTV. LiveTVRecommendedChPreview is the Subclass of VPAdvancedImageView.
    /// \type ROUND/ROUNDRECT : 417/199 \n 
    /// \type UNFOCUSED FOCUSED Icon file type : png \n
    /// @Option_Size : 417, 199
    /// @Option_Outline :  04pt, CC_WT
    /// @Option_Line : 02pt, CC_WT
    /// @Option_Background_Color : CC_WT, 60%    
    /// @Option_Left_Top : O - CP_XXX
    /// @Option_Left_Bottom : O - CP_XXX
    /// @Option_Right_Top : X
    /// @Option_Right_Bottom : 24pt, S - CP_WT, M - CP_WT, L - CP_WT
    /// @Required Item : focused_icon, unfosuced_icon
    /// @Extension : isLock, dim extension : is_playable, is_progress, display_from, display_until, display_current
    class VPLiveTVRecommendedChPreview : VPHomeImageTextView
    {
        public static readonly string CLASS_ID = "LiveTVRecommendedChPreview";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display Recommended channel in LiveTV. LiveTVRecommendedChPreview is the Subclass of VPAdvancedImageView.\n" +
            "@Required Item : focused_icon, unfosuced_icon\n" +
            "@Extension : isLock, dim extension : is_playable, is_progress, display_from, display_until, display_current";

        /// <summary>
        /// Recomputed on every UpdateView and read by both focus handlers and by NeedDealWithTitle.
        /// It holds false until the first UpdateView runs.
        /// </summary>
        private bool IsDVRContents = false;
        public VPLiveTVRecommendedChPreview(ViewPluginBase parent, string classId,
                                       string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            return new VPLiveTVRecommendedChPreview(parent, CLASS_ID, instanceId);
        }
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: {0} - {1}", ClassID, InstanceID);
            base.Create(myView, entity);
            UpdateView(entity);
        }

        private void UpdateView(Entity entity)
        {
            // The whole update sits inside a using block, so the CheckTime object is disposed when
            // the block ends, even on an exception.
            using (new CheckTime())
            {
                UIData uiData = GetUIData(entity);
                HomeExtension homeExtension = GetHomeExtension(uiData);

                // Only the exact string 1 selects recorded mode. A null extension, a null value, 0
                // or true all give false.
                if (homeExtension?.is_playable == "1")
                {
                    IsDVRContents = true;
                }
                else
                {
                    IsDVRContents = false;
                }

                if (IsDVRContents)
                {
                    FSLogger.InfoC("IsDVRContents:{0} - Swap title and Subtitle to show episode as title", IsDVRContents ? "T" : "F");
                    // Null fields become empty strings, so the IsNullOrEmpty checks here and in
                    // the focus handlers never see null.
                    imageTitle = uiData.subtitle ?? string.Empty; // Swap episode as title.
                    imageSubtitle = uiData.title ?? string.Empty; // Swap program_title as subtitle.

                    // Whitespace-only text is written as an empty string, but imageTitle keeps the
                    // whitespace. For example, a subtitle of two spaces gives an empty MainText,
                    // while the IsNullOrEmpty check below still calls Show.
                    if (!string.IsNullOrWhiteSpace(imageTitle))
                    {
                        textTile.MainText = imageTitle;
                    }
                    else
                    {
                        textTile.MainText = "";
                    }

                    if (!string.IsNullOrWhiteSpace(imageSubtitle))
                    {
                        textTile.SubText1 = imageSubtitle;
                    }
                    else
                    {
                        textTile.SubText1 = "";
                    }

                    if (!string.IsNullOrEmpty(imageTitle))
                    {
                        textTile.Show();
                    }
                    // The main line starts fully opaque and the sub line fully transparent, so the
                    // swapped subtitle appears only through the fade-in in OnFocused.
                    TextBox mainTextBox = textTile.GetElement("MainText") as TextBox;
                    if (mainTextBox != null)
                    {
                        mainTextBox.Opacity = 1.0f;
                    }
                    TextBox subTextBox = textTile.GetElement("SubText1") as TextBox;
                    if (subTextBox != null)
                    {
                        subTextBox.Opacity = 0.0f;
                    }
                }
            }

        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused {0} - {1}", ClassID, InstanceID);
            base.OnFocused(notifyEvent);

            // Fades in only when there is subtitle text. Clear drops any fade already set on
            // subtitleAni before the new target is added.
            if (IsDVRContents)
            {
                if (!string.IsNullOrEmpty(imageSubtitle))
                {
                    subtitleAni.Clear();
                    subtitleAni.AnimateTo((textTile.GetElement("SubText1")), "Opacity", 1);
                    subtitleAni.Play();
                }
            }
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused {0} - {1}", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);

            if (IsDVRContents)
            {
                // On unfocus the tile is shown again, the main line fades to full opacity and the
                // sub line fades out, which restores the state UpdateView set.
                if (!string.IsNullOrEmpty(imageTitle))
                {
                    textTile.Show();
                    titleAni.Clear();
                    titleAni.AnimateTo((textTile.GetElement("MainText")), "Opacity", 1);
                    titleAni.Play();
                }

                if (!string.IsNullOrEmpty(imageSubtitle))
                {
                    subtitleAni.Clear();
                    subtitleAni.AnimateTo((textTile.GetElement("SubText1")), "Opacity", 0);
                    subtitleAni.Play();
                }
            }
        }

        protected override bool NeedDealWithTitle()
        {
            // The base class hook gets true when not in recorded mode and false in recorded mode,
            // where UpdateView writes the swapped texts itself.
            return !IsDVRContents;
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update {0} - {1}", ClassID, InstanceID);
            // The base update runs first, so in recorded mode the texts and opacities set by
            // UpdateView are the ones left in place.
            base.Update(entity);
            UpdateView(entity);
        }


        public override string Doxygen()
        {
            return DOXYGEN;
        }
        /// <summary>
        /// Holds a single string property, is_playable, the same key that UpdateView reads from
        /// HomeExtension.
        /// </summary>
        class LiveTVDefaultPreviewExtension
        {
            public string is_playable { get; set; }
        }
    }

}
