/*
 * Exercises the multiview API through a handle from Create: results are integer codes compared
 * with ReturnValue, and values come back through out parameters. Each test destroys its handle at
 * the end. A zero handle or a null callback returns RETURN_INVALID_PARAMETER, and Destroy accepts
 * a zero handle without throwing.
 */
using System;
using Tizen.TV.Multiview;
using Tizen.TV.Multiview.MultiviewAPIEnum;
using Xunit;

namespace FrontEnd.Tests.Multiview
{
    public class MultiviewAPITests
    {
        /// <summary>
        /// ReturnValue is cast once here so that the integer results can be compared directly.
        /// </summary>
        private const int Ok = (int)ReturnValue.RETURN_OK;

        [Fact]
        public void MobileSizeIsReadBack()
        {
            IntPtr handle = MultiviewAPI.Create("com.example.app");
            Assert.NotEqual(IntPtr.Zero, handle);
            Assert.Equal(Ok, MultiviewAPI.SetConnectedMobileSize(handle, "phone", 1080, 2340));
            Assert.Equal(Ok, MultiviewAPI.GetConnectedMobileType(handle, out string type));
            Assert.Equal(Ok, MultiviewAPI.GetConnectedMobileSize(handle, out int width, out int height));
            // All three values are compared as one tuple, so a mismatch shows them together.
            Assert.Equal(("phone", 1080, 2340), (type, width, height));
            MultiviewAPI.Destroy(handle);
        }

        [Fact]
        public void ModeAndLayoutQueriesAnswer()
        {
            IntPtr handle = MultiviewAPI.Create("com.example.app");
            Assert.Equal(Ok, MultiviewAPI.GetMode(handle, out MultiviewMode mode));
            Assert.Equal(MultiviewMode.MVModeOff, mode);
            Assert.Equal(Ok, MultiviewAPI.IsLayoutPIPMode(handle, "layout", out bool pip));
            Assert.False(pip);
            // With no current layout the call returns RETURN_VALUE_IS_EMPTY rather than RETURN_OK.
            Assert.Equal((int)ReturnValue.RETURN_VALUE_IS_EMPTY, MultiviewAPI.GetCurrentLayoutId(handle, out string layout));
            MultiviewAPI.Destroy(handle);
        }

        [Fact]
        public void ChangeCallbacksAreKeptUntilRemoved()
        {
            IntPtr handle = MultiviewAPI.Create("com.example.app");
            // The callbacks are held in locals so that each remove passes the same delegate
            // instance that was added.
            MultiviewAPI.MultiviewModeChangedCallback onMode = on => { };
            MultiviewAPI.MultiviewLayoutChangedCallback onLayout = (status, current, next) => { };

            Assert.Equal(Ok, MultiviewAPI.AddModeChangedCallback(handle, onMode));
            Assert.Equal(Ok, MultiviewAPI.AddLayoutChangedCallback(handle, onLayout));
            Assert.Equal(Ok, MultiviewAPI.RemoveModeChangedCallback(handle, onMode));
            Assert.Equal(Ok, MultiviewAPI.RemoveLayoutChangedCallback(handle, onLayout));
            // Removing a callback that is already removed returns RETURN_ERROR.
            Assert.Equal((int)ReturnValue.RETURN_ERROR, MultiviewAPI.RemoveModeChangedCallback(handle, onMode));
            MultiviewAPI.Destroy(handle);
        }

        [Fact]
        public void NullCallbackAndZeroHandleAreRefused()
        {
            // A zero handle is refused before the null callback is considered.
            Assert.Equal((int)ReturnValue.RETURN_INVALID_PARAMETER, MultiviewAPI.AddModeChangedCallback(IntPtr.Zero, null));
            Assert.Equal((int)ReturnValue.RETURN_INVALID_PARAMETER, MultiviewAPI.RemoveLayoutChangedCallback(IntPtr.Zero, null));
            Assert.Equal((int)ReturnValue.RETURN_INVALID_PARAMETER, MultiviewAPI.GetMode(IntPtr.Zero, out MultiviewMode mode));
            MultiviewAPI.Destroy(IntPtr.Zero);
        }
    }
}
