using System.Text.Json;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
	/// <summary>
	/// layer, group의 시각적인 스타일을 표시하는 클래스입니다. 
	/// 본 클래스의 데이터가 VPGroupView, VPLayerView에 업데이트되면 화면이 갱신됩니다.
	/// </summary>
	public class LayerViewStyleData
    {
        /// <summary>
        /// 본 LayerViewStyle을 사용하는 GroupActor의 타입이 layerwithgroup일때, 하위의 그룹을 Divider로 표시할지 여부를 설정하는 프로퍼티
        /// </summary>
        public bool UseGroupDivider { get; set; }

        /// <summary>
        /// 레이어에서 GroupDivider로 그룹을 표시할 때, 그룹간의 간격
        /// </summary>
        public int GroupGap { get; set; }

        /// <summary>
        /// 레이어의 배경색
        /// </summary>
        public string BGColorChip { get; set; }
        /// <summary>
        /// 배경층 폭
        /// </summary>
        public int LayerWidth { get; set; }
        /// <summary>
        /// 리스트 상단 패딩
        /// </summary>
        public int ListTopPadding { get; set; }
        /// <summary>
        /// 리스트 왼쪽 패딩
        /// </summary>
        public int ListLeftPadding { get; set; }
        /// <summary>
        /// 세로모드에서 줄이기 layer_height의 top gap
        /// </summary>
        public int PortraitReduceTopGap { get; set; }
        /// <summary>
        /// 세로모드에서 줄이기 layer_height의 bottom gap
        /// </summary>
        public int PortraitReduceBottomGap { get; set; }
        /// <summary>
        /// FocusType 유형이 fixed일때만 true
        /// </summary>
        public bool FixedFocus { get; set; }
        /// <summary>
        /// 포커스 종류
        /// </summary> 
        public string FocusType { get; set; }

        /// <summary>
        /// 하단의 설명의 종류
        /// </summary> 
        public string DescriptionType { get; set; }
        /// <summary>
        /// 타이틀과 리스트('부분컨테이너'의 컨텐츠)간의 간격
        /// </summary> 
        public int TitleGap { get; set; }

        /// <summary>
        /// 리스트의 아이템간의 간격
        /// </summary>
        public int ItemGap { get; set; }

        /// <summary>
        /// FocusType `fixed`일때, 스크롤 금지시 타이틀 이동 방식
        /// </summary>
        public string SubtitleMotion { get; set; }

        /// <summary>
        /// 리마인드 표시 여부
        /// </summary>
        public bool RemindEnabled { get; set; }
        /// <summary>
        /// 그룹 추가 알림 표시 여부
        /// </summary>
        public bool NotifyAddGroup { get; set; }
        /// <summary>
        /// 긴급 메시지를 나타내느 layer인지 확인
        /// </summary>
        public bool UrgentLayer { get; set; }

        /// <summary>
        /// 레이어 폭
        /// </summary>
        public int ExpectedWidth { get; set; }

        /// <summary>
        /// LayerStyle
        /// </summary>
        public string LayerStyle { get; set; }
        /// <summary>
        /// 하단 패딩값
        /// </summary>
        public int BottomPadding { get; set; }
        /// <summary>
        /// 상단 패딩값
        /// </summary>
        public int TopPadding { get; set; }
        /**
         * @brief Layer Resource값에 따라, 레이어 스타일을 세팅하는 메서드
         * 
         * @param parentTile 레이어의 Tile
         */
        public void Update(Tile parentTile, string forcedLayerStyle = null)
        {
            // Without a tile there is no element to read titles from, so the style data keeps
            // whatever values it already had.
            if (parentTile == null)
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.ErrorC("parentTile is null");
                return;
            }

            LayerDetail layerDetail = null;

            /*
            //forced_layer_style이 설정되어 있는 경우의 처리 방법
            */
            if (string.IsNullOrEmpty(forcedLayerStyle) == false)
            {
                // A forced style wins over the element's own settings, and the element's JSON is
                // not read at all in that case.
                LayerStyle = forcedLayerStyle;
            }
            else
            {
                if (string.IsNullOrEmpty(parentTile.CurrentElement?.UiExtensionObject) == false)
                {
                    // The element's JSON is deserialized first so that its layer_style can pick a
                    // preset below. If the style is a known one, the preset replaces the
                    // deserialized detail and the other JSON fields are dropped.
                    layerDetail = JsonSerializer.Deserialize<LayerDetail>(parentTile.CurrentElement.UiExtensionObject);
                    // When the JSON is present but has no layer_style, LayerStyle becomes null and
                    // the deserialized detail is used as it stands.
                    LayerStyle = layerDetail?.layer_style;
                }
            }

            // When no tile has been read and nothing is forced, LayerStyle keeps the value from
            // the previous Update, so the same preset is picked again.
            if (string.IsNullOrWhiteSpace(LayerStyle) == false)
            {
                FSLogger.DebugC("layerDetail.layer_style = %s1", LayerStyle);
                switch (LayerStyle)
                {
                    /*
                    //scrollable list
                    //왼쪽에 y축으로 카테고리 타이틀이 정렬되고 그 우측에 콘텐츠가 가로로 정렬됨,
                    */
                    case "bigcontent01":
                    case "bigcontent02":
                    case "bigcontent03":
                    case "bigcontentwithsub01":
                    case "bigcontentwithsub02":
                    case "bigcontentwithsub03":
                    case "bigcontentnotitle01":
                    case "bigcontentnotitle02":
                    case "bigcontentnotitle03":
                    case "smallcontent01":
                    case "smallcontent02":
                    case "smallcontent03":
                    case "smallcontentwithsub01":
                    case "smallcontentwithsub02":
                    case "smallcontentwithsub03":
                    case "smallcontentnotitle01":
                    case "smallcontentnotitle02":
                    case "smallcontentnotitle03":
                    case "midcontent01":
                    case "midcontent02":
                    case "midcontent03":
                    case "midcontentwithsub01":
                    case "midcontentwithsub02":
                    case "midcontentwithsub03":
                    case "midcontentnotitle01":
                    case "midcontentnotitle02":
                    case "midcontentnotitle03":
                        // The style name itself is passed in because the constructor sets size,
                        // title and description from the substrings of that name.
                        layerDetail = new MediaContentLineDetail(LayerStyle);
                        break;

                    case "webappline01":
                        layerDetail = new MediaWebAppLineDetail();
                        break;

                    /*
                    //scrollable partiallist
                    //partialcontainer안에 dynamiclist를 사용할 때 표시되는 섬네일길이보다 글자너비가 큰 것으로 정의함, description:타이틀(title에 컨텐츠이름)우측정렬, 부분컨테이너로 사용시 높이 36 px
                    */
                    case "dynamiclist01":
                        layerDetail = new DynamicLineDetail01();
                        break;

                    /*
                    //scrollable partiallist
                    //partialcontainer안에 dynamiclist를 사용할 때 표시되는 섬네일길이보다 글자너비가 작은 것으로 정의, description:컨텐츠제목(title에 컨텐츠이름, titletype 타이틀줄 1px로 fixedfocus처럼 포커스되었을 때 파란색 바의 donetion역할), 부분컨테이너로 사용시 높이 46 px
                    */
                    case "dynamiclist02":
                        layerDetail = new DynamicLineDetail02();
                        break;

                    /*
                    //scrollable partiallist
                    //partialcontainer안에 dynamiclist를 사용할 때 표시되는 섬네일길이보다 글자너비가 작은 것으로 정의, description:컨텐츠제목(title에 컨텐츠이름, titletype 타이틀줄 1px로 focused일 때 배경색이 이동), 부분컨테이너로 사용시 높이 36 px
                    */
                    case "dynamiclist03":
                        layerDetail = new DynamicLineDetail03();
                        break;

                    case "dynamiclist04":
                        layerDetail = new DynamicLineDetail04();
                        break;

                    /*
                    //scrollable thumbnailbanner
                    //bigthumbnail
                    */
                    case "thumbnailbanner01":
                        layerDetail = new DynamicThumnailDetail();
                        break;

                    //x축, y축으로 길어질 수 있는 applist
                    case "applist01":
                        layerDetail = new MediaAppsLineDetail01();
                        break;

                    //x축, y축으로 길어질 수 있는 applist
                    case "applist02":
                        layerDetail = new MediaAppsLineDetail02();
                        break;

                    //x축으로 길어질 수 있는 topbanner, 2줄 이상의 Cretion/Editorial BG이 나타남
                    case "topbanner01":
                        layerDetail = new MediaTopBannerLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 topbanner 단일라인 100% 높이
                    case "topbanner02":
                        layerDetail = new MediaTopBannerLineDetail02();
                        break;

                    //x축으로 길어질 수 있는 topbanner 좌우여백 +0px
                    case "topbanner03":
                        layerDetail = new MediaTopBannerLineDetail03();
                        break;

                    //x축으로 길어질 수 있는 topfullbanner 단일라인, 40% 이상의 Creation/Editorial이미지 표시
                    case "topfullbanner01":
                        layerDetail = new MediaTopFullBannerLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 topfullbanner 단일라인, Moniker타이틀 텍스쳐 추가
                    case "topfullbanner02":
                        layerDetail = new MediaTopFullBannerLineDetail02();
                        break;

                    //x축으로 길어질 수 있는 bannerlist, 
                    case "bannerlist01":
                        layerDetail = new MediaBannerListLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 bannerlist, description 없음
                    case "bannerlist02":
                        layerDetail = new MediaBannerListLineDetail02();
                        break;

                    //멀티라인일때 y축으로 길어질 수 있는 optionlist
                    case "optionlist01":
                        layerDetail = new MediaOptionLineDetail01();
                        break;

                    //y축으로 길어질 수 있는 optionlist, 
                    case "onnow01":
                        layerDetail = new MediaOnNowLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 키워드, 멀티라인
                    case "onnow02":
                        layerDetail = new MediaOnNowLineDetail02();
                        break;

                    // x축으로 길어질 수 있는 하단 목록 컨테이너,
                    case "bottomlist01":
                        layerDetail = new MediaBottomLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 목록 컨테이너
                    case "tablist01":
                        layerDetail = new MediaTabLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 목록 컨테이너
                    case "systemlist01":
                        layerDetail = new SystemLineDetail01();
                        break;

                    //멀티라인일때, y축으로 길어질 수 있는 목록 컨테이너
                    case "systemlist02":
                        layerDetail = new SystemLineDetail02();
                        break;
                    //x축으로 길어질 수 있는 목록 컨테이너, 카테고리명 없음.
                    case "systemlist03":
                        layerDetail = new SystemLineDetail03();
                        break;
                    //멀티라인일때 y축으로 길어질 수 있는 목록 컨테이너
                    case "systemlist04":
                        layerDetail = new SystemLineDetail04();
                        break;
                    //x축,y축으로 길어질 수 있는 액션 버튼 리스트
                    case "systemeditlist01":
                        layerDetail = new SystemEditLineDetail01();
                        break;

                    //x축으로 길어질 수 있는 계정 정보 리스트	
                    case "accountlist01":
                        layerDetail = new AccountLineDetail01();
                        break;

                    //빠른설정
                    //user_view : description에 설정
                    case "systemlauncher":
                        layerDetail = new SystemLauncherLineDetail();
                        break;

                    /*
                    //Top Setting Menu
                    //Y축으로 확장될 수 있는 Setting Default Menu
                    */
                    case "systemtopmenu":
                        layerDetail = new SystemTopMenuLineDetail();
                        break;

                    /*
                    //PopupModal
                    //Y축으로 확장될 수 있는 Setting Default Menu
                    */
                    case "partialuilist01":
                        layerDetail = new PartialUILineDetail01();
                        break;

                    default:
                        // An unknown style keeps whatever detail was deserialized from the JSON,
                        // or null. Either way the defaults from VPGUIConfig fill any value that is
                        // not set.
                        FSLogger.ErrorC("%s1 is not in case!", LayerStyle);
                        break;
                }
            }

            // A null detail is allowed here: each value then falls back to its VPGUIConfig default
            // or to a fixed literal.
            UpdateStyleData(parentTile, layerDetail);
            layerDetail = null;
        }

        /**
        * @brief 레이어 상세 정보에 따라 스타일 정보를 세팅하는 메서드
        * 
        * @param parentTile 레이어의 Tile
        * @param layerDetail 레이어의 상세 스타일 정보
        */
        private void UpdateStyleData(Tile parentTile, LayerDetail layerDetail)
        {
            TitleData.Title = parentTile.CurrentElement?.Title;
            TitleData.TextWight = layerDetail?.title_weight ?? VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            TitleData.PointSize = VPGUIConfig.GetPointSize(layerDetail?.title_font_size ?? VPGUIConfig.DEFAULT_TITLE_FONT_SIZE);
            TitleData.ColorChip = layerDetail?.title_color_chip ?? VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            TitleData.ShowAttribute = layerDetail?.title_show_attribute ?? VPGUIConfig.DEFAULT_TITLE_SHOW_ATTRIBUTE;

            SubtitleData.Title = parentTile.CurrentElement?.Subtitle;
            SubtitleData.TextWight = layerDetail?.subtitle_weight ?? VPGUIConfig.DEFAULT_SUBTITLE_WEIGHT;
            SubtitleData.PointSize = VPGUIConfig.GetPointSize(layerDetail?.subtitle_font_size ?? VPGUIConfig.DEFAULT_SUBTITLE_FONT_SIZE);
            SubtitleData.ColorChip = layerDetail?.subtitle_color_chip ?? VPGUIConfig.DEFAULT_SUBTITLE_COLOR_CHIP;
            // Subtitles always show only when highlighted, whatever the detail says.
            SubtitleData.ShowAttribute = "HighlightedOnly";
            SubtitleData.Height = layerDetail?.subtitle_height ?? VPGUIConfig.DEFAULT_SUBTITLE_HEIGHT;

            string titleType = layerDetail?.title_type ?? VPGUIConfig.DEFAULT_TITLE_TYPE;
            // A title type of "none" forces the height to 0. A height of 0 in turn forces the type
            // to "none", so the two always agree.
            TitleData.Height = titleType == "none" ? 0 : layerDetail?.title_height ?? VPGUIConfig.DEFAULT_TITLE_HEIGHT;
            TitleData.Type = TitleData.Height == 0 ? "none" : titleType;

            if (TitleData.Type == "layerwithgroup")
            {
                LayerTitleData.Title = parentTile.CurrentElement?.Title;
                LayerTitleData.TextWight = layerDetail?.layertitle_weight ?? VPGUIConfig.DEFAULT_LAYERTITLE_WEIGHT;
                LayerTitleData.PointSize = VPGUIConfig.GetPointSize(layerDetail?.layertitle_font_size ?? VPGUIConfig.DEFAULT_LAYERTITLE_FONT_SIZE);
                LayerTitleData.ColorChip = layerDetail?.layertitle_color_chip ?? VPGUIConfig.DEFAULT_LAYERTITLE_COLOR_CHIP;
                LayerTitleData.Height = layerDetail?.layertitle_height ?? VPGUIConfig.DEFAULT_LAYERTITLE_HEIGHT;
                LayerTitleData.BottomPadding = layerDetail?.layertitle_bottom_padding ?? VPGUIConfig.DEFAULT_LAYERTITLE_BOTTOMPADDING;
            }

            PushBackEnabled = layerDetail?.list_pushback ?? false;
            // The divider gap applies only when group_divider is true. A gap of 0 or less then
            // falls back to DEFAULT_GROUP_GAP, for example group_gap 5 gives 5 and group_gap 0
            // gives the default.
            GroupGap = (layerDetail?.group_divider == true) ? ((layerDetail?.group_gap > 0) ? layerDetail.group_gap : VPGUIConfig.DEFAULT_GROUP_GAP) : 0;
            // The divider is used only when the gap is at least 2. A gap of exactly 1 does not
            // turn it on.
            UseGroupDivider = (GroupGap > 1 ? 1 : 0) == 1;

            FocusType = layerDetail?.layer_focus_type ?? VPGUIConfig.DEFAULT_FOCUS_TYPE;
            FixedFocus = (FocusType == "fixed");
            DescriptionType = layerDetail?.description_type ?? VPGUIConfig.DEFAULT_DESCRIPTION_TYPE;

            FocusedScale = layerDetail?.focused_scale ?? VPGUIConfig.DEFAULT_FOCUSED_SCALE;
            SelectedScale = layerDetail?.selected_scale ?? VPGUIConfig.DEFAULT_SELECTED_SCALE;
            // Fixed focus and "layer" titles keep the subtitle in place during the push motion,
            // and every other case uses a plain push.
            SubtitleMotion = (FixedFocus == true || TitleData.Type == "layer") ? "PushKeep" : "Push";

            ItemGap = layerDetail?.item_gap ?? VPGUIConfig.DEFAULT_ITEM_GAP;
            TitleGap = layerDetail?.title_gap ?? VPGUIConfig.DEFAULT_TITLE_GAP;

            ContentHeight = layerDetail?.content_height ?? VPGUIConfig.DEFAULT_CONTENT_HEIGHT;
            ListTopPadding = layerDetail?.list_top_padding ?? VPGUIConfig.DEFAULT_LIST_TOP_PADDING;
            ListLeftPadding = layerDetail?.list_left_padding ?? VPGUIConfig.DEFAULT_LIST_LEFT_PADDING;
            BottomPadding = layerDetail?.bottom_padding ?? VPGUIConfig.DEFAULT_FULLBANNER_BOTTOM_PADDING;
            TopPadding = layerDetail?.top_padding ?? 0;
            FullContent = layerDetail?.is_full ?? false;
            UIVersion = layerDetail?.ui_version ?? 23;

            // A worked example for midcontent01: content 27 + title 5 + list top padding 1 + title
            // gap default gives the computed height. It is used only when layer_height is not
            // positive.
            int calcuLayerHeight= ContentHeight + TitleData.Height + ListTopPadding + TitleGap;
            LayerHeight = (layerDetail?.layer_height > 0) ? layerDetail.layer_height : calcuLayerHeight;
            LayerWidth = (layerDetail?.layer_width > 0) ? layerDetail.layer_width : 0;

            NotifyAddGroup = layerDetail?.notify_add_group ?? false;

            ScrollType = string.IsNullOrWhiteSpace(layerDetail?.scroll_type) ? VPGUIConfig.DEFAULT_SCROLL_TYPE : layerDetail.scroll_type;
            // A value of 0 is a valid offset here, and only a negative value selects the default.
            ScrollOffset = ( layerDetail?.scroll_offset >= 0 ) ? layerDetail.scroll_offset : VPGUIConfig.DEFAULT_SCROLL_OFFSET;
            BGColorChip = string.IsNullOrWhiteSpace(layerDetail?.layer_colorchip) ? VPGUIConfig.DEFAULT_LAYER_COLORCHIP : layerDetail.layer_colorchip;
            RemindEnabled = layerDetail?.remind_enabled ?? VPGUIConfig.DEFAULT_REMIND_ENABLED;
            PortraitReduceTopGap = (layerDetail?.portrait_reduce_top_gap > 0) ? layerDetail.portrait_reduce_top_gap : 0;
            PortraitReduceBottomGap = (layerDetail?.portrait_reduce_bottom_gap > 0) ? layerDetail.portrait_reduce_bottom_gap : 0;
            UrgentLayer = layerDetail?.urgent_layer ?? false;
            // When there is no detail, the width falls back to 48, the same as the "mid" content
            // presets.
            ExpectedWidth = layerDetail?.expected_width ?? 48;
            LayerGap = layerDetail?.layer_gap ?? 0;

            /*
             * 세로모드 처리
             * ContentHeight == layerHeight 인 경우에는 컨텐츠 폭과 높이가 변경됨에 따라서,
             * LayerHeight도 변경
             * 단, layerHeight > 0으로 레이아웃별 설정된 경우에는, Layer의 높이는 변경 하지않음
             */
            if (CurrentState.PortraitMode)
            {
                // In portrait mode each portrait_ field overrides the landscape value that was
                // just worked out. Most of these accept 0 (>= 0), but title height, font size,
                // title gap and focused scale need a value above 0.
                ScrollType = (!string.IsNullOrWhiteSpace(layerDetail?.portrait_scroll_type)) ? layerDetail.portrait_scroll_type : ScrollType;

                ScrollOffset = (layerDetail?.portrait_scroll_offset >= 0) ? layerDetail.portrait_scroll_offset : ScrollOffset;
                ContentHeight = (layerDetail?.portrait_content_height >= 0) ? layerDetail.portrait_content_height : ContentHeight;
                ListTopPadding = (layerDetail?.portrait_list_top_padding >= 0) ? layerDetail.portrait_list_top_padding : ListTopPadding;
                // The original titleType is checked, not TitleData.Type, so a "none" title stays
                // at height 0 even if a portrait title height is given.
                TitleData.Height = titleType == "none" ? 0 : (layerDetail?.portrait_title_height > 0) ? layerDetail.portrait_title_height : TitleData.Height;
                // Only a portrait font size goes through GetPointSize, and the fallback keeps the
                // already converted PointSize as it is.
                TitleData.PointSize = (layerDetail?.portrait_title_font_size > 0) ? VPGUIConfig.GetPointSize(layerDetail.portrait_title_font_size) : TitleData.PointSize;
                ItemGap = (layerDetail?.portrait_item_gap >= 0) ? layerDetail.portrait_item_gap : ItemGap;
                GroupGap = (layerDetail?.portrait_group_gap >= 0) ? layerDetail.portrait_group_gap : GroupGap;
                FocusedScale = (layerDetail != null && layerDetail.portrait_focused_scale > 0) ? layerDetail.portrait_focused_scale : FocusedScale;
                TitleGap = (layerDetail?.portrait_title_gap > 0) ? layerDetail.portrait_title_gap : TitleGap;
                int portraitcalLayerHeight = ContentHeight + TitleData.Height + ListTopPadding + TitleGap;
                // The order of preference is portrait_layer_height, then the landscape
                // layer_height, then the height recomputed from the portrait values. A fixed
                // landscape height therefore keeps portrait from shrinking with the content.
                LayerHeight = (layerDetail?.portrait_layer_height > 0) ? layerDetail.portrait_layer_height : (layerDetail?.layer_height > 0) ? LayerHeight : portraitcalLayerHeight;
            }
        }

        /// <summary>
        /// 타이틀의 스타일 정보를 표시하는 데이터
        /// </summary>
        public TitleStyleData TitleData = new TitleStyleData();

        /// <summary>
        /// 서브타이틀의 스타일 정보를 표시하는 데이터
        /// </summary>
        public TitleStyleData SubtitleData = new TitleStyleData();

        /// <summary>
        /// 레이어 타이틀의 스타일 정보를 표시하는 데이터
        /// </summary>
        public TitleStyleData LayerTitleData = new TitleStyleData();

        /// <summary>
        /// layer Content/List의 높이
        /// title.height가 0보다 크면, title과 list의  간격=title.gap
        /// </summary>
        public int ContentHeight { get; set; } = VPGUIConfig.DEFAULT_CONTENT_HEIGHT;
        /// <summary>
        /// 전체 레이어의 높이
        /// </summary>
        public int LayerHeight { get; set; } = VPGUIConfig.DEFAULT_LAYER_HEIGHT;

        /**
         * @brief 스크롤 Pushback 여부를 확인하는 속성
         * 
         * @value Pushback: 스크롤 오프셋(27px)으로 스크롤 후, 마지막 Content가 우측에 여유 없이 접근했을 때,
         *                  Pushback true: 27px 이후 첫 컨텐츠가 오른쪽에 위치했을 때는 스크롤이 되지 않음
         *                  Pushback false: 27px 이후 첫 컨텐츠가 오른쪽에 위치했을 때도 스크롤 진행, 하지만 마지막 컨텐츠의 위치에 따라서 스크롤 오프셋은 줄어들 수 있음
         */
        public bool PushBackEnabled { get; set; } = false;

        /// <summary>
        /// 포커스된 레이어의 확대비율
        /// </summary> 
        public float FocusedScale { get; set; } = VPGUIConfig.DEFAULT_FOCUSED_SCALE;
        /// <summary>
        /// 선택된 레이어의 확대비율
        /// </summary> 
        public float SelectedScale { get; set; } = VPGUIConfig.DEFAULT_SELECTED_SCALE;
        /// <summary>
        /// ScrollType 유형: fit. top. offset 입니다.
        /// </summary> 
        public string ScrollType { get; set; } = VPGUIConfig.DEFAULT_SCROLL_TYPE;
        /// <summary>
        /// ScrollType 설정이 offset일 때, 사용하는 속성
        /// </summary> 
        public int ScrollOffset { get; set; } =  0;
        /// <summary>
        /// Layer와 레이어사이의 간격
        /// </summary> 
        public int LayerGap { get; set; } = 0;

        public bool FullContent { get; set; } = false;
        public int UIVersion { get; set; } = 23;

        /// <summary>
        /// 타이틀의 스타일 정보
        /// </summary>
        public class TitleStyleData
        {
            /// <summary>
            /// 타이틀의 높이
            /// </summary>
            public int Height { get; set; }
            /// <summary>
            /// 타이틀 하단 패딩
            /// </summary>
            public int BottomPadding { get; set; }
            /// <summary>
            /// 타이틀 색상
            /// </summary>
            public string ColorChip { get; set; }
            /// <summary>
            /// 타이틀 폰트 크기
            /// </summary>
            public int PointSize { get; set; }
            /// <summary>
            /// 타이틀 폰트 두께
            /// </summary>
            public string TextWight { get; set; }
            /// <summary>
            /// 타이틀 종류
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 타이틀 문자열
            /// </summary>
            public string Title { get; set; }
            /// <summary>
            /// 타이틀 표시 조건
            /// </summary>
            public string ShowAttribute { get; set; }
        }
    }
}
