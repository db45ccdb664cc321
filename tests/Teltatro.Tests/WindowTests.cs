/*
 * Drives TeltatroGLWindow on a real GL context: every constructor that takes a window, the run
 * loops, the Mode switch and lighting. AssertDraws checks that the window's GL setup reached its
 * own context, clears to blue, renders, and reads back the centre pixel. It then disposes the
 * window and checks that no context is current. The other tests use TestWindow to render frames
 * and count pixels near a colour.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Teltatro.Tests
{
    public class WindowTests
    {
        static void AssertDraws(TeltatroGLWindow Win, int Width, int Height)
        {
            // InitGL's setup reached this window's own context
            int[] Hint = new int[1];
            Gl.glGetIntegerv(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Hint);
            // A perspective hint of GL_NICEST shows that the window's setup ran on the context now
            // current.
            Assert.Equal(Gl.GL_NICEST, Hint[0]);
            Win.ClearColor = new JColor(0, 0, 1);
            Win.Render();
            Bitmap Frame = Win.GetFramebufferAsBitmap();
            // Near allows a difference of up to 39 per channel.
            Assert.True(TestWindow.Near(Color.Blue, Frame.GetPixel(Width / 2, Height / 2)));
            Win.Dispose();
            // After Dispose no context is current, so glGetString returns null.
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
                // The form is shown and its messages pumped before any window is built on it.
                F.Show();
                Application.DoEvents();
                // Each AssertDraws disposes its window, so the same form can take a new one.
                AssertDraws(new TeltatroGLWindow(F, F, false, false), 200, 150);
                AssertDraws(new TeltatroGLWindow(F.Handle, 200, 150, false, false), 200, 150);
                UserControl U = new UserControl();
                U.Dock = DockStyle.Fill;
                F.Controls.Add(U);
                Application.DoEvents();
                // The control's size is read after the docking has been applied by DoEvents.
                AssertDraws(new TeltatroGLWindow(U, U, false, false), U.Width, U.Height);
            }
        }
    
        [Fact]
        public void RunVariantsDrawFramesUntilEscOrStop()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                int Frames = 0;
                TeltatroGLWindow.MoveCB EscAfterThree = dTime =>
                {
                    // Esc is held down from the third callback on.
                    W.KeysInput.m_Keys[(int)Keys.Escape] = ++Frames >= 3;
                };
                foreach (Action<TeltatroGLWindow.MoveCB> Run in new Action<TeltatroGLWindow.MoveCB>[] { W.Run, W.Run2, W.RunWithPhysix, W.Run2WithPhysix })
                {
                    Frames = 0;
                    Run(EscAfterThree);
                    // the frame that sees Esc is still finished
                    Assert.Equal(4, Frames);
                    // Esc is released so the next variant does not stop at once.
                    W.KeysInput.m_Keys[(int)Keys.Escape] = false;
                }
                // a frame gap over a second counts whole
                W.CalcTime();
                Thread.Sleep(1100);
                W.CalcTime();
                // dTime is in milliseconds, and a sleep of 1100 ms must be reported whole.
                Assert.InRange(W.dTime, 1100, 2000);

                W.KeysInput.m_Keys[(int)Keys.Escape] = true;
                // With Esc already down, these calls must return rather than loop forever.
                W.Run();
                W.RunWithPhysix();

                W.KeysInput.m_Keys[(int)Keys.Escape] = false;
                Frames = 0;
                W.Run(dTime => { if (++Frames == 3) W.Stop(); }, 100);
                DateTime End = DateTime.Now.AddSeconds(2);
                while (DateTime.Now < End) Application.DoEvents();
                // Messages are pumped for two seconds after Run returns, and Frames staying at 3
                // shows that no callback came after Stop.
                Assert.Equal(3, Frames);
            }
        }

        [Fact]
        public void ModeDrawsBothPassesOnlyTwoDOrOnlyThreeD()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                // The camera sits at z = 30 looking at the origin, with y up.
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 30), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                GBox Box = new GBox(new JBox(new JPoint(-20, -20, -1), new JPoint(20, 20, 1), JMatrix44.Translation3D(new Vector3(0, 0, 0))), new JColor(1, 0, 0));
                W.AddGeoObject3D(Box.ToGeoObject3D(), XuWorldObjectType.FixedObject);
                W.AddGeoObject2D(new GCircle2D(new JCircle2D(new JPoint2D(0, 0), 1), new JColor(0, 1, 0), 16).ToGeoObject2D());
                // Mode 1 draws both passes, Mode 2 only the green 2D circle and Mode 3 only the
                // red 3D box.
                foreach (int Mode in new[] { 1, 2, 3 })
                {
                    W.Mode = Mode;
                    Bitmap Frame = T.Frame();
                    Assert.Equal(Mode != 2, TestWindow.Count(Frame, Color.Red) > 100);
                    Assert.Equal(Mode != 3, TestWindow.Count(Frame, Color.Lime) > 100);
                }
            }
        }

        [Fact]
        public void LightLightsOnlyTheThreeDPassAndColourMaterialSetBeforeTheFirstFrameHolds()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 30), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                W.AddGeoObject3D(new GBox(new JBox(new JPoint(-5, -5, -1), new JPoint(5, 5, 1), JMatrix44.Translation3D(new Vector3(0, 0, 0))), new JColor(1, 0, 0)).ToGeoObject3D(), XuWorldObjectType.FixedObject);
                W.AddGeoObject2D(new GCircle2D(new JCircle2D(new JPoint2D(1, 1), 1), new JColor(0, 1, 0), 16).ToGeoObject2D());
                W.AddGeoObject2D(new GPoint2D(10, 10, new JColor(0, 0, 0)).ToGeoObject2D());
                W.Lights.Add(new JLightSource());
                // before the first frame: the context is current from the constructor on
                W.EnableColorMaterial();
                // The wait lets the buffered key pass before F6 turns the light on.
                Thread.Sleep(250);
                T.Press(Keys.F6);
                Color Lit = T.Frame().GetPixel(160, 120);
                // The lit box keeps its red hue at the centre of the 320×240 frame.
                Assert.True(Lit.R > 100 && Lit.G < 60, Lit.ToString());
                // without colour material lit objects are grey; the 2D pass is unlit and keeps its green
                W.DisableColorMaterial();
                // The unlit 2D pass still draws its green circle.
                Assert.True(TestWindow.Count(T.Frame(), Color.Lime) > 100);
                // only 3D, so no 2D pass turns the light off: F6 again draws the box unlit, in its red
                W.Mode = 3;
                T.Frame();
                Thread.Sleep(250);
                T.Press(Keys.F6);
                Assert.True(TestWindow.Near(Color.Red, T.Frame().GetPixel(160, 120)));
            }
        }
    }
}
