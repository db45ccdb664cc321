using System;

namespace Teltatro
{
    /// <summary>
    /// A plane polygon in 3D space: its border and the polygons cut out of it (windows).
    /// </summary>
    [Serializable]
    public class JPolygon
    {
        public JPoint[] BorderPoints;
        /// <summary>
        /// The windows; an empty array when there are none.
        /// </summary>
        public JPolygon[] WindowPolygons;

        public JPolygon(JPoint[] BorderPoints)
            : this(BorderPoints, new JPolygon[0])
        {
        }

        public JPolygon(JPoint[] BorderPoints, JPolygon[] WindowPolygons)
        {
            this.BorderPoints = BorderPoints;
            this.WindowPolygons = WindowPolygons == null ? new JPolygon[0] : WindowPolygons;
        }

        /// <summary>
        /// Unit normal (P2-P1)^(P3-P1) of the first three border points; (0,0,1) with fewer points.
        /// </summary>
        public Vector3 N
        {
            get
            {
                if (BorderPoints.Length < 3) return new Vector3(0, 0, 1);
                Vector3 Normal = (BorderPoints[1] - BorderPoints[0]) ^ (BorderPoints[2] - BorderPoints[0]);
                Normal.Normalize();
                return Normal;
            }
        }
    }
}
