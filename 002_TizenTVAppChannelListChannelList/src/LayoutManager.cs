/*
 * Builds the channel list screen lazily, on the first read of MainLayout, and picks the landscape
 * or portrait class from Config.IsPortrait() at that moment. Every other method goes through
 * MainLayout, so calling any of them when no screen exists builds one first. The floating marks
 * are child layouts added to a tile component. The screen supplies how each mark is built and
 * found; these methods add and lay out a mark, update it, or remove and dispose it, so repeated
 * calls with the same flag add no second copy.
 */
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    /// <summary>
    /// Holds the channel list's screen for the window's orientation (landscape MainChannelListLayout, portrait
    /// PortraitChannelListLayout) and puts the floating marks (channel number, check mark, icon shadow) over its tiles.
    /// </summary>
    public class LayoutManager
    {
        /// <summary>
        /// Null until the first MainLayout read and again after Dispose. The orientation is fixed
        /// when the screen is built, so a later orientation change has no effect until Dispose
        /// clears this field.
        /// </summary>
        private IChannelListLayout channelListLayout = null;

        /// <summary>
        /// The screen; the first access builds it for the window's current orientation.
        /// </summary>
        public IChannelListLayout MainLayout
        {
            get
            {
                if (channelListLayout == null)
                {
                    SetMainLayout(Config.IsPortrait());
                }
                return channelListLayout;
            }
        }

        public LayoutManager()
        {
            Logger.Debug("");
        }

        internal void Dispose()
        {
            Logger.Debug("");
            // The null check makes a second Dispose, or one before any screen was built, do
            // nothing. Clearing the field lets the next MainLayout read build a fresh screen.
            if (channelListLayout != null)
            {
                channelListLayout.CallDispose();
                channelListLayout = null;
            }
        }

        private void SetMainLayout(bool portrait)
        {
            Logger.Debug($"portrait={portrait}");
            // false builds the landscape class on the window's default layer; true builds the
            // portrait class, which also receives this manager.
            if (!portrait)
            {
                Logger.Performance("[BEGIN] new MainChannelListLayout");
                channelListLayout = new MainChannelListLayout(Window.Instance.GetDefaultLayer());
                Logger.Performance("[END] new MainChannelListLayout");
            }
            else
            {
                Logger.Performance("[BEGIN] new PortraitChannelListLayout");
                channelListLayout = new PortraitChannelListLayout(Window.Instance.GetDefaultLayer(), this);
                Logger.Performance("[END] new PortraitChannelListLayout");
            }
            // Set after either branch, so both orientations get the same category header text; it
            // runs once per build, not on every MainLayout read.
            channelListLayout.CategoryHeader.Text = ChannelListTextResources.TextResources.Resources.SID_CATEGORY;
        }

        public void SetCategoryVisibility(bool visible)
        {
            Logger.Debug($"visible={visible}");
            if (visible)
            {
                MainLayout.CategoryList.Show();
            }
            else
            {
                MainLayout.CategoryList.Hide();
            }
        }

        public void SetFavoriteVisibility(bool visible)
        {
            Logger.Debug($"visible={visible}");
            if (visible)
            {
                MainLayout.FavoriteFrame.Show();
            }
            else
            {
                MainLayout.FavoriteFrame.Hide();
            }
        }

        /// <summary>
        /// Shows the number in the tile's floating text box (made on first use), or removes the box.
        /// </summary>
        public void SetFloatingChannelNumber(CLViewType clViewType, Tizen.TV.FLUX.Component.Component parent, bool visible, string number)
        {
            Logger.Debug($"visible={visible} clViewType={clViewType}");
            // Unlike the check mark and the shadow, the box is found by the screen's own lookup
            // under the parent, not by a class name through SetFloating.
            var layout = MainLayout.GetFloatingTextBox(clViewType, parent);
            if (visible)
            {
                // An existing box is reused and only its text changes. A new box is added to the
                // tile and laid out first. If the screen cannot create one for this view type, the
                // number is not shown.
                if (layout == null)
                {
                    layout = MainLayout.CreateFloatingTextBox(clViewType, parent);
                    if (layout == null)
                    {
                        return;
                    }
                    parent.Add(layout);
                    layout.UpdateLayout();
                }
                // The number goes to the first TextBox child; a box without one is left as it is,
                // with no error.
                if (layout.Children.FirstOrDefault(c => c is TextBox) is TextBox textBox)
                {
                    textBox.Text = number;
                }
            }
            else if (layout != null)
            {
                // The box is taken off the tile before it is disposed. Hiding when no box exists
                // does nothing.
                parent.Remove(layout);
                layout.Dispose();
            }
        }

        /// <summary>
        /// Adds the tile's floating check mark when it is selected, removes it otherwise.
        /// </summary>
        public void SetSelectedIconOnOff(CLViewType clViewType, Tizen.TV.FLUX.Component.Component parent, bool selected)
        {
            Logger.Debug($"selected={selected} clViewType={clViewType}");
            SetFloating(parent, MainLayout.GetFloatingCheckBoxClassName(clViewType), selected, () => MainLayout.CreateFloatingCheckBox(clViewType));
        }

        /// <summary>
        /// Adds the shadow under the tile's main icon (round for a real channel's logo) when visible, removes it otherwise.
        /// </summary>
        public void SetMainIconShadow(CLViewType clViewType, Tizen.TV.FLUX.Component.Component parent, bool isRealChannel, bool visible)
        {
            Logger.Debug($"visible={visible} clViewType={clViewType}");
            SetFloating(parent, MainLayout.GetFloatingShadowClassName(clViewType, isRealChannel), visible, () => MainLayout.CreateFloatingShadow(clViewType, isRealChannel));
        }

        private static void SetFloating(Tizen.TV.FLUX.Component.Component parent, string name, bool visible, global::System.Func<Layout> create)
        {
            // A null class name skips the lookup, so every show call runs create() again and a
            // hide call does nothing. With a name, selected=true twice adds one check mark,
            // because the second call finds the first by name.
            var layout = (name != null) ? parent.FindChildByName(name) as Layout : null;
            if (visible && layout == null)
            {
                layout = create();
                // create() may return null, and then nothing is added.
                if (layout != null)
                {
                    parent.Add(layout);
                    layout.UpdateLayout();
                }
            }
            else if (!visible && layout != null)
            {
                parent.Remove(layout);
                layout.Dispose();
            }
        }
    }
}
