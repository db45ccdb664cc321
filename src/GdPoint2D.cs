using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a point in 2D space. it is a GraphicalRepresentation of a JdPoint
    /// </summary>
    [Serializable]
    public class GdPoint2D : GdObject2D
    {
        /// <summary>
        /// Intern variable for  the linked JdPoint
        /// </summary>
        public JdPoint2D MPoint;
        /// <summary>
        /// Intern variable for color
        /// </summary>
        public JColor C;

        /// <summary>
        /// Defines the thickness of the point
        /// </summary>
        public int Thickness = 3;

        /// <summary>
        /// Defines wether this point has a label or not
        /// </summary>
        private bool label = false;
        /// <summary>
        /// Constructor for a Point
        /// </summary>
        /// <param name="x">x axis</param>
        /// <param name="y">y axis</param>
        /// <param name="C">Intern variable for C olor</param>
        public GdPoint2D(double x, double y, JColor C)
            : base()
        {
            MPoint = new JdPoint2D(x, y);
            this.C = C;
        }
        /// <summary>
        /// Constructor for a Point
        /// </summary>
        /// <param name="MPoint">Linked JPoint</param>
        /// <param name="C">Color that this point has</param>
        public GdPoint2D(JdPoint2D MPoint, JColor C)
            : base()
        {
            this.MPoint = MPoint;
            this.C = C;
        }
        /// <summary>
        /// Constructor for Points that are supposed to have labels
        /// </summary>
        /// <param name="MPoint">Linked JPoint</param>
        /// <param name="C">Color that this point has</param>
        /// <param name="label">True for labeled points</param>
        public GdPoint2D(JdPoint2D MPoint, JColor C, bool label) : base()
        {
            this.MPoint = MPoint;
            this.C = C;
            this.label = label;
        }
        /// <summary>
        /// Constructor for Points that are supposed to have labels
        /// </summary>
        /// <param name="VP">Linked JPoint</param>
        /// <param name="label">True for labeled points</param>
        public GdPoint2D(JdVertex2D VP, bool label) : base()
        {
            MPoint = VP.Position;
            C = VP.Color;
            this.label = label;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public override JdGeoObject2D ToGeoObject2D()
        {
            JdVertex2D[] Vertices = new JdVertex2D[1];
            Vertices[0] = new JdVertex2D(MPoint, C);
            JdGeoObject2D ret = new JdGeoObject2D("GPoint", new JdPoint2D(0,0), 0, Vertices, new IndexBuffer(1), PrimitiveTypes.POINTS);
            if(label)
                ret.LabelAllPoints(C);
            ret.PointSize = Thickness;
            return ret;
        }
    }
}
