// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a template that makes a new view (its content) each time it is asked.
using System;

namespace Tizen.NUI.Binding
{
    public class DataTemplate : IDataTemplate
    {
        public DataTemplate() { }

        public DataTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        public DataTemplate(Type type)
        {
            LoadTemplate = () => Activator.CreateInstance(type);
        }

        public Func<object> LoadTemplate { get; set; }

        /// <summary>A new content made by the template; null when it has nothing to make it from.</summary>
        public object CreateContent() => LoadTemplate?.Invoke();
    }
}
