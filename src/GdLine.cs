using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a line in 3D space. it is a GraphicalRepresentation of a JdLine
    /// </summary>
    public class GdLine : GdObject
    {
        /// <summary>
        /// JdLine linked to this object
        /// </summary>
        public JdLine MLine;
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
        public GdLine(JdLine MLine,  JColor C1)
        {
            this.MLine = MLine;
            this.C1 = C1;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdGeoObject3D ret;
            string Name = "Line";
            JdPoint[] Points = new JdPoint[2];
            Points[0] = MLine.P1;
            Points[1] = MLine.P2;
            ret = new JdGeoObject3D(Name, Points, C1, PrimitiveTypes.LINE_STRIP);
            return ret;
        }
    }
}
