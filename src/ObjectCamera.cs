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

        public void SetOrigin(JPoint OriginNew) { m_Origin = OriginNew; }
        public override JPoint Origin
        {
            get
            {
                Vector3 vz = Vector3.TransformOrientation(new Vector3(0, 0, 1), Object.m_mRotation);
                Vector3 vy = Vector3.TransformOrientation(new Vector3(0, 1, 0), Object.m_mRotation);
                Vector3 vzx = Vector3.TransformOrientation(new Vector3(1, 0, 0), Object.m_mRotation);

                return Object.m_Orientation.Position + vz * (D.z) + vy * (D.y) + vzx * D.x;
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

        public void SetOrigin(JPoint OriginNew) { m_Origin = OriginNew; }
        public override JPoint Origin
        {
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
