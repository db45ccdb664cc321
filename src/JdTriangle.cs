using System;

namespace Teltatro
{
    /// <summary>
    /// A triangle in 3D space given by its three corners, double twin of JTriangle.
    /// </summary>
    [Serializable]
    public class JdTriangle
    {
        public JdPoint P1;
        public JdPoint P2;
        public JdPoint P3;

        public JdTriangle(JdPoint P1, JdPoint P2, JdPoint P3)
        {
            this.P1 = P1;
            this.P2 = P2;
            this.P3 = P3;
        }
    }
}
