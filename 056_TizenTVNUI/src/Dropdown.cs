using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Direction = Tizen.TV.Application.Window.Utils.CursorMgrUtil.Direction;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// An UI component that represents a list of choices that can be selected.
    /// </summary>
    public partial class Dropdown : Control
    {
        /// <summary>
        /// The button shows the chosen option and toggles the list. It is created in Initialize and
        /// set to null only by explicit Dispose, which is why setters test it before use.
        /// </summary>
        private DropdownButton dropdownButton = null;
        /// <summary>
        /// Backing delegate for ItemSelectedEvent. It is raised only through ItemSelectedHandler
        /// after an item is chosen from the list.
        /// </summary>
        private EventHandler<ItemSelectedEventArgs> itemSelectedHandler;
        /// <summary>
        /// The list is a child of this control. It starts fully transparent, and the open and close
        /// animations reveal and move it.
        /// </summary>
        private OptionList optionList = null;
        /// <summary>
        /// Typed view of the attributes given to OnUpdate. It is null until OnUpdate runs, or when
        /// those attributes are not Dropdown.Attributes.
        /// </summary>
        private Attributes dropdownAttrs = null;
        /// <summary>
        /// Created on the first ShowList and then reused. Its Finished handler moves focus into the
        /// list.
        /// </summary>
        private AnimationPlayer listOpenAniPlayer = null;
        /// <summary>
        /// Created on the first HideList and then reused. It has no Finished handler.
        /// </summary>
        private AnimationPlayer listCloseAniPlayer = null;
        /// <summary>
        /// Records the last request, show or hide, not whether its animation has finished. The
        /// click handler toggles on it.
        /// </summary>
        private bool isOptionListShowing = false;

        /// <summary>
        /// Enumeration for describing list position style of dropdown.
        /// </summary>
        public enum ListPosition
        {
            /// <summary>
            /// Option list is above the button of the dropdown.
            /// </summary>
            Up,
            /// <summary>
            /// Option list is under the button of the dropdown.
            /// </summary>
            Down,
        }

        /// <summary>
        /// Event arguments that passed via the ItemSelectedEvent signal.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public class ItemSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// The structure of the selected item index
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public int SelectedItemIndex;
        }

        /// <summary>
        /// The data structure which list can use
        /// </summary>
        public class ListData
        {
            public string Text;
            /// <summary>
            /// IconURL and IconSize may be left null. ResetListData passes them to the list as they
            /// are.
            /// </summary>
            public string IconURL;
            public Size2D IconSize;
        }

        /// <summary>
        /// Attributes are for drawing the dropdown's shape and changing its size.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The attributes of the dropdown button is for drawing the dropdown button's shape and changing its size
            /// </summary>
            public DropdownButton.Attributes DropdownButtonAttrs = new DropdownButton.Attributes();
            /// <summary>
            /// The attributes of the option list is for drawing the option list's shape and changing its size.
            /// </summary>
            public OptionList.Attributes OptionlistAttrs = new OptionList.Attributes();

            /// <summary>
            /// The structure of the list position
            /// </summary>
            public ListPosition? ListPosition = null;

            /// <summary>
            /// ListPosition stays null. ShowList and HideList treat null like Down, while focus
            /// leaving the list sideways closes it only for an explicit Up or Down.
            /// </summary>
            public Attributes() {}

            /// <summary>
            /// Copy constructor used by Clone. Nested attributes are cloned, so changing the copy
            /// leaves the source untouched.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // With a null source, the nested attributes keep the fresh defaults from the field
                // initializers.
                if (attrs == null)
                {
                    return;
                }
                if (attrs.DropdownButtonAttrs != null)
                {
                    // If the clone is not a DropdownButton.Attributes the cast yields null, and
                    // SetAttribute then leaves the button as it is.
                    DropdownButtonAttrs = attrs.DropdownButtonAttrs.Clone() as DropdownButton.Attributes;
                }
                if (attrs.OptionlistAttrs != null)
                {
                    OptionlistAttrs = attrs.OptionlistAttrs.Clone() as OptionList.Attributes;
                }
                // ListPosition is a nullable value type, so assignment copies it.
                ListPosition = attrs.ListPosition;
            }

            /// <summary>
            /// The copy is typed as Control.Attributes but is a Dropdown.Attributes at runtime, so
            /// OnUpdate's cast succeeds on it.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Constructor of Dropdown class.
        /// </summary>
        public Dropdown() : base()
        {
            // A call with no arguments binds to this constructor rather than the one whose
            // parameter defaults to null. Every constructor ends in Initialize, so the button and
            // list exist before any property is set.
            Initialize();
        }

        /// <summary>
        /// Sets or gets attributes of the dropdown control.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="attrs">Attributes to be used in rendering the dropdown.</param>
        public Dropdown(Attributes attrs = null) : base(attrs)
        {
            Initialize();
        }

        /// <summary>
        /// Sets or gets attributes of dropdown using Style String .
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="style">Style string.</param>
        public Dropdown(string style) : base(style)
        {
            Initialize();
        }

        /// <summary>
        /// Item selected event with callback.
        /// </summary>
        /// /// <since_tizen> 6 </since_tizen>
        public event EventHandler<ItemSelectedEventArgs> ItemSelectedEvent
        {
            add
            {
                // Handlers accumulate in the delegate, so adding the same handler twice makes it
                // run twice per selection.
                itemSelectedHandler += value;
            }
            remove
            {
                // Removing a handler that was never added has no effect.
                itemSelectedHandler -= value;
            }
        }

        /// <summary>
        /// Sets or gets the text of the button.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting the name of the dropdown button when the list has already expended.
        /// This is for setting a new TN dropdown would choose on dropdown button while list view down.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the Text property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ButtonText = "string type";
        /// ]]>
        /// </code>
        /// </example>
        public string ButtonText
        {
            get
            {
                return dropdownButton.Text;
            }
            set
            {
                if (dropdownButton != null)
                {
                    dropdownButton.Text = value;
                    // Whenever the dropdown has voice text, the button's voice texts are cleared.
                    // The list selection path does the same, so both ways of changing the label
                    // leave the button alike.
                    if (VoiceTexts != null || TranslatableVoiceTexts != null)
                    {
                        dropdownButton.VoiceTexts = null;
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets enable feature of rendering markup text.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting enable feature of rendering markup text of the dropdown button and option list.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the EnableButtonTextMarkup property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.EnableButtonTextMarkup = true;
        /// ]]>
        /// </code>
        /// </example>
        public bool EnableButtonTextMarkup
        {
            get
            {
                return dropdownButton.EnableTextMarkup;
            }
            set
            {
                // Markup is applied to the button and the list items together. The button label is
                // copied from a list item's text, so both must render it the same way.
                if (dropdownButton != null)
                {
                    dropdownButton.EnableTextMarkup = value;
                }
                if (optionList != null)
                {
                    TNLog.I($"EnableButtonTextMarkup {value}");
                    optionList.EnableItemTextMarkup = value;
                }
            }
        }

        /// <summary>
        /// Sets or gets the path of the icon image.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ButtonIconURL property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ButtonIconURL = "tv_001.png";
        /// ]]>
        /// </code>
        /// </example>
        public string ButtonIconURL
        {
            get
            {
                return dropdownButton.IconURL;
            }
            set
            {
                if (dropdownButton != null)
                {
                    dropdownButton.IconURL = value;
                }
            }
        }

        /// <summary>
        /// Sets or gets the size of the icon.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="OutOfMemoryException">Occurs when memory overflows while allocating the size.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ButtonIconSize property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ButtonIconSize = new Size(38, 38);
        /// ]]>
        /// </code>
        /// </example>
        public Size ButtonIconSize
        {
            get
            {
                return dropdownButton.IconSize;
            }
            set
            {
                // Null is rejected before the button is checked, so a null value throws even after
                // disposal.
                if (value == null)
                {
                    throw new InvalidOperationException("Wrong size value of icon. It should be a not-null value!");
                }
                TNLog.I($"[{Name}] Width: {value.Width} Height: {value.Height}");
                if (dropdownButton != null)
                {
                    // Only width and height are copied and depth is set to 0. For example, (38,
                    // 38, 5) becomes (38, 38, 0).
                    dropdownButton.IconSize = new Size(value.Width, value.Height, 0);
                }
            }
        }

        /// <summary>
        /// Sets or gets the state of enable or disable for dropdown.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting that the dropdown would shwo a focus state on its dropdown button to user when the argument format is true.
        /// When it is set false the dropdown should change its state to disable while the buttons would disable all the feature to change its view states.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the StateEnable property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.StateEnable = true;
        /// ]]>
        /// </code>
        /// </example>
        public bool StateEnable
        {
            get
            {
                return dropdownButton.StateEnable;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (dropdownButton != null)
                {
                    dropdownButton.StateEnable = value;
                }
            }
        }

        /// <summary>
        /// This is for getting the Button.States enum value of the current state of DropdownButton.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for getting the current state of DropdownButton class.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the CurrentState property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// var a = dropdown.CurrentState;
        /// ]]>
        /// </code>
        /// </example>
        public Button.States CurrentState
        {
            get { return dropdownButton.CurrentState; }
        }

        /// <summary>
        /// Sets or gets the item height of the list view.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting the index of each item on the list.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ListItemHeight property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ListItemHeight = 80;
        /// ]]>
        /// </code>
        /// </example>
        public int ListItemHeight
        {
            get
            {
                return optionList.ItemHeight;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    optionList.ItemHeight = value;
                }
            }
        }

        /// <summary>
        /// This is for updating the data of the specific item on the list view.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for updating the text string of the specific item on the list view.
        ///</remarks>
        /// <param name="index">The index of the item.</param>
        /// <param name="newText">Display text of the option list.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the UpdateListData method is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.UpdateListData(2, "type 4");
        /// ]]>
        /// </code>
        /// </example>
        public void UpdateListData(int index, string newText)
        {
            TNLog.I($"[{Name}] index: {index} newText: {newText} optionList: {optionList}");
            if (optionList != null)
            {
                // Only the list item changes. The button label is not refreshed, even when index
                // is the selected item.
                optionList.UpdateData(index, newText);
            }
        }

        /// <summary>
        /// This method is for resetting the whole data of the list items by a string type collections.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for resetting all the data on the list by a simple string type list.
        ///</remarks>
        /// <param name="textList">The new data for setting.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ResetListData method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "Type 1", "Type 2", "Type 3" };
        /// List<string> dataList = new List<string>();
        /// dataList.Add(dataText[i]);
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ResetListData(dataList);
        /// ]]>
        /// </code>
        /// </example>
        public void ResetListData(List<string> textList)
        {
            TNLog.I($"[{Name}] textList: {textList?.Count} optionList: {optionList}");
            if (optionList != null)
            {
                // Removes from index 0 as many items as the list holds, so the list is empty
                // before new data is added. A null textList therefore just clears it. The
                // selection and focus indexes are not changed here.
                optionList.RemoveData(0, optionList.NumOfItem);
                if (textList != null)
                {
                    // Items are appended in order, so the string at position i in textList becomes
                    // item i.
                    foreach (string text in textList)
                    {
                        optionList.AddData(text);
                    }
                }
            }
        }

        /// <summary>
        /// This method is for resetting the whole data of the list items by a ListData type collections.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for resetting all the data on the list by a ListData type list.
        ///</remarks>
        /// <param name="dataList">The new data for setting.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ResetListData method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "type 1", "type 2", "type 3" };
        /// string[] icon1 = { "tv_001.png" , "tv_002.png" };
        /// Size2D[] size = { new Size2D(60, 40, 0) };
        /// List<Dropdown.ListData> dataList = new List<Dropdown.ListData>();
        /// for (int i = 0; i < dataText.Length; i++)
        /// {
        ///     dataList.Add(new Dropdown.ListData() { Text = dataText[i], IconSize = size[0] });
        /// }
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ResetListData(dataList);
        /// ]]>
        /// </code>
        /// </example>
        public void ResetListData(List<ListData> dataList)
        {
            TNLog.I($"[{Name}] textList: {dataList?.Count} optionList: {optionList}");
            if (optionList != null)
            {
                optionList.RemoveData(0, optionList.NumOfItem);
                if (dataList != null)
                {
                    foreach (var item in dataList)
                    {
                        // IconURL and IconSize are passed through unchanged, nulls included.
                        optionList.AddData(item.Text, item.IconURL, item.IconSize);
                    }
                }
            }
        }

        /// <summary>
        /// This method is for setting the progress-bar relation to listview which can make scroll work over.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting a new progress bar for indicating the progress of a scrollable list.
        ///</remarks>
        /// <param name="scrollBar">A new ScrollBar which control the scroll behaviour of listview.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the AttachListScrollBar method is used.
        /// <code>
        /// <![CDATA[
        /// List<string> dataList = new List<string>(){ "Type1", "Type2", "Type3" };
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ResetListData(dataList);
        /// ScrollBar scrollBar = new ScrollBar();
        /// dropdown.AttachListScrollBar(scrollBar);
        /// ]]>
        /// </code>
        /// </example>
        public void AttachListScrollBar(ScrollBar scrollBar)
        {
            TNLog.I($"[{Name}] scrollBar: {scrollBar}");
            if (optionList != null)
            {
                optionList.AttachScrollBar(scrollBar);
            }
        }

        /// <summary>
        /// This method is for removing the progress-bar relation to listview which can make scroll work over.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for removing the progress bar for indicating the progress of a scrollable list.
        ///</remarks>
        /// <param name="scrollBar">An existing ScrollBar which control the scroll behaviour of listview.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the RemoveListScrollBar method is used.
        /// <code>
        /// <![CDATA[
        /// List<string> dataList = new List<string>(){ "Type 1", "Type 2", "Type 3" };
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ResetListData(dataList);
        /// ScrollBar scrollBar = new ScrollBar();
        /// dropdown.RemoveListScrollBar(scrollBar);
        /// ]]>
        /// </code>
        /// </example>
        public void RemoveListScrollBar(ScrollBar scrollBar)
        {
            TNLog.I($"[{Name}] scrollBar: {scrollBar}");
            if (optionList != null)
            {
                optionList.RemoveScrollBar(scrollBar);
            }
        }

        /// <summary>
        /// Sets or gets the item index which has been selected by user.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting the index of each item on the list.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the SelectedListItemIndex property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.SelectedListItemIndex = 2;
        /// ]]>
        /// </code>
        /// </example>
        public int SelectedListItemIndex
        {
            get
            {
                return optionList.SelectItemIndex;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    // The index is stored first so the label is read from the same index. The
                    // label goes through ButtonText so voice texts are cleared as for any label
                    // change. ItemSelectedEvent is not raised for this selection.
                    optionList.SelectItemIndex = value;
                    ButtonText = optionList.TextString(value);
                }
            }
        }

        /// <summary>
        /// Sets or gets the item index which is focused currently.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for getting the index of each item on the list.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the FocusListItemIndex property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.FocusListItemIndex = 2;
        /// ]]>
        /// </code>
        /// </example>
        public int FocusListItemIndex
        {
            get
            {
                return optionList.FocusItemIndex;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    // Only the list's focus index changes. The selection and the button label stay
                    // as they are.
                    optionList.FocusItemIndex = value;
                }
            }
        }

        /// <summary>
        /// Sets or gets the number of item on list.
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        /// <remarks>
        /// This is for getting the number of each item on the list.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how to use the ListItemNumbers property.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// int t = dropdown.ListItemNumbers;
        /// ]]>
        /// </code>
        /// </example>
        public int ListItemNumbers
        {
            get
            {
                return optionList.NumOfItem;
            }
        }

        /// <summary>
        /// Adds data in the second layer list
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for inserting each item on the bottom of the list.
        ///</remarks>
        /// <param name="textString">Display text of the option list.</param>
        /// <param name="iconURL">Display icon of the text item.</param>
        /// <param name="iconSize">Setting icon size of the icon item.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the AddListData method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "type 1", "type 2", "type 3" };
        /// Dropdown dropdown = new Dropdown();
        /// for (int i = 0; i < 3; i++)
        /// {
        ///     dropdown.AddListData(dataText[i]);
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public void AddListData(string textString, string iconUrl = null, Size2D iconSize = null)
        {
            TNLog.I("[" + Name + "] textString: " + textString);
            if (optionList != null)
            {
                optionList.AddData(textString, iconUrl, iconSize);
            }
        }

        /// <summary>
        /// Removes data in the second layer list
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for deleting an item from the bottom of the list or for deleting all the data.
        ///</remarks>
        /// <param name="fromIndex">
        /// All new text data will be inserted from this index. To add new text data the index should be less than or equal to the number of text items.
        ///</param>
        /// <param name="removeNum">The number of text items that should be removed. To delete all text items set this to -1.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the RemoveListData method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "type 1", "type 2", "type 3" };
        /// Dropdown dropdown = new Dropdown();
        /// for (int i = 0; i < 3; i++)
        /// {
        ///     dropdown.AddListData(dataText[i]);
        /// }
        /// dropdown.RemoveListData(0, 3);
        /// ]]>
        /// </code>
        /// </example>
        public void RemoveListData(int fromIndex, int removeNum = 1)
        {
            TNLog.I($"[{Name}] fromIndex: {fromIndex}, removeNum: {removeNum}");

            optionList.RemoveData(fromIndex, removeNum);

            // If the last item is removed while the list holds focus, the list is hidden and focus
            // returns to the button, since an empty list has nothing to navigate. An open list
            // without focus stays open.
            if (optionList.IsFocused && optionList.NumOfItem == 0)
            {
                HideList();
                FocusedControl = dropdownButton;
            }
        }

        /// <summary>
        /// Get data in the second layer list
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for getting the text string to help user know which item would be selected.
        ///</remarks>
        /// <param name="index">The index of item would be picked current string data.</param>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="FormatException">Occurs when the format of the value is wrong.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ListTextString method is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// string text = dropdown.ListTextString(2);
        /// ]]>
        /// </code>
        /// </example>
        public string ListTextString(int index)
        {
            return optionList.TextString(index);
        }

        /// <summary>
        /// Sets or gets the size of the list containing it's element.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for setting the size of the list to change its shape.
        ///</remarks>
        /// <exception cref="ArgumentNullException">Occurs when the value is null.</exception>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the SetListSize property is used.
        /// <code>
        /// <![CDATA[
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.SetListSize = new Size(60, 40);
        /// ]]>
        /// </code>
        /// </example>
        public Size SetListSize
        {
            get
            {
                return optionList.Size;
            }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Wrong size value of the list. It should be a not-null value!");
                }
                TNLog.I($"[{Name}] List width: {value.Width}, height: {value.Height}");
                if (optionList != null)
                {
                    // Depth is set to 0, as for ButtonIconSize. For example, (600, 400) keeps
                    // width 600 and height 400.
                    optionList.Size = new Size(value.Width, value.Height, 0);
                }
            }
        }

        /// <summary>
        /// Reveal(View) the ListView
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for showing the option list.
        ///</remarks>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the ShowList method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "type 1", "type 2", "type 3" };
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.ShowList()
        /// ]]>
        /// </code>
        /// </example>
        public void ShowList()
        {
            TNLog.I($"[{Name}] ------ enter into Dropdown ShowList ------");

            // An empty list is never opened, so isOptionListShowing stays false and each click
            // tries ShowList again.
            if (optionList == null || optionList.NumOfItem == 0)
            {
                return;
            }

            TNLog.D($"[{Name}] Item count: {optionList.NumOfItem} focusItemIndex: {optionList.FocusItemIndex} selectItemIndex: {optionList.SelectItemIndex}");

            // With focus effects on, the highlight starts on the selected item when its index is
            // in range, and on item 0 otherwise. For example, with 3 items a selection of 2
            // focuses item 2, while -1 or 5 focuses item 0. Without focus effects the focus index
            // is left unchanged.
            if (InputDeviceManager.Instance.FocusEffectEnabled == true)
            {
                if (optionList.SelectItemIndex >= 0 && optionList.SelectItemIndex < ListItemNumbers)
                {
                    optionList.FocusItemIndex = optionList.SelectItemIndex;
                }
                else
                {
                    // Fix TCT fail : Do not set default cursor at the first item if user did not select any option,
                    // set first item as hover state by setting its focus state.
                    optionList.FocusItemIndex = 0;
                }
            }

            // A close still in progress is cancelled so the two animations never drive the list at
            // once.
            if (listCloseAniPlayer != null && listCloseAniPlayer.State == AnimationPlayer.States.Playing)
            {
                listCloseAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            // The Finished handler is attached only when the player is created, so it is never
            // added twice.
            if (listOpenAniPlayer == null)
            {
                listOpenAniPlayer = new AnimationPlayer(optionList, TVMotionType.Show, AnimatorType.NUIAnimator);
                listOpenAniPlayer.Finished += OnListOpenAniFinished;
            }

            // Clearing drops the animations queued by the previous open before the default show
            // motion and the slide are queued again.
            listOpenAniPlayer.Clear();
            listOpenAniPlayer.AnimateTo(listOpenAniPlayer.DefaultParam);
            AnimationParameter para = listOpenAniPlayer.DefaultParam.Clone();
            // The slide copies the default parameter, so it keeps its other settings and changes
            // only PositionY.
            para.Property = "PositionY";

            // Up ends at the origin plus the shadow margin. Any other value, null included, ends
            // at the button height minus the shadow margin. With the 84-high button that
            // SetAttribute sets, that is 84 minus the margin.
            if (dropdownAttrs != null && dropdownAttrs.ListPosition == ListPosition.Up)
            {
                para.DestinationValue = Constants.ORIGIN_POSITIONY + Constants.SHADOW_MARGIN;
            }
            else
            {
                para.DestinationValue = dropdownButton.SizeHeight - Constants.SHADOW_MARGIN;
            }

            listOpenAniPlayer.AnimateTo(para);

            listOpenAniPlayer.Play();
            // Set when the animation starts, so a click during the opening already counts as open
            // and hides the list.
            isOptionListShowing = true;
        }

        /// <summary>
        /// Hide the ListView
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <remarks>
        /// This is for hiding the option list.
        ///</remarks>
        /// <exception cref="Tizen.TV.NUI.Exception">
        /// Occurs when an internal error occurs in the system. It is recommended to analyze the log. Reference code links to log.
        /// Example: "NUI_E_DOMAIN, NUI_E_APP, NUI_DALI_E_FAIL, NUI_DALI_E_INVALID_ARGUMENT, NUI_DALI_E_RANGE"
        /// </exception>
        /// <example>
        /// The following code example shows how the HideList method is used.
        /// <code>
        /// <![CDATA[
        /// string[] dataText = { "type 1", "type 2", "type 3" };
        /// Dropdown dropdown = new Dropdown();
        /// dropdown.HideList()
        /// ]]>
        /// </code>
        /// </example>
        public void HideList()
        {
            TNLog.I($"[{Name}] ------ enter into Dropdown HideList ------");

            // An opening animation still running is cancelled before the close is queued.
            if (listOpenAniPlayer != null && listOpenAniPlayer.State == AnimationPlayer.States.Playing)
            {
                listOpenAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (listCloseAniPlayer == null)
            {
                // No Finished handler is attached, so callers move focus themselves.
                listCloseAniPlayer = new AnimationPlayer(optionList, TVMotionType.Hide, AnimatorType.NUIAnimator);
            }

            listCloseAniPlayer.Clear();
            listCloseAniPlayer.AnimateTo(listCloseAniPlayer.DefaultParam);
            AnimationParameter para = listCloseAniPlayer.DefaultParam.Clone();
            para.Property = "PositionY";
            // A null dropdownAttrs falls through to the Down destination.
            if (dropdownAttrs != null && dropdownAttrs.ListPosition == ListPosition.Up)
            {
                // An Up list returns to the button height, the PositionY that OnUpdate gives it
                // before the first open.
                para.DestinationValue = dropdownButton.SizeHeight;
            }
            else
            {
                para.DestinationValue = Constants.ORIGIN_POSITIONY;
            }

            listCloseAniPlayer.AnimateTo(para);
            listCloseAniPlayer.Play();
            // Cleared at once, before the close animation ends.
            isOptionListShowing = false;
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A repeated call returns here, so the explicit clean-up runs once.
            if (disposed)
            {
                return;
            }

            // Children and animation players are released only on explicit disposal. The base
            // class is called for both dispose types, after the children are released.
            if (type == DisposeTypes.Explicit)
            {
                if (dropdownButton != null)
                {
                    // The button is detached and its handlers removed before disposal, so no click
                    // or hover reaches this dropdown during teardown.
                    Remove(dropdownButton);
                    dropdownButton.ClickedEvent -= ClickEventHandler;
                    dropdownButton.HoverEvent -= OnHoverEvent;
                    dropdownButton.Dispose();
                    dropdownButton = null;
                }

                if (optionList != null)
                {
                    Window.Instance.Remove(optionList);
                    optionList.OptionListEvent -= OnOptionListEvent;
                    optionList.Dispose();
                    optionList = null;
                }

                if (listOpenAniPlayer != null)
                {
                    // The Finished handler is removed before Stop, so cancelling cannot move focus
                    // into a list that is about to be disposed.
                    listOpenAniPlayer.Finished -= OnListOpenAniFinished;
                    listOpenAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    listOpenAniPlayer.Dispose();
                    listOpenAniPlayer = null;
                }

                if (listCloseAniPlayer != null)
                {
                    // The close player has no handler to detach. It is stopped and cleared before
                    // disposal.
                    listCloseAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    listCloseAniPlayer.Clear();
                    listCloseAniPlayer.Dispose();
                    listCloseAniPlayer = null;
                }
            }
            base.Dispose(type);
        }
    }
}
