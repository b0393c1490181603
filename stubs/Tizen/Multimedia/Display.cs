// Stand-in for the OS media display (Tizen.Multimedia.Display): the window a player shows on (nothing is drawn here).
namespace Tizen.Multimedia
{
    public class Display
    {
        /// <summary>The window (a UI toolkit window; this assembly does not know its type).</summary>
        public Display(object window)
        {
            Window = window;
        }

        internal object Window { get; }
    }
}
