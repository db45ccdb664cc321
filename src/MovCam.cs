/*
 * Three cameras that move a JOrientation: MovCam flies and turns from keys, ZoomCam pans along the
 * world axes, and AutoCam plays a queue of scripted moves. Each one applies a frame of motion as a
 * side effect of reading Origin, so the renderer should read Origin once per frame, before LookAt
 * and Up, which only reflect the updated state. Rates mostly scale with XGL.dTime. AutoCam's timed
 * moves compare the summed dTime with durations converted to milliseconds.
 */
using System;
using System.Windows.Forms;
using Tao.OpenGl;

namespace Teltatro
{
    public class MovCam : JCamera
    {
        /// <summary>
        /// Every read runs MoveCamera, so reading Origin twice in one frame applies the key input
        /// twice.
        /// </summary>
        public override JPoint Origin
        {
            get
            {
                MoveCamera();
                return Orientation.Position;
            }
        }
        public override JPoint LookAt
        {
            get
            {
                // The target is one vLookAt step ahead of the current position, so its distance
                // from the origin follows the length of vLookAt.
                return Orientation.Position + Orientation.vLookAt;
            }
        }
        public override Vector3 Up
        {
            get
            {
                return Orientation.Up;
            }
        }

        JOrientation Orientation = null;

        /// <summary>
        /// Source of the key state, the frame time dTime and the on-screen messages.
        /// </summary>
        TeltatroGLWindow XGL;

        /// <summary>
        /// m_factor scales translation and the pitch and roll rates, and m_Rotfactor scales yaw.
        /// Both change by the +/- keys, but only growth of m_Rotfactor is capped by maxRotfactor.
        /// </summary>
        float m_factor = 0.06f;
        float m_Rotfactor = 0.06f;
        float maxRotfactor = 0.12f;

        public MovCam(JPoint Pos, float Yaw, float Pitch, float Roll, TeltatroGLWindow XGL)
        {
            this.XGL = XGL;
            Orientation = new JOrientation(Pos, Yaw, Pitch, Roll);
        }

