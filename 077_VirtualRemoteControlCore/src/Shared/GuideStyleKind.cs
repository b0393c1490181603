/*
 * Guide styles: None 0, Big 1, Small 2. The default value is None.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum GuideStyleKind
    {
        None,
        Big,
        Small,
    }
}
