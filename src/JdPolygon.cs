using System;

namespace Teltatro
{
    /// <summary>
    /// A plane polygon in 3D space: its border and the polygons cut out of it (windows); double twin of JPolygon.
    /// </summary>
    [Serializable]
    public class JdPolygon
    {
        public JdPoint[] BorderPoints;
        /// <summary>
        /// The windows; an empty array when there are none.
        /// </summary>
        public JdPolygon[] WindowPolygons;

        public JdPolygon(JdPoint[] BorderPoints)
            : this(BorderPoints, new JdPolygon[0])
        {
        }

        public JdPolygon(JdPoint[] BorderPoints, JdPolygon[] WindowPolygons)
        {
            this.BorderPoints = BorderPoints;
            this.WindowPolygons = WindowPolygons == null ? new JdPolygon[0] : WindowPolygons;
        }

        /// <summary>
        /// Unit normal (P2-P1)^(P3-P1) of the first three border points; (0,0,1) with fewer points.
        /// </summary>
        public dVector3 N
        {
            get
            {
                if (BorderPoints.Length < 3) return new dVector3(0, 0, 1);
                dVector3 Normal = (BorderPoints[1] - BorderPoints[0]) ^ (BorderPoints[2] - BorderPoints[0]);
                Normal.Normalize();
                return Normal;
            }
        }
    }
}
