/*
 * Contract with Init and UnInit calls and a read-only DisabledText.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public interface ITTSLogic
    {
        void Init();
        void UnInit();
        string DisabledText
        {
            get;
        }
    }
}
