/*
 * Renders scenes in a TestWindow and checks the grabbed frame's pixels for colours and positions.
 * The tests cover 2D objects of both precisions fitted into the bordered area, groups with moved
 * children, z order and labels, posted messages that expire, skyboxes from BMP and TGA files, 3D
 * objects seen by a static camera, and 2D, 3D and corner texts. The expected pixel places follow
 * from a 320x240 frame and a 90 degree view; colours are compared with TestWindow.Near and counted
 * with TestWindow.Count.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Teltatro.Tests
{
    public class DrawingTests
    {
        [Fact]
        public void TwoDObjectsOfBothPrecisionsShowInTheirColoursInsideTheBorders()
        {
            using (TestWindow T = new TestWindow())
            {
                // This circle is added straight to m_dGeoObjects2D, the double precision list,
                // rather than through AddGeoObject2D.
                GdCircle2D Green = new GdCircle2D(new JdCircle2D(new JdPoint2D(3, 0), 1), new JColor(0, 1, 0), 24);
                T.Window.m_dGeoObjects2D.Add(Green.ToGeoObject2D());
                // a scene of JdGeoObject2D alone is fitted and drawn too
                Assert.True(TestWindow.Count(T.Frame(), Color.Lime) > 1000);
                // The red unit circle at the origin goes through AddGeoObject2D into the float
                // list.
                GCircle2D Red = new GCircle2D(new JCircle2D(new JPoint2D(0, 0), 1), new JColor(1, 0, 0), 24);
                T.Window.AddGeoObject2D(Red.ToGeoObject2D());
                Bitmap Frame = T.Frame();

                // Sums and counts of the matching x coordinates give each circle's mean column.
                int RedX = 0, GreenX = 0, nRed = 0, nGreen = 0;
                for (int y = 0; y < Frame.Height; y++)
                    for (int x = 0; x < Frame.Width; x++)
                    {
                        Color C = Frame.GetPixel(x, y);
                        bool IsRed = TestWindow.Near(C, Color.Red), IsGreen = TestWindow.Near(C, Color.Lime);
                        if (!IsRed && !IsGreen) continue;
                        // the window's borders are 40 (x) and 20 (y) pixels
                        Assert.InRange(x, 39, 281);
                        Assert.InRange(y, 19, 221);
                        if (IsRed) { nRed++; RedX += x; } else { nGreen++; GreenX += x; }
                    }
                // More than 1000 pixels of each colour shows that both lists were drawn, not just
                // one.
                Assert.True(nRed > 1000 && nGreen > 1000);
                // both lists share one fit of x -1..4 into 240 pixels: the centres lie 3*48 pixels apart
                Assert.InRange(GreenX / nGreen - RedX / nRed, 140, 148);
            }
        }

        [Fact]
        public void NameOnlyGroupsDrawTheirMovedChildrenFittedWhereTheyStandNow()
        {
            using (TestWindow T = new TestWindow())
            {
                // The group is a name only, with no geometry of its own; it holds one child that
                // is moved to (100,100) after being added.
                GeoObject2D Group = new GeoObject2D("group");
                GeoObject2D Red = new GCircle2D(new JCircle2D(new JPoint2D(0, 0), 1), new JColor(1, 0, 0), 24).ToGeoObject2D();
                Group.addSubObject(Red);
                Red.Position = new JPoint2D(100, 100);
                // The group's object and world transforms run after the move, in that order, so
                // the place that is fitted and drawn is the moved one.
                Group.ObjectTransform();
                Group.WorldTransform();
                JdGeoObject2D dGroup = new JdGeoObject2D("group");
                JdGeoObject2D Green = new GdCircle2D(new JdCircle2D(new JdPoint2D(0, 0), 1), new JColor(0, 1, 0), 24).ToGeoObject2D();
                dGroup.addSubObject(Green);
                // The double group's child stands 3 units to the right of the float one, at
                // (103,100).
                Green.Position = new JdPoint2D(103, 100);
                dGroup.ObjectTransform();
                dGroup.WorldTransform();
                T.Window.AddGeoObject2D(Group);
                T.Window.m_dGeoObjects2D.Add(dGroup);
                // bounds (99,99)..(104,101), not the places before the move: both circles are 96 pixels wide
                Bitmap Frame = T.Frame();
                // Bounds 99..104 give 240/5 = 48 pixels per unit, so each 96 pixel circle covers
                // about 7200 pixels, well above the 5000 checked.
                Assert.True(TestWindow.Count(Frame, Color.Red) > 5000 && TestWindow.Count(Frame, Color.Lime) > 5000);
            }
        }

        [Fact]
        public void TwoDObjectsAreDrawnInZValueOrderAndLabelsAtTheirPoints()
        {
            using (TestWindow T = new TestWindow())
            {
                // Both circles cover the same disc, spanning 2..8; Red is expected to be drawn
                // over Blue because of its ZValue of 2, even though Blue is added later.
                GeoObject2D Red = new GCircle2D(new JCircle2D(new JPoint2D(5, 5), 3), new JColor(1, 0, 0), 16).ToGeoObject2D();
                GeoObject2D Blue = new GCircle2D(new JCircle2D(new JPoint2D(5, 5), 3), new JColor(0, 0, 1), 16).ToGeoObject2D();
                Red.ZValue = 2;
                T.Window.AddGeoObject2D(Red);
                T.Window.AddGeoObject2D(Blue);
                // bounds (0,0)..(10,10): the labelled point (0,10) stands at the window's top left (40,20)
                T.Window.AddGeoObject2D(new GPoint2D(new JPoint2D(0, 10), new JColor(1, 1, 0), true).ToGeoObject2D());
                // This second point at (10,0), together with the labelled one, sets the bounds to
                // (0,0)..(10,10).
                T.Window.AddGeoObject2D(new GPoint2D(10, 0, new JColor(0, 0, 0)).ToGeoObject2D());
                Bitmap Frame = T.Frame();
                // The window centre (160,120) maps to (5,5), the circles' common centre.
                Assert.True(TestWindow.Near(Color.Red, Frame.GetPixel(160, 120)));
                // The yellow label is looked for in a strip just right of the labelled point at
                // (40,20): x 44..104, y 5..21.
                Assert.True(TestWindow.Count(Frame.Clone(new Rectangle(44, 5, 60, 16), Frame.PixelFormat), Color.Yellow) > 10);
            }
        }

        [Fact]
        public void PostMessageShowsAtTheTopCentreUntilItsSecondsAreOver()
        {
            using (TestWindow T = new TestWindow())
            {
                // The message is posted for one second.
                T.Window.PostMessage("Hello Teltatro", 1);
                Bitmap Frame = T.Frame();
                // the message stands at x = Width/2-50 and 40 pixels below the top
                Assert.True(TestWindow.Count(Frame.Clone(new Rectangle(100, 20, 120, 30), Frame.PixelFormat), Color.Green) > 20);
                // Window messages are pumped for 1.5 seconds so that the one second time runs out
                // before the next frame.
                DateTime End = DateTime.Now.AddSeconds(1.5);
                while (DateTime.Now < End) { Application.DoEvents(); Thread.Sleep(20); }
                // Once the message has expired, no green pixel may remain.
                Assert.Equal(0, TestWindow.Count(T.Frame(), Color.Green));
            }
        }

        [Fact]
        public void ChosenSkyboxShowsItsSixImagesAroundTheCameraAndMinusOneRemovesIt()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "skybox" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Dir, "sky"));
            // Each side gets one plain colour, so the centre pixel tells which image the camera
            // faces: ft red, bk green, lf blue, rt yellow, up magenta, dn cyan.
            Color[] Colors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan };
            string[] Sides = { "ft", "bk", "lf", "rt", "up", "dn" };
            for (int i = 0; i < 6; i++)
                using (Bitmap B = new Bitmap(8, 8))
                {
                    using (Graphics G = Graphics.FromImage(B)) G.Clear(Colors[i]);
                    B.Save(Path.Combine(Dir, "sky", "box_" + Sides[i] + ".bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
                    // an uncompressed 24 bit TGA: 18 byte header, then the pixels as B, G, R
                    byte[] Tga = new byte[18 + 8 * 8 * 3];
                    // Byte 2 is image type 2, uncompressed true colour; bytes 12 and 14 are the
                    // little-endian width and height, 8 each; byte 16 is 24 bits per pixel. Every
                    // other header byte stays 0.
                    Tga[2] = 2; Tga[12] = 8; Tga[14] = 8; Tga[16] = 24;
                    for (int p = 18; p < Tga.Length; p += 3) { Tga[p] = Colors[i].B; Tga[p + 1] = Colors[i].G; Tga[p + 2] = Colors[i].R; }
                    File.WriteAllBytes(Path.Combine(Dir, "sky", "tga_" + Sides[i] + ".tga"), Tga);
                }
            // Registers the folder so that the relative names sky\box_ and sky\tga_ resolve inside
            // it.
            JSearchPaths.AddSearchDir("SkyboxTest", Dir);

            using (TestWindow T = new TestWindow())
            {
                // A box is chosen by setting Skybox to its index in the order the boxes were
                // added: 0 here, 1 for the TGA set.
                T.Window.AddSkyBox("sky\\box_", 1, 1);
                T.Window.Skybox = 0;
                // MovCam starts at (25,10,60) looking along -z: the front image
                Assert.True(TestWindow.Near(Color.Red, T.Frame().GetPixel(160, 120)));
                // Add returns the new camera's index, which is made current at once; looking from
                // the origin along +y with +z up should show the up image, magenta.
                T.Window.g_CamCur = T.Window.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 0), new JPoint(0, 1, 0), new Vector3(0, 0, 1)));
                Assert.True(TestWindow.Near(Color.Magenta, T.Frame().GetPixel(160, 120)));
                // Looking along +x with y up should show the rt image, yellow.
                T.Window.g_CamCur = T.Window.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 0), new JPoint(1, 0, 0), new Vector3(0, 1, 0)));
                Assert.True(TestWindow.Near(Color.Yellow, T.Frame().GetPixel(160, 120)));

                // -1 turns the skybox off, which leaves the black background.
                T.Window.Skybox = -1;
                Assert.True(TestWindow.Near(Color.Black, T.Frame().GetPixel(160, 120)));
                // The TGA set was added second, so it has index 1, and the same +x camera should
                // see its yellow side.
                T.Window.AddSkyBox("sky\\tga_", 1, 1);
                T.Window.Skybox = 1;
                Assert.True(TestWindow.Near(Color.Yellow, T.Frame().GetPixel(160, 120)));
            }
        }
    
        [Fact]
        public void BoxSphereAndPolygonAreDrawnInTheirColoursWhereTheCameraSeesThem()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                // The camera at z=50 looks at the origin; every object lies around the z=0 plane,
                // spread along x or y.
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 50), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                // The box spans x -19..-11, centred at x -15: 36 pixels left of centre, at pixel
                // 124.
                GBox Box = new GBox(new JBox(new JPoint(-19, -4, -4), new JPoint(-11, 4, 4), JMatrix44.Translation3D(new Vector3(0, 0, 0))), new JColor(1, 0, 0));
                W.AddGeoObject3D(Box.ToGeoObject3D(), XuWorldObjectType.FixedObject);
                // The sphere of radius 4 at the origin should cover the centre pixel.
                W.AddGeoObject3D(new GSphere(new JSphere(new JPoint(0, 0, 0), 4), 12, new JColor(0, 1, 0), new JColor(0, 1, 0)).ToGeoObject3D(), XuWorldObjectType.MoveObject);
                JPolygon Square = new JPolygon(new JPoint[] { new JPoint(11, -4, 0), new JPoint(19, -4, 0), new JPoint(19, 4, 0), new JPoint(11, 4, 0) });
                // Under the name Square, the blue square at x 11..19 is expected to be added; its
                // centre at x 15 falls at pixel 196.
                W.ReplaceGeoObject3D("Square", new GPolygon("Square", Square, new JColor(0, 0, 1)).ToGeoObject3D(), XuWorldObjectType.FixedObjectWithSubObjects);
                // Pixel (160,149) lies 29 pixels below centre, which is about 12 units at 2.4
                // pixels per unit, so it is checked at the ring's centre (0,-12).
                JdGeoObject3D Ring = new GdCircle(new JdCircle(new JdPoint(0, -12, 0), 3, new dVector3(0, 0, 1)), new JColor(1, 1, 0), 24).TodGeoObject3D();
                W.ReplaceJdGeoObject3D("Ring", Ring, XuWorldObjectType.FixedObject);
                Bitmap Frame = T.Frame();
                // at distance 50 the 90 degree view spans 100 units over 240 pixels: x=15 lies 36 pixels off centre
                Assert.True(TestWindow.Near(Color.Red, Frame.GetPixel(124, 120)));
                Assert.True(TestWindow.Near(Color.Lime, Frame.GetPixel(160, 120)));
                Assert.True(TestWindow.Near(Color.Blue, Frame.GetPixel(196, 120)));
                Assert.True(TestWindow.Near(Color.Yellow, Frame.GetPixel(160, 149)));
                // Pixel 142 is at x -7.5, between the sphere's edge at -4 and the box's edge at
                // -11, so nothing should cover it.
                Assert.True(TestWindow.Near(Color.Black, Frame.GetPixel(142, 120)));
            }
        }

        [Fact]
        public void TextsShowInTwoDAndThreeDAndTheCornerTextsOnlyWithShowText()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 50), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                // The 3D text stands at the world origin, which the camera sees at the window
                // centre, so its glyphs are looked for in the box starting at (160,100).
                W.g_TextObjects3D.Add(new JText("3D", new JPoint(0, 0, 0), Color.Yellow, JTEXT_FONTS.GLUT_BITMAP_HELVETICA_18));
                // The corner text is set but is expected to stay hidden while g_ShowText is false,
                // so the first frame must show no white in the corner.
                W.g_TextObjects2D[W.TextLU].Text = "corner";
                Bitmap Frame = T.Frame();
                Rectangle Centre = new Rectangle(160, 100, 30, 25), Corner = new Rectangle(5, 5, 80, 25);
                Assert.True(TestWindow.Count(Frame.Clone(Centre, Frame.PixelFormat), Color.Yellow) > 10);
                Assert.Equal(0, TestWindow.Count(Frame.Clone(Corner, Frame.PixelFormat), Color.White));
                W.g_ShowText = true;
                Frame = T.Frame();
                // TextLU stands at (10, Height-20), y up: at the top left
                Assert.True(TestWindow.Count(Frame.Clone(Corner, Frame.PixelFormat), Color.White) > 10);
            }
        }
    }
}
