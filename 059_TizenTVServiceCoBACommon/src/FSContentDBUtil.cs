using Tizen.TV.Service.ContentService;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// System Content Wrapper Class
    /// </summary>
    public class FSContentDBUtil : Singleton<FSContentDBUtil>
    {
        /// <summary>
        /// 사용자가 download 받았거나 사용한 application들의 비디오 미리보기 데이터를 받아오는 api
        /// </summary>
        public string GetPreviewMetadata(string packageName)
        {
            // Every ContentDBAPI call goes through one lock, so gets and sets on this instance
            // never overlap.
            lock (autolock)
            {
                return ContentDBAPI.GetPreviewMetadata(packageName);// Get metadata of the specified application publish
            }
        }

        /// <summary>
        /// 사용자가 download 받았거나 사용한 application들의 비디오 미리보기 데이터를 저장하는 api
        /// </summary>
        public bool SetPreviewMetadata(string jsonStr, string packageName)
        {
            lock (autolock)
            {
                return ContentDBAPI.SetPreviewMetadata(jsonStr, packageName);// Update metadata of the specified application publish
            }
        }

        private object autolock = new object();
    }
}
