using System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>The broadcast service list changed: its new counts.</summary>
	public class ServiceListChangedEventArgs : EventArgs
	{
		/// <summary>How many services the list holds.</summary>
		public int TotalServiceData { get; set; }

		/// <summary>How many of them are broadcast (RF) channels.</summary>
		public int LiveTVServiceCount { get; set; }
	}
}
