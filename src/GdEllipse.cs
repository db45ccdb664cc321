using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent an ellipse in 3D space. it is a GraphicalRepresentation of a JdEllipse
    /// </summary>
    public class GdEllipse : GdObject
    {
        /// <summary>
        /// Linked JdEllipse object
        /// </summary>
        public JdEllipse JdEllipse;
        /// <summary>
        /// Intern variable for a polygon that is required to display an Ellipse properly when filled
        /// </summary>
        GdPolygon GRep;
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
        public GdEllipse(JdEllipse JdEllipse, int nPs, JColor C)
        {
            this.JdEllipse = JdEllipse;
            nPoints = nPs;
            Color = C;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdGeoObject3D ret;
            JdPoint[] Points;
            if (Fill)
            {
                Points = JdEllipse.getPoints360Deg(nPoints + 1);
                JdVertex[] vPoints = new JdVertex[nPoints];
                for (int i = 0; i < nPoints; i++)
                    vPoints[i] = new JdVertex(Points[i], Color);
                GRep = new GdPolygon("MCircle", vPoints, null, null);
                ret = GRep.TodGeoObject3D();
            }
            //Draw mesh
            else
            {
                Points = JdEllipse.getPoints(0,360, nPoints);
                ret = new JdGeoObject3D("MCircle", Points, Color, PrimitiveTypes.LINE_STRIP);
            }
            if (ShowPm)
            {
                GdPoint PmP = new GdPoint(JdEllipse.Pm, Color);
                JdGeoObject3D PmPO = PmP.TodGeoObject3D();
                PmPO.AddTextFromVertex(0, "PM ", true, Color, 10);
                ret.addSubObject(PmPO);
            }
            return ret;
        }
    }
}
