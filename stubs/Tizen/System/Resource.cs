// Stand-in for the OS CPU resource requests (Tizen.System.Resource): boosting and CPU inheritance, logged and granted.
namespace Tizen.System
{
    public static class Resource
    {
        public static int ResourceSetCpuBoosting(ResourcePidInfo pid, CpuBoostingLevel level)
        {
            Log.Info("Resource", $"CPU boosting {level} for pid {pid.Pid}");
            return 0;
        }

        public static int ResourceClearCpuBoosting(ResourcePidInfo pid)
        {
            Log.Info("Resource", $"CPU boosting cleared for pid {pid.Pid}");
            return 0;
        }

        public static int ResourceSetCpuInheritance(HighPerfomanceType type, string destination, int timeoutMs)
        {
            Log.Info("Resource", $"CPU inheritance {type} to {destination} for {timeoutMs} ms");
            return 0;
        }

        public static int ResourceRegisterCpuInheritanceDestination(string destination, ResourcePidInfo pid)
        {
            Log.Info("Resource", $"CPU inheritance destination {destination}: pid {pid.Pid}");
            return 0;
        }

        public static int ResourceUnregisterCpuInheritanceDestination(string destination)
        {
            Log.Info("Resource", $"CPU inheritance destination {destination} removed");
            return 0;
        }
    }
}
