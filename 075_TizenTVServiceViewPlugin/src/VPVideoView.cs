/*
 * Draws a home-screen video preview tile that plays the live broadcast inside a MediaComponent
 * while focused and shows a thumbnail with title and subtitle text otherwise. Create and Update
 * both pass the entity into UpdateView. UpdateView reads the JSON extension, resolves icons,
 * rebuilds the text layout and then decides between HideMedia and ShowMedia. Focus callbacks,
 * SetMediaControl, config-change callbacks and the VideoPositionChange command later adjust the
 * same instance flags (isSetMedia, isRecent, isLock, audioOnly) and mute or unmute audio and video
 * through the shared TVServiceController. The progress bar widgets are static, so every tile of
 * this class shares them.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

using Tizen.NUI.Text;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using BPI = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.TV.Service.ViewPlugin
{
    using Log = Tizen.TV.Service.CoBA.Common.FSLogger;
    /// <summary>
    /// Preview tile that attaches the TV window's video view to its MediaComponent when playback is
    /// allowed and overlays text whose visibility depends on focus and display-mode strings from
    /// the entity extension.
    /// </summary>
    class VPVideoView : VPFlexibleViewBase, IConfigStrListener, IHandleService
    {
        public static readonly string CLASS_ID = "VideoPreview";

        public static readonly string DOXYGEN = "This ViewPlugin is used to display current broadcast.";

        /// <summary>
        /// Counter shared by all instances and bumped in each constructor, so every instance gets
        /// its own log label, such as "1", "2" and so on.
        /// </summary>
        private static int baseLabel = 0;
        /// <summary>
        /// Per-instance tag copied from baseLabel and used as the "[%s1]" prefix in log lines and
        /// CheckTime names.
        /// </summary>
        protected string label;

        /// <summary>
        /// Static, so one progress bar and one ProgressBarData are shared across all tiles;
        /// ProgressBarVisibility does nothing while progressBar is null.
        /// </summary>
        protected static ProgressBarStack progressBar = null;
        protected static ProgressBarData progressData = null;

        private string Id;

        /// <summary>
        /// Hidden single-line text box added directly to the FluxView; UpdateView keeps its Text
        /// equal to the current title even when no visible title box exists.
        /// </summary>
        private TextBox titleForVI = null;

        private Layout textLayout;
        private TextBox titleTextBox;
        private TextBox subTitle1TextBox;
        private TextBox subTitle2TextBox;
        private Layout subtitle1Layout;
        private Layout channelLockSubtitleLayout;
        private TextBox channelNameTextBox;
        private TextBox channelNumberTextBox;

        /// <summary>
        /// Title text computed by UpdateTextArea; UpdateResource, WakeupByChannelKey and
        /// TextTileVisibility write it back into titleTextBox. OnChange and ClearTitle reset it.
        /// </summary>
        private string titleStr = null;
        /// <summary>
        /// Display-mode strings compared against "AlwaysOn" and "UnfocusedOnly"; null means the
        /// matching text is not shown.
        /// </summary>
        private string titleShowAttribute;
        private string subtitleShowAttribute;
        /// <summary>
        /// The tile counts as focused when it has real focus or when it is the current auto-play
        /// tab, even without real focus.
        /// </summary>
        protected bool IsFocused { get { return Focused || CurFocusType == FocusType.AutoPlayTab; } }
        /// <summary>
        /// Non-null when the source state supplies an error text; it then replaces the title and
        /// changes alignment and styling.
        /// </summary>
        private string errorMsg = null;
        /// <summary>
        /// Single-shot refresh of the progress data, created on first focus and restarted on each
        /// later focus.
        /// </summary>
        private Timer progressUpdateTimer = null;
        /// <summary>
        /// Restores automatic video geometry updates one second after DisableGeometryUpdate, for
        /// recent tiles.
        /// </summary>
        private Timer enableGeometryTimer = null;

        protected VideoViewExtension extension = null;

        protected MediaComponent media = null;
        private string unfocusedIcon = null;
        /// <summary>
        /// Lock and audio-only flags: a locked tile never shows video, and audioOnly records that
        /// sound was unmuted without attaching video, so HideMedia knows to mute audio again.
        /// </summary>
        private bool isLock = false;
        private bool audioOnly = false;
        /// <summary>
        /// Set when a setMedia control arrives and cleared on clearMedia or unfocus; video is shown
        /// only while this is true.
        /// </summary>
        protected bool isSetMedia = false;
        /// <summary>
        /// Copied from the extension on every UpdateTextArea; it changes text styling, thumbnail
        /// hiding, geometry handling and command registration.
        /// </summary>
        protected bool isRecent = false;
        protected bool isAtsc30 = false;
        protected bool isPC144 = false;
        /// <summary>
        /// True only when a TV Plus text exists, the title is empty and the last service is
        /// "vc-service"; the tile then shows the TV Plus text as its title.
        /// </summary>
        private bool isDummyTVPlusMode = false;
        /// <summary>
        /// Tracks whether this instance is a LAST_SERVICE config listener, so registration and
        /// removal each happen at most once.
        /// </summary>
        private bool registerConfigStrChanged = false;
        /// <summary>
        /// Handle returned by RegisterCommand for "VideoPositionChange"; non-null only while the
        /// tile is recent and before Destroy.
        /// </summary>
        private object videoPositionChangeCommand = null;

        /// <summary>
        /// Kind of focus the tile holds; AutoPlayTab makes IsFocused true without real focus and
        /// changes how unfocus and partial visibility are handled.
        /// </summary>
        protected enum FocusType
        {
            AutoPlayTab,
            Recent,
            Other
        }
        protected FocusType CurFocusType = FocusType.Other;
        /// <summary>
        /// Remembers that UpdateResource switched the thumbnail ImageBox to synchronous loading, so
        /// the next call can switch it back.
        /// </summary>
        private bool isIBoxSynchronousLoading = false;
        /// <summary>
        /// Each construction increments the shared counter before copying it, so the first instance
        /// is labelled "1".
        /// </summary>
        public VPVideoView(ViewPluginBase parent, string classId, string instanceId) :
            base(parent, classId, instanceId)
        {
            baseLabel++;
            label = baseLabel.ToString();
        }

        /// <summary>
        /// Factory used by the plugin registry; it builds a VPHomeVideoView with this class's
        /// CLASS_ID and the given instance id.
        /// </summary>
        public static new ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            Log.Debug("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeVideoView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Runs base creation, makes sure the shared progress data exists, adds the hidden
        /// titleForVI box, creates the media component if needed and then applies the entity.
        /// UpdateView must run last because it relies on media and titleForVI existing.
        /// </summary>
        public override void Create(FluxView myView, BPI.Entity entity)
        {
            base.Create(myView, entity);
            if (progressData == null)
            {
                progressData = new ProgressBarData();
            }
            NoListEffect = true;

            titleForVI = new TextBox("C_TextBoxSingleLine_01");
            myView.Add(titleForVI);
            titleForVI.Hide();

            // CheckTime is disposed when the using block ends, which bounds the timed section to
            // media creation plus UpdateView.
            using (var measureCheckTime = new CheckTime("[" + label + "] Create VideoView"))
            {
                if (media == null)
                {
                    CreateMedia();
                }

                UpdateView(entity);
            }
        }

        /// <summary>
        /// Puts the thumbnail image and title back, then clears video with byChannelKey set, so
        /// ClearMedia detaches the video view without calling MuteVideo.
        /// </summary>
        protected virtual void WakeupByChannelKey()
        {
            Log.Error("WakeupByChannelKey -> Hide Media");

            if (media != null && media.AlternativeResourceURL != unfocusedIcon)
            {
                Log.Error("Set Alter url");
                media.AlternativeResourceURL = unfocusedIcon;
            }
            if (titleTextBox != null && titleTextBox.Text != titleStr)
            {
                titleTextBox.Text = titleStr;
            }
            HideMedia(HideMediaReason.ClearMedia, true);
        }

        /// <summary>
        /// Builds the media component with rounded corners and touch and tap input turned off; the
        /// caller must hold a non-null result, because HideMedia and ShowMedia call this lazily
        /// before dereferencing media.
        /// </summary>
        private void CreateMedia()
        {
            media = new MediaComponent("C_Media_01")
            {
                Name = "Media",
                AlternativeResourceURL = null
            };
            media.UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.T;
            media.RoundCornerEnabled = true;
            media.RoundCornerStrokeEnabled = true;
            media.InputEnabler["Touch"] = false;
            media.InputEnabler["Tap"] = false;
        }
        /// <summary>
        /// Releases command and config registrations first, then disposes inner text boxes before
        /// the layouts that hold them. textLayout goes before the media component it was added to,
        /// and the timers and titleForVI go before base.Destroy.
        /// </summary>
        public override void Destroy()
        {
            if (videoPositionChangeCommand != null)
            {
                Singleton<ServiceManager>.GetInstance().UnregisterCommand(videoPositionChangeCommand);
                videoPositionChangeCommand = null;
            }

            UnregisterConfigStrChanged();
            EraseUtil.DisposeAndErase<TextBox>(ref subTitle1TextBox);
            EraseUtil.DisposeAndErase<TextBox>(ref subTitle2TextBox);
            EraseUtil.DisposeAndErase<Layout>(ref subtitle1Layout);
            EraseUtil.DisposeAndErase<TextBox>(ref channelNameTextBox);
            EraseUtil.DisposeAndErase<TextBox>(ref channelNumberTextBox);
            EraseUtil.DisposeAndErase<Layout>(ref channelLockSubtitleLayout);
            EraseUtil.DisposeAndErase<TextBox>(ref titleTextBox);
            EraseUtil.DisposeAndErase<Layout>(ref textLayout);

            EraseUtil.DisposeAndErase<MediaComponent>(ref media);
            EraseUtil.DisposeAndEraseTimer<Timer>(ref progressUpdateTimer);
            EraseUtil.DisposeAndEraseTimer<Timer>(ref enableGeometryTimer);
            EraseUtil.DisposeAndErase<TextBox>(ref titleForVI);
            base.Destroy();
        }

        /// <summary>
        /// Passes the tile's focus state to each existing text box through SetFocus or KillFocus,
        /// so their focus-dependent overflow behaviour follows the tile.
        /// </summary>
        private void TextOverflow(bool isFocused)
        {
            if (isFocused)
            {
                subTitle1TextBox?.SetFocus();
                subTitle2TextBox?.SetFocus();
                titleTextBox?.SetFocus();
            }
            else
            {
                subTitle1TextBox?.KillFocus();
                subTitle2TextBox?.KillFocus();
                titleTextBox?.KillFocus();
            }
        }

        /// <summary>
        /// Focus work shared by OnFocused: shows focus-state text and, for "AlwaysOn" titles, mutes
        /// audio, since the title covers the tile while it is focused.
        /// </summary>
        protected void _OnFocused()
        {
            TextTileVisibility(true);
            TextOverflow(true);

            if (titleShowAttribute == "AlwaysOn")
            {
                Singleton<Common.TVServiceController>.GetInstance().MuteAudio(1);
            }
        }

        /// <summary>
        /// After the base and shared focus handling, starts a 300 ms timer that refreshes progress
        /// data, the shared progress bar and the left-time hook.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            base.OnFocused(notifyEvent);
            _OnFocused();

            if (progressUpdateTimer == null)
            {
                // Created once per instance; later focus events only call Start on the same timer.
                progressUpdateTimer = new Timer(300);
                progressUpdateTimer.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    UpdateProgress(extension);
                    progressData.UpdateProgress();
                    ProgressBarVisibility();
                    LeftTimeVisibility();
                    // Returning false stops the tick from repeating, so each focus gives one
                    // delayed refresh rather than a periodic one.
                    return false;
                };
            }
            progressUpdateTimer.Start();
        }
        /// <summary>
        /// Hook for subclasses; the base tile shows no remaining-time text.
        /// </summary>
        protected virtual void LeftTimeVisibility()
        {

        }
        /// <summary>
        /// With waitForFocus set (auto-play tab), the video is detached through the ShowThumbnail
        /// path, which skips muting. Recent tiles also switch the window back to asynchronous
        /// player updates.
        /// </summary>
        protected void _OnUnfocused(bool waitForFocus = false)
        {
            TextTileVisibility(false);
            TextOverflow(false);
            HideMedia(waitForFocus ? HideMediaReason.ShowThumbnail : HideMediaReason.Unfocused);
            isSetMedia = false;
            if (isRecent)
            {
                TvWindowView.GetInstance().AsynchronousPlayerUpdate(true);
            }
        }
        /// <summary>
        /// Runs the shared unfocus path, then stops the progress timer, hides the shared bar and
        /// applies the Unfocused hide again. For ATSC 3.0 or PC144 sources it deactivates the
        /// source while the window has focus, and base.OnUnfocused runs last.
        /// </summary>
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            _OnUnfocused(CurFocusType == FocusType.AutoPlayTab);
            progressUpdateTimer?.Stop();
            progressBar?.Hide();
            TextTileVisibility(false);
            TextOverflow(false);
            HideMedia(HideMediaReason.Unfocused);
            isSetMedia = false;
            if (isRecent)
            {
                TvWindowView.GetInstance().AsynchronousPlayerUpdate(true);
            }

            if ((isAtsc30 || isPC144) && CurrentState.WindowFocused)
            {
                Singleton<Common.TVServiceController>.GetInstance().DeactivateSource();
                // Only ATSC 3.0 sets the HomeVideoController flag; PC144 just deactivates the
                // source.
                if (isAtsc30)
                {
                    HomeVideoController.deactivateATSC3_0 = true;
                }
            }
            base.OnUnfocused(selected, notifyEvent);
        }
        /// <summary>
        /// Why media is being hidden; each reason picks a different mute action in HideMedia.
        /// </summary>
        private enum HideMediaReason
        {
            Unfocused,
            ClearMedia,
            UpdateView,
            ShowThumbnail
        }
        /// <summary>
        /// Detaches the TV video view from the media component and mutes according to reason.
        /// byChannelKey only matters for ClearMedia, where it skips muting video.
        /// </summary>
        private void HideMedia(HideMediaReason reason, bool byChannelKey = false)
        {
            Log.Info("[%s1] HideMedia - reason=%s2, focused=%s3", label, FSLogger.GetEnumName(reason), IsFocused ? "T" : "F");
            switch (reason)
            {
                case HideMediaReason.Unfocused:
                    // Unfocused and UpdateView rebuild a missing media component so the following
                    // lines can dereference it; ShowThumbnail only logs the missing component.
                    if (media == null)
                    {
                        CreateMedia();
                    }

                    if (media.MainContentView != null)
                    {
                        media.HideMainContent();
                        media.MainContentView = null;
                    }

                    // Audio-only playback is always muted here. Otherwise muting depends on the
                    // tile still counting as focused and shown: full AV mute after setMedia, or
                    // audio-only mute for a recent tile that never got setMedia.
                    if (audioOnly)
                    {
                        Singleton<Common.TVServiceController>.GetInstance().MuteAudio(1);
                        audioOnly = false;
                    }
                    else if (IsFocused && CurrentState.Shown)
                    {
                        if (isSetMedia)
                        {
                            Singleton<Common.TVServiceController>.GetInstance().MuteAV(1);
                        }
                        else if (isRecent)
                        {
                            Singleton<Common.TVServiceController>.GetInstance().MuteAudio(1);
                        }
                    }
                    break;
                case HideMediaReason.ShowThumbnail:
                    if (media == null)
                    {
                        Log.Error("media should be existed!");
                    }
                    else if (media.MainContentView != null)
                    {
                        // A recent tile forces the video geometry to (1, 1, 10, 10) and turns off
                        // automatic geometry updates before the view is detached.
                        if (isRecent)
                        {
                            Log.Info("Tile is recent , ForceUpdateVideoGeometry(1, 1, 10, 10) before HideMainContent");
                            (media?.MainContentView as VideoCanvasView)?.ForceUpdateVideoGeometry(1, 1, 10, 10);
                            TvWindowView.GetInstance().DisableAutoUpdateVideoGeometry(true);
                        }
                        media.HideMainContent();
                        media.MainContentView = null;
                    }
                    break;
                case HideMediaReason.UpdateView:
                    if (media == null)
                    {
                        CreateMedia();
                    }

                    // AV is muted only when a video view was really attached, so an update on an
                    // already-hidden tile leaves the mute state alone.
                    if (media.MainContentView != null)
                    {
                        media.HideMainContent();
                        media.MainContentView = null;
                        Singleton<Common.TVServiceController>.GetInstance().MuteAV(1);
                    }

                    if (audioOnly)
                    {
                        Singleton<Common.TVServiceController>.GetInstance().MuteAudio(1);
                        audioOnly = false;
                    }

                    // "AlwaysOn" titles keep audio muted on every update, as _OnFocused does.
                    if (titleShowAttribute == "AlwaysOn")
                    {
                        Singleton<Common.TVServiceController>.GetInstance().MuteAudio(1);
                    }

                    break;

                case HideMediaReason.ClearMedia:
                    if (media == null)
                    {
                        CreateMedia();
                    }
                    if (media.MainContentView != null)
                    {
                        // A channel-key wake-up keeps the video unmuted and only detaches the
                        // view.
                        if (!byChannelKey)
                        {
                            Singleton<Common.TVServiceController>.GetInstance().MuteVideo(1);
                        }
                        media.HideMainContent();
                        media.MainContentView = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Hook called after the video view is attached; the base tile does nothing.
        /// </summary>
        protected virtual void ShowMainContent()
        {

        }
        /// <summary>
        /// Why media is being shown: AudioOnly and HideThumbnail return early with their own
        /// handling, while SetMedia and UpdateView share the full attach path.
        /// </summary>
        private enum ShowMediaReason
        {
            SetMedia,
            UpdateView,
            AudioOnly,
            HideThumbnail
        }
        /// <summary>
        /// Attaches the TV window's video view and unmutes, unless the tile is locked, not focused,
        /// not shown, or recent while the recent-app overlay is shown.
        /// </summary>
        private void ShowMedia(ShowMediaReason reason)
        {
            if (isLock || !IsFocused || !CurrentState.Shown || (CurrentState.ShownWithRecentApp != RecentAppSupportType.None && isRecent))
            {
                Log.Debug("Ignore ShowMedia - lock=%s1, focused=%s2, shown=%s3, shownWithRecentApp=%s4, isRecent=%s5", isLock ? "T" : "F", IsFocused ? "T" : "F", CurrentState.Shown ? "T" : "F", FSLogger.GetEnumName(CurrentState.ShownWithRecentApp), isRecent ? "T" : "F");
                return;
            }
            // For a recent tile, X stays -1 when the view has no body. An invisible tile is
            // skipped, and so is a negative X on the auto-play tab; for example X = -120 means the
            // tile starts off-screen.
            if (isRecent)
            {
                float displayPosition_X = -1;
                if (MyFluxView?.HasBody() ?? false)
                {
                    displayPosition_X = MyFluxView.ScreenPosition?.X ?? -1;
                }
                Log.Info("isVisible %s1 , screen position x : %d1", isVisible ? "T" : "F", displayPosition_X);
                if (isVisible == false || (displayPosition_X < 0 && CurFocusType == FocusType.AutoPlayTab))
                {
                    Log.Error("Ignore ShowMedia when recent video view is inVisible or partially visible");
                    return;
                }
            }
            Log.Error("[%s1] ShowMedia - reason=%s2", label, FSLogger.GetEnumName(reason));

            switch (reason)
            {
                // Audio-only turns sound on without attaching video, unless the
                // mute-auto-play-sound setting is on, and sets audioOnly so a later HideMedia
                // mutes it again.
                case ShowMediaReason.AudioOnly:
                    audioOnly = true;

                    if (!HomeVideoUtil.IsMuteAutoPlaySound())
                    {
                        Log.Debug("Unmute only audio");
                        Singleton<Common.TVServiceController>.GetInstance().MuteAudio(0);
                    }
                    else
                    {
                        Log.Info("Mute AutoPlay Sound is ON , don't play the audio");
                    }
                    return;
                // Reattaches the video view that ShowThumbnail removed, without the unmute and
                // geometry steps of the full path.
                case ShowMediaReason.HideThumbnail:
                    if (media == null)
                    {
                        Log.Error("media should be existed!");
                        return;
                    }
                    if (media.MainContentView == null)
                    {
                        media.MainContentView = TvWindowView.GetInstance().VideoView();
                        (media.MainContentView as VideoCanvasView)?.ForceUpdateWindowInformation();
                        media.ShowMainContent();
                        ShowMainContent();
                    }
                    return;
                case ShowMediaReason.SetMedia:
                case ShowMediaReason.UpdateView:
                    break;
            }
            if (media == null)
            {
                CreateMedia();
            }

            // Attaches and unmutes only when no video view is attached yet; a second call while
            // playing just logs.
            if (media.MainContentView == null)
            {
                media.MainContentView = TvWindowView.GetInstance().VideoView();
                (media.MainContentView as VideoCanvasView)?.ForceUpdateWindowInformation();
                Log.Debug("[%s1] ShowMedia 1 - %d1, %d2", label, media.UnitSizeWidth, media.UnitSizeHeight);

                // A media width below the focused tile width means the tile has not reached its
                // focused size yet, so a subclass morph animation shows it. Otherwise recent tiles
                // pause geometry updates and fade in with timings 500 and 1000, while others
                // re-enable auto geometry and show at once.
                if (media.UnitSizeWidth < GetFocusedWidth())
                {
                    if (TvWindowView.GetInstance().VideoView().DisableAutoUpdateVideoGeometry)
                    {
                        TvWindowView.GetInstance().DisableAutoUpdateVideoGeometry(false);
                    }
                    ShowWithMorphing();
                }
                else
                {
                    if (isRecent)
                    {
                        DisableGeometryUpdate();
                        media.ShowMainContentWithTime(500, 1000);
                    }
                    else
                    {
                        if (TvWindowView.GetInstance().VideoView().DisableAutoUpdateVideoGeometry)
                        {
                            TvWindowView.GetInstance().DisableAutoUpdateVideoGeometry(false);
                        }
                        media.ShowMainContent();
                    }
                }

                // With the mute-auto-play-sound setting on, only video is unmuted, so picture
                // appears without sound.
                if (!HomeVideoUtil.IsMuteAutoPlaySound())
                {
                    Log.Debug("ShowMedia 2 - UnmuteAV");
                    Singleton<Common.TVServiceController>.GetInstance().MuteAV(0);
                }
                else
                {
                    Log.Debug("ShowMedia 2 - UnmuteVideo&MuteAudio");
                    Singleton<Common.TVServiceController>.GetInstance().MuteVideo(0);
                }

                Log.Debug("ShowMedia End");
                ShowMainContent();
                // Set after every successful attach, including the morph branch.
                CurrentState.DisableAutoUpdateVideoGeometry = true;
            }
            else
            {
                Log.Debug("Now show state");
            }
        }
        /// <summary>
        /// Hook for showing video with an animation when the tile is still narrower than its
        /// focused width; the base tile does nothing.
        /// </summary>
        protected virtual void ShowWithMorphing()
        {

        }

        /// <summary>
        /// Hook for source-specific icons and error text; the base tile returns nulls, so
        /// UpdateView falls back to the icons in the UI data and sets no error.
        /// </summary>
        protected virtual void GetViewDataForSourceState(VideoViewExtension extension, out string focusedIcon, out string unfocusedIcon, out string errorMsg)
        {
            focusedIcon = null;
            unfocusedIcon = null;
            errorMsg = null;
        }

        /// <summary>
        /// A missing extension counts as unlocked.
        /// </summary>
        protected virtual bool GetLockState(VideoViewExtension extension)
        {
            return extension?.is_lock == true;
        }

        /// <summary>
        /// Central refresh for a new or changed entity. It resolves icons, title and flags,
        /// rebuilds text, decides whether video may play, and keeps the VideoPositionChange command
        /// registered only while the tile is recent.
        /// </summary>
        private void UpdateView(BPI.Entity entity)
        {
            using (var measureCheckTime = new CheckTime("[" + label + "] UpdateView"))
            {
                Id = entity?.ID;
                UIData uiJson = GetUIData(entity);
                VideoViewExtension extension = GetVideoExtension(uiJson);
                string focusedIcon, unfocusedIcon, tmpErrorMsg;

                GetViewDataForSourceState(extension, out focusedIcon, out unfocusedIcon, out tmpErrorMsg);

                // Icons from GetViewDataForSourceState win, and empty ones fall back to the UI
                // data's focused_icon and unfocused_icon.
                if (string.IsNullOrEmpty(focusedIcon))
                {
                    focusedIcon = uiJson.focused_icon;
                }
                if (string.IsNullOrEmpty(unfocusedIcon))
                {
                    unfocusedIcon = uiJson.unfocused_icon;
                }

                string localFocusedIconPath;
                // Resolves both icons to local paths; the unfocused path goes straight into the
                // field that UpdateResource later puts on the media component.
                rmInstance.GetLocalPath(entity, focusedIcon, unfocusedIcon, out localFocusedIconPath, out this.unfocusedIcon);
                Log.Debug("[%s1] focus=%s2, unfocus=%s3", label, localFocusedIconPath, this.unfocusedIcon);

                // A blank path falls back to the default 16:9 image, so the media component always
                // has a thumbnail to show.
                if (string.IsNullOrWhiteSpace(this.unfocusedIcon))
                {
                    this.unfocusedIcon = VPGUIDef.DEFAUTL_IMAGE_16_9;
                }

                // Runs before UpdateTextArea, so UpdateResource sees the isRecent value left by
                // the previous update.
                UpdateResource();
                CalculateImageSize(this.unfocusedIcon);

                // Must run before GetTitle and UpdateTextArea, which both read isDummyTVPlusMode.
                CheckDummyTVPlusMode(uiJson, extension);
                string title = GetTitle(uiJson, extension);
                if (titleForVI.Text != title)
                {
                    titleForVI.Text = title;
                }
                // Lock is set before UpdateTextArea because it chooses between the channel-lock
                // subtitle row and the normal subtitles.
                isLock = GetLockState(extension);
                isAtsc30 = extension?.is_atsc30 ?? false;
                isPC144 = extension?.is_pc144 ?? false;
                bool showText = UpdateTextArea(uiJson, extension, tmpErrorMsg);
                Log.Debug("[%s1] isAtsc30 - %s2, isPC144 - %s3", label, isAtsc30 ? "T" : "F", isPC144 ? "T" : "F");
                Log.Debug("[%s1] isLock - %s2, newLock - %s3 Focused - %s4", label, isLock ? "T" : "F", extension?.is_lock == true ? "T" : "F", IsFocused ? "T" : "F");
                Log.Debug("[%s1] showText - %s2 isSetMedia - %s3 isRecent - %s4", label, showText ? "T" : "F", isSetMedia ? "T" : "F", isRecent ? "T" : "F");

                // Video is shown only when the tile is unlocked, focused, has received setMedia
                // and has no visible text; every other case hides it with the UpdateView reason.
                if (isLock || !IsFocused)
                {
                    HideMedia(HideMediaReason.UpdateView);
                }
                else
                {
                    if (isSetMedia && !showText)
                    {
                        ShowMedia(ShowMediaReason.UpdateView);
                    }
                    else
                    {
                        HideMedia(HideMediaReason.UpdateView);
                    }
                }
                media?.UpdateLayout();
                // Registering and removing follow isRecent, so at most one command handle is held
                // and a tile that stops being recent drops it.
                if (isRecent && this.videoPositionChangeCommand == null)
                {
                    this.videoPositionChangeCommand = ServiceManager.GetInstance().RegisterCommand("VideoPositionChange", "handle video position change event", this);
                }
                else if (!isRecent && this.videoPositionChangeCommand != null)
                {
                    ServiceManager.GetInstance().UnregisterCommand(this.videoPositionChangeCommand);
                    this.videoPositionChangeCommand = null;
                }
            }
        }
        /// <summary>
        /// Recomputes dummy TV Plus mode from scratch on every update and keeps the LAST_SERVICE
        /// listener registered only while that mode holds.
        /// </summary>
        private void CheckDummyTVPlusMode(UIData uiJson, VideoViewExtension extension)
        {
            isDummyTVPlusMode = false;
            // Needs non-blank tvplus_text and an empty or missing title; only then is the
            // LAST_SERVICE config read.
            if (!string.IsNullOrWhiteSpace(extension?.tvplus_text) && string.IsNullOrEmpty(uiJson?.title ?? string.Empty))
            {
                string lastService;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LAST_SERVICE, out lastService);
                if (lastService == "vc-service")
                {
                    isDummyTVPlusMode = true;
                }
            }
            if (isDummyTVPlusMode)
            {
                if (!registerConfigStrChanged)
                {
                    Log.Info("RegisterConfig lastService [%s1]", isDummyTVPlusMode ? "T" : "F");
                    FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LAST_SERVICE, this);
                    registerConfigStrChanged = true;
                }
            }
            else
            {
                UnregisterConfigStrChanged();
            }
        }
        /// <summary>
        /// In dummy TV Plus mode the TV Plus text replaces the title; missing values yield an empty
        /// string, never null.
        /// </summary>
        private string GetTitle(UIData uiJson, VideoViewExtension extension)
        {
            if (isDummyTVPlusMode)
            {
                return extension?.tvplus_text ?? string.Empty;
            }
            return uiJson?.title ?? string.Empty;
        }
        /// <summary>
        /// Dummy TV Plus mode forces "UnfocusedOnly" so the TV Plus text shows on the unfocused
        /// tile only.
        /// </summary>
        private string GetTitleShowAttribute(VideoViewExtension extension)
        {
            if (isDummyTVPlusMode)
            {
                return "UnfocusedOnly";
            }
            return extension?.title_display_mode;
        }
        /// <summary>
        /// Applies a media command only when compId matches this tile's entity Id; audioOnly "1"
        /// selects audio-only playback, and other control strings are ignored.
        /// </summary>
        private void UpdateMedia(string compId, string control, string audioOnly)
        {
            Log.Debug("[%s1] compId: %s2, control: %s3, audio_only: %s4", label, compId, control, audioOnly);
            if (compId == Id)
            {
                if (control == "setMedia")
                {
                    isSetMedia = true;
                    TextTileVisibility(IsFocused);
                    ShowMedia(audioOnly == "1" ? ShowMediaReason.AudioOnly : ShowMediaReason.SetMedia);
                }
                else if (control == "clearMedia")
                {
                    HideMedia(HideMediaReason.ClearMedia);
                    isSetMedia = false;
                }
            }
        }
        /// <summary>
        /// Stores the display modes, error text and recent flag, then builds or disposes title and
        /// subtitle widgets. It returns whether text is visible at the current focus, which
        /// UpdateView uses to keep video hidden behind text.
        /// </summary>
        private bool UpdateTextArea(UIData uiJson, VideoViewExtension extension, string error_msg)
        {
            titleShowAttribute = GetTitleShowAttribute(extension);
            subtitleShowAttribute = extension?.subtitle_display_mode;
            this.errorMsg = error_msg;
            isRecent = extension?.is_recent ?? false;
            // With no title mode, subtitle mode or error, every text widget is disposed and no
            // text is reported visible.
            if (string.IsNullOrEmpty(titleShowAttribute) && string.IsNullOrEmpty(subtitleShowAttribute) && string.IsNullOrEmpty(errorMsg))
            {
                EraseUtil.DisposeAndErase<Layout>(ref textLayout);
                EraseUtil.DisposeAndErase<TextBox>(ref titleTextBox);
                EraseUtil.DisposeAndErase<TextBox>(ref subTitle1TextBox);
                EraseUtil.DisposeAndErase<TextBox>(ref subTitle2TextBox);
                EraseUtil.DisposeAndErase<Layout>(ref subtitle1Layout);
                EraseUtil.DisposeAndErase<TextBox>(ref channelNameTextBox);
                EraseUtil.DisposeAndErase<TextBox>(ref channelNumberTextBox);
                EraseUtil.DisposeAndErase<Layout>(ref channelLockSubtitleLayout);
                return false;
            }
            // The check here is != null, so an empty title mode still creates the title box while
            // a subtitle mode or error is present. The title mode takes priority over the error
            // text.
            if (titleShowAttribute != null || errorMsg != null)
            {
                titleStr = GetTitle(uiJson, extension);
                string title = (titleShowAttribute != null) ? titleStr : errorMsg;
                CreateTextLayout();
                CreateTitleTextBox(title);
            }
            else
            {
                titleStr = null;
                EraseUtil.DisposeAndErase<TextBox>(ref titleTextBox);
            }
            Log.Info("[%s1] title_display_mode : %s2, subtitle_display_mode : %s3, error_msg : %s4, title_str : %s5", label, titleShowAttribute, subtitleShowAttribute, errorMsg, titleStr);
            // Subtitle widgets are built only when at least one subtitle is non-empty; if both are
            // empty, existing subtitle widgets are kept as they are.
            if (subtitleShowAttribute != null)
            {
                string subtitle1 = uiJson.subtitle ?? string.Empty;
                string subtitle2 = uiJson.subtitle2 ?? string.Empty;
                if (!string.IsNullOrEmpty(subtitle1) || !string.IsNullOrEmpty(subtitle2))
                {
                    CreateTextLayout();
                    // A locked tile swaps the normal subtitle widgets for the channel-lock row,
                    // and an unlocked tile does the reverse, so only one set exists at a time.
                    if (isLock)
                    {
                        EraseUtil.DisposeAndErase<TextBox>(ref subTitle1TextBox);
                        EraseUtil.DisposeAndErase<TextBox>(ref subTitle2TextBox);
                        EraseUtil.DisposeAndErase<Layout>(ref subtitle1Layout);
                        CreateLockSubtitleTextBox(subtitle1, subtitle2);
                    }
                    else
                    {
                        EraseUtil.DisposeAndErase<TextBox>(ref channelNameTextBox);
                        EraseUtil.DisposeAndErase<TextBox>(ref channelNumberTextBox);
                        EraseUtil.DisposeAndErase<Layout>(ref channelLockSubtitleLayout);
                        CreateSubtitleTextBox(subtitle1, subtitle2);
                    }
                }
            }
            else
            {
                EraseUtil.DisposeAndErase<TextBox>(ref subTitle1TextBox);
                EraseUtil.DisposeAndErase<TextBox>(ref subTitle2TextBox);
                EraseUtil.DisposeAndErase<Layout>(ref subtitle1Layout);
                EraseUtil.DisposeAndErase<TextBox>(ref channelNameTextBox);
                EraseUtil.DisposeAndErase<TextBox>(ref channelNumberTextBox);
                EraseUtil.DisposeAndErase<Layout>(ref channelLockSubtitleLayout);
            }
            textLayout?.UpdateLayout();
            return TextTileVisibility(IsFocused);
        }

        /// <summary>
        /// Creates the full-size text layout on first use and adds it to the media component, then
        /// re-aligns it for lock, recent or plain tiles. It always ends hidden; TextTileVisibility
        /// decides when it appears.
        /// </summary>
        private void CreateTextLayout()
        {
            if (textLayout == null)
            {
                textLayout = new Layout();
                textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                textLayout.LayoutParam.ItemGap = 0;
                textLayout.UnitSize = viewSize;
                media.Add(textLayout);
            }
            if (isLock)
            {
                textLayout.LayoutParam.Padding.Bottom = 5;
                textLayout.LayoutParam.Align = Aligns.BottomLeft;
            }
            else if (isRecent)
            {
                textLayout.UnitSize = viewSize;
                textLayout.LayoutParam.Padding.Bottom = 1;
                // On a recent tile, error text is centred vertically while normal titles sit at
                // the bottom.
                textLayout.LayoutParam.Align = errorMsg == null ? Aligns.BottomLeft : Aligns.LeftCenter;
            }
            else
            {
                textLayout.LayoutParam.Align = Aligns.LeftCenter;
                textLayout.LayoutParam.Padding.Bottom = 0;
            }
            textLayout.Hide();
        }
        /// <summary>
        /// Clears the stored title and, if a text layout exists, empties the title box.
        /// </summary>
        protected void ClearTitle()
        {
            titleStr = null;
            if (textLayout != null)
            {
                CreateTitleTextBox("");
            }
        }
        /// <summary>
        /// Creates the title box once inside textLayout, restyles it only for recent tiles (error,
        /// locked or normal look), then sets the text and a width of the view width minus the
        /// padding. textLayout must already exist.
        /// </summary>
        private void CreateTitleTextBox(string title)
        {
            if (titleTextBox == null)
            {
                titleTextBox = new TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_600" };
                titleTextBox.UnitSizeHeight = 5;
                titleTextBox.PointSize = Constant.T24;
                titleTextBox.HorizontalAlign = HorizontalAlignment.Center;
                titleTextBox.VerticalAlign = VerticalAlignment.Center;
                titleTextBox.OverflowOption = TextBox.OverFlowOption4;
                
                titleTextBox.InputEnabler["Touch"] = false;
                titleTextBox.InputEnabler["Tap"] = false;
                textLayout.Add(titleTextBox);
            }
            // Non-recent tiles keep whatever style the box already has.
            if (isRecent)
            {
                if (errorMsg != null)
                {
                    titleTextBox.ThemeTextColorChip = "CC_Basic180";
                    titleTextBox.TextWeight = "QuavilorOneUI_500";
                    titleTextBox.UnitSizeHeight = 5;
                    titleTextBox.PointSize = PortraitMode ? Constant.T16 : Constant.T20 ;
                    titleTextBox.HorizontalAlign = HorizontalAlignment.Center;
                    titleTextBox.VerticalAlign = VerticalAlignment.Center;
                }
                else if (isLock)
                {
                    titleTextBox.ThemeTextColorChip = "CC_Basic1100";
                    titleTextBox.TextWeight = "QuavilorOneUI_600";
                    titleTextBox.UnitSizeHeight = 5;
                    titleTextBox.PointSize = Constant.T24;
                    titleTextBox.HorizontalAlign = HorizontalAlignment.Center;
                    titleTextBox.VerticalAlign = VerticalAlignment.Center;
                }
                else
                {
                    titleTextBox.ThemeTextColorChip = "CC_Basic1100";
                    titleTextBox.TextWeight = "QuavilorOneUI_700";
                    titleTextBox.UnitSizeHeight = 8;
                    titleTextBox.PointSize = Constant.T28;
                    titleTextBox.HorizontalAlign = HorizontalAlignment.End;
                    titleTextBox.VerticalAlign = VerticalAlignment.Bottom;
                }
            }
            titleTextBox.Text = title;
            // Example: a landscape view 40 units wide gives 40 - 4 = 36 units.
            titleTextBox.UnitSizeWidth = viewSize.Width - GetTextPadding();
        }

        /// <summary>
        /// Builds the locked-channel row as two boxes in a linear layout, sized with
        /// GetTitleSizeWidth. UpdateTextArea passes subtitle1 as the channel number and subtitle2
        /// as the channel name.
        /// </summary>
        private void CreateLockSubtitleTextBox(string channelNumber, string channelName)
        {
            if (channelLockSubtitleLayout == null)
            {
                channelLockSubtitleLayout = new Layout(LayoutTypes.Linear) { UnitSizeHeight = 5, UnitSizeWidth = viewSize.Width - GetTextPadding() };
                channelLockSubtitleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                channelLockSubtitleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                channelLockSubtitleLayout.LayoutParam.ItemGap = 2;
                channelLockSubtitleLayout.LayoutParam.Align = Aligns.LeftCenter;
                textLayout.Add(channelLockSubtitleLayout);
            }

            if (channelNumberTextBox == null)
            {
                channelNumberTextBox = new TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic180", TextWeight = "QuavilorOneUI_600", PointSize = Constant.T24 };
                channelNumberTextBox.UnitSizeHeight = 5;
                channelNumberTextBox.HorizontalAlign = HorizontalAlignment.End;
                channelNumberTextBox.OverflowOption = TextOverflowOptions.Truncate;
                channelLockSubtitleLayout.Add(channelNumberTextBox);
            }
            channelNumberTextBox.Text = channelNumber;
            channelNumberTextBox.UnitSizeWidth = GetTitleSizeWidth(channelNumber);

            if (channelNameTextBox == null)
            {
                channelNameTextBox = new TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_700", PointSize = Constant.T24 };
                channelNameTextBox.UnitSizeHeight = 5;
                channelNameTextBox.HorizontalAlign = HorizontalAlignment.Begin;
                channelNameTextBox.OverflowOption = TextBox.OverFlowOption4;
                channelLockSubtitleLayout.Add(channelNameTextBox);
            }
            channelNameTextBox.Text = channelName;
            channelNameTextBox.UnitSizeWidth = GetTitleSizeWidth(channelName);
            textLayout.UpdateLayout();
        }

        /// <summary>
        /// Builds the normal subtitle widgets: subtitle2 directly in textLayout with larger text,
        /// and subtitle1 inside its own bottom-left row. Portrait mode picks smaller point sizes
        /// and a shorter subtitle1 height.
        /// </summary>
        private void CreateSubtitleTextBox(string subtitle1, string subtitle2)
        {
            if (subTitle2TextBox == null)
            {
                subTitle2TextBox = new TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_700" };
                subTitle2TextBox.UnitSizeHeight = 7;
                subTitle2TextBox.HorizontalAlign = HorizontalAlignment.Center;
                subTitle2TextBox.VerticalAlign = VerticalAlignment.Center;
                subTitle2TextBox.OverflowOption = TextBox.OverFlowOption4;
                subTitle2TextBox.InputEnabler["Touch"] = false;
                subTitle2TextBox.InputEnabler["Tap"] = false;
                textLayout.Add(subTitle2TextBox);
            }
            subTitle2TextBox.PointSize = PortraitMode ? Constant.T32 : Constant.T36;
            subTitle2TextBox.Text = subtitle2;
            subTitle2TextBox.UnitSizeWidth = viewSize.Width - GetTextPadding();
            if (subtitle1Layout == null)
            {
                subtitle1Layout = new Layout() { UnitSizeHeight = 5 };
                subtitle1Layout.LayoutParam.Align = Aligns.BottomLeft;
                textLayout.Add(subtitle1Layout);
            }
            subtitle1Layout.UnitSizeWidth = viewSize.Width;
            if (subTitle1TextBox == null)
            {
                subTitle1TextBox = new TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic180", TextWeight = "QuavilorOneUI_500", PointSize = Constant.T28 };
                subTitle1TextBox.UnitSizeHeight = 6;
                subTitle1TextBox.HorizontalAlign = HorizontalAlignment.Center;
                subTitle1TextBox.VerticalAlign = VerticalAlignment.Center;
                subTitle1TextBox.OverflowOption = TextOverflowOptions.Truncate;
                subTitle1TextBox.InputEnabler["Touch"] = false;
                subTitle1TextBox.InputEnabler["Tap"] = false;
                subtitle1Layout.Add(subTitle1TextBox);
            }
            subTitle1TextBox.UnitSizeHeight = (PortraitMode) ? 5 : 6;
            subTitle1TextBox.PointSize = PortraitMode ? Constant.T24 : Constant.T28;
            subTitle1TextBox.Text = subtitle1;
            subTitle1TextBox.UnitSizeWidth = viewSize.Width - GetTextPadding();
            subtitle1Layout.UpdateLayout();
        }
        /// <summary>
        /// Measures text by laying it out in a temporary box and reading its width, then disposes
        /// the box. Results are capped at 24 units: a measured 30 returns 24, 17 stays 17, and
        /// empty text returns 0.
        /// </summary>
        private int GetTitleSizeWidth(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                TextBox titleText = new TextBox("C_TextBoxSingleLine_01") { PointSize = Constant.T24, VerticalAlign = VerticalAlignment.Center, UnitSize = new UnitSize(2, 5), TextWeight = "QuavilorOneUI_700", ThemeTextColorChip = "CC_Basic1100", OverflowOption = TextOverflowMode.Ellipsis, Text = text };
                titleText.UpdateLayout();
                int value = titleText.UnitSizeWidth;
                EraseUtil.DisposeAndErase<TextBox>(ref titleText);
                Log.Info($"{value}");
                return value > 24 ? 24 : value;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Shows or hides the text layout and its parts for the given focus state and returns
        /// whether text is visible. It does nothing and returns false while no text layout exists.
        /// </summary>
        private bool TextTileVisibility(bool isFocused)
        {
            if (textLayout == null)
            {
                return false;
            }
            bool showText = false;
            if (isFocused)
            {
                // When focused, an error or an "AlwaysOn" title shows only the title and hides
                // both subtitle parts.
                if (errorMsg != null || titleShowAttribute == "AlwaysOn")
                {
                    CreateTitleTextBox((errorMsg != null)  ? errorMsg : titleStr);
                    textLayout.Show();
                    subTitle2TextBox?.Hide();
                    subtitle1Layout?.Hide();
                    showText = true;
                }
                else if (titleShowAttribute == "UnfocusedOnly" || subtitleShowAttribute == "UnfocusedOnly")
                {
                    // "UnfocusedOnly" text is hidden on focus, except on a recent tile that has
                    // not got setMedia yet, where the text stays visible in place of video.
                    if (isSetMedia || !isRecent)
                    {
                        textLayout.Hide();
                        channelLockSubtitleLayout?.Hide();
                        showText = false;
                    }
                    else
                    {
                        textLayout.Show();
                        channelLockSubtitleLayout?.Hide();
                        showText = true;
                    }
                }
            }
            else
            {
                // When unfocused, an "UnfocusedOnly" or "AlwaysOn" title rebuilds the title box
                // from titleStr and shows it.
                if (titleShowAttribute == "UnfocusedOnly" || titleShowAttribute == "AlwaysOn")
                {
                    CreateTitleTextBox(titleStr);
                    textLayout.Show();
                    showText = true;
                }
                else if (subtitleShowAttribute == "UnfocusedOnly")
                {
                    // Unfocused subtitles show the channel-lock row for locked tiles and the
                    // normal subtitle parts otherwise.
                    if (isLock)
                    {
                        subTitle2TextBox?.Hide();
                        subtitle1Layout?.Hide();
                        channelLockSubtitleLayout?.Show();
                    }
                    else
                    {
                        subTitle2TextBox?.Show();
                        subtitle1Layout?.Show();
                        channelLockSubtitleLayout?.Hide();
                    }
                    textLayout.Show();
                    showText = true;
                }
                else if (errorMsg != null)
                {
                    textLayout.Hide();
                }
            }
            // The layout is resized to the current view size on every call, including for focus
            // changes.
            textLayout.UnitSize = viewSize;
            textLayout.UpdateLayout();
            return showText;
        }
        /// <summary>
        /// Horizontal inset subtracted from text widths: 2 units in portrait, 4 in landscape.
        /// </summary>
        private int GetTextPadding()
        {
            return PortraitMode ? 2 : 4;
        }
        /// <summary>
        /// Base update runs before UpdateView, which reads the view's properties (such as viewSize)
        /// when building text.
        /// </summary>
        public override void Update(BPI.Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Progress is on only when is_progress is "1" and both display_from and display_until are
        /// non-empty; the raw strings, including display_current, go to the shared ProgressBarData.
        /// </summary>
        protected void UpdateProgress(VideoViewExtension extension)
        {
            if (progressData != null)
            {
                bool isProgress = extension?.is_progress == "1" && !string.IsNullOrEmpty(extension?.display_from) && !string.IsNullOrEmpty(extension?.display_until);
                Log.Debug("[%s1] isProgress=%s2", label, isProgress ? "T" : "F");
                progressData.UpdateData(isProgress, extension?.display_from, extension?.display_until, extension?.display_current);
            }
        }

        /// <summary>
        /// Updates the shared bar's value whenever progress is on, but shows it only when the tile
        /// has real focus, not just auto-play-tab focus.
        /// </summary>
        private void ProgressBarVisibility()
        {
            if (progressBar != null)
            {
                if (progressData.ShowProgress)
                {
                    if (Focused)
                    {
                        progressBar.Show();
                    }
                    progressBar.CurrentValue = progressData.GetProgress();
                }
                else
                {
                    progressBar.Hide();
                }
            }
        }
        /// <summary>
        /// Public media control entry point. setMedia writes a "media_control" custom key carrying
        /// the control name and audio_only ("1" or empty) to Vdb. It then marks media as set,
        /// refreshes text for real focus and shows audio or video; clearMedia hides video and
        /// clears the flag.
        /// </summary>
        public void SetMediaControl(MediaControlType control, bool audioOnly)
        {
            if (control == MediaControlType.setMedia)
            {
                Dictionary<string, string> customVirtualKeyData = new Dictionary<string, string>();
                customVirtualKeyData.Add("control", control.ToString());
                customVirtualKeyData.Add("audio_only", (audioOnly ? "1" : ""));
                Singleton<Vdb>.GetInstance().SetCustomKey("media_control", customVirtualKeyData);
                
                isSetMedia = true;
                TextTileVisibility(Focused);
                ShowMedia(audioOnly ? ShowMediaReason.AudioOnly : ShowMediaReason.SetMedia);
            }
            else if (control == MediaControlType.clearMedia)
            {
                HideMedia(HideMediaReason.ClearMedia);
                isSetMedia = false;
            }

        }
        /// <summary>
        /// After base resource loading, switches thumbnail synchronous loading, then applies either
        /// the dummy state (no thumbnail, empty title) or the real thumbnail and title.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();

            // Synchronous loading is undone on the next call, so it covers at most one pass.
            if (isIBoxSynchronousLoading)
            {
                ImageBox thumbnailImage = media.GetElement("ThumbnailImage") as ImageBox;
                if (thumbnailImage != null)
                {
                    thumbnailImage.SynchronousLoading = false;
                    isIBoxSynchronousLoading = false;
                }
            }

            // A recent tile on cold boot loads its thumbnail synchronously, so the image is
            // present when first drawn.
            if (isRecent && CurrentState.IsColdBoot)
            {
                ImageBox thumbnailImage = media.GetElement("ThumbnailImage") as ImageBox;
                if (thumbnailImage != null)
                {
                    thumbnailImage.SynchronousLoading = true;
                    isIBoxSynchronousLoading = true;
                }
            }
            
            

            if (isDummy)
            {
                if (media?.AlternativeResourceURL != null)
                {
                    media.AlternativeResourceURL = null;
                }
                if (titleTextBox != null)
                {
                    titleTextBox.Text = "";
                }
            }
            else
            {
                // load mediacomponent resource.
                if (media != null && media.AlternativeResourceURL != unfocusedIcon)
                {
                    media.AlternativeResourceURL = unfocusedIcon;
                }
                if (titleTextBox != null && titleTextBox.Text != titleStr)
                {
                    titleTextBox.Text = titleStr;
                }
                // Visibility follows real focus here, not the auto-play-tab form of IsFocused.
                TextTileVisibility(Focused);
            }
        }

        /// <summary>
        /// Turns the UI data's extension into a VideoViewExtension by deserializing its string
        /// form. Null or blank input and any deserialization error give null, so callers must treat
        /// every extension field as optional.
        /// </summary>
        protected VideoViewExtension GetVideoExtension(UIData uiData)
        {
            VideoViewExtension videoExtension = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(uiData?.extension?.ToString()))
                {
                    videoExtension = JsonSerializer.Deserialize<VideoViewExtension>(uiData.extension.ToString());
                }
            }
            catch
            {
                Log.Error("[%s1] Fail to Deserialize", uiData?.title);
                videoExtension = null;
            }

            return videoExtension;
        }

        /// <summary>
        /// Target of JSON deserialization; property names match the extension keys, and the initial
        /// values (icon_type "round", info_display true, the false flags) apply when a key is
        /// missing.
        /// </summary>
        protected class VideoViewExtension
        {
            public string btn_text { get; set; }
            public string is_progress { get; set; }
            public string display_from { get; set; }
            public string display_until { get; set; }
            public string display_current { get; set; } = null;
            public string source_icon_url { get; set; }
            public bool icon_fit { get; set; }
            public string title_display_mode { get; set; }
            public string subtitle_display_mode { get; set; }
            public string error_msg { get; set; }
            public string portait_focus_icon { get; set; }

            public string default_focused_icon { get; set; }
            public string lock_focused_icon { get; set; }
            public string no_signal_focused_icon { get; set; }
            public string no_signal_title { get; set; }
            public string audio_only_focused_icon { get; set; }
            public string audio_only_title { get; set; }
            public string not_supported_focused_icon { get; set; }
            public string not_supported_title { get; set; }

            public int source_type { get; set; }

            public string icon_type { get; set; } = "round";
            public bool force_play { get; set; } = false;
            public bool is_lock { get; set; } = false;

            public bool is_tvplus { get; set; }
            public bool info_display { get; set; } = true;

            public int mbr_index { get; set; }
            public string action_play_url { get; set; }
            public string action_type { get; set; }

            public string source_name { get; set; }
            public string source_icon_path { get; set; }

            public bool is_recent { get; set; } = false;
            public bool is_atsc30 { get; set; }
            public bool is_pc144 { get; set; }
            public string tvplus_antenna_mode { get; set; }
            public string tvplus_service_mode { get; set; }
            public string tvplus_text { get; set; }

            public string badge_bg_url { get; set; }
            public string badge_text { get; set; }

            public string left_time_info { get; set; }
            public string left_hour_min_info { get; set; }
            public string app_id { get; set; }
            public string mode { get; set; }
            public string region_id { get; set; }
            public string lic_data { get; set; }
            public string drm_file_path { get; set; }
            public string qualifier1_name { get; set; }
            public string qualifier1_value { get; set; }
            public string qualifier2_name { get; set; }
            public string qualifier2_value { get; set; }
            public string payload_url { get; set; }
            public string distributor_app_id { get; set; }
            public string boot_file_path { get; set; }
        }
        /// <summary>
        /// Width a fully focused tile reaches, for portrait or landscape; ShowMedia compares the
        /// media width against it to decide whether to morph.
        /// </summary>
        protected int GetFocusedWidth()
        {
            return PortraitMode ? VPGUIDef.DEFAULT_ONNOW_TILE_WIDTH_PORTRAIT : VPGUIDef.DEFAULT_ONNOW_TILE_WIDTH;
        }
        public override string Doxygen()
        {
            return DOXYGEN;
        }
        /// <summary>
        /// Safe to call repeatedly: the flag keeps it from unregistering twice.
        /// </summary>
        private void UnregisterConfigStrChanged()
        {
            if (registerConfigStrChanged)
            {
                Log.Info("UnregisterConfig lastService [%s1]", isDummyTVPlusMode ? "T" : "F");
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LAST_SERVICE, this);
                registerConfigStrChanged = false;
            }
        }
        /**
         * @brief change 'LAST_SERVICE' config chosen by the user
         */
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            // In dummy TV Plus mode, a LAST_SERVICE change empties the title and drops the title
            // mode, then stops listening. Any later change is ignored until UpdateView registers
            // again.
            if (key == Tizen.TV.Service.CoBA.Common.FSConfigAdapter.StrKey.LAST_SERVICE)
            {
                if (isDummyTVPlusMode)
                {
                    if (titleTextBox != null)
                    {
                        Log.Info("lastService[%s1]", changedValue);
                        titleStr = string.Empty;
                        titleShowAttribute = null;
                        titleTextBox.Text = string.Empty;
                        titleTextBox.UpdateLayout();
                    }
                    UnregisterConfigStrChanged();
                }
            }
        }

        /// <summary>
        /// For "VideoPositionChange", a recent tile detaches its video content and re-lays out the
        /// media component; other commands are ignored.
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            Log.Error("OnCommand currentFocusedItem.IsRecent %s1", isRecent ? "T" : "F");
            if (command == "VideoPositionChange")
            {
                if (isRecent && media != null)
                {
                    media.HideMainContent();
                    media.UpdateLayout();
                }
            }
        }
        /// <summary>
        /// Freezes automatic video geometry updates for about one second on recent tiles. It forces
        /// the geometry to (1, 1, 10, 10) once with synchronous player updates, then (re)starts the
        /// timer that calls EnableGeometry.
        /// </summary>
        private void DisableGeometryUpdate()
        {
            Log.Info("[%s1] DisableGeometryUpdate IsFocused[%s2] isRecent[%s3]", label, IsFocused ? "T" : "F", isRecent ? "T" : "F");
            if (enableGeometryTimer == null)
            {
                enableGeometryTimer = new Timer(1000);
                enableGeometryTimer.Tick += EnableGeometry;
            }
            
            // Restarting a running timer makes repeated calls push the re-enable back a full
            // second from the latest call.
            if (enableGeometryTimer.IsRunning())
            {
                enableGeometryTimer.Stop();
            }

            enableGeometryTimer.Start();

            //Update once when Disable
            VideoCanvasView videoCanvasView;
            // The force update runs only when a VideoCanvasView is attached;
            // AsynchronousPlayerUpdate is set back to true afterwards, whatever its value was
            // before.
            if (media?.MainContentView != null && (videoCanvasView = media.MainContentView as VideoCanvasView) != null)
            {
                //set AsynchronousPlayerUpdate to false while updating geomatry and revert it to original value after calling ForceUpdateVideoGeometry to 
                //avoid extra update in player thread
                videoCanvasView.AsynchronousPlayerUpdate = false;
                videoCanvasView.ForceUpdateVideoGeometry(1, 1, 10, 10);
                videoCanvasView.AsynchronousPlayerUpdate = true;
            }

            TvWindowView.GetInstance().DisableAutoUpdateVideoGeometry(true);
        }
        /// <summary>
        /// Timer callback that, while the tile is still focused, forces the geometry with -1 for
        /// all four values, then re-enables automatic updates. Returning false stops the timer from
        /// repeating.
        /// </summary>
        private bool EnableGeometry(object source, Timer.TickEventArgs args)
        {
            Log.Info("[%s1] EnableGeometry IsFocused[%s2] isRecent[%s3]", label, IsFocused ? "T" : "F", isRecent ? "T" : "F");

            if (IsFocused)
            {
                (media?.MainContentView as VideoCanvasView)?.ForceUpdateVideoGeometry(-1, -1, -1, -1);
            }

            TvWindowView.GetInstance().DisableAutoUpdateVideoGeometry(false);
            return false;
        }
    }
}
