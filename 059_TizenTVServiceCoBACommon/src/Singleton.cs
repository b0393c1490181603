using System;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// One instance of T per process, made on first use; T may keep its constructor private or protected.
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance => instance.Value;

        public static T GetInstance()
        {
            return instance.Value;
        }
    }
}