        /// <summary>
        /// Each key is tested on its own, so holding two opposing keys cancels them. KeyIsDown is
        /// not buffered, so every action repeats on each frame the key stays down.
        /// </summary>
        public void MoveCamera()
        {
            {
                if (XGL.KeysInput.KeyIsDown(Keys.I) || XGL.KeysInput.KeyIsDown(Keys.Up))
                {
                    Vector3 vNorm = Orientation.vLookAt;
                    vNorm.Normalize();
                    // Forward and back move a fixed distance per frame, not scaled by dTime: at
                    // the default factor this is 0.06*6.4 = 0.384 units along the normalized look
                    // direction.
                    Orientation.Position += vNorm * m_factor * 6.4f;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.K) || XGL.KeysInput.KeyIsDown(Keys.Down))
                {
                    Vector3 vNorm = Orientation.vLookAt;
                    vNorm.Normalize();
                    Orientation.Position -= vNorm * m_factor * 6.4f;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.J) || XGL.KeysInput.KeyIsDown(Keys.Left))
                {
                    // Example with dTime 16 and the default m_Rotfactor 0.06: yaw changes by
                    // 0.5*16*0.06 = 0.48 per frame.
                    Orientation.Yaw += 0.5f* XGL.dTime * m_Rotfactor;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.L) || XGL.KeysInput.KeyIsDown(Keys.Right))
                {
                    Orientation.Yaw -= 0.5f* XGL.dTime * m_Rotfactor;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.T))
                {
                    // T and G move straight along world y, whatever way the camera is facing.
                    Orientation.Position.y += 0.1f* XGL.dTime * m_factor;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.G))
                {
                    Orientation.Position.y -= 0.1f* XGL.dTime * m_factor;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.Y) || XGL.KeysInput.KeyIsDown(Keys.Z))
                {
                    // The effective factor is capped at 1.1 for pitch, so with m_factor 2 the step
                    // is 0.1*dTime*1.1.
                    if (m_factor < 1.1f)
                        Orientation.Pitch += 0.1f * XGL.dTime * m_factor;
                    else
                        Orientation.Pitch += 0.1f * XGL.dTime * 1.1f;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.H))
                {
                    if (m_factor < 1.1f)
                        Orientation.Pitch -= 0.1f * XGL.dTime * m_factor;
                    else
                        Orientation.Pitch -= 0.1f * XGL.dTime * 1.1f;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.U))
                {
                    // For roll the effective factor is capped at 0.5.
                    if (m_factor < 0.5f)
                        Orientation.Roll -= 0.8f * XGL.dTime * m_factor;
                    else
                        Orientation.Roll -= 0.8f * XGL.dTime * 0.5f;
                }
                if (XGL.KeysInput.KeyIsDown(Keys.O))
                {
                    if (m_factor < 0.5f)
                        Orientation.Roll += 0.8f * XGL.dTime * m_factor;
                    else
                        Orientation.Roll += 0.8f * XGL.dTime * 0.5f;
                }

                if (XGL.KeysInput.KeyIsDown(Keys.Oemplus))
                {
                    // Because this runs on every frame the key is held, the changes compound: five
                    // frames take m_factor from 0.06 to 0.06*1.2^5, about 0.149.
                    m_factor *= 1.2f;
                    m_Rotfactor *= 1.05f;
                    if (m_Rotfactor > maxRotfactor)
                        m_Rotfactor = maxRotfactor;
                    XGL.PostMessage("Factor: " + m_factor, 3);
                }
                if (XGL.KeysInput.KeyIsDown(Keys.OemMinus))
                {
                    // Unlike the plus branch, nothing here bounds m_Rotfactor.
                    m_factor /= 1.2f;
                    m_Rotfactor /= 1.05f;
                    XGL.PostMessage("Factor: " + m_factor, 3);
                }
                if (XGL.KeysInput.KeyIsDown(Keys.P))
                {
                   // Resets the angles, the up vector and the look direction, but leaves the
                   // position where it is.
                   Orientation.Roll = Orientation.Pitch =  Orientation.Yaw = 0;
                    Orientation.Up = new Vector3(0, 1, 0);
                    Orientation.vLookAt = new Vector3(0, 0, 1);
                }
            }
        }
    }

    /// <summary>
    /// Panning camera that only moves its position along world axes; its angles never change after
    /// construction, so it keeps looking the way it started.
    /// </summary>
    public class ZoomCam : JCamera
    {
        public override JPoint Origin
        {
            get
            {
                MoveCamera();
                return Orientation.Position;
            }
        }
        public override JPoint LookAt
        {
            get
            {
                return Orientation.Position + Orientation.vLookAt;
            }
        }
        public override Vector3 Up
        {
            get
            {
                return Orientation.Up;
            }
        }

        JOrientation Orientation = null;

        TeltatroGLWindow XGL;

        float m_factor = 0.06f;

        public ZoomCam(JPoint Pos, float Yaw, float Pitch, float Roll, TeltatroGLWindow XGL)
        {
            this.XGL = XGL;
            Orientation = new JOrientation(Pos, Yaw, Pitch, Roll);
        }

        /// <summary>
        /// Here the plus and minus keys move along z; Q and A change the speed factor instead.
        /// PageDown or minus raise z, and PageUp or plus lower it.
        /// </summary>
        public void MoveCamera()
        {
            if (XGL.KeysInput.KeyIsDown(Keys.OemMinus) || XGL.KeysInput.KeyIsDown(Keys.PageDown))
            {
                // Depth moves at 0.03*dTime*m_factor and side and vertical moves at 0.02, so with
                // dTime 16 and the default factor z moves 0.0288 per frame.
                Orientation.Position.z += 0.03f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.Oemplus) || XGL.KeysInput.KeyIsDown(Keys.PageUp))
            {
                Orientation.Position.z -= 0.03f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.J) || XGL.KeysInput.KeyIsDown(Keys.Left))
            {
                Orientation.Position.x -= 0.02f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.L) || XGL.KeysInput.KeyIsDown(Keys.Right))
            {
                Orientation.Position.x += 0.02f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.I) || XGL.KeysInput.KeyIsDown(Keys.Up))
            {
                Orientation.Position.y += 0.02f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.K) || XGL.KeysInput.KeyIsDown(Keys.Down))
            {
                Orientation.Position.y -= 0.02f * XGL.dTime * m_factor;
            }
            if (XGL.KeysInput.KeyIsDown(Keys.Q))
            {
                // Q and A scale the factor by 1.2 on every frame the key is held, and post the new
                // value each time.
                m_factor *= 1.2f;
                XGL.PostMessage("Factor: " + m_factor, 3);
            }
            if (XGL.KeysInput.KeyIsDown(Keys.A))
            {
                m_factor /= 1.2f;
                XGL.PostMessage("Factor: " + m_factor, 3);
            }
        }
    }
}
namespace Teltatro
{
    using System;
    using System.Windows.Forms;
    using Tao.OpenGl;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Plays queued movements one at a time: a new one is dequeued only when no move is active, and
    /// it is first applied in the same call that starts it.
    /// </summary>
    public class AutoCam : JCamera
    {
        /// <summary>
        /// Reciprocal of the current timed move's length in milliseconds.
        /// </summary>
        float TimeFactor;

