/*
 * Calls the photo analysis entry points with sample paths and checks what they write back. The
 * crop run fills eight width slots, the first matching the 640×360 template. Auto layout places
 * the two counted photos of the fifteen paths, the second ending at the 1920 screen width. Each of
 * the three transfer calls returns 0.
 */
using System.Linq;
using Tizen.TV.Service.PhotoAnalysis;
using Xunit;

namespace FrontEnd.Tests.Photo
{
    public class PhotoAnalysisTests
    {
        [Fact]
        public void CropResultComesBackParsed()
        {
            PhotoRect[] template = { new PhotoRect() { Sx = 0, Sy = 0, Width = 640, Height = 360 } };
            TypeResultInfo result = default(TypeResultInfo);
            PhotoAnalysis.Init();
            // The result is passed by ref, so Run fills its arrays; Init is called first.
            PhotoAnalysis.Run(new[] { "/tmp/photo.jpg" }, template, ref result, 1);
            Assert.Equal(8, result.Width.Length);
            Assert.Equal(640, result.Width[0]);
            Assert.Equal(360, result.Height[0]);
        }

        [Fact]
        public void AutoLayoutPlacesEveryPhoto()
        {
            var input = new InputImageList()
            {
                Cnt = 2,
                Path = Enumerable.Range(0, 15).Select(i => new ImagePath() { Str = "/tmp/photo" + i + ".jpg" }).ToArray(),
                ScreenWidth = 1920,
                ScreenHeight = 1080,
            };
            // The result arrays are allocated at 15 to match the input's path array before
            // AutoLayout writes into them.
            var result = new ResultLayout() { Path = new ImagePath[15], Pos = new ImagePos[15] };
            AutoLayout.Run(ref input, 0, ref result);
            Assert.Equal(2, result.Cnt);
            Assert.Equal("/tmp/photo1.jpg", result.Path[1].Str);
            Assert.Equal(1920f, result.Pos[1].EndX);
        }

        [Fact]
        public void TransfersReachTheirLibraries()
        {
            var info = new ImageInfo() { input_path = "/tmp/in.jpg", output_path = "/tmp/out.jpg", face_size = 1 };
            Assert.Equal(0, CartoonTransfer.CartoonTransferRun2(ref info, CartoonTransferType.CARTOON_TRANSFER_ALL, "p", "b", "sp", "sb"));
            Assert.Equal(0, StyleTransfer.style_transfer_run("/tmp/in.jpg", "/tmp/out.jpg", "/tmp/model", 1));
            Assert.Equal(0, ColorTransfer.setInputImage("/tmp/in.jpg"));
        }
    }
}
