using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
	/// <summary>
	/// This thread is not used frequently, so you should not have to care much.
	/// </summary>
	public class FSLazyThread
	{
		/// <summary>
		/// Queue entry; extra is only a label for timing logs and is empty unless debug mode is on.
		/// </summary>
		private class JobObject
		{
			public string extra;
			public DelegateJob job = null;
			public object obj = null;

			public JobObject(DelegateJob _job, object _obj, string _extra = "")
			{
				job = _job;
				obj = _obj;
				extra = _extra;
			}
		}

		private static bool started = false;
		private static bool escape = false;
		private static List<JobObject> listJob = new List<JobObject>();
		/// <summary>
		/// One permit per queued job plus one for Finish; more than 50 outstanding releases throw,
		/// which RegisterJob catches and logs while the job stays queued.
		/// </summary>
		static readonly Semaphore sem = new Semaphore(0, 50);


		/// <summary>
		/// Daemon start
		/// </summary>
		/// <returns></returns>
		/// /// <since_tizen> 9 </since_tizen>
		public static bool Initialize()
		{
			FSPrivilegeUtil.PrivilegeChecker();
			// Guards against starting a second worker; once set, the flag is never cleared, so the
			// thread cannot be started again after Finish.
			if (started)
			{
				return false;
			}

			started = true;
			Thread thread = new Thread(sm_Main);
			thread.Start();

			return true;
		}

		/// <summary>
		/// Daemon stop
		/// </summary>
		/// <since_tizen> 9 </since_tizen>
		public static void Finish()
		{
			// Set before Release so the woken worker sees the stop request and exits even if jobs
			// remain queued.
			escape = true;
			sem.Release();
		}

		static void sm_Main()
		{
			FSThread.SetName("LazyThread");
			while (sem.WaitOne())
			{
				if (escape)
				{
					return;
				}

				bool Loop = false;
				// Drains every queued job per wake-up, so permits can outnumber jobs and later
				// wake-ups may find the list empty.
				while (!Loop)
				{
					JobObject jobObj = null;

					lock (listJob)
					{
						if (listJob.Count <= 0)
						{
							Loop = true;
							break;
						}
						jobObj = listJob[0];
						// FIFO order: jobs run one at a time in the order they were registered.
						listJob.RemoveAt(0);
					}

					using (new CheckTime("Working..." + jobObj.job.Method.Name + " / " + jobObj.extra))
					{
						bool needLog = true;

						try
						{
							jobObj.job(jobObj.obj);
						}
						catch (Exception e)
						{
							Exception innerEx = e;
							// Walks the inner-exception chain, so an interrupt wrapped by another
							// exception is logged briefly rather than as a full exception.
							while (innerEx != null)
							{
								if (innerEx is ThreadInterruptedException)
								{
									needLog = false;
									FSLogger.ErrorC($"ThreadInterruptedException");
									FSLogger.Error(e);
									break;
								}
								innerEx = innerEx.InnerException;
							}

							if (needLog == true)
							{
								FSLogger.Exception(e);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Throw the function into a separate thread.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="obj"></param>
		/// <since_tizen> 9 </since_tizen>
		public static void RegisterJob(DelegateJob job, object obj = null)
		{
			string extra = "";
			if (FSSystemProperty.IsDebugMode)
			{
				string stacktrace = FSLogger.StackTrace;
				try
				{
					// Takes a fixed frame of the stack text as a caller hint; a shorter trace
					// falls back to its last line.
					extra = stacktrace.Split('\n')[3];
				}
				catch (Exception)
				{
					extra = stacktrace.Split('\n').Last();
				}
			}
			RegisterJob(job, extra, obj);
		}

		/// <summary>
		/// Throw the function into a separate thread.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="obj"></param>
		/// <param name="caller"></param>
		/// <since_tizen> 9 </since_tizen>
		public static void RegisterJob(DelegateJob job, string caller, object obj)
		{
			lock (listJob)
			{
				listJob.Add(new JobObject(job, obj, caller));
			}
			try
			{
				sem.Release();
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
		}
	}
}
