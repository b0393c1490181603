using System;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The programme rating lock for content tiles: a rated content is locked while the rating lock setting
    /// (BoolKey.RatingLock) is on; the handlers registered hear each change of that setting. No file shows how a rating
    /// compares with the lock's levels.
    /// </summary>
    public class RatingLockInfo : IConfigBoolListener
    {
        public delegate void RatingSettingChanged();

        private event RatingSettingChanged ratingChanged;

        private RatingLockInfo()
        {
            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.RatingLock, this);
        }

        public void RegisterRatingChanged(RatingSettingChanged handler)
        {
            ratingChanged += handler;
        }

        public void UnregisterRatingChanged(RatingSettingChanged handler)
        {
            ratingChanged -= handler;
        }

        public bool IsContentRatingLocked(string rating)
        {
            if (string.IsNullOrEmpty(rating))
            {
                return false;
            }
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.RatingLock, out bool locked);
            return locked;
        }

        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            ratingChanged?.Invoke();
        }
    }
}
