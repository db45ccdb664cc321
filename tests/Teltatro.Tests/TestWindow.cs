using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Tao.Platform.Windows;

namespace Teltatro.Tests
{
    /// <summary>
    /// The real TeltatroGLWindow with its own Form on the X display (Xvfb in .ci/run); Frame draws
    /// one frame and reads it back.
    /// </summary>
    sealed class TestWindow : IDisposable
    {
        public readonly TeltatroGLWindow Window;
        private readonly string Name = "Test" + Guid.NewGuid().ToString("N");

        public TestWindow(int Width = 320, int Height = 240)
        {
            Window = new TeltatroGLWindow(Width, Height, Name, null, false, false);
            Application.DoEvents();
            // Mono's X11 form reaches its size on the X server only in DoEvents, after the window made its
            // context current at the form's first size; a swap makes Mesa read the window's size anew.
            Gdi.SwapBuffers((IntPtr)typeof(TeltatroGLWindow).GetField("g_hDC", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window));
        }

        /// <summary>The window's own Form.</summary>
        public Form Form
        {
            get
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Text == Name) return f;
                return null;
            }
        }

        /// <summary>Presses the key for one Move() of the window; keys buffered for Time ms need a wait first.</summary>
        public void Press(Keys Key)
        {
            Window.KeysInput.m_Keys[(int)Key] = true;
            Window.Move();
            Window.KeysInput.m_Keys[(int)Key] = false;
        }

        public Bitmap Frame()
        {
            Window.Render();
            return Window.GetFramebufferAsBitmap();
        }

        /// <summary>The number of pixels close to the colour.</summary>
        public static int Count(Bitmap Bmp, Color C)
        {
            int n = 0;
            for (int y = 0; y < Bmp.Height; y++)
                for (int x = 0; x < Bmp.Width; x++)
                    if (Near(Bmp.GetPixel(x, y), C)) n++;
            return n;
        }

        public static bool Near(Color A, Color B)
        {
            return Math.Abs(A.R - B.R) < 40 && Math.Abs(A.G - B.G) < 40 && Math.Abs(A.B - B.B) < 40;
        }

        public void Dispose()
        {
            Window.Dispose();
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                if (f.Text == Name) f.Close();
        }
    }
}
