// Stand-in for the TV window library's wind (Tizen.TV.Application.Window.Wind), an extra window: its settings kept, shown or hidden.
namespace Tizen.TV.Application.Window
{
    public class Wind
    {
        private Wind(WindType type)
        {
            Type = type;
        }

        public WindType Type { get; }

        public bool IgnoreRotTransform { get; private set; }

        public string Title { get; private set; }

        public bool Alpha { get; private set; }

        public int ParentBelow { get; private set; }

        public bool Visible { get; private set; }

        public static Wind Instance(WindType type) => new Wind(type);

        public void SetIgnoreRotTransform(bool ignore) => IgnoreRotTransform = ignore;

        public void SetWindTitle(string title) => Title = title;

        public void SetWindAlpha(bool alpha) => Alpha = alpha;

        public void SetWindParentBelow(int windowId) => ParentBelow = windowId;

        public void ShowWind() => Visible = true;

        public void HideWind() => Visible = false;
    }
}
