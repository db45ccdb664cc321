using System;

namespace Teltatro
{
    /// <summary>
    /// An ellipse in 3D space: centre Pm and the ends P1, P2 of its two half axes; double twin of JEllipse.
    /// 0 degrees lies at P1, 90 degrees at P2.
    /// </summary>
    [Serializable]
    public class JdEllipse
    {
        public JdPoint Pm;
        public JdPoint P1;
        public JdPoint P2;

        public JdEllipse(JdPoint Pm, JdPoint P1, JdPoint P2)
        {
            this.Pm = Pm;
            this.P1 = P1;
            this.P2 = P2;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JdPoint[] getPoints(double FromDeg, double ToDeg, int n)
        {
            dVector3 A = P1 - Pm, B = P2 - Pm;
            JdPoint[] Points = new JdPoint[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + (ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                double c = Math.Cos(Rad), s = Math.Sin(Rad);
                Points[i] = new JdPoint(Pm.x + c * A.x + s * B.x, Pm.y + c * A.y + s * B.y, Pm.z + c * A.z + s * B.z);
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole ellipse; the first and the last coincide.
        /// </summary>
        public JdPoint[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
