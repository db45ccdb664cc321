using System;

namespace Teltatro
{
    /// <summary>
    /// Double twin of JOrientation. Position and direction of a camera or an object. Yaw, Pitch and Roll are in degrees;
    /// setting one of them turns vLookAt and Up: yaw 0 looks along +z with Up +y, yaw turns about y
    /// (90 looks along +x), a positive pitch looks up and roll turns Up about the look direction.
    /// </summary>
    [Serializable]
    public class JdOrientation
    {
        public JdPoint Position;
        public dVector3 vLookAt = new dVector3(0, 0, 1);
        public dVector3 Up = new dVector3(0, 1, 0);

        private double m_Yaw = 0;
        private double m_Pitch = 0;
        private double m_Roll = 0;

        public double Yaw
        {
            get { return m_Yaw; }
            set { m_Yaw = value; Turn(); }
        }

        public double Pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; Turn(); }
        }

        public double Roll
        {
            get { return m_Roll; }
            set { m_Roll = value; Turn(); }
        }

        public JdOrientation()
        {
            Position = new JdPoint(0, 0, 0);
        }

        public JdOrientation(JdPoint Position, double Yaw, double Pitch, double Roll)
        {
            this.Position = Position;
            m_Yaw = Yaw;
            m_Pitch = Pitch;
            m_Roll = Roll;
            Turn();
        }

        private void Turn()
        {
            JdMatrix44 R = JdMatrix44.RotationRightHandDEG(new dVector3(0, 0, m_Roll)) *
                    JdMatrix44.RotationRightHandDEG(new dVector3(-m_Pitch, 0, 0)) *
                    JdMatrix44.RotationRightHandDEG(new dVector3(0, m_Yaw, 0));
            vLookAt = dVector3.TransformOrientation(new dVector3(0, 0, 1), R);
            Up = dVector3.TransformOrientation(new dVector3(0, 1, 0), R);
        }

        public override string ToString()
        {
            return "Position: " + Position + " Yaw: " + m_Yaw + " Pitch: " + m_Pitch + " Roll: " + m_Roll;
        }
    }
}
