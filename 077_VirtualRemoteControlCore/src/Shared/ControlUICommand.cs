/*
 * A plain bag of public, mutable fields that describes one control-UI command. ToString prints
 * every field as comma-separated name=value pairs.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public class ControlUICommand
    {
        public CommandKind kind;

        public ShowReason showReason;

        public CallerKind caller;

        public CategoryKind category;

        public LayoutKind layout;

        public MenuItemId menuItemId;

        public override string ToString()
        {
            return $"kind={kind}, showReason={showReason}, caller={caller}, category={category}, layout={layout}, menuItemId={menuItemId}";
        }

    }
}
