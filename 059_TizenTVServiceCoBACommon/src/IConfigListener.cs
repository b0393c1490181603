namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>Told when a watched bool setting changes.</summary>
    public interface IConfigBoolListener
    {
        void OnChange(FSConfigAdapter.BoolKey key, bool changedValue);
    }

    /// <summary>Told when a watched int setting changes.</summary>
    public interface IConfigIntListener
    {
        void OnChange(FSConfigAdapter.IntKey key, int changedValue);
    }

    /// <summary>Told when a watched string setting changes.</summary>
    public interface IConfigStrListener
    {
        void OnChange(FSConfigAdapter.StrKey key, string changedValue);
    }

    /// <summary>Told when a bool setting watched by its store path changes.</summary>
    public interface IAdditionalConfigBoolListener
    {
        void OnChange(string key, bool changedValue);
    }

    /// <summary>Told when an int setting watched by its store path changes.</summary>
    public interface IAdditionalConfigIntListener
    {
        void OnChange(string key, int changedValue);
    }

    /// <summary>Told when a string setting watched by its store path changes.</summary>
    public interface IAdditionalConfigStrListener
    {
        void OnChange(string key, string changedValue);
    }
}
