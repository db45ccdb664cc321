/*
 * Serializable classes that hold movement parameters and define no behaviour: the base class adds
 * only Cyclic, false by default. Each of the four subclasses holds the settings for one kind of
 * movement, such as a target orientation with a duration or a speed factor, or an axis, a position
 * and a time.
 */
using System;

namespace Teltatro
{
    [Serializable]
    public class GOb3DMovement
    {
        public bool Cyclic = false;

        public GOb3DMovement()
        {

        }
    }


    [Serializable]
    
    public class MovementChgOriInTime:GOb3DMovement
    {
        public JOrientation NewOrientation;
        public float Seconds;
    }

    [Serializable]
    
    public class MovementChgOriFixedSpeed : GOb3DMovement
    {
        public JOrientation NewOrientation;
        public float VelocityFactor;
    }

    [Serializable]
    
    public class MovementChgYPR : GOb3DMovement
    {
        public float deltaYaw;
        public float deltaPitch;
        public float deltaRoll;
        public float VelocityFactor;
    }

    [Serializable]
    public class MovementAxisRotate : GOb3DMovement
    {
        public JPoint Pos;
        public Vector3 Axis;
        public float  a;
        public float Seconds;
    }

}
