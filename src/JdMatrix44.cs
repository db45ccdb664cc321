using System;

namespace Teltatro
{
    /// <summary>
    /// 3D transform, double twin of JMatrix44. 4x4 matrix for row vectors (p' = p*M), so A*B applies A first, then B.
    /// </summary>
    [Serializable]
    public struct JdMatrix44
    {
        /// <summary>
        /// The elements, m[row, column]; the last row holds the translation.
        /// </summary>
        public readonly double[,] m;

        public JdMatrix44(double[,] Elements)
        {
            m = Elements;
        }

        public static JdMatrix44 Translation3D(dVector3 V)
        {
            return new JdMatrix44(new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { V.x, V.y, V.z, 1 } });
        }

        /// <summary>
        /// Right-handed turns by the degrees in Degrees.x about the x axis, then Degrees.y about y,
        /// then Degrees.z about z.
        /// </summary>
        public static JdMatrix44 RotationRightHandDEG(dVector3 Degrees)
        {
            double cx = Math.Cos(Degrees.x * Math.PI / 180.0), sx = Math.Sin(Degrees.x * Math.PI / 180.0);
            double cy = Math.Cos(Degrees.y * Math.PI / 180.0), sy = Math.Sin(Degrees.y * Math.PI / 180.0);
            double cz = Math.Cos(Degrees.z * Math.PI / 180.0), sz = Math.Sin(Degrees.z * Math.PI / 180.0);
            JdMatrix44 Rx = new JdMatrix44(new double[,] { { 1, 0, 0, 0 }, { 0, cx, sx, 0 }, { 0, -sx, cx, 0 }, { 0, 0, 0, 1 } });
            JdMatrix44 Ry = new JdMatrix44(new double[,] { { cy, 0, -sy, 0 }, { 0, 1, 0, 0 }, { sy, 0, cy, 0 }, { 0, 0, 0, 1 } });
            JdMatrix44 Rz = new JdMatrix44(new double[,] { { cz, sz, 0, 0 }, { -sz, cz, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
            return Rx * Ry * Rz;
        }

        public static JdMatrix44 operator *(JdMatrix44 A, JdMatrix44 B)
        {
            double[,] r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += A.m[i, k] * B.m[k, j];
            return new JdMatrix44(r);
        }
    }
}
