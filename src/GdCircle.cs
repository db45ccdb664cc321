using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a Circle in 3D space. it is a GraphicalRepresentation of a JdCircle
    /// </summary>
    public class GdCircle : GdObject
    {
        /// <summary>
        /// JCircle linked to this object
        /// </summary>
        public JdCircle JdCircle;
        /// <summary>
        /// Color of the object
        /// </summary>
        public JColor Color;
        /// <summary>
        /// Intern helper object will be initialized when the mesh is being filled
        /// </summary>
        GdPolygon GRep;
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
        public GdCircle(JdCircle JdCircle, JColor Color, int nIPs)
        {
            this.JdCircle = JdCircle;
            this.Color = Color;
            nPoints = nIPs;
        }
        /// <summary>
        /// Method to translate this object into a geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdGeoObject3D ret;
            JdPoint[] Points;
            //Fill mesh
            if (Fill)
            {
                Points = JdCircle.getPoints360Deg(nPoints + 1);
                JdVertex[] vPoints = new JdVertex[nPoints];
                for (int i = 0; i < nPoints; i++)
                    vPoints[i] = new JdVertex(Points[i], Color);
                GRep = new GdPolygon("MCircle", vPoints, null, null);
                ret = GRep.TodGeoObject3D();
            }
            //Draw mesh
            else
            {
                Points = JdCircle.getPoints(0, 360, nPoints);
                ret = new JdGeoObject3D("MCircle", Points, Color, PrimitiveTypes.LINE_STRIP);
             }
            if (ShowPm)
            {
                GdPoint PmP = new GdPoint(JdCircle.Pm, Color);
                JdGeoObject3D PmPO = PmP.TodGeoObject3D();
                PmPO.AddTextFromVertex(0, "PM ", true, Color, 10);
                ret.addSubObject(PmPO);
            }
            return ret;
        }
    }
}
