/*
 * Declares the contracts the home source components use for their context menus. There is a
 * factory delegate for building a source component, and an interface whose methods fill menu
 * payloads or USB detail info through out parameters. An enum names the checks that decide whether
 * a menu entry is enabled, and standalone delegate types match those menu calls.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal delegate Component DelegateCreateSource(Component parent, string sourceID, SourceInfo sourceInfo );

    public interface IMenuDelegator
    {
        void DelegateAddToHome();
        void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo);
        void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);
        void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);
        void DelegateGetPayloadForHddFormat(out Dictionary<string, string> payload);
    }

    /// <summary>
    /// Each value names one condition that IMenuEnabler.CheckMenuEnabler answers with yes or no
    /// when deciding whether a menu entry is enabled.
    /// </summary>
    public enum MenuEnablerType
    {
        MbrAbility,
        NotDuplicated,
        Editable,
        OriginalComponent,
        AnynetPlus,
        Usb,
        SetUpTVAvailable,
        SetUpUsbInputPortSupport,
        HDDFormatSupport,
    }
    public interface IMenuEnabler
    {
        bool CheckMenuEnabler(MenuEnablerType type);
    }

    public delegate void DelegateAddToHome();
    public delegate void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);
    public delegate void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);
    public delegate void DelegateExternalLayerStateChanged(TVPlusSupportedExternalLayerHandler.ChangedType type, int changedValue);
    public delegate void DelegateGetSortedVisibleChildList(ref List<string> sortedChildList);
}
