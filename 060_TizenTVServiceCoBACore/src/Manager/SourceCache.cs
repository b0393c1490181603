/*
 * Loads the cached source map from its file when constructed and rewrites the whole file as JSON
 * on every set. The static lock keeps reads and writes from all instances from overlapping on the
 * file, while the getter reads the field without it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// The source list kept across restarts in .sourceCache under DB.PATH_DATA: read when made, written each time a
	/// new list is set.
	/// </summary>
	internal class SourceCache
	{
		private const string SOURCE_CACHE_FILE = ".sourceCache";
		private static readonly object filelock = new object();
		private Dictionary<string, SourceInfo> sourceInfoList = null;

		public SourceCache()
		{
			lock (filelock)
			{
				try
				{
					string json = null;
					using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + SOURCE_CACHE_FILE))
					{
						json = sr.ReadToEnd();
					}
					// A missing or unreadable file is logged and leaves the list null, so callers
					// must expect null before the first set.
					sourceInfoList = JsonConvert.DeserializeObject<Dictionary<string, SourceInfo>>(json);
				}
				catch (Exception e)
				{
					FSLogger.ErrorC("Can't load source cache. %s1", s1: e.Message);
				}
			}
		}

		public Dictionary<string, SourceInfo> SourceInfoList
		{
			get
			{
				return sourceInfoList;
			}
			set
			{
				// The field is updated before the write, so a failed save still leaves the new
				// list in memory.
				sourceInfoList = value;
				lock (filelock)
				{
					try
					{
						using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + SOURCE_CACHE_FILE))
						{
							sw.WriteLine(JsonConvert.SerializeObject(value));
						}
					}
					catch (Exception e)
					{
						FSLogger.ErrorC("Can't save source cache. %s1", s1: e.Message);
					}
				}
			}
		}
	}
}
