using System;

namespace Teltatro
{
    /// <summary>
    /// A point in the plane, double twin of JPoint2D.
    /// </summary>
    [Serializable]
    public struct JdPoint2D
    {
        public double x;
        public double y;

        public JdPoint2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Moves the point by the homogeneous 2D matrix (row vector, p' = p*M).
        /// </summary>
        public static JdPoint2D TransformPoint2D(JdPoint2D P, JdMatrix33 M)
        {
            double[,] m = M.m;
            return new JdPoint2D(P.x * m[0, 0] + P.y * m[1, 0] + m[2, 0],
                           P.x * m[0, 1] + P.y * m[1, 1] + m[2, 1]);
        }

        public override string ToString()
        {
            return "(" + x + "/" + y + ")";
        }
    }
}
