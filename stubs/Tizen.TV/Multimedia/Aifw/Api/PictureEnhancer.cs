// Stand-in for the TV's AI picture enhancer (Tizen.TV.Multimedia.Aifw.Api.PictureEnhancer): no model runs here, so
// an enhanced file is the source file copied as it is.
using System;
using System.IO;

namespace Tizen.TV.Multimedia.Aifw.Api
{
    public class PictureEnhancer
    {
        private bool ready = false;

        public void Init(PictureEnhancerType type)
        {
            ready = true;
        }

        public void Deinit()
        {
            ready = false;
        }

        public void RunFile(string sourceFile, string targetFile)
        {
            if (!ready)
            {
                throw new InvalidOperationException("PictureEnhancer is not initialized");
            }
            File.Copy(sourceFile, targetFile, true);
        }
    }
}
