using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a helix in 3D space. it is a GraphicalRepresentation of a JdHelix
    /// </summary>
    public class GdHelix : GdObject
    {
        /// <summary>
        /// JdHelix that is linked to this object
        /// </summary>
        public JdHelix MHelix;
        /// <summary>
        /// Intern variable for color
        /// </summary>
        public JColor C1;
        /// <summary>
        /// Intern variable for the number of points that the helix should consist of
        /// </summary>
        public int nPoints = 30;
        /// <summary>
        /// Constructor for a helix
        /// </summary>
        /// <param name="MHelix">JdHelix that is linked to this object</param>
        /// <param name="C1">Color that this helix has</param>
        public GdHelix(JdHelix MHelix, JColor C1)
        {
            this.MHelix = MHelix;
            this.C1 = C1;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdPoint[] Points = MHelix.getPointsFullExtend(nPoints);
            JdGeoObject3D ret = new JdGeoObject3D("Helix", Points, C1, PrimitiveTypes.LINE_STRIP);
            return ret;
        }
    }
}
