using System;
using System.Collections;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a polygon (2D with width) in 3D space. it is a GraphicalRepresentation of a JdPolygon
    /// </summary>
    public class GdPolygon : GdObject
    {
        public static bool EndTess;
        /// <summary>
        /// This array contains all vertices of this polygon and all polygons that serve as "holes"
        /// </summary>
        public JdVertex[] BorderPoints;
        /// <summary>
        /// Array of polygons that serve as holes withing this polygon
        /// </summary>
        public GdPolygon[] WindowPolygons;
        /// <summary>
        /// Name of the object
        /// </summary>
        public string Name;
        public JdVertex[] AllPoints
        {
            get
            {
                ArrayList Vertices = new ArrayList();
                foreach (JdVertex v in this.BorderPoints)
                    Vertices.Add(v);
                if (WindowPolygons != null)
                {
                    foreach (GdPolygon P in WindowPolygons)
                    {
                        foreach (JdVertex v in P.BorderPoints)
                            Vertices.Add(v);
                    }
                }
                foreach (JdVertex v in AdditionalRenderPoints)
                    Vertices.Add(v);
                JdVertex[] ret = new JdVertex[Vertices.Count];
                for (int i = 0; i < Vertices.Count; i++)
                    ret[i] = (JdVertex)Vertices[i];
                return ret;
            }
        }
        private bool m_IsTesselated = false;
        /// <summary>
        /// Returns a tesselated polygon out of this mesh
        /// </summary>
        public virtual JdPolygon JdPolygon
        {
            get
            {
                JdPolygon ret;
                JdPoint[] CtrlPoints = new JdPoint[this.BorderPoints.Length];
                for (int i = 0; i < this.BorderPoints.Length; i++)
                    CtrlPoints[i] = BorderPoints[i].Position;
                if (this.WindowPolygons != null)
                {
                    JdPolygon[] Windows = new JdPolygon[this.WindowPolygons.Length];
                    for (int i = 0; i < this.WindowPolygons.Length; i++)
                        Windows[i] = WindowPolygons[i].JdPolygon;
                    ret = new JdPolygon(CtrlPoints, Windows);
                }
                else
                    ret = new JdPolygon(CtrlPoints);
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
        private ArrayList TessInfo;
        /// <summary>
        /// Points added to the polygon where its contours cross
        /// </summary>
        public JdVertex[] AdditionalRenderPoints = new JdVertex[0];
        /// <summary>
        /// Texture for this polygon
        /// </summary>
        public JImage Texture = new JImage("");
        /// <summary>
        /// Specifies if the outer border should be shown or not
        /// </summary>
        public bool ShowBorder = false;
        /// <summary>
        /// Constructor for a polygon
        /// </summary>
        /// <param name="Name">Name of the object</param>
        /// <param name="MPg">Corresponding JdPolygon</param>
        /// <param name="Color">Color of this polygon</param>
        public GdPolygon(string Name, JdPolygon MPg, JColor Color)
        {
            BorderPoints = new JdVertex[MPg.BorderPoints.Length];
            for (int i = 0; i < MPg.BorderPoints.Length; i++)
            {
                BorderPoints[i] = new JdVertex(MPg.BorderPoints[i], Color, new JdPoint2D(0, 0));
            }
            this.WindowPolygons = new GdPolygon[MPg.WindowPolygons.Length];
            int cnt = 0;
            foreach (JdPolygon P in MPg.WindowPolygons)
            {
                GdPolygon Pg = new GdPolygon("Window" + cnt, P, Color);
                WindowPolygons[cnt] = Pg;
                cnt++;
            }
            this.Name = Name;
            this.Texture = null;
        }
        /// <summary>
        /// Constructor for a Polygon
        /// </summary>
        /// <param name="Name">Name of the object</param>
        /// <param name="Vertices">Vertices</param>
        /// <param name="Windows">Windows</param>
        /// <param name="Texture">Texture</param>
        public GdPolygon(string Name, JdVertex[] Vertices, GdPolygon[] Windows, JImage Texture)
        {
            this.Name = Name;
            this.BorderPoints = Vertices;
            if (Windows != null)
            {
                WindowPolygons = Windows;
                J.LOG(WindowPolygons);
            }
            this.Texture = Texture;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            JdGeoObject3D ret;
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
            ret = new JdGeoObject3D(Name, new JdPoint(0, 0, 0), new dVector3(0, 0, 0), AllPoints, IBs, Types, Texture);
            if (ShowBorder)
            {
                JdPoint[] Points = new JdPoint[BorderPoints.Length + 1];
                for (int i = 0; i < BorderPoints.Length; i++)
                    Points[i] = BorderPoints[i].Position;
                Points[BorderPoints.Length] = Points[0];
                JdGeoObject3D Border = new JdGeoObject3D(Name + "Border", Points, new JColor(0, 0, 0), PrimitiveTypes.LINE_STRIP);
                ret.addSubObject(Border);
            }
            return ret;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D ToGeoObject3D_2()
        {
            Tesselate2();
            JdGeoObject3D ret;
            ArrayList Results = this.TessInfo;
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
            ret = new JdGeoObject3D(Name, new JdPoint(0, 0, 0), new dVector3(0, 0, 0), AllPoints, IBs, Types, Texture);
            return ret;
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
            foreach (JdPoint P in this.JdPolygon.BorderPoints)
            {
                tess.Vertex(P.x, P.y, P.z, cnt);
                cnt++;
            }
            tess.EndContour();
            if (WindowPolygons != null)
            {
                foreach (GdPolygon p in WindowPolygons)
                {
                    tess.BeginContour();
                    foreach (JdPoint P in p.JdPolygon.BorderPoints)
                    {
                        tess.Vertex(P.x, P.y, P.z, cnt);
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
            AdditionalRenderPoints = new JdVertex[Added.Length];
            for (int i = 0; i < Added.Length; i++)
                AdditionalRenderPoints[i] = new JdVertex(new JdPoint(Added[i].Position.x, Added[i].Position.y, Added[i].Position.z), Added[i].Color);
        }
        /// <summary>
        /// Helper method to tesselate a mesh
        /// </summary>
        private void Tesselate2()
        {
            ITesselator tess = new JAltTesselator();
            tess.InitTesselator(false);
            tess.BeginPolygon();
            tess.BeginContour();
            int cnt = 0;
            foreach (JdPoint P in this.JdPolygon.BorderPoints)
            {
                tess.Vertex(P.x, P.y, P.z, cnt);
                cnt++;
            }
            tess.EndContour();
            if (WindowPolygons != null)
            {
                foreach (GdPolygon p in WindowPolygons)
                {
                    tess.BeginContour();
                    foreach (JdPoint P in p.JdPolygon.BorderPoints)
                    {
                        tess.Vertex(P.x, P.y, P.z, cnt);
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
            AdditionalRenderPoints = new JdVertex[Added.Length];
            for (int i = 0; i < Added.Length; i++)
                AdditionalRenderPoints[i] = new JdVertex(new JdPoint(Added[i].Position.x, Added[i].Position.y, Added[i].Position.z), Added[i].Color);
        }

        /// <summary>
        /// Method to show the normal of this polygon
        /// </summary>
        /// <param name="NLength">Desired length of the vector</param>
        /// <returns>Returns a graphical representation of the normal of this polygon</returns>
        public JdGeoObject3D Normal(double NLength)
        {
            JdPoint Pm = new JdPoint(0, 0, 0);
            foreach (JdPoint p in this.JdPolygon.BorderPoints)
            {
                Pm.x += p.x;
                Pm.y += p.y;
                Pm.z += p.z;
            }
            Pm.x /= this.JdPolygon.BorderPoints.Length;
            Pm.y /= this.JdPolygon.BorderPoints.Length;
            Pm.z /= this.JdPolygon.BorderPoints.Length;
            JdPoint Pm2 = Pm + this.JdPolygon.N * NLength;
            JdGeoObject3D ret = new JdGeoObject3D("Normal", new JdPoint[2] { Pm, Pm2 }, new JColor(1, 1, 0), PrimitiveTypes.LINE_STRIP);
            return ret;
        }
        /// <summary>
        /// Sets the color of this polygon
        /// </summary>
        /// <param name="C">Target Color</param>
        public virtual void SetColor(JColor C)
        {
            JdVertex[] Vertices = this.AllPoints;
            for (int i = 0; i < this.AllPoints.Length; i++)
            {
                Vertices[i].Color = C;
            }
        }
        /// <summary>
        /// Sets the color of this polygon (color for each vertex)
        /// </summary>
        /// <param name="Cs">Target Color for each vertex</param>
        public virtual void SetColors(JColor[] Cs)
        {
            if (!(Cs.Length == this.AllPoints.Length))
                throw new Exception(AllPoints.Length + " Farben erwartet. (" + Cs.Length + ")");
            JdVertex[] Vertices = this.AllPoints;
            for (int i = 0; i < Cs.Length; i++)
            {
                Vertices[i].Color = Cs[i];
            }
        }
        /// <summary>
        /// Set texture coordinates for a vertex
        /// </summary>
        /// <param name="idx">Vertex</param>
        /// <param name="Tex">Texture Coordinates</param>
        public void SetTexCoords(int idx, JdPoint2D Tex)
        {
            this.AllPoints[idx].TextureKoords[0] = Tex;
        }
        /// <summary>
        /// To string method
        /// </summary>
        /// <returns>ToString</returns>
        public override string ToString()
        {
            string ret = "";
            ret += "Pg " + Name + "\r\n";
            ret += "Points:\r\n";
            foreach (JdVertex v in AllPoints)
                ret += v + "\r\n";
            return ret;
        }
    }
}
