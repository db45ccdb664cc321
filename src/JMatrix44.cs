using System;

namespace Teltatro
{
    /// <summary>
    /// 3D transform. 4x4 matrix for row vectors (p' = p*M), so A*B applies A first, then B.
    /// </summary>
    [Serializable]
    public struct JMatrix44
    {
        /// <summary>
        /// The elements, m[row, column]; the last row holds the translation.
        /// </summary>
        public readonly float[,] m;

        public JMatrix44(float[,] Elements)
        {
            m = Elements;
        }

        public static JMatrix44 Translation3D(Vector3 V)
        {
            return new JMatrix44(new float[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { V.x, V.y, V.z, 1 } });
        }

        /// <summary>
        /// Right-handed turns by the degrees in Degrees.x about the x axis, then Degrees.y about y,
        /// then Degrees.z about z.
        /// </summary>
        public static JMatrix44 RotationRightHandDEG(Vector3 Degrees)
        {
            float cx = (float)Math.Cos(Degrees.x * Math.PI / 180.0), sx = (float)Math.Sin(Degrees.x * Math.PI / 180.0);
            float cy = (float)Math.Cos(Degrees.y * Math.PI / 180.0), sy = (float)Math.Sin(Degrees.y * Math.PI / 180.0);
            float cz = (float)Math.Cos(Degrees.z * Math.PI / 180.0), sz = (float)Math.Sin(Degrees.z * Math.PI / 180.0);
            JMatrix44 Rx = new JMatrix44(new float[,] { { 1, 0, 0, 0 }, { 0, cx, sx, 0 }, { 0, -sx, cx, 0 }, { 0, 0, 0, 1 } });
            JMatrix44 Ry = new JMatrix44(new float[,] { { cy, 0, -sy, 0 }, { 0, 1, 0, 0 }, { sy, 0, cy, 0 }, { 0, 0, 0, 1 } });
            JMatrix44 Rz = new JMatrix44(new float[,] { { cz, sz, 0, 0 }, { -sz, cz, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
            return Rx * Ry * Rz;
        }

        public static JMatrix44 operator *(JMatrix44 A, JMatrix44 B)
        {
            float[,] r = new float[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += A.m[i, k] * B.m[k, j];
            return new JMatrix44(r);
        }
    }
}
