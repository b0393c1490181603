/*
 * Collects a channel number typed digit by digit from remote keys, shows it in the supplied
 * layout, and raises NumberEntered when Return is pressed or 3 seconds pass after the last
 * accepted key. ProcessKey runs on the caller's thread and restarts the timer for each accepted
 * key. TimerElapsed runs on a timer thread, so it posts the hide, the event and the reset of the
 * shared number string to the SynchronizationContext captured in the constructor. When minor
 * numbers are supported, one separator may follow the major part, and the length limit then
 * applies to the part after it.
 */
using System;
using System.Timers;
using System.Threading;
using System.Globalization;

namespace Tizen.TV.App.ChannelList.Common
{
    public class NumberInput{
        /// <summary>
        /// Static, so each new instance overwrites the context that every instance posts to.
        /// </summary>
        static SynchronizationContext synchronizationContext;
        public bool IsEnabled {get; set;}
        private INumberInputLayout numberInputLayout = null;
        /// <summary>
        /// Not started here; the first accepted key in ProcessKey starts it.
        /// </summary>
        private global::System.Timers.Timer timer = new global::System.Timers.Timer(3000);
        private string number = "";
        private int maxLength = 4;
        private bool supportMinor = false;
        private char minorSeparator = '-';
        public NumberInput(INumberInputLayout _numberInputLayout)
        {
            Logger.Debug("---- start");
            synchronizationContext = SynchronizationContext.Current;
            numberInputLayout = _numberInputLayout;
            timer.Elapsed += new global::System.Timers.ElapsedEventHandler(TimerElapsed);
            // Read once at construction, so a later change in the TVSUtil values has no effect on
            // this instance.
            maxLength = TVSUtil.GetMaxChannelNumberLength();
            supportMinor = TVSUtil.CheckSupportMinor();
            if(supportMinor){
                minorSeparator = TVSUtil.GetMinorSeparator();
            }
            IsEnabled = true;
            Logger.Debug("---- end");
        }
        public void Dispose()
        {
            Logger.Debug("");
            if (timer != null) {
                // A new delegate for the same instance method compares equal, so this removes the
                // handler added in the constructor.
                timer.Elapsed -= new global::System.Timers.ElapsedEventHandler(TimerElapsed);
            }
            if (numberInputLayout != null){
                numberInputLayout.CallDispose();
                numberInputLayout = null;
            }
        }
        void TimerElapsed(Object source, ElapsedEventArgs e)
        {
            // Raised on a thread-pool thread, not on the UI thread.
            Logger.Debug("Timeout occured number=" + number);

            // While disabled, a pending entry is neither sent nor cleared and the timer is not
            // stopped.
            if (!IsEnabled) {
                Logger.Debug("NumberInput disabled");
                return;
            }
            timer.Stop();
            if (number == "" ) {
                Logger.Debug("number is empty. No Event send");
                return;
            } else {
                // The number is read and cleared inside the posted action on the main thread, so a
                // key processed before it runs is still included in the sent value.
                BeginInvokeOnMainThread(() =>
                {
                    HideInputLayout();
                    EventManager.Instance.SendEvent(Event.NumberEntered, number);
                    number = "";
                });
            }
        }
        /// <summary>
        /// True from the first accepted key until Back, Return, Stop or the timeout stops the
        /// timer, which tells callers that an entry is pending.
        /// </summary>
        public bool IsActive(){
            return timer.Enabled;
        }
        /// <summary>
        /// A single-digit key name such as "5" parses and returns true; names such as "minus" or
        /// "Up" throw FormatException and return false.
        /// </summary>
        static bool IsNumeric(string str)
        {
            try
            {
                str = str.Trim();
                int pos = Int32.Parse(str, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        void HideInputLayout(){
            BeginInvokeOnMainThread(() => {
                Logger.Debug("Hide from main thread");
                numberInputLayout.HideLayout();
            });
        }
        public bool ProcessKey (string key){
            // Back discards the entry without raising NumberEntered.
            if (key == "XF86Back") {
                Logger.Debug("back", "ProcessKey");
                number = "";
                timer.Stop();
                HideInputLayout();
                return true;
            }

            if (key == "Return") {
                Logger.Debug("Return", "ProcessKey");
                // Return sends the current number even when it is empty, unlike the timeout path.
                EventManager.Instance.SendEvent(Event.NumberEntered, number);
                timer.Stop();
                HideInputLayout();
                number = "";
                return true;
            }

            // A 0 is dropped only as the first key, so "10" is still possible.
            if (key == "0" && number.Length == 0)
            {
                Logger.Debug("Ignore leading 0", "ProcessKey");
                return true;
            }
            // The separator is refused as the first character and when one is already present.
            if (supportMinor && key == "minus"
                && (number.Contains(minorSeparator) || number.Length == 0))
            {
                Logger.Debug($"Ignore -. number.Contains(-)={number.Contains(minorSeparator)}"
                + $", number.Length={number.Length}"
                , "ProcessKey");
                return true;
            }

            // Each accepted key restarts the full 3-second wait; another key (an arrow) leaves the entry as it is.
            if (!IsNumeric(key) && !(supportMinor && key == "minus"))
            {
                Logger.Debug("Not supported key", "ProcessKey");
                return false;
            }
            timer.Stop();
            timer.Start();

            if (IsNumeric(key)) {
                Logger.Debug("numeric", "ProcessKey");
                number += key;
            }else if (supportMinor && key == "minus"){
                Logger.Debug("minus", "ProcessKey");
                number += minorSeparator.ToString();
            }else{
                Logger.Debug("Not supported key", "ProcessKey");
                return false;
            }
            // Trims the key just added. With maxLength 4, "1234" plus "5" becomes "12345" and is
            // cut back to "1234". With a separator, only the part after it is limited: for
            // "12-3456", pos is 2 and 7-2-1 is 4, so it stays; adding "7" gives 8-2-1=5 and the 7
            // is dropped.
            if (number.Length > maxLength) {
                if (supportMinor && number.Contains(minorSeparator)) {
                    int pos = number.IndexOf(minorSeparator);
                    Logger.Debug($"pos of '-'={pos} number.Length={number.Length}", "ProcessKey");
                    if (number.Length - pos - 1 > maxLength) {
                        Logger.Debug($"Too long {number}", "ProcessKey");
                        number = number.Substring(0, number.Length - 1);
                    }
                }else{
                    Logger.Debug($"Too long number.Length={number.Length} while maxLength={maxLength}"
                    , "ProcessKey");
                    number = number.Substring(0, number.Length-1);
                }
            }
            // The layout is shown and updated only once the number is non-empty.
            if (number.Length > 0) {
                Logger.Debug($"number='{number}", "ProcessKey");
                numberInputLayout.ShowLayout();
                numberInputLayout.TextBox.Text = number;
            }
            Logger.Debug($"number='{number}'", "ProcessKey");
            return true;
        }

        void BeginInvokeOnMainThread(Action action){
            synchronizationContext.Post(o => action(), null);
        }

        public string GetNumber(){
            Logger.Debug($"number={number}");
            return number;
        }
        /// <summary>
        /// Hides the layout and stops the timeout but keeps the typed number, so GetNumber still
        /// returns it.
        /// </summary>
        public void Stop(){
            HideInputLayout();
            timer.Stop();
        }
    }
}
