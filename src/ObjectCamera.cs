/*
 * Two cameras that follow a GeoObject3D, always looking at its position and using its up vector.
 * ObjectCam keeps its offset D in the object's turned axes, so it swings around with the object,
 * while ObjectCam2 keeps D in world axes and only follows the object's translation.
 */
using System;

namespace Teltatro
{
    public class ObjectCam : JCamera
    {
        GeoObject3D Object;
        public Vector3 D;

        public ObjectCam(GeoObject3D Object, Vector3 D)
        {
            this.Object = Object;
            this.D = D;
        }

        // the camera keeps following: the new origin becomes the offset D in the object's turned axes
        public void SetOrigin(JPoint OriginNew)
        {
            Vector3 W = OriginNew - Object.m_Orientation.Position;
            float[,] m = Object.m_mRotation.m;
            // Each component of D is the dot product of W with one row of the rotation matrix;
            // with an identity matrix D equals W.
            D = new Vector3(W.x * m[0, 0] + W.y * m[0, 1] + W.z * m[0, 2], W.x * m[1, 0] + W.y * m[1, 1] + W.z * m[1, 2], W.x * m[2, 0] + W.y * m[2, 1] + W.z * m[2, 2]);
        }
        public override JPoint Origin
        {
            get
            {
                Vector3 vz = Vector3.TransformOrientation(new Vector3(0, 0, 1), Object.m_mRotation);
                Vector3 vy = Vector3.TransformOrientation(new Vector3(0, 1, 0), Object.m_mRotation);
                Vector3 vx = Vector3.TransformOrientation(new Vector3(1, 0, 0), Object.m_mRotation);

                // Each component of D scales the matching object axis as turned by m_mRotation, so
                // the offset is rebuilt from the rotation current at each read.
                return Object.m_Orientation.Position + vz * (D.z) + vy * (D.y) + vx * D.x;
            }
        }
        public override JPoint LookAt
        {
            get
            {
                return Object.m_Orientation.Position;
            }
        }
        public override Vector3 Up
        {
            get { return Object.m_Orientation.Up; }
        }
    }
    public class ObjectCam2 : JCamera
    {
        GeoObject3D Object;
        public Vector3 D;

        public ObjectCam2(GeoObject3D Object, Vector3 D)
        {
            this.Object = Object;
            this.D = D;
        }

        // the camera keeps following: the new origin becomes the offset D
        public void SetOrigin(JPoint OriginNew) { D = OriginNew - Object.m_Orientation.Position; }
        public override JPoint Origin
        {
            // The offset is added in world axes, so turning the object does not move the camera
            // around it.
            get { return Object.m_Orientation.Position + D; }
        }
        public override JPoint LookAt
        {
            get { return Object.m_Orientation.Position; }
        }
        public override Vector3 Up
        {
            get { return Object.m_Orientation.Up; }
        }
    }
}
