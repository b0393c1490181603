using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// The store ids of the web apps on the launcher, kept for the cloud backup: Init starts a new list, AddApp adds
	/// one, Backup writes the list, one id a line, to .cloudAppList under DB.PATH_DATA.
	/// </summary>
	public class CloudAppList : Singleton<CloudAppList>
	{
		private const string FILENAME = ".cloudAppList";
		private readonly List<string> apps = new List<string>();

		private CloudAppList()
		{
		}

		public void Init()
		{
			lock (apps)
			{
				apps.Clear();
			}
		}

		public void AddApp(string storeId)
		{
			lock (apps)
			{
				if (!apps.Contains(storeId))
				{
					apps.Add(storeId);
				}
			}
		}

		public void Backup()
		{
			lock (apps)
			{
				try
				{
					using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + FILENAME))
					{
						foreach (string id in apps)
						{
							sw.WriteLine(id);
						}
					}
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
			}
		}
	}
}
