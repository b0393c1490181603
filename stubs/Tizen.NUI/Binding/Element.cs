// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a bindable object with a style id (the name markup gives it) and
// the resources its markup keeps.
namespace Tizen.NUI.Binding
{
    public abstract class Element : BindableObject
    {
        private ResourceDictionary xamlResources;

        public string StyleId { get; set; }

        /// <summary>The resources (templates, values) kept under their keys; empty until some are set.</summary>
        public ResourceDictionary XamlResources
        {
            get => xamlResources ??= new ResourceDictionary();
            set => xamlResources = value;
        }
    }
}
