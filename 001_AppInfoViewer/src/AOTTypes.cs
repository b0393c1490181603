namespace AppInfoViewer
{
    /// <summary>How an app's assemblies are compiled ahead of time: not at all, fully, or dynamically.</summary>
    public enum AOTTypes
    {
        None,
        Full,
        Dynamic
    }
}
