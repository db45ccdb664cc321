/*
 * A float vector for directions and offsets, with component-wise sums, differences, negation and
 * scaling, a cross product and in-place normalizing. Equality is tolerant through
 * JMath.FloatEqual. TransformOrientation turns a vector by a float JMatrix44 without its
 * translation, and the implicit conversion to float[] lets a vector be passed where a
 * three-element array is expected.
 */
using System;

namespace Teltatro
{
    /// <summary>
    /// A direction or offset in 3D space.
    /// </summary>
    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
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
            // Normalize changes the struct it is called on, so calling it on a copy leaves the
            // original unchanged. Example: (3,4,0) has length 5 and becomes (0.6,0.8,0).
            float Length = (float)Math.Sqrt(x * x + y * y + z * z);
            // Without this check a zero vector would divide by zero and every component would
            // become NaN.
            if (Length == 0) return;
            x /= Length;
            y /= Length;
            z /= Length;
        }

        public static Vector3 operator +(Vector3 V1, Vector3 V2)
        {
            return new Vector3(V1.x + V2.x, V1.y + V2.y, V1.z + V2.z);
        }

        public static Vector3 operator -(Vector3 V1, Vector3 V2)
        {
            return new Vector3(V1.x - V2.x, V1.y - V2.y, V1.z - V2.z);
        }

        public static Vector3 operator -(Vector3 V)
        {
            return new Vector3(-V.x, -V.y, -V.z);
        }

        public static Vector3 operator *(Vector3 V, float s)
        {
            return new Vector3(V.x * s, V.y * s, V.z * s);
        }

        public static Vector3 operator *(float s, Vector3 V)
        {
            return V * s;
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static Vector3 operator ^(Vector3 V1, Vector3 V2)
        {
            // The product is right-handed: (1,0,0) ^ (0,1,0) = (0,0,1), and swapping the operands
            // flips the sign. In C# ^ binds more weakly than +, * and ==, so write (A ^ B) * s,
            // not A ^ B * s.
            return new Vector3(V1.y * V2.z - V1.z * V2.y,
                           V1.z * V2.x - V1.x * V2.z,
                           V1.x * V2.y - V1.y * V2.x);
        }

        public static bool operator ==(Vector3 V1, Vector3 V2)
        {
            return JMath.FloatEqual(V1.x, V2.x) && JMath.FloatEqual(V1.y, V2.y) && JMath.FloatEqual(V1.z, V2.z);
        }

        public static bool operator !=(Vector3 V1, Vector3 V2)
        {
            return !(V1 == V2);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 7) ^ (z.GetHashCode() << 14);
        }

        /// <summary>
        /// Turns a direction by the matrix (row vector, v' = v*M); the translation is left out.
        /// </summary>
        public static Vector3 TransformOrientation(Vector3 V, JMatrix44 M)
        {
            float[,] m = M.m;
            // Row 3 is not read, so a pure translation matrix gives the vector back unchanged.
            return new Vector3(V.x * m[0, 0] + V.y * m[1, 0] + V.z * m[2, 0],
                           V.x * m[0, 1] + V.y * m[1, 1] + V.z * m[2, 1],
                           V.x * m[0, 2] + V.y * m[1, 2] + V.z * m[2, 2]);
        }

        public static implicit operator float[](Vector3 V)
        {
            return new float[] { V.x, V.y, V.z };
        }

        public override string ToString()
        {
            return "(" + x + "/" + y + "/" + z + ")";
        }
    }
}
