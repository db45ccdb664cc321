using System;

namespace Teltatro
{
    /// <summary>
    /// A circle in 3D space: centre Pm, radius r, in the plane normal to N; double twin of JCircle.
    /// 0 degrees lies along the x axis (or along y when N is near x), the angle turns right-handed about N.
    /// </summary>
    [Serializable]
    public class JdCircle
    {
        public JdPoint Pm;
        public double r;
        public dVector3 N;
        /// <summary>
        /// Unit vectors in the plane towards 0 and 90 degrees.
        /// </summary>
        private dVector3 U, V;

        public JdCircle(JdPoint Pm, double r, dVector3 N)
        {
            this.Pm = Pm;
            this.r = r;
            this.N = N;
            dVector3 n = N;
            n.Normalize();
            dVector3 A = Math.Abs(n.x) < 0.9 ? new dVector3(1, 0, 0) : new dVector3(0, 1, 0);
            U = A - n * (A.x * n.x + A.y * n.y + A.z * n.z);
            U.Normalize();
            V = n ^ U;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JdPoint[] getPoints(double FromDeg, double ToDeg, int n)
        {
            JdPoint[] Points = new JdPoint[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + (ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                double c = r * Math.Cos(Rad), s = r * Math.Sin(Rad);
                Points[i] = new JdPoint(Pm.x + c * U.x + s * V.x, Pm.y + c * U.y + s * V.y, Pm.z + c * U.z + s * V.z);
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole circle; the first and the last coincide.
        /// </summary>
        public JdPoint[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
