/*
 * Keeps, for each web app instance id, a SetupPreviewHandler and the setup preview state last read
 * from it, all in one dictionary guarded by autolock. WebAppSetupByInstanceID must run first: it
 * creates the entry, attaches a refresh callback and reports whether the preview should be shown.
 * WebAppSetupPreviewData then reads the handler's UI data and, when there is button text, caches
 * its action data. WebAppSetupActionData later hands back that cached action data. Install and
 * update events for TPK packages swap in a fresh handler keyed by store id, and every refresh
 * callback forwards to WebAppCommon.OnChangedSetupPreivew.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppSetup : Singleton<WebAppSetup>
    {
        public enum WebAppType : int
        {
            StoreId,
            AppId
        }

        /// <summary>
        /// Kept in a field so the finalizer can detach the same delegate from both static
        /// PackageManager events.
        /// </summary>
        private EventHandler<PackageManagerEventArgs> packageEventHandler = null;

        /// <summary>
        /// Cached per-id state; uiData, actionType, application and payload are filled only by
        /// WebAppSetupPreviewData.
        /// </summary>
        class WebAppSetupInfo
        {
            public bool needToShow = false;
            public Dictionary<string, string> uiData = null;
            public string actionType = null;
            public string application = null;
            public Dictionary<string, string> payload = null;
            public SetupPreviewHandler handler = null;
        }

        /// <summary>
        /// Keyed by the instance id callers pass in, and also by store id when an install event
        /// creates an entry.
        /// </summary>
        Dictionary<string, WebAppSetupInfo> info = new Dictionary<string, WebAppSetupInfo>();
        private readonly object autolock = new object();

        private WebAppSetup()
        {
            // One delegate serves both install and update progress, so a finished update replaces
            // the handler just as a new install does.
            packageEventHandler = new EventHandler<PackageManagerEventArgs>(sm_CbProgessChanged);
            PackageManager.InstallProgressChanged += packageEventHandler;
            PackageManager.UpdateProgressChanged += packageEventHandler;
        }

        ~WebAppSetup()
        {
            PackageManager.InstallProgressChanged -= packageEventHandler;
            PackageManager.UpdateProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }

        /// <summary>
        /// Asks the handler again on each call and stores the answer; an unknown id returns false
        /// without creating an entry.
        /// </summary>
        public bool NeedToShowSetupPreviewByInstanceId( string instanceId )
        {
            lock (autolock)
            {
                if (info.ContainsKey(instanceId))
                {
                    info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();

                    if (info[instanceId].needToShow)
                    {
                        FSLogger.DebugC("instanceId:%s1 true", s1: instanceId);
                        return true;
                    }
                    else
                    {
                        FSLogger.DebugC("instanceId:%s1 false", s1: instanceId);
                        return false;
                    }
                    
                }
                else
                {
                    return false;
                }
            }
        }



        /// <summary>
        /// An empty or null id returns false. The first call for an id creates and keeps its entry
        /// even when the handler has no preview. Later calls re-query the existing handler instead
        /// of building a new one.
        /// </summary>
        public bool WebAppSetupByInstanceID( string instanceId, WebAppType type )
        {
            if( string.IsNullOrEmpty( instanceId ) )
            {
                return false;
            }

            FSLogger.DebugC( "SetupPreviewHandler:%s1", s1: instanceId );

            lock( autolock )
            {
                if( info.ContainsKey( instanceId ) )
                {
                    FSLogger.DebugC( "contains key" );
                    if( info[instanceId].handler != null && info[instanceId].handler.HasSetupPreview )
                    {
                        info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
                        FSLogger.DebugC( "showSetupPreivew:%s1", s1: info[instanceId].needToShow ? "T" : "F" );
                        return info[instanceId].needToShow;
                    }

                    return false;
                }
                else
                {
                    FSLogger.DebugC( "Add Info" );
                    info[instanceId] = new WebAppSetupInfo();
                    info[instanceId].handler = new SetupPreviewHandler( instanceId, type );
                    FSLogger.DebugC( "InstanceID:%s1, HasSetuppreview:%s2", s1: instanceId, s2: info[instanceId].handler.HasSetupPreview ? "T" : "F" );

                    if( !info[instanceId].handler.HasSetupPreview )
                    {
                        return false;
                    }

                    // Registered only when a preview exists; the lambda captures this instanceId
                    // so the notification names the right instance.
                    info[instanceId].handler.SetRefreshCallback( () =>
                    {
                        FSLogger.DebugC( "Refresh Callback is called!!!! (%s1)", s1: instanceId );
                        Singleton<WebAppCommon>.GetInstance().OnChangedSetupPreivew( instanceId );
                    } );

                    info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
                    FSLogger.DebugC( "needToShowSetupPreivew:%s1", s1: info[instanceId].needToShow ? "T" : "F" );

                    return info[instanceId].needToShow;
                }
            }
        }

        /// <summary>
        /// Builds the map the UI uses: "title" and "subtitle" are always added, even when null,
        /// while "btn_text" and "bg_icon" are added only when non-empty. For example, TITLE "A",
        /// SUBTITLE "B", BUTTON_TEXT "" gives {title:A, subtitle:B} and skips fetching action data.
        /// Any exception, or an unknown id, returns null.
        /// </summary>
        public Dictionary<string, string> WebAppSetupPreviewData( string instanceId )
        {
            lock( autolock )
            {
                FSLogger.DebugC( "instanceId:%s1", s1: instanceId );
                if( string.IsNullOrEmpty( instanceId ) )
                {
                    FSLogger.DebugC( "instanceId is null" );
                    return null;
                }

                if( info.ContainsKey( instanceId ) )
                {
                    try
                    {
                        info[instanceId].handler.UIData( out info[instanceId].uiData );

                        if( info[instanceId].uiData == null )
                        {
                            // Thrown so a missing result takes the same catch path and the method
                            // returns null.
                            throw new Exception( "dll uidata is null!!" );
                        }

                        string title;
                        string subtitle;
                        string btntext;
                        string iconPath;
                        info[instanceId].uiData.TryGetValue( "TITLE", out title );
                        info[instanceId].uiData.TryGetValue( "SUBTITLE", out subtitle );
                        info[instanceId].uiData.TryGetValue( "BUTTON_TEXT", out btntext );
                        info[instanceId].uiData.TryGetValue( "ICON_PATH", out iconPath );
                        FSLogger.DebugC( "TITLE        : %s1", s1: title );
                        FSLogger.DebugC( "SUBTITLE     : %s1", s1: subtitle );
                        FSLogger.DebugC( "BUTTON_TEXT  : %s1", s1: btntext );
                        FSLogger.DebugC( "ICON_PATH    : %s1", s1: iconPath );

                        Dictionary<string, string> data = new Dictionary<string, string>();
                        data.Add( "title", title );
                        data.Add( "subtitle", subtitle );
                        if( !string.IsNullOrEmpty( btntext ) )
                        {
                            // Action data is cached here because WebAppSetupActionData only
                            // returns stored values and never calls the handler itself.
                            info[instanceId].handler.ActionData( out info[instanceId].actionType, out info[instanceId].application, out info[instanceId].payload );
                            data.Add( "btn_text", btntext );
                        }
                        if( !string.IsNullOrEmpty( iconPath ) )
                        {
                            data.Add( "bg_icon", iconPath );
                        }

                        return data;
                    }
                    catch( Exception e )
                    {
                        FSLogger.DebugC( "Exception :%s1", s1: e.Message );
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Outputs default to "", "" and null. They are replaced with cached values only when
        /// WebAppSetupPreviewData has already stored uiData that contains a BUTTON_TEXT key.
        /// </summary>
        public void WebAppSetupActionData( string instanceId, out string actionType, out string application, out Dictionary<string, string> payload )
        {
            actionType = "";
            application = "";
            payload = null;
            if( string.IsNullOrEmpty( instanceId ) )
            {
                return;
            }

            lock( autolock )
            {
                if( info.ContainsKey( instanceId ) )
                {
                    if( info[instanceId].uiData == null || !info[instanceId].uiData.ContainsKey( "BUTTON_TEXT" ) )
                    {
                        return;
                    }

                    actionType = info[instanceId].actionType;
                    application = info[instanceId].application;
                    payload = info[instanceId].payload;
                    FSLogger.DebugC( "actionType:%s1, application:%s2, payload:%s3", s1: actionType, s2: application, s3: payload?.ToString() );
                }
            }
        }

        /// <summary>
        /// Reacts only to TPK packages reaching Completed, and maps the package id to a store id
        /// through WebAppCommon.GetStoredId. It replaces the handler even on an existing entry but
        /// does not recompute needToShow. All exceptions are logged here rather than passed to the
        /// event source.
        /// </summary>
        private void sm_CbProgessChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                if (e.PackageType != PackageType.Tpk)
                {
                    return;
                }

                if (e.State == PackageEventState.Completed)
                {
                    FSLogger.DebugC("%s1 installed", s1: e.PackageId);

                    string storeId = "";
                    Singleton<WebAppCommon>.GetInstance().GetStoredId(e.PackageId, ref storeId);
                    FSLogger.DebugC("%s1 - storeId : [%s2]", s1: e.PackageId, s2: storeId);

                    if (!string.IsNullOrEmpty(storeId))
                    {
                        lock (autolock)
                        {
                            if (!info.ContainsKey(storeId))
                            {
                                info[storeId] = new WebAppSetupInfo();
                            }
                            info[storeId].handler = new SetupPreviewHandler(storeId, WebAppType.StoreId);
                            info[storeId].handler.SetRefreshCallback(() =>
                            {
                                FSLogger.DebugC("Refresh Callback is called!!!! (%s1)", s1: storeId);
                                Singleton<WebAppCommon>.GetInstance().OnChangedSetupPreivew(storeId);
                            });
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                FSLogger.Error(e1);
            }
        }
    }
}
