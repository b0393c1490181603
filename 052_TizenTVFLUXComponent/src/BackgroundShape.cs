/*
 * Draws a rounded tooltip-style background with a triangular arrow on one side, plus two
 * translucent black shadow layers beneath it. UpdateBackground throws away the three
 * VectorPrimitiveView layers in canvas, builds a new fill shape for each, and has Draw outline
 * each one at the component's current size, with rounded corners and an arrow placed by
 * ArrowPosition. Setting PlaneColor, ArrowPixelPadding or ArrowPosition to a different value
 * triggers that full rebuild. After a rebuild, an idle callback that wakes ProcessorController is
 * registered with the running FluxApplication, through a static delegate shared by all instances.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
	internal class BackgroundShape : ComponentBase
	{

		/// <summary>
		/// Transparent by default, so the main plane shows no colour until one is set.
		/// </summary>
		private Color planeColor = Color.Transparent;
		private int arrowPixelPadding;
		private string backgroundColorChip = "CC_Point7100";
		/// <summary>
		/// Edge length of the arrow in pixels; fixed at construction, unlike the padding, which can
		/// be changed later.
		/// </summary>
		private readonly int arrowPixelSize;
		/// <summary>
		/// Fill shapes for the main plane and the two shadow layers; each is replaced on every
		/// UpdateBackground.
		/// </summary>
		private CustomShape cs = null;
		private CustomShape shadow1 = null;
		private CustomShape shadow2 = null;
		/// <summary>
		/// Degrees-to-radians factor (pi / 180); every angle passed to ArcTo is written in degrees
		/// and multiplied by it.
		/// </summary>
		private readonly float degrees = 0.017453292f;
		/// <summary>
		/// Slot 0 holds the main plane, slots 1 and 2 the shadow layers.
		/// </summary>
		private readonly VectorPrimitiveView[] canvas = new VectorPrimitiveView[3];
		private int radius = DisplayMetrics.Instance.UnitToPixel(2);
		/// <summary>
		/// BottomCenter by default; a null value matches no case in Draw.
		/// </summary>
		private Tooltip.ArrowImagePosition? arrowPosition = Tooltip.ArrowImagePosition.BottomCenter;

		/// <summary>
		/// Both arguments are in display units and are converted to pixels once here.
		/// </summary>
		public BackgroundShape(int ArrowUnitSize, int ArrowUnitPadding)
		{
			arrowPixelSize = DisplayMetrics.Instance.UnitToPixel(ArrowUnitSize);
			arrowPixelPadding = DisplayMetrics.Instance.UnitToPixel(ArrowUnitPadding);
		}

		public string BackgroundColorChip
		{
			get
			{
				return backgroundColorChip;
			}

			set
			{
				backgroundColorChip = value;
			}
		}

		internal Color PlaneColor
		{
			get
			{
				return planeColor;
			}

			set
			{
				if (value == planeColor)
				{
					return;
				}
				planeColor = value;

				// A changed colour only takes effect by rebuilding all three layers; an equal
				// value returns above without redrawing.
				UpdateBackground();
			}
		}

		internal int ArrowPixelPadding
		{
			get
			{
				return arrowPixelPadding;
			}

			set
			{
				if (value == arrowPixelPadding)
				{
					return;
				}

				arrowPixelPadding = value;

				UpdateBackground();
			}
		}

		internal Tooltip.ArrowImagePosition? ArrowPosition
		{
			get
			{
				return arrowPosition;
			}

			set
			{
				if (value == arrowPosition)
				{
					return;
				}

				arrowPosition = value;

				UpdateBackground();
			}
		}

		/// <summary>
		/// Rebuilds from scratch on each call: the old views are destroyed first, then three new
		/// shapes are made, the main one filled with PlaneColor and the shadows with black at 30%
		/// and 20% alpha.
		/// </summary>
		public void UpdateBackground()
		{
			DestroyCanvas();

			cs = new CustomShape(null, new Fill(new SolidColor(PlaneColor), Fill.PathFillType.Winding));
			shadow1 = new CustomShape(null, new Fill(new SolidColor(new Color(0f, 0f, 0f, 0.3f)), Fill.PathFillType.Winding));
			shadow2 = new CustomShape(null, new Fill(new SolidColor(new Color(0f, 0f, 0f, 0.2f)), Fill.PathFillType.Winding));
			// Drawing happens only when slot 0 is empty at this point. The shadow layers start 5
			// pixels lower; layer 1 is 3 pixels wider, and layer 2 is 6 pixels wider and 5 pixels
			// taller.
			if (canvas[0] == null)
			{
				Draw(0, 0, 0, 0, 0, cs);
				Draw(1, 0, 5, 3, 0, shadow1);
				Draw(2, 0, 5, 6, 5, shadow2);

				// Added in reverse order so the main plane, added last, sits above both shadows.
				Add(canvas[2]);
				Add(canvas[1]);
				Add(canvas[0]);
			}

			// IdleEventDelegate is static, so across all instances only one idle callback is
			// pending at a time, and repeated updates before it runs register nothing more.
			// Nothing is registered when the current application is not a FluxApplication.
			if (IdleEventDelegate == null && Tizen.Applications.Application.Current is FluxApplication application)
			{
				IdleEventDelegate = new IdleCallbackFunctionDelegate(IdleCallbackFunction);
				application.AddIdle(IdleEventDelegate);
			}
		}

		protected override void Dispose(DisposeTypes type)
		{
			if (disposed)
			{
				return;
			}

			// Only an explicit dispose destroys the layer views; the disposed check above makes
			// repeat calls return at once.
			if (type == DisposeTypes.Explicit)
			{
				DestroyCanvas();
			}

			base.Dispose(type);
		}

		private delegate void IdleCallbackFunctionDelegate();
		private static Delegate IdleEventDelegate;
		/// <summary>
		/// Runs once per registration: it wakes ProcessorController and clears the static delegate
		/// so the next UpdateBackground can register again.
		/// </summary>
		private void IdleCallbackFunction()
		{
			ProcessorController.Instance.Awake();

			IdleEventDelegate = null;
		}

		/// <summary>
		/// Skips empty slots, so it does nothing before the first draw.
		/// </summary>
		private void DestroyCanvas()
		{
			for (var index = 0; index < canvas.Length; ++index)
			{
				if (canvas[index] != null)
				{
					DestroyUtility.DestroyView(ref canvas[index]);
				}
			}
		}

		/// <summary>
		/// The cs parameter hides the field of the same name, so the shape passed in is the one
		/// outlined. The layer's size is the component's current SizeWidth and SizeHeight plus
		/// xOffset and yOffset, so UpdateBackground must run after the component has its size.
		/// </summary>
		private void Draw(int index, int xPos, int yPos, int xOffset, int yOffset, CustomShape cs)
		{
			FluxLogger.InfoP("UnitSize width: %d1 Height : %d2, Padding : %d3, Size : %d4, ", (int)SizeWidth, (int)SizeHeight, ArrowPixelPadding, arrowPixelSize);
			float width = SizeWidth + xOffset;
			float height = SizeHeight + yOffset;
			canvas[index] = new VectorPrimitiveView()
			{
				PositionX = xPos,
				PositionY = yPos,
				SizeWidth = width,
				SizeHeight = height,
			};

			// Draws the border.
			radius = DisplayMetrics.Instance.UnitToPixel(2);
			// Corner points sit one radius in from each edge: endAngleX and startAngleX are the
			// right and left insets, endAngleY and startAngleY the top and bottom ones, and
			// startAngleX also serves as the top inset in the top-arrow cases.
			float endAngleX = width - radius;
			float endAngleY = radius;
			float startAngleX = radius;
			float startAngleY = height - radius;

			switch (arrowPosition)
			{
				// Top arrows push the body's top edge down by arrowPixelSize and put the tip at y
				// = 0. Left positions add xOffset / 2 to the arrow's x. Example with padding 20,
				// size 12 and xOffset 6: the base points lie at x 35 and 23 on y 12, with the tip
				// at x 29.
				case Tooltip.ArrowImagePosition.TopLeft:
					cs.ArcTo(new Vector2(endAngleX, startAngleX + arrowPixelSize), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.LineTo(new Vector2(arrowPixelPadding + arrowPixelSize + xOffset / 2, arrowPixelSize));
					cs.LineTo(new Vector2(arrowPixelPadding + arrowPixelSize / 2 + xOffset / 2, 0));
					cs.LineTo(new Vector2(arrowPixelPadding + xOffset / 2, arrowPixelSize));
					cs.ArcTo(new Vector2(startAngleX, startAngleX + arrowPixelSize), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.ArcTo(new Vector2(endAngleX, startAngleY), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				// Centered arrows use width / 2, which already includes xOffset; arrowPixelSize /
				// 2 is integer division, so an odd size such as 13 gives a 6-pixel half-width.
				case Tooltip.ArrowImagePosition.TopCenter:
					cs.ArcTo(new Vector2(endAngleX, startAngleX + arrowPixelSize), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.LineTo(new Vector2(width / 2 + arrowPixelSize / 2, arrowPixelSize));
					cs.LineTo(new Vector2(width / 2, 0));
					cs.LineTo(new Vector2(width / 2 - arrowPixelSize / 2, arrowPixelSize));
					cs.ArcTo(new Vector2(startAngleX, startAngleX + arrowPixelSize), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.ArcTo(new Vector2(endAngleX, startAngleY), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				// Right positions measure padding from the right edge: with width 200, padding 20
				// and size 12, the arrow spans x 180 to 168 with its tip at 174.
				case Tooltip.ArrowImagePosition.TopRight:
					cs.ArcTo(new Vector2(endAngleX, startAngleX + arrowPixelSize), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.LineTo(new Vector2(width - arrowPixelPadding, arrowPixelSize));
					cs.LineTo(new Vector2(width - arrowPixelPadding - arrowPixelSize / 2, 0));
					cs.LineTo(new Vector2(width - arrowPixelPadding - arrowPixelSize, arrowPixelSize));
					cs.ArcTo(new Vector2(startAngleX, startAngleX + arrowPixelSize), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.ArcTo(new Vector2(endAngleX, startAngleY), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				// Bottom arrows raise the body's bottom edge by arrowPixelSize and put the tip at
				// y = height.
				case Tooltip.ArrowImagePosition.BottomLeft:
					cs.ArcTo(new Vector2(endAngleX, endAngleY), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, endAngleY), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY - arrowPixelSize), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.LineTo(new Vector2(arrowPixelPadding + xOffset / 2, height - arrowPixelSize));
					cs.LineTo(new Vector2(arrowPixelPadding + arrowPixelSize / 2 + xOffset / 2, height));
					cs.LineTo(new Vector2(arrowPixelPadding + arrowPixelSize + xOffset / 2, height - arrowPixelSize));
					cs.ArcTo(new Vector2(endAngleX, startAngleY - arrowPixelSize), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				case Tooltip.ArrowImagePosition.BottomCenter:
					cs.ArcTo(new Vector2(endAngleX, endAngleY), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, endAngleY), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY - arrowPixelSize), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.LineTo(new Vector2(width / 2 - arrowPixelSize / 2, height - arrowPixelSize));
					cs.LineTo(new Vector2(width / 2, height));
					cs.LineTo(new Vector2(width / 2 + arrowPixelSize / 2, height - arrowPixelSize));
					cs.ArcTo(new Vector2(endAngleX, startAngleY - arrowPixelSize), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				case Tooltip.ArrowImagePosition.BottomRight:
					cs.ArcTo(new Vector2(endAngleX, endAngleY), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, endAngleY), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY - arrowPixelSize), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.LineTo(new Vector2(width - arrowPixelPadding, height - arrowPixelSize));
					cs.LineTo(new Vector2(width - arrowPixelPadding - arrowPixelSize / 2, height));
					cs.LineTo(new Vector2(width - arrowPixelPadding - arrowPixelSize, height - arrowPixelSize));
					cs.ArcTo(new Vector2(endAngleX, startAngleY - arrowPixelSize), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				// The left arrow narrows the body from the left by arrowPixelSize, with its tip at
				// x = 0 and shifted down by yOffset / 2.
				case Tooltip.ArrowImagePosition.LeftCenter:
					cs.ArcTo(new Vector2(endAngleX, endAngleY), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX + arrowPixelSize, endAngleY), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.LineTo(new Vector2(arrowPixelSize, height / 2 - arrowPixelSize / 2 + yOffset / 2));
					cs.LineTo(new Vector2(0, height / 2 + yOffset / 2));
					cs.LineTo(new Vector2(arrowPixelSize, height / 2 + arrowPixelSize / 2 + yOffset / 2));
					cs.ArcTo(new Vector2(startAngleX + arrowPixelSize, startAngleY), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.ArcTo(new Vector2(endAngleX, startAngleY), radius, radius, 90.0f * degrees, 0.0f * degrees);
					break;
				// The right arrow narrows the body from the right, and the path ends on the
				// arrow's upper base point; Close joins it back to the first arc.
				case Tooltip.ArrowImagePosition.RightCenter:
					cs.ArcTo(new Vector2(endAngleX - arrowPixelSize, endAngleY), radius, radius, 0.0f * degrees, -90.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, endAngleY), radius, radius, 270.0f * degrees, 180.0f * degrees);
					cs.ArcTo(new Vector2(startAngleX, startAngleY), radius, radius, 180.0f * degrees, 90.0f * degrees);
					cs.ArcTo(new Vector2(endAngleX - arrowPixelSize, startAngleY), radius, radius, 90.0f * degrees, 0.0f * degrees);
					cs.LineTo(new Vector2(width - arrowPixelSize, height / 2 + arrowPixelSize / 2));
					cs.LineTo(new Vector2(width, height / 2));
					cs.LineTo(new Vector2(width - arrowPixelSize, height / 2 - arrowPixelSize / 2));
					break;
			}
			// With a null ArrowPosition no case matches, so only Close runs on an empty path.
			cs.Close();

			canvas[index].SetShape(cs);
		}
	}
}
