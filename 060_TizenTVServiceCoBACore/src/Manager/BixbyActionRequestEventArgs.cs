using System;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>A voice assistant's action request: its handler key and parameters, and the response the handler sets.</summary>
	public class BixbyActionRequestEventArgs : EventArgs
	{
		public int ActionHandlerKey { get; set; }
		public Bundle Parameters { get; set; }
		public string Response { get; set; }
	}
}
