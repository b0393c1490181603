/*
 * Shows a launcher tile whose inherited main image swaps between a focused and an unfocused
 * background. Create and Update let the base class handle the entity and then refresh the image,
 * and focus changes refresh it again after the base handler. UpdateResource runs the base version
 * first, then sets mainImageBox to focusedBGURL or unfocusedBGURL according to Focused.
 */
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPLauncherContentView : VPHomeImageView
    {
        public static readonly string CLASS_ID = "Content";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display TVPLUS Launcher in EdneView. \n@Required Item : focused_icon. Unfosuced_icon\n@Extension : isLock, dim ";

        public VPLauncherContentView(ViewPluginBase parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.Debug(ClassID + " - " + InstanceID);
            base.Create(myView, entity);
            UpdateView(entity);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.Debug("Alloc : " + instanceId + " " + CLASS_ID);
            return new VPLauncherContentView(parent, CLASS_ID, instanceId);
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// The image is refreshed after the base handler, so the background matches the new focus
        /// state.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            base.OnFocused(notifyEvent);

            UpdateResource();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            base.OnUnfocused(selected, notifyEvent);

            UpdateResource();
        }

        /// <summary>
        /// This overrides what the base chose: the unfocused URL when not focused, the focused one
        /// otherwise. Each URL is assigned only when it differs from the current one.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();
            if (!Focused)
            {
                if (mainImageBox.ResourceUrl != unfocusedBGURL)
                {
                    mainImageBox.ResourceUrl = unfocusedBGURL;
                }
            }
            else
            {
                if (mainImageBox.ResourceUrl != focusedBGURL)
                {
                    mainImageBox.ResourceUrl = focusedBGURL;
                }
            }
        }

        /// <summary>
        /// Logs whether the tile is a dummy and refreshes the background. Because it is private,
        /// subclasses reach it only through this class's Create and Update.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            FSLogger.Debug("isDummy = " + (isDummy ? "T" : "F"));

            UpdateResource();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
