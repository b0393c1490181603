/*
 * Describes a channel list category and defines its identity. Two categories are equal when both
 * id and subID match; the name and icon play no part. The hash code is built from the same two
 * fields, which keeps instances usable as dictionary and set keys. The == and != operators route
 * through Equals and handle null on either side.
 */
using System.Collections.Generic;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// One channel list category (a top category or one of its subcategories) as TVS lists it
    /// </summary>
    public class Category
    {
        public enum ID
        {
            All,
            TVPlus,
            Favorite,
            ChannelType,
            Genre,
            HotelGenre,
            HotelLanguage,
            Antenna,
        }

        /// <summary>
        /// These are public and writable. Changing id or subID on a category that is already stored
        /// as a key changes its hash and makes it unfindable.
        /// </summary>
        public ID id;
        public int subID;
        public string categoryName;
        public string categoryIcon;

        public Category(ID id, int subID = 0, string categoryName = null, string categoryIcon = null)
        {
            this.id = id;
            this.subID = subID;
            this.categoryName = categoryName;
            this.categoryIcon = categoryIcon;
        }

        /// <summary>
        /// One shared object whose fields are public, so a change to it shows wherever CategoryAll
        /// is used.
        /// </summary>
        public static Category CategoryAll = new Category(ID.All, 0, "SID_ALL");

        /// <summary>
        /// The favourites list of the given number
        /// </summary>
        public static Category CategoryFavorite(int subID)
        {
            // The name and icon stay null; the result still equals any other Favorite category
            // with the same subID.
            return new Category(ID.Favorite, subID);
        }

        public override bool Equals(object obj)
        {
            // For example, Favorite/2 named "A" equals Favorite/2 named "B".
            return obj is Category c && c.id == id && c.subID == subID;
        }

        public static bool operator ==(Category a, Category b)
        {
            // A null left side is equal only to a null right side; a non-null left side defers to
            // Equals, which returns false for null.
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(Category a, Category b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // The id goes into the upper 16 bits. Favorite (2) with subID 3 gives (2 << 16) ^ 3 =
            // 131075.
            return ((int)id << 16) ^ subID;
        }

        public override string ToString()
        {
            // A null name prints as empty text, for example "Favorite/3/".
            return $"{id}/{subID}/{categoryName}";
        }
    }
}
