using System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// The current source, told to SourceManager's current source handlers.
	/// </summary>
	public class CurrentSourceEventArgs : EventArgs
	{
		public string sourceID { get; set; }

		public CurrentSourceEventArgs(string sourceID)
		{
			this.sourceID = sourceID;
		}
	}
}
