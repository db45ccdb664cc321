using System;

namespace Teltatro
{
    /// <summary>
    /// A line segment in 3D space from P1 to P2.
    /// </summary>
    [Serializable]
    public class JLine
    {
        public JPoint P1;
        public JPoint P2;

        public JLine(JPoint P1, JPoint P2)
        {
            this.P1 = P1;
            this.P2 = P2;
        }
    }
}
