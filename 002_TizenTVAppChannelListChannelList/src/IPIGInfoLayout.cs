using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    /// <summary>
    /// A preview (PIG) panel form put in a container of the portrait screen: its frame, lock icon and media component.
    /// </summary>
    public interface IPIGInfoLayout
    {
        /// <summary>
        /// Finds or adds the form's frame in the container; true when its widgets are set up.
        /// </summary>
        bool SetLayout(Layout layout);

        Layout GetLayout();

        ImageBox LockIcon { get; }

        MediaComponent MediaComponent { get; }
    }
}
