/*
 * Drives a live TeltatroGLWindow and checks the results in its fields and in the OpenGL state read
 * back through Tao.OpenGl. The paths covered are keys, lights, materials, fog, projection,
 * screenshots, textures, render passes, capabilities and mouse clicks. Key tests press keys on the
 * TestWindow and sleep between presses, because the standard keys are buffered and a repeat within
 * the buffer time is dropped. Many checks query GL directly after Render or after a setter, which
 * needs the window's context to be current on the test thread. Image files go to the temp folder
 * under GUID names.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Teltatro.Tests
{
    public class StateTests
    {
        static string Message(TeltatroGLWindow W)
        {
            // The text of the 2D text object at index TextMessage, where the key handlers write
            // their status.
            return W.g_TextObjects2D[W.TextMessage].Text;
        }

        [Fact]
        public void FunctionKeysToggleTextLightFogFieldOfViewAndSkyboxFollowing()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                W.Render();
                // Waits past the key buffer before the first press, so that F5 is taken.
                Thread.Sleep(250);
                T.Press(Keys.F5);
                Assert.True(W.g_ShowText);
                Assert.Equal("TextLables: On", Message(W));
                T.Press(Keys.F6);
                Assert.True(W.g_LightEnabled);
                // F9 leaves the field of view at 80 and F10 then at 90, a 10-degree step between
                // them.
                T.Press(Keys.F9);
                Assert.Equal(80, W.g_FOV);
                T.Press(Keys.F10);
                Assert.Equal(90, W.g_FOV);
                // buffered: a second F5 within 200 ms is not taken
                T.Press(Keys.F5);
                Assert.True(W.g_ShowText);

                // F7 cycles through On, Off and Random; the sleep after each press keeps the next
                // press outside the buffer.
                foreach (string Expected in new[] { "Fog: On", "Fog: Off", "Fog: Random" })
                {
                    T.Press(Keys.F7);
                    Assert.Equal(Expected, Message(W));
                    // GL fog is on for both On and Random and off only for Off.
                    Assert.Equal(Expected != "Fog: Off", Gl.glIsEnabled(Gl.GL_FOG));
                    Thread.Sleep(250);
                }

                // The floor and the Skybox setting come before F11, which turns skybox following
                // on.
                W.AddFloor(Path.GetFullPath(CreateImage(Color.Gray)), 1, 1);
                W.Skybox = 0;
                T.Press(Keys.F11);
                Assert.Equal("AutoMoveSkybox: On", Message(W));
                JPoint Camera = ((JCamera)W.g_Cameras[0]).Origin;
                // With following on, the first world vertex of the skybox's first sub object sits
                // at the camera origin plus (-2500,0,2500).
                Assert.Equal(Camera, W.GetGeoObject3D("Skybox", XuWorldObjectType.FixedObject).getSubObject(0).getWVertexPosition(0) - new Vector3(-2500, 0, 2500));

                string Shot = Path.GetFullPath("Screenshot.jpg");
                // Deleting first means File.Exists proves that F8 wrote a new file; File.Delete
                // does not throw when the file is missing.
                File.Delete(Shot);
                W.Render();
                // F8 is buffered for a second since the window was made
                Thread.Sleep(300);
                T.Press(Keys.F8);
                Assert.True(File.Exists(Shot));
            }
        }

        static string CreateImage(Color C)
        {
            // A new GUID in the name keeps each call's file apart from the others.
            string File = Path.Combine(Path.GetTempPath(), "teltatro" + Guid.NewGuid().ToString("N") + ".bmp");
            using (Bitmap B = new Bitmap(4, 4))
            {
                // Fills the whole 4 by 4 bitmap with one colour before saving it as BMP.
                using (Graphics G = Graphics.FromImage(B)) G.Clear(C);
                B.Save(File, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            return File;
        }

        [Fact]
        public void KeysCanBeChangedDisabledAndSetBack()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                Thread.Sleep(250);
                // With the standard keys off, F5 no longer toggles the text.
                W.DisableStdKeys();
                T.Press(Keys.F5);
                Assert.False(W.g_ShowText);
                // SetKeys takes eleven keys by position; only the fifth is set, to X, and the next
                // press shows that this slot is the text toggle.
                W.SetKeys(Keys.None, Keys.None, Keys.None, Keys.None, Keys.X, Keys.None, Keys.None, Keys.None, Keys.None, Keys.None, Keys.None);
                T.Press(Keys.X);
                Assert.True(W.g_ShowText);
                W.SetStdKeys();
                // After SetStdKeys, F5 works again and turns the text back off.
                T.Press(Keys.F5);
                Assert.False(W.g_ShowText);
                Assert.False(W.KeysInput.KeyIsDown(Keys.F5));
                Assert.False(W.KeysInput.KeyIsDownBuffered(Keys.None));
            }
        }

        [Fact]
        public void LightsMaterialsAndFogSetTheirGLState()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                JLightSource Spot = new JLightSource();
                Spot.CutOffAngle = 30;
                Spot.vDirection = new Vector3(0, -1, 0);
                // The default light is GL_LIGHT0 and the spot GL_LIGHT1, following their order in
                // Lights.
                W.Lights.Add(new JLightSource());
                W.Lights.Add(Spot);
                W.EnableLight();
                // the 2D pass is drawn unlit: only the 3D pass leaves lighting on
                W.Mode = 3;
                W.Render();
                float[] Value = new float[4];
                Assert.True(Gl.glIsEnabled(Gl.GL_LIGHTING));
                Assert.True(Gl.glIsEnabled(Gl.GL_LIGHT1));
                Gl.glGetLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, Value);
                // The default light's ambient reads back as grey 0.5 with alpha 1.
                Assert.Equal(new float[] { 0.5f, 0.5f, 0.5f, 1f }, Value);
                Gl.glGetLightfv(Gl.GL_LIGHT1, Gl.GL_SPOT_CUTOFF, Value);
                // The spot's CutOffAngle reaches GL in degrees.
                Assert.Equal(30, Value[0]);
                W.DisableLight();
                // DisableLight also switches off the individual light.
                Assert.False(Gl.glIsEnabled(Gl.GL_LIGHT1));
                W.EnableColorMaterial();
                Assert.True(Gl.glIsEnabled(Gl.GL_COLOR_MATERIAL));
                W.DisableColorMaterial();
                Assert.False(Gl.glIsEnabled(Gl.GL_COLOR_MATERIAL));

                JMaterial Ruby = JMaterial.Ruby();
                Ruby.Set();
                Gl.glGetMaterialfv(Gl.GL_FRONT, Gl.GL_DIFFUSE, Value);
                // The cast of Ruby's DiffuseColor to a float array must equal the front diffuse
                // material GL reads back.
                Assert.Equal((float[])Ruby.DiffuseColor, Value);
                Ruby.UseVertexColors = true;
                Ruby.Set();
                // With UseVertexColors set, Set enables GL_COLOR_MATERIAL.
                Assert.True(Gl.glIsEnabled(Gl.GL_COLOR_MATERIAL));

                // Each SetFog call sets the GL fog mode from its FogType and stores the end
                // distance of 900, but fog is switched on only by EnableFog.
                W.SetFog(new JColor(1, 0, 0), 5, 900, FogType.Exp2);
                int[] Mode = new int[1];
                Gl.glGetIntegerv(Gl.GL_FOG_MODE, Mode);
                Assert.Equal(Gl.GL_EXP2, Mode[0]);
                W.SetFog(new JColor(1, 0, 0), 5, 900, FogType.Linear);
                Gl.glGetIntegerv(Gl.GL_FOG_MODE, Mode);
                Assert.Equal(Gl.GL_LINEAR, Mode[0]);
                Gl.glGetFloatv(Gl.GL_FOG_END, Value);
                Assert.Equal(900, Value[0]);
                W.EnableFog();
                Assert.True(Gl.glIsEnabled(Gl.GL_FOG));
                W.DisableFog();
                Assert.False(Gl.glIsEnabled(Gl.GL_FOG));
            }
        }

        [Fact]
        public void ProjectionFollowsFieldOfViewOrthogonalPlanesAndResize()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                W.Mode = 3;
                float[] M = new float[16];
                W.g_FOV = 60;
                W.Render();
                Gl.glGetFloatv(Gl.GL_PROJECTION_MATRIX, M);
                // M[5] of a perspective matrix is 1/tan(fov/2), so 60 degrees gives 1/tan(30
                // degrees), about 1.732.
                Assert.Equal(1 / Math.Tan(Math.PI / 6), M[5], 3);

                W.EnableOrthogonalProjection(-10, 10, 10, -10);
                W.Render();
                // the 20x20 square is widened to the window's aspect
                Assert.Equal(-10 * W.g_Width / (float)W.g_Height, W.OrthogonalLeftClippingPlane, 3);
                Assert.Equal(10, W.OrthogonalUpClippingPlane, 3);
                Gl.glGetFloatv(Gl.GL_PROJECTION_MATRIX, M);
                // M[5] of an orthographic matrix is 2/(top - bottom) = 2/20 = 0.1, so the vertical
                // planes stay at plus and minus 10 while x is widened.
                Assert.Equal(0.1f, M[5], 3);
                W.DisableOrthogonalProjection();
                W.Render();
                Gl.glGetFloatv(Gl.GL_PROJECTION_MATRIX, M);
                // A perspective matrix has M[15] = 0 and an orthographic one has 1, so the zero
                // shows that perspective is back.
                Assert.Equal(0, M[15]);

                T.Form.ClientSize = new Size(200, 100);
                // Pumping messages after the resize delivers it, and the window updates g_Width
                // and g_Height.
                Application.DoEvents();
                Assert.Equal(200, W.g_Width);
                Assert.Equal(100, W.g_Height);
            }
        }

        [Fact]
        public void FrameCaptureSavesAndReturnsTheShownFrame()
        {
            using (TestWindow T = new TestWindow())
            {
                T.Window.ClearColor = new JColor(1, 0, 0);
                Bitmap Frame = T.Frame();
                Assert.Equal(new Size(T.Window.g_Width, T.Window.g_Height), Frame.Size);
                string File = Path.Combine(Path.GetTempPath(), "shot" + Guid.NewGuid().ToString("N") + ".jpg");
                // JPEG is lossy, so the saved pixel is compared with Near rather than with exact
                // red.
                T.Window.TakeScreenShot(File);
                using (Bitmap Saved = new Bitmap(File))
                    Assert.True(TestWindow.Near(Color.Red, Saved.GetPixel(160, 120)));
            }
        }

        [Fact]
        public void TextureManagerLoadsOneImagePerFileAndBindsAndFreesItsTexture()
        {
            using (TestWindow T = new TestWindow())
            {
                T.Window.Render();
                string File = CreateImage(Color.Blue);
                JImage Image = JTextureManager.GetJImage(File);
                // A second request for the same file returns the same JImage instance.
                Assert.Same(Image, JTextureManager.GetJImage(File));
                Assert.Equal(new Size(4, 4), Image.Bitmap.Size);
                JTextureManager.setTexture(Image);
                int[] Bound = new int[1];
                Gl.glGetIntegerv(Gl.GL_TEXTURE_BINDING_2D, Bound);
                // The texture bound by setTexture is a name GL knows; after ReleaseTexture deletes
                // it, glIsTexture reports false.
                Assert.True(Gl.glIsTexture(Bound[0]));
                JTextureManager.ReleaseTexture(Image);
                Assert.False(Gl.glIsTexture(Bound[0]));

                JImage Other = new JImage(CreateImage(Color.Red), TextureAdaptMode.KEEP_ASPECT_RATIO_AND_RESIZE, false);
                JTextureManager.LoadTexture(Other);
                JTextureManager.setTexture(Other);
                Gl.glGetIntegerv(Gl.GL_TEXTURE_BINDING_2D, Bound);
                // ReleaseAllTextures also deletes the other image's texture.
                JTextureManager.ReleaseAllTextures();
                Assert.False(Gl.glIsTexture(Bound[0]));

                // The same 4 by 4 image is used on all six faces.
                JTextureManager.LoadSkybox(new JImage[] { Image, Image, Image, Image, Image, Image });
                Assert.True(Gl.glIsEnabled(Gl.GL_TEXTURE_CUBE_MAP_ARB));
                // all six faces are in the one bound cube map
                Gl.glGetTexLevelParameteriv(Gl.GL_TEXTURE_CUBE_MAP_POSITIVE_X_ARB, 0, Gl.GL_TEXTURE_WIDTH, Bound);
                // A width of 4 on the +X face matches the image.
                Assert.Equal(4, Bound[0]);
                JTextureManager.EnabledMultiTexture();
                Assert.True(JTextureManager.IsMultiTextureEnable());
            }
        }

        [Fact]
        public void TexturedQuadShowsItsImageUprightAlsoInNoneModeAfterReleaseAllTextures()
        {
            string File = Path.Combine(Path.GetTempPath(), "teltatro" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap B = new Bitmap(4, 4))
            {
                // The top two rows of the image are red and the bottom two blue.
                using (Graphics G = Graphics.FromImage(B)) { G.Clear(Color.Blue); G.FillRectangle(Brushes.Red, 0, 0, 4, 2); }
                B.Save(File);
            }
            using (TestWindow T = new TestWindow())
            {
                // A camera 30 units out on z, looking at the origin with y up.
                T.Window.g_CamCur = T.Window.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 30), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                JColor W = new JColor(1, 1, 1);
                // Texture coordinate (0,0) is at the lower left corner and (0,1) at the upper
                // left.
                JVertex[] Quad = { new JVertex(new JPoint(-10, -10, 0), W, new JPoint2D(0, 0)), new JVertex(new JPoint(10, -10, 0), W, new JPoint2D(1, 0)),
                    new JVertex(new JPoint(10, 10, 0), W, new JPoint2D(1, 1)), new JVertex(new JPoint(-10, 10, 0), W, new JPoint2D(0, 1)) };
                GeoObject3D Textured = new GPolygon("Quad", Quad, null, new JImage(File)).ToGeoObject3D();
                T.Window.AddGeoObject3D(Textured, XuWorldObjectType.FixedObject);
                // the quad spans y 80..160 of the frame, its upper half the image's red half
                Assert.True(TestWindow.Near(Color.Red, T.Frame().GetPixel(160, 90)));
                // The red half must still be on top after switching to a NONE-mode texture and
                // releasing every texture.
                Textured.Texture = new JImage(File, TextureAdaptMode.NONE, false);
                JTextureManager.ReleaseAllTextures();
                Assert.True(TestWindow.Near(Color.Red, T.Frame().GetPixel(160, 90)));
            }
        }

        [Fact]
        public void RenderPassesAreDrawnAfterTheSceneWithTheirStates()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 30), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                // A green 10-unit cube at the origin, drawn only by the pass.
                GBox Box = new GBox(new JBox(new JPoint(-5, -5, -5), new JPoint(5, 5, 5), JMatrix44.Translation3D(new Vector3(0, 0, 0))), new JColor(0, 1, 0));
                RenderPass Pass = new RenderPass();
                Pass.ObjectList.Add(Box.ToGeoObject3D());
                W.RenderPasses.Add(Pass);
                // The pass is drawn after the scene, so the cube's green fills the centre pixel.
                Assert.True(TestWindow.Near(Color.Lime, T.Frame().GetPixel(160, 120)));

                Pass.RenderStates.ActivateWriteToScencil();
                // While the pass writes to the stencil, the centre pixel reads black.
                Assert.True(TestWindow.Near(Color.Black, T.Frame().GetPixel(160, 120)));
                bool[] Mask = new bool[4];
                Pass.RenderStates.SetRenderStates();
                Gl.glGetBooleanv(Gl.GL_COLOR_WRITEMASK, Mask);
                // All four channels of the colour write mask are false in the stencil-writing
                // state.
                Assert.Equal(new bool[4], Mask);
                // StencilReady switches the stencil test to GL_EQUAL, so the pass draws where the
                // stencil holds the reference value, and green shows again.
                Pass.RenderStates.StencilReady();
                Pass.RenderStates.SetRenderStates();
                int[] Func = new int[1];
                Gl.glGetIntegerv(Gl.GL_STENCIL_FUNC, Func);
                Assert.Equal(Gl.GL_EQUAL, Func[0]);
                Assert.True(TestWindow.Near(Color.Lime, T.Frame().GetPixel(160, 120)));
                // the next frame's write pass writes into the stencil again
                Pass.RenderStates.ActivateWriteToScencil();
                Pass.RenderStates.SetRenderStates();
                Gl.glGetIntegerv(Gl.GL_STENCIL_PASS_DEPTH_PASS, Func);
                // When writing again, the stencil is replaced where both the stencil and depth
                // tests pass.
                Assert.Equal(Gl.GL_REPLACE, Func[0]);
            }
        }

        [Fact]
        public void CapabilitiesReportTheContextsLimits()
        {
            using (TestWindow T = new TestWindow())
            {
                T.Window.Render();
                // These are the minimums OpenGL guarantees: a texture size of at least 64 and at
                // least 8 lights.
                Assert.True(OpenGLCapabilities.GetMaxTextureSize() >= 64);
                Assert.True(OpenGLCapabilities.GetMaxLights() >= 8);
                // The test context is expected to have no stereo buffer.
                Assert.False(OpenGLCapabilities.GetStereoBufferAvailable());
                // The report contains the queried size after "MaxTextureSize: ".
                Assert.Contains("MaxTextureSize: " + OpenGLCapabilities.GetMaxTextureSize(), OpenGLCapabilities.GetReport());
                Assert.Contains("GL_ARB_multitexture", OpenGLCapabilities.GetExtentions());
            }
        }

        [Fact]
        public void AClickRaisesFMouseClickedWithItsValues()
        {
            using (TestWindow T = new TestWindow())
            {
                FMouseEvent Got = null;
                T.Window.FMouseClicked += (Sender, E) => Got = E;
                // OnMouseClick is protected, so it is invoked through reflection on the form to
                // simulate a right click at (12,34) without real input.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(T.Form, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 12, 34, 0) });
                Assert.Equal(MouseButtons.Right, Got.Button);
                Assert.Equal(12, Got.ScreenX);
                Assert.Equal(34, Got.ScreenY);
            }
        }
    }
}
