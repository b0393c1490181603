/*
 * Provides the picture-size quick-settings element. Its single menu item opens the picture size
 * settings page when enabled and shows a disabled notice otherwise. PictureSizeCommon picks which
 * enable key applies by checking which media player app is in the foreground, and the disabled
 * notice reads that key's flag.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	//	element for "refresh and update"
	internal sealed class PictureSizeElement : SettingAcceleratorElementBase
	{
		public PictureSizeElement(Component parent, ResourcePictureSize.UIType type, bool enable) : base(parent)
		{
			// Overwritten below from enable; the debug log records the requested type and enable
			// state.
			flagDim = false;
			FSLogger.DebugC("UIType: %s1, enable: %s2",
								FSLogger.GetEnumName(type),
								enable ? "T" : "F");
			Menu = new List<MenuItem>()
			{
				new PictureSizeMenuItem(this, enable),
			};

			uiType = type;
			// A disabled item is drawn dimmed through ResourcePictureSize.Data in Update.
			flagDim = !enable;
		}

		public override void Update()
		{
			UIJson = ResourcePictureSize.Data(uiType, flagDim);
			FSLogger.DebugC("UIJson: %s1",
								UIJson);

			base.Update();
		}

		public override void UpdateEnable(bool enable)
		{
			UpdateMenu(enable);
			// Takes effect on the next Update.
			flagDim = !enable;
		}

		private ResourcePictureSize.UIType uiType;
		private bool flagDim;
	}

	public sealed class PictureSizeMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public PictureSizeMenuItem(Element parent, bool enable)
		{
			this.parent = parent;
			ID = "PictureSizeSetting";
			// OnSelected reads this flag to choose between opening the settings page and showing
			// the disabled notice.
			Enable = enable;
			SelectLoadingTime = 20;
		}

		public override void Update()
		{
			Title = ResourcePictureSize.Text(ResourcePictureSize.TextType.GotoPictureSetup);
		}

		public override string VoiceMenuCommandSid()
		{
			return "TV_SID_GO_TO_PICTURE_SETUP";
		}

		public override void OnSelected()
		{
			base.OnSelected();
			KPIManager.SendMenuSelect(this, parent);

			if(Enable)
				CompSettingCommon.LaunchSettingApp("picturesize-mode", CompSettingCommon.RelocateType.None, false, false);
			else
				PictureSizeCommon.ShowDisableInfomation();
		}
	}
	public sealed class PictureSizeCommon
	{
		public static bool ShowDisableInfomation()
		{
			bool flagMenuEnable;

			// The enable flag is looked up under the key that matches the current foreground
			// player. The method returns false when enabled or when the query fails, and true
			// after showing the message.
			if(!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(GetEnableKey(), out flagMenuEnable))
			{
				FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");

				return false;
			}
			else if(flagMenuEnable)
			{
				return false;
			}

			CompSettingCommon.ShowDisableMessage();

			return true;
		}

		public static bool IsMMPlayerForeground()
		{
			// The non-short-circuit | runs both checks, so both are logged even when the first is
			// true.
			return (IsVPFG() | IsMyContentsVPFG());
		}

		public static bool IsVPFG()
		{
			bool vpfg = CommonApp.IsForeground("org.tizen.video-player-tv");
			FSLogger.DebugC("isVPFG: %s1",
								vpfg ? "T" : "F");

			return vpfg;
		}

		public static bool IsMyContentsVPFG()
		{
			bool mvpfg = CommonApp.IsForeground("org.tizen.mycontent-video-player-tv");
			FSLogger.DebugC("isMyContentsVPFG: %s1",
								mvpfg ? "T" : "F");

			return mvpfg;
		}

		public static bool IsPPFG()
		{
			bool ppfg = CommonApp.IsForeground(PHOTO_PLAYER);
			FSLogger.DebugC("IsPPFG: %s1",
								ppfg ? "T" : "F");

			return ppfg;
		}

		public static bool IsMyContentsPPFG()
		{
			bool mppfg = CommonApp.IsForeground(MYCONTENTS_PHOTO_PLAYER);
			FSLogger.DebugC("isMyContentsPPFG: %s1",
								mppfg ? "T" : "F");

			return mppfg;
		}

		/// <summary>
		/// Checks in a fixed order: video player, my-content video player, photo player, then
		/// my-content photo player. If none is in the foreground, the generic picture-size key is
		/// used.
		/// </summary>
		public static string GetEnableKey()
		{
			if(IsVPFG())
			{
				return CompSettingEnableChecker.PICTURE_SIZE_VIDEO;
			}
			else if(IsMyContentsVPFG())
			{
				return CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_VIDEO;
			}
			else if(IsPPFG())
			{
				return CompSettingEnableChecker.PICTURE_SIZE_PHOTO;
			}
			else if(IsMyContentsPPFG())
			{
				return CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_PHOTO;
			}

			return CompSettingEnableChecker.PICTURE_SIZE_MENU_ID;
		}

		private static readonly string PHOTO_PLAYER = "org.tizen.photo-player-tv";
		private static readonly string MYCONTENTS_PHOTO_PLAYER = "org.tizen.mycontent-photo-player-tv";
	}
}
