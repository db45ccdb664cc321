/*
 * Serializable movement records that hold data only: a Cyclic flag common to all of them, then
 * either a target orientation reached in a time or at a velocity factor, yaw, pitch and roll
 * deltas with a velocity factor, or a rotation about an axis through a point. No method here reads
 * them.
 */
using System;

namespace Teltatro
{
    [Serializable]
    public class dGOb3DMovement
    {
        public bool Cyclic = false;

        public dGOb3DMovement()
        {

        }
    }


    [Serializable]
    
    public class dMovementChgOriInTime:dGOb3DMovement
    {
        public JdOrientation NewOrientation;
        public double Seconds;
    }

    [Serializable]
    
    public class dMovementChgOriFixedSpeed : dGOb3DMovement
    {
        public JdOrientation NewOrientation;
        public double VelocityFactor;
    }

    [Serializable]
    
    public class dMovementChgYPR : dGOb3DMovement
    {
        public double deltaYaw;
        public double deltaPitch;
        public double deltaRoll;
        public double VelocityFactor;
    }

    [Serializable]
    public class dMovementAxisRotate : dGOb3DMovement
    {
        public JdPoint Pos;
        public dVector3 Axis;
        public double  a;
        public double Seconds;
    }

}
