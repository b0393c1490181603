/*
 * Defines the live TV row component and the element describing its layout. The constructor gives a
 * ComponentControl a cache adapter over an OnNow instance whose callback is OnCacheUpdated.
 * isValid, raised in Run and dropped after OnExit, decides whether those callbacks refresh the
 * children. LiveTVRowElement serializes the row's title, priority 10 and an onnow01 list layer
 * into UIJson.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.Tv.App.CoBA.Components.Home;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompLiveTVRow : Component
    {
        public const string CLASS_ID = "s/livetv.row";

        private bool isValid = false;

        #region override function
        public CompLiveTVRow(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompCacheLiveTVRow(new OnNow(OnCacheUpdated)));
            Elements = new Element[] { new LiveTVRowElement(this) };
            CurrentElement = Elements[0];
        }

        public override void Run(int syncCount = 0)
        {
            DebugC(ID);
            isValid = true;
            // Forwards 1 to the base regardless of the syncCount passed in.
            base.Run(1);
        }

        public override void OnExit()
        {
            DebugC(ID);
            base.OnExit();
            // Cleared after base.OnExit, so cache callbacks arriving afterwards are ignored until
            // the next Run.
            isValid = false;
        }

        public override void OnShow()
        {
            DebugC("%s1 OnShow", ID);
            base.OnShow();
        }

        public void OnCacheUpdated(object obj)
        {
            using (new CheckTime($"{ID} OnCacheUpdated {isValid}"))
            {
                if (isValid)
                {
                    ReloadChild();
                    foreach (Component comp in m_control.listComponent)
                    {
                        // Children whose instance ID contains the Recent PIG type name are
                        // reloaded with the rest but not refreshed individually here.
                        if (comp.InstanceID.Contains(PIGType.Recent.ToString()))
                        {
                            continue;
                        }
                        comp.UpdateElements();
                        comp.UpdateItem();
                    }
                }
            }
        }

        public override bool WantToFocus(ref int priority)
        {
            // Always asks for focus, at priority 10.
            priority = 10;
            return true;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompLiveTVRow(parent, instanceId);
        }
        #endregion //override funvtion
    }

    public class LiveTVRowElement : Element
    {
        public LiveTVRowElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            var jsonObj = new Dictionary<string, object>()
            {
                { "title", ResourcePIGLayer.Text(ResourcePIGLayer.TextType.OnNow) },
                { "priority", 10 },
            };
            var onnowLayer = new Dictionary<string, object>()
            {
                { "layer_type", "list" },
                { "layer_style", "onnow01" },
            };
            jsonObj.Add("extension", onnowLayer);
            this.UIJson = JsonMap.Serialize(jsonObj);
        }
    }
}
