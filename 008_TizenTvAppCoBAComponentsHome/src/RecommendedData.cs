/*
 * Keeps a time-filtered cache of the recommended tiles under one section and turns the tiles that
 * are currently showing into component IDs. UpdateCache asks PreviewManager for the section's
 * children and parses each tile's JSON through ParseRecommendedData into a Recommended with a
 * display window and a status. It then replaces the cached list under cachedListLock.
 * GetComponentIDList rebuilds the cache first unless the last rebuild already found a showing
 * tile, then re-checks each cached entry against the current time. CheckNewTiles reports whether
 * any upcoming tile has entered its window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using BPI = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class RecommendedData
	{
		/// <summary>
		/// Holds one tile's ID, title and display window; status caches the last classification so
		/// later checks can detect transitions.
		/// </summary>
		internal class Recommended
		{
			public string tileID = "";
			public string title = "";
			public ExpireTime status = ExpireTime.None;
			public long utcFrom = 0;
			public long utcUntil = 0;

			public string GetInstanceID()
			{
				return Component.ComponentID("s/livetv.recommended_pig", tileID ?? "");
			}

			/// <summary>
			/// Only tiles last classified ToBeNow are re-checked. Returns true when such a tile has
			/// now entered its window, and updates status as a side effect.
			/// </summary>
			public bool UpdateToNow(long currentTime)
			{
				// check to be now
				if (status == ExpireTime.ToBeNow && CheckExpireTimeIsNow(currentTime))
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Classifies the window against currentTime and stores the result in status; utcUntil
			/// of 0 means no end. Example with utcFrom 100 and utcUntil 200: time 50 gives ToBeNow,
			/// 150 gives Now and 250 gives Expired. An inverted window such as utcFrom 200,
			/// utcUntil 100 at time 150 matches no branch and gives None.
			/// </summary>
			public bool CheckExpireTimeIsNow(long currentTime)
			{
				ExpireTime result = ExpireTime.None;

				/// display_until == display_from : running program
				/// display_until < currrent : need to be updated
				if (currentTime < utcFrom && (currentTime < utcUntil || utcUntil == 0))
				{
					result = ExpireTime.ToBeNow;
				}
				else if ((utcFrom <= currentTime && currentTime <= utcUntil) || utcUntil == 0)
				{
					result = ExpireTime.Now;
				}
				else if (utcFrom < currentTime && utcUntil < currentTime)
				{
					result = ExpireTime.Expired;
				}
				else
				{
					result = ExpireTime.None;
				}

				if (status != result)
				{
					FSLogger.InfoC("    [Updated %s1 -> %s2] %s3 (title: %s4,  display_from: %d1, display_until: %d2, currentTime: %d3)",
							   utcFrom, utcUntil,
							   currentTime, FSLogger.GetEnumName(status), FSLogger.GetEnumName(result), tileID, title);

					status = result;
				}

				return (status == ExpireTime.Now);
			}
		}

		string sectionID = "";
		string categoryID = "";

		List<string> backup = new List<string>();

		object cachedListLock = new object();
		List<Recommended> recommendedCacheList = new List<Recommended>();
		/// <summary>
		/// Set only when the last UpdateCache found at least one tile in its Now window. While it
		/// is true, GetComponentIDList reuses the cache instead of querying PreviewManager again.
		/// UpdateCache clears it on entry.
		/// </summary>
		bool preUpdated = false;

		public RecommendedData(string sectionID, string categoryID)
		{
			this.sectionID = sectionID;
			this.categoryID = categoryID;
		}

		public string[] GetComponentIDList()
		{
			long currentTime = LiveTVUtil.GetCurrentTimeStamp(true);
			FSLogger.InfoC("currentTime: %d1, preUpdated: %s1", currentTime, preUpdated ? "T" : "F");
			if (!preUpdated)
			{
				UpdateCache(currentTime);
			}

			List<string> retval = new List<string>();

			// Shares the lock with UpdateCache, which replaces or clears the list.
			// CheckExpireTimeIsNow also rewrites each item's status, so the scan and those writes
			// happen together under the lock.
			lock (cachedListLock)
			{
				if (recommendedCacheList.Count > 0)
				{
					foreach (Recommended item in recommendedCacheList)
					{
						if (item.CheckExpireTimeIsNow(currentTime))
						{
							FSLogger.InfoC("    [Add  Child] %s1 (title: %s2, display_from: %d1, display_until: %d2, remain: %d3)",
									   item.utcFrom, item.utcUntil, item.utcUntil - currentTime, item.tileID, item.title);

							retval.Add(item.GetInstanceID());
						}
					}
				}
			}

			if (retval.Count != 0)
			{
				FSLogger.InfoC("[Add Children] %d1 of %s1", retval.Count, sectionID);
			}
			else
			{
				retval.Clear();
				FSLogger.ErrorC("[No Children] All Content Expired for %s1", sectionID);
			}

			// Returns null rather than an empty array when no tile is showing, so callers must
			// handle null.
			return retval.Count > 0 ? retval.ToArray() : null;
		}

		public void UpdateCache(long curUTCTime = -1)
		{
			List<Recommended> updatedRecommended = new List<Recommended>();

			preUpdated = false;

			// A value of -1 means read the clock now. A clock value of 0 is treated as time being
			// unavailable, and the cache is emptied instead of classifying tiles against zero.
			curUTCTime = (curUTCTime == -1) ? LiveTVUtil.GetCurrentTimeStamp(true) : curUTCTime;
			FSLogger.InfoC("[Check children by Time] Current UTC Time : %d1", curUTCTime);

			if (curUTCTime == 0)
			{
				FSLogger.InfoC("[Skip] Timeutil & Network time 0");
				
				lock (cachedListLock)
				{
					recommendedCacheList.Clear();
				}
			}
			else
			{
				PreviewManager pm = new PreviewManager();
				string[] sectionChildlist = pm.Childs(sectionID);
				FSLogger.DebugC("# of children on %s1: %d1", sectionChildlist?.Length ?? -1, sectionID);
				if (sectionChildlist != null)
				{
					foreach (string item in sectionChildlist)
					{
						Recommended rec = ParseRecommendedData(item, curUTCTime);

						// Tiles that have no data, fail to deserialize, lack action_play_url,
						// throw while parsing or have an inverted window keep status None and are
						// dropped. Expired tiles are kept in the list.
						if (rec.status != ExpireTime.None)
						{
							updatedRecommended.Add(rec);
						}
					}
				}

				lock (cachedListLock)
				{
					if (updatedRecommended.Count > 0 && updatedRecommended.Where(item => item.status == ExpireTime.Now).FirstOrDefault() != null)
					{
						preUpdated = true;
					}

					// The new list replaces the old one as a whole, so tiles no longer listed
					// under the section disappear from the cache.
					recommendedCacheList = new List<Recommended>(updatedRecommended);

					FSLogger.DebugC("[Cache] Cached recommended on %s1: %d1/%d2",
								recommendedCacheList.FindAll(item => item.status == ExpireTime.Now).Count, recommendedCacheList.Count, sectionID);
				}
			}
		}

		/// <summary>
		/// Stops at the first tile that moved from ToBeNow to Now. Tiles after it are not
		/// re-checked in this call.
		/// </summary>
		public bool CheckNewTiles(long currentUCTime)
		{
			lock (cachedListLock)
			{
				foreach (Recommended item in recommendedCacheList)
				{
					if (item.UpdateToNow(currentUCTime))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Applies the same window rules as CheckExpireTimeIsNow but sets status directly, without
		/// logging a transition.
		/// </summary>
		private Recommended ParseRecommendedData(string tileID, long currentTime)
		{
			Recommended retval = new Recommended();

			retval.tileID = tileID;

			try
			{
				PreviewManager pm = new PreviewManager();
				string tileRawData = pm.Data(tileID);

				if (string.IsNullOrEmpty(tileRawData))
				{
					FSLogger.ErrorC("[%s1] has no data", tileID);
					return retval;
				}

				UIDataPIGCh deserialized = LiveTVUtil.DeserializeJson<UIDataPIGCh>(tileRawData);
				if (deserialized == null)
				{
					FSLogger.ErrorC("[%s1] fail to deserialize", tileID);

					return retval;
				}


				if (string.IsNullOrEmpty(deserialized.action_play_url))
				{
					FSLogger.ErrorC("[%s1] action_play_url is null or empty!!!", tileID);
					FSLogger.Error(tileRawData);
					return retval;
				}

				retval.title = deserialized.title;

				retval.utcFrom = 0;
				retval.utcUntil = 0;

				string expireFrom = deserialized.extension?.display_from;
				string expireUntil = deserialized.extension?.display_until;

				if (!string.IsNullOrEmpty(expireFrom))
				{
					// The window bounds arrive as strings and are parsed with the invariant
					// culture. A malformed value throws, and the catch below leaves status at
					// None, so the tile is skipped.
					retval.utcFrom = long.Parse(expireFrom, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
				}

				if (!string.IsNullOrEmpty(expireUntil))
				{
					retval.utcUntil = long.Parse(expireUntil, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
				}

				/// display_until == display_from : running program
				/// display_until < currrent : need to be updated
				if (currentTime < retval.utcFrom && (currentTime < retval.utcUntil || retval.utcUntil == 0))
				{
					retval.status = ExpireTime.ToBeNow;
				}
				else if ((retval.utcFrom <= currentTime && currentTime <= retval.utcUntil) || retval.utcUntil == 0)
				{
					retval.status = ExpireTime.Now;
				}
				else if (retval.utcFrom < currentTime && retval.utcUntil < currentTime)
				{
					retval.status = ExpireTime.Expired;
				}
				else
				{
					retval.status = ExpireTime.None;
				}

				FSLogger.InfoC("    [%s1] %s2 (title: %s3, action_play_url: %s4 ",
						   FSLogger.GetEnumName(retval.status), tileID, retval.title, deserialized.action_play_url);
				FSLogger.InfoC(", display_from: %s1, display_until: %s2, remain: %d1)",
						   retval.utcUntil - currentTime, expireFrom, expireUntil);
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}

			return retval;
		}

		/// <summary>
		/// None marks a tile that is unusable or has an inconsistent window. The other values
		/// follow the window classification.
		/// </summary>
		internal enum ExpireTime
		{
			None,
			Expired,
			Now,
			ToBeNow,
		}
	}
}
