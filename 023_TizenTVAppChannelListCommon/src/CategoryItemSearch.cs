/*
 * Supplies ByCategory as a match predicate that selects list items whose Category equals the one
 * given to the constructor.
 */
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.Common {
    public class CategoryItemSearch {
        private Category category;
        public CategoryItemSearch(Category category) {
            this.category = category;
        }

        public bool ByCategory(CategoryItem categoryItem) {
            return category == categoryItem.Category;
        }
    }
}
