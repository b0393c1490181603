/*
 * Gives view plugins a common base that logs each lifecycle call and then passes it to
 * ViewPluginBase. It records the dummy-resource and visibility flags for subclasses to read.
 * Dummy-resource changes run the empty UpdateResource hook, which subclasses override. It also
 * offers two-stage JSON parsing: GetUIData turns the entity's current element UIJson into UIData,
 * and GetHomeExtension turns that object's extension into HomeExtension. Either step returns null
 * on bad or empty input.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using System;
using System.Text.Json;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPViewBase : ViewPluginBase
    {
        public static readonly string CLASS_ID = "VPViewBase";
        public static readonly string DOXYGEN = "Base";

        /// <summary>
        /// Set to the ResourceManager singleton in the constructor, so subclasses can use it
        /// without looking it up.
        /// </summary>
        protected ResourceManager rmInstance = null;

        /// <summary>
        /// Starts true and changes only through UpdateDummyResource.
        /// </summary>
        protected bool isDummy = true;
        protected bool isVisible = true;

        public VPViewBase(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, CLASS_ID);
            rmInstance = ResourceManager.GetInstance();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity); //VPViewBase is not FluxComponent derieved class, So need to call Create base method.
        }

        public override void Destroy()
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "Destroy %s1 - %s2", ClassID, InstanceID);
            base.Destroy();
        }

        public override void Hide()
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "Hide %s1 - %s2", ClassID, InstanceID);
            base.Hide();
        }

        public override void Show()
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "Show %s1 - %s2", ClassID, InstanceID);
            base.Show();
        }


        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
        }

        public override void OnSelected()
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "OnSelected %s1 - %s2", ClassID, InstanceID);
            base.OnSelected();
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
        }


        /// <summary>
        /// Falls back to a 0x0 size when MyFluxView is null, so callers never get null.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return MyFluxView?.UnitSize ?? new UnitSize(0, 0);
        }

        public override void UpdateDummyResource(bool isDummy)
        {
            base.UpdateDummyResource(isDummy);
            // The field is set before UpdateResource runs, so an override reads the new flag, not
            // the old one.
            this.isDummy = isDummy;

            UpdateResource();
        }

        public override void VisibilityChanged(bool isVisible, bool isEntirely)
        {
            FSLogger.DebugC(TAG.VIEW_BASE, "VisibilityChanged[%s3][%s4] %s1 - %s2.",
                ClassID, InstanceID, isVisible == true ? "T" : "F", isEntirely == true ? "T" : "F");
            base.VisibilityChanged(isVisible, isEntirely);
            // Only isVisible is kept here; isEntirely is logged and passed to the base but not
            // stored.
            this.isVisible = isVisible;
        }

        /// <summary>
        /// Empty by default and called from UpdateDummyResource; subclasses override it to reload
        /// images or other resources.
        /// </summary>
        internal virtual void UpdateResource()
        { }

        /// <summary>
        /// Returns null when entity, CurrentElement or UIJson is null or whitespace, or when
        /// parsing throws. The exception is logged and not rethrown, so every caller must check for
        /// null.
        /// </summary>
        protected UIData GetUIData(Entity entity)
        {
            FSLogger.ErrorC(TAG.VIEW_BASE, "[%s1] GetUIData", entity?.ID);
            UIData uiData = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(entity?.CurrentElement?.UIJson))
                {
                    // Keys not defined on UIData are ignored. A value of the wrong JSON type, such
                    // as "image_height":"100", throws and ends in the catch below.
                    uiData = JsonSerializer.Deserialize<UIData>(entity.CurrentElement.UIJson);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(TAG.VIEW_BASE, "[%s1] Fail to Deserialize.\n %s2", entity?.ID, e?.Message);
                uiData = null;
            }

            return uiData;
        }

        /// <summary>
        /// Returns null when uidata or extension is null, the extension text is blank, or parsing
        /// fails.
        /// </summary>
        protected HomeExtension GetHomeExtension(UIData uidata)
        {
            FSLogger.ErrorC(TAG.VIEW_BASE, "[%s1] GetHomeExtension.", uidata?.title);
            HomeExtension homdata = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(uidata?.extension?.ToString()))
                {
                    // For {"percent":40,"is_lock":true}, the result has percent 40 and is_lock
                    // true. Every other property keeps its default. A value such as "percent":"40"
                    // throws instead, so the method returns null.
                    homdata = JsonSerializer.Deserialize<HomeExtension>(uidata.extension.ToString());
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(TAG.VIEW_BASE, "[%s1] Fail to Deserialize.\n %s2", uidata?.title, e?.Message);
                homdata = null;
            }

            return homdata;
        }
    }
}
