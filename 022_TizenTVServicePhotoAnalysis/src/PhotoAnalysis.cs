using System;
using System.IO;
using Tizen.TV.Service.PhotoAnalysis.Interop;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.PhotoAnalysis
{
    /// <summary>
    /// Gate called first by every public entry point in this file, so no native call runs unless
    /// the platform privilege check passes.
    /// </summary>
    static internal class PrivilegeChecker
    {
        static string smackLabel;
        static string uid;
        static string clientSession = "";
        static string privilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Runs once on first use; if it throws, the type initializer fails and every later call
        /// surfaces a TypeInitializationException instead of retrying.
        /// </summary>
        static PrivilegeChecker()
        {
            // Cynara must be initialized before any check; a non-zero result means the checker
            // cannot answer, so access is refused outright.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new UnauthorizedAccessException("Unable to Check Access, Try later");
            }
            // The process's own security label is read once and reused as the client identity for
            // every check.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
        }

        public static void CheckSecurityAccess()
        {
            try
            {
                // Checks this process's own label and user against the privilege, with an empty
                // client session.
                int response = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege);
                // Any answer other than allowed, including errors, is treated as a denial.
                if (response != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    // The exception message carries the privilege string so callers can see which
                    // privilege was missing.
                    throw new MethodAccessException(privilege);
                }
            }
            catch (ObjectDisposedException ex)
            {
                throw ex;
            }
        }
    }

    ///<summary>
    ///<para>static Class to Contain supporting the Logic of Photo Analysis</para>
    ///</summary>
    public static class PhotoAnalysis
    {
        static string smackLabel;
        static string uid;
        static string clientSession = "";
        static string privilege = "http://tizen.org/privilege/internal/default/platform";

        ///<summary>
        ///<para>static method to Init of Photo Analysis feature.</para>
        ///<para> </para>
        ///</summary>
        public static void Init()
        {
            // Each wrapper checks the privilege before touching the native library, so a denied
            // caller never reaches native code.
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.PhotoAnalysisApi.Init();
        }

        ///<summary>
        ///<para>static method to Run of Photo Analysis feature.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="in_imageList">Image File List</param>
        ///<param name="in_photoTemplate">Photo Rect Info</param>
        ///<param name="crop_list">Type Result Info</param>
        ///<param name="cnt">Template Count</param>
        public static void Run(string[] in_imageList, PhotoRect[] in_photoTemplate, ref TypeResultInfo crop_list, int cnt)
        {
            PrivilegeChecker.CheckSecurityAccess();
            // The arrays and count are passed straight through; cnt must agree with the arrays
            // supplied, and results come back in crop_list.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.PhotoAnalysisApi.Run(in_imageList, in_photoTemplate, ref crop_list, cnt);
        }

    }

    ///<summary>
    ///<para>static Class to Contain supporting the Logic of AutoLayout</para>
    ///</summary>
    public static class AutoLayout
    {
        ///<summary>
        ///<para>static method to Run of Auto Layout feature.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="in_imageList">Input Image List</param>
        ///<param name="is_shuffle">is_shuffle</param>
        ///<param name="out_result">ResultLayout</param>
        public static void Run(ref InputImageList in_imageList, int is_shuffle, ref ResultLayout out_result)
        {
            PrivilegeChecker.CheckSecurityAccess();
            // Both structs are passed by reference; the native side fills out_result in place.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.AutoLayoutApi.Run(ref in_imageList, is_shuffle, ref out_result);
        }
    }

    ///<summary>
    ///<para>static Class to Contain supporting the Logic of Style Transfer</para>
    ///</summary>
    public static class StyleTransfer
    {
        ///<summary>
        ///<para>static method to run the Style Transfer Algorithm.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="input">input</param>
        ///<param name="output">output</param>
        ///<param name="modelPath">Model Path</param>
        ///<param name="style">Style</param>
        public static int style_transfer_run(string input, string output, string modelPath, int style)
        {
            PrivilegeChecker.CheckSecurityAccess();
            // The native return code is handed back unchanged for the caller to interpret.
            return Tizen.TV.Service.PhotoAnalysis.Interop.Interop.StyleTransferApi.style_transfer_run(input, output, modelPath, style);
        }
    }

    ///<summary>
    ///<para>static Class to Contain supporting the Logic of Color Transfer</para>
    ///</summary>
    public static class ColorTransfer
    {
        ///<summary>
        ///<para>func loadModel</para>
        ///<para> </para>
        ///</summary>
        ///<param name="bin">bin</param>
        ///<param name="proto">proto</param>
        public static void loadModel(string bin, string proto)
        {
            PrivilegeChecker.CheckSecurityAccess();
            // Thin wrapper: every ColorTransfer method checks the privilege and then forwards its
            // arguments unchanged to the same-named native function.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.loadModel(bin, proto);
        }
        ///<summary>
        ///<para>func generateOutput</para>
        ///<para> </para>
        ///</summary>
        ///<param name="inputPath">inputPath</param>
        ///<param name="outputPath">outputPath</param>
        public static void generateOutput(string inputPath, string[] outputPath)
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.generateOutput(inputPath, outputPath);
        }
        ///<summary>
        ///<para>func color_init</para>
        ///<para> </para>
        ///</summary>
        public static void color_init()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.color_init();
        }
        ///<summary>
        ///<para>func color_finish</para>
        ///<para> </para>
        ///</summary>
        public static void color_finish()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.color_finish();
        }
        ///<summary>
        ///<para>func setInputImage</para>
        ///<para> </para>
        ///</summary>
        ///<param name="inputPath">inputPath</param>
        public static int setInputImage(string inputPath)
        {
            PrivilegeChecker.CheckSecurityAccess();
            return Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.setInputImage(inputPath);
        }
        ///<summary>
        ///<para>func finishInputImage</para>
        ///<para> </para>
        ///</summary>
        public static void finishInputImage()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.finishInputImage();
        }
        ///<summary>
        ///<para>func getSpecificOutput</para>
        ///<para> </para>
        ///</summary>
        ///<param name="bin">bin</param>
        ///<param name="outputPath">outputPath</param>
        public static void getSpecificOutput(string bin, string outputPath)
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.getSpecificOutput(bin, outputPath);
        }
        ///<summary>
        ///<para>func stopTransfer</para>
        ///<para> </para>
        ///</summary>
        public static void stopTransfer()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ColorTransferApi.stopTransfer();
        }
    }


    ///<summary>
    ///<para>static Class to Cartoon Transfer</para>
    ///</summary>
    public static class CartoonTransfer
    {
        ///<summary>
        ///<para>static method CartoonTransferRun.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="imgSrcPath">imgSrcPath</param>
        ///<param name="imgCartoonPath">imgCartoonPath</param>
        ///<param name="cartoonType">cartoonType</param>
        ///<param name="faceSize">faceSize</param>
        ///<param name="cartoonParamPath">cartoonParamPath</param>
        ///<param name="cartoonBinPath">cartoonBinPath</param>
        ///<param name="segParamPath">segParamPath</param>
        ///<param name="segBinPath">segBinPath</param>
        public static int CartoonTransferRun(string imgSrcPath, string imgCartoonPath, CartoonTransferType cartoonType, int faceSize, string cartoonParamPath, string cartoonBinPath, string segParamPath, string segBinPath)
        {
            PrivilegeChecker.CheckSecurityAccess();
            return Tizen.TV.Service.PhotoAnalysis.Interop.Interop.CartoonTransferApi.CartoonTransferRun(imgSrcPath, imgCartoonPath, cartoonType, faceSize, cartoonParamPath, cartoonBinPath, segParamPath, segBinPath);
        }
        ///<summary>
        ///<para>static method CartoonTransferRun2.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="imageInfo">ImageInfo</param>
        ///<param name="cartoonType">cartoonType</param>
        ///<param name="cartoonParamPath">cartoonParamPath</param>
        ///<param name="cartoonBinPath">cartoonBinPath</param>
        ///<param name="segParamPath">segParamPath</param>
        ///<param name="segBinPath">segBinPath</param>
        public static int CartoonTransferRun2(ref ImageInfo imageInfo, CartoonTransferType cartoonType, string cartoonParamPath, string cartoonBinPath, string segParamPath, string segBinPath)
        {
            PrivilegeChecker.CheckSecurityAccess();
            return Tizen.TV.Service.PhotoAnalysis.Interop.Interop.CartoonTransferApi.CartoonTransferRun2(ref imageInfo, cartoonType, cartoonParamPath, cartoonBinPath, segParamPath, segBinPath);
        }
        ///<summary>
        ///<para>static method CartoonTransferStop.</para>
        ///<para> </para>
        ///</summary>
        public static void CartoonTransferStop()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.CartoonTransferApi.CartoonTransferStop();
        }
        ///<summary>
        ///<para>static method CartoonTransferClearCache.</para>
        ///<para> </para>
        ///</summary>
        public static void CartoonTransferClearCache()
        {
            PrivilegeChecker.CheckSecurityAccess();
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.CartoonTransferApi.CartoonTransferClearCache();
        }
    }

    ///<summary>
    ///<para>static Class to Contain supporting the Logic of Object Segment</para>
    ///</summary>
    public static class ObjectSegment
    {
        ///<summary>
        ///<para>static method InitSegment.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="bin">bin</param>
        ///<param name="proto">proto</param>
        public static void InitSegment(string bin, string proto)
        {
            PrivilegeChecker.CheckSecurityAccess();
            string cartoonParamPath = "/opt/usr/apps/photo-analysis/cartoon_transfer/models/cartoon_g3.param";
            string cartoonBinPath = "/opt/usr/apps/photo-analysis/cartoon_transfer/models/cartoon_g3.bin";
            string segParamPath = "/opt/usr/apps/photo-analysis/cartoon_transfer/models/seg_noaspp_sim.param";
            string segBinPath = "/opt/usr/apps/photo-analysis/cartoon_transfer/models/seg_noaspp_sim.bin";
            // Model paths, the ALL type and face size 1 are fixed here; only bin and proto come
            // from the caller, and they are passed as the source and output image path arguments.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ObjectSegmentApi.InitSegment(bin, proto, CartoonTransferType.CARTOON_TRANSFER_ALL, 1, cartoonParamPath, cartoonBinPath, segParamPath, segBinPath);
        }
        ///<summary>
        ///<para>static method RunSegment.</para>
        ///<para> </para>
        ///</summary>
        ///<param name="inputPath">inputPath</param>
        ///<param name="outputPath">outputPath</param>
        ///<param name="type">Type</param>
        public static void RunSegment(string inputPath, string outputPath, int type)
        {
            PrivilegeChecker.CheckSecurityAccess();
            // The inputPath, outputPath and type arguments are not forwarded; the native call
            // takes no arguments.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ObjectSegmentApi.RunSegment();
        }
        ///<summary>
        ///<para>static method DeInitSegment.</para>
        ///<para> </para>
        ///</summary>
        public static void DeInitSegment()
        {
            PrivilegeChecker.CheckSecurityAccess();
            // The native call takes no arguments, so this method has no per-call state to pass.
            Tizen.TV.Service.PhotoAnalysis.Interop.Interop.ObjectSegmentApi.DeInitSegment();
        }
    }
}
