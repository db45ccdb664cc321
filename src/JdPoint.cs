/*
 * A 3D point with double coordinates that works together with dVector3. Subtracting two points
 * gives the offset between them, and adding or subtracting a dVector3 moves a point.
 * TransformPoint applies a JdMatrix44 as a row vector, translation row included. Equality compares
 * the coordinates exactly.
 */
using System;

namespace Teltatro
{
    /// <summary>
    /// A point in 3D space, double twin of JPoint.
    /// </summary>
    [Serializable]
    public struct JdPoint
    {
        public double x;
        public double y;
        public double z;

        public JdPoint(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// The vector from P2 to P1.
        /// </summary>
        public static dVector3 operator -(JdPoint P1, JdPoint P2)
        {
            // Example: (4,5,6) - (1,1,1) = (3,4,5), and (1,1,1) + (3,4,5) gives (4,5,6) back.
            return new dVector3(P1.x - P2.x, P1.y - P2.y, P1.z - P2.z);
        }

        public static JdPoint operator +(JdPoint P, dVector3 V)
        {
            return new JdPoint(P.x + V.x, P.y + V.y, P.z + V.z);
        }

        public static JdPoint operator -(JdPoint P, dVector3 V)
        {
            return new JdPoint(P.x - V.x, P.y - V.y, P.z - V.z);
        }

        public static bool operator ==(JdPoint P1, JdPoint P2)
        {
            // This is an exact comparison, unlike dVector3, which goes through JMath.DoubleEqual,
            // so points that differ only by rounding are not equal.
            return P1.x == P2.x && P1.y == P2.y && P1.z == P2.z;
        }

        public static bool operator !=(JdPoint P1, JdPoint P2)
        {
            return !(P1 == P2);
        }

        public override bool Equals(object obj)
        {
            return obj is JdPoint && this == (JdPoint)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 7) ^ (z.GetHashCode() << 14);
        }

        /// <summary>
        /// Moves the point by the matrix (row vector, p' = p*M), translation included.
        /// </summary>
        public static JdPoint TransformPoint(JdPoint P, JdMatrix44 M)
        {
            double[,] m = M.m;
            // The point counts as having w = 1, so row 3 adds the translation and the fourth
            // column is never read: Translation3D((1,2,3)) maps (0,0,0) to (1,2,3).
            return new JdPoint(P.x * m[0, 0] + P.y * m[1, 0] + P.z * m[2, 0] + m[3, 0],
                           P.x * m[0, 1] + P.y * m[1, 1] + P.z * m[2, 1] + m[3, 1],
                           P.x * m[0, 2] + P.y * m[1, 2] + P.z * m[2, 2] + m[3, 2]);
        }

        public override string ToString()
        {
            return "(" + x + "/" + y + "/" + z + ")";
        }
    }
}
