// Stand-in for Tao.Platform.Windows, written for this project: the Gdi, User and Wgl members that
// TeltatroGLWindow calls to get an OpenGL context for a window. Debian's package of it calls
// gdi32, user32 and opengl32's wgl functions, which a Linux host does not have; here the same
// calls hand on to GLX in the machine's libGL and libX11. Under Mono a Windows Forms handle is the
// X window id, so a "device context" is that window id, the pixel format is the window's own visual
// and the rendering context is a GLX context made on that visual.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tao.Platform.Windows
{
    internal static class Glx
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct XVisualInfo
        {
            public IntPtr visual;
            public IntPtr visualid;
            public int screen;
            public int depth;
            public int c_class;
            public IntPtr red_mask, green_mask, blue_mask;
            public int colormap_size;
            public int bits_per_rgb;
        }

        [DllImport("libX11.so.6")] internal static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] internal static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);
        [DllImport("libX11.so.6")] internal static extern IntPtr XVisualIDFromVisual(IntPtr visual);
        [DllImport("libX11.so.6")] internal static extern IntPtr XGetVisualInfo(IntPtr display, IntPtr mask, ref XVisualInfo template, out int count);
        [DllImport("libX11.so.6")] internal static extern int XSync(IntPtr display, bool discard);
        [DllImport("libGL.so.1")] internal static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);
        [DllImport("libGL.so.1")] internal static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
        [DllImport("libGL.so.1")] internal static extern void glXDestroyContext(IntPtr display, IntPtr context);
        [DllImport("libGL.so.1")] internal static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
        [DllImport("libGL.so.1")] internal static extern IntPtr glXGetCurrentContext();

        private static IntPtr display = IntPtr.Zero;

        /// <summary>One connection to the X server for all windows, opened on first use.</summary>
        internal static IntPtr Display
        {
            get
            {
                if (display == IntPtr.Zero) display = XOpenDisplay(IntPtr.Zero);
                return display;
            }
        }

        /// <summary>The visual of each window whose pixel format was set, by window id.</summary>
        internal static readonly Dictionary<IntPtr, IntPtr> Visuals = new Dictionary<IntPtr, IntPtr>();
    }

    public static class User
    {
        public static IntPtr GetDC(IntPtr windowHandle)
        {
            return Glx.Display == IntPtr.Zero ? IntPtr.Zero : windowHandle;
        }

        public static int ReleaseDC(IntPtr windowHandle, IntPtr deviceContext)
        {
            Glx.Visuals.Remove(deviceContext);
            return 1;
        }
    }

    public static class Gdi
    {
        public const int PFD_DOUBLEBUFFER = 0x00000001;
        public const int PFD_DRAW_TO_WINDOW = 0x00000004;
        public const int PFD_SUPPORT_OPENGL = 0x00000020;
        public const byte PFD_TYPE_RGBA = 0;
        public const sbyte PFD_MAIN_PLANE = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct PIXELFORMATDESCRIPTOR
        {
            public short nSize;
            public short nVersion;
            public int dwFlags;
            public byte iPixelType;
            public byte cColorBits;
            public byte cRedBits;
            public byte cRedShift;
            public byte cGreenBits;
            public byte cGreenShift;
            public byte cBlueBits;
            public byte cBlueShift;
            public byte cAlphaBits;
            public byte cAlphaShift;
            public byte cAccumBits;
            public byte cAccumRedBits;
            public byte cAccumGreenBits;
            public byte cAccumBlueBits;
            public byte cAccumAlphaBits;
            public byte cDepthBits;
            public byte cStencilBits;
            public byte cAuxBuffers;
            public sbyte iLayerType;
            public byte bReserved;
            public int dwLayerMask;
            public int dwVisibleMask;
            public int dwDamageMask;
        }

        /// <summary>Gives 1, the window's own visual, for a window that OpenGL can draw to; else 0.</summary>
        public static int ChoosePixelFormat(IntPtr deviceContext, ref PIXELFORMATDESCRIPTOR pfd)
        {
            if ((pfd.dwFlags & PFD_SUPPORT_OPENGL) == 0) return 0;
            return WindowVisual(deviceContext) == IntPtr.Zero ? 0 : 1;
        }

        public static bool SetPixelFormat(IntPtr deviceContext, int pixelFormat, ref PIXELFORMATDESCRIPTOR pfd)
        {
            if (pixelFormat != 1) return false;
            IntPtr visualInfo = WindowVisual(deviceContext);
            if (visualInfo == IntPtr.Zero) return false;
            Glx.Visuals[deviceContext] = visualInfo;
            return true;
        }

        public static bool SwapBuffers(IntPtr deviceContext)
        {
            Glx.glXSwapBuffers(Glx.Display, deviceContext);
            return true;
        }

        private static IntPtr WindowVisual(IntPtr window)
        {
            IntPtr attributes = Marshal.AllocHGlobal(512);
            try
            {
                Glx.XSync(Glx.Display, false);
                if (Glx.XGetWindowAttributes(Glx.Display, window, attributes) == 0) return IntPtr.Zero;
                // XWindowAttributes starts with six ints (x, y, width, height, border_width, depth),
                // then the Visual pointer.
                IntPtr visual = Marshal.ReadIntPtr(attributes, 6 * sizeof(int));
                Glx.XVisualInfo template = new Glx.XVisualInfo();
                template.visualid = Glx.XVisualIDFromVisual(visual);
                int count;
                // VisualIDMask
                return Glx.XGetVisualInfo(Glx.Display, new IntPtr(1), ref template, out count);
            }
            finally
            {
                Marshal.FreeHGlobal(attributes);
            }
        }
    }

    public static class Wgl
    {
        public static IntPtr wglCreateContext(IntPtr deviceContext)
        {
            IntPtr visualInfo;
            if (!Glx.Visuals.TryGetValue(deviceContext, out visualInfo)) return IntPtr.Zero;
            return Glx.glXCreateContext(Glx.Display, visualInfo, IntPtr.Zero, true);
        }

        public static bool wglMakeCurrent(IntPtr deviceContext, IntPtr renderingContext)
        {
            if (renderingContext == IntPtr.Zero) return Glx.glXMakeCurrent(Glx.Display, IntPtr.Zero, IntPtr.Zero);
            return Glx.glXMakeCurrent(Glx.Display, deviceContext, renderingContext);
        }

        public static bool wglDeleteContext(IntPtr renderingContext)
        {
            if (renderingContext == IntPtr.Zero) return false;
            if (Glx.glXGetCurrentContext() == renderingContext)
                Glx.glXMakeCurrent(Glx.Display, IntPtr.Zero, IntPtr.Zero);
            Glx.glXDestroyContext(Glx.Display, renderingContext);
            return true;
        }
    }
}
