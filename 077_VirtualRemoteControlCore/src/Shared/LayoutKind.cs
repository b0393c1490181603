/*
 * Every pad layout as one flat enum of 144 members, numbered by position from None at 0 to
 * OPT_DEFAULT_EU_VALSALIN at 143. MainPadLayout, INavigation, IKPILogger and IUserStorage all
 * carry it. Related layouts sit side by side in fixed-width families, so inserting or removing a
 * member shifts every later number.
 */
namespace VirtualRemoteControl.Core.Shared
{
	///
	/// Inner usage
	/// 
	public enum LayoutKind
	{
        None,
		SettingPad,
		/// <summary>
		/// Number pads come in pairs, with the _RTL twin right after its base, so through
		/// NumPad_WebApp_RTL each base is even and its twin odd. For example, NumPad_LIVE is 2 and
		/// NumPad_LIVE_RTL is 3, while NumPad_WebApp is 24 and NumPad_WebApp_RTL is 25.
		/// </summary>
		NumPad_LIVE,
		NumPad_LIVE_RTL,
		NumPad_TTXSupport,
		NumPad_TTXSupport_RTL,
		NumPad_Ext,
		NumPad_Ext_RTL,
		NumPad_Default,
		NumPad_Default_RTL,
		NumPad_Default_EU,
		NumPad_Default_EU_RTL,
		NumPadSolo_IP,
		NumPadSolo_IP_RTL,
		NumPadSolo_ZIP,
		NumPadSolo_ZIP_RTL,
		NumPadSolo_PIN,
		NumPadSolo_PIN_RTL,
		NumPadSolo_Date_Time,
		NumPadSolo_Date_Time_RTL,
		NumPadSolo_SpinCtrl,
		NumPadSolo_SpinCtrl_RTL,
		NumPadSolo_BasicPicker,
		NumPadSolo_BasicPicker_RTL,
		NumPad_WebApp,
		NumPad_WebApp_RTL,
		ColorPad_EU_Default,
		ColorPad_EU_Solo,
		ColorPad_NotEU_Solo,
		PlaybackPad_ExternalDevice_Common,
		PlaybackPad_ExternalDevice_STBUSKR,
		PlaybackPad_DataService_Common,
		PlaybackPad_DataService_Valsalin,
		SecureNumPad,
		MBR_OPT_DEFAULT_US,
		MBR_OPT_DEFAULT_KR,
		MBR_OPT_DEFAULT_EU,
		MBR_OPT_DEFAULT,
		DirecTV_Content,
		DirecTV_UI,
		S3377_EPG,
		Dish,
		ATT,
		Verizon,
		OllehTV_C5248,
		C5248_Content,
		C5248_UI_Color,
		C5248_UI_No_Color,
		OllehTV_C3478,
		C3478_Content,
		C3478_UI,
		MBR_OPT_BD_DEFAULT,
		MBR_OPT_UHD_BD_DEFAULT,
		MBR_OPT_HTS_DEFAULT,
		MBR_OPT_XBOX,
		MBR_OPT_OTHERS,
		/// <summary>
		/// From here, each TV state takes eight members in a fixed suffix order: base, _B2B_Retail,
		/// _Brazil, _Brazil_B2B_Retail, _EU, _EU_B2B_Retail, _EU_VALSALIN and
		/// _EU_VALSALIN_B2B_Retail. TV_NO_PVR_Watching runs from 56 to 63, so TV_PVR_Watching
		/// starts at 64, Recording at 72 and Timeshifting at 80.
		/// </summary>
		TV_NO_PVR_Watching,
		TV_NO_PVR_Watching_B2B_Retail,
		TV_NO_PVR_Watching_Brazil,
		TV_NO_PVR_Watching_Brazil_B2B_Retail,
		TV_NO_PVR_Watching_EU,
		TV_NO_PVR_Watching_EU_B2B_Retail,
		TV_NO_PVR_Watching_EU_VALSALIN,
		TV_NO_PVR_Watching_EU_VALSALIN_B2B_Retail,
		TV_PVR_Watching,
		TV_PVR_Watching_B2B_Retail,
		TV_PVR_Watching_Brazil,
		TV_PVR_Watching_Brazil_B2B_Retail,
		TV_PVR_Watching_EU,
		TV_PVR_Watching_EU_B2B_Retail,
		TV_PVR_Watching_EU_VALSALIN,
		TV_PVR_Watching_EU_VALSALIN_B2B_Retail,
		TV_PVR_Recording,
		TV_PVR_Recording_B2B_Retail,
		TV_PVR_Recording_Brazil,
		TV_PVR_Recording_Brazil_B2B_Retail,
		TV_PVR_Recording_EU,
		TV_PVR_Recording_EU_B2B_Retail,
		TV_PVR_Recording_EU_VALSALIN,
		TV_PVR_Recording_EU_VALSALIN_B2B_Retail,
		TV_PVR_Timeshifting,
		TV_PVR_Timeshifting_B2B_Retail,
		TV_PVR_Timeshifting_Brazil,
		TV_PVR_Timeshifting_Brazil_B2B_Retail,
		TV_PVR_Timeshifting_EU,
		TV_PVR_Timeshifting_EU_B2B_Retail,
		TV_PVR_Timeshifting_EU_VALSALIN,
		TV_PVR_Timeshifting_EU_VALSALIN_B2B_Retail,
		/// <summary>
		/// Breaks the eight-member pattern: only the base, _EU and _EU_VALSALIN exist, at 88 to 90,
		/// with no Brazil or B2B_Retail variants.
		/// </summary>
		TV_TV_Plus_Watching,
		TV_TV_Plus_Watching_EU,
		TV_TV_Plus_Watching_EU_VALSALIN,
		/// <summary>
		/// The TVKey families repeat that eight-member order from 91, ending with the Timeshifting
		/// group at 115 to 122.
		/// </summary>
		TV_TVKey_NO_PVR_Watching,
		TV_TVKey_NO_PVR_Watching_B2B_Retail,
		TV_TVKey_NO_PVR_Watching_Brazil,
		TV_TVKey_NO_PVR_Watching_Brazil_B2B_Retail,
		TV_TVKey_NO_PVR_Watching_EU,
		TV_TVKey_NO_PVR_Watching_EU_B2B_Retail,
		TV_TVKey_NO_PVR_Watching_EU_VALSALIN,
		TV_TVKey_NO_PVR_Watching_EU_VALSALIN_B2B_Retail,
		TV_TVKey_PVR_Watching,
		TV_TVKey_PVR_Watching_B2B_Retail,
		TV_TVKey_PVR_Watching_Brazil,
		TV_TVKey_PVR_Watching_Brazil_B2B_Retail,
		TV_TVKey_PVR_Watching_EU,
		TV_TVKey_PVR_Watching_EU_B2B_Retail,
		TV_TVKey_PVR_Watching_EU_VALSALIN,
		TV_TVKey_PVR_Watching_EU_VALSALIN_B2B_Retail,
		TV_TVKey_PVR_Recording,
		TV_TVKey_PVR_Recording_B2B_Retail,
		TV_TVKey_PVR_Recording_Brazil,
		TV_TVKey_PVR_Recording_Brazil_B2B_Retail,
		TV_TVKey_PVR_Recording_EU,
		TV_TVKey_PVR_Recording_EU_B2B_Retail,
		TV_TVKey_PVR_Recording_EU_VALSALIN,
		TV_TVKey_PVR_Recording_EU_VALSALIN_B2B_Retail,
		TV_TVKey_PVR_Timeshifting,
		TV_TVKey_PVR_Timeshifting_B2B_Retail,
		TV_TVKey_PVR_Timeshifting_Brazil,
		TV_TVKey_PVR_Timeshifting_Brazil_B2B_Retail,
		TV_TVKey_PVR_Timeshifting_EU,
		TV_TVKey_PVR_Timeshifting_EU_B2B_Retail,
		TV_TVKey_PVR_Timeshifting_EU_VALSALIN,
		TV_TVKey_PVR_Timeshifting_EU_VALSALIN_B2B_Retail,
		/// <summary>
		/// EPG option layouts group by antenna count, with six members each. DEFAULT, EU and
		/// EU_VALSALIN each have a _B2B_Retail twin, spanning 123 to 134.
		/// </summary>
		EPG_OPT_DEFAULT_1ANTENNA,
		EPG_OPT_DEFAULT_1ANTENNA_B2B_Retail,
		EPG_OPT_EU_1ANTENNA,
		EPG_OPT_EU_1ANTENNA_B2B_Retail,
		EPG_OPT_EU_1ANTENNA_VALSALIN,
		EPG_OPT_EU_1ANTENNA_VALSALIN_B2B_Retail,
		EPG_OPT_DEFAULT_2ANTENNA,
		EPG_OPT_DEFAULT_2ANTENNA_B2B_Retail,
		EPG_OPT_EU_2ANTENNA,
		EPG_OPT_EU_2ANTENNA_B2B_Retail,
		EPG_OPT_EU_2ANTENNA_VALSALIN,
		EPG_OPT_EU_2ANTENNA_VALSALIN_B2B_Retail,
		/// <summary>
		/// Base and _PlayBack alternate across default, EU and EU_VALSALIN, from 135 to 140.
		/// </summary>
		HDMI_CEC,
		HDMI_CEC_PlayBack,
		HDMI_CEC_EU,
		HDMI_CEC_EU_PlayBack,
		HDMI_CEC_EU_VALSALIN,
		HDMI_CEC_EU_VALSALIN_PlayBack,
		OPT_DEFAULT,
		OPT_DEFAULT_EU,
		OPT_DEFAULT_EU_VALSALIN
	}
}
