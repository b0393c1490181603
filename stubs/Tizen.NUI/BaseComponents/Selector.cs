// Stand-in for the OS UI toolkit (Tizen.NUI): a value chosen by a view's state, a plain value for every state here.
using System;

namespace Tizen.NUI.BaseComponents
{
    public class Selector<T>
    {
        public Selector()
        {
        }

        public Selector(T value)
        {
            All = value;
        }

        private T all;

        /// <summary>The value in every state.</summary>
        public T All
        {
            get => all;
            set { all = value; HasAllValue = true; }
        }

        private bool HasAllValue { get; set; }

        /// <summary>True once a value for every state was set.</summary>
        public bool HasAll() => HasAllValue;
    }
}
