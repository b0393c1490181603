namespace AppInfoViewer
{
    /// <summary>An app's install state in the table (the order the install-state comparers sort by).</summary>
    public enum InstallStates
    {
        Unknown,
        Installed,
        Installing,
        Uninstalling,
        Downloaded,
        BGInstalled
    }
}
