/*
 * Keeps one menu language string for the process as a singleton. The constructor seeds it from
 * FSConfigAdapter, and UpdateMenuLanguage refreshes it from the vconf key
 * "db/menu_widget/language". MenuLanguage returns the value, reloading it from the config first
 * when it is null or empty. Readers serialize on autolock and wait up to five seconds.
 */
using System;
using System.Text;
using System.Threading;

using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class MenuLanguageUtil : Singleton<MenuLanguageUtil>
    {
        private string menuLanguage = "";

        private object autolock = new object();

        private MenuLanguageUtil()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out menuLanguage);
            
            FSLogger.ErrorC("Menu Language : %s1", s1: menuLanguage);
        }

        ~MenuLanguageUtil()
        {
        }

        public void UpdateMenuLanguage()
        {
            menuLanguage = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
            FSLogger.DebugC(menuLanguage);
        }

        public string MenuLanguage()
        {
            bool lockTaken = false;
            string retVal = null;

            try
            {
                Action mainAction = delegate
                {
                    if (string.IsNullOrEmpty(menuLanguage))
                    {
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out menuLanguage);
                        FSLogger.ErrorC("Menu Language : %s1", s1: menuLanguage);
                    }
                    retVal = menuLanguage;
                };

                // Waits up to 5000 ms for the lock; lockTaken tells the finally block whether Exit
                // must be called.
                Monitor.TryEnter(autolock, TimeSpan.FromMilliseconds(5000), ref lockTaken);

                if(lockTaken)
                {
                    // Code here is atomic (inside a lock(){} statement):
                    mainAction();
                }
                else
                {
                    // On timeout the field is returned without the reload for an empty value, so
                    // the result may be null or empty.
                    FSLogger.ErrorC("Cannot TryEnter!!! Use Previous Value");
                    retVal = menuLanguage;
                }
            }
            finally
            {
                if(lockTaken)
                {
                    Monitor.Exit(autolock);
                }
            }
            return retVal;
        }
    }
}
