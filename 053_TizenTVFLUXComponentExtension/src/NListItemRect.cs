/*
 * Holds one list item's rectangle in pixels twice over: as the X, Y, Width and Height properties,
 * and as three snapshots named curr, sour and dest that carry position and size for motion. Each
 * initializing path ends in InitRect, which writes the properties and then copies the same values
 * into all three snapshots, so the item starts at rest. Sizes given in units go through
 * DisplayMetrics.UnitToPixel, and the unit values are kept so DoScaleFactorChanged can recompute
 * pixels later. The scaled getters enlarge the rect by ItemFocusScale around its center.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component.Extension
{
	internal class NListItemRect
	{
		public float ItemFocusScale { get; set; } = 1.0f;

		public float X { get; set; } = 0;
		public float Y { get; set; } = 0;
		public float Width { get; set; } = 0;
		public float Height { get; set; } = 0;

		public int UnitWidth { get; set; } = 0;
		public int UnitHeight { get; set; } = 0;

        public float Opacity { get; set; } = 1.0f;

        public struct SRect
		{
			public float X;
			public float Y;
			public float Width;
			public float Height;
			public float Scale;
		}
		public	SRect curr;
		public	SRect dest;
		public	SRect sour;

		public const float OriginalScaleValue = 1.0f;

		/// <summary>
		/// All three snapshots start at the origin with zero size and scale 1.0.
		/// </summary>
		internal NListItemRect()
		{
			curr.Scale = sour.Scale = dest.Scale = OriginalScaleValue;
			curr.X = curr.Y = curr.Width = curr.Height = 0;
			sour.X = sour.Y = sour.Width = sour.Height = 0;
			dest.X = dest.Y = dest.Width = dest.Height = 0;
		}

		/// <summary>
		/// Any argument left null keeps the current property value, so SetChanges(null, null, 200,
		/// 80) resizes the item without moving it; the result then goes into all three snapshots.
		/// </summary>
		public void SetChanges(float? x = null, float? y = null, float? w = null, float? h = null)
		{
			float vx = x ?? X;
			float vy = y ?? Y;
			float vw = w ?? Width;
			float vh = h ?? Height;

			InitRect(vx, vy, vw, vh);
		}

		public void InitRect(float x, float y, float w, float h)
		{
			Set(x, y, w, h);
			SetAnimation(x, y, w, h);
		}

		/// <summary>
		/// Diff(x)의 변경(이동)은 현재 값에도 적용해준다.
		/// </summary>
		public void ApplyDiff(float diffX, float diffY)
		{
			// The same X shift goes into the properties and into curr, sour and dest alike, so a
			// running motion keeps its start, current and end points in the same relation to each
			// other.
			Set(X + diffX, Y, Width, Height);
			curr.X += diffX;
			sour.X += diffX;
			dest.X += diffX;
		}

		private void Set(float x, float y, float w, float h)
		{
			X = x;
			Y = y;
			Width = w;
			Height = h;
		}

		private void SetAnimation(float x, float y, float w, float h)
		{
			dest.X = sour.X = curr.X = x;
			dest.Y = sour.Y = curr.Y = y;
			dest.Width = sour.Width = curr.Width = w;
			dest.Height = sour.Height = curr.Height = h;
		}

		public void SetUnitWH(int unitW, int unitH)
		{
			UnitWidth = unitW;
			UnitHeight = unitH;

			float pixelW = DisplayMetrics.Instance.UnitToPixel(UnitWidth);
			float pixelH = DisplayMetrics.Instance.UnitToPixel(UnitHeight);

			SetChanges(null, null, pixelW, pixelH);
		}

		public void InitRectWithUnitWH(float x, float y, int unitW, int unitH)
		{
			UnitWidth = unitW;
			UnitHeight = unitH;

			float pixelW = DisplayMetrics.Instance.UnitToPixel(UnitWidth);
			float pixelH = DisplayMetrics.Instance.UnitToPixel(UnitHeight);

			InitRect(x, y, pixelW, pixelH);
		}

		/// <summary>
		/// Recomputes the pixel size from the stored unit sizes after a display scale change, keeps
		/// X and Y, and resets the snapshots to match.
		/// </summary>
		public void DoScaleFactorChanged()
		{
			Width = DisplayMetrics.Instance.UnitToPixel(UnitWidth);
			Height = DisplayMetrics.Instance.UnitToPixel(UnitHeight);

			SetChanges(null, null, Width, Height);
		}

		public override String ToString()
		{
			return $"ORI[{X},{Y},{Width},{Height}] " +
				$"CURR[{curr.X},{curr.Y},{curr.Width},{curr.Height}] " +
				$"DEST[{dest.X},{dest.Y},{dest.Width},{dest.Height}] ";
		}

		/// <summary>
		/// Writes the center of dest into vector and sets Z to zero. bChanged is only ever set to
		/// true here and never cleared, so a caller can pass one flag through many items. Example:
		/// dest (10, 20, 100, 40) gives (60, 40).
		/// </summary>
		public void DestCenter(ref Vector3 vector, ref bool bChanged)
		{
			float x = dest.X + (dest.Width / 2.0f);
			float y = dest.Y + (dest.Height / 2.0f);

			if (vector.X != x || vector.Y != y)
			{
				bChanged = true;
			}

			vector.X = x;
			vector.Y = y;
			vector.Z = 0.0f;
		}

		/// <summary>
		/// Moves left by half the growth from focus scaling: Width 100 with ItemFocusScale 1.2
		/// gives ScaledWidth 120, so ScaledX is dest.X minus 10, truncated to int.
		/// </summary>
		public int ScaledX
		{
			get => (int)(dest.X - ((ScaledWidth - Width) / 2.0f));
		}

		public int ScaledY
		{
			get => (int)(Y - ((ScaledHeight - Height) / 2.0f));
		}

		public float ScaledWidth
		{
			get => Width * ItemFocusScale;
		}

		public int ScaledDestX
		{
			get => (int)(dest.X - ((ScaledDestWidth - dest.Width) / 2));
		}

		public float ScaledDestWidth
		{
			get => dest.Width * ItemFocusScale;
		}

		public float ScaledHeight
		{
			get => Height * ItemFocusScale;
		}

		public int Right
		{
			get => (int)(X + Width);
		}

		public int Left
		{
			get => (int)X;
		}

		public int Top
		{
			get => (int)Y;
		}

		public int Bottom
		{
			get => (int)(Y + Height);
		}

		public int ScaledRight
		{
			get => (int)(dest.X - ((ScaledDestWidth - Width) / 2) + ScaledDestWidth);
		}
	}
}
