using System;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// A value read from its getter and kept for a time; read again once the time has passed
    /// </summary>
    public class TimeLimitedValue<T>
    {
        private readonly Func<T> getter;
        private readonly TimeSpan lifeTime;
        private T value;
        private DateTime readAt = DateTime.MinValue;

        public TimeLimitedValue(Func<T> getter, TimeSpan lifeTime)
        {
            this.getter = getter;
            this.lifeTime = lifeTime;
        }

        public T Value
        {
            get
            {
                if (DateTime.Now - readAt > lifeTime)
                {
                    value = getter();
                    readAt = DateTime.Now;
                }
                return value;
            }
        }

        public static implicit operator T(TimeLimitedValue<T> v)
        {
            return v.Value;
        }
    }
}
