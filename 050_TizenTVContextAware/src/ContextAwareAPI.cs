/*
 * Gives the settings side one shared object. Its methods forward straight to
 * ContextAwareImpl.Instance and return its bool unchanged, with no state or checks of their own.
 */
namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// The context-aware service for the settings: start and stop, and the menu item the user selected.
    /// </summary>
    public interface IContextAwareAPI
    {
        bool IntializeService();

        bool FinalizeService();

        bool WriteSelectedItem(string inputJson);
    }

    public class ContextAwareAPI : IContextAwareAPI
    {
        private static ContextAwareAPI instance;

        private ContextAwareAPI()
        {
        }

        public static IContextAwareAPI GetInstance()
        {
            // The first call creates the object and every later call returns it. With the
            // constructor private, this is the only way to obtain one.
            if (instance == null)
            {
                instance = new ContextAwareAPI();
            }
            return instance;
        }

        public bool IntializeService()
        {
            return ContextAwareImpl.Instance.InitService();
        }

        public bool FinalizeService()
        {
            return ContextAwareImpl.Instance.FiniService();
        }

        public bool WriteSelectedItem(string inputJson)
        {
            return ContextAwareImpl.Instance.WriteSelectedItem(inputJson);
        }
    }
}
