/*
 * Holds the state of a pad session in properties and turns it into KPI event logs for showing
 * (EV001) and hiding (EV002) the pad. Callers set the current category, layout, show reason,
 * source and hide-related values first. They then call SendEV001Show or SendEV002Hide, which read
 * those properties at call time. Each send builds a brace-wrapped, semicolon-separated key=value
 * description from the enum-to-text mappers. It passes that description to the Tizen TV event
 * logger and also echoes it to the local log. Enum values with no mapping fall back to "ETC" and
 * are logged as errors instead of throwing.
 */
using System;
using System.Text;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.Infrastructures;

public class TizenTVKpiLogger : IKPILogger
{

    ILogger _logger;

    /// <summary>
    /// The Last* fields are only stored and exposed through properties; neither send method reads
    /// them.
    /// </summary>
    CategoryKind _lastCategory;
    LayoutKind _lastLayout;
    ShowReason _lastShowReason;


    CategoryKind _currCategory;
    LayoutKind _currLayout;
    ShowReason _currShowReason;


    /// <summary>
    /// Each setter in this group writes the new value to the info log before storing it, which
    /// leaves a trace of state changes, while each getter returns the field as is.
    /// </summary>
    public CategoryKind LastCategory
    {
        get => _lastCategory;
        set
        {
            _logger.Info($"{value}");
            _lastCategory = value;
        }
    }


    public LayoutKind LastLayout
    {
        get => _lastLayout;
        set
        {
            _logger.Info($"{value}");
            _lastLayout = value;
        }
    }

    public ShowReason LastShowReason
    {
        get => _lastShowReason;
        set
        {
            _logger.Info($"{value}");
            _lastShowReason = value;
        }
    }


    public CategoryKind CurrentCategory
    {
        get => _currCategory;
        set
        {
            _logger.Info($"{value}");
            _currCategory = value;
        }        
    }

    public LayoutKind CurrentLayout
    {
        get => _currLayout;
        set
        {
            _logger.Info($"{value}");
            _currLayout = value;
        }
    }


    public ShowReason CurrentShowReason
    {
        get => _currShowReason;
        set
        {
            _logger.Info($"{value}");
            _currShowReason = value;
        }
    }


    /// <summary>
    /// These four are plain auto-properties with no logging. SendEV002Hide reads HideReason,
    /// DurationSeconds and NumberKeyInputted, while Source feeds both events.
    /// </summary>
    public SourceKind Source { get; set; }
    public HideReason HideReason { get; set; }
    public int DurationSeconds { get; set; }
    public bool NumberKeyInputted { get; set; }



    /// <summary>
    /// The starting state is a None category and layout with CallByApp as the show reason. A show
    /// sent before any setter runs logs category=ETC and layout_type=ETC, each with an error log,
    /// and show_type=Call by App.
    /// </summary>
    public TizenTVKpiLogger(ILogger logger) 
    {
        _logger = logger;

        _lastCategory = CategoryKind.None;
        _lastLayout = LayoutKind.None;
        _lastShowReason = ShowReason.CallByApp;

        _currCategory = CategoryKind.None;
        _currLayout = LayoutKind.None;
        _currShowReason = ShowReason.CallByApp;
    }


    public void SendEV001Show()
    {
        // Example: with CurrentCategory NumericPad, CurrentLayout NumPad_LIVE_RTL, Source STB and
        // CurrentShowReason DigitButtonInitial, the description is {category=Numeric
        // Pad;source_type=STB;layout_type=NumPad_LIVE;show_type=123 button_initial}.
        SendKPILog("SHOW", "EV001", GetEV001Description(CurrentCategory, CurrentLayout, Source, CurrentShowReason));
    }

    public void SendEV002Hide()
    {
        // The hide event reuses the current category, layout and source. They must therefore still
        // describe the pad being hidden at the moment this runs, not one set up afterwards.
        SendKPILog("HIDE", "EV002", GetEV002Description(CurrentCategory, CurrentLayout, Source, HideReason, DurationSeconds, NumberKeyInputted));
    }

    private string GetEV001Description(CategoryKind category, LayoutKind layout, SourceKind source, ShowReason reason)
    {
        StringBuilder sb = new ();
        sb.Append("{");
        sb.Append($"category={GetTextOfCategoryKind(category)}");
        sb.Append($";source_type={GetTextOfSourceKind(source)}");
        sb.Append($";layout_type={GetTextOfLayoutKind(category, layout)}");
        sb.Append($";show_type={GetTextOfShowReason(reason)}");
        sb.Append("}");
        return sb.ToString();
    }

