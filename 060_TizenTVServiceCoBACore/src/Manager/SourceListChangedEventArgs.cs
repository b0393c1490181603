using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// A change of the source list: the whole list by source id, the ids added, removed and modified, and the ids
	/// whose MBR change gave them a new id (old id to new id).
	/// </summary>
	public class SourceListChangedEventArgs : EventArgs
	{
		public Dictionary<string, SourceInfo> sourceInfoList = new Dictionary<string, SourceInfo>();
		public List<string> addedList = new List<string>();
		public List<string> removedList = new List<string>();
		public List<string> modifiedList = new List<string>();
		public Dictionary<string, string> mbrChangedList = new Dictionary<string, string>();
	}
}
