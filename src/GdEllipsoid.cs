using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltatro
{
    /// <summary>
    /// Object to represent an ellipsoid in 3D space. it is a GraphicalRepresentation of a JdEllipsoid
    /// </summary>
    public class GdEllipsoid : GdObject
    {
        /// <summary>
        /// Linked JdEllipsoid object
        /// </summary>
        public JdEllipsoid JdEllipsoid;
        /// <summary>
        /// Intern variable for the lower color
        /// </summary>
        JColor Color1;
        /// <summary>
        /// Intern variable for the upper color
        /// </summary>
        JColor Color2;
        /// <summary>
        /// Intern variable for the number of points that are used to represent this object on screen
        /// </summary>
        int nPoints;
        /// <summary>
        /// Intern variable for a texture image (note that when set, it should also adjust the texture coordinates for the polygons)
        /// </summary>
        public JImage Texture = null;
        /// <summary>
        /// Specifies if this ellipsoid is filles or not
        /// </summary>
        public bool Fill = false;
        /// <summary>
        /// Specifies if the PM of the dEllipsoid should be shown on screen or not
        /// </summary>
        public bool ShowPm = true;
        /// <summary>
        /// Constructor for an Ellipsoid
        /// </summary>
        /// <param name="JdEllipsoid">Linked JdEllipsoid object</param>
        /// <param name="nPs">Intern variable for the number of points that are used to represent this object on screen</param>
        /// <param name="C1">Intern variable for the lower color</param>
        /// <param name="C2">Intern variable for the upper color</param>
        public GdEllipsoid(JdEllipsoid JdEllipsoid, int nPs, JColor C1, JColor C2)
        {
            this.JdEllipsoid = JdEllipsoid;
            nPoints = nPs;
            Color1 = C1;
            Color2 = C2;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdPoint Translation = new JdPoint();
            dVector3 Rotation = new dVector3();
            int NumberOfVertices = nPoints * nPoints;
            JdVertex[] vertices = new JdVertex[NumberOfVertices];
            int nCurrentVertex = 0;
            double offset = (double)180 / (nPoints - 1);
            double TxtOffset = (double)1 / nPoints;
            int cnt = 0;
            double x = 1.0f;
            double y = 0;
            double curPhi = -90;
            for (int P = 0; P < nPoints; P++)
            {
                if (curPhi > 90)
                    curPhi = 90;
                if (P == nPoints - 1)
                    curPhi = 90;
                dHorizontalEllipseResult res = JdEllipsoid.getEllipseHorizontal(curPhi);
                if (!res.isEllipse)
                {
                    x = 1.0f;
                    for (int A = 0; A < nPoints; A++)
                    {
                        vertices[nCurrentVertex] = new JdVertex(new JdPoint(res.P.x, res.P.y, res.P.z)
                            , Color1, new JdPoint2D(x, y));
                        nCurrentVertex++;
                        x -= TxtOffset;
                    }
                }
                else
                {
                    JdPoint[] Points = res.E.getPoints(0, 360, nPoints);
                    x = 1.0f;
                    foreach (JdPoint p in Points)
                    {
                        vertices[nCurrentVertex] = new JdVertex(p
                            , Color1, new JdPoint2D(x, y));
                        nCurrentVertex++;
                        x -= TxtOffset;
                    }
                }
                cnt++;
                curPhi += offset;
                y += TxtOffset;
            }
            List<int> IB = new List<int>();
            for (int i = 0; i < nPoints - 1; i++)
            {
                for (int j = 0; j < nPoints; j++)
                {
                    int a = (i * nPoints) + j;
                    int b = a + 1;
                    if (j == nPoints - 1)
                        b = i * nPoints;
                    int c = a + nPoints;
                    int d = c + 1;
                    if (j == nPoints - 1)
                        d = (i + 1) * nPoints;
                    IB.Add(b);
                    IB.Add(c);
                    IB.Add(a);
                    IB.Add(b);
                    IB.Add(d);
                    IB.Add(c);
                }
            }
            IndexBuffer indb = new IndexBuffer(IB.ToArray());
            return new JdGeoObject3D("Ellipsoid", Translation, Rotation, vertices, indb, PrimitiveTypes.TRIANGLES, Texture);
        }
    }
}
