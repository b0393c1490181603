/*
 * Static helpers for FLUX components: turning a packed RGB number into a Color, building and
 * playing a staggered bounce-back animation across two horizontal lists, dumping the current call
 * stack, computing a centered crop area, comparing UI direction with the system setting, and
 * applying corner radius. The bounce-back path runs from PlayBounceBackMotion, which finds each
 * list's child helper, clears the animation and passes a running bounce index through one of the
 * two Configure methods for each list before playing.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using FluxLogger = Tizen.TV.FLUX.FluxLogger;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The utility class for flux components.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Only the low 24 bits are read, as 0xRRGGBB; the top byte is ignored and alpha comes from
        /// the argument. For example, 0xFF8000 gives r = 1, g = 128/255 ≈ 0.502 and b = 0.
        /// </summary>
        public static Color Hex2Color(uint hex, float a)
        {
            float r = 0;
            float g = 0;
            float b = 0;

            b = (float)((hex & 0x000000FF) >> 0) / 0xFF;
            g = (float)((hex & 0x0000FF00) >> 8) / 0xFF;
            r = (float)((hex & 0x00FF0000) >> 16) / 0xFF;

            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Nothing happens if the animation is null or already playing, or if either list has no
        /// ScrollableBase element named "List". The direction must be exactly "Left" or "Right";
        /// any other value is logged and the animation is not played.
        /// </summary>
        public static void PlayBounceBackMotion(Animation bounceBackAni, ListH list1, ListH list2, string direction)
        {
            if (bounceBackAni == null || bounceBackAni.State == Animation.States.Playing)
                return;

            ChildHelper childHelper1 = GetChildHelper(list1);
            ChildHelper childHelper2 = GetChildHelper(list2);
            if (childHelper1 == null || childHelper2 == null)
                return;

            bounceBackAni.Clear();

            if (direction == "Left")
            {
                int bounceIndex = 0;

                // The index returned for the first list is passed into the second, so the second
                // list's delays continue the stagger instead of restarting at zero.
                bounceIndex = ConfigureLeftBounceBack(bounceBackAni, childHelper1, bounceIndex);
                bounceIndex = ConfigureLeftBounceBack(bounceBackAni, childHelper2, bounceIndex);
            }
            else if (direction == "Right")
            {
                // Starts at -1 because the right-side method increments the index before it
                // computes timing, so the first moved item still gets index 0.
                int bounceIndex = -1;

                bounceIndex = ConfigureRightBounceBack(bounceBackAni, childHelper1, bounceIndex);
                bounceIndex = ConfigureRightBounceBack(bounceBackAni, childHelper2, bounceIndex);
            }
            else
            {
                FluxLogger.ErrorP("Not supported direction : %s1", direction);
                return;
            }

            bounceBackAni.Play();
        }

        private static ChildHelper GetChildHelper(ListH list)
        {
            ScrollableBase scrollableBase = list?.GetElement("List") as ScrollableBase;
            if (scrollableBase != null)
            {
                return scrollableBase.GetChildHelper();
            }

            FluxLogger.ErrorP("childHelper is null");
            return null;
        }

        /// <summary>
        /// Visits children from first to last. Each child with an ItemView moves right by 3 units
        /// over 200 ms and then back over 500 ms, after a delay of 33 ms times the current index.
        /// The index grows only after items of type TYPE_ITEM_VIEW and stops at 5, so the delay is
        /// at most 165 ms. For example, index 2 moves out from 66 to 266 ms and back from 266 to
        /// 766 ms.
        /// </summary>
        private static int ConfigureLeftBounceBack(Animation bounceBackAni, ChildHelper childHelper, int bounceIndex)
        {
            int childCount = childHelper.GetChildCount();
            for (int i = 0; i < childCount; i++)
            {
                ScrollableItem item = childHelper.GetChildAt(i);
                if (item?.ItemView != null)
                {
                    float childPosX = item.ItemView.PositionX;

                    int startTime = 33 * bounceIndex;
                    int endTime = startTime + 200;
                    bounceBackAni.AnimateTo(item.ItemView, "PositionX", childPosX + DisplayMetrics.Instance.UnitToPixel(3), startTime, endTime);

                    startTime = endTime;
                    endTime = startTime + 500;
                    bounceBackAni.AnimateTo(item.ItemView, "PositionX", childPosX, startTime, endTime);

                    if (item.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW && bounceIndex < 5)
                    {
                        bounceIndex++;
                    }
                }
            }

            return bounceIndex;
        }

        /// <summary>
        /// Mirrors the left case. It walks children from last to first, moves each one left by 3
        /// units, and increments the index before timing, so with a start of -1 the first item uses
        /// index 0.
        /// </summary>
        private static int ConfigureRightBounceBack(Animation bounceBackAni, ChildHelper childHelper, int bounceIndex)
        {
            int childCount = childHelper.GetChildCount();
            for (int i = childCount - 1; i >= 0; i--)
            {
                ScrollableItem item = childHelper.GetChildAt(i);
                if (item?.ItemView != null)
                {
                    if (item.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW && bounceIndex < 5)
                    {
                        bounceIndex++;
                    }

                    float childPosX = item.ItemView.PositionX;

                    int startTime = 33 * bounceIndex;
                    int endTime = startTime + 200;
                    bounceBackAni.AnimateTo(item.ItemView, "PositionX", childPosX - DisplayMetrics.Instance.UnitToPixel(3), startTime, endTime);

                    startTime = endTime;
                    endTime = startTime + 500;
                    bounceBackAni.AnimateTo(item.ItemView, "PositionX", childPosX, startTime, endTime);
                }
            }

            return bounceIndex;
        }

        /// <summary>
        /// Appends the stack trace and a separator line to the named file under /tmp. A null
        /// filename sends the trace to the fatal log instead. Any exception is caught and only its
        /// message is logged.
        /// </summary>
        internal static void PrintCallStack(string filename = "FLUX.BackTrace.log")
        {
            try
            {
                string stackTrace = Environment.StackTrace;

                if (filename != null)
                {
                    string filePath = "/tmp/" + filename;
                    global::System.IO.StreamWriter fileWriter = new global::System.IO.StreamWriter(filePath, true);
                    fileWriter.WriteLine(stackTrace);
                    fileWriter.WriteLine("-------------------------------------------------------");
                    fileWriter.Flush();
                    fileWriter.Dispose();
                    fileWriter = null;
                }
                else
                {
                    FluxLogger.FatalP("%s1", stackTrace);
                }
            }
            catch (Exception e)
            {
                FluxLogger.FatalP("%s1", e.Message);
            }
        }

        /// <summary>
        /// Returns the centered part of the image, as fractions (x, y, width, height), that fills
        /// the box at the box's aspect ratio. For example, a 100x100 box and a 200x100 image give
        /// an image ratio of 2 against 1, so ratio = 1, newImageWidth = 100, width fraction 0.5 and
        /// x = 0.25, which yields (0.25, 0, 0.5, 1). Zero sizes do not throw, because float
        /// division gives infinity or NaN.
        /// </summary>
        internal static RelativeVector4 CalculateCropPixelArea(float sizeWidth, float sizeHeight, float imageSizeWidth, float imageSizeHeight)
        {
            RelativeVector4 cropPixelArea;

            float boundingBoxAspectRatio = sizeWidth / sizeHeight;
            float imageAspectRatio = imageSizeWidth / imageSizeHeight;
            if (imageAspectRatio > boundingBoxAspectRatio)
            {
                // We know that image height is our limiting factor.
                // Therefore we want to crop along the image width.
                float ratio = imageSizeHeight / sizeHeight;
                float newImageWidth = sizeWidth * ratio;

                float newPixelAreaWidth = newImageWidth / imageSizeWidth;

                cropPixelArea = new RelativeVector4(0.5f * (1.0f - newPixelAreaWidth), 0.0f, newPixelAreaWidth, 1.0f);
            }
            else if (imageAspectRatio < boundingBoxAspectRatio)
            {
                // We know that image width is our limiting factor.
                // Therefore we want to crop along the image height.
                float ratio = imageSizeWidth / sizeWidth;
                float newImageHeight = sizeHeight * ratio;

                float newPixelAreaHeight = newImageHeight / imageSizeHeight;

                cropPixelArea = new RelativeVector4(0.0f, 0.5f * (1.0f - newPixelAreaHeight), 1.0f, newPixelAreaHeight);
            }
            else
            {
                // The aspect ratios are equal, so no need for cropping.
                cropPixelArea = new RelativeVector4(0.0f, 0.0f, 1.0f, 1.0f);
            }

            return cropPixelArea;
        }

        /// <summary>
        /// check whether we need to restore the original values.
        /// </summary>
        internal static bool NeedKeepOriginalSettings(UIDirection UIDirection)
        {
            // Returns true only when the argument is LTR or RTL and matches the system direction.
            // Any other value returns false.
            if ((SystemProperty.Instance.UIDirection == UIDirection.LTR && UIDirection == UIDirection.LTR)
                 || (SystemProperty.Instance.UIDirection == UIDirection.RTL && UIDirection == UIDirection.RTL))
            {
                return true;
            }

            return false;
        }

        internal static int GetUnitCornerRadiusSize(UnitCornerRadiusSizeTypes cornerRadiusUnitSize)
        {
            // Returns the enum's underlying integer value as the unit size.
            return (int)cornerRadiusUnitSize;
        }

        internal static void SetUnitCornerRadius(ComponentBase componentBase, Vector4 unitRadius)
        {
            if (componentBase == null)
                return;

            // A null component is ignored. When round corners are not supported, the radius is set
            // to zero instead of the requested value.
            componentBase.UnitCornerRadius = FeatureManager.IsSupportRoundCorner ? unitRadius : Vector4.Zero;
        }
    }
}
