using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a line in 2D space. it is a GraphicalRepresentation of a JdLine2D
    /// </summary>
    public class GdLine2D : GdObject2D
    {
        /// <summary>
        /// JdLine linked to this object
        /// </summary>
        public JdLine2D MLine;
        /// <summary>
        /// Intern variable for the starting color
        /// </summary>
        public JColor C1;
        /// <summary>
        /// Intern variable for the end color
        /// </summary>
        public JColor C2;
        /// <summary>
        /// Constructor for a Line
        /// </summary>
        /// <param name="MLine">JdLine linked to this object</param>
        /// <param name="C1">Intern variable for the starting color</param>
        public GdLine2D(JdLine2D MLine, JColor C1) : base()
        {
            this.MLine = MLine;
            this.C1 = C1;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public  override JdGeoObject2D ToGeoObject2D()
        {
            JdGeoObject2D ret;
            string Name = "GLine";
            JdPoint2D[] Points = new JdPoint2D[2];
            Points[0] = MLine.P1;
            Points[1] = MLine.P2;
            ret = new JdGeoObject2D(Name, new JdPoint2D(0, 0), 0, Points, C1, PrimitiveTypes.LINE_STRIP);
            return ret;
        }
    }
}