        public JOrientation Orientation = null;

        TeltatroGLWindow XGL;

        /// <summary>
        /// Non-generic queue whose items are cast to GOb3DMovement on dequeue, so anything else
        /// enqueued would throw there.
        /// </summary>
        Queue MoveQuenue = new Queue();

        /// <summary>
        /// True while a move is running; MoveCamera only dequeues when it is false.
        /// </summary>
        public bool IsChangingOrientation = false;

        /// <summary>
        /// For a timed move these hold the total change to cover; for an AutoRotate move they are
        /// rates multiplied by dTime each frame.
        /// </summary>
        float deltaYaw = 0, deltaPitch = 0, deltaRoll = 0;
        Vector3 deltaPosition = new Vector3();

        JPoint EndPosition = new JPoint();
        Vector3 EndRotation = new Vector3();

        float VolocityFactor = 0.0001f;

        /// <summary>
        /// Per-axis sign of the rotation still to go; 0 means the signs have not yet been taken for
        /// the current move.
        /// </summary>
        int VariaX = 0, VariaY = 0, VariaZ = 0;

        /// <summary>
        /// Time summed since the current timed move began, in the same units as dTime.
        /// </summary>
        float TimeAcc = 0;

        GOb3DMovement CurrentMove=null;

        /// <summary>
        /// Keeps the given orientation object itself, so the camera and the caller see each other's
        /// changes.
        /// </summary>
        public AutoCam(TeltatroGLWindow XGL, JOrientation Orientation)
        {
            this.XGL = XGL;
            this.Orientation = Orientation;
        }

        /// <summary>
        /// Ritorna l'origine della camera e fa in tempo a
        /// muovere la camera
        /// </summary>
        public override JPoint Origin
        {
            get
            {
                // Advances any queued movement before giving the position, so this getter drives
                // the whole animation.
                MoveCamera();

                return Orientation.Position;
            }
        }

        /// <summary>
        /// Ritorna la direzione verso cui la camera punta
        /// </summary>
        public override JPoint LookAt
        {
            get
            {
                return Orientation.Position + Orientation.vLookAt;
            }
        }

        /// <summary>
        /// Ritorna l'orientamento dell'asse Up della camera
        /// </summary>
        public override Vector3 Up
        {
            get
            {
                return Orientation.Up;
            }
        }

