using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent an ellipse in 2D space. it is a GraphicalRepresentation of a JdEllipse2D
    /// </summary>
    public class GdEllipse2D : GdObject2D
    {
        /// <summary>
        /// Linked JdEllipse2D object
        /// </summary>
        public JdEllipse2D JdEllipse;
        /// <summary>
        /// Intern variable for a polygon that is required to display an Ellipse properly when filled
        /// </summary>
        GdPolygon2D GRep;
        /// <summary>
        /// Intern variable for the color
        /// </summary>
        JColor Color;
        /// <summary>
        /// Intern variable for the number of points that are used to represent this object on screen
        /// </summary>
        int nPoints;
        /// <summary>
        /// Specifies if this ellipse is filles or not
        /// </summary>
        public bool Fill = false;
        /// <summary>
        /// Specifies if the PM of the dEllipse should be shown on screen or not
        /// </summary>
        public bool ShowPm = true;
        /// <summary>
        /// Constructor for an Ellipse
        /// </summary>
        /// <param name="JdEllipse">Linked JdEllipse object</param>
        /// <param name="nPs">Intern variable for the number of points that are used to represent this object on screen</param>
        /// <param name="C">Intern variable for the color</param>
        public GdEllipse2D(JdEllipse2D JdEllipse, int nPs, JColor C)
        {
            this.JdEllipse = JdEllipse;
            nPoints = nPs;
            Color = C;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public override JdGeoObject2D ToGeoObject2D()
        {
            JdGeoObject2D ret;
            JdPoint2D[] Points;
            if (Fill)
            {
                Points = JdEllipse.getPoints360Deg(nPoints);
                JdVertex2D[] VPoints = new JdVertex2D[nPoints];
                for (int i = 0; i < nPoints; i++)
                    VPoints[i] = new JdVertex2D(Points[i], Color);
                GRep = new GdPolygon2D(VPoints, null);
                ret = GRep.ToGeoObject2D();
            }
            else
            {
                Points = JdEllipse.getPoints(0,360,nPoints);
                ret = new JdGeoObject2D("GEllipse", new JdPoint2D(0, 0), 0, Points, Color, PrimitiveTypes.LINE_STRIP);
            }
            return ret;
        }
    }
}
