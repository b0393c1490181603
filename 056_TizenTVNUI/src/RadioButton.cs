using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The RadioButtonGroup class provides a group of RadioButton.
    /// </summary>
    public class RadioButtonGroup : SelectionGroup
    {
        public RadioButtonGroup() : base()
        {
        }

        /// <summary>
        /// Gets the RadioButton by index.
        /// </summary>
        /// <param name="index">The index of the RadioButton.</param>
        /// <returns>The RadioButton.</returns>
        /// <since_tizen> 4 </since_tizen>
        public RadioButton GetItemByIndex(int index)
        {
            return itemGroup[index] as RadioButton;
        }

        /// <summary>
        /// Gets the RadioButton by ID.
        /// </summary>
        /// <param name="id">The id of the RadioButton.</param>
        /// <returns>The RadioButton.</returns>
        /// <since_tizen> 4 </since_tizen>
        public RadioButton GetItemById(int id)
        {
            // Every item in the group is taken to be a RadioButton; the first match by id wins,
            // and null is returned when none matches.
            foreach (RadioButton item in itemGroup)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the RadioButton to the group, the RadioButton will also be added to the group.
        /// </summary>
        /// <param name="radio">The RadioButton.</param>
        /// <since_tizen> 4 </since_tizen>
        public void Add(RadioButton radio)
        {
            // The button is added to the group's list first and then pointed at this group, so the
            // two stay in step.
            AddSelection(radio);
            radio.ItemGroup = this;
        }

        /// <summary>
        /// Removes the RadioButton from the group, the RadioButton will also be removed from the group.
        /// </summary>
        /// <param name="radio">The RadioButton.</param>
        /// <since_tizen> 4 </since_tizen>
        public void Remove(RadioButton radio)
        {
            // Removing clears the button's group link so it no longer reports this group.
            RemoveSelection(radio);
            radio.ItemGroup = null;
        }

        /// <summary>
        /// Implementation to all RadioButton work like group action.
        /// The booking Selection will automatic do uncheck.
        /// </summary>
        /// <param name="selection">The Selection.</param>
        protected override void SelectionHandler(Selection selection)
        {
            RadioButton radioButton = selection as RadioButton;
            // A selection that does not belong to this group is ignored so it cannot uncheck the
            // group's buttons.
            if (!itemGroup.Contains(radioButton))
            {
                TNLog.D("It is not in RadioButtonGroup", "SelectionHandler");
                return;
            }

            // Every other button in the group is unchecked, which keeps at most one checked at a
            // time.
            foreach (RadioButton item in itemGroup)
            {
                if (item != radioButton)
                {
                    item.CheckState = false;
                }
            }
        }
    }

    /// <summary>
    /// The RadioButton class provides a button that can be checked and unchecked.
    /// RadioButton will work in a group, only one of RadioButton can be checked at a time.
    /// </summary>
    public class RadioButton : Selection
    {
        private static RadioButton CreateInstance()
        {
            return new RadioButton();
        }

        static RadioButton()
        {
        }

        /// <summary>
        /// The Attributes of the RadioButton.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public new class Attributes : Selection.Attributes
        {
            /// <summary>
            /// The default constructor of RadioButton attributes.
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public Attributes()
            {
            }

            /// <summary>
            /// The constructor of RadioButton attributes.
            /// </summary>
            /// <param name="attrs">The attributes of RadioButton.</param>
            /// <since_tizen> 4 </since_tizen>
            public Attributes(RadioButton.Attributes attrs) : base(attrs)
            {
            }

            /// <summary>
            /// Implements the interface to clone the RadioButton attributes.
            /// </summary>
            /// <returns>The attributes of RadioButton.</returns>
            /// <since_tizen> 4 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new RadioButton.Attributes(this);
            }
        }

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public RadioButton() : base()
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="style">The default style.</param>
        /// <since_tizen> 4 </since_tizen>
        public RadioButton(string style) : base(style, "RadioButton")
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="attr">The attributes.</param>
        /// <since_tizen> 4 </since_tizen>
        public RadioButton(Attributes attr = null) : base(attr, "RadioButton")
        {
        }

        /// <summary>
        /// Gets or sets the RadioButtonGroup of the RadioButton.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public RadioButtonGroup ItemGroup
        {
            get
            {
                // Returns null when the button belongs to no group or to a group of another type.
                return itemGroup as RadioButtonGroup;
            }
            internal set
            {
                itemGroup = value;
            }
        }

        /// <summary>
        /// The callback function for when this radio button is selected.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        protected override void OnSelected()
        {
            TNLog.D("ProcessSelect current check state = " + CheckState.ToString(), "OnSelected");
            // Selecting a button that is already checked does nothing, so it cannot be unchecked
            // by selecting it again and the click motion plays only on a real change.
            if (!CheckState)
            {
                CheckState = true;
                PlayClickMotion();
            }
        }
    }
}
