using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    /// <summary>
    /// Base for a preview-panel form. The type argument is the generated frame class; SetLayout
    /// reuses an instance of it found among the container's children or creates one, then hands it
    /// to the subclass to fill in.
    /// </summary>
    internal abstract class PIGInfoLayout<PIGInfoLayoutType> : IPIGInfoLayout
        where PIGInfoLayoutType : Layout, new()
    {
        /// <summary>
        /// Set only by SetLayout, so it stays null until SetLayout has found or created the frame.
        /// </summary>
        protected Layout _pigInfoLayout = null;
        /// <summary>
        /// Channel number of current channel.
        /// </summary>
        protected TextBox _channelNumber = null;
        /// <summary>
        /// Channel name of current channel.
        /// </summary>
        protected TextBox _channelName = null;

        /// <summary>
        /// Channel's Program name of current channel.
        /// </summary>
        protected TextBox _programName = null;

        /// <summary>
        /// Channel Icon of current channel.
        /// </summary>
        protected ImageBox _channelIcon = null;

        /// <summary>
        /// Lock Icon of current channel.
        /// </summary>
        protected ImageBox _lockIcon = null;

        protected MediaComponent _mediaComponent = null;

        /// <summary>
        /// create actual PIG widgets and add at PIG layout container
        /// </summary>
        ///
        /// <remarks>
        /// This code composes PIG widget that prism does not provide.
        /// </remarks>
        /// <returns> true on success </returns>
        protected abstract bool t_SetupLayout(PIGInfoLayoutType pigLayout);

        /// <summary>
        /// Null until SetLayout has run.
        /// </summary>
        public Layout GetLayout()
        {
            return _pigInfoLayout;
        }

        /// <summary>
        /// Name of the frame type argument, so each subclass reports a different name.
        /// </summary>
        public string GetLayoutName()
        {
            return typeof(PIGInfoLayoutType).Name;
        }

        /// <summary>
        /// Channel number of current channel.
        /// </summary>
        public TextBox ChannelNumber
        {
            get
            {
                return _channelNumber;
            }
        }

        /// <summary>
        /// Channel name of current channel.
        /// </summary>
        public TextBox ChannelName
        {
            get
            {
                return _channelName;
            }
        }


        /// <summary>
        /// Channel's Program name of current channel.
        /// </summary>
        public TextBox ProgramName
        {
            get
            {
                return _programName;
            }
        }

        /// <summary>
        /// channel icon of current channel
        /// </summary>
        public ImageBox ChannelIcon
        {
            get
            {
                return _channelIcon;
            }
        }

        /// <summary>
        /// lock icon of current channel
        /// </summary>
        public ImageBox LockIcon
        {
            get
            {
                return _lockIcon;
            }
        }

        public MediaComponent MediaComponent
        {
            get
            {
                return _mediaComponent;
            }
        }


        /// <summary>
        /// Set layout for PIG information layout
        /// </summary>
        /// <remarks>
        /// add PIG widget at given layout container
        /// </remarks>
        /// <param name="layout"> layout container for PIG widget </param>
        public bool SetLayout(Layout layout)
        {
            // Null container: nothing is added and the panel stays unset.
            if (layout == null)
            {
                Logger.Debug("Layout is null");
                return false;
            }

            Logger.Debug("");

            uint childNum = layout.ChildCount;

            uint index = 0;

            PIGInfoLayoutType myLayout = null;

            // Only direct children are searched and the first match wins, so calling SetLayout
            // again on the same container reuses that frame instead of adding a second one.
            for (; index < childNum; index++)
            {
                if (layout.GetChildAt(index) is PIGInfoLayoutType)
                {
                    myLayout = layout.GetChildAt(index) as PIGInfoLayoutType;
                    break;
                }
            }

            //if can't find, add a new one
            if (myLayout == null)
            {
                myLayout = new PIGInfoLayoutType();
                layout.Add(myLayout);
            }

            // Stored before t_SetupLayout runs because both subclasses return false when this
            // field is null.
            this._pigInfoLayout = myLayout;

            //add widgets

            return t_SetupLayout(myLayout);
        }
    }

    /// <summary>
    /// Normal-program form: uses the media component that the frame already contains.
    /// </summary>
    internal class PIGInfoPortraitProgramLayout  : PIGInfoLayout<Prism.CHANNEL.PIG_Program2_sero_L_Frame_C9BB4B10>
    {
        protected override bool t_SetupLayout(Prism.CHANNEL.PIG_Program2_sero_L_Frame_C9BB4B10 pigLayout)
        {
            if(_pigInfoLayout != null)
            {
                Logger.Debug("");
                // Hover, tap and touch input is turned off on the media component, so pointer
                // input does not act on the preview.
                this._mediaComponent = pigLayout._componentC_Media_01_0810FA5E;
                ((Tizen.TV.FLUX.Component.Component)_mediaComponent).InputEnabler["Hover"] = false;
                ((Tizen.TV.FLUX.Component.Component)_mediaComponent).InputEnabler["Tap"] = false;
                ((Tizen.TV.FLUX.Component.Component)_mediaComponent).InputEnabler["Touch"] = false;
                // The frame starts hidden; code outside this class has to show it.
                pigLayout.Hide();
                Logger.Debug("SetLayout success");
                return true;
            }
            Logger.Debug("Can't set layout");
            return false;
        }
    }

    /// <summary>
    /// Locked-channel form: adds a lock icon into the frame's horizontal flex container and leaves
    /// the media component null.
    /// </summary>
    internal class PIGInfoPortraitLockedLayout  : PIGInfoLayout<Prism.CHANNEL.PIG_Program3_sero_L_Frame_650C5D3E>
    {
        protected override bool t_SetupLayout(Prism.CHANNEL.PIG_Program3_sero_L_Frame_650C5D3E pigLayout)
        {
            if (_pigInfoLayout != null)
            {
                Logger.Debug("");
                pigLayout.Hide();
                // A frame reused from the container already holds the lock icon of an earlier SetLayout.
                this._lockIcon = pigLayout._componentL_FlexH_848136D6.GetChildAt(0) as ImageBox;
                if (this._lockIcon == null)
                {
                    // Centred on both axes, since pivot point and parent origin are both Center
                    // and the offset is zero.
                    this._lockIcon = new ImageBox
                    {
                        UnitSize = new UnitSize(6,6),
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0)
                    };

                    pigLayout._componentL_FlexH_848136D6.Add(this._lockIcon);
                }

                Logger.Debug("SetLayout success");
                return true;
            }
            Logger.Debug("Can't set layout");
            return false;
        }
    }
}
