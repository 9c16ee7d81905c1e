// Stand-in for the Google Play Games plugin's native layer that
// src/GooglePlayGames/Native/PInvoke/GetCaptureCapabilitiesResponse.cs builds on:
// GooglePlayGames.Native.PInvoke (BaseReferenceHolder, NativeVideoCapabilities) and
// GooglePlayGames.Native.Cwrapper (CommonErrorStatus, VideoManager). There is no native
// library here: the holders keep the pointer they are given, and VideoManager answers for a
// capture-capabilities response that has nothing behind it (an internal error, no capabilities).
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.PInvoke
{
    //-------------------------------------------------------
    internal abstract class BaseReferenceHolder : IDisposable
    {
        private HandleRef m_SelfPointer;
        private bool m_IsDisposed = false;
        //-------------------------------------------------------
        internal BaseReferenceHolder(IntPtr pointer)
        {
            m_SelfPointer = new HandleRef(this, pointer);
        }
        //-------------------------------------------------------
        protected abstract void CallDispose(HandleRef selfPointer);
        //-------------------------------------------------------
        internal HandleRef SelfPtr()
        {
            return m_SelfPointer;
        }
        //-------------------------------------------------------
        public void Dispose()
        {
            if (m_IsDisposed)
                return;

            CallDispose(m_SelfPointer);
            m_IsDisposed = true;
        }
    }

    //-------------------------------------------------------
    internal class NativeVideoCapabilities : BaseReferenceHolder
    {
        //-------------------------------------------------------
        internal NativeVideoCapabilities(IntPtr selfPointer)
            : base(selfPointer)
        {
        }
        //-------------------------------------------------------
        protected override void CallDispose(HandleRef selfPointer)
        {
        }
        //-------------------------------------------------------
        internal static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            if (pointer.Equals(IntPtr.Zero))
                return null;

            return new NativeVideoCapabilities(pointer);
        }
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    //-------------------------------------------------------
    internal static class CommonErrorStatus
    {
        internal enum ResponseStatus
        {
            ERROR_INTERNAL = -2
        }
    }

    //-------------------------------------------------------
    internal static class VideoManager
    {
        //-------------------------------------------------------
        internal static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
        }
        //-------------------------------------------------------
        internal static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            // This stub ignores self and always gives ERROR_INTERNAL. The real call reads the
            // status of the native response.
            return CommonErrorStatus.ResponseStatus.ERROR_INTERNAL;
        }
        //-------------------------------------------------------
        internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            // This stub always gives IntPtr.Zero, so NativeVideoCapabilities.FromPointer turns the
            // result into null. The real call returns the native capabilities when the request
            // succeeded.
            return IntPtr.Zero;
        }
    }
}