        public void MoveCamera()
        {
            float deltaTime = XGL.dTime;
            // When idle with an empty queue the orientation is left untouched.
            if (!IsChangingOrientation)
                if (MoveQuenue.Count == 0)
                    return;
                else
                {
                    CurrentMove = (GOb3DMovement)MoveQuenue.Dequeue();
                    if (this.CurrentMove is MovementChgOriInTime)
                    {
                        MovementChgOriInTime move = this.CurrentMove as MovementChgOriInTime;
                        // Example: yaw 0 to 90 over 2 s gives deltaYaw 90 and a duration of 2000.
                        // With dTime 20 each frame adds 90*20/2000 = 0.9, and after 100 frames
                        // TimeAcc reaches 2000 and the target is snapped to.
                        EndPosition = move.NewOrientation.Position;
                        // EndRotation packs pitch in x, yaw in y and roll in z; the reads below
                        // depend on that order.
                        EndRotation = new Vector3(move.NewOrientation.Pitch,
                            move.NewOrientation.Yaw, move.NewOrientation.Roll);
                        deltaPosition = EndPosition - Orientation.Position;
                        deltaYaw = EndRotation.y - Orientation.Yaw;
                        deltaPitch = EndRotation.x - Orientation.Pitch;
                        deltaRoll = EndRotation.z - Orientation.Roll;
                        // A zero duration gives an infinite factor, but it is never used: on the
                        // first frame TimeAcc >= 0 holds, so the camera snaps straight to the
                        // target.
                        TimeFactor = 1 / move.Seconds;
                        TimeAcc = 0;
                        this.IsChangingOrientation = true;
                    }
                    else if (this.CurrentMove is MovementChgOriFixedSpeed)
                    {
                    }
                    else if (this.CurrentMove is MovementChgYPR)
                    {
                        MovementChgYPR move = this.CurrentMove as MovementChgYPR;
                        deltaYaw = move.deltaYaw;
                        deltaPitch = move.deltaPitch;
                        deltaRoll = move.deltaRoll;
                        // The flag is never cleared for this kind of move, so anything queued
                        // behind an AutoRotate waits until ResetOrientationChangeQuenue.
                        this.IsChangingOrientation = true;
                    }
                    else if (this.CurrentMove is MovementAxisRotate)
                    {
                    }
                }

            if (this.CurrentMove is MovementChgOriInTime)
            {
                MovementChgOriInTime move = this.CurrentMove as MovementChgOriInTime;
                TimeAcc += deltaTime;
                if (TimeAcc >= move.Seconds)
                {
                    // Snapping to the stored end values removes the drift left by summing many
                    // small float steps.
                    Orientation.Position = EndPosition;
                    Orientation.Yaw = EndRotation.y;
                    Orientation.Pitch = EndRotation.x;
                    Orientation.Roll = EndRotation.z;
                    TimeAcc = 0;
                    deltaPitch = deltaRoll = deltaYaw = 0;
                    this.IsChangingOrientation = false;
                }
                else
                {
                    // Each step is the frame's share of the whole change, so the steps add up to
                    // the full delta over the duration.
                    float nDeltaTme = TimeFactor * deltaTime;
                    Vector3 deltaPosNew = deltaPosition * nDeltaTme;

                    float newDeltaYaw = deltaYaw * nDeltaTme;
                    float newDeltaRoll = deltaRoll * nDeltaTme;
                    float newDeltaPitch = deltaPitch * nDeltaTme;
                    Orientation.Position += deltaPosNew;
                    Orientation.Yaw += newDeltaYaw;
                    Orientation.Pitch += newDeltaPitch;
                    Orientation.Roll += newDeltaRoll;
                }
            }
            else if (this.CurrentMove is MovementChgOriFixedSpeed)
            {
                // Turns by a fixed fraction of the stored deltas per unit of time, and stops
                // either when all three angles match the end values within JMath.FloatEqual or
                // when any axis passes its target.
                float newDeltaYaw = deltaYaw * deltaTime * VolocityFactor;
                float newDeltaPitch = deltaPitch * deltaTime * VolocityFactor;
                float newDeltaRoll = deltaRoll * deltaTime * VolocityFactor;
                Orientation.Yaw += newDeltaYaw;
                Orientation.Pitch += newDeltaPitch;
                Orientation.Roll += newDeltaRoll;
                if (JMath.FloatEqual(Orientation.Yaw, EndRotation.y) &&
                    JMath.FloatEqual(Orientation.Pitch, EndRotation.x) &&
                    JMath.FloatEqual(Orientation.Roll, EndRotation.z))
                {
                    deltaPitch = deltaRoll = deltaYaw = 0;
                    VariaZ = VariaY = VariaX = 0;
                    this.IsChangingOrientation = false;
                }
                else
                {
                    Vector3 v = new Vector3(Orientation.Pitch, Orientation.Yaw, Orientation.Roll);
                    Vector3 ve = EndRotation - v;
                    bool nvoltacorregirotazione = false;
                    // The first frame only records the sign of each remaining difference, with an
                    // exact 0 counted as positive. Later frames compare against those signs.
                    if (VariaX == 0)
                    { //  Solo al primo giro per l'asse X
                        if (ve.x < 0) VariaX = -1;
                        else VariaX = 1;
                        if (ve.y < 0) VariaY = -1;
                        else VariaY = 1;
                        if (ve.z < 0) VariaZ = -1;
                        else VariaZ = 1;
                    }
                    else
                    {
                        if (ve.x < 0)
                        { // valori X
                            if (VariaX > 0) nvoltacorregirotazione = true;
                        }
                        else
                            if (VariaX < 0) nvoltacorregirotazione = true;
                        if (ve.y < 0)
                        { // valori Y
                            if (VariaY > 0) nvoltacorregirotazione = true;
                        }
                        else
                            if (VariaY < 0) nvoltacorregirotazione = true;
                        if (ve.z < 0)
                        { // valori Z
                            if (VariaZ > 0) nvoltacorregirotazione = true;
                        }
                        else
                            if (VariaZ < 0) nvoltacorregirotazione = true;
                        // A sign flip means the angle went past its target. Example: end yaw 10
                        // with VariaY +1; a step from 9.8 to 10.1 makes ve.y -0.1, so every angle
                        // is set to its end value and the move ends.
                        if (nvoltacorregirotazione)
                        {
                            Orientation.Yaw = EndRotation.y;
                            Orientation.Pitch = EndRotation.x;
                            Orientation.Roll = EndRotation.z;
                            deltaPitch = deltaRoll = deltaYaw = 0;
                            VariaZ = VariaY = VariaX = 0;
                            this.IsChangingOrientation = false;
                        }
                    }
                }
            }
            else if (this.CurrentMove is MovementChgYPR)
            {
                // The deltas are rates per unit of dTime, so the rotation continues for as long as
                // this move stays current.
                float newDeltaYaw = deltaYaw * deltaTime;
                float newDeltaRoll = deltaRoll * deltaTime;
                float newDeltaPitch = deltaPitch * deltaTime;
                Orientation.Yaw += newDeltaYaw;
                Orientation.Pitch += newDeltaPitch;
                Orientation.Roll += newDeltaRoll;
                this.IsChangingOrientation = true;
            }
        }

