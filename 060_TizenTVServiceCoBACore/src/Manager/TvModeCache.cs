/*
 * Caches the TV mode reported by the service navigation API, plus a separate live-TV mode that is
 * replaced only when a newly read mode has channels and is not a tvkey channel-list mode. The
 * first call to GetTvMode or GetLivetvTvMode fetches the mode under a 5-second timeout.
 * CloseTVviewing and ChannelListChanged signals clear the cache and refetch it on a background
 * thread. The live-TV mode is loaded from a two-line file under DB.PATH_DATA at construction and
 * rewritten on a parallel task whenever it changes. tvModeLock guards both cached modes, and
 * cacheLock serializes file access and is always taken before tvModeLock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Types = Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Service.CoBA.Core.Manager{
	public class TvModeCache : Singleton<TvModeCache>, ITvsSignalListener{
		private const string LIVETV_TVMODE_CACHE = ".livetvTvModeCache";

		/// <summary>
		/// Null means not fetched yet, or the last fetch timed out or threw; the next getter then
		/// retries.
		/// </summary>
		private Types.TvMode tvModeCache = null;
		/// <summary>
		/// Last mode known to have channels; loaded from disk, so it can be set before tvModeCache
		/// is.
		/// </summary>
		private Types.TvMode livetvTvModeCache = null;
		private object cacheLock = new object();
		private object tvModeLock = new object();

		private TvModeCache(){
			LoadLivetvTvModeCache();
			TVSSignalSubscriber.GetInstance().Subscribe(SignalType.CloseTVviewing);
			TVSSignalSubscriber.GetInstance().Subscribe(SignalType.ChannelListChanged);
		}

		~TvModeCache(){
		}

		/// <summary>
		/// Hands out a copy so callers cannot change the cached instance; returns false when the
		/// fetch failed.
		/// </summary>
		public bool GetTvMode(out Types.TvMode tvMode){
			lock(tvModeLock){
				if(tvModeCache == null){
					UpdateTvMode();
				}
				tvMode = (tvModeCache == null? null : new Types.TvMode(tvModeCache));
			}
			return (tvMode!=null);
		}

		internal bool GetLivetvTvMode(out Types.TvMode tvMode){
			lock(tvModeLock){
				if(tvModeCache == null){
					UpdateTvMode();
				}
				// Prefers the live-TV mode and falls back to a copy of the current mode when none
				// is stored.
				tvMode = (livetvTvModeCache == null? (tvModeCache == null? null : new Types.TvMode(tvModeCache)) : new Types.TvMode(livetvTvModeCache));
			}
			return (tvMode!=null);
		}

		/// <summary>
		/// Runs inside the getters' lock and re-enters tvModeLock, which Monitor allows. Holding
		/// the lock through the remote call blocks other getters for up to 5 seconds.
		/// </summary>
		private void UpdateTvMode(){
			lock(tvModeLock){
				// A getter and the signal thread can both reach here; whichever runs second finds
				// the cache filled and stops.
				if(tvModeCache != null){
					FSLogger.ErrorC("tvModeCache is alreayd upated. [%s1, %s2]", FSLogger.GetEnumName(tvModeCache.antennaMode), FSLogger.GetEnumName(tvModeCache.serviceMode));
					return;
				}

				try{
					var tvsTvMode = new Types.TvMode();

					bool isGetTimeout = !FSTimeoutCall.Run<object>(
						(o) => {
							using(var serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Types.Profile.Main, 0))
							using(new CheckTime("IServiceNavigation::GetTvMode")){
								serviceNavigation.GetTvMode(tvsTvMode);
							}
						},
						null, 5000
					);

					if(isGetTimeout){
						FSLogger.ErrorC("GetTvMode timeout");
						// Leaves tvModeCache null, so the next getter tries again.
						return;
					}

					tvModeCache = tvsTvMode;
					FSLogger.ErrorC("Update currentTvMode : [%s1, %s2]", FSLogger.GetEnumName(tvModeCache.antennaMode), FSLogger.GetEnumName(tvModeCache.serviceMode));

					UpdateLivetvTvMode(tvsTvMode);
				}catch(Exception e){
					FSLogger.Exception(e);
				}
			}
		}
		public void OnTvsSignalReceived(Types.SignalType signal)
		{
			switch(signal)
			{
				case SignalType.CloseTVviewing:
				case SignalType.ChannelListChanged:
					FSLogger.DebugC("Reset TvMode cahce : %s1", FSLogger.GetEnumName(signal));
					// Cleared under the lock so a getter racing with the background thread fetches
					// fresh data rather than returning the stale mode.
					lock(tvModeLock){
						tvModeCache = null;
					}
					global::System.Threading.Thread thread = new global::System.Threading.Thread(() =>
						{
							FSThread.SetName( "UpdateTvMode" );
							UpdateTvMode();
						}
					);
					thread.IsBackground = true;
					thread.Start();
					break;

				default:
					break;
			}
		}

		private void UpdateLivetvTvMode(Types.TvMode tvsTvMode){
			try{
				if(tvsTvMode == null){
					FSLogger.ErrorC("tvsTvMode is null");
					return;
				}

				// tvkey tv mode. Not update.
				if(TVKeyManager.GetInstance().CheckTVKeyChannelList(tvsTvMode)){
					FSLogger.InfoC("Do not update livetv tvmode. It is tvkey tvmode (%s1, %s2)", FSLogger.GetEnumName(tvsTvMode.antennaMode), FSLogger.GetEnumName(tvsTvMode.serviceMode));
					return;
				}

				// update only livetv tvmode.
				if(livetvTvModeCache != null && livetvTvModeCache == tvsTvMode){
					FSLogger.InfoC("No need to update livetv tvmode. It is same (%s1, %s2)", FSLogger.GetEnumName(livetvTvModeCache.antennaMode), FSLogger.GetEnumName(livetvTvModeCache.serviceMode));
					return;
				}

				int ret = 0;
				int count = 0;

				bool isGetTimeout = !FSTimeoutCall.Run<object>(
					(o) => {
						using(var serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Types.Profile.Main, 0)){
							var antennaTypes = new List<int>();
							// Each antenna mode maps to its broadcast service types; any other
							// mode leaves the list empty.
							switch(tvsTvMode.antennaMode){
								case Types.AntennaMode.ANT_AIRorCABLE : {
									antennaTypes.Add((int)Types.ServiceType.DVBT);
									antennaTypes.Add((int)Types.ServiceType.ATSC);
									break;
								}
								case Types.AntennaMode.ANT_SAT : {
									antennaTypes.Add((int)Types.ServiceType.DVBS);
									antennaTypes.Add((int)Types.ServiceType.DVBS2);
									break;
								}
								case Types.AntennaMode.Cable : {
									antennaTypes.Add((int)Types.ServiceType.DVBC);
									break;
								}
							}
							var criteria = new Types.CriteriaHelper();
							criteria.WhereIn(Types.CriteriaItemEnum.ServiceType, antennaTypes);
							criteria.WhereNot(Types.CriteriaItemEnum.ServiceType, (int)Types.ServiceType.OTA);
							criteria.Fetch(12);

							// Lets the navigation helper add its DIRECT-mode conditions to the
							// criteria before counting.
							using(new CheckTime("GetNavigationCriteria")){
								NavigationModeHelper.GetNavigationCriteria(
									Types.NavigationMode.DIRECT,
									ref criteria,
									Types.NavigationSortMode.NONE
								);
							}

							var navCriteria = new Types.TvMode();
							navCriteria.antennaMode = tvsTvMode.antennaMode;
							navCriteria.serviceMode = tvsTvMode.serviceMode;

							using(new CheckTime("IServiceNavigation::GetServiceCount with tvMode")){
								ret = serviceNavigation.GetServiceCount(
										criteria,
										ref count,
										navCriteria,
										Types.ServiceListType.ALL
										);
							}
						}
						FSLogger.InfoC("[AntennaMode %s1, ServieMode %s2] Count %d1", (long)count, FSLogger.GetEnumName(tvsTvMode.antennaMode), FSLogger.GetEnumName(tvsTvMode.serviceMode));
					},
					null, 5000
				);

				// The failure is only logged; whether to update still depends on count alone.
				if(ret == -1 || isGetTimeout){ // No info = -1, No channel = 0, but channel info exist
					FSLogger.ErrorC("Failed GetServiceCount : %d1", ret);
				}

				// A zero count, including one left unchanged by a timeout or failure, keeps the
				// previous live-TV mode.
				if(count != 0){
					lock(tvModeLock){
						livetvTvModeCache = tvsTvMode;
						FSLogger.ErrorC("Update livetvTvMode : [%s1, %s2]", FSLogger.GetEnumName(livetvTvModeCache.antennaMode), FSLogger.GetEnumName(livetvTvModeCache.serviceMode));
					}
					// Writes the file off this thread. SaveCache reads livetvTvModeCache under the
					// lock, so it writes whatever value is current when the task runs.
					FSParallelThread.Task(
						(o) => {
							try{
								using(new CheckTime("Save TV Mode Cache")){
									SaveCache();
								}
							}catch(Exception e){
								FSLogger.Exception(e);
							}
							return null;
						},
						null, false, 5000
					);
				}
			}catch(Exception e){
				FSLogger.Error(e);
			}
		}

		/// <summary>
		/// The file holds the antenna mode as an integer on the first line and the service mode on
		/// the second. A missing file, a short file or bad text throws, and the cache is then reset
		/// to null.
		/// </summary>
		private void LoadLivetvTvModeCache(){
			try{
				lock(cacheLock){
					using(var reader = new FSStreamReader(DB.PATH_DATA + LIVETV_TVMODE_CACHE)){
						lock(tvModeLock){
							livetvTvModeCache = new Types.TvMode(
								(Types.AntennaMode)int.Parse( reader.ReadLine(), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture ),
								(Types.ServiceMode)int.Parse( reader.ReadLine(), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture )
							);
						}
					}
				}
			}catch(Exception e){
				FSLogger.Error(e);
				lock(tvModeLock){
					livetvTvModeCache = null;
				}
			}
		}

		/// <summary>
		/// Errors are logged and swallowed, so a failed write leaves the previous file contents in
		/// place.
		/// </summary>
		private void SaveCache(){
			try{
				lock(cacheLock){
					using(var writer = new FSStreamWriter(DB.PATH_DATA + LIVETV_TVMODE_CACHE)){
						lock(tvModeLock){
							writer.WriteLine( ((int)livetvTvModeCache.antennaMode).ToString() );
							writer.WriteLine( ((int)livetvTvModeCache.serviceMode).ToString() );
						}
					}
				}
			}catch(Exception e){
				FSLogger.ErrorC("Can't save livetv tvmode cache. Exception %s1", e.Message);
			}
		}
	}
}