    private string GetEV002Description(CategoryKind category, LayoutKind layout, SourceKind source, HideReason reason, int seconds, bool numberKeyInputted)
    {
        StringBuilder sb = new ();
        sb.Append("{");
        sb.Append($"category={GetTextOfCategoryKind(category)}");
        sb.Append($";source_type={GetTextOfSourceKind(source)}");
        sb.Append($";layout_type={GetTextOfLayoutKind(category, layout)}");
        sb.Append($";hide_type={GetTextOfHideReason(reason)}");
        // This field depends on HideReason: a duration for Timeout, whether a number was typed for
        // Done_Button, and the literal Null for every other reason.
        sb.Append($";done_type_timeout_sec={GetTextOfDoneTypeTimeoutSec(reason, seconds, numberKeyInputted)}");
        sb.Append("}");
        return sb.ToString();
    }

    private void SendKPILog(string eventName, string category, string description)
    {
        // The same three values go to the local log before the platform call, so they are recorded
        // even if that call throws.
        _logger.Info($"{eventName}, {category}, {description}");

        try
        {
            // An exception thrown by this call is logged here and is not passed on to the caller
            // of the send method.
            Tizen.TV.Logger.Logger.AddEventLogAsync("22_virtual_remote", eventName, category, description);
        }
        catch (Exception ex)
        {
            _logger.Error($"{ex.Message}");
        }
    }

    private string GetTextOfCategoryKind(CategoryKind kind)
    {
        switch (kind)
        {
            case CategoryKind.NumericPad: return "Numeric Pad";
            case CategoryKind.OptionPadWithColor: return "Option Pad with Color";
            case CategoryKind.OptionPadWithoutColor: return "Option Pad without Color";
            case CategoryKind.ColorPad: return "Color Pad";
            // ColorPadSolo reports the same text as ColorPad, so the category field alone cannot
            // tell them apart.
            case CategoryKind.ColorPadSolo: return "Color Pad";
            case CategoryKind.PlaybackPad: return "Playback Pad";
            case CategoryKind.SecureNumberPad: return "Secure Number Pad";
            case CategoryKind.NumericPadSolo: return "Numeric Pad_Solo";
            default:
                _logger.Error($"unknown {kind}");
                return "ETC";
        }
    }

    private string GetTextOfSourceKind(SourceKind kind)
    {
        switch (kind)
        {
            case SourceKind.RF: return "RF";
            case SourceKind.TVPlus: return "TVPlus";
            case SourceKind.STB: return "STB";
            case SourceKind.TVKey: return "TVKey";
            case SourceKind.RVU: return "RVU";
            case SourceKind.BD: return "BD";
            case SourceKind.HTS: return "HTS";
            case SourceKind.HTS_STB: return "HTS-STB";
            case SourceKind.HTS_BD: return "HTS-BD";
            case SourceKind.HTS_OTT: return "HTS-OTT";
            case SourceKind.OTT: return "OTT";
            case SourceKind.HDMI_CEC: return "HDMI-CEC";
            case SourceKind.Webapp: return "Webapp";
            case SourceKind.Home: return "Home";
            case SourceKind.MultiView: return "MultiView";
            case SourceKind.PC: return "PC";
            case SourceKind.ETC: return "ETC";
            case SourceKind.PvrPlayer: return "PvrPlayer";
            case SourceKind.Epg: return "Epg";
            case SourceKind.ChannelManager: return "ChannelManager";
            default:
                _logger.Error($"unknown {kind}");
                return "ETC";
        }
    }

