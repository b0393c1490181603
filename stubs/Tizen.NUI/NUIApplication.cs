// Stand-in for the OS UI toolkit's app (Tizen.NUI.NUIApplication): the app with a window on the headless main loop.
//
// Run(args) is the OS app's (Tizen.Applications.CoreApplication): create, the launch request from the key=value
// arguments, resume, then the main loop. On top of the loop's own commands, standard input gives:
//   a key name (Up, Down, Left, Right, Return, XF86Back, 0..9, XF86RaiseChannel, ...)
//              a press and a release of that key, fed to the window (Window.FeedKey: the release first to the
//              key-detach listeners registered at the press and still; the focused view, its parents, the window; an
//              arrow nothing consumed moves the focus)
//   wait MS    the toolkit's timers and animations run for MS milliseconds of loop time, the clock moving on as the
//              loop runs (a timer set during the wait runs in it when due)
//   hold KEY MS
//              a press of that key, MS milliseconds of loop time as in "wait MS", then its release (a long press, to the
//              key-detach listeners too; a key line's is a short one)
//   touch X Y  a finger put down and lifted at that window point (Window.InterceptTouchEvent, the view there and its
//              parents, the tap detectors)
//   tree       the window's shown views, one a line, indented by depth: type, Name, "text" where the view has one,
//              [file] of an image view's image, and * on the focused view
//   text WORDS while an input's on-screen keyboard is shown (InputMethodContext), the text typed on it; a key name
//              then goes to the keyboard instead of the window (Return: its Done key)
// Pause hides the window and resume shows it again; the window gets the focus from the loop after the resume. The app's
// own hide of its window pauses it, its show resumes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class NUIApplication : CoreUIApplication
    {
        private static readonly Regex keyName = new Regex("^[A-Za-z0-9_]+$");
        private static readonly List<Assembly> assemblies = new List<Assembly>();

        public enum WindowMode
        {
            Default,
            Opaque,
            Transparent,
        }

        public NUIApplication() : this(WindowMode.Default) { }

        /// <summary>The window mode asks the window manager for a see-through window or not; no screen here. The window
        /// manager pauses the app when its window is hidden and resumes it when it is shown, after the work queued.</summary>
        public NUIApplication(WindowMode windowMode)
        {
            GetDefaultWindow().VisibilityChanged += (s, e) => Post(() =>
            {
                if (Current != this) return;
                if (GetDefaultWindow().IsVisible()) DoResume(); else DoPause();
            });
        }

        /// <summary>True when the app's views come from XAML.</summary>
        public static bool IsUsingXaml { get; set; }

        /// <summary>The strings that views show by their string ids.</summary>
        public static ResourceManager MultilingualResourceManager { get; set; }

        /// <summary>The assemblies whose types markup may name.</summary>
        internal static IReadOnlyList<Assembly> RegisteredAssemblies => assemblies;

        public static void RegisterAssembly(Assembly assembly)
        {
            if (assembly != null && !assemblies.Contains(assembly)) assemblies.Add(assembly);
        }

        public static Window GetDefaultWindow() => Window.Instance;

        /// <summary>A view that hears the key presses completed (its KeyDetachedEvent) while it is registered: a key
        /// pressed and released while it is.</summary>
        public void RegisterKeyDetachListener(View view)
        {
            if (view != null && !GetDefaultWindow().KeyDetachListeners.Contains(view)) GetDefaultWindow().KeyDetachListeners.Add(view);
        }

        public void UnregisterKeyDetachListener(View view) => GetDefaultWindow().KeyDetachListeners.Remove(view);

        protected override void OnPause()
        {
            GetDefaultWindow().Hide();
            base.OnPause();
        }

        protected override void OnResume()
        {
            GetDefaultWindow().Show();
            base.OnResume();
            // The window manager focuses the shown window after the app's resume has returned.
            Post(GetDefaultWindow().ReportFocus);
        }

        protected override void OnWait(int milliseconds)
        {
            MainLoopClock.Advance(milliseconds);
        }

        protected override bool OnCommand(string command, string[] arguments)
        {
            if (command == "touch" && arguments.Length == 2
                && float.TryParse(arguments[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(arguments[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                GetDefaultWindow().FeedTouch(x, y);
                return true;
            }
            InputMethodContext keyboard = InputMethodContext.Shown;
            if (command == "text")
            {
                if (keyboard == null) return false;
                keyboard.Type(string.Join(" ", arguments));
                return true;
            }
            if (command == "hold" && arguments.Length == 2 && keyName.IsMatch(arguments[0])
                && int.TryParse(arguments[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int held))
            {
                Window holding = GetDefaultWindow();
                string name = arguments[0];
                holding.FeedKey(MakeKey(name, Key.StateType.Down));
                MainLoopClock.Schedule(held, () => holding.FeedKey(MakeKey(name, Key.StateType.Up)));
                Wait(held);
                return true;
            }
            if (arguments.Length > 0) return false;
            if (keyboard != null && keyName.IsMatch(command) && command != "tree")
            {
                keyboard.Press(command);
                return true;
            }
            if (command == "tree")
            {
                Console.Out.Write(Tree(GetDefaultWindow()));
                Console.Out.Flush();
                return true;
            }
            if (!keyName.IsMatch(command)) return false;
            Window window = GetDefaultWindow();
            window.FeedKey(MakeKey(command, Key.StateType.Down));
            window.FeedKey(MakeKey(command, Key.StateType.Up));
            return true;
        }

        private static Key MakeKey(string name, Key.StateType state)
        {
            return new Key
            {
                KeyPressedName = name,
                LogicalKey = name,
                State = state,
                KeyCode = KeyCodeOf(name),
                Time = (uint)MainLoopClock.Now,
            };
        }

        /// <summary>The digits' key codes (1..9 are 10..18, 0 is 19); other keys have none here (0).</summary>
        private static int KeyCodeOf(string name)
        {
            if (name.Length != 1 || name[0] < '0' || name[0] > '9') return 0;
            return name[0] == '0' ? 19 : name[0] - '1' + 10;
        }

        /// <summary>The window's shown views, one a line, indented two spaces a level.</summary>
        internal static string Tree(Window window)
        {
            var text = new StringBuilder();
            if (!window.IsVisible()) return "";
            View focused = FocusManager.Instance.GetCurrentFocusView();
            foreach (Layer layer in window.Layers)
            {
                if (!layer.Visibility) continue;
                foreach (View child in layer.Children) AppendTree(text, child, 0, focused);
            }
            return text.ToString();
        }

        private static void AppendTree(StringBuilder text, View view, int depth, View focused)
        {
            if (!view.Visibility) return;
            text.Append(' ', depth * 2).Append(view.GetType().Name);
            if (!string.IsNullOrEmpty(view.Name)) text.Append(' ').Append(view.Name);
            PropertyInfo textProperty = Array.Find(view.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance),
                p => p.Name == "Text" && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0);
            if (textProperty != null)
            {
                text.Append(" \"").Append((string)textProperty.GetValue(view) ?? "").Append('"');
            }
            // An image view: the toolkit's ImageView or the UI framework's ImageBox (a view of its own over the native image).
            bool isImage = view is ImageView;
            for (Type type = view.GetType(); type != null && !isImage; type = type.BaseType) isImage = type.Name == "ImageBox";
            PropertyInfo imageProperty = !isImage ? null : Array.Find(view.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance),
                p => p.Name == "ResourceUrl" && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0);
            string image = (string)imageProperty?.GetValue(view);
            if (!string.IsNullOrEmpty(image)) text.Append(" [").Append(global::System.IO.Path.GetFileName(image)).Append(']');
            // A selection of the UI framework (check box, radio button, switch) shows checked or not by its state.
            Type selection = view.GetType();
            while (selection != null && selection.Name != "Selection") selection = selection.BaseType;
            object state = selection?.GetProperty("State")?.GetValue(view);
            if (state != null) text.Append(state.GetType().GetProperty("CurrentState").GetValue(state).ToString().Contains("Checked") ? " (checked)" : " (unchecked)");
            if (view == focused) text.Append(" *");
            text.Append('\n');
            foreach (View child in view.Children) AppendTree(text, child, depth + 1, focused);
        }
    }
}
