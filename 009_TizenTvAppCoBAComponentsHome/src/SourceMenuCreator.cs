/*
 * Builds the options menu for a source component by comparing flag sets. GetCurrentMenuItems turns
 * an existing menu into MenuItemType bits based on item types. GetNewMenuItems asks the component
 * which menu enablers hold and maps them through menuMappingTable. If both sets match, the old
 * list is kept and only its visibility is refreshed; otherwise a new list is built.
 * ApplyMenuVisiblity then hides every source item when IsTheWall is set, or when its type bit is
 * in the static VisibleOffFlag.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class SourceMenuCreator
    {
        
        /// <summary>
        /// The component must implement IMenuEnabler, and IMenuDelegator when a rebuild happens, or
        /// the casts throw. If menu is null and no enabler holds, both flag sets are None, and null
        /// is returned.
        /// </summary>
        public static List<MenuItem> CreateSubMenuList(Component component, List<MenuItem> menu)
        {
            MenuItemType currentMenuItems;
            GetCurrentMenuItems(menu, out currentMenuItems);
            MenuItemType newMenuItems;
            GetNewMenuItems(component, out newMenuItems);

            
            // Equal flags reuse the same MenuItem instances, so any state they hold carries over.
            if (currentMenuItems == newMenuItems)
            {
                ApplyMenuVisiblity(ref menu);
                return menu;
            }
            else
            {
                FSLogger.InfoC("Create NEW Menu Items!!!");

                // Items are added in a fixed order whatever order the enablers were checked in:
                // SetUpTV, UniversalRemote, AnynetPlus, Edit, ViewInformation, AddToHome,
                // SetUpUsbInputPort, HDDFormat.
                var items = new List<MenuItem>();
                var delegator = (IMenuDelegator)component;

                
                if ((newMenuItems & MenuItemType.SetUpTV) == MenuItemType.SetUpTV)
                {
                    items.Add(new SetUpTVMenuItem(delegator.DelegateGetPayloadForSetUpTVMenu));
                }

                if ((newMenuItems & MenuItemType.UniversalRemote) == MenuItemType.UniversalRemote)
                {
                    items.Add(new UniversalRemotMenuItemMenuItem());
                }

                if ((newMenuItems & MenuItemType.AnynetPlus) == MenuItemType.AnynetPlus)
                {
                    items.Add(new AnynetPlusMenuItem());
                }

                if ((newMenuItems & MenuItemType.Edit) == MenuItemType.Edit)
                {
                    items.Add(new EditMenuItem(component, delegator.DelegateGetPayloadForEditMenu));
                }

                if ((newMenuItems & MenuItemType.ViewInformation) == MenuItemType.ViewInformation)
                {
                    items.Add(new ViewInformationMenuItem(delegator.DelegateGetDetailInformation));
                }

                if ((newMenuItems & MenuItemType.AddToHome) == MenuItemType.AddToHome)
                {
                    items.Add(new AddToHomMenuItem(delegator.DelegateAddToHome));
                }

                
                if ((newMenuItems & MenuItemType.SetUpUsbInputPort) == MenuItemType.SetUpUsbInputPort)
                {
                    items.Add(new SetUpUsbInputPortMenuItem());
                }

                
                if ((newMenuItems & MenuItemType.HDDFormat) == MenuItemType.HDDFormat)
                {
                    items.Add(new ManualHddFormatMenuItem(delegator.DelegateGetPayloadForHddFormat));
                }

                ApplyMenuVisiblity(ref items);
         
                return items;
            }
        }

        private static void GetCurrentMenuItems(List<MenuItem> menu, out MenuItemType flags)
        {
            flags = MenuItemType.None;

            if (menu == null)
                return;

            // Item types not matched below add no flag, so they play no part in the comparison.
            foreach (var i in menu)
            {
                if (i is AddToHomMenuItem)
                {
                    flags |= MenuItemType.AddToHome;
                }
                else if (i is AnynetPlusMenuItem)
                {
                    flags |= MenuItemType.AnynetPlus;
                }
                else if (i is EditMenuItem)
                {
                    flags |= MenuItemType.Edit;
                }
                else if (i is SetUpTVMenuItem)
                {
                    flags |= MenuItemType.SetUpTV;
                }
                else if (i is UniversalRemotMenuItemMenuItem)
                {
                    flags |= MenuItemType.UniversalRemote;
                }
                else if (i is ViewInformationMenuItem)
                {
                    flags |= MenuItemType.ViewInformation;
                }
                else if (i is SetUpUsbInputPortMenuItem)
                {
                    flags |= MenuItemType.SetUpUsbInputPort;
                }
            }
            FSLogger.InfoC("   Current MentItem Flags : %s1", FSLogger.GetEnumName(flags));
        }

        private static void GetNewMenuItems(Component component, out MenuItemType flags)
        {
            flags = MenuItemType.None;

            // Each enabler that holds ORs in one bit. For example, Editable and NotDuplicated give
            // Edit | AddToHome = 4 | 1 = 5.
            foreach (var i in menuMappingTable)
            {
                if (((IMenuEnabler)component).CheckMenuEnabler(i.Key))
                {
                    flags |= i.Value;
                }
            }
            FSLogger.InfoC("   New MenuItem Flags : %s1", FSLogger.GetEnumName(flags));
        }

        /// <summary>
        /// Each enabler maps to exactly one item bit. Usb maps to ViewInformation.
        /// </summary>
        private static readonly Dictionary<MenuEnablerType, MenuItemType> menuMappingTable =
            new Dictionary<MenuEnablerType, MenuItemType>()
            {
                { MenuEnablerType.MbrAbility, MenuItemType.UniversalRemote },
                { MenuEnablerType.NotDuplicated, MenuItemType.AddToHome},
                { MenuEnablerType.Editable, MenuItemType.Edit },
                { MenuEnablerType.AnynetPlus, MenuItemType.AnynetPlus },
                { MenuEnablerType.Usb, MenuItemType.ViewInformation },
                { MenuEnablerType.SetUpTVAvailable, MenuItemType.SetUpTV },
                { MenuEnablerType.SetUpUsbInputPortSupport, MenuItemType.SetUpUsbInputPort },
                { MenuEnablerType.HDDFormatSupport, MenuItemType.HDDFormat },
            };

        /// <summary>
        /// Each value is a separate bit, so any combination is a unique number and can be tested
        /// with a mask.
        /// </summary>
        [global::System.Flags]
        public enum MenuItemType
        {
            None = 0,
            AddToHome = 1 << 0,
            AnynetPlus = 1 << 1,
            Edit = 1 << 2,
            SetUpTV = 1 << 3,
            UniversalRemote = 1 << 4,
            ViewInformation = 1 << 5,
            SetUpUsbInputPort = 1 << 6,
            HDDFormat = 1 << 7,
        }

        /// <summary>
        /// This is static and shared by every menu built here. Setting a bit, such as Edit, hides
        /// that item on every later build or reuse.
        /// </summary>
        public static MenuItemType VisibleOffFlag { get; set; } = MenuItemType.None;

        private static void ApplyMenuVisiblity(ref List<MenuItem> menuList)
        {
            if (menuList == null)
                return;

            foreach (var menu in menuList)
            {
                if (menu is SourceMenuItemBase smb)
                {
                    // HasFlag is true only when all bits of the item's type are in VisibleOffFlag.
                    // With VisibleOffFlag None, items stay visible unless IsTheWall is set. Items
                    // that are not SourceMenuItemBase keep their Visible value.
                    menu.Visible = !FSSystemProperty.IsTheWall && !VisibleOffFlag.HasFlag(smb.SourceMenuType);
                    FSLogger.InfoC("        Menu:[%s1] Visible:[%s2]", FSLogger.GetEnumName(smb.SourceMenuType), menu.Visible ? "T" : "F");
                }
            }
        }
    }
}
