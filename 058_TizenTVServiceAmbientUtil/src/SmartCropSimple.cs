/*
 * Crops an image shown in a NUI ImageView to the region the photo analysis service picks. The
 * image is loaded synchronously so its natural pixel size is known. Analysis then runs on that one
 * URL with a target rectangle the size of the view. The pixel rectangle it returns is turned into
 * the fractions that PixelArea takes.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.PhotoAnalysis;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// Smart Crop for image earned from Cloud using Photo Analysis api
    /// </summary>
    public static class SmartCropSimple
    {
        /// <summary>
        /// Smart Crop for ImageView Component for Signage
        /// </summary>
        /// <param name="iv"></param>
        /// <param name="url"></param>
        public static void SmartCrop(this ImageView iv, string url)
        {
            // Set before ResourceUrl so the image loads when the URL is assigned and NaturalSize2D
            // below reflects it.
            iv.SynchronousLoading = true;
            iv.ResourceUrl = url;
            int nHeight = iv.NaturalSize2D.Height;
            int nWidth = iv.NaturalSize2D.Width;
            int viewHeight = iv.Size2D.Height;
            int viewWidth = iv.Size2D.Width;
            Log.Error(DEFINE.COMMON.LOG_TAG, "url:"+url+" H:"+viewHeight.ToString() + " W:"+viewWidth.ToString() + 
                " nH:"+ nHeight.ToString() + " nW:"+nWidth.ToString());
            string[] urllist = { url };
            PhotoRect[] cropinfo = { new PhotoRect() {
                                                        Height = viewHeight,
                                                        Width = viewWidth,
                                                        Sx = 0,
                                                        Sy = 0 } 
                };
            TypeResultInfo resultInfo = default(TypeResultInfo);
            PhotoAnalysis.PhotoAnalysis.Init();
            // Analysis runs for one image, so the result arrays are read at index 0.
            PhotoAnalysis.PhotoAnalysis.Run(urllist, cropinfo, ref resultInfo, 1);
            Log.Error(DEFINE.COMMON.LOG_TAG, "x : " + resultInfo.Sx[0].ToString() + " y : " + resultInfo.Sy[0].ToString() + " h : " + resultInfo.Height[0].ToString() + " w : " + resultInfo.Width[0].ToString());
            
            // Pixel values become fractions of the natural size; for example, Sx 500 and Width
            // 2000 on a 4000-pixel-wide image give X 0.125 and width 0.5.
            float cropAreaX = (float)resultInfo.Sx[0] / (float)iv.NaturalSize2D.Width;
            float cropAreaY = (float)resultInfo.Sy[0] / (float)iv.NaturalSize2D.Height;
            float cropAreaWidth = (float)resultInfo.Width[0] / (float)iv.NaturalSize2D.Width;
            float cropAreaHeight = (float)resultInfo.Height[0] / (float)iv.NaturalSize2D.Height;

            iv.PixelArea = new RelativeVector4(cropAreaX, cropAreaY, cropAreaWidth, cropAreaHeight);
        }
    }
}
