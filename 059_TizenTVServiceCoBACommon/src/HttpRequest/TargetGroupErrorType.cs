/*
 * Declares two negative integer constants naming target-group error codes.
 */
namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    public class TargetGroupErrorType
    {
        public const int GPM_ERROR = -3;
        public const int TARGET_GROUP_TAG_NOT_SUPPORT = -4;
    }
}
