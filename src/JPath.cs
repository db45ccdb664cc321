using System;
using System.Collections.Generic;

namespace Teltatro
{
    /// <summary>
    /// A path through 3D space: its points in order.
    /// </summary>
    [Serializable]
    public class JPath
    {
        public List<JdPoint> Points;

        public JPath(List<JdPoint> Points)
        {
            this.Points = Points;
        }
    }
}
