/*
 * Builds one focusable list row for a DotNetApp and keeps its labels in sync with the app. The
 * constructor stores the app and wires the focus handlers, then DrawInfo lays out single-line text
 * labels left to right, each column starting where the previous xOffset width ends. The focus
 * handlers switch the row's background and start or stop auto-scroll on labels whose text is wider
 * than their column. UpdateInfo rewrites the labels, colours the row red while an install-related
 * state is in progress, and then stores the new app. The last column is the description or the APK
 * version depending on ComUtils.IsAOTProduct, and every access to those labels repeats that check
 * because the other label is never created.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Applications;

namespace AppInfoViewer
{
    /*
     * View class for generating a row with app information. This is a view class for showing each
     * application and its state by each row.
     */
    public class DotNetAppView : View
    {
        /// <summary>
        /// Column widths in display order; a column's x position is the sum of all earlier widths,
        /// so appVersion starts at 310+170+170 = 650 and the last column at 1560.
        /// </summary>
        private static readonly int[] xOffset =
        {
            310,//appID offset
            170,//Title offset
            170,//RunTitle offset
            150,//appVersion offset
            220,//infoLink offset
            120,//apiVersion offset
            110,//installState offset
            80, //installArea offset
            120,//appType offset
            110,//aotType offset
            200 //description offset
        };
        
        private TextLabel appID;
        private TextLabel Title;
        private TextLabel RunTitle;
        private TextLabel appVersion;
        private TextLabel infoLink;
        private TextLabel apiVersion;
        private TextLabel installState;
        private TextLabel installArea;
        private TextLabel appType;
        private TextLabel aotType;
        private TextLabel description;
        private TextLabel apkVersion;
        private ImageView divLine;

        /// <summary>
        /// The app currently shown; UpdateInfo replaces it only after all labels are written.
        /// </summary>
        public DotNetApp app;

        /*
         * Constructor of DotNetAppView. It generates an item with an app.
         */
        public DotNetAppView(DotNetApp app)
        {
            // SetAttr must run first because DrawInfo reads the app stored there.
            SetAttr(app);
            DrawInfo();
        }

        /* SetAttr : Set attrbutes of DotNetAppView  */
        private void SetAttr(DotNetApp app)
        {
            this.app = app;

            //view
            this.Size2D = new Size2D(ComData.LISTITEM_W, ComData.LISTITEM_H);
            this.Position = new Position(0.0f, 0.0f, 0.0f);
            // The row must be focusable to receive the FocusGained and FocusLost events wired
            // below, which drive highlighting and scrolling.
            this.Focusable = true;

            this.FocusGained += ViewFocusGained;
            this.FocusLost += ViewFocusLost;

            //divLine
            divLine = new ImageView(ComData.ITEM_DIVLINE_IMAGE_PATH)
            {
                Size2D = new Size2D(1000, 2),
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.BottomLeft,
                PivotPoint = Tizen.NUI.PivotPoint.BottomLeft,
                Name = "ItemDivider"
            };
        }

        /* Draw infomation about application for creating the list view's item */
        private void DrawInfo()
        {
            // initPosition accumulates the column widths; all labels share y = 9.
            int initPosition = 0;
            int yPosValue = 9;

            // The first column is shifted right by 5 and narrowed by 5, so it still ends at 310,
            // where Title begins.
            appID = CreateInfoText(app.AppID, xOffset[0] - 5, new Position2D(initPosition + 5, yPosValue));
            initPosition += xOffset[0];

            Title = CreateInfoText(app.Title, xOffset[1], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[1];

            RunTitle = CreateInfoText(app.RunTitle, xOffset[2], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[2];

            // Shows the local version, with the server version in parentheses when one is known.
            appVersion = CreateInfoText(GetAppVersion(app), xOffset[3], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[3];

            infoLink = CreateInfoText(app.InfoLinkVersion, xOffset[4], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[4];

            apiVersion = CreateInfoText(app.ApiVersion, xOffset[5], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[5];

            string installStateText = app.InstallState.ToString();
            // Update candidates that have a background update mode show it after the state, so
            // Downloaded with mode M reads "Downloaded(M)".
            if (app.IsUpdateCandidate && "" != app.BgUpdateMode)
            {
                installStateText += "(" + app.BgUpdateMode + ")";
            }
            installState = CreateInfoText(installStateText, xOffset[6], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[6];

            installArea = CreateInfoText(app.InstallArea, xOffset[7], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[7];

            appType = CreateInfoText(app.AppType.ToString(), xOffset[8], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[8];

            aotType = CreateInfoText(app.AOTType.ToString(), xOffset[9], new Position2D(initPosition, yPosValue));
            initPosition += xOffset[9];

            // Only one of description and apkVersion is created; the other field stays null.
            if (!ComUtils.IsAOTProduct())
            {
                // The last column is 35 narrower than its xOffset entry, which gives 165.
                description = CreateInfoText(app.Description, xOffset[10] - 35, new Position2D(initPosition, yPosValue));
            }
            else
            {
                apkVersion = CreateInfoText(app.ApkVersion, xOffset[10] - 35, new Position2D(initPosition, yPosValue));
            }
        }

        /*
         * Create the instance of TextLabel that belongs to this View Container.
         */
        private TextLabel CreateInfoText(string text, int width, Position2D position)
        {
            // Each label is fixed-width, single-line and transparent, so long text is clipped
            // until EnableScroll turns on auto-scroll.
            TextLabel textLabel = new TextLabel
            {
                PointSize = 20,
                Text = text,
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black,
                SizeWidth = width,
                Position2D = position,
                MultiLine = false,
                LineSpacing = 0,
            };
            // Adding the label to this view makes it a child of the row, positioned relative to
            // the row.
            this.Add(textLabel);

            return textLabel;
        }

        private string GetAppVersion(DotNetApp app)
        {
            // Local "1.0" with server version "1.1@" gives "1.0 (1.1@)"; with no server version,
            // only "1.0" is shown.
            return app.AppVersion + (app.ServerVersion == null ? "" : " (" + app.ServerVersion + ")");
        }

        /*
         * FocusGained event handler of the instances of DotNetAppView for doing auto scrolling action of the items
         * when the items gained their focuses.
         */
        public void ViewFocusGained(System.Object sender, System.EventArgs e)
        {
            // The sender is expected to be the row; a sender that is not a View is ignored.
            View obj = sender as View;

            if (obj == null)
            {
                return;
            }

            // All channels at 255/255 give opaque white as the focus highlight; FocusLost restores
            // transparency.
            obj.BackgroundColor = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 1.0f);

            // Only these labels scroll; RunTitle, infoLink, apiVersion, installArea, appType and
            // aotType stay clipped even when their text is too wide.
            EnableScroll(appID);
            EnableScroll(appVersion);
            EnableScroll(Title);
            EnableScroll(installState);
            if (!ComUtils.IsAOTProduct()) {
                EnableScroll(description);
            }

            else {
                EnableScroll(apkVersion);
            }

        }

        /*
         * FocusLost event handler of the instances of DotNetAppView for terminating auto scrolling action of the items
         * when the items lost their focuses.
         */
        public void ViewFocusLost(System.Object sender, System.EventArgs e)
        {
            View obj = sender as View;
            if (obj == null)
            {
                return;
            }

            obj.BackgroundColor = Color.Transparent;

            // Terminates the item's auto-scroll.
            DisableScroll(appID);
            DisableScroll(appVersion);
            DisableScroll(Title);
            DisableScroll(installState);
            if (!ComUtils.IsAOTProduct()) {
                DisableScroll(description);
            }

            else {
                DisableScroll(apkVersion);
            }

        }

        /*
         * Enable autoscrolling of the textlabel of view item.
         */
        private void EnableScroll(TextLabel text)
        {
            // Scrolling starts only when the label is narrower than the text's natural width; a
            // loop count of 0 keeps it scrolling until it is disabled.
            if (text.SizeWidth < text.NaturalSize2D.Width)
            {
                text.EnableAutoScroll = true;
                text.AutoScrollLoopCount = 0;
            }
        }

        /*
         * Disable autoscrolling of the textlabel of view item.
         */
        private void DisableScroll(TextLabel text)
        {
            // Uses the same width test as EnableScroll, so only labels that could have started
            // scrolling are stopped; Immediate stops them without finishing the current loop.
            if (text.SizeWidth < text.NaturalSize2D.Width)
            {
                text.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                text.EnableAutoScroll = false;
            }
        }

        /*
         * Setter to update the values in List View when there's a change with the app data.
         */
        public void UpdateInfo(DotNetApp newInfo)
        {
            // A null app leaves the row unchanged and is only logged.
            if (newInfo == null)
            {
                Tizen.Log.Info("AppInfoViewer", "UpdateInfo - info is null");
                return;
            }

            appID.Text = newInfo.AppID;
            Title.Text = newInfo.Title;
            RunTitle.Text = newInfo.RunTitle;
            appVersion.Text = GetAppVersion(newInfo);
            infoLink.Text = newInfo.InfoLinkVersion;
            apiVersion.Text = newInfo.ApiVersion;
            string state = newInfo.InstallState.ToString();
            installState.Text = state;
            // The enum name text is compared against in-progress state names; any of them turns
            // the whole row red, and every other state turns it black.
            if ("Installing" == installState.Text || "Uninstalling" == installState.Text
                || "Download" == installState.Text || "Downloaded" == installState.Text
                || "Downloading" == installState.Text || "PreUpdate" == installState.Text)
            {
                appID.TextColor = Color.Red;
                Title.TextColor = Color.Red;
                RunTitle.TextColor = Color.Red;
                appVersion.TextColor = Color.Red;
                infoLink.TextColor = Color.Red;
                apiVersion.TextColor = Color.Red;
                installState.TextColor = Color.Red;
                installArea.TextColor = Color.Red;
                appType.TextColor = Color.Red;
                aotType.TextColor = Color.Red;

                if (!ComUtils.IsAOTProduct()) {
                    description.TextColor = Color.Red;
                }

                else {
                    apkVersion.TextColor = Color.Red;
                }
            }
            else
            {
                appID.TextColor = Color.Black;
                Title.TextColor = Color.Black;
                RunTitle.TextColor = Color.Black;
                appVersion.TextColor = Color.Black;
                infoLink.TextColor = Color.Black;
                apiVersion.TextColor = Color.Black;
                installState.TextColor = Color.Black;
                installArea.TextColor = Color.Black;
                appType.TextColor = Color.Black;
                aotType.TextColor = Color.Black;

                if (!ComUtils.IsAOTProduct()) {
                    description.TextColor = Color.Black;
                }
                else {
                    apkVersion.TextColor = Color.Black;
                }
                // Settled states clear Progress on the app itself, so a later update shows no
                // stale progress bracket.
                newInfo.Progress = "";
            }

            // Candidates get the progress in brackets and then the update mode in parentheses, so
            // Downloading with progress P and mode M reads "Downloading[P](M)"; blank or
            // whitespace parts are left out.
            if (newInfo.IsUpdateCandidate)
            {
                if (!string.IsNullOrWhiteSpace(newInfo.Progress))
                {
                    state = state + "[" + newInfo.Progress + "]";
                }
                if (!string.IsNullOrWhiteSpace(newInfo.BgUpdateMode))
                {
                    state = state + "(" + newInfo.BgUpdateMode + ")";
                }

                installState.Text = state;
            }

            installArea.Text = newInfo.InstallArea;
            appType.Text = newInfo.AppType;
            aotType.Text = newInfo.AOTType.ToString();

            if(!ComUtils.IsAOTProduct()) {
                description.Text = newInfo.Description;
            }
            else {
                apkVersion.Text = newInfo.ApkVersion;
            }


            // The new app is stored last, after all labels reflect it.
            app = newInfo;
        }
    }
}
