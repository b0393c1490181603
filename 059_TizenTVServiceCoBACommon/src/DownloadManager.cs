/*
 * Downloads files for callers through one shared engine object. FSDownloadManager instances are
 * handles on a static FSDownloadManagerST: the first handle creates it, later handles restart it,
 * and finalizing the last handle finishes it and drops it. Settings go in through the static
 * Initialize overloads, which store them on the engine class and reapply them to a live engine.
 * Each request is described by an FSUrl, and its result reaches the caller through an FSListener
 * that wraps either a delegate or the older listener interface.
 */
using System ;
using System.IO ;
using System.Web ;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Tizen.TV.Service.CoBA.Common
{
    #region Listener
    /// <summary>
    /// Each constructor fills one of the two listener fields, leaving the other null.
    /// </summary>
    public class FSListener
    {
        public delegate void OnFSDownloadComplete (FSDLResult result, FSDownloadManager.FSUrl url) ;

        internal OnFSDownloadComplete listenerDownloadComplete = null ; ///< File downloading listener
        internal IFSDownloadManagerListener listenerDownloadManagerOld = null ; ///< File downloading listener
        /// <summary> Constructor </summary>
        /// <param name="listener"> Listener instance </param>
        public FSListener (OnFSDownloadComplete listener) { listenerDownloadComplete = listener ; }
        internal FSListener (IFSDownloadManagerListener listener) { listenerDownloadManagerOld = listener ; }

        /// <summary> Notifies the listeners of a download result </summary>
        internal void Invoke (FSDLResult result, FSDownloadManager.FSUrl url) {
            if ( null != listenerDownloadManagerOld)
            {
                // The older interface only gets a bool: true for Success or Equal, false for any
                // other result.
                listenerDownloadManagerOld.OnDownloadComplete ( ((result == FSDLResult.Success) || (result == FSDLResult.Equal)) ? true : false ,url );
            }

            if(listenerDownloadComplete != null) listenerDownloadComplete.Invoke(result, url);
        }
    }
    #endregion

    /// <summary>
	/// <para> <strong> Download manager. </strong> </para>
	/// <para> <strong> You can get a file by using image url. </strong> </para>
	/// <para> <strong> If download is needed, download manager will send notification. </strong> </para>
	/// </summary>
    public sealed class FSDownloadManager
    {
        /// <summary>
        /// Guards referenceCount and singleton across the constructor, the finalizer and
        /// Initialize.
        /// </summary>
        private  static readonly object singletonLock = new object(); ///< Singleton
        public static readonly int UNLIMITED = 0; ///< It means unlimited 
        private static readonly int USEINITSIZE = -1; ///< It means will use initial value

        /// <summary> Download manager </summary>
        private static FSDownloadManagerST singleton  = null;
        /// <summary>
        /// Counts live FSDownloadManager handles; the shared engine is kept while this is above
        /// zero.
        /// </summary>
        private static int referenceCount = 0;

        /// <summary>
        /// Every constructor sets packageName, key and srcUrl; the other fields keep their defaults
        /// unless the caller assigns them.
        /// </summary>
        public class FSUrl
        {
            public string packageName;
            public string key;
            public string srcUrl;///<file path that to be downloaded

            public int width;
            public int height;
            public string filename ="";///<file path that to be downloaded
            public string fullfilename = "";///<file path that to be downloaded
            public long filesize = 0;
            public FSProgressCallback callback = null;

            /// <summary>
            /// Stays at USEINITSIZE (-1) unless the maxFileSize constructor or the caller sets it.
            /// </summary>
            public int maxFileSize = USEINITSIZE;///<download file maximun size
            public string category = FSDownloadManagerST.IMAGE_PATH;///<image path
            public Priority priority = Priority.Low;///<Download priority  Low or High

            public bool newUrl=false;

            public FSUrl(string packageName, string key, string url)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
            }
            public FSUrl(string packageName, string key, string url, FSProgressCallback callback)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
                if (callback != null)
                {
                    this.callback = callback;
                }
            }
            /// <summary>
            /// The only constructor that sets maxFileSize.
            /// </summary>
            public FSUrl(string packageName, string key, string url, int maxFileSize, FSProgressCallback callback = null)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
                this.maxFileSize = maxFileSize;
                if (callback != null)
                {
                    this.callback = callback;
                }
            }
        }

        /// <summary>
        /// The defaults match the default arguments of the Initialize overloads: 16 downloads, 10 *
        /// 1024 * 1024 = 10485760 bytes and 360 * 1024 = 368640 bytes.
        /// </summary>
        public class FSInit
        {
            public string IndexPath = null;
            public string ImagePath = null;
            public int DownloadableMax = 16;///<The maximum number of concurrent download
            public int MaxSize = 10 * 1024 * 1024;///<maximum Size of In-Memory Cache
            public int MaxFileSize = 360 * 1024;///<maximum file Size  of In-Memory Cache
            public bool UpdateCheck = true;
            public bool CheckValidation = false;
            public bool UseEnhance = false;
            public Dictionary<string, int> CategoryList = null;
            public int PreserveSize = 0;
        }

        public delegate void FSProgressCallback(long totalSize, long currentSize);        
        public enum Priority { Low = 0, High }

        /// <summary> Constructor </summary>
        public FSDownloadManager ()
        {
            lock (singletonLock)
            {
                // The first handle builds the engine; later handles call Start on the existing
                // one. After the count has fallen to zero, the next handle builds a fresh engine.
                if(referenceCount == 0){
                    FSPrivilegeUtil.PrivilegeChecker();
                    singleton = new FSDownloadManagerST();
                }else{
                    singleton.Start();
                }
                referenceCount++;
            }
        }
        /// <summary> Destructor </summary>
        ~FSDownloadManager ()
        {
            lock (singletonLock)
            {
                // Runs on the finalizer thread, so the lock is needed. At zero the engine is
                // finished and released, so a later constructor starts over.
                referenceCount--;
                if(referenceCount == 0){
                    Finish();
                    singleton = null;
                }
            }
        }

        /// <summary> Initializer </summary>
        /// <param name="data"> Initial values </param>
        public static void Initialize(FSInit data)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            lock (singletonLock)
            {
                // The values are stored on the engine class even when no engine exists yet, so
                // Initialize may be called before or after the first handle is created.
                FSDownloadManagerST.SetInitValue(data);
                if (singleton != null)
                {
                    singleton.Init();
                }
            }
        }


        public static void Initialize(string indexPath, string downloadPath, int downloadableMax = 16, int maxSize = 10 * 1024 * 1024 ,int maxFileSize = 360 * 1024 )                                            
        {
            // Passes updateCheck as true.
            Initialize(indexPath, downloadPath, true, downloadableMax, maxSize, maxFileSize);                                            
        }

        public static void Initialize(string indexPath, string downloadPath, bool updateCheck, int downloadableMax = 16, int maxSize = 10 * 1024 * 1024 ,int maxFileSize = 360 * 1024 )                                            
        {
            // CheckValidation, UseEnhance, CategoryList and PreserveSize keep their FSInit
            // defaults in this overload.
            FSInit data = new FSInit();
            data.IndexPath = indexPath;
            data.ImagePath = downloadPath;
            data.DownloadableMax = downloadableMax;
            data.MaxSize = maxSize;
            data.MaxFileSize = maxFileSize;
            data.UpdateCheck = updateCheck;
            Initialize(data);
        }

        /// <summary> Destructor </summary>
        public static void Finish ()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // Static and not reference-counted: it acts on the shared engine class whatever the
            // number of live handles. The finalizer calls it when the count reaches zero.
            FSDownloadManagerST.Finish();
        }

        public string GetPath(string url, bool requestNotify)
        {
            // Instance calls forward to the shared engine, which stays set while this handle is
            // alive because its construction raised the count.
            return singleton.GetPath(url, requestNotify);
        }

        public string GetPath(string url, out int width, out int height)
        {
            return singleton.GetPath(url, out width, out height);
        }

        public bool RequestDownloadImage(FSUrl url, IFSDownloadManagerListener listener, string autofilename = null)
        {
            // Wraps the older interface so that the engine takes a single listener type.
            FSListener listenerNew = new FSListener(listener);
            // A height and pixelPerUnit of 0 mark a request for the image as is, unlike the
            // resized overloads.
            return singleton.RequestDownloadImage(url, listenerNew, autofilename, 0, 0);
        }

        /// <summary>Without a listener: only the subscribed handlers hear of the download.</summary>
        public bool RequestDownloadImage(FSUrl url)
        {
            return singleton.RequestDownloadImage(url, null, null, 0, 0);
        }

        public bool RequestDownloadImage(FSUrl url, FSListener listener, string autofilename = null)
        {
            return singleton.RequestDownloadImage(url, listener, autofilename, 0, 0);
        }


        public bool RequestDownloadResizedImage(FSUrl url, IFSDownloadManagerListener listener, int height, int pixelPerUnit, string autofilename = null)
        {
            FSListener listenerNew = new FSListener(listener);
            // Same path as RequestDownloadImage, but with the caller's height and pixelPerUnit
            // passed through.
            return singleton.RequestDownloadImage(url, listenerNew, autofilename, height, pixelPerUnit);
        }

        public bool RequestDownloadResizedImage(FSUrl url, FSListener listener, int height, int pixelPerUnit, string autofilename = null)
        {
            return singleton.RequestDownloadImage(url, listener, autofilename, height, pixelPerUnit);
        }

        public bool Cancel(string srcUrl)
        {
            return singleton.Cancel(srcUrl);
        }

        public void Clear()
        {
            singleton.Clear();
        }

        public void SubscribeHandler(IFSGlobalHandler handler)
        {
            singleton.SubscribeHandler(handler);
        }

        public void UnsubscribeHandler(IFSGlobalHandler handler)
        {
            singleton.UnsubscribeHandler(handler);
        }

        public bool RemoveImage(string srcUrl, string category = null)
        {
            return singleton.RemoveImage(srcUrl, category);
        }

        public List<string> GetDownloadedUrl(string category = null)
        {
            return singleton.GetDownloadedUrl(category);
        }
    }
}
