// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a bindable object with a style id (the name markup gives it).
namespace Tizen.NUI.Binding
{
    public abstract class Element : BindableObject
    {
        public string StyleId { get; set; }
    }
}