        /// <summary>
        /// Converts seconds to the millisecond scale used by TimeAcc. The target object is stored,
        /// not its values, which are read only when the move is dequeued.
        /// </summary>
        public void ChangeOrientation(JOrientation OrientationNew, float Seconds)
        {
            MovementChgOriInTime move = new MovementChgOriInTime();
            move.NewOrientation = OrientationNew;
            move.Seconds = Seconds * 1000;
            this.MoveQuenue.Enqueue(move);
        }

        /// <summary>
        /// Targets the camera's own orientation, so when this move starts the end values equal the
        /// current ones, every delta is zero, and the camera holds still for Seconds.
        /// </summary>
        public void Pause(float Seconds)
        {
            MovementChgOriInTime move = new MovementChgOriInTime();
            move.NewOrientation = Orientation;
            move.Seconds = Seconds * 1000;
            this.MoveQuenue.Enqueue(move);
        }

        /// <summary>
        /// The three values are rates per unit of dTime, not totals.
        /// </summary>
        public void AutoRotate(float Yaw, float Pitch, float Roll)
        {
            MovementChgYPR move = new MovementChgYPR();
            move.deltaYaw = Yaw;
            move.deltaPitch = Pitch;
            move.deltaRoll = Roll;
            this.MoveQuenue.Enqueue(move);
        }

        /// <summary>
        /// With the flag off and the queue empty, the next MoveCamera returns at once, so a move in
        /// progress, even an endless AutoRotate, stops where it is.
        /// </summary>
        public void ResetOrientationChangeQuenue()
        {
            this.MoveQuenue.Clear();
            this.IsChangingOrientation = false;
        }
    }
}
