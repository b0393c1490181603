using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Tizen.TV.Security;

namespace Tizen.TV.Service.CoBA.Common
{
    public partial class FSLogger {
        
        /// <summary>
        /// Directory that receives exception dumps and that ExceptionCount scans. The trailing
        /// slash matters because WriteFile builds paths by plain concatenation of this directory
        /// and the file name.
        /// </summary>
        internal static readonly string SSM_PATH = "/home/owner/share/def/";
        /// <summary>
        /// Limit on exceptionindex plus the number of "Exception*" files already in SSM_PATH. Once
        /// the sum reaches it, Exception writes no new dump there, though it still logs the summary
        /// lines.
        /// </summary>
        private static readonly int MAX_EXCEPTION = 20;

        /// <summary>
        /// Number of fractional digits MakeString prints for %f placeholders; it is also turned
        /// into a power of ten, so the default 6 scales the fraction by 1,000,000.
        /// </summary>
        public static int DecimalPointDigit { get; set; } = 6;
        /// <summary>
        /// Started once when the class loads; CurrentTime reports microseconds elapsed on this
        /// stopwatch.
        /// </summary>
        private static Stopwatch watch = Stopwatch.StartNew();
        /// <summary>
        /// Offset added to CurrentTime in LogTime and in every LogEvent timestamp, so all event
        /// times share one base.
        /// </summary>
        internal static long dloginittime;
        private static InitTime inittime = new InitTime();

        /// <summary>
        /// Initial capacity of the StringBuilder that LoggerDumpLatest uses for each line.
        /// </summary>
        internal static readonly int MAX_STR_BUFFER = 256;

        /// <summary>
        /// Stays null until CbInit runs; every use goes through a null check or the ?. operator, so
        /// events logged earlier simply skip dlog.
        /// </summary>
        private static Tizen.TV.Service.CoBA.Common.DlogLogger dlogLogger = null;
        /// <summary>
        /// Created only by m_SetLogFile when TAG appears in the control file. Its presence also
        /// switches the level methods from InternalLog to the Puts path.
        /// </summary>
        private static FileLogger fileLogger = null;
        /// <summary>
        /// Created when the class loads, unlike the other sinks, so Puts reaches it from the first
        /// event.
        /// </summary>
        private static HWLogger hwLogger = new HWLogger();
        /// <summary>
        /// Package name given to Initialize; PackageName reports an exception while it is empty,
        /// and it appears in every dump name and dump header.
        /// </summary>
        private static string applicationId = "";
        private static string ownerEmail = "";
        /// <summary>
        /// Count of exception events handled by this process. Exception adds it to the on-disk
        /// count to enforce MAX_EXCEPTION, and ExceptionFilename appends it so successive dumps get
        /// distinct names.
        /// </summary>
        private static int exceptionindex = 0;

        /// <summary>
        /// Guards logTime, which _Puts writes on the logger thread or on a caller's thread and
        /// LastTime reads from any thread.
        /// </summary>
        internal static readonly object autolock = new object();

        /// <summary>
        /// Text placed before every message handed to registered ILogger instances. WriteFile sets
        /// it to "EXP : " for the duration of a dump and clears it at the end; because it is
        /// static, it applies to messages from every thread while set.
        /// </summary>
        private static string prefix = "";

        /// <summary>
        /// Tag passed to dlog and InternalLog; each LogEvent copies the current value when it is
        /// constructed.
        /// </summary>
        internal static string TAG = null;
        private static int threadId = -1;

        /// <summary>
        /// Ring buffer of the most recent formatted lines. CbInit creates it only in debug mode;
        /// while it is null, WriteFile and SaveLatestLog write no history.
        /// </summary>
        private static LoggerDumpLatest loggerdumpLatest = null;
        private static SystemInfo infoSystem = null;
        private static PerformanceInfo infoPerformance = null;

        /// <summary>
        /// Set by Finish; ends the m_LoggerMain loop and lets a caller blocked in a sync Puts stop
        /// waiting.
        /// </summary>
        private static bool logEscape = false;
        /// <summary>
        /// Makes Initialize run its setup once; later calls only log an error.
        /// </summary>
        private static bool init = false;

        /// <summary>
        /// Default value of every numeric placeholder argument in the C methods. MakeString prints
        /// nothing for a %d or %f whose integer part equals it, so an unsupplied %d1 disappears
        /// from the output; a real argument of 9999999 is dropped the same way.
        /// </summary>
        private const int NULL_VALUE = 9999999;

        /// <summary>
        /// Cache of Enum.ToString results keyed by the boxed enum value.
        /// </summary>
        private static ConcurrentDictionary<Enum, string> dicEnum = new ConcurrentDictionary<Enum, string>();

        /// <summary>
        /// Time of the last event _Puts processed, per managed thread id; read through LastTime.
        /// </summary>
        private static Dictionary<int, long> logTime = new Dictionary<int, long>();

        private static char[] fileSeparator = new char[]{'\\', '/'};

        /// <summary>
        /// Returns the enum's name from the cache, filling the cache on first use; a null argument
        /// returns null.
        /// </summary>
        public static string GetEnumName(Enum e)
        {
            string strName = null;

            if (e == null) return null;

            // Two threads can miss at once and both compute the name; TryAdd keeps the first entry
            // and ignores the second, and both callers get the same text.
            if (!dicEnum.TryGetValue(e, out strName))
            {
                strName = e.ToString();
                dicEnum.TryAdd(e, strName);
            }

            return strName;
        }

        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private FSLogger() {
        }
        /// <summary>
        /// Fixed-size ring buffer of log lines. index is the next slot to overwrite, so once the
        /// buffer has wrapped, the slot at index holds the oldest entry. The base Puts does
        /// nothing; LoggerDumpLatest formats events into AddBuffer.
        /// </summary>
        private class LoggerDump {
            protected int MAX = 0;

            /// <summary>
            /// Array of MAX slots; slots never written stay null and History skips them. It also
            /// serves as the lock object for reads and writes.
            /// </summary>
            protected string[] history = null;
            protected int index = 0;
            protected string title = "";

            public LoggerDump(string title, int max) {
                this.title = title;
                this.MAX = max;

                history = new string[MAX];
            }

            public virtual void Puts(LogEvent ev) {                
            }

            /// <summary>
            /// Writes up to requestCount of the most recent lines, oldest first, between BEGIN and
            /// END markers. The enter argument is not read.
            /// </summary>
            public void History(StreamWriter writer, bool enter = false, int requestCount = 0) {
                writer.Write("\nLOG " + title + " BEGIN\n");

                // The same lock as AddBuffer, so the walk sees a stable index while the logger
                // thread keeps adding lines.
                lock(history) {                    
                    // Zero or any count above capacity means the whole buffer.
                    if (requestCount == 0 || requestCount > MAX) {
                        requestCount = MAX;
                    }

                    DebugC("History:%d1 %d2", index, requestCount);

                    // Start slot for the walk. With MAX 2000, index 5 and requestCount 10: (5 +
                    // 1990) % 2000 = 1995, and the loop visits 1995 to 1999 and then 0 to 4, ten
                    // slots. When requestCount equals MAX, i starts equal to index, and the
                    // do-while still visits every slot once before the condition is tested.
                    int i = (index + (MAX - requestCount)) % MAX;
                    int iCount = 0;

                    do {
                        if (!String.IsNullOrEmpty(history[i])) {
                            // Messages built by MakeString live inside a longer reusable string
                            // and end at a '\0'; only the text before the first NUL is written.
                            writer.WriteLine(history[i].Split('\0')[0]);
                        }
                        iCount++;
                        i = (i + 1) % MAX;
                    } while(i != index);

                    DebugC("##########%d1   %d2  cnt:%d3", i, index, iCount);
                }

                writer.Write("\nLOG " + title + " END\n");
            }
            
