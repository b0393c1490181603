using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// The setup preview card: the preview data of the setup (title, subtitle, btn_text, bg_icon) on the setup view.
    /// </summary>
    internal class CompSetupPreviewElement : Element
    {
        private Dictionary<string, string> uiData = null;

        public CompSetupPreviewElement(Entity parent, Dictionary<string, string> uiData) : base(parent)
        {
            this.uiData = uiData;
        }

        public override void Update()
        {
            var data = new Dictionary<string, object>()
            {
                { "type", "OnNowSetupView" }
            };
            if (uiData != null)
            {
                foreach (var item in uiData)
                {
                    data[item.Key] = item.Value;
                }
            }
            UIJson = JsonMap.Serialize(data, null);
        }
    }
}
