/*
 * Wraps a Cynara session. The constructor initializes Cynara and records this process's security
 * label and user id. Check asks Cynara whether that label holds the platform privilege, and
 * CynaraFinish ends the session.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// Class to implement the check privilege by Cynara module
    /// </summary>
    internal class Privilege
    {
		/// <summary>
		/// CynaraCheck must return exactly this value for access to be granted; any other result
		/// throws.
		/// </summary>
		const int CYNARA_API_ACCESS_ALLOWED = 2;
		private string smackLabel;
		private string uid;
		private string clientSession;

		internal Privilege()
		{
			if(Cynara.CynaraInitialize(false) != 0)
			{
				Logger.Error("Cynara initialization fail");
				throw new Exception("Cynara initialization fail");
			}

			// Reads the calling process's own current security label from procfs.
			smackLabel = File.ReadAllText("/proc/self/attr/current");

			uid = Cynara.GetUid();
			clientSession = "";

		}
		~Privilege()
		{
		}
		internal void CynaraFinish()
		{
			Cynara.CynaraFinish();
		}

		internal void Check()
		{
			try{
				if(Cynara.CynaraCheck(smackLabel, clientSession, uid, "http://tizen.org/privilege/internal/default/platform") != CYNARA_API_ACCESS_ALLOWED)
				{
					Logger.Error("CynaraCheck fail");
					throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
				}
			} catch(ObjectDisposedException e)
			{
				// An ObjectDisposedException during the check is reported as an initialization
				// failure, with the original kept as the inner exception.
				throw new Exception("Cynara Initialization Fail", e);	
			}
		}

	}
}
