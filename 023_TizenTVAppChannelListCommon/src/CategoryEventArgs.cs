/*
 * Carries the Category that an event refers to, and the property can be replaced later.
 */
using System;

namespace Tizen.TV.App.ChannelList.Common {
    public class CategoryEventArgs : EventArgs {
        public CategoryEventArgs(Category _category) {
            this.category = _category;
        }

        public Category category { get; set; }
    }
}
