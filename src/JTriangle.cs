using System;

namespace Teltatro
{
    /// <summary>
    /// A triangle in 3D space given by its three corners.
    /// </summary>
    [Serializable]
    public class JTriangle
    {
        public JPoint P1;
        public JPoint P2;
        public JPoint P3;

        public JTriangle(JPoint P1, JPoint P2, JPoint P3)
        {
            this.P1 = P1;
            this.P2 = P2;
            this.P3 = P3;
        }
    }
}
