using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;

namespace AppInfoViewer
{
    /*
     * The main screen: the title area, then the list area with a row (DotNetAppView) for each installed .NET
     * package, ordered by its id.
     */
    internal class PanelView : View
    {
        private static readonly string APP_TYPE_DOTNET = "dotnet";

        private TextLabel titleLabel;
        private View listArea;

        internal List<DotNetApp> AppList { get; } = new List<DotNetApp>();

        internal List<DotNetAppView> ItemList { get; } = new List<DotNetAppView>();

        public PanelView()
        {
            Name = "PanelView";
            Size2D = new Size2D(ComData.SCREEN_W, ComData.SCREEN_H);
            Focusable = true;

            titleLabel = new TextLabel
            {
                Name = "TitleArea",
                Text = ComDef.APPLICATION_ID,
                PointSize = 24,
                TextColor = Color.Black,
                Size2D = new Size2D(ComData.TITLEAREA_W, ComData.TITLEAREA_H),
            };
            Add(titleLabel);

            listArea = new View
            {
                Name = "ListArea",
                Size2D = new Size2D(ComData.LISTAREA_W, ComData.LISTAREA_H),
                Position2D = new Position2D(0, ComData.TITLEAREA_H + ComData.INFOAREA_H),
            };
            Add(listArea);

            LoadAppList();
            FocusGained += (sender, e) =>
            {
                // The focus goes on to the first row, where the remote's keys move it along the list.
                if (ItemList.Count > 0)
                {
                    FocusManager.Instance.SetCurrentFocusView(ItemList[0]);
                }
            };
        }

        /* The installed packages whose app is a .NET app, one row each. */
        private void LoadAppList()
        {
            foreach (Package package in PackageManager.GetPackages())
            {
                foreach (ApplicationInfo info in package.GetApplications())
                {
                    if (info.ApplicationType != null && info.ApplicationType.StartsWith(APP_TYPE_DOTNET))
                    {
                        AppList.Add(new DotNetApp(package));
                    }
                    break;
                }
            }
            AppList.Sort((x, y) => string.CompareOrdinal(x.AppID, y.AppID));

            int y = 0;
            DotNetAppView previous = null;
            foreach (DotNetApp app in AppList)
            {
                DotNetAppView item = new DotNetAppView(app) { Position2D = new Position2D(0, y) };
                y += ComData.LISTITEM_H;
                if (previous != null)
                {
                    previous.DownFocusableView = item;
                    item.UpFocusableView = previous;
                }
                previous = item;
                listArea.Add(item);
                ItemList.Add(item);
            }
        }

        /* The panel fades in when it first appears. */
        public void PlayAppearAni()
        {
            Opacity = 0.0f;
            Animation animation = new Animation(300);
            animation.AnimateTo(this, "Opacity", 1.0f);
            animation.Play();
        }
    }
}
