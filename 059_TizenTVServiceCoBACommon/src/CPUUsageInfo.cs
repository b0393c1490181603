using System;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
	/// <summary>
	/// Check CPU usage
	/// </summary>
	public sealed class CPUUsageInfo
	{
		/// <summary>
		/// /proc/stat
		/// cpu user nice system idle iowait irq softirq
		/// cpu0 use nice sys idle iowait irq softirq 
		/// cpu1 use nice sys idle iowait irq softirq 
		/// cpu total use nice sys idle iowait irq softirq 
		/// </summary>
		public static bool GetCpuUsage(out long total, out long use)
		{
			FSPrivilegeUtil.PrivilegeChecker();

			bool ret = false;

			total = 0;
			use = 0;

			try {
				FileInfo cpuInfo = new FileInfo("/proc/stat");
				if (cpuInfo.Exists)
				{
					using (FileStream cpuFile = cpuInfo.Open(FileMode.Open, FileAccess.Read))
					{
						using (StreamReader reader = new StreamReader(cpuFile))
						{
							String str = reader.ReadLine();
							// Splitting on one space makes the double space after the "cpu" label
							// an empty field, so user time sits at index 2, not 1.
							String[] splitData = str.Split(' ');

							long user = Convert.ToInt64(splitData[2]);
							long nice = Convert.ToInt64(splitData[3]);
							long system = Convert.ToInt64(splitData[4]);
							long idle = Convert.ToInt64(splitData[5]);
							long iowait = Convert.ToInt64(splitData[6]);
							long irq = Convert.ToInt64(splitData[7]);
							long softirq = Convert.ToInt64(splitData[8]);

							// Steal and guest columns are left out of both sums; use is total
							// minus idle and iowait.
							total = user + nice + system + idle + iowait + irq + softirq;
							// Both values are cumulative counts, so load comes from the difference
							// of two samples, e.g. use 300 of total 1000 now and 600 of 1500 later
							// gives 300/500 = 60%.
							use = user + nice + system + irq + softirq;

							ret = true;
						}
					}
				}
			}
			catch(Exception e){
				FSLogger.Error(e); //CallerMethodName("GetCpuUsage")]
			}

			return ret;
		}
	}
}
