/*
 * Runs queued work items on a fixed pool of background threads that Initialize creates once. Task
 * appends a job to a shared first-in, first-out list and releases one count on the instance's
 * semaphore. Each worker thread waits on that semaphore, takes the front job, runs it, and stores
 * its return value or exception on the job object. A synchronous caller blocks on a per-job
 * semaphore, which the worker releases when the job ends, and then gets the result or has the
 * exception rethrown. Finish sets a stop flag and wakes every worker so that each loop exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSParallelThread
    {
        /// <summary>
        /// Set by the constructor to the thread count. InternalFinish releases the semaphore this
        /// many times so that each worker wakes once and sees the stop flag.
        /// </summary>
        public static int NumOfTasks = 2; // The number of threads), DO NOT READ THIS VALUE OUTSIDE
        static FSParallelThread instance = null; // singleton
        /// <summary>
        /// Shared by all callers and workers and accessed under its own lock. Task adds jobs at the
        /// end and workers remove index 0, which gives first-in, first-out order.
        /// </summary>
        static List<ParallelObject> listWorker = new List<ParallelObject>(); // job list
        static object instanceLock = new object();
        static bool needCheckInstance = true;
        // Started jobList
        static List<string> jobList = new List<string>();
        /// <summary>
        /// Holds one queued job: the delegate and its argument, the caller description, an optional
        /// semaphore the worker releases when done, and the slots where the worker leaves the
        /// result or the caught exception for Task to read.
        /// </summary>
        private class ParallelObject
        {
            public string extra;
            public WorkerTask job = null;
            public object obj = null;
            public Semaphore sync = null;

            public object ret = null;
            public Exception ex = null;
            public ParallelObject(WorkerTask job, object obj, Semaphore sync, string _extra)
            {
                this.job = job;
                this.obj = obj;
                this.sync = sync;
                this.extra = _extra;
            }
        }
        Thread[] th = null;
        bool escape = false;
        /// <summary>
        /// Starts at 0 so workers block until work arrives. Each Task call adds one count, and more
        /// than 500 unconsumed counts makes Release throw SemaphoreFullException.
        /// </summary>
        Semaphore sem = new Semaphore(0, 500);
        /// <summary>
        /// Private, so only Initialize builds the instance. The threads start at once and block in
        /// mThread on the empty semaphore.
        /// </summary>
        FSParallelThread(int numberOfTasks)
        {
            NumOfTasks = numberOfTasks;
            th = new Thread[numberOfTasks];
            for (int i = 0; i < numberOfTasks; i++)
            {
                FSLogger.DebugC("[%d1] Task is created", i);
                th[i] = new Thread(unused => mThread());
                th[i].Start();
            }
        }
        /// <summary>
        /// Must run once before any Task call. A second call throws because an instance already
        /// exists.
        /// </summary>
        public static void Initialize(int numberOfTasks)
        {   
            FSPrivilegeUtil.PrivilegeChecker();

            FSLogger.DebugC("Initialize numberOfTask:%d1", numberOfTasks);
            // assertion test (for debuger)
            if (instance != null)
            {
                throw new Exception("FSParallelThread module is created already!");
            }
            // if Task is made in workerthreads (critical issue)
            lock (instanceLock)
            {
                instance = new FSParallelThread(numberOfTasks);
            }
        }
        /// <summary>
        /// Worker loop in which one semaphore count normally matches one queued job. The stop flag
        /// is checked again right after waking because InternalFinish wakes threads with no job
        /// queued.
        /// </summary>
        private void mThread()
        {

            FSThread.SetName("Parallel");


            FSLogger.DebugC("Start : %s1", s1: escape ? "T" : "F");
            while (escape == false)
            {
                FSLogger.DebugC("Waiting...");
                sem.WaitOne();
                if (escape)
                    break;
                FSLogger.DebugC("Wake Up");
                ParallelObject workstation = null;
                lock (listWorker)
                {
                    if (listWorker.Count > 0)
                    {
                        workstation = listWorker[0];
                        listWorker.RemoveAt(0);
                    }
                }

                // A wakeup can find the list empty, in which case the worker just waits again.
                if (workstation == null)
                    continue;
                using (CheckTime checkTime = new CheckTime("Working..." + workstation.job.Method.Name + " / " + workstation.extra))
                {
                    try
                    {

                        // The entry records the method name, the caller and the start time, so
                        // PrintJoblist can show what is running when the queue overflows.
                        string jobInfo = workstation.job.Method.Name + "/" + workstation.extra + "/" + FSLogger.CurrentTime();
                        lock (jobList)
                        {
                            jobList.Add(jobInfo);
                        }
                        workstation.ret = workstation.job(workstation.obj);

                        checkTime.Check(160);
                        lock (jobList)
                        {
                            jobList.Remove(jobInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is kept so that a synchronous caller can rethrow it.
                        // Asynchronous callers only see it in the log.
                        workstation.ex = ex;
                        FSLogger.Error(ex);
                    }
                    // Reached whether the job succeeded or threw, so a waiting caller is woken in
                    // both cases.
                    if (workstation.sync != null)
                        workstation.sync.Release();
                }
            }
            FSLogger.DebugC("End : %s1", s1: escape ? "T" : "F");
        }
        public static void Finish()
        {
            FSLogger.DebugC("Finish...");
            lock (instanceLock)
            {
                if (instance != null)
                    instance.InternalFinish();
            }
        }
        /// <summary>
        /// Setting escape before releasing means each woken worker sees the flag and leaves its
        /// loop instead of looking for a job. A job that is already running finishes first.
        /// </summary>
        void InternalFinish()
        {
            escape = true;
            for (int i = 0; i < NumOfTasks; i++)
                sem.Release();
        }
        /// <summary>
        /// Jobs are sorted on FIFO (queue basis)
        /// </summary>
        /// <param name="waitMs">default value:5000 ms</param>
        public static object Task(WorkerTask job, object obj = null, bool syncflag = false, int waitMs = 5000)
        {
            // The instance check runs under the lock until a call finds an instance. Later calls
            // skip the lock.
            if (needCheckInstance == true)
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        FSLogger.Exception(new Exception("FSParallelThread Instance is not created yet!!!"));
                    }
                    else
                    {

                        needCheckInstance = false;
                    }
                }
            }

            // information about caller
            string callerStackTrace = "";
            // In debug mode the fourth line of the current stack trace names the caller. If the
            // trace has fewer lines, the indexer throws and the last line is used instead.
            if (FSSystemProperty.IsDebugMode)
            {
                string trace = FSLogger.StackTrace;
                try
                {
                    callerStackTrace = trace.Split('\n')[3];
                }
                catch (Exception ex)
                {
                    callerStackTrace = trace.Split('\n').Last();

                }
                // Some of process doesn't include 4th line in callerstack.
            }
            FSLogger.DebugC("Task sync:%s1 COUNT:%d1 Caller:%s2", s1: syncflag ? "T" : "F", d1: jobList.Count, s2: callerStackTrace);
            Semaphore localSem = null;
            // Each synchronous job gets its own semaphore starting at 0, so WaitOne blocks until
            // the worker releases it or waitMs passes.
            if (syncflag) localSem = new Semaphore(0, 5);
            ParallelObject cargo = new ParallelObject(job, obj, localSem, callerStackTrace);
            lock (listWorker)
            {
                listWorker.Add(cargo);
            }
            try
            {
                lock (instanceLock)
                {
                    instance.sem.Release();
                }
            }
            catch (SemaphoreFullException he)
            {
                // Reached when 500 wakeups are already pending. The job stays in listWorker, and
                // the running and waiting jobs are logged.
                PrintJoblist();
                if (FSSystemProperty.IsDevelopMode)
                {
                    FSLogger.Exception(he);
                }
                else
                {
                    FSLogger.Error(he);
                }
            }
            catch(Exception he)
            {
                FSLogger.Error(he);
            }
            
            if (localSem != null) localSem.WaitOne(waitMs);
            if (cargo.ex != null)
                throw cargo.ex;
            return cargo.ret;
        }
        /// <summary>
        /// Logs how many jobs are still waiting in listWorker, followed by one line per job
        /// currently recorded as running.
        /// </summary>
        internal static void PrintJoblist()
        {
            int count = 0;
            lock (listWorker)
            {
                count = listWorker.Count;
            }
            FSLogger.ErrorC("<< Current job list :: %d1, waiting : %d2 >>", FSLogger.CurrentTime(), count);
            lock (jobList)
            {
                foreach (string joblist in jobList)
                {
                    FSLogger.ErrorC(joblist);
                }
            }
        }

        /// <summary>
        /// The job queued like Task(job) after callaterTime ms (008's delayed reads).
        /// </summary>
        public static void Task(WorkerTask job, int callaterTime)
        {
            // Calls the plain asynchronous Task(job) from a continuation after callaterTime ms, so
            // the job runs with a null argument and the caller does not wait.
            global::System.Threading.Tasks.Task.Delay(callaterTime).ContinueWith(_ => Task(job));
        }
    }
}
