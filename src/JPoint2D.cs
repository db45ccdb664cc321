using System;

namespace Teltatro
{
    /// <summary>
    /// A point in the plane.
    /// </summary>
    [Serializable]
    public struct JPoint2D
    {
        public float x;
        public float y;

        public JPoint2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Moves the point by the homogeneous 2D matrix (row vector, p' = p*M).
        /// </summary>
        public static JPoint2D TransformPoint2D(JPoint2D P, JMatrix33 M)
        {
            float[,] m = M.m;
            return new JPoint2D(P.x * m[0, 0] + P.y * m[1, 0] + m[2, 0],
                           P.x * m[0, 1] + P.y * m[1, 1] + m[2, 1]);
        }

        public static explicit operator Vector2(JPoint2D P)
        {
            return new Vector2(P.x, P.y);
        }

        public override string ToString()
        {
            return "(" + x + "/" + y + ")";
        }
    }
}
