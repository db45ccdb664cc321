using System;

namespace Teltatro
{
    /// <summary>
    /// A circle in 3D space: centre Pm, radius r, in the plane normal to N.
    /// 0 degrees lies along the x axis (or along y when N is near x), the angle turns right-handed about N.
    /// </summary>
    [Serializable]
    public class JCircle
    {
        public JPoint Pm;
        public float r;
        public Vector3 N;
        /// <summary>
        /// Unit vectors in the plane towards 0 and 90 degrees.
        /// </summary>
        private Vector3 U, V;

        public JCircle(JPoint Pm, float r, Vector3 N)
        {
            this.Pm = Pm;
            this.r = r;
            this.N = N;
            Vector3 n = N;
            n.Normalize();
            Vector3 A = Math.Abs(n.x) < 0.9f ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0);
            U = A - n * (A.x * n.x + A.y * n.y + A.z * n.z);
            U.Normalize();
            V = n ^ U;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JPoint[] getPoints(float FromDeg, float ToDeg, int n)
        {
            JPoint[] Points = new JPoint[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + ((double)ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                double c = r * Math.Cos(Rad), s = r * Math.Sin(Rad);
                Points[i] = new JPoint(Pm.x + (float)(c * U.x + s * V.x), Pm.y + (float)(c * U.y + s * V.y), Pm.z + (float)(c * U.z + s * V.z));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole circle; the first and the last coincide.
        /// </summary>
        public JPoint[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
