/*
 * Holds an entity id string and a group count as settable properties, with defaults of empty
 * string and zero.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class SettingGroup
    {
        public string entityId { get; set; } = "";  // row + ":" + column + ":" + index
        public int GroupCount { get; set; } = 0;
    }
}
