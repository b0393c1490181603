/*
 * Builds the path of an image file in the application's resource "images/" folder. If the file is
 * missing, it logs an error but still returns the path.
 */
using System.IO;
using Tizen.Applications;

namespace VirtualRemoteControl.TizenTV.Utils
{
    internal static class ImagePathUtility
    {
        public static string GetFilePath(string fileName)
        {
            string imagePathAndFileName = Application.Current.DirectoryInfo.Resource + "images/" + fileName;
            if (File.Exists(imagePathAndFileName) == false)
            {
                Tizen.Log.Error("VIRTUALREMOTE", imagePathAndFileName + " does not exist");
            }
            return imagePathAndFileName;
        }

    }
}
