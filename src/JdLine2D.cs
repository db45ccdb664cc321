using System;

namespace Teltatro
{
    /// <summary>
    /// A line segment in the plane from P1 to P2, double twin of JLine2D.
    /// </summary>
    [Serializable]
    public class JdLine2D
    {
        public JdPoint2D P1;
        public JdPoint2D P2;

        public JdLine2D(JdPoint2D P1, JdPoint2D P2)
        {
            this.P1 = P1;
            this.P2 = P2;
        }
    }
}
