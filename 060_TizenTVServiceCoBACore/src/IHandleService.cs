/*
 * Handles a named command with string key-value arguments and a ServiceManager reply callback.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
	using ReplyCallback = ServiceManager.ReplyCallback;

	public interface IHandleService
	{
		void OnCommand(string command, Dictionary<string, string> values, ReplyCallback callback);
	}
}
