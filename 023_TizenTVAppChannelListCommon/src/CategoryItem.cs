/*
 * Wraps a Category so that a channel-list category row can bind to its display text, second-line
 * text and icon. The constructor and UpdateCategory both run ConfigureCategoryInformation, which
 * chooses the top-line resource key from the category id. AddSubcategory fills SubCategories.
 * Setting CurrentSubcategoryIndex then swaps the shown category for one of those entries and
 * raises change notifications so that bound tiles refresh. Selected is plain state that
 * CategoryItemBridge sets and reads; it raises no notification of its own.
 */
using Tizen.TV.FLUX;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Tizen.TV.App.ChannelList.Common
{
    public class CategoryItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// HasSubcategories and the CurrentSubcategoryIndex bounds check both read this list's
        /// count, and once an index is chosen the category field holds one of its entries.
        /// </summary>
        public List<Category> SubCategories = new List<Category>();
        private Category category;

        public Category Category
        {
            get { return category; }
            // CurrentSubcategoryIndex and UpdateCategory replace the backing field directly, so
            // this private setter is bypassed by both.
            private set { category = value; }
        }

        public bool HasSubcategories
        {
            get { return SubCategories.Count > 0; }
        }

        internal bool Selected { get; set; } = false;

        private int currentSubcategoryIndex;

        public int CurrentSubcategoryIndex
        {
            get { return currentSubcategoryIndex; }
            set
            {
                // With three subcategories only 0 to 2 are accepted, while -1 or 3 is logged and
                // leaves both the index and the category untouched. An empty list rejects every
                // value.
                if (value >= 0 && value < SubCategories.Count)
                {
                    currentSubcategoryIndex = value;
                    // From here on CategoryIcon and SubcategoryName read from the chosen
                    // subcategory. CategoryName keeps the top text that
                    // ConfigureCategoryInformation picked.
                    category = SubCategories[currentSubcategoryIndex];
                    Logger.Debug($"new subcategory = {category}");
                    Logger.Debug("new category.categoryIcon=" + category.categoryIcon);
                    // These strings must match the binding paths that the bridge creates;
                    // otherwise tiles would not refresh after a subcategory change.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CategoryName"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CategoryIcon"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SubcategoryName"));
                }
                else
                {
                    Logger.Error($"Not valid index = {value}");
                }
            }
        }

        private string categoryName;
        public string CategoryName
        {
            // The stored value is a resource key or plain text, and it is passed through
            // Utils.GetTextFromSIDOrEnterSID on every read rather than once.
            get { return Utils.GetTextFromSIDOrEnterSID(categoryName); }
        }

        public string SubcategoryName
        {
            get
            {
                // With no subcategories the getter returns an empty string before it touches the
                // category, so a double-line tile shows a blank second line.
                if (SubCategories.Count == 0)
                    return "";
                Logger.Debug($"CurrentSubcategoryIndex={CurrentSubcategoryIndex}");
                string retText = Utils.GetTextFromSIDOrEnterSID(category.categoryName);
                Logger.Debug($"translated text = '{retText}' for subCategories[index].categoryName='{category.categoryName}'");
                return retText;
            }
        }

        public string CategoryIcon
        {
            get
            {
                Logger.Debug("category.categoryIcon=" + category.categoryIcon);
                return category.categoryIcon;
            }
        }

        public CategoryItem(Category cat)
        {
            category = cat;
            // The index starts at 0 but the category is not swapped, so the passed category stays
            // shown until the index setter runs.
            currentSubcategoryIndex = 0;
            ConfigureCategoryInformation();
        }

        /// <summary>
        /// Configure category top text and icon
        /// </summary>
        public void ConfigureCategoryInformation()
        {
            Logger.Debug("start");
            // Ids not listed leave categoryName unchanged, which means it stays null on the first
            // call from the constructor.
            switch (this.Category.id)
            {
                case Category.ID.All:
                case Category.ID.TVPlus:
                case Category.ID.Favorite:
                    {
                        // These three ids show the category's own name, while the cases below use
                        // fixed resource keys; Genre and HotelGenre share SID_GENRE.
                        categoryName = this.Category.categoryName;
                        break;
                    }

                case Category.ID.ChannelType:
                    {
                        categoryName = ChannelListTextResources.TextResources.Resources.SID_CHANNEL_TYPE;
                        break;
                    }

                case Category.ID.Genre:
                    {
                        Logger.Debug("genre");
                        categoryName = ChannelListTextResources.TextResources.Resources.SID_GENRE;
                        break;
                    }

                case Category.ID.HotelGenre:
                    {
                        categoryName = ChannelListTextResources.TextResources.Resources.SID_GENRE;
                        break;
                    }

                case Category.ID.HotelLanguage:
                    {
                        categoryName = ChannelListTextResources.TextResources.Resources.SID_LANGUAGE;
                        break;
                    }

                case Category.ID.Antenna:
                    {
                        categoryName = ChannelListTextResources.TextResources.Resources.SID_ANTENNA_KR_AN;
                        break;
                    }
            }
            Logger.Debug("categoryName="+ categoryName);
            Logger.Debug("categoryIcon=" + category.categoryIcon);
            Logger.Debug("end");
        }

        public void UpdateCategory(Category cat)
        {
            Logger.Debug("cat = " + cat.categoryName);
            // Only CategoryName is notified here, so bindings to CategoryIcon and SubcategoryName
            // are not told about the new category.
            category = cat;
            ConfigureCategoryInformation(); // update category top information
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CategoryName"));
        }

        public void AddSubcategory(Category cat)
        {
            // Duplicates are not checked, and neither the current index nor the shown category
            // changes.
            SubCategories.Add(cat);
        }
    }
}
