/*
 * A NUI control that shows one centered text label holding a formatted date and time, and sizes
 * itself to that label's natural size. Style picks where the time comes from: the system current
 * time from TimeUtil, that time converted to UTC or local time, or a caller-set DateTime. Type
 * picks the string format. Text styling has two layers: attributes.TextAttrs, merged from the
 * Attributes passed to OnUpdate, and textAttrs, filled through the TextAttrs property. When
 * styling is applied, each field set in textAttrs wins over the same field in attributes. Setting
 * Style, Type, DateTime or TextAttrs, and each OnUpdate call, rebuilds the string and re-measures
 * the control at once.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.System;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.NUI
{
	public class DateTimeInfo : Control
	{
		static DateTimeInfo()
		{
		}

		/// <summary>
		/// Builds an instance with null attributes, so the constructor falls back to a fresh, empty
		/// Attributes object.
		/// </summary>
		private static DateTimeInfo CreateInstance()
		{
			TNLog.I("static CreateInstance", "CreateInstance");
			return new DateTimeInfo((Attributes)null);
		}

		/// <summary>
		/// Defines the date and time data style to be displayed
		///	Current: system current date and time
		///	Utc: date and time base on UTC
		///	Local: date and time base on time zone
		///	Customed: date and time set by user
		/// </summary>
		public enum DataStyle
		{
			Current, /**< Current Time  */
			Utc, /**< Utc Time  */
			Local, /**< Local Time  */
			Customed, /**< Customered Time  */
		}

		/// <summary>
		/// Defines what content format would be used to be displayed the date and time
		///	example: display "2018/12/17" for YearMonthDay type, "11/7, Tue" for MonthDayWeekday type, "21:08 PM" for HourMinAMPM type.
		/// </summary>
		public enum FormatType
		{
			/// <summary>
			/// UpdateDateTime casts these values by number to TimeUtil.TimeStringFormatType, so
			/// reordering or inserting members changes which TimeUtil format each one uses; only
			/// MonthDayHourMinAMPM is handled separately.
			/// </summary>
			YearMonthDay, /**< eg: 2018/12/17 */
			MonthDayWeekday, /**< eg: 11/7, Tue */
			HourMinAMPM, /**< eg: 21:08 PM */
			YearMonthDayHourMinAPPM, /**< eg: 2018/12/17 21:08 PM, Tue*/
			MonthDayWeekdayHourMinAMPM, /**< eg: 11/7, Tue 21:08 PM*/
			MonthDay,  /**< eg: 11/7 */
			MonthDayHourMinAMPM, /*eg: 11/7 21:08 PM,Tue*/ 
		}

		/// <summary>
		/// Represents the attributes to control a date/time component.
		/// Date/time component contains a text component to display.Text componnet rules for all attributes.
		/// </summary>
		public new class Attributes : Control.Attributes
		{
			/// <summary>
			/// Gets the text attributes to the text.
			/// </summary>
			public TextAttributes TextAttrs = null;

			/// <summary>
			/// The default constructor.
			/// </summary>
			public Attributes() : base()
			{
			}

			/// <summary>
			/// Copying constructor.
			/// </summary>
			/// <param name="attrs">The attributes to be copied from.</param>
			public Attributes(DateTimeInfo.Attributes attrs) : base(attrs)
			{
				TNLog.I("Constructor with attrs", ".ctor");
				// A null source leaves TextAttrs null after the base copy.
				if (attrs == null)
				{
					return;
				}

				if (attrs.TextAttrs != null)
				{
					if (TextAttrs == null)
					{
						TextAttrs = new TextAttributes();
					}
					// The source's text attributes are cloned, so later edits to the source's
					// TextAttributes do not reach this copy.
					TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
				}
			}

			/// <summary>
			/// Clone attributes object from current object.
			/// </summary>
			public override Control.Attributes Clone()
			{
				TNLog.I("Clone Attributes", "Clone");
				// Goes through the copying constructor, so TextAttrs is cloned here and the base
				// fields are copied by the base constructor.
				return new DateTimeInfo.Attributes(this);
			}
		}


		/// <summary>
		/// Text styling merged field by field from every Attributes received in OnUpdate; it is the
		/// fallback layer beneath textAttrs.
		/// </summary>
		private Attributes attributes = null;
		/// <summary>
		/// The only child label; it becomes null after an explicit Dispose, and every update method
		/// then returns early.
		/// </summary>
		private TextLabel text = null;
		/// <summary>
		/// Used only when Style is Customed; until it is set, it holds new DateTime(), which is
		/// 0001-01-01 00:00:00.
		/// </summary>
		private DateTime customedDateTime = new DateTime();
		private DataStyle dataStyle = DataStyle.Current;
		private FormatType dataType = FormatType.YearMonthDay;
		/// <summary>
		/// Override layer filled only by the TextAttrs setter; it stays null until that setter is
		/// first called with a non-null value.
		/// </summary>
		private TextAttributes textAttrs = null;

		public DateTimeInfo(string style) : base(style, "DateTimeInfo")
		{
			TNLog.I("Constructor, style = " + style, ".ctor");
			// The field initializer has just set attributes to null, so this check always passes
			// and a fresh Attributes is created.
			if (attributes == null)
			{
				attributes = new DateTimeInfo.Attributes();
			}

			// Initialize adds the label but sets no text; the label stays empty until a setter or
			// OnUpdate calls UpdateDateTime.
			Initialize();
		}

		/// <summary>
		/// The attrs argument goes only to the base class; its text settings reach this.attributes
		/// only when OnUpdate passes them through UpdateAttributes.
		/// </summary>
		public DateTimeInfo(DateTimeInfo.Attributes attrs = null) : base(attrs, "DateTimeInfo")
		{
			TNLog.I("Constructor with attrs", ".ctor");
			if (attributes == null)
			{
				attributes = new DateTimeInfo.Attributes();
			}

			Initialize();
		}

		/// <summary>
		/// Gets or sets the date and time style.
		/// </summary>
		public DataStyle Style
		{
			get
			{
				return dataStyle;
			}

			set
			{
				dataStyle = value;
				TNLog.I("dataStyle = " + dataStyle.ToString(), "Style");
				UpdateDateTime();
			}
		}

		/// <summary>
		/// Gets or sets the displayed format type
		/// </summary>
		public FormatType Type
		{
			get
			{
				return dataType;
			}

			set
			{
				dataType = value;
				TNLog.I("dataType = " + dataType.ToString(), "Type");
				UpdateDateTime();
			}
		}

		/// <summary>
		/// Gets or sets the customed date and time
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return customedDateTime;
			}

			set
			{
				customedDateTime = value;
				TNLog.I("dateTime = " + customedDateTime.ToString(), "DateTime");
				UpdateDateTime();
			}
		}

		/// <summary>
		/// Gets or sets the text attributes to the text .
		/// </summary>
		public TextAttributes TextAttrs
		{
			get
			{
				// Returns the whole override object when one exists, even if some of its fields
				// are null and those fields actually come from attributes.TextAttrs; otherwise it
				// returns the merged layer, which may be null.
				if (textAttrs != null)
				{
					return textAttrs;
				}
				else
				{
					return attributes.TextAttrs;
				}
			}

			set
			{
				TNLog.I("set TextAttributes", "TextAttrs");
				// A null value is ignored, so the override layer cannot be cleared through this
				// property once it is set.
				if (value == null)
				{
					TNLog.I("value is null, return", "TextAttrs");
					return;
				}
				UpdateTextAttributes(value);
			}
		}

		/// <summary>
		/// Overrides the function to release the resources.
		/// </summary>
		/// <param name="type">True if it's Disposed by user ,otherwise it's by Tizen.NUI.</param>
		protected override void Dispose(DisposeTypes type)
		{
			if (disposed)
			{
				return;
			}

			// Only an explicit dispose detaches and frees the label here; the disposed flag keeps
			// a second call from touching it again.
			if (type == DisposeTypes.Explicit)
			{
				if (text != null)
				{
					Remove(text);
					text.Dispose();
					text = null;
				}
			}
			base.Dispose(type);
		}

		/// <summary>
		/// Override this to receive Attributes change events at the right time on the main thread.
		/// </summary>
		/// <param name="attrs">The new Attributes.</param>
		protected override void OnUpdate(Control.Attributes attrs)
		{
			TNLog.I("receive OnUpdate callback", "OnUpdate");
			Attributes attrsNew = attrs as Attributes;

			if (attrsNew != null)
			{
				// The order matters: the styles are merged and applied first, so the size read in
				// UpdateDateTime reflects the new font and point size.
				UpdateAttributes(attrsNew);
				ApplyAttributes();
				UpdateDateTime();
			}
		}

		private void Initialize()
		{
			TNLog.I("create components", "Initialize");
			text = new TextLabel
            {
                WidthResizePolicy = ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                MatchSystemLanguageDirection = true,
            };
			Add(text);
		}

		/// <summary>
		/// Copies only the non-null fields of attrs into attributes.TextAttrs, so a later update
		/// that sets just TextColor keeps an earlier FontFamily and PointSize.
		/// </summary>
		private void UpdateAttributes(DateTimeInfo.Attributes attrs)
		{
			if (attrs == null)
			{
				return;
			}

			TNLog.I("Update attributes", "UpdateAttributes");

			if (attrs.TextAttrs != null)
			{
				if (attributes.TextAttrs == null)
				{
					attributes.TextAttrs = new TextAttributes();
				}

				if (attrs.TextAttrs.FontFamily != null)
				{
					attributes.TextAttrs.FontFamily = attrs.TextAttrs.FontFamily;
				}

				if (attrs.TextAttrs.PointSize != null)
				{
					attributes.TextAttrs.PointSize = attrs.TextAttrs.PointSize;
				}

				if (attrs.TextAttrs.TextColor != null)
				{
					attributes.TextAttrs.TextColor = attrs.TextAttrs.TextColor;
				}

				if (attrs.TextAttrs.BackgroundColor != null)
				{
					attributes.TextAttrs.BackgroundColor = attrs.TextAttrs.BackgroundColor;
				}
			}
		}

		private void ApplyAttributes()
		{
			if (text == null)
			{
				return;
			}

			TNLog.I("Apply Text attributes", "ApplyAttributes");

			// These flags record which fields textAttrs has set, so the fallback pass below skips
			// them; for example, with textAttrs.PointSize 40 and attributes.TextAttrs holding
			// PointSize 20 and FontFamily "X", the label gets 40 and "X".
			bool familyInTextAttrs = false;
			bool sizeInTextAttrs = false;
			bool colorInTextAttrs = false;
			bool bgColorInTextAttrs = false;

			if (textAttrs != null)
			{
				if (textAttrs.FontFamily != null)
				{
					familyInTextAttrs = true;
					string fontFamily = textAttrs.FontFamily;
					TNLog.I("textAttrs.FontFamily = " + fontFamily, "ApplyAttributes");
					text.FontFamily = fontFamily;
				}

				if (textAttrs.PointSize != null)
				{
					sizeInTextAttrs = true;
					float fontSize = (float)(textAttrs.PointSize);
					TNLog.I("textAttrs.PointSize = " + fontSize.ToString(), "ApplyAttributes");
					text.PointSize = fontSize;
				}

				if (textAttrs.TextColor != null)
				{
					colorInTextAttrs = true;
					float r = textAttrs.TextColor.R;
					float g = textAttrs.TextColor.G;
					float b = textAttrs.TextColor.B;
					float a = textAttrs.TextColor.A;
					TNLog.I("textAttrs.TextColor, r = " + r.ToString() + ", g = " + g.ToString() + ", b = " + b.ToString() + ", a = " + a.ToString(), "ApplyAttributes");
					// The label receives a new Color built from the components, not the
					// TextAttributes color object itself.
					text.TextColor = new Color(r, g, b, a);
				}

				if (textAttrs.BackgroundColor != null)
				{
					bgColorInTextAttrs = true;
					float r = textAttrs.BackgroundColor.R;
					float g = textAttrs.BackgroundColor.G;
					float b = textAttrs.BackgroundColor.B;
					float a = textAttrs.BackgroundColor.A;
					TNLog.I("textAttrs.BackgroundColor, r = " + r.ToString() + ", g = " + g.ToString() + ", b = " + b.ToString() + ", a = " + a.ToString(), "ApplyAttributes");
					text.BackgroundColor = new Color(r, g, b, a);
				}
			}

			// A field that is null in both layers leaves the label's current value unchanged.
			if (attributes.TextAttrs != null)
			{
				if (familyInTextAttrs == false)
				{
					if (attributes.TextAttrs.FontFamily != null)
					{
						string fontFamily = attributes.TextAttrs.FontFamily;
						TNLog.I("attributes.TextAttrs.FontFamily = " + fontFamily, "ApplyAttributes");
						text.FontFamily = fontFamily;
					}
				}

				if (sizeInTextAttrs == false)
				{
					if (attributes.TextAttrs.PointSize != null)
					{
						float fontSize = (float)attributes.TextAttrs.PointSize;
						TNLog.I("PointSize = " + fontSize.ToString(), "ApplyAttributes");
						text.PointSize = fontSize;
					}
				}

				if (colorInTextAttrs == false)
				{
					if (attributes.TextAttrs.TextColor != null)
					{
						float r = attributes.TextAttrs.TextColor.R;
						float g = attributes.TextAttrs.TextColor.G;
						float b = attributes.TextAttrs.TextColor.B;
						float a = attributes.TextAttrs.TextColor.A;
						TNLog.I("TextColor, r = " + r.ToString() + ", g = " + g.ToString() + ", b = " + b.ToString() + ", a = " + a.ToString(), "ApplyAttributes");
						text.TextColor = new Color(r, g, b, a);
					}
				}
				
				if (bgColorInTextAttrs == false)
				{
					if (attributes.TextAttrs.BackgroundColor != null)
					{
						float r = attributes.TextAttrs.BackgroundColor.R;
						float g = attributes.TextAttrs.BackgroundColor.G;
						float b = attributes.TextAttrs.BackgroundColor.B;
						float a = attributes.TextAttrs.BackgroundColor.A;
						TNLog.I("BackgroundColor, r = " + r.ToString() + ", g = " + g.ToString() + ", b = " + b.ToString() + ", a = " + a.ToString(), "ApplyAttributes");
						text.BackgroundColor = new Color(r, g, b, a);
					}
				}
			}
		}

		private void UpdateDateTime()
		{
			if (text == null)
			{
				return;
			}

			TNLog.I("Update DateTime", "UpdateDateTime");

			DateTime dateTimeValue = new DateTime();

			// Each TimeUtil failure is logged and swallowed, so dateTimeValue stays at new
			// DateTime() (0001-01-01 00:00:00) and that value is still formatted and shown.
			if (dataStyle == DataStyle.Current)
			{
				try
				{
					dateTimeValue = TimeUtil.CurrentTime;
				}
				catch (Exception e)
				{
					TNLog.E("Exception message: " + e.Message, "UpdateDateTime");
				}
			}
			else if (dataStyle == DataStyle.Utc)
			{
				try
				{
					DateTime currentTime = TimeUtil.CurrentTime;
					dateTimeValue = TimeUtil.ConvertToUtcTime(currentTime);

				}
				catch (Exception e)
				{
					TNLog.E("Exception message: " + e.Message, "UpdateDateTime");
				}
			}
			else if (dataStyle == DataStyle.Local)
			{
				try
				{
					DateTime currentTime = TimeUtil.CurrentTime;
					dateTimeValue = TimeUtil.ConvertToLocalTime(currentTime);
				}
				catch (Exception e)
				{
					TNLog.E("Exception message: " + e.Message, "UpdateDateTime");
				}
			}
			else
			{
				// Customed and any other DataStyle value show customedDateTime.
				dateTimeValue = customedDateTime;
			}

			string dateTimeString = string.Empty;
			// This format has no direct cast; it joins the MMMMd date string and the hmmtt time
			// string with ", ".
			if (dataType == FormatType.MonthDayHourMinAMPM)
			{
				string monthDayAmPmString = TimeUtil.ConvertToDateTimeString(dateTimeValue, TimeUtil.TimeStringFormatType.MMMMd, true);
				string amPmString = TimeUtil.ConvertToDateTimeString(dateTimeValue, TimeUtil.TimeStringFormatType.hmmtt, true);
				dateTimeString = monthDayAmPmString + ", " + amPmString;
			}
			else
			{
				dateTimeString = TimeUtil.ConvertToDateTimeString(dateTimeValue, (TimeUtil.TimeStringFormatType)dataType, true);
			}

			TNLog.I("dataType = " + dataType.ToString() + ", dateTimeString = " + dateTimeString, "UpdateDateTime");

			text.Text = dateTimeString;

			// The natural size is read after the text is assigned, so it matches the new string
			// and the styles applied earlier.
			int width = text.NaturalSize2D.Width;
			int height = text.NaturalSize2D.Height;

			TNLog.I("width = " + width.ToString() + ", height = " + height.ToString(), "UpdateDateTime");

			Size2D sizeNew = new Size2D(width, height);

			// Size2D here is this control's own size; it is reassigned only when the measured size
			// differs, which avoids a redundant resize.
			if (Size2D.EqualTo(sizeNew) == false)
			{
				TNLog.I("reSize", "UpdateDateTime");
				Size2D = sizeNew;
			}
		}

		private void UpdateTextAttributes(TextAttributes attrs)
		{
			if (text == null)
			{
				return;
			}

			// Later calls merge into the same override object, and only the non-null fields of
			// attrs replace earlier values.
			if (textAttrs == null)
			{
				textAttrs = new TextAttributes();
			}

			if (attrs.FontFamily != null)
			{
				string fontFamily = attrs.FontFamily;
				TNLog.I("fontFamily = " + fontFamily, "UpdateTextAttributes");
				textAttrs.FontFamily = fontFamily;
			}
			
			if (attrs.PointSize != null)
			{
				float pointSize = (float)attrs.PointSize;
				TNLog.I("pointSize = " + pointSize.ToString(), "UpdateTextAttributes");
				textAttrs.PointSize = pointSize;
			}

			if (attrs.TextColor != null)
			{
				TNLog.I("textColor, r = " + attrs.TextColor.R.ToString()
					+ ", g = " + attrs.TextColor.G.ToString()
					+ ", b = " + attrs.TextColor.B.ToString()
					+ ", a = " + attrs.TextColor.A.ToString(), "UpdateTextAttributes");
				textAttrs.TextColor = attrs.TextColor;
			}

			if (attrs.BackgroundColor != null)
			{
				TNLog.I("backgroundColor, r = " + attrs.BackgroundColor.R.ToString()
					+ ", g = " + attrs.BackgroundColor.G.ToString()
					+ ", b = " + attrs.BackgroundColor.B.ToString()
					+ ", a = " + attrs.BackgroundColor.A.ToString(), "UpdateTextAttributes");
				textAttrs.BackgroundColor = attrs.BackgroundColor;
			}

			// Applying the styles before UpdateDateTime lets the re-measure account for a new font
			// or point size.
			ApplyAttributes();
			UpdateDateTime();
		}
	}
}
