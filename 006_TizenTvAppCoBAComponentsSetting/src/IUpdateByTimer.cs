namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>What CompSetting's show timer updates when it fires; true keeps the timer running.</summary>
    public interface IUpdateByTimer
    {
        bool UpdateByTimer();
    }
}
