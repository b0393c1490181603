/*
 * Reads the current picture mode from the Avoc library and maps it to a localized display name.
 * The enum overload calls AvocGetPictureMode for the current save type inside a CheckDeadlock
 * scope and succeeds only when the call returns AVOC_ERROR_NONE. The string overload chains that
 * overload with GetPictureMode, which folds many source-specific enum variants into one text each.
 * Each public method runs the privilege checker first. On any failure the text is the Unknown
 * resource and the result is false.
 */
using System;
using Tizen.TV.System.Avoc;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.System.Avoc.Avocd;
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// Holds only static methods.
    /// </summary>
    public sealed class Picture
    {
        public static bool GetCurrentPictureMode(out AvocPictureModee pictureModeType)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // The using block disposes the CheckDeadlock object on every return path, including
            // the exception path.
            using (CheckDeadlock ck = new CheckDeadlock("GetCurrentPictureMode"))
            {
                // Preset so the out value is assigned before any return, including the catch.
                // After a nonzero return code it holds whatever AvocGetPictureMode wrote.
                pictureModeType = AvocPictureModee.AVOC_PICTURE_MODE_NONE;

                try
                {
                    int ret = AvocGetPictureMode(out pictureModeType, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                    FSLogger.DebugC("AvocGetPictureMode return: %d1 /pictureMode: %s1", ret, FSLogger.GetEnumName(pictureModeType));
                    if (ret != (int)AvocError.AVOC_ERROR_NONE)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
                return true;
            }
        }

        public static bool GetCurrentPictureMode(out string pictureModeText)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            AvocPictureModee pictureModeType;
            // When reading the mode fails, the text is set to Unknown directly and GetPictureMode
            // is not reached.
            if (false == GetCurrentPictureMode(out pictureModeType))
            {
                pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Unknown);
                return false;
            }
            return GetPictureMode(pictureModeType, out pictureModeText);
        }

        public static bool GetPictureMode(AvocPictureModee pictureModeType, out string pictureModeText)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("pictureModeType: %s1", FSLogger.GetEnumName(pictureModeType));
            // Variants of one mode for different inputs share a text; for example,
            // MOVIE_ALL_VDIN_HDMI and MOVIE_ALL_VDIN_DTV both give Movie and return true.
            switch (pictureModeType)
            {
                case AvocPictureModee.AVOC_PICTURE_MODE_DYNAMIC_ALL:
                case AvocPictureModee.AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_HDMI:
                case AvocPictureModee.AVOC_PICTURE_MODE_DYNAMIC_ALL_RGB_INTERLACE:
                case AvocPictureModee.AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_DTV:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Dynamic);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_DTV:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_HDMI:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_RGB_INTERLACE:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_PC:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_RGB_PROGRESSIVE:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_CVBS:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Standard);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_NATURAL_ALL:
                case AvocPictureModee.AVOC_PICTURE_MODE_NATURAL_ALL_VDIN_DTV:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Natural);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_MOVIE_ALL:
                case AvocPictureModee.AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_DTV:
                case AvocPictureModee.AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_HDMI:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Movie);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL:
                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL_VDIN_HDMI:
                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL_PC:
                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL_RGB_PROGRESSIVE:
                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL_LOCAL_RGB:
                case AvocPictureModee.AVOC_PICTURE_MODE_GAME_ALL_ANDROID:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Game);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_DTV:
                case AvocPictureModee.AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_HDMI:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.HdrPlus);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_DTV:
                case AvocPictureModee.AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_HDMI:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.FilmMaker);
                    return true;

                case AvocPictureModee.AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_DTV:
                case AvocPictureModee.AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_HDMI:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Intelligent);
                    return true;

                // The two retail modes each have their own text rather than sharing one.
                case AvocPictureModee.AVOC_PICTURE_MODE_RETAIL_BRIGHT:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.RetailBright);
                    return true;
                case AvocPictureModee.AVOC_PICTURE_MODE_RETAIL_DARK:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.RetailDark);
                    return true;

                // SEAMLESS and STANDARD_NOT_2D produce the Eco text together with ECO_ALL, not the
                // Standard text.
                case AvocPictureModee.AVOC_PICTURE_MODE_SEAMLESS:
                case AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_NOT_2D:
                case AvocPictureModee.AVOC_PICTURE_MODE_ECO_ALL:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Eco);
                    return true;
            }

            // Any value not listed, including AVOC_PICTURE_MODE_NONE from a failed read, gives
            // Unknown and false.
            pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Unknown);
            return false;
        }
    }
}
