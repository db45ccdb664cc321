/*
 * The double vector that the Jd types build on. JdPoint subtraction yields it, JdPolygon.N takes
 * the cross product of two edges and normalizes it, and JdOrientation.Turn turns its base
 * directions with TransformOrientation. Equality is tolerant through JMath.DoubleEqual, and the
 * implicit conversion to double[] copies the components into a new array.
 */
using System;

namespace Teltatro
{
    /// <summary>
    /// A direction or offset in 3D space, double twin of Vector3.
    /// </summary>
    [Serializable]
    public struct dVector3
    {
        public double x;
        public double y;
        public double z;

        public dVector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Scales the vector in place to the length 1; a zero vector stays as it is.
        /// </summary>
        public void Normalize()
        {
            // Normalize changes the struct it is called on, so a copy held elsewhere keeps its
            // length. Example: (0,3,4) has length 5 and becomes (0,0.6,0.8).
            double Length = Math.Sqrt(x * x + y * y + z * z);
            // A zero vector, such as the cross product of collinear edges in JdPolygon.N, stays
            // zero instead of turning into NaN.
            if (Length == 0) return;
            x /= Length;
            y /= Length;
            z /= Length;
        }

        public static dVector3 operator +(dVector3 V1, dVector3 V2)
        {
            return new dVector3(V1.x + V2.x, V1.y + V2.y, V1.z + V2.z);
        }

        public static dVector3 operator -(dVector3 V1, dVector3 V2)
        {
            return new dVector3(V1.x - V2.x, V1.y - V2.y, V1.z - V2.z);
        }

        public static dVector3 operator -(dVector3 V)
        {
            return new dVector3(-V.x, -V.y, -V.z);
        }

        public static dVector3 operator *(dVector3 V, double s)
        {
            return new dVector3(V.x * s, V.y * s, V.z * s);
        }

        public static dVector3 operator *(double s, dVector3 V)
        {
            return V * s;
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static dVector3 operator ^(dVector3 V1, dVector3 V2)
        {
            // (1,0,0) ^ (0,1,0) = (0,0,1). The order of the operands sets the sign, which decides
            // the way JdPolygon.N points. Because ^ binds more weakly than + and ==, put it in
            // parentheses.
            return new dVector3(V1.y * V2.z - V1.z * V2.y,
                           V1.z * V2.x - V1.x * V2.z,
                           V1.x * V2.y - V1.y * V2.x);
        }

        public static bool operator ==(dVector3 V1, dVector3 V2)
        {
            return JMath.DoubleEqual(V1.x, V2.x) && JMath.DoubleEqual(V1.y, V2.y) && JMath.DoubleEqual(V1.z, V2.z);
        }

        public static bool operator !=(dVector3 V1, dVector3 V2)
        {
            return !(V1 == V2);
        }

        public override bool Equals(object obj)
        {
            return obj is dVector3 && this == (dVector3)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 7) ^ (z.GetHashCode() << 14);
        }

        /// <summary>
        /// Turns a direction by the matrix (row vector, v' = v*M); the translation is left out.
        /// </summary>
        public static dVector3 TransformOrientation(dVector3 V, JdMatrix44 M)
        {
            double[,] m = M.m;
            // Row 3 is not read. With RotationRightHandDEG((0,90,0)), whose row 2 is (1,0,0,0),
            // (0,0,1) becomes (1,0,0), the look direction that JdOrientation gives for yaw 90.
            return new dVector3(V.x * m[0, 0] + V.y * m[1, 0] + V.z * m[2, 0],
                           V.x * m[0, 1] + V.y * m[1, 1] + V.z * m[2, 1],
                           V.x * m[0, 2] + V.y * m[1, 2] + V.z * m[2, 2]);
        }

        public static implicit operator double[](dVector3 V)
        {
            return new double[] { V.x, V.y, V.z };
        }

        public override string ToString()
        {
            return "(" + x + "/" + y + "/" + z + ")";
        }
    }
}
