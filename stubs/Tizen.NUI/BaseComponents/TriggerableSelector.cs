// Stand-in for the OS UI toolkit (Tizen.NUI): a selector a view keeps for one of its properties, setting the property with its value.
using System;

namespace Tizen.NUI.BaseComponents
{
    internal class TriggerableSelector<T>
    {
        private readonly Action<T> setter;
        private Selector<T> selector;

        public TriggerableSelector(View view, Selector<T> selector, Action<T> setter, bool throwAway = false)
        {
            this.setter = setter;
            Update(view, selector);
        }

        public TriggerableSelector(View view, Action<T> setter, bool throwAway = false)
        {
            this.setter = setter;
        }

        /// <summary>Keeps a new selector and sets its value on the property.</summary>
        public void Update(View view, Selector<T> selector, bool notify = true)
        {
            this.selector = selector;
            if (selector != null)
            {
                setter?.Invoke(selector.All);
            }
        }

        /// <summary>Sets a plain value on the property.</summary>
        public void Update(View view, T value)
        {
            selector = null;
            setter?.Invoke(value);
        }

        public void Reset(View view)
        {
            selector = null;
        }

        /// <summary>The selector kept (null after a plain value or a reset).</summary>
        public Selector<T> Get() => selector;
    }
}
