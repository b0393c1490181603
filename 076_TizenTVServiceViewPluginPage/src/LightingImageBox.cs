/*
 * An image box that shows a lighting image for the current page. It chooses between a landscape
 * URL and a portrait URL and mirrors itself for right-to-left UI. Init must be called to store the
 * URLs, set the mirroring and pick the first image. After that, SetLightingResource switches
 * images when the orientation changes, and the UI direction event mirrors the image again. Dispose
 * removes that event handler before the base disposal.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class LightingImageBox : ImageBox
    {
        private string lightingURL = null;
        private string lightingURL_Portrait = null;

        /// <summary>
        /// Starts with a theme background chip and fills its parent. The direction handler
        /// subscribed here is removed in Dispose.
        /// </summary>
        public LightingImageBox()
        {
            ThemeBackgroundColorChip = "CC_BG200";
            UnitSizeWidth = 1;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            UIDirectionChangedEvent += UIDirectionChanged;
        }

        public void Init(string landScapeURL, string portraitURL, bool portraitMode)
        {
            SetURL(landScapeURL, portraitURL);
            LightingRotation();
            SetLightingResource(portraitMode);
        }

        /// <summary>
        /// In portrait, the portrait URL is used when it is not blank. Otherwise both modes use the
        /// landscape URL, and if that is blank too, the image is cleared. ResourceUrl is set and
        /// the layout updated only when the target actually changes.
        /// </summary>
        public void SetLightingResource(bool currentPortraitMode)
        {
            string targetURL = null;
            if (currentPortraitMode && !string.IsNullOrWhiteSpace(lightingURL_Portrait))
            {
                targetURL = lightingURL_Portrait;
            }
            else if (!string.IsNullOrWhiteSpace(lightingURL))
            {
                targetURL = lightingURL;
            }
            else
            {
                targetURL = null;
            }

            if (ResourceUrl != targetURL)
            {
                ResourceUrl = targetURL;
                FSLogger.DebugC("ResourceUrl = %s1", ResourceUrl);
                UpdateLayout();
            }
        }

        private void SetURL(string landScapeURL, string portraitURL)
        {
            lightingURL = CheckURL(landScapeURL, false);
            lightingURL_Portrait = CheckURL(portraitURL, true);
            FSLogger.DebugC("lightingURL = %s1, lightingURL_Portrait = %s2", lightingURL, lightingURL_Portrait);
        }

        /// <summary>
        /// Keeps a URL only if it ends in "svg". Anything else, including null, is replaced by a
        /// configured default chosen from the selected page tile's ID. An ID containing
        /// game.category gives the game pair; art.category or work.category gives the ambient pair;
        /// any other ID, or no selected tile, gives the media pair. For example, a PNG URL on a
        /// page whose ID contains art.category becomes LIGHTING_AMBIENT, or
        /// LIGHTING_AMBIENT_VERTICAL when portrait is true.
        /// </summary>
        private string CheckURL(string url, bool portrait)
        {
            if (url != null && url.EndsWith("svg"))
            {
                return url;
            }
            else
            {
                string pageNodeID = CurrentStateManager.SelectedPageTile?.ID;
                if (pageNodeID?.Contains("game.category") == true)
                {
                    return portrait ? VPGUIConfig.LIGHTING_GAME_VERTICAL : VPGUIConfig.LIGHTING_GAME;
                }
                else if (pageNodeID?.Contains("art.category") == true || pageNodeID?.Contains("work.category") == true)
                {
                    return portrait ? VPGUIConfig.LIGHTING_AMBIENT_VERTICAL : VPGUIConfig.LIGHTING_AMBIENT;
                }
                else
                {
                    return portrait ? VPGUIConfig.LIGHTING_MEDIA_VERTICAL : VPGUIConfig.LIGHTING_MEDIA;
                }
            }
        }

        /// <summary>
        /// For any direction other than LTR, rotates the image 180 degrees around the vertical Y
        /// axis, which mirrors it horizontally. For LTR, it resets the rotation to none.
        /// </summary>
        private void LightingRotation()
        {
            if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
            {
                Orientation = new Rotation(new Radian(new Degree(0)), new Vector3(0.0f, 1.0f, 0.0f));
            }
            else
            {
                Orientation = new Rotation(new Radian(new Degree(180)), new Vector3(0.0f, 1.0f, 0.0f));
            }
            UpdateLayout();
        }

        private void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            LightingRotation();
        }

        /// <summary>
        /// The direction handler is removed first, so later direction changes no longer call
        /// LightingRotation on this instance.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            FSLogger.DebugC("Dispose");
            UIDirectionChangedEvent -= UIDirectionChanged;
            base.Dispose(type);
        }
    }
}
