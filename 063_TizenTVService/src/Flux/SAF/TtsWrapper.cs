/*
 * Reads text aloud through a Tizen TtsClient in screen-reader mode, and acts only while the
 * accessibility TTS setting in vconf is on. A shared instance creates the client and watches that
 * setting. Init prepares the client once, and the setting callback calls Init when TTS is switched
 * on later. Play checks the setting and hands text to Run, which stops or extends current speech,
 * splits the text into chunks that fit the engine's size limit, then queues and plays them. If the
 * client is not Ready yet, the text is kept in strNeedRead and TtsStateChanged plays it once the
 * client reaches Ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Uix.Tts;
using Tizen.TV.System;

namespace Tizen.TV.Service.Flux.SAF
{
    public class TtsWrapper
    {
        /// <summary>
        /// The shared instance is built when the type is first used, so client creation and the
        /// vconf subscription happen at that point.
        /// </summary>
        private static readonly TtsWrapper instance = new TtsWrapper();
        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        private TtsClient client =null;
        /// <summary>
        /// Holds at most one pending text; a newer Run made while the client is not Ready replaces
        /// it.
        /// </summary>
        private string strNeedRead = null;
        /// <summary>
        /// Default chunk limit in bytes. It is replaced by the engine's MaxTextSize the first time
        /// a split happens while the client is Ready.
        /// </summary>
        private uint maxTextSize = 1900;
        /// <summary>
        /// Set once Init has prepared the client; Play and Stop do nothing until it is true.
        /// </summary>
        private bool bTtsInit = false;

        public TtsWrapper()
        {
            SAFLogger.Log("new TtsClient start");
            try
            {
                // If creating the client fails, client stays null and every later method logs and
                // returns early.
                client = new TtsClient();
            }
            catch(Exception e)
            {
                SAFLogger.Log("new TtsClient error" + e);
            }

            SAFLogger.Log("new TtsClient end");
            Vconf.NotifyKeyChanged("db/setting/accessibility/tts", ttsChangedCallBack, IntPtr.Zero);
        }

        public uint GetMaxTextSize()
        {
            return maxTextSize;
        }

        public void Init()
        {
            SAFLogger.Log("init in~");
            try
            {
                if (null == client)
                {
                    SAFLogger.Log("tts client null");
                    return;
                }

                // Init runs only once and only while the setting is on; a later switch-on reaches
                // it through ttsChangedCallBack.
                if (!isTtsOn() || bTtsInit)
                {
                    SAFLogger.Log("Tts is off");
                    return;
                }

                client.CurrentMode = Mode.ScreenReader;
                client.StateChanged += TtsStateChanged;
                client.ErrorOccurred += ErrorOccuredChanged;
                // Prepare does not leave the client Ready at once. The move to Ready is reported
                // through TtsStateChanged, which is why text may have to wait in strNeedRead.
                client.Prepare();
                bTtsInit = true;
            }
            catch (Exception e)
            {
                SAFLogger.Log("new TtsClient error"+e.Message);
            }
            SAFLogger.Log("init out");
        }

        private void ttsChangedCallBack(IntPtr node, IntPtr userData)
        {
            SAFLogger.Log("tts value changed");
            Vconf.GetBool("db/setting/accessibility/tts", out bool isTtsOn);

            // Only the off-to-on change matters here; turning the setting off does not release the
            // client.
            if (isTtsOn && !bTtsInit)
            {
                Init();
                bTtsInit = true;
            }
        }

        /// <summary>
        /// Splits srcStr into consecutive pieces of sectionLength characters. sectionLength is the
        /// byte limit divided by the average bytes per character, rounded up. For example, 2000
        /// one-byte characters give strSize 2000, unitSize 1, sectionLength 1900 and sectionCount
        /// 2, so the pieces are 1900 and 100 characters. Text averaging 2.4 bytes per character
        /// gives unitSize 3 and pieces of 633 characters. The pieces are built lazily, when the
        /// caller enumerates them.
        /// </summary>
        private bool getMaxText(string srcStr, out IEnumerable<string> splitStringArray)
        {
            SAFLogger.Log("");
            splitStringArray = null;

            if (null == client)
            {
                SAFLogger.Log("tts client null");
                return false;
            }

            SAFLogger.Log("client.MaxTextSize = " + client.MaxTextSize);

            // Adopts the engine's limit only while the value is still the default, so it is read
            // once.
            if ((client.CurrentState == State.Ready) && (maxTextSize == 1900))
            {
                maxTextSize = client.MaxTextSize;
            }

            int strSize = global::System.Text.Encoding.Default.GetByteCount(srcStr);//获取数据字节数
            int unitSize = Convert.ToInt32(Math.Ceiling(strSize * 1.0 / srcStr.Length));//每个字符相应字节数

            int sectionLength = (int)(maxTextSize * 1.0 / unitSize);//每段字符的长度
            SAFLogger.Log("strSize = " + strSize + ",unitSize = " + unitSize + ",sectionLength = " + sectionLength);

            //分割数组大小
            int sectionCount = (srcStr.Length / sectionLength) + 1;
            splitStringArray = Enumerable.Range(0, sectionCount)
                .Select(i => srcStr.Substring(i * sectionLength, i == sectionCount - 1 ? srcStr.Length % sectionLength : sectionLength));

            return true;
        }


        public void Deinitialize()
        {
            SAFLogger.Log("Deinitialize func in");
            Vconf.IgnoreKeyChanged("db/setting/accessibility/tts", ttsChangedCallBack);

            if(!isTtsOn() || !bTtsInit)
            {
                SAFLogger.Log("Tts is off");
                return;
            }

            if (null != client)
            {
                client.StateChanged -= TtsStateChanged;
                client.ErrorOccurred -= ErrorOccuredChanged;
                // Playing or paused speech is stopped before unpreparing; a client that is merely
                // Ready is only unprepared.
                if (client.CurrentState == State.Playing || client.CurrentState == State.Paused)
                {
                    client.Stop();
                    client.Unprepare();
                }
                if (client.CurrentState == State.Ready)
                {
                    client.Unprepare();
                }
                client.Dispose();
                // After this the client is gone for good: later calls log "tts client null" and
                // return.
                client = null;
            }
        }

        private bool isTtsOn()
        {
            bool isTtsOn = false;
            Vconf.GetBool("db/setting/accessibility/tts", out isTtsOn);
            return isTtsOn;
        }

        public void Stop()
        {
            try
            {
                if (null == client)
                {

                    SAFLogger.Log("tts client null");
                    return;
                }

                if (!isTtsOn() || !bTtsInit)
                {
                    SAFLogger.Log("ttsOn is turn off, do not play tts voice, return");
                    return;
                }

                if (client.CurrentState == State.Playing)
                {
                    SAFLogger.Log("stop playing tts");
                    client.Stop();
                    SAFLogger.Log("current state = " + client.CurrentState);
                }
                else
                {
                    SAFLogger.Log("tts is not playing");
                    return;
                }
            }
            catch(Exception e)
            {
                SAFLogger.Log("Exception = " + e.Message);
            }
        }

        /// <summary>
        /// ifContinue decides what happens when speech is already playing. True appends the new
        /// text after the current speech; false stops it and starts the new text.
        /// </summary>
        public void Play(string contents, bool ifContinue = false)
        {
            try
            {
                if (string.IsNullOrEmpty(contents))
                {
                    SAFLogger.Log("tts text is null or empty, return");
                    return;
                }

                SAFLogger.Log(" contents.length:" + contents.Length); 

                if (!isTtsOn() || !bTtsInit)
                {
                    SAFLogger.Log("ttsOn is turn off, do not play tts voice, return");
                    return;
                }
                
                Run(contents, ifContinue);
            }
            catch(Exception e)
            {
                SAFLogger.Log("Exception = " + e.Message);
                return;
            }
        }
        private void Run(string contents, bool ifContinue = false)
        {
            if (null == client)
            {
                SAFLogger.Log("tts client null");
                return;
            }

            SAFLogger.Log("Contents.length : " + contents.Length + ",Contents : " + contents);
            SAFLogger.Log("currentState: " + client.CurrentState);

            switch (client.CurrentState)
            {
                // After Prepare, the state check below decides what happens; if the client is not
                // yet Ready, the text waits in strNeedRead.
                case State.Created:
                    client.Prepare();
                    break;
                case State.Playing:
                    SAFLogger.Log("ifContinue = " + ifContinue);
                    if (!ifContinue)
                    {
                        client.Stop();
                    }
                    else
                    {
                        SAFLogger.Log("");
                        // Chunks are appended to the playing queue without calling Play again. The
                        // method then returns, so the Ready branch below is skipped.
                        getMaxText(contents, out var stringArray);
                        if (stringArray != null)
                        {
                            foreach (string text in stringArray)
                            {
                                client.AddText(text, null, 0, 0);
                            }
                        }
                        return;
                    }
                    break;
                case State.Paused:
                    client.Stop();
                    break;
            }

            SAFLogger.Log("current state = " + client.CurrentState);

            // All chunks are queued before a single Play call, so they are spoken in order.
            if (client.CurrentState == State.Ready)
            {
                getMaxText(contents, out var stringArray);
                if (stringArray != null)
                {
                    foreach (string text in stringArray)
                    {
                        SAFLogger.Log("---CHUNK[" + text + "]CHUNK--- ");
                        client.AddText(text, "", 0, 0);
                    }
                }
                client.Play();
            }
            else
            {
                SAFLogger.Log("CurrentState is not ready, need to wait state==ready");
                strNeedRead = contents;
            }
        }


        private void TtsStateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                if (null == client)
                {
                    SAFLogger.Log("tts client null");
                    return;
                }

                SAFLogger.Log("State Changed, Previous State: " + e.Previous + " /Current State: " + e.Current);
                if (client.CurrentState == State.Ready)
                {
                    // A Ready client with no pending text is left idle. Pending text is queued,
                    // cleared so it is read only once, and then played.
                    if (!string.IsNullOrEmpty(strNeedRead))
                    {
                        getMaxText(strNeedRead, out var stringArray);
                        if (stringArray != null)
                        {
                            foreach (string text in stringArray)
                            {
                                client.AddText(text, null, 0, 0);
                            }
                        }
                        strNeedRead = null;
                        client.Play();
                    }
                }
                else
                {
                    SAFLogger.Log("");
                    return;
                }
            }
            catch (Exception err)
            {
                SAFLogger.Log("Exception = " + err.Message);
            }
        }

        private void ErrorOccuredChanged(object sender, ErrorOccurredEventArgs e)
        {
            SAFLogger.Log("error occurred, and error=" + e.ErrorMessage);
        }
    }
}
