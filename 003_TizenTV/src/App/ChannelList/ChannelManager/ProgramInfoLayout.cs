using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The programme info area of a main layout (in no file; written from its callers): the info area the layout
    /// manager keeps in the layout's programme info area (child 0 the plain one, child 1 the one with the channel type
    /// logo), its elements found in their order there: the title, the progress bar, the time text, the logo
    /// (the virtual icon, before the title) and the row of programme icons; the description is the layout's.
    /// </summary>
    internal abstract class ProgramInfoLayoutBase : IProgramInfoLayout
    {
        public Layout InfoAreaLayout { get; private set; }
        public TextBox ProgramTitle { get; private set; }
        public TextBox ProgramDescription { get; private set; }
        public TextBox ProgramInfoArea { get; private set; }
        public ImageBox ImageBoxVirtualIcon { get; private set; }
        public List<ImageBox> Icons { get; } = new List<ImageBox>();
        public int NumberOfIcons => Icons.Count;
        public ProgressBarWide ProgressBar { get; private set; }

        protected abstract TextBox GetDescription(IChannelManagerLayout layout);

        public bool SetLayout(IChannelManagerLayout layout)
        {
            if (layout == null)
            {
                Logger.Debug("Layout is null");
                return false;
            }
            ProgramDescription = GetDescription(layout);
            return Bind(layout, 0);
        }

        public void UpdateProgramInfoArea(IChannelManagerLayout layout, uint variant)
        {
            Bind(layout, variant);
        }

        private bool Bind(IChannelManagerLayout layout, uint index)
        {
            Layout area = layout.ProgramInfoAreaLayout;
            if (area == null || area.ChildCount <= index || !(area.GetChildAt(index) is Layout infoArea))
            {
                Logger.Debug($"no info area {index}");
                return false;
            }
            InfoAreaLayout = infoArea;
            ProgramTitle = null;
            ProgramInfoArea = null;
            ImageBoxVirtualIcon = null;
            ProgressBar = null;
            Icons.Clear();
            Collect(infoArea);
            return ProgramTitle != null;
        }

        private void Collect(View view)
        {
            for (uint i = 0; i < view.ChildCount; i++)
            {
                View child = view.GetChildAt(i);
                switch (child)
                {
                    case ProgressBarWide progressBar:
                        ProgressBar ??= progressBar;
                        continue;
                    case TextBox textBox:
                        if (ProgramTitle == null)
                        {
                            ProgramTitle = textBox;
                        }
                        else
                        {
                            ProgramInfoArea ??= textBox;
                        }
                        continue;
                    case ImageBox imageBox:
                        if (ProgramTitle == null && ImageBoxVirtualIcon == null)
                        {
                            ImageBoxVirtualIcon = imageBox;
                        }
                        else
                        {
                            Icons.Add(imageBox);
                        }
                        continue;
                }
                Collect(child);
            }
        }
    }

    /// <summary>The landscape layout's programme info area.</summary>
    internal class ProgramInfoHLayout : ProgramInfoLayoutBase
    {
        protected override TextBox GetDescription(IChannelManagerLayout layout)
        {
            return (layout as MainChannelManagerLayout)?.ProgramDescription;
        }
    }

    /// <summary>The portrait layout's programme info area.</summary>
    internal class ProgramInfoPLayout : ProgramInfoLayoutBase
    {
        protected override TextBox GetDescription(IChannelManagerLayout layout)
        {
            return (layout as PortraitChannelManagerLayout)?.ProgramDescription;
        }
    }
}
