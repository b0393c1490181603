// Stand-in for the OS application base (Tizen.Applications.Application): the running app and its information.
namespace Tizen.Applications
{
    public abstract class Application
    {
        /// <summary>The application that runs in this process: the last one made, null before any.</summary>
        public static Application Current { get; private set; }

        protected Application()
        {
            Current = this;
        }

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
    }
}
