/*
 * Holds the title, message and ordered button list for a popup, each button pairing a label with
 * an optional click callback. The list is created by the first AddButton and dropped again by
 * Clear, so ButtonCount and GetButton treat a missing list as empty.
 */
using System;
using System.Collections.Generic;

namespace Com.Quavilor.TV.NotificationApp.Models
{
    public class PopupViewModel
    {
        private string title;
        private string message;
        /// <summary>
        /// Public and may be null; ButtonCount, GetButton and Clear all allow for a null list.
        /// </summary>
        public List<Button> buttons;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }
        

        public void Clear()
        {
            title = null;
            message = null;
            buttons?.Clear();
            // After Clear the next AddButton starts a new list, so old buttons never carry over.
            buttons = null;
        }

        public int ButtonCount
        {
            get
            {
                if (buttons == null)
                {
                    return 0;
                }
                return buttons.Count;
            }
        }


        public void AddButton(string buttonText, Action clickedAction = null)
        {
            if (buttons == null)
            {
                buttons = new List<Button>();
            }
            // A null action is allowed, giving a button that runs nothing when clicked.
            Button addBtn = new Button(buttonText, clickedAction);
            buttons.Add(addBtn);
        }

        public Button GetButton(int index)
        {
            if (buttons == null)
            {
                return null;
            }
            // A negative index passes this check, and the list indexer then throws; the catch
            // below turns that into null.
            if (index >= buttons.Count)
            {
                return null;
            }

            try
            {
                return buttons[index];
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// Small class to manage 
        /// Indivisual Button text and its onclick event
        public class Button
        {
            public string Text
            {
                get;
            }
            public Action ClickAction
            {
                get;
            }

            /// <summary>
            /// Text and action are fixed at construction; a button cannot be changed after
            /// creation.
            /// </summary>
            public Button(string text, Action clickAction)
            {
                Text = text;
                ClickAction = clickAction;
            }
        }
    }
}
