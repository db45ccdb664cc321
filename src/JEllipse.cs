using System;

namespace Teltatro
{
    /// <summary>
    /// An ellipse in 3D space: centre Pm and the ends P1, P2 of its two half axes.
    /// 0 degrees lies at P1, 90 degrees at P2.
    /// </summary>
    [Serializable]
    public class JEllipse
    {
        public JPoint Pm;
        public JPoint P1;
        public JPoint P2;

        public JEllipse(JPoint Pm, JPoint P1, JPoint P2)
        {
            this.Pm = Pm;
            this.P1 = P1;
            this.P2 = P2;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JPoint[] getPoints(float FromDeg, float ToDeg, int n)
        {
            Vector3 A = P1 - Pm, B = P2 - Pm;
            JPoint[] Points = new JPoint[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + ((double)ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                double c = Math.Cos(Rad), s = Math.Sin(Rad);
                Points[i] = new JPoint(Pm.x + (float)(c * A.x + s * B.x), Pm.y + (float)(c * A.y + s * B.y), Pm.z + (float)(c * A.z + s * B.z));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole ellipse; the first and the last coincide.
        /// </summary>
        public JPoint[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
