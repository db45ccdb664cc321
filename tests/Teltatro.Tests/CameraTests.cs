/*
 * Tests the cameras in a live TestWindow. Each test sets the window's key array and frame time
 * directly, then reads camera properties. MovCamera, ZoomCam, StaticCamera, the two object cameras
 * and AutoCam are checked against distances and angles that follow from g_dTime = 100 or 500. Near
 * allows an error of 0.01 because the results come from float trigonometry. The last test presses
 * F1 and F2 through the window, then reads the current camera index and the posted message.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Teltatro.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Passes when Actual lies within 0.01 of Expected in either direction.
        /// </summary>
        static void Near(float Expected, float Actual)
        {
            Assert.InRange(Actual, Expected - 0.01f, Expected + 0.01f);
        }

        /// <summary>
        /// Returns the unit vector from the camera's origin to its look-at point.
        /// </summary>
        static Vector3 Look(JCamera C)
        {
            // Origin first: reading it moves the camera by the keys held
            JPoint O = C.Origin;
            Vector3 V = C.LookAt - O;
            V.Normalize();
            return V;
        }

        [Fact]
        public void MovCamMovesAlongItsLookDirectionTurnsAndResets()
        {
            using (TestWindow T = new TestWindow())
            {
                // Camera0 indexes the window's starting camera, a JCamera; the F1 test shows it
                // reporting itself as MovCamera.
                JCamera Cam = (JCamera)T.Window.g_Cameras[T.Window.Camera0];
                // A frame time of 100 fixes the step per reading, so the expected moves are exact
                // numbers.
                T.Window.g_dTime = 100;
                JPoint Start = Cam.Origin;
                Assert.Equal(new JPoint(25, 10, 60), Start);
                Near(-1, Look(Cam).z);

                // The key is released straight after the single reading; otherwise every later
                // read of Origin or LookAt would move the camera again.
                T.Window.KeysInput.m_Keys[(int)Keys.Up] = true;
                JPoint Moved = Cam.Origin;
                T.Window.KeysInput.m_Keys[(int)Keys.Up] = false;
                // One reading with Up held is expected to move 0.384 units along the look
                // direction, -z, and to leave x unchanged.
                Near(Start.z - 0.384f, Moved.z);
                Near(Start.x, Moved.x);

                // J turns left by 0.5 * dTime * 0.06 = 3 degrees: the look goes towards -x
                T.Window.KeysInput.m_Keys[(int)Keys.J] = true;
                Vector3 V = Look(Cam);
                T.Window.KeysInput.m_Keys[(int)Keys.J] = false;
                // sin 3 degrees is about 0.052, so x should be near -0.052.
                Near((float)-Math.Sin(3 * Math.PI / 180), V.x);

                // Holding P is expected to turn the look to +z with y up.
                T.Window.KeysInput.m_Keys[(int)Keys.P] = true;
                V = Look(Cam);
                T.Window.KeysInput.m_Keys[(int)Keys.P] = false;
                Near(1, V.z);
                Near(1, Cam.Up.y);
            }
        }

        [Fact]
        public void ZoomCamMovesStaticCamStaysAndObjectCamsFollowTheirObject()
        {
            using (TestWindow T = new TestWindow())
            {
                T.Window.g_dTime = 100;
                // One read with PageUp held should bring z from 10 to 9.82.
                ZoomCam Zoom = new ZoomCam(new JPoint(0, 0, 10), 0, 0, 0, T.Window);
                T.Window.KeysInput.m_Keys[(int)Keys.PageUp] = true;
                Near(10 - 0.18f, Zoom.Origin.z);
                T.Window.KeysInput.m_Keys[(int)Keys.PageUp] = false;

                // The static camera must ignore held keys, so its origin stays at (1,2,3).
                StaticCamera Static = new StaticCamera(new JPoint(1, 2, 3), new JPoint(0, 0, 0), new Vector3(0, 1, 0));
                T.Window.KeysInput.m_Keys[(int)Keys.Up] = true;
                Assert.Equal(new JPoint(1, 2, 3), Static.Origin);
                T.Window.KeysInput.m_Keys[(int)Keys.Up] = false;

                GeoObject3D Ship = new GeoObject3D("Ship");
                // Behind uses the offset (0,0,-5) and Above uses (0,5,0); the ship is moved and
                // turned only after both cameras exist, so the values checked must come from the
                // ship's current state.
                ObjectCam Behind = new ObjectCam(Ship, new Vector3(0, 0, -5));
                ObjectCam2 Above = new ObjectCam2(Ship, new Vector3(0, 5, 0));
                Ship.Position = new JPoint(10, 0, 0);
                Ship.Rotation = new Vector3(0, 90, 0);
                Assert.Equal(new JPoint(10, 0, 0), Behind.LookAt);
                // turned by 90 degrees about y, "behind" (-z of the object) lies along -x
                Near(5, Behind.Origin.x);
                // The offset (0,5,0) lies on the turn axis, so the 90 degree yaw leaves Above at
                // (10,5,0).
                Assert.Equal(new JPoint(10, 5, 0), Above.Origin);
                Assert.Equal(new JPoint(10, 0, 0), Above.LookAt);
                // a set origin is taken, and both cams follow the object from there
                Behind.SetOrigin(new JPoint(10, 0, 3));
                Above.SetOrigin(new JPoint(10, 0, 3));
                Ship.Position = new JPoint(20, 0, 0);
                // After SetOrigin, the behind cam keeps its place relative to the ship: the origin
                // (10,0,3) at ship x 10 becomes x 20 when the ship moves by 10.
                Near(20, Behind.Origin.x);
                Near(3, Behind.Origin.z);
                Assert.Equal(new JPoint(20, 0, 3), Above.Origin);
            }
        }

        [Fact]
        public void AutoCamChangesPausesRotatesAndStops()
        {
            using (TestWindow T = new TestWindow())
            {
                // The cam starts at the origin with zero angles, then queues a one second change
                // to (10,0,0) at yaw 90, followed by a one second pause.
                AutoCam Cam = new AutoCam(T.Window, new JOrientation(new JPoint(0, 0, 0), 0, 0, 0));
                Cam.ChangeOrientation(new JOrientation(new JPoint(10, 0, 0), 90, 0, 0), 1);
                Cam.Pause(1);
                // At 500 ms per reading, each read of Origin advances the change by half, so two
                // reads finish it; reading Orientation in between does not advance it.
                T.Window.g_dTime = 500;
                Near(5, Cam.Origin.x);
                Near(45, Cam.Orientation.Yaw);
                Near(10, Cam.Origin.x);
                Near(90, Cam.Orientation.Yaw);
                // the pause holds the reached orientation for its second
                Near(10, Cam.Origin.x);
                // Two reads spend the pause's 1000 ms without moving.
                Near(10, Cam.Origin.x);
                Near(90, Cam.Orientation.Yaw);

                // A yaw rate of 0.01 per ms gives 5 degrees per 500 ms reading: yaw 90 becomes 100
                // after two reads and 105 after a third.
                Cam.AutoRotate(0.01f, 0, 0);
                // The value is discarded; the read is made only to advance the camera.
                JPoint Unused = Cam.Origin;
                Unused = Cam.Origin;
                Near(100, Cam.Orientation.Yaw);
                Unused = Cam.Origin;
                Near(105, Cam.Orientation.Yaw);
                // Resetting empties the queue, so the cam no longer reports a change in progress.
                Cam.ResetOrientationChangeQuenue();
                Assert.False(Cam.IsChangingOrientation);
            }
        }

        [Fact]
        public void F1AndF2SwitchTheWindowsCamerasAndPostWhichIsCurrent()
        {
            using (TestWindow T = new TestWindow())
            {
                // Adds a second camera, at index 1, for F2 to select.
                T.Window.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 10), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                Thread.Sleep(250);
                // F2 is expected to select index 1 and to post the camera's type and index into
                // the TextMessage slot.
                T.Press(Keys.F2);
                Assert.Equal(1, T.Window.g_CamCur);
                Assert.Equal("StaticCamera: 1", T.Window.g_TextObjects2D[T.Window.TextMessage].Text);
                Thread.Sleep(250);
                T.Press(Keys.F1);
                Assert.Equal(0, T.Window.g_CamCur);
                Assert.Equal("MovCamera: 0", T.Window.g_TextObjects2D[T.Window.TextMessage].Text);
            }
        }
    }
}
