using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a point in 3D space. it is a GraphicalRepresentation of a JdPoint
    /// </summary>
    [Serializable]
    public class GdPoint : GdObject
    {
        /// <summary>
        /// Intern variable for  the linked JdPoint
        /// </summary>
        public JdPoint MPoint;
        /// <summary>
        /// Intern variable for color
        /// </summary>
        public JColor C;
        /// <summary>
        /// Defines wether this point has a label or not
        /// </summary>
        public bool label = false;
        /// <summary>
        /// Constructor for a Point
        /// </summary>
        /// <param name="x">x axis</param>
        /// <param name="y">y axis</param>
        /// <param name="z">z axis</param>
        /// <param name="C">Intern variable for C olor</param>
        public GdPoint(double x, double y, double z, JColor C)
        {
            MPoint = new JdPoint(x, y, z);
            this.C = C;
        }
        /// <summary>
        /// Constructor for a Point
        /// </summary>
        /// <param name="MPoint">Linked JdPoint</param>
        /// <param name="C">Color that this point has</param>
        public GdPoint(JdPoint MPoint, JColor C)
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
        public GdPoint(JdPoint MPoint, JColor C, bool label)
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
        public GdPoint(JdVertex VP, bool label)
        {
            MPoint = VP.Position;
            C = VP.Color;
            this.label = label;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdVertex[] Vertices = new JdVertex[1];
            Vertices[0] = new JdVertex(MPoint, C);
            JdGeoObject3D ret = new JdGeoObject3D("Point", new JdPoint(0,0,0), new dVector3(0,0,0), Vertices, new IndexBuffer(1), PrimitiveTypes.POINTS,null);
            ret.ObjectTransform();
            ret.WorldTransform();
            if (label)
                ret.LabelAllPoints(C);
            return ret;
        }
    }
}
