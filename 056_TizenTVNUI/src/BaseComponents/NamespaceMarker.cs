namespace Tizen.TV.NUI.BaseComponents
{
    /// <summary>The namespace, which the widgets name in a using directive but take nothing from.</summary>
    internal static class NamespaceMarker
    {
    }
}
