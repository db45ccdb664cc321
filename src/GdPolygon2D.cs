using System;
using System.Collections;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a polygon (2D with width) in 2D space. it is a GraphicalRepresentation of a JdPolygon2D
    /// </summary>
    public class GdPolygon2D : GdObject2D
    {
        public static bool EndTess;
        /// <summary>
        /// This array contains all vertices of this polygon and all polygons that serve as "holes"
        /// </summary>
        public JdVertex2D[] BorderPoints;
        /// <summary>
        /// Array of polygons that serve as holes withing this polygon
        /// </summary>
        public GdPolygon2D[] WindowPolygons;
        public JdVertex2D[] AllPoints
        {
            get
            {
                ArrayList Vertices = new ArrayList();
                foreach (JdVertex2D v in this.BorderPoints)
                    Vertices.Add(v);
                if (WindowPolygons != null)
                {
                    foreach (GdPolygon2D P in WindowPolygons)
                    {
                        foreach (JdVertex2D v in P.BorderPoints)
                            Vertices.Add(v);
                    }
                }
                foreach (JdVertex2D v in AdditionalRenderPoints)
                    Vertices.Add(v);
                JdVertex2D[] ret = new JdVertex2D[Vertices.Count];
                for (int i = 0; i < Vertices.Count; i++)
                    ret[i] = (JdVertex2D)Vertices[i];
                return ret;
            }
        }
        /// <summary>
        /// Returns a tesselated polygon out of this mesh
        /// </summary>
        public virtual JdPolygon2D JdPolygon
        {
            get
            {
                JdPolygon2D ret;
                JdPoint2D[] CtrlPoints = new JdPoint2D[this.BorderPoints.Length];
                for (int i = 0; i < this.BorderPoints.Length; i++)
                    CtrlPoints[i] = BorderPoints[i].Position;
                if (this.WindowPolygons != null)
                {
                    JdPolygon2D[] Windows = new JdPolygon2D[this.WindowPolygons.Length];
                    for (int i = 0; i < this.WindowPolygons.Length; i++)
                        Windows[i] = WindowPolygons[i].JdPolygon;
                    ret = new JdPolygon2D(CtrlPoints, Windows);
                }
                else
                    ret = new JdPolygon2D(CtrlPoints);
                return ret;
            }
        }
        /// <summary>
        /// Returns a tesselation on this mesh
        /// </summary>
        public ArrayList TesselateIndices
        {
            get
            {
                if (!m_IsTesselated)
                    this.Tesselate();
                return this.TessInfo;
            }
        }
        private bool m_IsTesselated = false;
        private ArrayList TessInfo;
        /// <summary>
        /// Vertices added by the tesselator where contours cross, following the border and window vertices in AllPoints
        /// </summary>
        public JdVertex2D[] AdditionalRenderPoints = new JdVertex2D[0];
        /// <summary>
        /// Specifies if the polygon should be filled or not
        /// </summary>
        public bool Fill = true;
        private ArrayList BorderPointsAsDoubles = new ArrayList();
        private ArrayList IntPointers = new ArrayList();

        /// <summary>
        /// Constructor for a Polygon
        /// </summary>
        /// <param name="MPg">Target JPolygon</param>
        /// <param name="Color">Color that the polygon sould have</param>
        public GdPolygon2D(JdPolygon2D MPg, JColor Color)
        {
            this.BorderPoints = new JdVertex2D[MPg.BorderPoints.Length];
            for (int i = 0; i < MPg.BorderPoints.Length; i++)
            {
                this.BorderPoints[i] = new JdVertex2D(MPg.BorderPoints[i], Color);
            }
            this.WindowPolygons = new GdPolygon2D[MPg.WindowPolygons.Length];
            int cnt = 0;
            foreach (JdPolygon2D P in MPg.WindowPolygons)
            {
                GdPolygon2D Pg = new GdPolygon2D(P, Color);
                WindowPolygons[cnt] = Pg;
                cnt++;
            }
        }
        /// <summary>
        /// Constructor for a Polygon
        /// </summary>
        /// <param name="Vertices">Vertices</param>
        /// <param name="Windows">Windows</param>
        public GdPolygon2D(JdVertex2D[] Vertices, GdPolygon2D[] Windows)
        {
            this.BorderPoints = Vertices;
            if (Windows != null)
            {
                WindowPolygons = Windows;
            }
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public override JdGeoObject2D ToGeoObject2D()
        {
            if (Fill)
            {
                JdGeoObject2D ret;
                ArrayList Results = this.TesselateIndices;
                IndexBuffer[] IBs = new IndexBuffer[Results.Count];
                PrimitiveTypes[] Types = new PrimitiveTypes[Results.Count];
                for (int i = 0; i < Results.Count; i++)
                {
                    ArrayList Res = (ArrayList)Results[i];
                    Types[i] = (PrimitiveTypes)Res[0];
                    int[] ib = new int[Res.Count - 1];
                    for (int k = 1; k < Res.Count; k++)
                    {
                        ib[k - 1] = (int)Res[k];
                    }
                    IBs[i] = new IndexBuffer(ib);
                }
                ret = new JdGeoObject2D("GPolygon", new JdPoint2D(0, 0), 0, AllPoints, IBs, Types);
                return ret;
            }
            else
            {
                int[] ib = new int[BorderPoints.Length + 1];
                for (int i = 0; i < BorderPoints.Length; i++)
                {
                    ib[i] = i;
                }
                ib[BorderPoints.Length] = 0;
                IndexBuffer Ib = new IndexBuffer(ib);
                JdGeoObject2D ret = new JdGeoObject2D("GPolygon", new JdPoint2D(0, 0), 0, BorderPoints, Ib, PrimitiveTypes.LINE_STRIP);
                return ret;
            }
        }
        /// <summary>
        /// Helper method to tesselate a mesh
        /// </summary>
        private void Tesselate()
        {
            ITesselator tess = new JGluTesselator();
            tess.InitTesselator(false);
            tess.BeginPolygon();
            tess.BeginContour();
            int cnt = 0;
            foreach (JdPoint2D P in this.JdPolygon.BorderPoints)
            {
                tess.Vertex(P.x, P.y, 0, cnt);
                cnt++;
            }
            tess.EndContour();
            if (WindowPolygons != null)
            {
                foreach (GdPolygon2D p in WindowPolygons)
                {
                    tess.BeginContour();
                    foreach (JdPoint2D P in p.JdPolygon.BorderPoints)
                    {
                        tess.Vertex(P.x, P.y, 0, cnt);
                        cnt++;
                    }
                    tess.EndContour();
                }
            }
            tess.EndPolygon();
            do
            {
            }
            while (!tess.TesselationFinished());
            m_IsTesselated = true;
            this.TessInfo = tess.TessInfo();
            JVertex[] Added = tess.GetAddionalRenderPoints();
            AdditionalRenderPoints = new JdVertex2D[Added.Length];
            for (int i = 0; i < Added.Length; i++)
                AdditionalRenderPoints[i] = new JdVertex2D(new JdPoint2D(Added[i].Position.x, Added[i].Position.y), Added[i].Color);
        }
    }
}
