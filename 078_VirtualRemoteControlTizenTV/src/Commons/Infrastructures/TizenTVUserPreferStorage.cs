/*
 * Keeps the remote's last state (caller, category, layout and menu item) and a guide display
 * counter in Tizen application preferences. Each enum is saved as its name string and read back by
 * name through one generic helper. Create asks a reset checker whether the TV was reset; if so, it
 * overwrites the four enum keys with None and the counter with 0. Later loads then find those
 * values instead of stale ones. Loading the four enums as a group succeeds only when every key
 * exists and parses.
 */
using System;
using System.Text.Json;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;


namespace VirtualRemoteControl.TizenTV.Commons.Infrastructures
{
    public class TizenTVUserPreferStorage : IUserStorage
    {
        /// <summary>
        /// Each enum has its own preference key, so the save below makes four separate writes
        /// rather than one combined record.
        /// </summary>
        private const string PreferKeyCaller = "prefer_key_caller";
        private const string PreferKeyCategory = "prefer_key_category";
        private const string PreferKeyLayout = "prefer_key_layout";
        private const string PreferKeyMenuItem = "prefer_key_menuitem";
        private const string PreferKeyGuideShowTimes = "prefer_key_guide_show_times";
        private ILogger _logger;
        private TizenTVResetChecker _resetChecker;

        public TizenTVUserPreferStorage(ILogger logger)
        {
            _logger = logger;
            _resetChecker = new TizenTVResetChecker(_logger);
        }

        public void Create()
        {
            // After a reset, the keys are written with None and 0 rather than left as they were. A
            // later load therefore finds them and returns these values instead of the previous
            // session's state.
            if (_resetChecker.IsTVReset())
            {
                SaveCallerCategoryLayoutMenuItem(CallerKind.None, CategoryKind.None, LayoutKind.None, MenuItemId.None);
                SaveGuideShowTimes(0);
            }
        }

        public void SaveGuideShowTimes(int times)
        {
            _logger.Info($"guide show times={times}");
            Tizen.Applications.Preference.Set(PreferKeyGuideShowTimes, times);
        }

        public int LoadGuideShowTimes(int defaultTimes)
        {
            // A missing key returns the caller's default. A stored 0, such as the one written on
            // reset, is returned as 0 and not replaced by the default.
            if (false == Tizen.Applications.Preference.Contains(PreferKeyGuideShowTimes))
            {
                _logger.Error("not contain prefer_key_guide_show_times");
                return defaultTimes;
            }
            int value = Tizen.Applications.Preference.Get<int>(PreferKeyGuideShowTimes);
            _logger.Info($"{value}");
            return value;
        }

        /// <summary>
        /// Values are stored as enum names, not JSON, and parsed back by name. A stored name that
        /// no longer matches a member returns false, as a missing key does.
        /// </summary>
        private bool TryLoad<T>(string key, ref T value)
        {
            bool isOk = false;
            if (Tizen.Applications.Preference.Contains(key))
            {
                var jsonString = Tizen.Applications.Preference.Get<string>(key);
                // value is only written when the key exists and names a member, so on false the
                // caller's ref keeps its prior value.
                if (Enum.TryParse(typeof(T), jsonString, out object? parsed))
                {
                    value = (T)parsed;
                    isOk = true;
                }
            }
            return isOk;
        }

        public void SaveCallerCategoryLayoutMenuItem(CallerKind caller, CategoryKind category, LayoutKind layout, MenuItemId menuItem)
        {
            _logger.Info($"{caller}, {category},{layout},{menuItem}");
            // ToString gives the member name for a defined value, and TryLoad parses that same
            // name back with a case-sensitive match.
            Tizen.Applications.Preference.Set(PreferKeyCaller, caller.ToString());
            Tizen.Applications.Preference.Set(PreferKeyCategory, category.ToString());
            Tizen.Applications.Preference.Set(PreferKeyLayout, layout.ToString());
            Tizen.Applications.Preference.Set(PreferKeyMenuItem, menuItem.ToString());
        }

        public bool TryLoadCallerCategoryLayoutMenuItem(ref CallerKind caller, ref CategoryKind category, ref LayoutKind layout, ref MenuItemId menuItem)
        {
            // The && chain short-circuits, so loading stops at the first missing or unparsable
            // key. Example: if caller and category load but the layout key is absent, caller and
            // category already hold stored values, while layout and menuItem keep what the caller
            // passed in, and false is returned.
            if (TryLoadCaller(ref caller) &&
                       TryLoadCategory(ref category) &&
                       TryLoadLayout(ref layout) &&
                       TryLoadMenuItem(ref menuItem))
            {
                _logger.Info($"{caller}, {category},{layout},{menuItem}");
                return true;
            }
            return false;
        }

        private bool TryLoadCaller(ref CallerKind caller)
        {
            return TryLoad<CallerKind>(PreferKeyCaller, ref caller);
        }

        private bool TryLoadCategory(ref CategoryKind category)
        {
            return TryLoad<CategoryKind>(PreferKeyCategory, ref category);
        }

        private bool TryLoadLayout(ref LayoutKind layout)
        {
            return TryLoad<LayoutKind>(PreferKeyLayout, ref layout);
        }

        private bool TryLoadMenuItem(ref MenuItemId menuItem)
        {
            return TryLoad<MenuItemId>(PreferKeyMenuItem, ref menuItem);
        }
    }
}
