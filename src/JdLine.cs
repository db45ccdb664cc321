using System;

namespace Teltatro
{
    /// <summary>
    /// A line segment in 3D space from P1 to P2, double twin of JLine.
    /// </summary>
    [Serializable]
    public class JdLine
    {
        public JdPoint P1;
        public JdPoint P2;

        public JdLine(JdPoint P1, JdPoint P2)
        {
            this.P1 = P1;
            this.P2 = P2;
        }
    }
}
