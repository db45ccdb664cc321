using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a surface in 3D space. it is a GraphicalRepresentation of a JdSurface
    /// </summary>
    public class GdSurface : GdObject
    {
        /// <summary>
        /// JSurface that is linked to this object
        /// </summary>
        private JdSurface Surface;
        /// <summary>
        /// Intern variable for number of X-Points that should be used to represent this object
        /// </summary>
        private int nIPsU;
        /// <summary>
        /// Intern variable for number of Y-Points that should be used to represent this object
        /// </summary>
        private int nIPsV;
        /// <summary>
        /// Constructor for a surface
        /// </summary>
        /// <param name="Surface">Intern JSurface</param>
        /// <param name="nIPsU">Intern variable for number of X-Points that should be used to represent this object</param>
        /// <param name="nIPsV">Intern variable for number of Y-Points that should be used to represent this object</param>
        public GdSurface(JdSurface Surface, int nIPsU, int nIPsV)
        {
            this.Surface = Surface;
            this.nIPsU = nIPsU;
            this.nIPsV = nIPsV;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            List<int> IB = new List<int>();
            JdPoint[,] Points = Surface.getPoints(Surface.MinValueU, Surface.MaxValueU, nIPsU, Surface.MinValueV, Surface.MaxValueV, nIPsV);
            for (int V = 0; V < nIPsV - 1; V++)
            {
                for (int U = 0; U < nIPsU - 1; U++)
                {
                    //Triangle 1
                    IB.Add(U + V * nIPsU);
                    IB.Add(U + V * nIPsU + 1);
                    IB.Add(U + (V + 1) * nIPsU + 1);
                    //Triangle 2
                    IB.Add(U + V * nIPsU);
                    IB.Add(U + (V + 1) * nIPsU + 1);
                    IB.Add(U + (V + 1) * nIPsU);
                }
            }
            JdVertex[] Vertices = new JdVertex[nIPsU * nIPsV];
            int CurVIndex = 0;
            for (int y = 0; y < nIPsV; y++)
                for (int x = 0; x < nIPsU; x++)
                {
                    JdVertex V = new JdVertex();
                    V.Position = Points[x, y];
                    V.Color = new JColor(1, 1, 0);
                    Vertices[CurVIndex] = V;
                    CurVIndex++;
                }
            IndexBuffer ib = new IndexBuffer(IB.ToArray());
            JdGeoObject3D ret = new JdGeoObject3D("Surface", new JdPoint(), new dVector3(), Vertices, ib, PrimitiveTypes.TRIANGLES, null);
            return ret;
        }
    }
}
