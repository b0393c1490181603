using Tizen.TV.System.Information;
using Tizen.Uix.Tts;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
    public class TizenTVTtsService : ITtsService
    {
        private ILogger _logger;

        private bool _ttsOn = false;

        private TtsClient _client;

        private string _postText;

        private ISystemInfoManager _sysMgr;

        public TizenTVTtsService(ILogger logger, ISystemInfoManager sysMgr) 
        {
            _logger = logger; 
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// If the TtsClient constructor throws, _client stays null and neither the setting nor its
        /// callback is registered. Read retries Create on its next call.
        /// </summary>
        public void Create()
        {
            _logger.TraceBegin();

            try
            {
                _client = new TtsClient();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message);
            }

            if (_client != null)
            {
                _client.StateChanged += _client_StateChanged;
                // Prepare leaves the client in Created until it reports Ready through
                // StateChanged. Text read in between is held in _postText.
                _client.Prepare();

                SystemSettings.GetValueBool(SystemSettingsKey.AccessibilityTtsEnabled, out _ttsOn);
                _logger.Info($"{_ttsOn}");

                // Keeps _ttsOn in step with the accessibility setting after startup.
                SystemSettings.SetChangedCb(SystemSettingsKey.AccessibilityTtsEnabled, OnAccessibilityChanged, IntPtr.Zero);
            }
            _logger.TraceEnd();
        }

        public void Destroy()
        {
            _logger.TraceBegin();

            Stop();

            if (_client != null)
            {
                SystemSettings.UnsetChangedCb(SystemSettingsKey.AccessibilityTtsEnabled);
                _client.StateChanged -= _client_StateChanged;
                _client.Dispose();
                _client = null;
            }
            _logger.TraceEnd();
        }

        public void Read(string text)
        {
            if (IsTtsOn() == false)
            {
                return;
            }

            // The skip flag drops exactly one read and is then cleared.
            if (_sysMgr.GetSkipTts())
            {
                _sysMgr.InitializeSkipTts(false);
                return;
            }

            if (_client == null)
            {
                // A failed Create still leaves _client null, so the null check below is still
                // needed.
                Create();
            }

            _logger.Info(text);
            if(_client != null)
            {
                switch (_client.CurrentState)
                {
                    case State.Ready:
                        _client.AddText(text, null, 0, 0);
                        _client.Play();
                        break;
                    // Stop before adding, so the new text replaces the current speech instead of
                    // queuing after it.
                    case State.Playing:
                        _client.Stop();
                        _client.AddText(text, null, 0, 0);
                        _client.Play();
                        break;
                    // Not ready yet. Only the latest text is kept; an earlier pending text is
                    // overwritten.
                    case State.Created:
                        _postText = text;
                        break;
                    // In other states, such as Paused, the text is dropped.
                    default:
                        break;
                }           
            }
        }

        public void Stop()
        {
            _logger.TraceBegin();

            if (_client != null)
            {
                _logger.Info($"{_client.CurrentState}");
                if (_client.CurrentState == State.Playing || _client.CurrentState == State.Paused)
                {
                    _client.Stop();
                }
            }

            // Discards any text waiting for the Ready transition.
            _postText = null;

            _logger.TraceEnd();
        }

        private void _client_StateChanged(object sender, StateChangedEventArgs e)
        {
            _logger.Info($"state from {e.Previous} to {e.Current}");

            // Only the first Created-to-Ready transition after Prepare speaks the pending text.
            if (e.Previous == State.Created && e.Current == State.Ready)
            {
                if (_postText != null && _client != null)
                {
                    _logger.Info("read last text: " + _postText);

                    _client.AddText(_postText, null, 0, 0);                   
                    _client.Play();

                    _postText = null;
                }
            }
        }

        private bool IsTtsOn()
        {
            _logger.Info($"{_ttsOn}");

            return _ttsOn;
        }

        private void OnAccessibilityChanged(SystemSettingsKey node, IntPtr userData)
        {
            SystemSettings.GetValueBool(SystemSettingsKey.AccessibilityTtsEnabled, out _ttsOn);
            _logger.Info($"{_ttsOn}");
        }
    }
}
