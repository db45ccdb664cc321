using System;

namespace Teltatro
{
    /// <summary>
    ///  Position and direction of a camera or an object. Yaw, Pitch and Roll are in degrees;
    /// setting one of them turns vLookAt and Up: yaw 0 looks along +z with Up +y, yaw turns about y
    /// (90 looks along +x), a positive pitch looks up and roll turns Up about the look direction.
    /// </summary>
    [Serializable]
    public class JOrientation
    {
        public JPoint Position;
        public Vector3 vLookAt = new Vector3(0, 0, 1);
        public Vector3 Up = new Vector3(0, 1, 0);

        private float m_Yaw = 0;
        private float m_Pitch = 0;
        private float m_Roll = 0;

        public float Yaw
        {
            get { return m_Yaw; }
            set { m_Yaw = value; Turn(); }
        }

        public float Pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; Turn(); }
        }

        public float Roll
        {
            get { return m_Roll; }
            set { m_Roll = value; Turn(); }
        }

        public JOrientation()
        {
            Position = new JPoint(0, 0, 0);
        }

        public JOrientation(JPoint Position, float Yaw, float Pitch, float Roll)
        {
            this.Position = Position;
            m_Yaw = Yaw;
            m_Pitch = Pitch;
            m_Roll = Roll;
            Turn();
        }

        private void Turn()
        {
            JMatrix44 R = JMatrix44.RotationRightHandDEG(new Vector3(0, 0, m_Roll)) *
                    JMatrix44.RotationRightHandDEG(new Vector3(-m_Pitch, 0, 0)) *
                    JMatrix44.RotationRightHandDEG(new Vector3(0, m_Yaw, 0));
            vLookAt = Vector3.TransformOrientation(new Vector3(0, 0, 1), R);
            Up = Vector3.TransformOrientation(new Vector3(0, 1, 0), R);
        }

        public override string ToString()
        {
            return "Position: " + Position + " Yaw: " + m_Yaw + " Pitch: " + m_Pitch + " Roll: " + m_Roll;
        }
    }
}
