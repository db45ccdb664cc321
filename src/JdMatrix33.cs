using System;

namespace Teltatro
{
    /// <summary>
    /// 2D transform, double twin of JMatrix33. Homogeneous 2D matrix for row vectors (p' = p*M), so A*B applies A first, then B.
    /// </summary>
    [Serializable]
    public struct JdMatrix33
    {
        /// <summary>
        /// The elements, m[row, column]; the last row holds the translation.
        /// </summary>
        public readonly double[,] m;

        public JdMatrix33(double[,] Elements)
        {
            m = Elements;
        }

        public static JdMatrix33 Translation2D(JdPoint2D V)
        {
            return new JdMatrix33(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { V.x, V.y, 1 } });
        }

        /// <summary>
        /// Turns counter-clockwise by the angle in degrees.
        /// </summary>
        public static JdMatrix33 Rotation2DDEG(double Degrees)
        {
            double c = Math.Cos(Degrees * Math.PI / 180.0);
            double s = Math.Sin(Degrees * Math.PI / 180.0);
            return new JdMatrix33(new double[,] { { c, s, 0 }, { -s, c, 0 }, { 0, 0, 1 } });
        }

        public static JdMatrix33 operator *(JdMatrix33 A, JdMatrix33 B)
        {
            double[,] r = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        r[i, j] += A.m[i, k] * B.m[k, j];
            return new JdMatrix33(r);
        }
    }
}