            /// <summary>
            /// Overwrites the oldest slot and advances index modulo MAX; the lock keeps this
            /// consistent with History.
            /// </summary>
            public void AddBuffer(string temp) {
                lock(history) {
                    history[index] = temp;
                    index = (index + 1) % MAX;
                }
            }
        }

        /// <summary>
        /// Ring buffer that stores each event as one formatted line; CbInit creates it with 2000
        /// slots.
        /// </summary>
        private class LoggerDumpLatest : LoggerDump {
            public LoggerDumpLatest(string title, int max) : base(title,max) {
            }

            public override void Puts(LogEvent ev) {
                // Keeps only the last segment after either separator, so both '/' and '\\' paths
                // reduce to a bare file name.
                string[] strTemp = ev.file.Split(new char[]{'\\', '/'});
                string temp = strTemp[strTemp.Length - 1];

                global::System.Text.StringBuilder buf = new global::System.Text.StringBuilder(FSLogger.MAX_STR_BUFFER);
                buf.AppendFormat("NS{0} T{1} {2}:{3}({4}){5}", ev.time.ToString(), ev.threadId.ToString(),
                    temp, ev.func, ev.line.ToString(), ev.s);

                AddBuffer(buf.ToString());
            }
        }

        /// <summary>
        /// Job registered with FSLazyThread by m_SetLogTag. It builds the ring buffer (debug mode
        /// only), the dlog sink with the TAG current at that moment, and the system and performance
        /// info objects. Until it runs, Puts skips dlog and history is empty.
        /// </summary>
        private static void CbInit(object obj) {
            if (FSSystemProperty.IsDebugMode) {
                loggerdumpLatest = new LoggerDumpLatest("LatestLog", 2000);
            }

            // Constructed with the TAG value that is current when the job runs.
            dlogLogger = new Tizen.TV.Service.CoBA.Common.DlogLogger(TAG);
            infoSystem = new SystemInfo();
            infoPerformance = new PerformanceInfo();
        }

        /// <summary>
        /// Stops SystemInfo and, in debug mode, shuts the logger thread down.
        /// </summary>
        public static void Finish() {
            infoSystem?.Finish();

            // The extra Release wakes m_LoggerMain from WaitOne; it then finds logEscape set and
            // leaves its loop. Sync waiters in Puts also stop polling once logEscape is true.
            if (FSSystemProperty.IsDebugMode) {
                logEscape = true;
                semLog.Release();
            }
        }

        private static void m_SetPackageName(string id) {
            applicationId = id;
        }

        /// <summary>
        /// Returns the stored package name. When it is empty, an exception-level event is logged,
        /// which also runs the dump path, and the empty value is still returned.
        /// </summary>
        public static string PackageName() {
            if (String.IsNullOrEmpty(applicationId)) {
                Exception(new Exception("Please call FSLogger.Initialize function first"));
            }
            return applicationId;
        }

        /// <summary>
        /// Only replaces TAG, which later LogEvents copy; unlike Initialize it neither registers
        /// CbInit nor starts the logger thread.
        /// </summary>
        public static void SetLogTag(string logTag) {
            TAG = logTag;
        }

        /// <summary>
        /// One-time setup. The order matters: m_SetLogTag must set TAG before m_SetLogFile, because
        /// m_SetLogFile compares TAG against the control file's tag list.
        /// </summary>
        public static void Initialize(string packageName, string logTag, string logFile = null, string ownerEmail = "") {
            // A repeated call logs an error and leaves the first configuration in place.
            if (init)
            {
                Error("FSLogger.initialize was already invoked.");
                return;
            }

            // Privilege setup and checks run before any logger state is set.
            FSPrivilegeUtil.Initialize();
            FSPrivilegeUtil.PrivilegeChecker();

            // Set before the setters run, so any later call is rejected even while this one is
            // still in progress.
            init = true;

            m_SetPackageName(packageName);
            m_SetLogTag(logTag);
            m_SetLogFile(logFile);
            m_SetOwnerEmail(ownerEmail);
        }

        /// <summary>
        /// Sets TAG, schedules CbInit and, in debug mode, starts the logger thread.
        /// </summary>
        private static void m_SetLogTag(string tag) {
            // FSLazyThread is initialized before RegisterJob is called.
            FSLazyThread.Initialize();

            TAG = tag;

            FSLazyThread.RegisterJob(new DelegateJob(CbInit), "FSLogger.m_SetLogTag");

            // Only debug mode gets the background logger, and with it the queue, the ring buffer
            // and sync flushing. The thread is created as a foreground thread and runs until
            // Finish sets logEscape; until it sets loggerMainReady, Puts skips the queue.
            if (FSSystemProperty.IsDebugMode) {
                Thread t = new Thread(p => m_LoggerMain());
                t.Start();

            }
        }

        /// <summary>
        /// Turns on file logging to path when TAG is listed in the control file; a null path leaves
        /// file logging off.
        /// </summary>
        private static void m_SetLogFile(string path) {
            if (path == null) return;
            
            try {              
                // The control file's first line is a '|'-separated list of tags, for example
                // "Alpha|Beta"; with TAG "Beta", a FileLogger is created for path.
                FileInfo fileInfo = new FileInfo("/home/owner/share/filelog");
                if (fileInfo.Exists) {
                    using (FileStream fileStream = fileInfo.Open(FileMode.Open)) {

                        string loggerTags = "";

                        using (StreamReader reader = new StreamReader(fileStream)) {
                            // An empty control file gives a null line, so the Split below throws;
                            // the catch logs it and file logging stays off.
                            loggerTags = reader.ReadLine();                    
                        }

                        string[] strArr = loggerTags.Split('|');

                        if (strArr.Length > 0) {
                            // Tags must match exactly; Contains here compares whole array
                            // elements, not substrings.
                            if (strArr.Contains(TAG)) {
                                fileLogger = new FileLogger(path);
                            }
                        }
                    }
                }

            } catch (global::System.Exception ex){
                Error($"Exception: {ex}");
            }
        }

        private static void m_SetOwnerEmail(string ownerEmail) {
            FSLogger.ownerEmail = ownerEmail;
        }

        public static string OwnerEmail() {
            return ownerEmail;
        }

        /// <summary>
        /// Returns the time of the last event processed for the given thread, or 0 when that thread
        /// has none.
        /// </summary>
        public static long LastTime(int threadId) {
            lock (autolock) {
                if (logTime.ContainsKey(threadId))
                    return logTime[threadId];
            }
            return 0;
        }

        /// <summary>
        /// Same time base as LogEvent.time, so callers can compare the two.
        /// </summary>
        public static long LogTime() {
            return CurrentTime() + dloginittime;
        }

        /// <summary>
        /// Microseconds since watch started. 1000000000 / Frequency is the whole number of
        /// nanoseconds per tick; for example, Frequency 10,000,000 gives 100 ns per tick, so
        /// 5,000,000 ticks give 500,000,000 ns and, divided by 1000, 500,000 microseconds.
        /// </summary>
        public static long CurrentTime() {
            return 1000000000L / Stopwatch.Frequency * watch.ElapsedTicks / 1000L;
        }

