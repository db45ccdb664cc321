using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a circle in 2D space. it is a GraphicalRepresentation of a JdCircle2D
    /// </summary>
    public class GdCircle2D : GdObject2D
    {
        /// <summary>
        /// JCircle linked to this object
        /// </summary>
        public JdCircle2D JdCircle;
        /// <summary>
        /// Color of the object
        /// </summary>
        public JColor Color;
        /// <summary>
        /// Intern helper object will be initialized when the mesh is being filled
        /// </summary>
        GdPolygon2D GRep;
        /// <summary>
        /// Number of points that should be used to approximate the circle (standard: 20)
        /// </summary>
        public int nPoints = 20;
        /// <summary>
        /// Specifies if the mesh should be filled or not
        /// If set to false, the mesh will consist only of its lines
        /// </summary>
        public bool Fill = true;
        /// <summary>
        /// Specifies if the PM of this circle should be shown or not
        /// </summary>
        public bool ShowPm = false;
        /// <summary>
        /// Constructor for a GCircle that will be drawn to the screen
        /// </summary>
        /// <param name="JdCircle">JCircle linked to this object</param>
        /// <param name="Color">Color of the object</param>
        /// <param name="nIPs">Number of points that should be used to approximate the circle (standard: 20)</param>
        public GdCircle2D(JdCircle2D JdCircle, JColor Color, int nIPs) : base()
        {
            this.JdCircle = JdCircle;
            this.Color = Color;
            nPoints = nIPs;
        }
        /// <summary>
        /// Method to translate this object into a geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public override JdGeoObject2D ToGeoObject2D()
        {
            JdGeoObject2D ret;
            JdPoint2D[] Points;
            if (Fill)
            {
                Points = JdCircle.getPoints360Deg(nPoints);
                JdVertex2D[] VPoints = new JdVertex2D[nPoints];
                for (int i = 0; i < nPoints; i++)
                    VPoints[i] = new JdVertex2D(Points[i], Color);
                GRep = new GdPolygon2D(VPoints, null);
                ret = GRep.ToGeoObject2D();
            }
            else
            {
                Points = JdCircle.getPoints(0, 360, nPoints);
                ret = new JdGeoObject2D("GCircle", new JdPoint2D(0,0),0,Points, Color, PrimitiveTypes.LINE_STRIP);
            }
            return ret;
        }
    }
}
