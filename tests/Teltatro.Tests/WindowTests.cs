using System;
using System.Drawing;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Teltatro.Tests
{
    public class WindowTests
    {
        static void AssertDraws(TeltatroGLWindow Win, int Width, int Height)
        {
            Win.ClearColor = new JColor(0, 0, 1);
            Win.Render();
            Bitmap Frame = Win.GetFramebufferAsBitmap();
            Assert.True(TestWindow.Near(Color.Blue, Frame.GetPixel(Width / 2, Height / 2)));
            Win.Dispose();
            Assert.Null(Gl.glGetString(Gl.GL_VERSION));
        }

        [Fact]
        public void EachConstructorWithAWindowRendersAndDisposeFreesItsContext()
        {
            using (TestWindow Own = new TestWindow())
                AssertDraws(Own.Window, 320, 240);

            using (Form F = new Form())
            {
                F.ClientSize = new Size(200, 150);
                F.Show();
                Application.DoEvents();
                AssertDraws(new TeltatroGLWindow(F, F, false, false), 200, 150);
                AssertDraws(new TeltatroGLWindow(F.Handle, 200, 150, false, false), 200, 150);
                UserControl U = new UserControl();
                U.Dock = DockStyle.Fill;
                F.Controls.Add(U);
                Application.DoEvents();
                AssertDraws(new TeltatroGLWindow(U, U, false, false), U.Width, U.Height);
            }
        }
    }
}
