using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.EventManager;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// VoiceInteractionHandler is a class fields VIF service action, vif_service action request or cis_vif service action request sent to the user as a voice command. When creating the VoiceInteractionHandler class,<br />
    /// the service queue is created for service action responsed or method provided to receive event [com.quavilor.tv.vif.InitEvent] internally. From the virtual voice action of the user, the event (IPC of VIF or CIS_VIF API) event queue is received and invoked to the subordinate function pointer from the array sent from the event message, analyzed and fielded.<br />
    /// [com.quavilor.tv.vif.InitEvent] is used by default, and if necessary, it must be received in addition to the method specified by the developer.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <privilege>
    /// http://tizen.org/privilege/edit.web.service.voiceinteraction
    /// </privilege>
    public abstract class VoiceInteractionHandler
    {
        /// <summary>
        /// Set by the establisher thread once an EventReceiver for the init event has been created;
        /// the thread stops retrying when it sees this non-null.
        /// </summary>
        private Applications.EventManager.EventReceiver receiver = null;
        private ActionHandler actionHandler = null;
        private Thread eventReceiverEstablisher = null;
        private string applicationId = Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId;
        private string initEventName = "event.com.quavilor.tv.vif.InitEvent";
        private string version = "0";
        private string logTag = "VIHandler";
        /// <summary>
        /// Upper bound on establisher attempts. With the 5000 ms sleep before every attempt except
        /// the first, a receiver that never comes up is given up on after roughly 19 × 5 s = 95 s.
        /// </summary>
        private readonly int MAX_TRY_CNT = 20;
        /// <summary>
        /// Static, so once any instance has been asked for layout updates, every receiver built
        /// later re-registers the layout listener too.
        /// </summary>
        private static bool layoutUpdatedListening = false;
        private readonly string RESULT = "result";
        private readonly string SUCCESS = "success";
        private readonly string NOT_SUPPORT = "not_support";
        private readonly string REGISTER = "register";
        private readonly string UNREGISTER = "unregister";
        private readonly string APP_CONTEXT = "appContext";
        private readonly string CONTEXT_EDITABLE = "editableContext";
        private readonly string LAYOUT_UPDATED = "layoutUpdated";
        /// <summary>
        /// Per-command description sent back with the result. It is reset at the start of every
        /// message and can be set by OnItemSelection or OnSelection while a command runs.
        /// </summary>
        private string description = "";
        private readonly string VIF_CLICK_OK = "vifClickOK";
        private readonly string VIF_DELAYED_CLICK_OK = "vifDelayedClickOK";

        /// <summary>
        /// Inherit VoiceInteractionHandler grains with a base class with basic handling functions. And inherit abstract methods for voice commands that have sent IPC and respond according to voice commands when command.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public VoiceInteractionHandler()
        {
            // Version, privilege and handler table must be in place before anything can receive
            // commands. A failure here is logged and rethrown, so no half-built handler is
            // returned.
            try {
                BuildVersion();
                
                PrivilegeChecker.CheckVoiceInteractionPrivilege(); 
                BuildActionHandler();
            } catch ( Exception e ) {
                Log.Error( logTag, e.Message );
                throw e;
            }
	
            // A message port failure is only logged. The establisher thread started below checks
            // IsListening and calls Init again once the init event receiver exists.
            try {
                MessageHandler.Init( MessageReceivedCallback, applicationId, version );
            } catch (Exception e) {
                Log.Error( logTag, e.Message );
            }
            RunEventReceiverTask();
        }

        /// <summary>
        /// Starts a background thread that keeps trying to create the init event receiver. When a
        /// receiver exists it makes sure the message port is listening, then exits.
        /// </summary>
        private void RunEventReceiverTask() 
        {
            eventReceiverEstablisher = new Thread( new ThreadStart(() => {
                for ( int cnt = 0; cnt < MAX_TRY_CNT; ++cnt ) {
                    Log.Info(logTag, "["+(cnt+1)+"/"+MAX_TRY_CNT+"]th Trials");

                    // A receiver can only be present here from an earlier iteration, so the
                    // success check runs at the top of the loop, before the next attempt.
                    if ( receiver != null ) {
                        Log.Info(logTag, "Event Receiver Established!");
                        if ( ! MessageHandler.IsListening() ) {
                            Log.Info( logTag, "Message Port was not listened!!!, init again" );
                            MessageHandler.Init( MessageReceivedCallback, applicationId, version );
                        }
                        return;
                    }

                    try {
                        // No wait before the first attempt; every retry waits 5 seconds first.
                        if ( cnt != 0 ) {
                            Thread.Sleep(5000);
                        }
                        ListenInitEvent();
                    } catch ( ThreadInterruptedException tiexception ) {
                        Log.Info(logTag, "Forcely Interrupted, Quit establisher task! " + tiexception.Message);
                        return;
                    } catch ( Exception e ) {
                        Log.Info(logTag, e.Message );
                        // A failed attempt may leave a half-set receiver; it is disposed and
                        // cleared so the next loop iteration does not treat it as established.
                        if ( receiver != null ) {
                            receiver.Dispose();
                            receiver = null;
                        }
                    }
                }
            }));
            // Background, so a retrying establisher does not keep the process alive.
            eventReceiverEstablisher.IsBackground = true;
            eventReceiverEstablisher.Start();
        }

        /// <summary>
        /// Stops the establisher, if any, and waits for it to end. Interrupt breaks a pending
        /// Sleep, so Join does not wait out the 5-second delay.
        /// </summary>
        private void JoinEventReceiverTask()
        {
            if ( eventReceiverEstablisher == null )
                return;
              
            Log.Info(logTag, "Clear Establisher! [" + eventReceiverEstablisher.ThreadState + "]" );
            try {
                eventReceiverEstablisher.Interrupt();
                eventReceiverEstablisher.Join();
            } catch (Exception e) {
                Log.Error(logTag, e.Message);
            }
            eventReceiverEstablisher = null;
        }

        #region overridable
        /// <summary>
        /// Voice Service Launch is automatically carried out. But, if the current state is turned to background state due to an unknown reason, it can restart the voice service by calling the function. When calling the function, the event [com.quavilor.tv.vif.InitEvent] is called out internally.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <privilege>
        /// http://tizen.org/privilege/edit.web.service.voiceinteraction
        /// </privilege>
        public void StartListeningVoiceInteractionAction()
        {
            PrivilegeChecker.CheckVoiceInteractionPrivilege();
            MessageHandler.Send(REGISTER, applicationId, "");
        }

        /// <summary>
        /// If the application has to stop the receivement of VoiceInteractionAction Event due to reasons such as the path next to the need for the voice, etc., the function is called.<br/>
        /// The function destroys initialized service queue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <privilege>
        /// http://tizen.org/privilege/edit.web.service.voiceinteraction
        /// </privilege>
        public void StopListeningVoiceInteractionAction()
        {
            PrivilegeChecker.CheckVoiceInteractionPrivilege();
            MessageHandler.Send(UNREGISTER, applicationId, "");
        }
        #endregion

        /// <summary>
        /// Builds a "Major.Minor.Build" string from this assembly's version, for example 1.2.3 for
        /// assembly version 1.2.3.4. The result is sent to MessageHandler.Init and prefixed to log
        /// lines.
        /// </summary>
        private void BuildVersion() {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = currentAssembly.GetName();
            Version ver = assemblyName.Version;
            version = ver.Major+"."+ver.Minor+"."+ver.Build;
            Log.Error(logTag, "["+version+"]Initialized [" + assemblyName.Name + "] from [" + Assembly.GetCallingAssembly().FullName + "]");
        }

        /// <summary>
        /// Finalizer teardown: stops layout listening, the establisher thread and the init event
        /// receiver, then clears the message port. Exceptions are logged, never thrown, because
        /// they would escape the finalizer thread.
        /// </summary>
        ~VoiceInteractionHandler()
        {
            Log.Error(logTag, "["+version+"]Finalized");
            try {
                StopListeningInitEvent();
                MessageHandler.Clear();
            } catch(Exception e) {
                Log.Error(logTag, "["+version+"] " + e.Message);
            }
        }

        /// <summary>
        /// Wires the init event. If layout listening was turned on earlier, by any instance, layout
        /// change listening is turned on again with the new receiver.
        /// </summary>
        private void ListenInitEvent()
        {
            receiver = new Applications.EventManager.EventReceiver(initEventName);
            receiver.Received += OnInitEventReceived;
            if ( VoiceInteractionHandler.layoutUpdatedListening ) 
                LayoutManager.StartListeningLayoutChanged(SendLayoutUpdatedMessage);
        }

        private void SendLayoutUpdatedMessage() 
        {
            try {
                MessageHandler.Send(LAYOUT_UPDATED, applicationId, "");
            } catch ( Exception e ) {
                Log.Error(logTag, "["+version+"]"+e.Message);
            }
        }

        /// <summary>
        /// Order matters. The establisher is joined before the receiver is disposed, so the thread
        /// cannot assign a new receiver after it has been cleared.
        /// </summary>
        private void StopListeningInitEvent()
        {
            LayoutManager.StopListeningLayoutChanged();
            JoinEventReceiverTask();
            if ( receiver == null) {
                Log.Info(logTag, "[" + version + "]EventReceiver is not initialized");
                return;
            }
            receiver.Received -= OnInitEventReceived;
            receiver.Dispose();
            receiver = null;
        }

        /// <summary>
        /// Each init event resets the message port: it is cleared first and then initialized again,
        /// so no stale callback stays registered.
        /// </summary>
        private void OnInitEventReceived(object sender, EventManagerEventArgs e)
        {
            Log.Info(logTag, "[" + version + "]OnInitEventReceived");
            MessageHandler.Clear();
            MessageHandler.Init( MessageReceivedCallback, applicationId, version );
        }

        private void SetDescriptionMessage(string message) 
        {
            description = message;
        }

        /// <summary>
        /// Always reports success and marks the reply with the click-OK description, whatever
        /// LayoutManager does with the id.
        /// </summary>
        private bool OnItemSelection(ValueTuple<uint,uint,uint> viewId) {
            LayoutManager.SelectItemByViewId(viewId);
            SetDescriptionMessage(VIF_CLICK_OK);
            return true;
        }

        private bool OnSetItemFocus(ValueTuple<uint,uint,uint> viewId) {
            LayoutManager.SetItemFocusByViewId(viewId);
            return true;
        }

        /// <summary>
        /// Entry point for every incoming command. The first five actions are answered here
        /// directly. All others go through the ActionHandler table, and their reply is "success" or
        /// "not_support" along with the description.
        /// </summary>
        private void MessageReceivedCallback(string receivedCommand, string receivedData)
        {
            // The description is reset for every command so a value from an earlier command is
            // never sent with this result.
            SetDescriptionMessage("");//initialize
            VoiceInteractionAppAction action = VoiceInteractionTypes.GetVoiceInteractionAppAction(receivedCommand);
            if ( action == VoiceInteractionAppAction.ACTION_REQUEST_APP_CONTEXT ) { // Not going to ActionHandler
                MessageHandler.Send(APP_CONTEXT, StateDictionary.GetStateString(AppState()));
            } else if ( action == VoiceInteractionAppAction.ACTION_SET_LAYOUT_UPDATED_LISTENER ) {
                VoiceInteractionHandler.layoutUpdatedListening = true;
                LayoutManager.StartListeningLayoutChanged(SendLayoutUpdatedMessage);
                MessageHandler.Send(RESULT,SUCCESS);
            } else if ( action == VoiceInteractionAppAction.ACTION_SEARCH_COLLECTION ) {
                using ( Bundle bundle = VoiceInteractionTypes.GetBundleData(receivedData) ) {
                    MessageHandler.Send(RESULT, OnSearchCollection(bundle));
                }
            } else if ( action == VoiceInteractionAppAction.ACTION_REQUEST_CONTENT_CONTEXT ) {
                String res = OnRequestContentContext();
                if ( res == String.Empty ) {
                    // An empty string from the override means "use the default": the current
                    // layout is sent, in editable form only when the data, once trimmed, equals
                    // "editableContext".
                    res = LayoutManager.GetCurrentLayoutData(CONTEXT_EDITABLE==VoiceInteractionTypes.GetStringData(receivedData));
                }
                MessageHandler.Send(RESULT, res);
            } else if ( action == VoiceInteractionAppAction.ACTION_REQUEST_DEFAULT_VIEW_SIZE ) {
                MessageHandler.Send(RESULT, LayoutManager.GetDefaultViewSize());
            } else {
                // A handler exception still sends a "not_support" reply from the finally block
                // before the exception is rethrown to the message callback.
                bool res = true;
                try {
                    res = actionHandler.InvokeHandler(action, receivedData);
                } catch ( Exception e ) {
                    res = false;
                    Log.Info(logTag, "["+version+"] Callback Exception"+e.Message);
                    throw e;
                } finally {
                    // A delayed click, set by OnSelection, is answered as a plain click-OK after
                    // 1000 ms instead of at once.
                    if ( description == VIF_DELAYED_CLICK_OK ) {
                        Log.Info(logTag, "Adjust delayed VIF_CLICK_OK send");
                        description = VIF_CLICK_OK;
                        MessageHandler.DelayedSend(1000, RESULT, res?SUCCESS:NOT_SUPPORT, description);
                    } else {
                        MessageHandler.Send(RESULT, res?SUCCESS:NOT_SUPPORT, description);
                    }
                }
            }
        }

        #region overridable
        /// <summary>
        /// When the command/action_request_app_context is invoked, it is called to manage app_context.<br />
        /// If the state 'DELETED' is notified from the application, event context queue allocated create queue is initialized to wait for new events.<br />
        /// Events between events in the same context must be handed over to the user in onLifecycle.
        /// </summary>
        /// <returns>VoiceApplicationState value.<br />Default is VoiceApplicationState.STATE_NONE.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual VoiceApplicationState AppState()
        {
            return VoiceApplicationState.STATE_NONE;
        }

        /// <summary>
        /// When the command/action_play is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnPlay()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_stop is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnStop()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_pause is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnPause()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_exit is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnExit()
        {
            return false;
        }

        /// <summary>
        /// A navigation is performed on the currently focus layout as ACTION_NAVIGATION requested.
        /// </summary>
        /// <param name="vn">VoiceNavigation value.<br /> U4: PREVIOUS(0), NEXT(1): Representing movement in Page/STEP units, Do not move when exceeding range, ≠ Cyclic movement, ≠ Auto slide movement <br /> U2: LEFT(2), RIGHT(3), UP(4), DOWN(5) &lt; 1ston,20st-&gt; Do not move by range Exceed...., ≠ Cyclic Movement Representing / <br /> U2: SHOW_MORE(6): &gt; NavigationAction OnMore() Representing <br /> U2: SCROLL_DOWN(7), SCROLL_UP(8): Movement representing Scroll to Scroll Bar <br />.</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnNavigation(VoiceNavigation vn)
        {
            return false;
        }

        /// <summary>
        /// A selection is performed on the currently focus layout as value from ACTION_SELECTION_OPTION requested.<br />
        /// In the case of VIF, the event can be repeated only in changed layout since last ACTION_SELECTION/Option.<br />
        /// In the case of VIF, due to capsulation, sequential requests will be ignored till the arrival of layout update from app. Layout update will be broad casted from Tv X App in any cases.
        /// </summary>
        /// <param name="vo">VoiceSelection value.<br /> SHOW_LIST(0): Home screen, etc., Request to show a list UI, Detecting changes before and after in its default UI/No need to handle SHOW_LIST command separately.<br /> 1ST ~ 20TH(1~20),LAST(21): Selects the item at the corresponding number in the UI you are currently watching. <br /> MORE(22): The option to show more selected items is handled in application SHOW_OPTIONS(23): It is processed when the command to show the option is selected. PAGE(24): Performs a function in a PAGE / step call called in the event of a continuous scroll.<br/> ITEM(25): Item selection when the focus type is 1D/Specify ID directly.<br />.</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnSelection(VoiceSelection vo)
        {
            // Default selection uses LayoutManager with the enum value as the ordinal index. The
            // out flag picks the delayed click-OK reply, and a failed selection sends no
            // description.
            bool isCheckNot = false;
            bool result = LayoutManager.SelectOrdinalIndexItem((int)vo,out isCheckNot);
            String message = isCheckNot? VIF_DELAYED_CLICK_OK : VIF_CLICK_OK;
            SetDescriptionMessage(result? message : "");
            return result;
        }

        /// <summary>
        /// When the command/action_search is invoked, gets notified by this function.
        /// </summary>
        /// <param name="vt">Data that contains the value.<br />Bundle data Key Name : com.quavilor.tv.vif.intent.extra.KEY_SEARCH_TERMS (SearchTerm type)</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnSearch(Bundle vt)
        {
            return false;
        }

        /// <summary>
        /// It is called when the user requests that selection of title be carried out in application UI. <br />If app displays variety of imported data titles, it is prior to developer’s implementation to distinguish which title data to be used in accordance with passed parameter, , to retrieve or select info and perform buffering.
        /// </summary>
        /// <param name="title">title name.<br />Requested ‘title’ data.</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnTitleSelection(String title)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_fast_forward is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnFastForward()
        {
            return false;
        }


        /// <summary>
        /// When the command/action_rewind is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnRewind()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_default_search is invoked, gets notified by this function.
        /// </summary>
        /// <param name="vt">Data that contains the value.<br />Bundle data Key Name : com.quavilor.tv.vif.intent.extra.KEY_SEARCH_TERMS , com.quavilor.tv.vif.intent.extra.KEY_SEARCH_HISTORY_ID(string type)</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnDefaultSearch(Bundle vt)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_default_search_history_add_result is invoked, after search processing is completed, if one more result is received, it appears as it was received.
        /// </summary>
        /// <param name="result">Search result in format of json.<br />It should be json data like   [{item,result_type},…]</param>
        /// <returns>If data for Search History Add Results already in queue successfully, it should be true.<br />But it responses false if something wrong.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnDefaultSearchAddResult(String result)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_search_collection is invoked, gets notified by this function.
        /// </summary>
        /// <param name="vt">Data that contains the value.<br />Bundle data Key Name : com.quavilor.tv.vif.intent.extra.KEY_SEARCH_TERMS (SearchTerm type) , com.quavilor.tv.vif.intent.extra.KEY_SEARCH_HISTORY_ID(string type)</param>
        /// <returns>Search result in format of json.<br />It should be json data like   [{item,result_type},…]</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual String OnSearchCollection(Bundle vt)
        {
            // The default reply is an empty JSON array, meaning no results.
            return "[]";
        }

        /// <summary>
        /// When the command/action_change_app_state is invoked, gets notified by this function.
        /// </summary>
        /// <param name="state">VoiceApplicationState value.<br />With the command associated with changing the app state, it is currently used at HALFMODE transitions after holding down the remote control button and exiting the app.</param>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeAppState(VoiceApplicationState state)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_change_app_state is invoked, gets notified by this function.
        /// </summary>
        /// <param name="state">VoiceApplicationState value.<br />With the command associated with changing the app state, it is currently used at HALFMODE transitions after holding down the remote control button and exiting the app.</param>
        /// <param name="stateName">VoiceApplicationState value in string data formatted as JSON.</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeAppState(VoiceApplicationState state, String stateName)
        {
            // The two-argument form is the one dispatched. By default it falls back to the
            // one-argument override, so a subclass can override either one.
            return OnChangeAppState(state);
        }

        /// <summary>
        /// When the command/action_media_track_previous is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangePreviousTrack()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_track_next is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeNextTrack()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_restart is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnRestart()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_skip_backward is invoked, gets notified by this function.
        /// </summary>
        /// <param name="offsetSeconds">Seconds for skipping backward</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnSkipBackward(int offsetSeconds)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_skip_forward is invoked, gets notified by this function.
        /// </summary>
        /// <param name="offsetSeconds">Seconds for skipping forward</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnSkipForward(int offsetSeconds)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_play_position is invoked, gets notified by this function.
        /// </summary>
        /// <param name="position">Seconds for moving play position.</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnSetPlayPosition(int position)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_subtitle is invoked, gets notified by this function.
        /// </summary>
        /// <param name="value">Change mode.<br />MediaFunctionMode.MEDIA_FUNCTION_ON/MediaFunctionMode.MEDIA_FUNCTION_OFF</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeSubtitleMode(MediaFunctionMode value)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_shuffle is invoked, gets notified by this function.
        /// </summary>
        /// <param name="value">Change mode.<br />MediaFunctionMode.MEDIA_FUNCTION_ON/MediaFunctionMode.MEDIA_FUNCTION_OFF</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeSuffleMode(MediaFunctionMode value)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_screen_fit is invoked, gets notified by this function.
        /// </summary>
        /// <param name="value">Change mode.<br />MediaFunctionMode.MEDIA_FUNCTION_ON/MediaFunctionMode.MEDIA_FUNCTION_OFF</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeScreenFitMode(MediaFunctionMode value)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_zoom is invoked, gets notified by this function.
        /// </summary>
        /// <param name="zoom">Zoom mode.<br />MediaZoomMode.MEDIA_ZOOM_IN/MediaZoomMode.MEDIA_ZOOM_OUT</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnZoom(MediaZoomMode zoom)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_rotate is invoked, gets notified by this function.
        /// </summary>
        /// <param name="direction">Rotate mode.<br />MediaRotateMode.MEDIA_ROTATE_LEFT/MediaRotateMode.MEDIA_ROTATE_RIGHT</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnRotate(MediaRotateMode direction)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_360_mode is invoked, gets notified by this function.
        /// </summary>
        /// <param name="value">Change mode.<br />MediaFunctionMode.MEDIA_FUNCTION_ON/MediaFunctionMode.MEDIA_FUNCTION_OFF</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChange360Mode(MediaFunctionMode value)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_set_repeat is invoked, gets notified by this function.
        /// </summary>
        /// <param name="mode">Change mode.<br />MediaRepeatMode.MEDIA_REPEAT_OFF/MediaRepeatMode.MEDIA_REPEAT_ONE/MediaRepeatMode.MEDIA_REPEAT_ALL</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnChangeRepeatMode(MediaRepeatMode mode)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_media_continue_watching is invoked, gets notified by this function.
        /// </summary>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnContinueWatching()
        {
            return false;
        }

        /// <summary>
        /// When the command/action_custom is invoked, gets notified by this function.
        /// </summary>
        /// <param name="param">Data that contains the value.<br />Bundle data Key Name : Bixby_ActionName, Bixby_ActionParam (String type)</param>
        /// <returns>If the user returns a value of true and the request is successfully processed, but it returns false, it handles errors such as IPC timeout when not in accordance with processed user calls not supported.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual bool OnCustomAction(Bundle param)
        {
            return false;
        }

        /// <summary>
        /// When the command/action_request_content_context is invoked, gets notified by this function.<br />If an empty string is returned, the layout data of the currently loaded layout is sent by default.
        /// </summary>
        /// <returns>If the user returns non-empty data, it is sent as the result. In other case, it handles processing by default.</returns>
        /// <since_tizen> 6 </since_tizen>
        protected virtual String OnRequestContentContext()
        {
            // Returning String.Empty (not null) makes the caller fall back to the current layout
            // data.
            return String.Empty;
        }

        /// <summary>
        /// When the command/action_addition_to_list is invoked, gets notified by this function.
        /// </summary>
        /// <param name="list">The list the item is added to.</param>
        /// <returns>True if the request is processed, otherwise false.</returns>
        protected virtual bool OnAdditionToList(ListItem list)
        {
            return false;
        }
        /// <summary>
        /// When the command/action_removal_from_list is invoked, gets notified by this function.
        /// </summary>
        /// <param name="list">The list the item is removed from.</param>
        /// <returns>True if the request is processed, otherwise false.</returns>
        protected virtual bool OnRemovalFromList(ListItem list)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Maps each dispatched action to its overridable method. Actions answered directly in
        /// MessageReceivedCallback are left out of this table.
        /// </summary>
        private void BuildActionHandler()
        {
            actionHandler = new ActionHandler();
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_PLAY,                      () => OnPlay());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_STOP,                      () => OnStop());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_PAUSE,                     () => OnPause());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_EXIT,                      () => OnExit());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_FAST_FORWARD,              () => OnFastForward());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_REWIND,                    () => OnRewind());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_NAVIGATION,                (String data) => {
                VoiceNavigation nav = VoiceInteractionTypes.GetVoiceNavigation(data);
                bool ret = OnNavigation(nav);
                // When the app does not handle navigation, only PREVIOUS and NEXT fall back to
                // LayoutManager page moves; other directions stay false.
                if ( ! ret ) {
                    switch ( nav ) {
                        case VoiceNavigation.NAV_PREVIOUS :
                            ret = LayoutManager.MovePreviousPage(); break;
                        case VoiceNavigation.NAV_NEXT :
                            ret = LayoutManager.MoveNextPage(); break;
                    }
                }
                return ret;
            });
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_SELECTION,                 (String data) => OnSelection(VoiceInteractionTypes.GetVoiceSelection(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_TITLE_SELECTION,           (String data) => OnTitleSelection(VoiceInteractionTypes.GetStringData(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_DEFAULT_SEARCH,            (String data) => {
                bool result = false;
                // The decoded Bundle is disposed as soon as the handler returns, so the override
                // must not keep a reference to it.
                using (Bundle bundle = VoiceInteractionTypes.GetBundleData(data)) {
                    result = OnDefaultSearch(bundle);
                }
                return result;
            });
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_SEARCH,                    (String data) => {
                bool result = false;
                using (Bundle bundle = VoiceInteractionTypes.GetBundleData(data)) {
                    result = OnSearch(bundle);
                }
                return result;
            });
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_DEFAULT_SEARCH_ADD_RESULT, (String data) => OnDefaultSearchAddResult(data));
            // Passes the raw data as well, so the override also receives the state text as it was
            // sent.
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_CHANGE_APP_STATE,          (String data) => OnChangeAppState(VoiceInteractionTypes.GetApplicationState(data),data));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_TRACK_PREVIOUS,      () => OnChangePreviousTrack());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_TRACK_NEXT,          () => OnChangeNextTrack());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_RESTART,             () => OnRestart());
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SKIP_BACKWARD,       (String data) => OnSkipBackward(VoiceInteractionTypes.GetSeconds(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SKIP_FORWARD,        (String data) => OnSkipForward(VoiceInteractionTypes.GetSeconds(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_PLAY_POSITION,   (String data) => OnSetPlayPosition(VoiceInteractionTypes.GetSeconds(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_SUBTITLE,        (String data) => OnChangeSubtitleMode(VoiceInteractionTypes.GetMediaFunctionMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_SHUFFLE,         (String data) => OnChangeSuffleMode(VoiceInteractionTypes.GetMediaFunctionMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_SCREEN_FIT,      (String data) => OnChangeScreenFitMode(VoiceInteractionTypes.GetMediaFunctionMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_ZOOM,            (String data) => OnZoom(VoiceInteractionTypes.GetMediaZoomMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_ROTATE,          (String data) => OnRotate(VoiceInteractionTypes.GetMediaRotateMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_360_MODE,        (String data) => OnChange360Mode(VoiceInteractionTypes.GetMediaFunctionMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_SET_REPEAT,          (String data) => OnChangeRepeatMode(VoiceInteractionTypes.GetMediaRepeatMode(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_MEDIA_CONTINUE_WATCHING,   () => OnContinueWatching());
            // The view id is parsed from a bundle with id, layer_id and text_id; missing or
            // negative parts become 0.
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_ITEM_SELECTION,            (String data) => OnItemSelection(VoiceInteractionTypes.GetViewId(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_SET_ITEM_FOCUS,            (String data) => OnSetItemFocus(VoiceInteractionTypes.GetViewId(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_CUSTOM,                    (String data) => { // Bundle Bixby_ActionName, Bixby_ActionParam
                bool result = false;
                using (Bundle bundle = VoiceInteractionTypes.GetBundleData(data)) {
                    result = OnCustomAction(bundle);
                }
                return result;
            });
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_ADDITION_TO_LIST,          (String data) => OnAdditionToList(VoiceInteractionTypes.GetVoiceListItem(data)));
            actionHandler.AddActionHandler(VoiceInteractionAppAction.ACTION_REMOVAL_FROM_LIST,         (String data) => OnRemovalFromList(VoiceInteractionTypes.GetVoiceListItem(data)));
        }
    }
}