    private string GetTextOfLayoutKind(CategoryKind category, LayoutKind kind)
    {
        // Option pad categories override the layout entirely. For example, category
        // OptionPadWithColor yields OptionPad_with_Color whatever the LayoutKind is, so no
        // unknown-layout error is logged for them.
        if (category == CategoryKind.OptionPadWithColor)
        {
            return "OptionPad_with_Color";
        }
        else if (category == CategoryKind.OptionPadWithoutColor)
        {
            return "OptionPad_without_Color";
        }

        switch (kind)
        {
            case LayoutKind.SettingPad: return "SettingPad";
            // RTL variants collapse to the text of their left-to-right layout, e.g.
            // NumPad_LIVE_RTL reports NumPad_LIVE.
            case LayoutKind.NumPad_LIVE:
            case LayoutKind.NumPad_LIVE_RTL: return "NumPad_LIVE";
            case LayoutKind.NumPad_TTXSupport:
            case LayoutKind.NumPad_TTXSupport_RTL: return "NumPad_TTXSupport";
            case LayoutKind.NumPad_Ext:
            case LayoutKind.NumPad_Ext_RTL: return "NumPad_Ext";
            case LayoutKind.NumPad_Default:
            case LayoutKind.NumPad_Default_RTL: return "NumPad_Default";
            case LayoutKind.NumPad_Default_EU:
            case LayoutKind.NumPad_Default_EU_RTL: return "NumPad_Default_EU";
            // Solo layouts drop "Solo" from the reported name, e.g. NumPadSolo_PIN reports
            // NumPad_PIN.
            case LayoutKind.NumPadSolo_IP:
            case LayoutKind.NumPadSolo_IP_RTL: return "NumPad_IP";
            case LayoutKind.NumPadSolo_ZIP:
            case LayoutKind.NumPadSolo_ZIP_RTL: return "NumPad_ZIP";
            case LayoutKind.NumPadSolo_PIN:
            case LayoutKind.NumPadSolo_PIN_RTL: return "NumPad_PIN";
            case LayoutKind.NumPadSolo_Date_Time:
            case LayoutKind.NumPadSolo_Date_Time_RTL: return "NumPad_Date_Time";
            case LayoutKind.NumPadSolo_SpinCtrl:
            case LayoutKind.NumPadSolo_SpinCtrl_RTL: return "NumPad_SpinCtrl";
            case LayoutKind.NumPadSolo_BasicPicker:
            case LayoutKind.NumPadSolo_BasicPicker_RTL: return "NumPad_BasicPicker";
            case LayoutKind.NumPad_WebApp:
            case LayoutKind.NumPad_WebApp_RTL: return "NumPad_WebApp";
            case LayoutKind.ColorPad_EU_Default: return "ColorPad_EU_Default";
            case LayoutKind.ColorPad_EU_Solo: return "ColorPad_EU_Solo";
            case LayoutKind.ColorPad_NotEU_Solo: return "ColorPad_NotEU_Solo";
            // Both Common playback layouts, the external device one and the data service one,
            // report PlaybackPad_Default.
            case LayoutKind.PlaybackPad_ExternalDevice_Common: return "PlaybackPad_Default";
            case LayoutKind.PlaybackPad_ExternalDevice_STBUSKR: return "PlaybackPad_STB";
            case LayoutKind.PlaybackPad_DataService_Common: return "PlaybackPad_Default";
            case LayoutKind.PlaybackPad_DataService_Valsalin: return "PlaybackPad_Valsalin";
            case LayoutKind.SecureNumPad: return "SecureNumPad";
            default:
                _logger.Error($"unknown {kind}");
                return "ETC";
        }
    }

    private string GetTextOfShowReason(ShowReason reason)
    {
        switch (reason)
        {
            case ShowReason.DigitColorButtonInitial: return "123/Color button_initial";
            case ShowReason.DigitColorButtonToggling: return "123/Color button_toggling";
            case ShowReason.DigitButtonInitial: return "123 button_initial";
            case ShowReason.DigitButtonToggling: return "123 button_toggling";
            case ShowReason.ColorButton: return "Color button";
            case ShowReason.PlayPauseButton: return "Play/Pause button";
            case ShowReason.SecureInputButton: return "Secure Input button (GUI)";
            case ShowReason.SwitchingPadByUpDownButton: return "Switching Pad_byUpDownButton";
            case ShowReason.CallByApp: return "Call by App";
            default:
                _logger.Error($"unknown {reason}");
                return "ETC";
        }
    }

    /// <summary>
    /// ETC has its own case, so it gives the "ETC" text without an error log; only unlisted values
    /// reach the default branch and log an error.
    /// </summary>
    private string GetTextOfHideReason(HideReason reason)
    {
        switch (reason)
        {
            case HideReason.KEY_RETURN: return "KEY_RETURN";
            case HideReason.KEY_EXIT: return "KEY_EXIT";
            case HideReason.Done_Button: return "Done_Button";
            case HideReason.Timeout: return "Timeout";
            case HideReason.Color_Button: return "Color_Button";
            case HideReason.Option_Button: return "Option_Button";
            case HideReason.Setting_Button: return "Setting_Button";
            case HideReason.ETC: return "ETC";
            default:
                _logger.Error($"unknown {reason}");
                return "ETC";
        }
    }

    /// <summary>
    /// Example: Timeout with seconds 10 gives "10sec", Done_Button with numberKeyInputted false
    /// gives "Done without Input", and KEY_RETURN gives "Null". The seconds value is formatted as
    /// given, including zero or negative values.
    /// </summary>
    private string GetTextOfDoneTypeTimeoutSec(HideReason reason, int seconds, bool numberKeyInputted)
    {

        string ret;    
        if (reason == HideReason.Timeout)
        {
            ret = string.Format("{0}sec", seconds);
        }
        else if (reason == HideReason.Done_Button)
        {
            if (numberKeyInputted)
            {
                ret = "Done with Input";
            }
            else
            {
                ret = "Done without Input";
            }
        }
        else
        {
            ret = "Null";
        }

        return ret;
    }

    /// <summary>
    /// Returns "Setting/123/Color" only for SettingDigitColor; every other MoreKeyKind gets
    /// "Setting/123/Option".
    /// </summary>
    private String GetInRefText(MoreKeyKind colorKeyKind)
    {
        if (colorKeyKind == MoreKeyKind.SettingDigitColor)
        {
            return "Setting/123/Color";
        }
        return "Setting/123/Option";
    }
}
