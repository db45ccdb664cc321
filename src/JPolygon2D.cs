using System;

namespace Teltatro
{
    /// <summary>
    /// A polygon in the plane: its border and the polygons cut out of it (windows).
    /// </summary>
    [Serializable]
    public class JPolygon2D
    {
        public JPoint2D[] BorderPoints;
        /// <summary>
        /// The windows; an empty array when there are none.
        /// </summary>
        public JPolygon2D[] WindowPolygons;

        public JPolygon2D(JPoint2D[] BorderPoints)
            : this(BorderPoints, new JPolygon2D[0])
        {
        }

        public JPolygon2D(JPoint2D[] BorderPoints, JPolygon2D[] WindowPolygons)
        {
            this.BorderPoints = BorderPoints;
            this.WindowPolygons = WindowPolygons == null ? new JPolygon2D[0] : WindowPolygons;
        }
    }
}
