using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.NUI.Text;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// This class is used to define some values for all ViewPlugins.
    /// </summary>
    public class VPGUIDef
    {
    /// <summary>
    /// Default onNow width
    /// </summary>
    public static int DEFAULT_ONNOW_TILE_WIDTH => 40;
    /// <summary>
    /// Default onNow width in portrait
    /// </summary>
    public static int DEFAULT_ONNOW_TILE_WIDTH_PORTRAIT => 40;

    /// <summary>
    /// Each cached flag below stays null until its getter first runs, then holds that answer for
    /// the life of the process; a later change to the system property is not seen.
    /// </summary>
    private static bool? oscars_chipset = null;
    /// <summary>
    /// Check if chipset is oscars
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool OSCARS_CHIPSET
    {
      get
      {
        // Lazy check without a lock; two threads racing here both compute the same value, so the
        // result is the same either way.
        if (oscars_chipset == null)
          {
            // The comparison is exact and case sensitive, so only the literal chipset string sets
            // the flag.
            oscars_chipset = (FSSystemProperty.Chipset == "OSCARS");
          }
          return (bool)oscars_chipset;
      }
    }
    private static bool? su2e_chipset = null;
    /// <summary>
    /// Check if chipset is su2e
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool SU2E_CHIPSET
    {
      get
      {
        if (su2e_chipset == null)
          {
            su2e_chipset = (FSSystemProperty.Chipset == "KANTSU2E");
          }
          return (bool)su2e_chipset;
      }
    }
    /// <summary>
    /// Read once and cached, so a change in the light-home setting after first use has no effect
    /// here.
    /// </summary>
    private static bool? low_perf_model = null;
    /// <summary>
    /// Check if model is low performance
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool LOW_PERF_MODEL
    {
      get
      {
        if (low_perf_model == null)
          {
            low_perf_model = FSSystemProperty.IsLightHome;
          }
          return (bool)low_perf_model;
      }
    }
    private static bool? mid_perf_model = null;
    /// <summary>
    /// Check if model is mid-end performance
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool MID_PERF_MODEL
    {
      get
      {
        if (mid_perf_model == null)
          {
            // Either chipset check counts as mid tier even when the Tizen Lite property is false,
            // and reading it also fills the chipset caches.
            mid_perf_model = (SU2E_CHIPSET || OSCARS_CHIPSET) || FSSystemProperty.IsTizenLite;
          }
        return (bool)mid_perf_model;
      }
    }
    private static bool? is_lite_theme_type = null;
    /// <summary>
    /// Check if model is Lite UX type
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool IS_LITE_THEME_TYPE
    {
      get
      {
        if (is_lite_theme_type == null)
          {
            // Any value other than exactly "lite", including an empty or missing string, leaves
            // the flag false.
            string themeType = system_info.GetCustomString("com.quavilor/featureconf/uifw.theme_type");
            FSLogger.InfoC("themeType : [%s1]", s1: themeType);
            if (themeType == "lite")
            {
              is_lite_theme_type = true;
            }
            else
            {
              is_lite_theme_type = false;
            }
          }
          return (bool)is_lite_theme_type;
      }
    }

    /// <summary>
    /// Read once and kept, so the feature flag must be set before the first tile asks for it.
    /// </summary>
    private static bool? round_corner_support = null;
    /// <summary>
    /// Check if the model supports round corner
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool ROUND_CORNER_SUPPORT
    {
      get
      {
        if (round_corner_support == null)
        {
          round_corner_support = system_info.GetCustomBoolean("com.quavilor/featureconf/uifw.round_corner_support");
          FSLogger.InfoC("uifw.round_corner_support : [%s1]", s1: (bool)round_corner_support ? "T" : "F");
        }
        return (bool)round_corner_support;
      }
    }

    // Rollable property
    public static readonly string VCONF_ROLLABLE_SCREEN_CONNECTION = "db/menu/projector_settings/rollable_screen_connection";
    /// <summary>
    /// Unlike the other flags, this one can change after first read: the vconf callback and the
    /// setter both overwrite the cache.
    /// </summary>
    private static bool? is_rollable = null;
    /// <summary>
    /// Check if the model supports rollable feature
    /// </summary>
    /// <value>TRUE/FALSE</value>
    public static bool IS_ROLLABLE
    {
      get
      {
        if (is_rollable == null)
        {
          // Only projectors watch the rollable key; other models stay false unless something
          // assigns the property.
          if (FSSystemProperty.IsProjector)
          {
            // if vconf changed
            Vconf.NotifyKeyChanged(
              VCONF_ROLLABLE_SCREEN_CONNECTION, OnVconfRollableScreenConnection, IntPtr.Zero);
            // Only the value 1 means connected; any other value, including a failed read that
            // leaves 0, counts as not rollable.
            Vconf.GetInt(VCONF_ROLLABLE_SCREEN_CONNECTION, out int v);
            FSLogger.InfoC("first rollable screen connection : %d1", d1: v);
            if (v == 1)
            {
              is_rollable = true;
            }
            else
            {
              is_rollable = false;
            }
          }
          else
          {
            is_rollable = false;
          }
        }
        return (bool)is_rollable;
      }

      set
      {
        // Setting the property fills the cache, so a later get skips the projector check and never
        // registers the vconf watch.
        is_rollable = value;
      }
    }
    /// <summary>
    /// Runs on every change of the rollable key and writes through the setter, so readers see the
    /// new state on their next get.
    /// </summary>
    private static void OnVconfRollableScreenConnection(IntPtr node, IntPtr userData)
    {
      // The node pointer is copied into a managed struct before its int value is read; the value 1
      // maps to true, anything else to false.
      var vconfNode = Marshal.PtrToStructure<VconfKeyNode>(node);
      FSLogger.InfoC("rollable screen connection status : %d1", d1: vconfNode.intValue);
      if (vconfNode.intValue == 1)
      {
        IS_ROLLABLE = true;
      }
      else
      {
        IS_ROLLABLE = false;
      }
    }

    // animation Setting
    /// <summary>
    /// cubic-bezier (0.348, 1.796, 0.013, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC = new AlphaFunction(new Vector2(0.348f, 1.796f), new Vector2(0.013f, 1.0f));
    /// <summary>
    /// cubic-bezier (0.3, 0, 0, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_BASIC = new AlphaFunction(new Vector2(0.3f, 0.0f), new Vector2(0.0f, 1.0f));
    /// <summary>
    /// cubic-bezier (0.21, 2, 0.54, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC_PRINCIPLE = new AlphaFunction(new Vector2(0.21f, 2), new Vector2(0.54f, 1.0f));
    /// <summary>
    /// cubic-bezier (0.26, 0.6, 0, 1.15)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_FOCUS_OUT = new AlphaFunction(new Vector2(0.26f, 0.6f), new Vector2(0.0f, 1.15f));
    /// <summary>
    /// Value is size animation easing
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_IN_OUT = new AlphaFunction(new Vector2(0.21f, 1.61f), new Vector2(0.55f, 1.17f));
    /// <summary>
    /// cubic-bezier (0.5, 0, 0.7, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_BREATH_IN = new AlphaFunction(new Vector2(0.5f, 0.0f), new Vector2(0.7f, 1.0f));
    /// <summary>
    /// cubic-bezier (0.19, 1, 0.22, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_OUT = new AlphaFunction(new Vector2(0.19f, 1), new Vector2(0.22f, 1));
    /// <summary>
    /// Value is M3 Basic(EaseInOut Below)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BASIC = new AlphaFunction(new Vector2(0.3f, 0.0f), new Vector2(0.15f, 1.0f));
    /// <summary>
    /// Value is M3 Out
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_FLUX_OUT = new AlphaFunction(new Vector2(0.15f, 1.0f), new Vector2(0.35f, 1.0f));
    /// <summary>
    /// Value is M3 Appear 02
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_FLUX_APPEAR_02 = new AlphaFunction(new Vector2(0.32f, 1.35f), new Vector2(0.3f, 1.0f));
    /// <summary>
    /// cubic-bezier (0.21, 1.5, 0.54, 1)
    /// </summary>
    public static readonly AlphaFunction ALPHAFUNCTION_FLUX_ELASTIC = new AlphaFunction(new Vector2(0.21f, 1.5f), new Vector2(0.54f, 1.0f));

    // preference
    /// <summary>
    /// Preference key - PowerAnimation
    /// </summary>
    public static readonly string VCONF_POWER_ANIMATION = "memory/welcome_mode/power_animation";

    /// <summary>
    /// vdfms key - Upward rendering time
    /// </summary>
    public static readonly string VDFMS_UPWARD_RENDERING_TIME = "com.quavilor/featureconf/welcome_mode.upward_rendering_time";

    /// <summary>
    /// High contract content tile lock icon resource
    /// </summary>
    public static string CONTENT_TILE_LOCK
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_app_locked.svg");
    }

    /// <summary>
    /// High contract badge icon resource
    /// </summary>
    public static string BADGE_NUM(int num)
    {
      // The number goes straight into the file name, so 5 gives "noti_i_icon_badge_5.svg"; a
      // resource must exist for every number passed in.
      return ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "noti_i_icon_badge_" + num.ToString() + ".svg");
    }

    /// <summary>
    /// High contract Round Stroke image
    /// </summary>
    public static string ROUND_STROKE
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "i_img_uiplate_round_stroke_hc.webp");
    }

    /// <summary>
    /// High contract App masking source
    /// </summary>
    public static string APP_MASKING_FOCUSED
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "multiview_appicon_masking_eden_preview_f.png");
    }

    /// <summary>
    /// High contract App masking source
    /// </summary>
    public static string APP_MASKING_UNFOCUSED
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "multiview_appicon_masking_eden_preview_n.png");
    }

    /// <summary>
    /// Background gradient left resource for banner menu
    /// </summary>
    public static string TOPBANNER_LEFT_GRADIENT
    {
      // Full HD screens use the plain file; every other resolution gets the "_2k" variant, so both
      // files must ship.
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_banner_gradient_left" + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".webp" : "_2k.webp") );
    }

    /// <summary>
    /// Background gradient bottom resource for banner menu
    /// </summary>
    public static string TOPBANNER_BOTTOM_GRADIENT
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_banner_gradient_bottom" + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".webp" : "_2k.webp"));
    }

    /// <summary>
    /// Background gradient right resource for banner menu
    /// </summary>
    public static string TOPBANNER_RIGHT_GRADIENT
    {
      // The ".9" name marks a nine-patch image, which stretches its middle and keeps its edges
      // when scaled.
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_banner_gradient_right.9.webp");
    }

    /// <summary>
    /// default image resource for content tile
    /// </summary>
    public static string DEFAUTL_IMAGE_1_1
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_content_thumbnail_default_1-1.webp");
    }

    /// <summary>
    /// default image resource for related channel tile
    /// </summary>
    public static string DEFAUTL_IMAGE_16_9
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_content_thumbnail_default_16-9.webp");
    }

    /// <summary>
    /// default image resource for OTT tile
    /// </summary>
    public static string DEFAUTL_IMAGE_2_3
    {
      get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_content_thumbnail_default_2-3.webp");
    }
  }
}
