/*
 * Supplies localized strings and JSON preview payloads for a quick-settings sound-output option.
 * Text turns a TextType into display text by looking up resource ids through
 * ResourceSettingHelper.Text or ResourceMessage.CombineProductText, sometimes inserting one
 * looked-up string into another's format slots. Data and SpeakerListData fill a ResourcePreview
 * and serialize it with System.Text.Json. Data picks the icon pair from InputData.uiType, and for
 * the dual types it calls Text for the subtitle and SetDualIcon for the icons. SetDualIcon depends
 * on IsSymphonyLite, which keeps its first successful system-info read in a static field.
 * Unhandled enum values are logged and yield an empty string instead of JSON.
 */
using System;
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// 퀵설정 사운드 출력 UI String을 가지고 있는 Class
    /// 퀵설정의 옵션은 항상 3개의 텍스트를 전달해야하며 한 액티비티에서는 같은 텍스트를 사용해야 한다
    /// </summary>
    public sealed class ResourceSoundOutput
    {
        /// <summary>
        /// Text 종류
        /// </summary>
        public enum TextType
        {
            /// <summary>
            /// Every one of these members has its own case in Text, so Text's default branch is
            /// reached only by a value cast from an integer outside this set; a member added here
            /// without a case makes Text return an empty string for it.
            /// </summary>
            BtDeviceList = 0,                   // "" + 목록
            DisableSurround,                    // 서라운드 해제하기
            QS_SoundOutput_Disconnect,                         // 연결 끊기
            QS_SoundOutput_DisconnectContents,                 // 서라운드 연결을 해제하시겠습니까?
            EditSurround,                       // 사운드 스피커 변경하기
            SetupSurround,                      // "" + 연결하기
            TVSpeaker,                          // TV 스피커
            BluetoothAudioDevices,                     // 블루투스 오디오 장치 스피커 목록
            Optical,                            // ".." + 연결됨
            OpticalMixWithDeviceName,           // "" + 연결됨
            AudioOut,                           // 오디오 출력
            AudioOutOptical,                    // 오디오 출력 + 광
            GuideToTurnoffSoundMirroring,       // 블루투스 오디오 장치의 “사운드 미러링“ 모드를 해제한 후에 스피커가 정상적으로 연결될 수 있습니다.
            QS_SoundOutput_Ok,                                 // 확인
            QS_SoundOutput_Cancel,                             // 취소
            QS_SoundOutput_DisconnectSuccessMsg,                // 연결이 종료되었습니다.
            QS_SoundOutput_DisconnectFailMsg,                             // 시도 실패
            AutoSetting,                        // 자동 설정
            SetupGuide,                         // 셋업 가이드
            PushDirectMessage,                  // Push Direct Dialog
            CenterModeOptical,                  // Optical 제품
            CenterModeReceiver,                 // AV 리시버 & Non 광
            LineOut,                            // 라인아웃
            HeadPhone,                          // 헤드폰
            QSymphony,                          // Qsymphony
            QS_SoundOutput_SetupQSymphony,                     // Qsymphony Setup
            ExternalSpeakerWifiConnect,                        // Wi-Fi 스피커 연결 (no file gives its SID)
        }

        /// <summary>
        /// UI Type
        /// </summary>
        public enum UIType
        {
            /// <summary>
            /// Data has a case for every member listed here, so its default branch is hit only by
            /// out-of-range casts. Headphone and HeadPhone are distinct values that Data maps to
            /// the same headphone icon pair. Several groups share one case, such as the four TvDual
            /// members and the three QSymphony-style members at the end.
            /// </summary>
            Tv = 0,                             // TV
            BtAudioDevice,                      // 블루투스 오디오 장치
            BtAudioSpeaker,                     // 블루투스 스피커
            BtAudioDualSpeaker,                 // 듀얼 블루투스 스피커
            BtBuds,                             // 블루투스 이어폰/헤드폰
            BtBudsDual,                         // 듀얼 이어폰/헤드폰
            OnlyOptical,                        // Optical<하단모드>
            AuidoOutOptical,                    // Optical(오디오 출력)<상단모드>
            Headphone,                          // 헤드폰
            Receiver,                           // A/V Receiver
            Ambient360,                         // Ambient360
            Radient360,                         // Radient360
            Surround,                           // Surround
            SoundBar,                           // 사운드바
            SurrondSoundBar,                    // 서라운드+사운드바
            Speaker,                            // 스피커
            VL,                                 // VL
            SoundFrame,                         // 사운드 프레임
            SoundFrameStero,                    // 사운드 프레임(스테레오)
            TvDualReceiver,                     // 오디오 믹스 - Receiver
            TvDualOnlyOptical,                  // 오디오 믹스 - Optical<하단모드>
            TvDualAudioOutOptical,              // 오대오 믹스 - Optical(오디오 출력)<상단모드>
            TvDualMultiRoom,                    // 오디오 믹스 - root
            WallCenterModeOptical,              // Center Mode - Optical
            WallCenterModeReceiver,             // Center Mode - Receiver
            LineOut,                            // 라인아웃
            HeadPhone,                          // 헤드폰
            UsbSpeaker,                         // Usb speaker
            UsbDualSpeaker,                     // Usb Dual Speaker
            TVDualSoundFrame,                   // QSymphony_Dual SoundFrame
            OpticalBass,                        // Qsymphony_bass
            HDMIBass,                           // Qsymphony_bass_hdmi
        }

        /// <summary>
        /// Per-option input for Data. The defaults give a TV entry with a title, no loading
        /// indicator and no check mark, so a caller that sets only subtitle and uiType gets that
        /// appearance. Data only reads this object and never changes it.
        /// </summary>
        public sealed class InputData
        {
            /// <summary>
            /// 부제목
            /// </summary>
            public string? subtitle { get; set; }

            /// <summary>
            /// UI 종류
            /// </summary>
            public UIType uiType { get; set; } = UIType.Tv;

            /// <summary>
            /// 아이콘 그림변경 - 로딩
            /// </summary>
            public bool flagLoading { get; set; } = false;

            /// <summary>
            /// 텍스트 사용 유무
            /// </summary>
            public bool useTitle { get; set; } = true;

            /// <summary>
            /// 체크 표시
            /// </summary>
            public bool currentSelect { get; set; } = false;
        }

        /// <summary>
        /// Directory prefix for the loading images. Data appends "loading_whites_" to it, so the
        /// loading_icon value it sends ends in an underscore rather than a file extension.
        /// </summary>
        private static readonly string LOADING_UI_RES_PATH = "/usr/share/resources/image/component/c_loading/loading_whites/";

        /// <summary>
        /// 두 장치 이름을 합친 스피커 텍스트
        /// </summary>
        public static string Combine2Speaker(string deviceName1, string deviceName2)
        {
            // The first name fills slot {0} of the looked-up template and the second fills {1}. If
            // the localized template uses a slot index above 1, string.Format throws
            // FormatException; a template with fewer slots simply ignores the extra name. Data's
            // WallCenterModeReceiver case formats the same template id.
            return string.Format(ResourceSettingHelper.Text("PJT_SID_SOUND_MIX_TV_PLUS_SOUNDBAR"), deviceName1, deviceName2);
        }

        //키 텍스트 가져오기
        public static string Text(TextType type)
        {
            // Each case returns as soon as its string is built. Nothing is cached here, so every
            // call repeats the resource lookups.
            switch (type)
            {
                case TextType.BtDeviceList:
                    // The localized Bluetooth word goes into slot {0} of the speaker-list
                    // template. SpeakerListData uses the result as its subtitle.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_SPEAKER_MIX_SPEAKER_LIST"), ResourceSettingHelper.Text("COM_SID_BLUETOOTH_KR_BLUE")); //블루투스 목록

                case TextType.DisableSurround:
                    return ResourceSettingHelper.Text("COM_SID_DIABLE_SURROUND");  // 서라운드 해제하기

                case TextType.QS_SoundOutput_Disconnect:
                    return ResourceSettingHelper.Text("COM_TV_SID_DISCONNECT");  // 연결 해제하기

                case TextType.QS_SoundOutput_DisconnectContents:
                    return ResourceSettingHelper.Text("COM_TV_SID_MIX_WANT_DISCONNECT"); // 오디오 장치 사용 금지 해제하시겠습니까?

                case TextType.EditSurround:
                    return ResourceSettingHelper.Text("TV_SID_EDIT_SURROUDN"); // 사운드 스피커 변경하기

                case TextType.SetupSurround:
                    // Slot {0} of the template receives a fixed character literal instead of a
                    // localized string, so only the template part of this text changes with the
                    // language.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_SPEAKER_SURROND_SUTUP"), "\uF00A"); // 연결하기

                case TextType.TVSpeaker:
                    // Projectors and other models use different resource ids. Both go through
                    // ResourceMessage.CombineProductText rather than ResourceSettingHelper.Text,
                    // as PushDirectMessage does. FSSystemProperty.IsProjector is read again on
                    // every call.
                    if (FSSystemProperty.IsProjector)
                    {
                        return ResourceMessage.CombineProductText("PJT_SID_TV_SPEAKER");
                    }
                    else
                    {
                        return ResourceMessage.CombineProductText("TV_SID_MIX_CBJAN_SPEAKER"); //TV 스피커
                    }

                case TextType.BluetoothAudioDevices:
                    return ResourceSettingHelper.Text("COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST"); //블루투스 오디오 장치 스피커 목록

                case TextType.Optical:
                    // The looked-up optical label fills slot {0} of the receiver-type template.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_SOUND_MIX_CBAUG_RECEIVER_TIYPE"), ResourceSettingHelper.Text("TV_SID_OPTICAL_KR_EVK"));

                // Returned without string.Format, unlike Optical, so any format slot in this
                // template is left for the caller to fill.
                case TextType.OpticalMixWithDeviceName:
                    return ResourceSettingHelper.Text("TV_SID_SOUND_MIX_OPTICAL");

                case TextType.AudioOut:
                    return ResourceSettingHelper.Text("TV_SID_AUDIO_OUT"); //오디오 출력

                case TextType.AudioOutOptical:
                    return ResourceSettingHelper.Text("TV_SID_AUDIO_OUT_OPTICAL"); //오디오 출력 + 광

                case TextType.GuideToTurnoffSoundMirroring:
                    return ResourceSettingHelper.Text("TV_SID_BULETOOTH_AUDIO_DEVICE_TURN_OFF_SOUND_MIRRORING");

                case TextType.QS_SoundOutput_Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");

                case TextType.QS_SoundOutput_Cancel:
                    return ResourceSettingHelper.Text("COM_SID_CANCEL");

                case TextType.QS_SoundOutput_DisconnectSuccessMsg:
                    return ResourceSettingHelper.Text("TV_SID_MIX_IS_DISCONNECTED");

                case TextType.QS_SoundOutput_DisconnectFailMsg:
                    return ResourceSettingHelper.Text("COM_IDWS_MOIP_SKYPE_FAILED");

                case TextType.AutoSetting:
                    return ResourceSettingHelper.Text("SID_AUTO_SETTING"); //자동 설정

                case TextType.SetupGuide:
                    return ResourceSettingHelper.Text("COM_SID_SETUP_GUIDE"); //셋업가이드

                case TextType.PushDirectMessage:
                    return ResourceMessage.CombineProductText("PJT_SID_SOUND_WIRELESS_BANDWIDTH_MSG");

                case TextType.CenterModeOptical: // Optical 제품
                    // Uses the same nesting as Optical: the looked-up device label fills slot {0}
                    // of the optical-device template.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_MLED_MIX_CAOCT_DEVICE_OPTICAL"), ResourceSettingHelper.Text("TV_SID_MLED_CAOCT_NON_MICRO_LED")); //초박형 TV 연결용 디바이스

                case TextType.CenterModeReceiver: // AV 리시버 & Non 광
                    return ResourceSettingHelper.Text("COM_SID_AV_RECEIVER");

                case TextType.LineOut:
                    // LineOut looks up a different id from AudioOut, so the two TextType values
                    // can show different wording.
                    return ResourceSettingHelper.Text("COM_TV_SID_AUDIO_OUT");

                case TextType.HeadPhone:
                    return ResourceSettingHelper.Text("SID_HEADPHONE");

                case TextType.QSymphony:
                    return ResourceSettingHelper.Text("TV_SID_SBAR_CAMAR_Q_SYMPHONY");

                case TextType.QS_SoundOutput_SetupQSymphony:
                    return ResourceSettingHelper.Text("TV_SID_SOUNDDEVICE_CDAUG_Q_SYMPHONY_SETUP");

                case TextType.ExternalSpeakerWifiConnect:
                    return ResourceSettingHelper.Text("SID_SOUND_OUTPUT_WIFI_SPEAKER");

                // Reached only by values outside the declared members. The enum name is logged and
                // an empty string is returned instead of throwing, so callers must cope with empty
                // text.
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(type), null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                    return "";
            }
        }

        /// <summary>
        /// Builds the preview for the Bluetooth device-list entry. It shares Data's animation
        /// settings and the BtAudioSpeaker icon pair, but it sets no title, dim, loading or check
        /// fields, so those keep ResourcePreview's defaults.
        /// </summary>
        public static string SpeakerListData()
        {
            ResourcePreview uiData = new();

            // Animation is switched off with a count of 1 and an end index of 0. Data writes the
            // same three values, so both kinds of entry carry identical animation settings.
            uiData.extension.animation_support = false;
            uiData.extension.focused_icon_animation_count = 1;
            uiData.extension.focused_icon_animation_end_index = 0;

            uiData.subtitle = Text(TextType.BtDeviceList);
            uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_bluetoothspeaker");
            uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_bluetoothspeaker");

            return JsonSerializer.Serialize(uiData);
        }

        /// <summary>
        /// 데이터 가져오기
        /// </summary>
        /// <param name="inputData">Text를 그리기 위해서 필요한 데이터</param>
        /// <param name="dim">dim 처리</param>
        /// <returns>UI에 필요한 리소스 </returns>
        public static string Data(InputData inputData, bool dim)
        {
            // The preview is built in a fixed order: common extension fields, then title and
            // subtitle, then loading and check state, then icons chosen by uiType. A few icon
            // cases also replace the subtitle, so the subtitle set earlier is only a default.
            ResourcePreview uiData = new();

            uiData.extension.animation_support = false;
            uiData.extension.focused_icon_animation_count = 1;
            uiData.extension.focused_icon_animation_end_index = 0;
            // dim comes from the argument and not from InputData, so the same input can be shown
            // dimmed or not.
            uiData.extension.dim = dim;

            // 옵션 텍스트
            if (inputData.useTitle == true)
            {
                // The title is one fixed string for every UIType; only the subtitle varies per
                // option.
                uiData.title = ResourceSettingHelper.Text("COM_BDP_SID_SOUND_MODE_TEXT");
                uiData.subtitle = inputData.subtitle;
            }
            else
            {
                // The subtitle is copied in both branches, so useTitle only decides whether title
                // is set. When it is false, title keeps ResourcePreview's default value.
                uiData.subtitle = inputData.subtitle;
            }

            // The flags are copied first and the checks below read the copied values. As a result,
            // loading_icon and check_icon are set only when their flag is true and keep their
            // defaults otherwise.
            uiData.extension.flag_loading = inputData.flagLoading;
            uiData.extension.current_source = inputData.currentSelect;

            if (uiData.extension.flag_loading == true)
            {
                uiData.extension.loading_icon = LOADING_UI_RES_PATH + "loading_whites_";
            }

            if (uiData.extension.current_source == true)
            {
                uiData.extension.check_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_thumbnailinfo_check");
            }

            // 아이콘
            switch (inputData.uiType)
            {
                // This case has three outcomes. A non-projector gets the TV icons, and a projector
                // with IsLightHome gets the freestyle icons. Any other projector is decided by the
                // engine value: 1 gives the premiere5 pair and 3 gives the projectortv pair. A
                // value such as 2 matches neither branch, leaves both icons unset and still
                // reaches serialization.
                case UIType.Tv:
                    if (FSSystemProperty.IsProjector == true)
                    {
                        if (FSSystemProperty.IsLightHome == true)
                        {
                            uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_freestyle");
                            uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_freestyle");
                        }
                        else
                        {
                            // Unlike IsSymphonyLite, this value is fetched again on every Data
                            // call for a TV entry on such a projector.
                            int nScType = ResourceCommon.GetProjectEngineValue();

                            FSLogger.ErrorC($"nScType : {nScType}");
                            if (nScType == 1)
                            {
                                uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_premiere5");
                                uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_premiere5");
                            }
                            else if (nScType == 3)
                            {
                                uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_projectortv");
                                uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_projectortv");
                            }
                        }
                    }
                    else
                    {
                        uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_tv");
                        uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_tv");
                    }
                    break;

                case UIType.BtAudioDevice:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_bluetooth");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_bluetooth");
                    break;

                case UIType.BtAudioSpeaker:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_bluetoothspeaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_bluetoothspeaker");
                    break;

                case UIType.BtAudioDualSpeaker:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_2_bluetooth_speaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_2_bluetooth_speaker");
                    break;

                case UIType.BtBuds:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_buds");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_buds");
                    break;

                case UIType.BtBudsDual:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_2_buds");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_2_buds");
                    break;

                case UIType.UsbSpeaker:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_usb_speaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_usb_speaker_n");
                    break;

                case UIType.UsbDualSpeaker:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_2_usb_speaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_2_usb_speaker");
                    break;

                case UIType.OnlyOptical:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_opticalaudio1");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_opticalaudio1");
                    break;
                case UIType.AuidoOutOptical:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_opticalaudio");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_audioout");
                    break;

                case UIType.Headphone:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_headphone");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_headphone");
                    break;

                case UIType.Receiver:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_receiver");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_receiver");
                    break;

                case UIType.Ambient360:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_ambient360");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_ambient360");
                    break;

                case UIType.Radient360:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_radient360");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_radient360");
                    break;

                case UIType.Surround:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_surround");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_surround");
                    break;

                case UIType.SoundBar:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_soundbar");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_soundbar");
                    break;

                case UIType.SurrondSoundBar:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_soundbar+surround");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_soundbar+surround");
                    break;

                case UIType.Speaker:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_speaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_speaker");
                    break;

                case UIType.VL:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_vlspeaker");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_vlspeaker");
                    break;

                case UIType.SoundFrame:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_soundframe");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_soundframe");
                    break;

                case UIType.SoundFrameStero:
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_soundframe_stereo");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_soundframe_stereo");
                    break;

                // All four types discard inputData.subtitle and use the QSymphony text instead.
                // Their icons depend on the system's symphony support, not on which of the four
                // was passed.
                case UIType.TvDualReceiver:
                case UIType.TvDualOnlyOptical:
                case UIType.TvDualAudioOutOptical:
                case UIType.TvDualMultiRoom:

                    uiData.subtitle = Text(TextType.QSymphony);
                    // Passed by ref so the icon assignments reach this uiData even if
                    // ResourcePreview is a value type.
                    SetDualIcon(ref uiData);
                    break;
                //wall center modes
                case UIType.WallCenterModeOptical:
                    {
                        // Center mode icons come from SVG files through GetResourcePath rather
                        // than from GetPrincipleFluxPath names. This case leaves the subtitle from
                        // inputData unchanged.
                        uiData.focused_icon = ResourceSettingHelper.GetResourcePath("quickset_soundoutput_centerspeaker_f.svg");
                        uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("quickset_soundoutput_centerspeaker_n.svg");
                    }
                    break;

                case UIType.WallCenterModeReceiver:
                    {
                        // subtitle_tts takes the plain subtitle. The visible subtitle wraps it in
                        // "&#x200e;" marks. Both read uiData.subtitle before line 432 overwrites
                        // it, so the two lines must stay in this order.
                        uiData.extension.support_marker = true;
                        uiData.extension.subtitle_tts = string.Format(ResourceSettingHelper.Text("PJT_SID_SOUND_MIX_TV_PLUS_SOUNDBAR"), ResourceSettingHelper.Text("TV_SID_MLED_CAOCT_NON_MICRO_LED"), uiData.subtitle);
                        // Example: for subtitle "X", {1} is filled with "&#x200e;X&#x200e;", not
                        // with "X".
                        uiData.subtitle = string.Format(ResourceSettingHelper.Text("PJT_SID_SOUND_MIX_TV_PLUS_SOUNDBAR"), ResourceSettingHelper.Text("TV_SID_MLED_CAOCT_NON_MICRO_LED"), "&#x200e;" + uiData.subtitle + "&#x200e;"); //초박형 TV 연결용 디바이스
                        // Both wall center mode types use this same icon pair; they differ only in
                        // how the subtitle is built.
                        uiData.focused_icon = ResourceSettingHelper.GetResourcePath("quickset_soundoutput_centerspeaker_f.svg");
                        uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("quickset_soundoutput_centerspeaker_n.svg");
                    }
                    break;

                case UIType.LineOut:
                    // LineOut has its own optical icon variant, distinct from the OnlyOptical and
                    // AuidoOutOptical pairs.
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_opticalaudio2");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_opticalaudio2");
                    break;

                case UIType.HeadPhone:
                    // This is the same pair as the Headphone case, so either member gives an
                    // identical icon.
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_headphone");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_l_headphone");
                    break;

                // Like the TvDual group, these three types replace the subtitle with the QSymphony
                // text. They use one fixed soundframe icon pair and never read IsSymphonyLite.
                case UIType.TVDualSoundFrame:
                case UIType.OpticalBass:
                case UIType.HDMIBass:

                    uiData.subtitle = Text(TextType.QSymphony);
                    uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_tv+soundframe");
                    uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_tv+soundframe");
                    break;

                // Reached only by values outside the declared members. An empty string is returned
                // instead of JSON, so a caller passing such a value gets no preview data.
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(inputData.uiType), null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                    return "";
            }

            return JsonSerializer.Serialize(uiData);
        }

        /// <summary>
        /// Qsymphony UI에 표시되는 Icon
        /// </summary>
        /// <param name="uiData"></param>
        private static void SetDualIcon(ref ResourcePreview uiData)
        {
            // IsSymphonyLite is read here for the log and again below. After a successful first
            // read, the second read returns the cached value. If the system-info call throws,
            // nothing is cached, so both reads retry, each logs the exception, and both yield
            // false.
            FSLogger.DebugC("IsSymphonyLite: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, IsSymphonyLite ? "T" : "F", null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
            if (IsSymphonyLite == true)
            {
                // Only the value 2 from the system-info key selects these uhd soundbar icons;
                // every other value uses the plain soundbar pair below.
                uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_tv+soundbar_uhd");
                uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_tv+soundbar_uhd");
            }
            else
            {
                uiData.focused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_device_m_tv+soundbar");
                uiData.unfocused_icon = ResourceSettingHelper.GetPrincipleFluxPath("i_icon_convergence_s_tv+soundbar");
            }
        }

        /// <summary>
        /// Cache for IsSymphonyLite. Null means no read has succeeded yet; once it is set to true
        /// or false, it is reused for the rest of the process.
        /// </summary>
        private static bool? isSymphonyLite = null;

        /// <summary>
        /// Reads the symphony-support value and maps it to a bool, doing the read again only until
        /// one succeeds. The read and the mapping run inside try, so a failure in GetInt returns
        /// false instead of propagating.
        /// </summary>
        private static bool IsSymphonyLite
        {
            get
            {
                try
                {
                    if (isSymphonyLite == null)
                    {
                        int symphonySupport = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.item_snd_symphony_support);
                        FSLogger.ErrorC("symphonySupport?: %d1", symphonySupport, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                        // Only 2 counts as lite: 2 gives true, while 0, 1 or 3 give false.
                        if (symphonySupport == 2)
                        {
                            isSymphonyLite = true;
                        }
                        else
                        {
                            isSymphonyLite = false;
                        }
                    }
                    // Value cannot throw here, because the branch above assigns the field whenever
                    // it was null.
                    return isSymphonyLite.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                // This fallback false is not stored in isSymphonyLite, so the next access tries
                // the system-info read again.
                return false;
            }
        }
    }
}
