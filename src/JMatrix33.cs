using System;

namespace Teltatro
{
    /// <summary>
    /// 2D transform. Homogeneous 2D matrix for row vectors (p' = p*M), so A*B applies A first, then B.
    /// </summary>
    [Serializable]
    public struct JMatrix33
    {
        /// <summary>
        /// The elements, m[row, column]; the last row holds the translation.
        /// </summary>
        public readonly float[,] m;

        public JMatrix33(float[,] Elements)
        {
            m = Elements;
        }

        public static JMatrix33 Translation2D(Vector2 V)
        {
            return new JMatrix33(new float[,] { { 1, 0, 0 }, { 0, 1, 0 }, { V.x, V.y, 1 } });
        }

        /// <summary>
        /// Turns counter-clockwise by the angle in degrees.
        /// </summary>
        public static JMatrix33 Rotation2DDEG(float Degrees)
        {
            float c = (float)Math.Cos(Degrees * Math.PI / 180.0);
            float s = (float)Math.Sin(Degrees * Math.PI / 180.0);
            return new JMatrix33(new float[,] { { c, s, 0 }, { -s, c, 0 }, { 0, 0, 1 } });
        }

        public static JMatrix33 operator *(JMatrix33 A, JMatrix33 B)
        {
            float[,] r = new float[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        r[i, j] += A.m[i, k] * B.m[k, j];
            return new JMatrix33(r);
        }
    }
}
