/*
 * Exercises the settings API: item values, enabling and disabling per app, and the path state of
 * sub-items under a disabled parent. It also covers the parsed menu lists, asynchronous visibility
 * and the blocked-menu-list events. Each test uses its own item and app names, so one test's
 * stored state does not change another's. Tests that touch shared items such as security enable
 * them again before asserting.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.Settings;
using Xunit;

namespace FrontEnd.Tests.SettingsApi
{
    public class SettingsTests
    {
        [Fact]
        public void ValueSetIsReadBack()
        {
            // SetItemValue returns true once the value is stored, and GetItemValue gives back the
            // stored string.
            Assert.True(Settings.SetItemValue("test-value-item", "on"));
            Assert.True(Settings.GetItemValue("test-value-item", out string name, out string value));
            Assert.Equal("on", value);
        }

        [Fact]
        public void ItemWithoutValueReadsNothing()
        {
            // For an item never given a value, GetItemValue returns false and leaves the value
            // null.
            Assert.False(Settings.GetItemValue("test-unset-item", out string name, out string value));
            Assert.Null(value);
        }

        [Fact]
        public void ItemsDisabledByAnAppAreListedUntilItsItemsAreRemoved()
        {
            string[] items = { "test-list-a", "test-list-b" };
            // The count argument tells how many names of the array to disable; here it covers
            // both.
            Settings.DisableItemsByList(items, items.Length, "test.list.app");
            Settings.GetDisabledItemsList(out List<string> disabled);
            Assert.Contains("test-list-a", disabled);
            Assert.Contains("test-list-b", disabled);
            Assert.False(Settings.IsItemEnabled("test-list-a"));

            // Removing by app name clears, in one call, every item that app disabled.
            Settings.RemoveDisabledItemsByAppname("test.list.app");
            Settings.GetDisabledItemsList(out disabled);
            Assert.DoesNotContain("test-list-a", disabled);
            Assert.True(Settings.IsItemEnabled("test-list-b"));
        }

        [Fact]
        public void ItemStaysDisabledWhileAnotherAppDisablesIt()
        {
            // An item is disabled per app, so it stays disabled until every app that disabled it
            // enables it again.
            Settings.DisableItem("test-shared-item", "test.first.app");
            Settings.DisableItem("test-shared-item", "test.second.app");
            Settings.EnableItem("test-shared-item", "test.first.app");
            // GetItemEnable returns true for a successful read. The state comes back in the out
            // value, which is still false because the second app holds the item.
            Assert.True(Settings.GetItemEnable("test-shared-item", out bool enabled));
            Assert.False(enabled);
            Settings.EnableItem("test-shared-item", "test.second.app");
            Assert.True(Settings.IsItemEnabled("test-shared-item"));
        }

        [Fact]
        public void DisabledParentDisablesThePathOfItsSubItems()
        {
            // Disabling the parent security item turns off the path of parental-lock, while the
            // sub-item's own enable state stays true.
            Settings.DisableItem("security", "test.path.app");
            Assert.True(Settings.GetItemPathEnable("parental-lock", out bool pathEnabled));
            Settings.GetItemEnable("parental-lock", out bool enabled);
            // The parent is enabled again before the asserts, so a failing assert cannot leave it
            // disabled for other tests.
            Settings.EnableItem("security", "test.path.app");
            Assert.False(pathEnabled);
            Assert.True(enabled);
        }

        [Fact]
        public void MenuListsComeBackParsed()
        {
            Assert.True(Settings.GetItemDataList("picture", out List<string> data));
            // The picture item's data list is split into its two sub-item ids, in order.
            Assert.Equal(new[] { "picturesize", "expert-settings" }, data);

            Assert.True(Settings.GetItemPath("parental-lock", out Dictionary<string, string> path));
            // The path holds one entry per item from the parent down to the sub-item, with string
            // values.
            Assert.Equal("1", path["security"]);
            Assert.Equal("2", path["parental-lock"]);

            Assert.True(Settings.FlagServiceReady());
            // The first visible sub-item of security is parental-lock.
            Settings.GetFirstVisibleSubItemByParentId("security", out string sub);
            Assert.Equal("parental-lock", sub);
        }

        [Fact]
        public void AsyncVisibilityIsAnsweredThroughTheCallback()
        {
            bool answered = false, visible = false;
            // The callback receives the visibility and the menu id it answers for. The asserts
            // right after the call show it ran before GetItemVisibleAsync returned.
            Settings.GetItemVisibleAsync("picture", (result, menuID) => { answered = menuID == "picture"; visible = result; });
            Assert.True(answered);
            Assert.True(visible);
        }

        [Fact]
        public void BlockedMenuListChangedIsRaisedForWatchedItems()
        {
            var events = new List<SettingsBlockedMenuListEventArgs>();
            // The watcher reports only the ids it was given, so test-other never appears in an
            // event.
            var watcher = new SettingsBlockedMenuEventHandler(new[] { "test-blocked-a", "test-blocked-b" });
            watcher.BlockedMenuListChanged += (sender, e) => events.Add(e);

            // Disabling three items gives one disable event naming the two watched ones. Enabling
            // one gives an enable event for it. Removing the app's items gives a third event for
            // the one still disabled.
            Settings.DisableItemsByList(new[] { "test-blocked-a", "test-other", "test-blocked-b" }, 3, "test.blocked.app");
            Settings.EnableItem("test-blocked-b", "test.blocked.app");
            Settings.RemoveDisabledItemsByAppname("test.blocked.app");

            Assert.Equal(3, events.Count);
            Assert.Equal(SettingsBlockedMenuListType.BLOCKED_MENU_ITEM_DISABLE, events[0].Status);
            Assert.Equal(new[] { "test-blocked-a", "test-blocked-b" }, events[0].MenuIDList);
            Assert.Equal(SettingsBlockedMenuListType.BLOCKED_MENU_ITEM_ENABLE, events[1].Status);
            Assert.Equal(new[] { "test-blocked-b" }, events[1].MenuIDList);
            Assert.Equal(new[] { "test-blocked-a" }, events[2].MenuIDList);
            // Keeps the watcher reachable up to this point, so it cannot be collected while events
            // are still expected.
            GC.KeepAlive(watcher);
        }
    }
}
