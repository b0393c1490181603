/*
 * Shows the subtitle tile. It reads SubtitleStatus from FSConfigAdapter and flips it on each
 * select. While subtitles are on, the element also shows the subtitle language name and the
 * hearing-impaired flag, read from SubtitleLanguage and SubtitleMode. It listens only to
 * SubtitleStatus: it registers in Run, or on first show when started from cache, and unregisters
 * in OnExit. A change rebuilds the element through ResourceSubtitle.
 */
using Tizen.TV.Broadcast.TVService.Types;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The subtitle tile: each select turns the subtitles off or on (config key SubtitleStatus, 0 off); while on it
    /// shows the subtitle language (SubtitleLanguage, a broadcast language code) and the hearing-impaired mode
    /// (SubtitleMode 1). Hidden while multiview runs (CompSettingMultiviewVisible). Its class id is this build's (no
    /// file gives it).
    /// </summary>
    public sealed class CompSettingSubtitle : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.subtitle";

        public CompSettingSubtitle(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                Elements = new Element[] { new SubtitleElement(this) };
                CurrentElement = Elements[0];
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSubtitle(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // With the cache in use, the listener is registered in UpdateByOnShow instead.
            if (!useCache)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleStatus, this);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleStatus, this);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_SUBTITLE";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Focus handling follows the return type of the accessibility-shortcuts menu, not a
            // subtitle menu.
            return CheckMenuReturnType("accessibility-shortcuts");
        }

        internal static bool SubtitleOn()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SubtitleStatus, out int status);
            // Any nonzero status counts as on, not only 1.
            return status != 0;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // While disabled, a select only shows a message and leaves the status alone.
            if (!settingEnable)
            {
                CompSettingCommon.ShowDisableMessage();
                return;
            }
            // Writes 0 when on and 1 when off; a stored 2 counts as on and becomes 0.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SubtitleStatus, SubtitleOn() ? 0 : 1);
            UpdateElements();
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// The key is not checked; only SubtitleStatus is registered here, so a change to language
        /// or mode alone does not call this.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            UpdateElements();
            UpdateItem();
        }

        public override string AcceleratorInfo()
        {
            // Reports only on or off, not the language.
            return SubtitleOn() ? "SUB_On" : "SUB_Off";
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleStatus, this);
                Elements = new Element[] { new SubtitleElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();
                UpdateItem();
            }
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    internal sealed class SubtitleElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Set by UpdateEnable and used on the next Update; changing it does not redraw the tile on
        /// its own.
        /// </summary>
        private bool flagDim = false;

        public SubtitleElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            if (!CompSettingSubtitle.SubtitleOn())
            {
                UIJson = ResourceSubtitle.Data(ResourceSubtitle.UIType.Off, flagDim);
            }
            else
            {
                // The stored int is cast to LanguageCode and turned into its display text.
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SubtitleLanguage, out int language);
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SubtitleMode, out int mode);
                // Only mode 1 sets the hearing-impaired flag; any other value leaves it false.
                var input = new ResourceSubtitle.InputData()
                {
                    subtitleName = CompSettingCommon.LanguageCodeText((LanguageCode)language),
                    subtitleHohMode = mode == 1,
                };
                UIJson = ResourceSubtitle.Data(ResourceSubtitle.UIType.MultiLanguage, input, flagDim);
            }
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
