/*
 * Links on-screen controls to voice commands through a single VoiceControlWidget. Construction
 * tries to initialize and prepare the widget and, on failure, retries from a 100 ms timer until it
 * succeeds. When the widget asks for the current commands, the view tree is walked from the
 * front-most layer and child backwards, every Control's VoiceTexts go into a command list and a
 * text-to-VoiceIndex table, and the walk ends at the first modal control. A recognition result
 * looks up that table, focuses the stored target and feeds a Return key press. A null widget
 * reference makes the handlers return early.
 */
using Tizen.Uix.VoiceControlWidget;
using System.Collections.Generic;
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal sealed class VoiceService
    {
        private VoiceCommandList voiceTextList;
        /// <summary>
        /// Maps a voice text to the VoiceIndex of the first control found with it; it is non-null
        /// whenever vcw is non-null, because Initialize creates it as its last successful step.
        /// </summary>
        private Dictionary<string, VoiceIndex> voiceTextTable;
        private VoiceControlWidget vcw;

        private Timer retryTimer;

        /// <summary>
        /// Constructing the instance runs Initialize, so the first use of the class starts the
        /// widget setup.
        /// </summary>
        private static readonly VoiceService instance = new VoiceService();

        public static VoiceService Instance
        {
            get
            {
                return instance;
            }
        }

        public static void CleanUp()
        {
            instance.Terminate();
        }

        public void RemoveTargetControlFromVoiceTextTable(string[] voiceTexts)
        {
            // A null vcw means the table may not exist. Texts removed here come back on the next
            // command-list request if the control still lists them.
            if (vcw == null)
            {
                return;
            }

            foreach (var text in voiceTexts)
            {
                if (text != null && text != string.Empty && voiceTextTable.ContainsKey(text))
                {
                    voiceTextTable.Remove(text);
                }
            }
        }


        /// <summary>
        /// Works in two stages: create and initialize the widget, then subscribe the handlers,
        /// prepare it and create the table. A failure in either stage leaves vcw null, which
        /// callers read as not ready. Exceptions other than the caught types propagate.
        /// </summary>
        void Initialize()
        {
            try
            {
                vcw = new VoiceControlWidget();

                vcw.Initialize();
            }
            catch (OutOfMemoryException e)
            {
                TNLog.E("VoiceControlWidget initalization fails : Exception message: " + e.Message);
                vcw = null;
                return;
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget initalization fails : Exception message: " + e.Message);
                vcw = null;
                return;
            }

            try
            {
                vcw.RecognitionResult += OnRecognitionResult;
                vcw.CurrentCommandList += OnMakeCandidatedVoiceTextList;

                // Prepare is called only from the Initialized state; in any other state the widget
                // is kept without it.
                if (vcw.State == State.Initialized)
                {
                    vcw.Prepare();
                }

                voiceTextTable = new Dictionary<string, VoiceIndex>();
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget Prepare fails : Exception message: " + e.Message);
                vcw.CurrentCommandList -= OnMakeCandidatedVoiceTextList;
                vcw.RecognitionResult -= OnRecognitionResult;

                vcw.Deinitialize();
                vcw = null;
            }
        }

        private VoiceService()
        {
            Initialize();

            if (vcw == null)
            {
                // The NUI Timer interval is in milliseconds, so a retry runs every 100 ms.
                retryTimer = new Timer(100);
                retryTimer.Tick += OnRetryToInitializeVCW;
                retryTimer.Start();
            }
        }


        /// <summary>
        /// Returning true keeps the timer running for another attempt; returning false stops it
        /// once vcw exists.
        /// </summary>
        private bool OnRetryToInitializeVCW(object source, Timer.TickEventArgs e)
        {
            Initialize();

            if (vcw == null)
            {
                TNLog.E("Retry to intialize VoiceCotrolWidget");
                return true;
            }

            TNLog.E("Finish to intialize VoiceCotrolWidget");
            return false;
        }

        /// <summary>
        /// Stops any retry timer, then unprepares and deinitializes the widget. A state other than
        /// Initialized or Ready throws into the generic catch, which skips the unsubscription and
        /// Deinitialize. The finally block still drops the reference in every case.
        /// </summary>
        private void Terminate()
        {
            if (vcw == null)
            {
                return;
            }

            try
            {
                if (retryTimer != null)
                {
                    retryTimer.Tick -= OnRetryToInitializeVCW;
                    retryTimer.Stop();
                    retryTimer.Dispose();
                    retryTimer = null;
                }

                if (vcw.State == State.Initialized || vcw.State == State.Ready)
                {
                    vcw.Unprepare();
                }
                else
                {
                    throw new Exception("vcw state is not initalized or ready");
                }

                vcw.CurrentCommandList -= OnMakeCandidatedVoiceTextList;
                vcw.RecognitionResult -= OnRecognitionResult;

                vcw.Deinitialize();
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget Terminate fails : Exception message: " + e.Message);
            }
            catch (Exception e)
            {
                TNLog.E("VoiceControlWidget Terminate fails : Exception message: " + e.Message);
            }
            finally
            {
                if (vcw != null)
                {
                    vcw = null;
                }
            }
        }

        /// <summary>
        /// Feeds a full Return key press: the same Key object goes to the window first with the
        /// Down state and then, after its state changes, with Up.
        /// </summary>
        private void SendPressedEnterKey()
        {
            Key key = new Key()
            {
                Time = 0,
                KeyModifier = 0,
                KeyPressedName = "Return",
                KeyCode = 36,
                State = Key.StateType.Down
            };
            Window.Instance.FeedKey(key);

            key.State = Key.StateType.Up;
            Window.Instance.FeedKey(key);
        }

        private void OnRecognitionResult(object sender, RecognitionResult e)
        {
            if (vcw == null)
            {
                TNLog.E("vcw is null.");
                return;
            }

            VoiceCommand voiceCommand = e.CommandList.Current;

            if (voiceCommand == null)
            {
                TNLog.E("RecognitionResult VoiceCommand result is null.");
                return;
            }

            TNLog.I($"RecognitionResult Count[{e.CommandList.Count}] VoiceText[{voiceCommand.Command}]");
            // An unmatched command is ignored. A match moves focus to the stored target at its X
            // and Y indices, and the Return press then reaches the newly focused control.
            if (voiceTextTable.ContainsKey(voiceCommand.Command))
            {
                VoiceIndex voiceIndex = voiceTextTable[voiceCommand.Command];
                TouchFocusManager.Instance.SetFocus(voiceIndex.TargetControl, voiceIndex.IndexOfXAxis, voiceIndex.IndexOfYAxis);

                SendPressedEnterKey();
            }
        }

        /// <summary>
        /// Clears the table and the list, then scans layers from the highest index down. Null or
        /// hidden layers are skipped. The whole scan stops once Traverse reports a modal control.
        /// </summary>
        private void OnMakeCandidatedVoiceTextList(object sender, CurrentCommandListEventArgs e)
        {
            if (vcw == null)
            {
                return;
            }

            TNLog.P("Start to make voice text list");

            voiceTextTable.Clear();
            voiceTextList = new VoiceCommandList();

            bool traverseStopped = false;
            for (int i = (int)Window.Instance.LayerCount - 1; i >= 0; i--)
            {
                var layer = Window.Instance.GetLayer((uint)i);
                if (layer == null || !layer.Visibility)
                {
                    continue;
                }

                // Each child goes into the slot equal to its SiblingOrder, and the array is read
                // from the end, so front-most children come first. Example: orders 0, 1 and 2 give
                // a length-4 array whose slot 3 stays null and is skipped. If two children share
                // an order, only the later one is kept.
                View[] sortedChildrenList = new View[layer.ChildCount + 1];
                View child = null;
                for (uint j = 0; j < layer.ChildCount; j++)
                {
                    child = layer.GetChildAt(j);

                    if (child != null)
                    {
                        if (child.SiblingOrder >= 0)
                        {
                            sortedChildrenList[child.SiblingOrder] = child;
                        }
                    }
                }

                for (int j = sortedChildrenList.Length - 1; j >= 0; j--)
                {
                    // Views that are hidden or have opacity below 0.000001 are skipped, together
                    // with their whole subtree.
                    if (sortedChildrenList[j] == null || !sortedChildrenList[j].Visibility || sortedChildrenList[j].Opacity < 0.000001f)
                    {
                        continue;
                    }

                    if (!Traverse(sortedChildrenList[j]))
                    {
                        traverseStopped = true;
                        break;
                    }
                }

                if (traverseStopped)
                {
                    break;
                }
            }

            // The new list reaches the widget by being assigned to the event arguments.
            e.CommandList = voiceTextList;
            TNLog.P("End to make voice text list. the count of list " + voiceTextList.Count.ToString());
        }

        /// <summary>
        /// Walks the tree depth-first. It adds the view's own voice texts, then visits its visible
        /// children front-most first. It returns false if this view or any descendant is a modal
        /// control, and that false ends the caller's scan.
        /// </summary>
        private bool Traverse(View view)
        {

            Control control = view as Control;
            if (control != null)
            {
                if (control.VoiceTexts != null)
                {
                    foreach (var text in control.VoiceTexts)
                    {
                        if (text == null || text == string.Empty)
                            continue;

                        // The first control visited keeps a text, so the front-most control wins.
                        // Example: if two controls both list "play", the table maps it to the
                        // first one, but both still add a command, so the list holds "play" twice.
                        if (voiceTextTable.ContainsKey(text) == false)
                        {
                            voiceTextTable.Add(text, control.VoiceIndex);
                            TNLog.I($"VoiceText[{text}] Target[{control.VoiceIndex.TargetControl}] Index[{control.VoiceIndex.IndexOfXAxis}:{control.VoiceIndex.IndexOfYAxis}:{control.VoiceIndex.IndexOfZAxis}]");
                        }
                        else
                        {
                            TNLog.I($"Detected empty string or duplicated voiceText input[{text}] Target[{control.VoiceIndex.TargetControl}] Index[{control.VoiceIndex.IndexOfXAxis}:{control.VoiceIndex.IndexOfYAxis}:{control.VoiceIndex.IndexOfZAxis}]");
                        }
                        VoiceCommand voiceCommand = new VoiceCommand() { Command = text, Type = CommandType.Widget, Format = CommandFormat.Fixed };
                        voiceTextList.Add(voiceCommand);
                    }
                }
            }

            View[] sortedChildrenList = new View[view.ChildCount + 1];
            View child = null;
            for (uint i = 0; i < view.ChildCount; i++)
            {
                child = view.GetChildAt(i);

                if (child != null)
                {
                    if (child.SiblingOrder >= 0)
                    {
                        sortedChildrenList[child.SiblingOrder] = child;
                    }
                }
            }

            for (int i = sortedChildrenList.Length - 1; i >= 0; i--)
            {
                if (sortedChildrenList[i] == null || !sortedChildrenList[i].Visibility || sortedChildrenList[i].Opacity < 0.000001f)
                {
                    continue;
                }

                Control controlChild = sortedChildrenList[i] as Control;
                // A child Control with StateVoiceTouchEnable false is skipped along with its
                // subtree. A plain View is always descended into.
                if (controlChild != null && (controlChild.StateVoiceTouchEnable == false))
                    continue;               

                if (Traverse(sortedChildrenList[i]) == false)
                   return false;
            }

            Control control1 = view as Control;
            // The modal check runs after the children, so a modal control's own subtree is
            // collected. Its lower-order siblings and all lower layers are left out.
            if (control1 != null && control1.StateModalEnable)
            {
                return false;
            }

            return true;
        }
    }
}
