using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace DemoTextResources.TextResources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    public class DemoResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal DemoResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager temp = new ResourceManager("DemoTextResources.TVResources.Resources", typeof(DemoResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string COM_HTS_SID_PLAY_ALL
        {
            get
            {
                return ResourceManager.GetString("COM_HTS_SID_PLAY_ALL", resourceCulture);
            }
        }

        public static string COM_ID_MAGICINFO_ROTATION
        {
            get
            {
                return ResourceManager.GetString("COM_ID_MAGICINFO_ROTATION", resourceCulture);
            }
        }

        public static string COM_SID_DEMO
        {
            get
            {
                return ResourceManager.GetString("COM_SID_DEMO", resourceCulture);
            }
        }

        public static string SID_ALL
        {
            get
            {
                return ResourceManager.GetString("SID_ALL", resourceCulture);
            }
        }

        public static string SID_OFF
        {
            get
            {
                return ResourceManager.GetString("SID_OFF", resourceCulture);
            }
        }

        public static string SID_OK
        {
            get
            {
                return ResourceManager.GetString("SID_OK", resourceCulture);
            }
        }

        public static string SID_ON
        {
            get
            {
                return ResourceManager.GetString("SID_ON", resourceCulture);
            }
        }

        public static string TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS
        {
            get
            {
                return ResourceManager.GetString("TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS", resourceCulture);
            }
        }

        public static string TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS_B_SEC
        {
            get
            {
                return ResourceManager.GetString("TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS_B_SEC", resourceCulture);
            }
        }

        public static string TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS
        {
            get
            {
                return ResourceManager.GetString("TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS", resourceCulture);
            }
        }

        public static string TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS_B_SEC
        {
            get
            {
                return ResourceManager.GetString("TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS_B_SEC", resourceCulture);
            }
        }

        public static string TV_SID_SERO_MIX_CAAUG_RESET_P_L_TIMER_A_MINS
        {
            get
            {
                return ResourceManager.GetString("TV_SID_SERO_MIX_CAAUG_RESET_P_L_TIMER_A_MINS", resourceCulture);
            }
        }
    }
}
