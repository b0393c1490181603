/*
 * Works out which named layouts the remote-control pad shows in its number and option panels for
 * the current TV context. Many methods return a fixed layout name. The TV-viewer option layout
 * depends on the signal source and, on PVR-capable sets, on whether the current live channel is
 * recording or timeshifting. The EPG option layout is read as JSON from a vconf key. The CEC and
 * MBR option layouts come from the MBR manager's key set, with a fixed fallback. The multiview
 * methods dispatch on the foreground app id to the TV-viewer or MBR methods.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using Tizen.TV.System;
using System.Text.Json;
using Tizen.Applications;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
	public class TizenTVLaunchRequestLayoutManager: ILaunchRequestLayoutManager
	{
		private ILogger _logger;
		private ISystemInfoManager _sysMgr;
		private TizenTVKpiLogger _kpi;
		private IMbrManager _mbrMgr;
		/// <summary>
		/// Multiview matches the main viewer by exact equality and the sub viewer by substring, and
		/// it checks the sub id first.
		/// </summary>
		private const string TvViewerAppId = "org.tizen.tv-viewer";
		private const string TvViewerSubAppId = "org.tizen.tv-viewer-sub";
		public TizenTVLaunchRequestLayoutManager(ILogger logger, ISystemInfoManager sysMgr, TizenTVKpiLogger kpi, IMbrManager mbrMgr)
		{
			_logger = logger;
			_sysMgr = sysMgr;
			_kpi = kpi;
			_mbrMgr = mbrMgr;
		}

		public string GetTvViewerNumberLayout()
		{
			return "NUM_DEFAULT";
		}

		/// <summary>
		/// Both outputs are false whenever the PVR instance, the service id or the record-state
		/// lookup fails. A timeshift result wins outright and forces recording to false. States
		/// other than None and PastRecording count as recording. None and PastRecording count only
		/// when IsPastRecordComplete reports true. For example, state None with isTimeshift false
		/// and a complete past record gives recording=true and timeshifting=false. The two outputs
		/// are never both true.
		/// </summary>
		private void PVRGetRecordingOrTimeShifting(out bool recording, out bool timeshifting)
		{
			var pvr = Tizen.TV.Broadcast.Pvr.ControlAPI.GetInstance();
			if (pvr != null)
			{
				ulong serviceId = 0;
				int err = pvr.GetCurrentLivetvServiceId(ref serviceId);
				if (err == 0)
				{
					Tizen.TV.Broadcast.Pvr.Types.PsRecordStateE recordState = Tizen.TV.Broadcast.Pvr.Types.PsRecordStateE.PsRecordStateNone;
					bool isTimeshift = false;
					err = pvr.GetRecordStateByServiceId(serviceId, ref recordState, ref isTimeshift);
					if (err == 0)
					{
						_logger.Error($"recordState={recordState}, isTimeshift={isTimeshift}.");
						if (isTimeshift == true)
						{
							_logger.Error("current is timeshift");
							recording = false;
							timeshifting = true;
						}
						else
						{
							if (recordState == Tizen.TV.Broadcast.Pvr.Types.PsRecordStateE.PsRecordStateNone || recordState == Tizen.TV.Broadcast.Pvr.Types.PsRecordStateE.PsRecordStatePastRecording)
							{
								bool isPastRecordComplete = false;
								err = pvr.IsPastRecordComplete(serviceId, ref isPastRecordComplete);
								if (err == 0)
								{
									if (isPastRecordComplete == true)
									{
										_logger.Error("Now is past record complete state.");
										recording = true;
									}
									else
									{
										_logger.Error("There is no recording.");
										recording = false;
									}
								}
								else
								{
									_logger.Error("IsPastRecordComplete failed");
									recording = false;
								}
							}
							else
							{
								recording = true;
							}
							timeshifting = false;
						}
					}
					else
					{
						_logger.Error("GetRecordStateByServiceId failed");
						recording = false;
						timeshifting = false;
					}
				}
				else
				{
					_logger.Error("GetCurrentLivetvServiceId failed");
					recording = false;
					timeshifting = false;
				}
			}
			else
			{
				_logger.Error("ControlAPI.GetInstance=null");
				recording = false;
				timeshifting = false;
			}
			_logger.Info($"record={recording},timeshift={timeshifting}");
		}

		/// <summary>
		/// Picks the layout from the source kind and the PVR state. For example, NoSignal on a PVR
		/// set while timeshifting gives "TV_PVR_Timeshifting". External gives the "TV_TVKey_"
		/// variants of the same choices. A set without PVR gets the NO_PVR watching layout.
		/// </summary>
		public string GetTvViewerOptionLayout(SourceKind sourceKind)
		{
			_logger.Info($"Tv Mode: {sourceKind}!");
			if (SourceKind.TVPlus == sourceKind)
			{
				return "TV_Plus_Watching";
			}
			else if (SourceKind.NoSignal == sourceKind)
			{
				if (_sysMgr.IsPvrSupport() == true)
				{
					PVRGetRecordingOrTimeShifting(out bool isRecording, out bool isTimeshifting);

					// The helper never reports both flags true, so the final else branch covers
					// the case where neither is active.
					if (isTimeshifting == true && isRecording == false)
					{
						return "TV_PVR_Timeshifting";
					}
					else if (isTimeshifting == false && isRecording == true)
					{
						return "TV_PVR_Recording";
					}
					else
					{
						return "TV_PVR_Watching";
					}
				}
				else
				{
					return "TV_NO_PVR_Watching";
				}
			}
			else if (SourceKind.External == sourceKind)
			{
				if (_sysMgr.IsPvrSupport() == true)
				{
					PVRGetRecordingOrTimeShifting(out bool isRecording, out bool isTimeshifting);

					if (isTimeshifting == true && isRecording == false)
					{
						return "TV_TVKey_PVR_Timeshifting";
					}
					else if (isTimeshifting == false && isRecording == true)
					{
						return "TV_TVKey_PVR_Recording";
					}
					else
					{
						return "TV_TVKey_PVR_Watching";
					}
				}
				else
				{
					return "TV_TVKey_NO_PVR_Watching";
				}
			}
			else
			{
				_logger.Error($"unknown {sourceKind}");
				return "TV_Plus_Watching";
			}
		}

		public string GetEpgNumberLayout()
		{
			return "CTX_EPG_NUM";
		}

		/// <summary>
		/// The vconf value is expected to be JSON for MainLayoutTypeString. JsonSerializer throws
		/// JsonException on malformed text, and this method does not catch it. A JSON "null" yields
		/// a null layoutKind, so the method returns null. A blank or whitespace value returns
		/// "EPG_OPT_DEFAULT".
		/// </summary>
		public string GetEpgOptionLayout()
		{
			var option_menu_info = Tizen.TV.System.Vconf.GetString("memory/function-osd/launch_request");
			if (!string.IsNullOrWhiteSpace(option_menu_info))
			{
				var layoutKind = JsonSerializer.Deserialize<MainLayoutTypeString>(option_menu_info);
				_logger.Info($"layout type {option_menu_info}, {layoutKind?.option}, {layoutKind?.number}!");
				return layoutKind?.option;
			}
			else
			{
				return "EPG_OPT_DEFAULT";
			}
		}

		public string GetCecNumberLayout()
		{
			return "MBR_NUM_DEFAULT";
		}

		public string GetCecOptionLayout()
		{
			// A negative activity index means there is no MBR activity, so the plain CEC layout is
			// used without asking for a key set.
			if (_mbrMgr.GetMbrActivityIndex() < 0)
			{
				return "HDMI_CEC";
			}
			else
			{
				var layout = _mbrMgr.GetMbrKeySet();
				_logger.Error("Get Layout: " + layout);
				if (string.IsNullOrWhiteSpace(layout))
				{
					_logger.Error("Get Layout from MbrDownload failed!");
					layout = "HDMI_CEC";
				}
				return layout;
			}
		}

		public string GetMbrNumberLayout()
		{
			return "MBR_NUM_DEFAULT";
		}

		/// <summary>
		/// Unlike the CEC path, this does not check the activity index. A null, empty or whitespace
		/// key set becomes "MBR_OPT_DEFAULT".
		/// </summary>
		public string GetMbrOptionLayout()
		{
			var layout = _mbrMgr.GetMbrKeySet();
			_logger.Error("Get Layout: " + layout);
			if (string.IsNullOrWhiteSpace(layout))
			{
				_logger.Error(layout ?? "");
				layout = "MBR_OPT_DEFAULT";
			}
			return layout;
		}

		public string GetChannelMgrNumberLayout()
		{
			return "CTX_CH_NUM";
		}

		public string GetChannelMgrOptionLayout()
		{
			return "CTX_FULL_OPT";
		}

		public string GetInstalledAppNumberLayout(bool isWebApp)
		{
			return "CTX_FULL_NUM";
		}

		public string GetInstalledAppOptionLayout()
		{
			return "CTX_FULL_OPT";
		}

		public string GetPVRPlayerNumberLayout()
		{
			return "CTX_PVR_NUM";
		}

		public string GetPVRPlayerOptionLayout()
		{
			return "CTX_FULL_OPT";
		}

		public string GetDefaultNumberLayout()
		{
			return "CTX_FULL_NUM";
		}

		public string GetDefaultOptionLayout()
		{
			return "CTX_FULL_OPT";
		}

		/// <summary>
		/// A blank app id, or any app that is neither viewer, gets "CTX_FULL_NUM". The sub viewer
		/// reuses the MBR number layout and the main viewer reuses the TV-viewer number layout.
		/// </summary>
		public string GetMultiViewNumberLayout(string app)
		{
			if (string.IsNullOrWhiteSpace(app))
			{
				_logger.Error("Under multiview mode, app is null!");
				return "CTX_FULL_NUM";
			}
			else
			{
				if (app.Contains(TvViewerSubAppId))
				{
					return GetMbrNumberLayout();
				}
				else if (app == TvViewerAppId)
				{
					return GetTvViewerNumberLayout();
				}
				else
				{
					// Whatever this check returns, the outcome here is still "CTX_FULL_NUM".
					FullScreenAppIsWeb(app);
					return "CTX_FULL_NUM";
				}
			}
		}

		public string GetMultiViewOptionLayout(string app)
		{
			if (string.IsNullOrWhiteSpace(app))
			{
				_logger.Error("Under multiview mode, app is null!");
				return "CTX_FULL_OPT";
			}
			else
			{
				if (app.Contains(TvViewerSubAppId))
				{
					return GetMbrOptionLayout();
				}
				else if (app == TvViewerAppId)
				{
					// The KPI logger's Source property supplies the current source kind that
					// decides the TV-viewer option layout.
					return GetTvViewerOptionLayout(_kpi.Source);
				}
				else
				{
					return "CTX_FULL_OPT";
				}
			}
		}

		/// <summary>
		/// Returns true only when the installed app's ApplicationType is exactly "webapp". A blank
		/// id, or missing app info, yields false through the null-conditional comparison.
		/// </summary>
		private bool FullScreenAppIsWeb(string fullScreenAppId)
		{
			if(string.IsNullOrWhiteSpace(fullScreenAppId))
			{
				_logger.Error("FullScreen App Id is null!");
				return false;
			}
			var appInfo = ApplicationManager.GetInstalledApplication(fullScreenAppId);
			_logger.Error("appInfo?.ApplicationType: " + appInfo?.ApplicationType);
			if (appInfo?.ApplicationType == "webapp")
			{
				return true;
			}
			return false;
		}
	}
}
