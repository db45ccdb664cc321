using System;

namespace Teltatro
{
    /// <summary>
    /// A line segment in the plane from P1 to P2.
    /// </summary>
    [Serializable]
    public class JLine2D
    {
        public JPoint2D P1;
        public JPoint2D P2;

        public JLine2D(JPoint2D P1, JPoint2D P2)
        {
            this.P1 = P1;
            this.P2 = P2;
        }
    }
}