        /// <summary>
        /// Current Unix time in seconds, narrowed to a 32-bit int.
        /// </summary>
        public static int CurrentUTC() {
            return (Int32)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static long CurrentUTCLong() {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Hook that adds data to each exception dump. WriteFile passes the dump's writer by
        /// reference; the implementation may write to it directly and may also return text, which
        /// WriteFile appends.
        /// </summary>
        public interface IExceptionLog {
            string DebugInfo(ref StreamWriter writer);
        }

        /// <summary>
        /// WriteFile calls registered hooks in registration order for each dump. This list takes no
        /// lock.
        /// </summary>
        public static void RegisterException(IExceptionLog exp) {
            listException.Add(exp);
        }
        public static void UnregisterException(IExceptionLog exp) {
            listException.Remove(exp);
        }

        private static List<IExceptionLog> listException = new List<IExceptionLog>();

        /// <summary>
        /// External sink. Puts calls it for every event with prefix placed before the message and
        /// the source location and time split into separate arguments.
        /// </summary>
        public interface ILogger {
            void Print(LogLevel level, string tag, string s, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time);
        }

        internal interface IInternalLogger {
            void Print(LogEvent ev);
        }

        private static List<ILogger> listLogger = new List<ILogger>();

        /// <summary>
        /// Registration and removal take the list's lock; Puts works on a snapshot, so a change
        /// made during printing affects only later events.
        /// </summary>
        public static void RegisterLogger(ILogger logger) {
            lock (listLogger) {
                listLogger.Add(logger);
            }
        }

        public static void UnregisterLogger(ILogger logger) {
            lock (listLogger) {
                listLogger.Remove(logger);
            }
        }

        /// <summary>
        /// Builds the dump file name
        /// "Exception__&lt;app&gt;__&lt;process&gt;__&lt;pid&gt;__&lt;thread&gt;__&lt;status&gt;__&lt;build&gt;__&lt;version&gt;__&lt;index&gt;.log".
        /// Status comes from two hashes of the message plus the line number and member name, or,
        /// when the event carries a named CallObject, from that name. Each call reads
        /// exceptionindex as it is, so WriteFile and Exception get the same name for one event.
        /// </summary>
        private static String ExceptionFilename(LogEvent ev) {
            string strBuild;
            // Read as well by WriteFile; '/' is replaced in both places because the value becomes
            // part of a file name.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BuildString, out strBuild);

            // "/" is an illegal character in file name => replace it with "."
            strBuild = strBuild.Replace("/", ".");

            // Get SW version number
            string strExtVersion;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SwVersionModel, out strExtVersion);

            // Get thread name
            var thread = Thread.CurrentThread;
            // Unnamed threads are named by their managed thread id instead.
            string thread_name = thread.Name;
            if (string.IsNullOrEmpty(thread_name))
            {// thread.name == null
                thread_name = Thread.CurrentThread.ManagedThreadId.ToString();
            }

            // Caculating number of /SSS and /SSE
            String p = ev.s;
            // First pass: counts characters that belong to "/SS" ... "/SE" spans, markers
            // included, three per marker. For "a/SSxy/SEb": 3 + 2 + 3 = 8, leaving 2 counted
            // characters, 'a' and 'b'.
            int numberWordCountInside = 0;
            bool flag = false;
            // A marker match advances i past all three characters, and a character is counted only
            // while a "/SS" span is open.
            for (int i = 0; i < p.Length; i++)
            {
                if ((i + 3 <= p.Length)
                  && (p.Substring(i, 3) == "/SS"))
                {
                    numberWordCountInside += 3;
                    i += 2;
                    flag = true;
                    continue;
                }
                else if ((i + 3 <= p.Length)
                  && (p.Substring(i, 3) == "/SE"))
                {
                    numberWordCountInside += 3;
                    i += 2;
                    flag = false;
                    continue;
                }

                if (flag)
                {
                    ++numberWordCountInside;
                    continue;
                }
            }

            // Caculating Hash-Line code
            long crcLines = 0;
            // Second pass: hashes only the characters outside the spans, so text marked with "/SS"
            // and "/SE" does not change the name.
            bool flagInside = false;
            long exceptionLength = p.Length - numberWordCountInside;
            int count = 0;
            for (int i = 0; i < p.Length; i++)
            {
                if ((i + 3 <= p.Length)
                  && (p.Substring(i, 3) == "/SS"))
                {
                    flagInside = true;
                    i += 2;
                    continue;
                }
                else if ((i + 3 <= p.Length)
                  && (p.Substring(i, 3) == "/SE"))
                {
                    flagInside = false;
                    i += 2;
                    continue;
                }

                if (flagInside)
                {
                    continue;
                }

                // Operator precedence makes this (p[i] * 31) XOR (characters left after this one);
                // ^ is XOR, not a power. For counted text "AB": 'A' gives 2015 ^ 1 = 2014, 'B'
                // gives 2046 ^ 0 = 2046, total 4060, printed as "000FDC".
                crcLines += p[i] * 31 ^ p.Length - numberWordCountInside - count - 1;
                count++;
            }

            // Caculating Hash-Header code
            long crcHeader = 0;
            // Third hash: taken over the first line only, from after the header text to the end of
            // that line.
            using (StringReader r = new StringReader(p))
            {
                string Header = "Exception !!!: ";
                string line = r.ReadLine();
                // If the header is not found, IndexOf returns -1 and the cut starts at offset 14
                // (Header.Length - 1).
                line = line.Substring(line.IndexOf(Header) + Header.Length);

                for (int i = 0; i < line.Length; i++)
                {
                    crcHeader += line[i] * 31 ^ line.Length - i - 1;
                }
                // The modulus keeps the value in 0..4092, so "{0:X3}" prints at most three hex
                // digits.
                crcHeader %= 4093;
            }

            // Illegal characters cannot be used to create a folder/file.
            string status = "";
            // X6 pads the line hash to at least six hex digits; a larger hash prints more digits,
            // and the 30-character cut below bounds the total.
            status = String.Format("{0:X6}", crcLines) + "." + String.Format("{0:X3}", crcHeader) + "." + ev.line.ToString() + ev.func;

            // When the event carries a FSThreadWatchdog.CallObject with a name, that name plus the
            // member name replaces the hash-based status entirely.
            if (ev.obj != null)
            {
                FSThreadWatchdog.CallObject call = ev.obj as FSThreadWatchdog.CallObject;
                if (call != null)
                {
                    if (call.name != null)
                    {
                        string strPackageName = call.name;
                        strPackageName = strPackageName.Replace("_", ".");
                        strPackageName = strPackageName.Replace(" ", ".");
                        strPackageName = strPackageName.Replace(";", ".");
                        strPackageName = strPackageName.Replace(":", ".");
                        strPackageName = strPackageName.Replace("(", ".");
                        strPackageName = strPackageName.Replace(")", ".");
                        strPackageName = strPackageName.Replace("/", ".");
                        strPackageName = strPackageName.Replace("\\", ".");

                        status = strPackageName + "." + ev.func;
                    }
                }
            }

            // The status part is cut to at most 30 characters, whichever form it took.
            int len = status.Length;
            status = status.Substring(0, len < 30 ? len : 30);

            // The Process object is disposed once the name and id have been read.
            using (Process proc = Process.GetCurrentProcess())
            {
                String process = proc.ProcessName;
                // The thread name and status are inserted without further character changes, and
                // the index makes names from one process differ between exceptions.
                var m_result = "Exception__" + applicationId + "__" + process + "__" + proc.Id + "__" + thread_name + "__"
                    + status + "__" + strBuild + "__" + strExtVersion + "__" + exceptionindex + ".log"; 

                return m_result;
            }
        }
        
        /// <summary>
        /// Writes a dump into directory dumpDir and returns the final path. If copyDir is not empty, a
        /// copy is placed there as well.
        /// </summary>
        private static String WriteFile(String dumpDir, String copyDir, LogEvent ev) {
            // Marks messages that registered ILoggers receive during the dump; the end of the
            // method resets it.
            FSLogger.prefix = "EXP : ";

            // The id is written to InternalLog directly and also through DebugC, which goes
            // through Puts.
            int threadID = Thread.CurrentThread.ManagedThreadId;
            Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "--- Congratulations. An exception occurred. --------------------------- : " + threadID);
            FSLogger.DebugC("--- Congratulations. An exception occurred. --------------------------- : %d1", threadID);

            string strBuild;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BuildString, out strBuild);
            strBuild = strBuild.Replace("/", ".");

