using System;

namespace Teltatro
{
    /// <summary>
    /// A polygon in the plane: its border and the polygons cut out of it (windows); double twin of JPolygon2D.
    /// </summary>
    [Serializable]
    public class JdPolygon2D
    {
        public JdPoint2D[] BorderPoints;
        /// <summary>
        /// The windows; an empty array when there are none.
        /// </summary>
        public JdPolygon2D[] WindowPolygons;

        public JdPolygon2D(JdPoint2D[] BorderPoints)
            : this(BorderPoints, new JdPolygon2D[0])
        {
        }

        public JdPolygon2D(JdPoint2D[] BorderPoints, JdPolygon2D[] WindowPolygons)
        {
            this.BorderPoints = BorderPoints;
            this.WindowPolygons = WindowPolygons == null ? new JdPolygon2D[0] : WindowPolygons;
        }
    }
}
