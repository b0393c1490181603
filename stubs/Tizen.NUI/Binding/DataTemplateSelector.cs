// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a template that picks, for each item, the template that makes its view.
namespace Tizen.NUI.Binding
{
    public abstract class DataTemplateSelector : DataTemplate
    {
        protected DataTemplateSelector() { }

        /// <summary>The template the selector picks for the item shown in the container.</summary>
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            DataTemplate template = OnSelectTemplate(item, container);
            return template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }
}