            string strExtVersion;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SwVersionModel, out strExtVersion);

            Process proc = Process.GetCurrentProcess();
            String process = proc.ProcessName;

            // The same name is later shown by Exception's summary, because exceptionindex does not
            // change until that method finishes.
            String filename_ = ExceptionFilename(ev); 
            // The dump is built under a "TEMP_" name and moved to its final name at the end. The
            // temporary name does not match ExceptionCount's "Exception*" pattern, so unfinished
            // dumps are not counted.
            String tempStr = dumpDir + "TEMP_" + filename_;

            String fileStr = dumpDir + filename_;

            FSLogger.DebugC("NAME:%s1", s1: tempStr);

                string outStr = "";

                try {

                    // Step 1, Log on close-relative file.
                    using (Stream outs = File.Open(tempStr, FileMode.OpenOrCreate)) {
                        // Step 1 writes the header: app id, process id, level, message, the stack
                        // of the current thread, and the event's source location.
                        using (StreamWriter writer = new StreamWriter(outs)) {
                            string exceptionMessage = String.Format("Exception !!! : [{0}] [{1}] {2} {3}\n\n{4}", applicationId, proc.Id, ev.level.ToString(), ev.s, Environment.StackTrace);

                            outStr = exceptionMessage;
                            outStr += "\n\nException:" + ev.file + "/" + ev.func + "(" + ev.line.ToString() +")";

                            outStr += "\nEnd of exception\n";
                            
                            writer.WriteLine(outStr);

                            // The stack trace is used as the MakeString template, so it is cut to
                            // the per-thread buffer's length, and any '%' in it is read as a
                            // placeholder.
                            FSLogger.ErrorC(Environment.StackTrace);
                        }
                    }       

                    FSLogger.DebugC("DONE");
                    // Second step reopens the same file for append and adds the ring-buffer
                    // history and each hook's output, each section followed by a "C
                    // <microseconds>" marker.
                    using (Stream outs = File.Open(tempStr, FileMode.Append))
                    {
                        StreamWriter writer = new StreamWriter(outs);

                        try
                        {
                            // A failure while writing history is logged, and the hooks still run.
                            writer.WriteLine("C " + CurrentTime().ToString() + "\n");

                            loggerdumpLatest?.History(writer, true);
                            writer.WriteLine("C " + CurrentTime().ToString() + "\n");
                        }
                        catch (Exception) {
                            FSLogger.DebugC("Can't write logger history:%s1", s1: fileStr);
                        }

                        // A failing hook is logged by type name and message, and the remaining
                        // hooks still run.
                        foreach (IExceptionLog exp in listException) {

                            try {
                                FSLogger.DebugC("START Exception : %s1", s1: exp.GetType().Name);
                                // The writer is passed by reference, so whatever writer the hook
                                // leaves behind receives the following writes and the Dispose
                                // below.
                                string temp = exp.DebugInfo(ref writer);
                                if (!String.IsNullOrEmpty(temp))
                                {
                                    writer.Write(temp);
                                }
                                writer.WriteLine("C " + CurrentTime().ToString() + "\n");

                            }
                            catch(Exception e) {
                                FSLogger.DebugC("ERROR : %s1 / %s2", s1: exp.GetType().Name, s2: e.Message);
                            }
                        }

                        // Disposing the StreamWriter flushes it and closes the stream; the process
                        // object is disposed here too.
                        writer.Dispose();
                        proc.Dispose();
                    }
                    FSLogger.DebugC("DONE");
                    global::System.Threading.Thread.Sleep(100);

                }
                catch (Exception e) {
                    FSLogger.DebugC("WRITE Exception : %s1", s1: e.Message);
                    Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "WRITE Exception : " + e.Message);
                }

                // Log address at new file.
                if (!String.IsNullOrEmpty(copyDir))
                {
                    // Copy to a second directory, used by Exception in develop mode for a USB
                    // mount path. The copy gets the final name, not the TEMP_ one.
                    try
                    {
                        using (StreamReader reader = new StreamReader(tempStr))
                        {
                            string temp = reader.ReadToEnd();

                            // A failed copy is logged and does not prevent the move below.
                            using (StreamWriter writer = new StreamWriter(copyDir + filename_))
                            {
                                writer.Write(temp);
                            }
                        }
                    }
                    catch (Exception e) {
                        FSLogger.DebugC("COPY Exception : %s1", s1: e.Message);
                        Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "COPY Exception : " + e.Message);
                }
                    }

                // Step 3, Move the temporary file to its final name.
                try {
                    FSLogger.DebugC("%s1 -> %s2", s1: tempStr, s2: fileStr);
                    // Step 3 renames the temporary file to its final name; the move fails if the
                    // final file already exists.
                    File.Move(tempStr, fileStr);
                    
                }
                catch (Exception e) {
                    FSLogger.DebugC("MOVE Exception : %s1", s1: e.Message);
                    Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "MOVE Exception : " + e.Message);
                    // When the move fails and a file with the final name exists, the temporary
                    // file is deleted; otherwise it stays on disk.
                    if (File.Exists(fileStr)) {
                        File.Delete(tempStr);
                    }
                }
            // Clears the prefix set at the start. The final path is returned even when a write,
            // copy or move failed.
            FSLogger.prefix = "";
            threadID = -1;
            return fileStr; // log address
        }

        /// <summary>
        /// Counts entries in SSM_PATH whose names start with "Exception". A missing directory or
        /// another I/O error is logged and the count so far is returned, 0 when the directory is
        /// missing.
        /// </summary>
        private static int ExceptionCount() {
            int count = 0;
            try {
                string[] files = Directory.GetFiles(SSM_PATH, "Exception*");
                foreach (string str in files) {
                    FileInfo fileInfo = new FileInfo(str);
                    if (fileInfo.Exists) {
                        count += 1;
                    }
                }
            }
            catch (Exception e) {
                FSLogger.DebugC("MESSAGE : %s1", s1: e.Message);
            }
            return count;
        }

        /// <summary>
        /// Handles one exception-level event on the calling thread: writes a dump when under the
        /// limit, falls back to a USB stick in develop mode, then logs a summary line and advances
        /// exceptionindex.
        /// </summary>
        private static void Exception(LogEvent ev) {
            // It would overwrite the exception folder after exp max.
            int count;
            count = ExceptionCount();
            String filename = "";
            String usbMountPath = "";

            // In develop mode the first USB mount found becomes the copy directory for the dump.
            if (FSSystemProperty.IsDevelopMode) {
                List<USBInfo> listUSB = USBInfo.GetUSBs();
                foreach (USBInfo usb in listUSB) {
                    usbMountPath = usb.MountPath + "/";
                    FSLogger.DebugC("USB MountPath : %s1", s1: usbMountPath);
                    break;
                }
            }

            // Dumps are written only while the total stays below MAX_EXCEPTION. With 18 files on
            // disk and exceptionindex 2, 18 + 2 = 20 is not below 20, so this dump is skipped.
            if ((exceptionindex + count) < MAX_EXCEPTION) {
                try {
                    DirectoryInfo directoryInfo = new DirectoryInfo(SSM_PATH);
                    if (!directoryInfo.Exists) {
                        directoryInfo.Create();
                    }
                }
                catch (Exception e) {
                    FSLogger.ErrorC("MESSAGE:%s1", s1: e.Message);
                }
                // A directory creation failure is only logged; WriteFile then attempts the write
                // anyway and logs its own errors.
                filename = WriteFile(SSM_PATH, usbMountPath, ev);
            }

            // In develop mode, when the limit skipped the dump above, the dump goes straight to
            // the first USB mount instead.
            if (FSSystemProperty.IsDevelopMode) {
                //Enumerate USB path to get USB mount path
                string targetUSB = "";

                List<USBInfo> listUSB = USBInfo.GetUSBs();
                foreach (USBInfo usb in listUSB) {
                    targetUSB = usb.MountPath + "/";
                    FSLogger.DebugC("USB MountPath : %s1", s1: targetUSB);
                    break;
                }

                FSLogger.DebugC("Filename:%s1 , %s2, USB Mount: %s3", s1: filename, s2: (String.IsNullOrEmpty(filename) == true) ? "T" : "F",
                    s3: (String.IsNullOrEmpty(targetUSB) == false) ? "T" : "F");
                // filename is empty only when WriteFile was not called, because WriteFile returns
                // a non-empty path.
                if (String.IsNullOrEmpty(filename) && (String.IsNullOrEmpty(targetUSB) == false)) {
                    WriteFile(targetUSB, "", ev);
                }

            }

            FSLogger.DebugC("Write Seriailog");
            Process proc = Process.GetCurrentProcess();

            // Recomputed with the same exceptionindex, so it matches the name WriteFile used for
            // this event.
            String filename_ = ExceptionFilename(ev);
            
            string exceptionMessage = String.Format("Exception !!! : [{0}] [{1}] [{2}] {3} {4}", applicationId, proc.Id,
                    filename_,
                    ev.level.ToString(), ev.s);

            proc.Dispose();

            // The summary goes to InternalLog even when no dump was written.
            Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "-------------------\r\n" + exceptionMessage);
            Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "ExceptionDump finished: '" + usbMountPath + filename_ + "'");

            // Incremented for every exception event, whether or not a dump was written, so it also
            // counts toward MAX_EXCEPTION.
            exceptionindex++;            
        }

        /// <summary>
        /// Set by m_LoggerMain when it starts; before that, Puts sends events only to the direct
        /// sinks.
        /// </summary>
        private static bool loggerMainReady = false;

        /// <summary>
        /// One queued log record. Normal events carry the message and source location; Sync events
        /// carry only a Semaphore in obj, which the logger thread releases when it reaches them.
        /// </summary>
        internal class LogEvent {
            public enum Type { Normal, Sync };
            public Type type;

            public long time;
            public int threadId;

            public LogLevel level;
            public string tag;
            public string s;
            public string func;
            public string file;
            public int line;
            public bool sync;

            public object obj = null;

            /// <summary>
            /// Marker constructor; level, message and location stay at their defaults, and only the
            /// type, obj, time and thread id are set.
            /// </summary>
            public LogEvent(Type type, object obj) {
                this.type = type;
                this.obj = obj;

                time = CurrentTime() + dloginittime;
                threadId = Thread.CurrentThread.ManagedThreadId;
            }

            /// <summary>
            /// The time, thread id and TAG are taken here on the calling thread, so they reflect
            /// when and where the event was created rather than when the logger thread processes
            /// it.
            /// </summary>
            public LogEvent(LogLevel level, string s, string memberName, string path,
                int line, bool sync = false, object obj = null) {

                this.obj = obj;

                time = CurrentTime() + dloginittime;
                threadId = Thread.CurrentThread.ManagedThreadId;
                tag = TAG;
                this.level = level;
                this.s = s;
                this.func = memberName;
                this.file = path;
                this.line = line;
                this.sync = sync;
            }
        }

        /// <summary>
        /// Double buffer: producers append to listGlobalLog under lock(semLog), and the logger
        /// thread swaps the two lists under the same lock and drains listLocalLog outside it.
        /// </summary>
        private static List<LogEvent> listGlobalLog = new List<LogEvent>();
        private static List<LogEvent> listLocalLog = new List<LogEvent>();

        /// <summary>
        /// Counts queued events; each Puts releases once per event. 50000 is the most it can hold,
        /// and Release beyond that throws.
        /// </summary>
        private static Semaphore semLog = new Semaphore(0, 50000);

        /// <summary>
        /// Logger thread loop. It waits for a signal, swaps out the whole pending list, absorbs the
        /// signals for the rest of the batch, then processes events in order until logEscape is
        /// set.
        /// </summary>
        private static void m_LoggerMain() {
            FSThread.SetName("FSLogger");
            loggerMainReady = true;

            while (!logEscape) {
                try {
                    // Blocks until at least one event or Finish's release arrives.
                    semLog.WaitOne();

                    int countWait = 0;

                    lock (semLog) {
                        // One signal has already been used by WaitOne, so the remaining signals to
                        // absorb are Count - 1; with an empty list this is -1 and nothing is
                        // absorbed.
                        countWait = listGlobalLog.Count - 1;
                        if (listGlobalLog.Count > 0) {
                            List<LogEvent> temp = listGlobalLog;
                            listGlobalLog = listLocalLog;
                            listLocalLog = temp;
                        }
                    }

                    // Takes the extra signals for this batch with a 1 ms timeout, so the semaphore
                    // count tracks the queue. For example, five queued events: WaitOne took one,
                    // and this loop takes four. A missing signal ends the loop early.
                    for (; countWait > 0; countWait--) {
                        if (!semLog.WaitOne(1)) {
                            break;
                        }
                    }

                    if (listLocalLog.Count > 0) {
                        foreach (LogEvent ev in listLocalLog) {
                            // Events are processed in queue order, so reaching a Sync marker means
                            // every event queued before it has reached the ring buffer.
                            switch (ev.type) {
                                case LogEvent.Type.Normal:
                                    _Puts(ev);
                                    break;
                                // Releasing the waiter's semaphore lets the sync Puts continue.
                                case LogEvent.Type.Sync:
                                    (ev.obj as Semaphore).Release();
                                    break;
                            }
                        }
                        listLocalLog.Clear();
                    }
                } catch (global::System.Exception e) {
                    // An exception in the loop is reported to dlog with this method's frame, and
                    // the loop continues.
                    global::System.Diagnostics.StackTrace stackTrace = new global::System.Diagnostics.StackTrace(new global::System.Diagnostics.StackFrame(true));

                    global::System.Diagnostics.StackFrame caller = stackTrace.GetFrame(0);
                    if (dlogLogger != null)
                    {
                        dlogLogger.Print(
                            new LogEvent(LogLevel.ERR, e.Message, caller?.GetMethod().Name, caller?.GetFileName(),
                                caller?.GetFileLineNumber() ?? 0));
                    }
                }
            }
        }

        /// <summary>
        /// Delivers one event. When the logger thread is running, normal events are queued for the
        /// ring buffer and sync events wait for the queue to drain. In every case the event then
        /// goes directly to the file, dlog, HW and registered sinks on the calling thread, and
        /// exception-level events end in a dump.
        /// </summary>
        internal static void Puts(LogEvent ev) {
            // Before the logger thread is ready, the queue and ring buffer are skipped and only
            // the direct sinks below run.
            if (loggerMainReady) {
                if (ev.s == null) {
                    ev.s = String.Empty;
                } else {
                    // The C methods pass their per-thread buffer, which MakeString overwrites in
                    // place on that thread's next call, so the queued event needs its own copy of
                    // the text.
                    ev.s = string.Copy(ev.s);
                }

                // When Release throws, for example because the count would pass 50000, the event
                // is handed to dlog here.
                if (ev.sync == false) {
                    lock (semLog) {
                        listGlobalLog.Add(ev);
                    }
                    try {
                        semLog.Release();
                    } catch (global::System.Exception) {
                        dlogLogger?.Print(ev);
                    }
                } else {
                    // Sync path: queue a marker with a private semaphore and wait until the logger
                    // thread releases it. Only then is the event added to the ring buffer on this
                    // thread, after everything queued earlier, before any dump writes the history.
                    Semaphore sem = new Semaphore(0, 50);

                    lock (semLog) {
                        listGlobalLog.Add(new LogEvent(LogEvent.Type.Sync, sem));
                    }

                    semLog.Release();

                    // Polls every 100 ms so Finish can end the wait by setting logEscape.
                    while (logEscape == false) {
                        if (sem.WaitOne(100)) {
                            break;
                        }
                    }

                    long curr = CurrentTime() + dloginittime;

                    _Puts(ev);
                }
            }

            // Every event reaches these sinks synchronously on the calling thread, whether or not
            // it was queued.
            fileLogger?.Print(ev);
            dlogLogger?.Print(ev);
            hwLogger?.Print(ev);

            List<ILogger> targets = null;

            // Copy the list under the lock so sinks run without holding it, and registration
            // changes during printing cannot break the loop.
            lock (listLogger) {
                targets = new List<ILogger>(listLogger);
            }

            foreach (ILogger logger in targets) {
                logger.Print(ev.level, ev.tag, prefix + ev.s, ev.func, ev.file, ev.line, ev.threadId, ev.time);
            }

            // The dump runs on the calling thread after all sinks have printed the event.
            if (ev.level == LogLevel.EXCEPTION) {
                Exception(ev);
            }
        }

        /// <summary>
        /// Records the event's time for LastTime and appends the event to the ring buffer; called
        /// on the logger thread, or on the caller's thread for sync events.
        /// </summary>
        private static void _Puts(LogEvent ev) {
            //watch to calculate internal time
            lock (autolock) {
                logTime[ev.threadId] = ev.time;
            }

            loggerdumpLatest?.Puts(ev);
        }

        // 미리 포맷된 형식에 로그를 남기는 기능. 숫자 apha. uint64_t, string, double 
        public static unsafe void MakeString(string _dest, string _sour, long d1, long d2, long d3, long d4, long d5,
                string s1, string s2, string s3, string s4, string s5,
                double f1, double f2, double f3, double f4, double f5) {

                // Fills _dest in place from template _sour, writing into the string's own memory
                // through a pinned pointer. Placeholders are %d1..%d5 for longs, %s1..%s5 for
                // strings, %f1..%f5 for doubles and %% for a literal percent sign. Output stops at
                // _dest.Length - 1 characters and ends with a '\0'; the template is read up to its
                // terminating NUL.
                int iTemp = 0;
                // The last usable slot is kept back so there is always room for the closing NUL.
                int iLen = _dest.Length - 1;
                int iDes = 0;
                int iSour = 0;

                fixed(char* ptrDes = _dest) {
                    fixed(char* ptrSour = _sour) {

                        // Pinned strings end with a NUL, so this loop stops at the end of the
                        // template as well as when the destination is full.
                        while (ptrSour[iSour] != '\0' && iDes < iLen) {
                            if (ptrSour[iSour] == '%') {
                                iSour++;
                                char type = ptrSour[iSour];

                                // A letter after % other than d, f, s or % matches no case, and
                                // the iSour++ at the bottom skips it, so it prints nothing.
                                switch (type) {
                                    case 'd':
                                    case 'f':
                                        iSour++;
                                        // The index is one digit after the type letter; a digit
                                        // outside 1..5 selects no argument, so %d9 prints "0" and
                                        // %s9 prints "null".
                                        iTemp = ptrSour[iSour] - '0';

                                        long iBufferD = 0;
                                        long iBuffer = 0;
                                        int flag = 1;

                                        // flag counts digit passes: 1 for %d, and 2 for %f, where
                                        // the integer part comes first and the fraction second.
                                        if (type == 'd') {
                                            switch (iTemp) {
                                                case 1:
                                                iBufferD = d1;
                                                break;
                                                case 2:
                                                iBufferD = d2;
                                                break;
                                                case 3:
                                                iBufferD = d3;
                                                break;
                                                case 4:
                                                iBufferD = d4;
                                                break;
                                                case 5:
                                                iBufferD = d5;
                                                break;
                                            }
                                        } else if (type == 'f') {
                                            double d = 0;
                                            switch (iTemp) {
                                                case 1:
                                                d = f1;
                                                break;
                                                case 2:
                                                d = f2;
                                                break;
                                                case 3:
                                                d = f3;
                                                break;
                                                case 4:
                                                d = f4;
                                                break;
                                                case 5:
                                                d = f5;
                                                break;
                                            }
                                            // The integer part is truncated toward zero into an
                                            // int.
                                            iBufferD = (int)d;
                                            int mulply = 1;
                                            int tempDigit = DecimalPointDigit;
                                            while(tempDigit-- != 0)
                                            {
                                                mulply *= 10;
                                            }
                                            // The fraction is scaled with a leading 1 so its
                                            // leading zeros survive as digits. For 2.5 with 6
                                            // digits: (0.5 + 1) * 1000000 = 1500000; the second
                                            // pass prints digits until only that 1 remains, giving
                                            // "2.500000".
                                            iBuffer = (int)((Math.Abs(d - iBufferD) + 1) * mulply);
                                            flag = 2;
                                            // Between -1 and 0 the integer part is 0, so the sign
                                            // is written here.
                                            if (d < 0 && iBufferD == 0) {
                                                // For -0.25 the integer part is 0 and has no sign,
                                                // so '-' is written here; the output is "-0.250000".
                                                ptrDes[iDes++] = '-';
                                                if (!(iDes < iLen)) {
                                                    goto LOG_OUT;
                                                }
                                            }
                                        }

                                        // Negative integers get '-' and are then printed as a
                                        // magnitude, so -2.5 prints "-2.500000".
                                        if (iBufferD < 0) {
                                            ptrDes[iDes++] = '-';
                                            if (!(iDes < iLen)) {
                                                goto LOG_OUT;
                                            }

                                            iBufferD = -iBufferD;
                                        } else if (iBufferD == NULL_VALUE) {
                                            // A value equal to NULL_VALUE skips the placeholder
                                            // and its index digit and prints nothing.
                                            iSour++;
                                            continue;
                                        }

                                        // Digits are written least significant first and then
                                        // reversed in place; for 123 the buffer gets '3','2','1'
                                        // and becomes "123". The do-while writes at least one
                                        // digit, so 0 prints "0".
                                        do { // '%0.2f'
                                            int start = iDes;
                                            int digit = 20;
                                            // The fraction pass is limited to DecimalPointDigit
                                            // digits; integer passes allow up to 20, enough for
                                            // any long.
                                            if (type == 'f' && flag == 1) {
                                                digit = DecimalPointDigit;
                                            }
                                            do {
                                                if (digit-- == 0) {
                                                    break;
                                                }

                                                *((ushort *)(ptrDes + (iDes++))) = (ushort)((iBufferD % 10) + 48);
                                                if (!(iDes < iLen)) {
                                                    goto LOG_OUT;
                                                }
                                                iBufferD /= (int)10;

                                                // During the fraction pass, stop when only the
                                                // leading 1 added above is left, so it is never
                                                // printed.
                                                if (type == 'f' && flag == 1 && iBufferD == 1) {
                                                    break;
                                                }
                                            } while (iBufferD != 0);
                                            int end = iDes - 1;
                                            int times = (end - start + 1) / 2;
                                            for (int i = 0; i < times; i++, start++, end--) {
                                                char tempChar = ptrDes[start];
                                                ptrDes[start] = ptrDes[end];
                                                ptrDes[end] = tempChar;
                                            }

                                            // After the integer pass of %f, write the point and
                                            // switch to the scaled fraction for the second pass.
                                            if (flag == 2) {
                                                ptrDes[iDes++] = '.';
                                                if (!(iDes < iLen)) {
                                                    goto LOG_OUT;
                                                }
                                                iBufferD = iBuffer;
                                            }
                                        } while (--flag != 0);
                                        break;

                                    case 's':
                                        iSour++;
                                        iTemp = ptrSour[iSour] - '0';
                                        string tempString = null;

                                        switch (iTemp) {
                                            case 1:
                                                tempString = s1;
                                                break;
                                            case 2:
                                                tempString = s2;
                                                break;
                                            case 3:
                                                tempString = s3;
                                                break;
                                            case 4:
                                                tempString = s4;
                                                break;
                                            case 5:
                                                tempString = s5;
                                                break;
                                        }

                                        // A null or unselected string argument prints as the text
                                        // "null".
                                        if (tempString == null) {
                                            tempString = "null";
                                        }

                                        fixed(char* cBuffer = tempString) {
                                            int i = 0;
                                            while (cBuffer[i] != '\0') {
                                                // A surrogate pair is written only when both halves
                                                // fit, so a truncated string never ends with half a
                                                // pair.
                                                if (i + 1 < tempString.Length && Char.IsSurrogatePair(cBuffer[i], cBuffer[i + 1])) {
                                                    if (!(iDes + 1 < iLen))
                                                        goto LOG_OUT;
                                                }
                                                ptrDes[iDes++] = cBuffer[i++];

                                                if (!(iDes < iLen)) {
                                                    goto LOG_OUT;
                                                }
                                            }
                                        }

                                        break;
                                    case '%':
                                        ptrDes[iDes++] = '%';
                                        if (!(iDes < iLen))
                                            goto LOG_OUT;
                                        break;
                                }
                            } else {
                                // Same rule for template text: the copy stops before a pair that
                                // would not fit completely.
                                if (iSour + 1 < _sour.Length && Char.IsSurrogatePair(ptrSour[iSour], ptrSour[iSour + 1])) {
                                    if (!(iDes + 1 < iLen))
                                        break;
                                }
                                ptrDes[iDes++] = ptrSour[iSour];

                                if (!(iDes < iLen)) {
                                    break;
                                }
                            }

                            iSour++;
                        }

                        // Every exit, whether full buffer or end of template, ends here and
                        // terminates the text with '\0'; readers such as History cut at that NUL.
                        LOG_OUT:
                        ptrDes[iDes] = '\0';
                    }
                }
            }

        /// <summary>
        /// Copies size characters of _sour, starting at begin, into _dest's memory and then writes
        /// a '\0'. There are no bounds checks: begin + size must not exceed _sour.Length, and size
        /// must be less than _dest.Length.
        /// </summary>
        private static unsafe void CutString(string _dest, string _sour, int begin, int size) {

            fixed(char* ptrDes = _dest)
            fixed(char* ptrSour = _sour)
            {
                int pDes, pSour;

                pDes = 0;
                pSour = begin;
                for (int i = 0; i < size; i++) {
                    ptrDes[pDes++] = ptrSour[pSour++];
                }

                // The NUL lands right after the copied characters, at index size of _dest.
                ptrDes[pDes++] = '\0';
            }
        }

        /// <summary>
        /// Debug-level entry point. The caller attributes are filled in by the compiler with the
        /// calling member, file and line.
        /// </summary>
        public static void Debug(String message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            // Debug mode or an active file sink sends the event through Puts to every sink;
            // otherwise only InternalLog receives it, and registered ILoggers, the HW sink and the
            // ring buffer do not.
            if (FSSystemProperty.IsDebugMode || (fileLogger != null)) {
                Puts(new LogEvent(LogLevel.DBG, message, memberName, sourceFilePath, sourceLineNumber));
            }
            else {
                Tizen.TV.Service.CoBA.Common.InternalLog.Debug(TAG, message, sourceFilePath, memberName, sourceLineNumber);
            }
        }

        /// <summary>
        /// Formats the message with MakeString into this thread's reusable buffer, then logs it
        /// through Debug.
        /// </summary>
        public static void DebugC(String message,
            long d1 = NULL_VALUE, long d2 = NULL_VALUE, long d3 = NULL_VALUE, long d4 = NULL_VALUE, long d5 = NULL_VALUE,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = NULL_VALUE, double f2 = NULL_VALUE, double f3 = NULL_VALUE, double f4 = NULL_VALUE, double f5 = NULL_VALUE,
                [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0 ) {

            // iStringLength below is computed but not used; the buffer's own length sets the
            // output limit.
            int id = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            int iStringLength = MAX_STR_BUFFER - id.ToString().Length - 1;
            // threadValue holds one buffer per thread, created on that thread's first C call.
            // Appending the thread id builds a new string at run time, so the in-place writes in
            // MakeString never touch the shared string literal.
            if (threadValue.Value == null)
            {
                threadValue.Value = ".........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!" + id;
            }

            string tempStr;
            // A null template is logged as the text "null", and the buffer is left unchanged.
            if (message == null)
            {
                tempStr = "null";
            }
            else
            {
                // The buffer is reused on every call from this thread; Puts copies it before
                // queuing, so a later call cannot change a queued message.
                tempStr = threadValue.Value;
                FSLogger.MakeString(tempStr, message, d1, d2, d3, d4, d5,
                                s1, s2, s3, s4, s5,
                                f1, f2, f3, f4, f5);
            }
            // Only the text before the NUL is meaningful; whatever filler follows it is still part
            // of the string passed on.
            FSLogger.Debug(tempStr, memberName, sourceFilePath, sourceLineNumber);

        }

        /// <summary>
        /// Error-level counterpart of Debug, with the same routing rule.
        /// </summary>
        public static void Error(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (FSSystemProperty.IsDebugMode || (fileLogger != null)) {
                Puts(new LogEvent(LogLevel.ERR, message, memberName, sourceFilePath, sourceLineNumber));
            }
            else {
                Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, message, sourceFilePath, memberName, sourceLineNumber);
            }
        }

        /// <summary>
        /// Same per-thread formatting as DebugC, logged through Error.
        /// </summary>
        public static void ErrorC(String message,
                long d1 = NULL_VALUE, long d2 = NULL_VALUE, long d3 = NULL_VALUE, long d4 = NULL_VALUE, long d5 = NULL_VALUE,
                string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
                double f1 = NULL_VALUE, double f2 = NULL_VALUE, double f3 = NULL_VALUE, double f4 = NULL_VALUE, double f5 = NULL_VALUE,
                    [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {

                int id = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
                int iStringLength = MAX_STR_BUFFER - id.ToString().Length - 1;
                if (threadValue.Value == null)
                {
                    threadValue.Value = ".........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!" + id;
                }

                string tempStr;
                if (message == null)
                {
                    tempStr = "null";
                }
                else
                {
                    tempStr = threadValue.Value;
                    FSLogger.MakeString(tempStr, message, d1, d2, d3, d4, d5,
                                    s1, s2, s3, s4, s5,
                                    f1, f2, f3, f4, f5);
                }
                FSLogger.Error(tempStr, memberName, sourceFilePath, sourceLineNumber);

            }

        /// <summary>
        /// Logs the exception's text followed by the stack trace of this logging call, not the
        /// exception's own trace.
        /// </summary>
        public static void Error(global::System.Exception e, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (FSSystemProperty.IsDebugMode || (fileLogger != null)) {
                Puts(new LogEvent(LogLevel.ERR, "ERROR: " + e + "\n" + Environment.StackTrace, memberName, sourceFilePath, sourceLineNumber));
            }
            else {
                Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, "ERROR: " + e + "\n" + Environment.StackTrace, sourceFilePath, memberName, sourceLineNumber);
            }
        }

        /// <summary>
        /// Warning-level counterpart of Debug; the fallback uses InternalLog.Warn.
        /// </summary>
        public static void Warning(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (FSSystemProperty.IsDebugMode || (fileLogger != null)) {
                Puts(new LogEvent(LogLevel.WRN, message, memberName, sourceFilePath, sourceLineNumber));
            }
            else {
                Tizen.TV.Service.CoBA.Common.InternalLog.Warn(TAG, message, sourceFilePath, memberName, sourceLineNumber);
            }
        }

        /// <summary>
        /// Same per-thread formatting as DebugC, logged through Warning.
        /// </summary>
        public static void WarningC(String message,
            long d1 = NULL_VALUE, long d2 = NULL_VALUE, long d3 = NULL_VALUE, long d4 = NULL_VALUE, long d5 = NULL_VALUE,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = NULL_VALUE, double f2 = NULL_VALUE, double f3 = NULL_VALUE, double f4 = NULL_VALUE, double f5 = NULL_VALUE,

                [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {

            int id = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            int iStringLength = MAX_STR_BUFFER - id.ToString().Length - 1;
            if (threadValue.Value == null)
            {
                threadValue.Value = ".........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!" + id;
            }

            string tempStr;
            if (message == null)
            {
                tempStr = "null";
            }
            else
            {
                tempStr = threadValue.Value;

                
                FSLogger.MakeString(tempStr, message, d1, d2, d3, d4, d5,
                                s1, s2, s3, s4, s5,
                                f1, f2, f3, f4, f5);
            }


            FSLogger.Warning(tempStr, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Info-level counterpart of Debug; the fallback uses InternalLog.Info.
        /// </summary>
        public static void Info(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (FSSystemProperty.IsDebugMode || (fileLogger != null)) {
                Puts(new LogEvent(LogLevel.INF, message, memberName, sourceFilePath, sourceLineNumber));
            }
            else {
                Tizen.TV.Service.CoBA.Common.InternalLog.Info(TAG, message, sourceFilePath, memberName, sourceLineNumber);
            }
        }

        /// <summary>
        /// Same per-thread formatting as DebugC, logged through Info.
        /// </summary>
        public static void InfoC(String message,
            long d1 = NULL_VALUE, long d2 = NULL_VALUE, long d3 = NULL_VALUE, long d4 = NULL_VALUE, long d5 = NULL_VALUE,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = NULL_VALUE, double f2 = NULL_VALUE, double f3 = NULL_VALUE, double f4 = NULL_VALUE, double f5 = NULL_VALUE,

                [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {

            int id = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            int iStringLength = MAX_STR_BUFFER - id.ToString().Length - 1;
            if (threadValue.Value == null)
            {
                threadValue.Value = ".........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!" + id;
            }

            string tempStr;
            if (message == null)
            {
                tempStr = "null";
            }
            else
            {
                tempStr = threadValue.Value;
                FSLogger.MakeString(tempStr, message, d1, d2, d3, d4, d5,
                                s1, s2, s3, s4, s5,
                                f1, f2, f3, f4, f5);
            }
            FSLogger.Info(tempStr, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void LogWithColor(string color, LogLevel level, string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            Puts(new LogEvent(level, color + message + "\u001B[0m", memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Same as the message overload, using the exception's ToString text.
        /// </summary>
        public static void LogWithColor(string color, LogLevel level, global::System.Exception e, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            Puts(new LogEvent(level, color + e + "\u001B[0m", memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Timing marker logged at the CKT level through Puts.
        /// </summary>
        public static void CheckTime(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (FSSystemProperty.IsDebugMode || (fileLogger != null))
            {
                Puts(new LogEvent(LogLevel.CKT, message, memberName, sourceFilePath, sourceLineNumber));
            }
            else
            {
                // Outside debug mode the marker is logged at error level and also sent to Tracer
                // with the text "<TAG>/<message>".
                Tizen.TV.Service.CoBA.Common.InternalLog.Error(TAG, message, sourceFilePath, memberName, sourceLineNumber);
                Tracer.TraceValue(0, TAG + "/" + message);
            }
        }

        /// <summary>
        /// Same per-thread formatting as DebugC, logged through CheckTime.
        /// </summary>
        public static void CheckTimeC(string message,
            long d1 = NULL_VALUE, long d2 = NULL_VALUE, long d3 = NULL_VALUE, long d4 = NULL_VALUE, long d5 = NULL_VALUE,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = NULL_VALUE, double f2 = NULL_VALUE, double f3 = NULL_VALUE, double f4 = NULL_VALUE, double f5 = NULL_VALUE,
                [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {

            int id = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            int iStringLength = MAX_STR_BUFFER - id.ToString().Length - 1;
            if (threadValue.Value == null)
            {
                threadValue.Value = ".........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!.........!" + id;
            }

            string tempStr;
            if (message == null)
            {
                tempStr = "null";
            }
            else
            {
                tempStr = threadValue.Value;
                FSLogger.MakeString(tempStr, message, d1, d2, d3, d4, d5,
                                s1, s2, s3, s4, s5,
                                f1, f2, f3, f4, f5);
            }
            FSLogger.CheckTime(tempStr, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Always goes through Puts with sync set to true, so queued events reach the ring buffer
        /// before the dump is written; the message is wrapped in red and reset ANSI codes. A
        /// FSThreadWatchdog.CallObject passed as obj names the dump file.
        /// </summary>
        public static void Exception(global::System.Exception e, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, object obj = null) {
            Puts(new LogEvent(LogLevel.EXCEPTION, "\u001B[031m" + "Exception !!!:" + e + "\u001B[0m", memberName, sourceFilePath, sourceLineNumber, true, obj));
        }

        /// <summary>
        /// Throws a System.Exception carrying the description when condition is false, without
        /// logging it; otherwise returns true.
        /// </summary>
        public static bool Assert(bool condition, string description = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            if (!condition) {
                var exception = new Exception("Assertion failed: " + description);
                throw exception;
            }
            return true;
        }

        /// <summary>
        /// Creates or truncates filePath and writes the latest logCount ring-buffer lines, where 0
        /// means all. Outside debug mode there is no ring buffer and the file stays empty. Errors
        /// while opening the file propagate to the caller.
        /// </summary>
        public static void SaveLatestLog(string filePath, int logCount) {
            using (Stream outs = File.Open(filePath, FileMode.Create)) {
                using (StreamWriter writer = new StreamWriter(outs)) {
                    try {

                        // A failure while writing the history is logged, and the file is still
                        // closed.
                        loggerdumpLatest?.History(writer, true, logCount);
                    }
                    catch (Exception e) {
                        FSLogger.DebugC("Can't write logger history:%s1", s1: e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// It will get current stack trace
        /// </summary>
        public static string StackTrace {
            // Returns the stack of the calling thread at the moment the property is read.
            get {
                return Environment.StackTrace;
            }
        }

        /// <summary>
        /// Thread Local Variables for Logger Class
        /// </summary>
        private static ThreadLocal<string> threadValue = new ThreadLocal<string>();
    }
}
