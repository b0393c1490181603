/*
 * Shows a launcher image tile that can lay a download progress ring and a lock badge over the main
 * image box it inherits. Create and Update both pass the entity to UpdateView, which reads the UI
 * data and home extension, builds or removes the ring, then shows or hides the lock tray. The ring
 * and tray are created on first need, resized to the current view size on each refresh, and
 * disposed in Destroy. UpdateView also stores the UI data that OnSelected later reads for the
 * store id.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using a = Tizen.TV.FLUX.Component;
using s = System.Text.Json;
using v = Tizen.NUI.BaseComponents;
using System.Collections.Generic;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.BaseComponents;
using System.Diagnostics;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Boost;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// VPLauncherImageView : This ViewPlugin is used to display WebAppLauncher in EdneView. WebAppLauncher is a subclass of VPAcceleratorIndicatorView.
    /// </summary>
	internal class VPLauncherImageView : VPHomeImageView
	{
		public static readonly string CLASS_ID = "WebAppLauncher";
		public static readonly string DOXYGEN = "This ViewPlugin is used to display WebAppLauncher in EdneView. WebAppLauncher is a subclass of VPAcceleratorIndicatorView.\n@Required Item : focused_icon. Unfosuced_icon\n@Extension : isLock, dim ";
		/// <summary>
		/// Created by CreateProgress and destroyed whenever the extension no longer calls for it;
		/// null means no ring is shown.
		/// </summary>
		private ProgressCircle progress = null;
		private Layout infoTrayLayout = null;
		private InfoTray infoTray = null;
		/// <summary>
		/// Last UI data read by UpdateView; OnSelected reads its stored id, so it is null until the
		/// view has been created.
		/// </summary>
		private UIData uiJson = null;
		private Boost boost = null;

		public VPLauncherImageView(ViewPluginBase parent, string classId, string instanceId) :
			base(parent, classId, instanceId)
		{
			FSLogger.DebugC("");
			// Assigned after the base constructor runs, so it replaces any value set there.
			defaultImageRatio = 1.0;
		}

		public override void Create(FluxView myView, Entity entity)
		{
			base.Create(myView, entity);
			UpdateView(entity);
		}

		public static new ViewPluginBase? Alloc(ViewPluginBase parent, string instanceId)
		{
			FSLogger.DebugC("Alloc : %s1 %s2", s1: instanceId, s2: CLASS_ID);
			return new VPLauncherImageView(parent, CLASS_ID, instanceId);
		}

		private void CreateProgress()
		{
			if (this.progress == null)
			{
				this.progress = new ProgressCircle("C_ProgressCircle_01");
				this.progress.PositionUsesPivotPoint = true;
				this.progress.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
				this.progress.PivotPoint = Tizen.NUI.PivotPoint.Center;
				this.mainImageBox.Add(this.progress);
				this.progress.InputEnabler["Touch"] = false;
				this.progress.InputEnabler["Tap"] = false;
			}
			// Runs on every call, not only on creation, so the ring tracks the current view size;
			// a 13 by 13 view gives an 11 by 11 ring.
			this.progress.UnitSize = new UnitSize(viewSize.Width - 2, viewSize.Height - 2);
		}
		private void DestroyProgress()
		{
			EraseUtil.DisposeAndErase(ref this.progress);
		}

		public override void Destroy()
		{
			// The ring and lock tray were added to mainImageBox by this class, so they are
			// released here before the base teardown.
			this.DestroyProgress();
			this.DisposeInfoTray();
			base.Destroy();
		}

		/// <summary>
		/// A value of -1 only logs and leaves the ring untouched. Zero clears the label text while
		/// setting the value to 0, so no zero label is drawn; 45 sets both the text 45 and the
		/// value 45. The label size then follows portrait or landscape mode and the ring is raised
		/// above the image.
		/// </summary>
		private void SetPercent(int percent)
		{
			if (percent == -1)
			{
				FSLogger.DebugC("percent is null or empty");
			}
			else
			{
				if (percent != 0)
				{
					this.progress.CurrentValueText = percent.ToString();
					this.progress.CurrentValue = percent;
				}
				else
				{
					this.progress.CurrentValueText = "";
					this.progress.CurrentValue = 0;
				}
				var t = this.progress.GetElement("CurrentValue") as TextBox;
				if (t != null)
				{
					t.PointSize = PortraitMode ? Constant.T20 : Constant.T28;
				}
				this.progress.UpdateLayout();
				this.progress.RaiseToTop();
				this.progress.Show();
				FSLogger.DebugC("%s1 <- %d1", d1: percent, s1: progress.CurrentValueText);
			}
		}
		public override void Update(Entity entity)
		{
			base.Update(entity);
			UpdateView(entity);
		}

		private void UpdateInfoTray(HomeExtension extension)
		{
			if (extension?.is_lock ?? false)
			{
				FSLogger.DebugC("Show LockIcon");
				CreateInfoTray();
				this.infoTray.UpdateLayout();
				this.infoTrayLayout.UpdateLayout();
				this.infoTrayLayout.Show();
			}
			else
			{
				FSLogger.DebugC("Hide LockIcon");
				// Null-conditional because the tray may never have been created.
				this.infoTrayLayout?.Hide();
			}
		}

		private void CreateInfoTray()
		{
			if (this.infoTrayLayout == null)
			{
				FSLogger.DebugC("Create");
				this.infoTrayLayout = new Layout(LayoutTypes.Linear)
				{
					UnitSize = this.viewSize
				};
				this.infoTrayLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
				this.infoTrayLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
				this.infoTrayLayout.LayoutParam.Align = Aligns.Center;
				this.mainImageBox.Add(this.infoTrayLayout);

				List<string> resUrlList = new List<string>
				{
					VPGUIDef.CONTENT_TILE_LOCK
				};
				this.infoTray = new InfoTray("C_InfoTray_01");
				// The tray gets a fixed 4 by 4 size holding one lock resource, centered by the
				// filling layout around it.
				this.infoTray.UnitSize = new UnitSize(4, 4);
				this.infoTray.ResourceUrlList = resUrlList;
				this.infoTray.InputEnabler["Touch"] = false;
				this.infoTray.InputEnabler["Tap"] = false;
				this.infoTrayLayout.Add(this.infoTray);
				this.infoTrayLayout.RaiseToTop();
			}
			this.infoTrayLayout.UnitSize = this.viewSize;
		}

		private void DisposeInfoTray()
		{
			EraseUtil.DisposeAndEraseComponent(ref this.infoTray);
			EraseUtil.DisposeAndEraseLayout(ref this.infoTrayLayout);
		}

		private void UpdateView(Entity entity)
		{
			uiJson = GetUIData(entity);
			HomeExtension extension = GetHomeExtension(uiJson);
			// The ring needs all three: dim set, a non-empty progress_image and a percent other
			// than -1; any miss destroys an existing ring.
			if (extension?.dim == true && !string.IsNullOrEmpty(extension?.progress_image) && extension.percent != -1)
			{
				this.CreateProgress();
				this.SetPercent(extension.percent);
			}
			else
			{
				this.DestroyProgress();
			}

			this.UpdateInfoTray(extension);
			this.mainImageBox.UpdateLayout();
		}
		internal override void UpdateResource()
		{
			// Each branch writes ResourceUrl only when the value differs, so repeated calls in the
			// same state leave the image box alone. NoBG clears the image; otherwise focus picks
			// between the focused and unfocused URLs.
			if (NoBG)
			{
				if (this.mainImageBox.ResourceUrl != null)
				{
					this.mainImageBox.ResourceUrl = null;
				}
			}
			else
			{
				if (!Focused)
				{
					if (this.mainImageBox.ResourceUrl != unfocusedBGURL)
					{
						this.mainImageBox.ResourceUrl = unfocusedBGURL;
					}
				}
				else
				{
					if (this.mainImageBox.ResourceUrl != focusedBGURL)
					{
						this.mainImageBox.ResourceUrl = focusedBGURL;
					}
				}
			}
		}

		public override void OnSelected()
		{
			if (FSSystemProperty.IsSignage)
				base.OnSelected();
			else
			{
				try
				{
					int in_usingHomeMedia;
					// A stored value of 0 together with a non-empty stored id sends selection down
					// the download launch path; any other case falls back to the base selection.
					Tizen.TV.System.Vconf.GetInt("memory/eden/home_media_done", out in_usingHomeMedia);
					var storeId = this.uiJson.stored_id;
					if (in_usingHomeMedia == 0 && !string.IsNullOrEmpty(storeId))
					{
						using (Process p = Process.GetCurrentProcess())
						{
							if (this.boost == null)
							{
								boost = new Boost();
							}
							// The current process id goes with the boost request for the target
							// app, made before the download app is launched for the store id.
							int pid = p.Id; // get my app pid
							var info = new BoostCsfsInfo();
							info.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
							info.csfsEvent = BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;
							info.boostingTimeMs = 0;
							FSLogger.InfoC("Boost Down : com.quavilor.tv.home.media");
							boost.BoostRequestByAppId("com.quavilor.tv.home.media", pid, out info);
							AppLauncher.LaunchDownloadApps(storeId);
						}
					}
					else
					{
						base.OnSelected();
					}
				}
				catch (Exception exception)
				{
					// Any failure here, including a null uiJson, is logged and selection ends
					// without falling back to the base behaviour.
					FSLogger.Exception(exception);
					return;
				}
			}
		}

		public override string Doxygen()
		{
			return DOXYGEN;
		}
	}
}
