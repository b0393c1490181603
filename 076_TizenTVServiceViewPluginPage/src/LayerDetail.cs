/*
 * Holds the layout and behaviour settings of one layer under snake_case names: sizes, gaps,
 * paddings, color chips, font sizes and weights, scales, scroll settings and type names. Most
 * defaults come from VPGUIConfig constants, while a few are literals here. Portrait variants sit
 * alongside the general fields with separate defaults of their own.
 */
using System.Text.Json.Serialization;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
	public class LayerDetail
	{
		public bool group_divider { get; set; } = false;
		public int layer_height { get; set; } = 0;
		public int layer_width { get; set; } = 0;
		/// <summary>
		/// Changing a VPGUIConfig default changes the initial value of every new LayerDetail that
		/// leaves this field unset.
		/// </summary>
		public string layer_colorchip { get; set; } = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
		public int content_height { get; set; } = VPGUIConfig.DEFAULT_CONTENT_HEIGHT;
		public int title_height { get; set; } = VPGUIConfig.DEFAULT_TITLE_HEIGHT;
		public string title_color_chip { get; set; } = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
		public int title_font_size { get; set; } = VPGUIConfig.DEFAULT_TITLE_FONT_SIZE;
		public string title_weight { get; set; } = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
		public string title_type { get; set; } = VPGUIConfig.DEFAULT_TITLE_TYPE;
		public string layer_focus_type { get; set; } = VPGUIConfig.DEFAULT_FOCUS_TYPE;
		public string description_type { get; set; } = VPGUIConfig.DEFAULT_DESCRIPTION_TYPE;
		public string layer_type { get; set; } = VPGUIConfig.DEFAULT_LAYER_TYPE;
		/// <summary>
		/// layer_style defaults to the literal string "none" rather than to null or a VPGUIConfig
		/// constant.
		/// </summary>
		public string layer_style { get; set; } = "none";
		public bool list_pushback { get; set; } = false;
		public bool notify_add_group { get; set; } = false;

		public float focused_scale { get; set; } = VPGUIConfig.DEFAULT_FOCUSED_SCALE;
		public float selected_scale { get; set; } = VPGUIConfig.DEFAULT_SELECTED_SCALE;
		public string scroll_type { get; set; } = VPGUIConfig.DEFAULT_SCROLL_TYPE;
		public int scroll_offset { get; set; } = VPGUIConfig.DEFAULT_SCROLL_OFFSET;
		public int group_gap { get; set; } = VPGUIConfig.DEFAULT_GROUP_GAP;
		public int list_top_padding { get; set; } = VPGUIConfig.DEFAULT_LIST_TOP_PADDING;
		public int list_left_padding { get; set; } = VPGUIConfig.DEFAULT_LIST_LEFT_PADDING;
		public int title_gap { get; set; } = VPGUIConfig.DEFAULT_TITLE_GAP;
		public int item_gap { get; set; } = VPGUIConfig.DEFAULT_ITEM_GAP;
		public bool remind_enabled { get; set; } = VPGUIConfig.DEFAULT_REMIND_ENABLED;
		public string title_show_attribute { get; set; } = VPGUIConfig.DEFAULT_TITLE_SHOW_ATTRIBUTE;
		public int subtitle_height { get; set; } = VPGUIConfig.DEFAULT_SUBTITLE_HEIGHT;
		public string subtitle_color_chip { get; set; } = VPGUIConfig.DEFAULT_SUBTITLE_COLOR_CHIP;
        public int subtitle_font_size { get; set; } = VPGUIConfig.DEFAULT_SUBTITLE_FONT_SIZE;
        public string subtitle_weight { get; set; } = VPGUIConfig.DEFAULT_SUBTITLE_WEIGHT;
		public int layertitle_height { get; set; } = VPGUIConfig.DEFAULT_LAYERTITLE_HEIGHT;
		public int layertitle_bottom_padding { get; set; } = VPGUIConfig.DEFAULT_LAYERTITLE_BOTTOMPADDING;
		public string layertitle_color_chip { get; set; } = VPGUIConfig.DEFAULT_LAYERTITLE_COLOR_CHIP;
		public int layertitle_font_size { get; set; } = VPGUIConfig.DEFAULT_LAYERTITLE_FONT_SIZE;
		public string layertitle_weight { get; set; } = VPGUIConfig.DEFAULT_LAYERTITLE_WEIGHT;
		public bool urgent_layer { get; set; } = false;
		/// <summary>
		/// Every portrait_ number defaults to -1, unlike the general fields, which take VPGUIConfig
		/// defaults. So -1 is what reads back when no portrait value was set.
		/// </summary>
		public int portrait_item_gap { get; set; } = -1;
		public int portrait_group_gap { get; set; } = -1;
		public int portrait_list_top_padding { get; set; } = -1;
		public int portrait_scroll_offset { get; set; } = -1;
		public int portrait_reduce_top_gap { get; set; } = -1;
		public int portrait_reduce_bottom_gap { get; set; } = -1;
		/// <summary>
		/// Because it is a string, the portrait scroll type defaults to null rather than -1.
		/// </summary>
		public string portrait_scroll_type { get; set; } = null;
		/// <summary>
		/// The portrait focused scale uses -1f as its default, matching the integer portrait
		/// fields.
		/// </summary>
		public float portrait_focused_scale { get; set; } = -1f;
		public int portrait_title_height { get; set; } = -1;
		public int portrait_title_font_size { get; set; } = -1;
		public int portrait_content_height { get; set; } = -1;
		public int portrait_layer_height { get; set; } = -1;
		public int portrait_title_gap { get; set; } = -1;
		/// <summary>
		/// expected_width, bottom_padding and the other fields below take fixed literal defaults
		/// instead of VPGUIConfig values.
		/// </summary>
		public int expected_width { get; set; } = 43;
		public int layer_gap { get; set; } = 0;
		public int bottom_padding { get; set; } = 3;
		public int top_padding { get; set; } = 0;
    	public bool is_full{ get; set; } = false;

		/// <summary>
		/// ui_version also defaults to a literal, 23, when not set.
		/// </summary>
		public int ui_version { get; set; } = 23;
  }
}
