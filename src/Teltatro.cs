/*
 * Turns polygon, sphere and surface descriptions into renderable GeoObject3D and GeoObject2D
 * meshes. GPolygon and GPolygon2D hold an outer vertex ring plus optional window rings.
 * Tessellation feeds the outer ring and then each window ring to a tesselator as separate contours
 * with running indices, and keeps the primitive lists and any extra vertices it returns. AllPoints
 * lists border, window and extra vertices in that same order, so the stored indices address it
 * directly. GSphere builds an ellipsoid with three equal semi-axes and hands it to GEllipsoid;
 * GSurface samples a parametric surface on a grid and emits two triangles per cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Teltatro
{
	public class GPolygon : GObject
	{
		public static bool EndTess;

		///<summary>Punkte des äußeren Randes</summary>
		public JVertex[] BorderPoints;
		/// <summary>
		/// Windows des Polygons
		/// </summary>
		public GPolygon[] WindowPolygons;
		/// <summary>
		/// Name des Polygons
		/// </summary>
		public string Name;

		/// <summary>
		/// Punkte des Polygons: Außenrand, Fensterpunkte und zusätzliche Renderpunkte
		/// </summary>
		public JVertex[] AllPoints {
			// Builds a new array on every access, in this order: outer ring, then each window's
			// outer ring, then AdditionalRenderPoints. Only a window's BorderPoints are read, not
			// its own windows, and the extra points are only present after a tessellation has
			// filled them.
			get {
				ArrayList Al = new ArrayList();
				foreach(JVertex P in BorderPoints)
                    Al.Add(P);
                if(WindowPolygons != null)
                    foreach(GPolygon Pg in WindowPolygons)
                        foreach(JVertex P in Pg.BorderPoints)
                            Al.Add(P);
				foreach(JVertex P in AdditionalRenderPoints)
                    Al.Add(P);
				JVertex[] Vs = new JVertex[Al.Count];
				for(int i = 0; i < Al.Count; i++)
					Vs[i] = (JVertex)Al[i];
				return Vs;
			}
		}
		/// <summary>
		/// Liefert das Polygon mit seinen Fenstern als JPolygon.
		/// </summary>
		public virtual JPolygon JPolygon {
			// Copies only vertex positions; windows are converted by recursing into their own
			// JPolygon property, so each access rebuilds the whole structure.
			get {
				JPoint[] BPs = new JPoint[this.BorderPoints.Length];
                for(int i = 0; i < BorderPoints.Length; i++)
                    BPs[i] = BorderPoints[i].Position;
				JPolygon MPg;
				if(WindowPolygons != null)//Polygonflaeche mit Fenstern bzw. Ausschnitten
				{
					JPolygon[] JPs = new JPolygon[WindowPolygons.Length];
					for(int i = 0; i < WindowPolygons.Length; i++)
						JPs[i] = WindowPolygons[i].JPolygon;
					MPg = new JPolygon(BPs, JPs);
				}
				else
				{
					MPg = new JPolygon(BPs);
				}
				return MPg;
			}
		}

		public ArrayList TesselateIndices {
			get {
				// Tessellates only on the first access and then returns the cached lists, so
				// border or window changes made later are not reflected here.
				if (!m_IsTesselated) Tesselate();
                return TessInfo;
			}
		}
		/// <summary>
		/// True, wenn das Polygon bereits tesselliert ist; andernfalls false
		/// </summary>
		private bool m_IsTesselated = false;
        private ArrayList TessInfo;
        /// <summary>
        /// Punkte, die dem Polygon beim Tesselieren zur korrekten Darstellung hinzugefuegt werden
        /// </summary>
        public JVertex[] AdditionalRenderPoints = new JVertex[0];

        /// <summary>
        /// Texturbild
        /// </summary>
        public JImage Texture = new JImage("");
        /// <summary>
        /// True, wenn der Begrenzungsring dargestellt werden soll.
        /// </summary>
        public bool ShowBorder = false;

		/// <param name="Name">Name</param>
		/// <param name="MPg">MPg-Polygon</param>
		/// <param name="Color">Color</param>
		public GPolygon(string Name, JPolygon MPg, JColor Color)
		{
			// One shared normal is taken from the ^ product of the edges from the first border
			// point to the second and third, then normalized. With fewer than three points it
			// stays (0,0,1).
			BorderPoints = new JVertex[MPg.BorderPoints.Length];
			Vector3 N = new Vector3(0,0,1);
			if(!(MPg.BorderPoints.Length <3))
			{
				JPoint P1 = MPg.BorderPoints[0];
				JPoint P2 = MPg.BorderPoints[1];
				JPoint P3 = MPg.BorderPoints[2];
				N = (P2-P1)^(P3-P1);
				N.Normalize();
			}
			for(int i=0;i<MPg.BorderPoints.Length;i++)
			{
				// Every vertex gets the same color and normal and texture coordinate (0,0).
				BorderPoints[i] = new JVertex(
                    MPg.BorderPoints[i],
					Color,
					new JPoint2D(0,0),
					N);
			}
			// This constructor always leaves WindowPolygons non-null, possibly empty. Windows are
			// built recursively and named "Window" plus their position in the list.
			WindowPolygons = new GPolygon[MPg.WindowPolygons.Length];
			int ix = 0;
			foreach (JPolygon P in MPg.WindowPolygons)
			{
				GPolygon MP = new GPolygon("Window"+ix,P, Color);
				WindowPolygons[ix] = MP;
				ix++;
			}
			this.Name = Name;
			// Overrides the field initializer's JImage, so polygons made this way carry no
			// texture.
			this.Texture = null;
		}
		public GPolygon(string Name, JVertex[] Vertices, GPolygon[] Windows, JImage Texture)
		{
			this.Name = Name;
			BorderPoints = Vertices;
			// The arrays are kept by reference, not copied, and WindowPolygons stays null when no
			// windows are given; the other members check for that null.
			if(Windows != null)
				WindowPolygons = Windows;
			this.Texture = Texture;
		}

		/// <returns>GeoObject3D</returns>
		public GeoObject3D ToGeoObject3D()
		{
            // Requires at least three points, no colinear point set, and no window that repeats
            // the border. Shared points between a window and the border are allowed here. On
            // failure an empty object named "Error" comes back instead of an exception.
            bool CheckErrors = PolygonIsOk(true, true, true, false);
            if (CheckErrors == false) return new GeoObject3D("Error");

			// Reading TesselateIndices before AllPoints matters: tessellation fills
			// AdditionalRenderPoints, and the vertex array built below must contain them for the
			// indices to be valid.
			ArrayList AL = TesselateIndices;
			IndexBuffer[] IBs = new IndexBuffer[AL.Count];
			PrimitiveTypes[] PTs = new PrimitiveTypes[AL.Count];
			for(int i=0;i<AL.Count;i++)
			{
				// Each entry is an ArrayList whose first element is the primitive type and whose
				// remaining elements are indices. For example [TRIANGLES, 0, 1, 2] becomes the
				// type TRIANGLES with index buffer {0, 1, 2}.
				ArrayList L = (ArrayList)AL[i];
				PTs[i] = (PrimitiveTypes)L[0];
				int[] Is = new int[L.Count-1];
				for(int j=1;j<L.Count;j++)
				{
					Is[j-1] = (int)L[j];
				}
				IBs[i] = new IndexBuffer(Is);
			}
			GeoObject3D GeoObj = new GeoObject3D(Name, new JPoint(0, 0, 0),new Vector3(0,0,0), AllPoints, IBs, PTs, Texture);
			if(ShowBorder)
			{
				// The outline has one more point than the border, because the first point is
				// repeated to close the ring; 4 border points give 5 line points. Each point is
				// raised by 1.2 in z.
				JPoint[] Ps = new JPoint[BorderPoints.Length+1];
				for(int i=0;i<BorderPoints.Length;i++)
					Ps[i] = new JPoint(BorderPoints[i].Position.x, BorderPoints[i].Position.y, BorderPoints[i].Position.z+1.2f);
				Ps[BorderPoints.Length] = Ps[0];//Schliessen
				GeoObject3D Border = new GeoObject3D(Name+"Border", Ps, new JColor(0, 0, 0), PrimitiveTypes.LINE_STRIP);
				Border.Color = new JColor(0,0,0);
				GeoObj.addSubObject(Border);
			}
			return GeoObj;
		}

		public GeoObject3D ToGeoObject3D_2()
		{
			// Uses the Positive winding rule and the same checks as ToGeoObject3D: everything
			// except the shared-point test.
			return ToGeoObject3D_2(WindingRule.Positive, true, true, true, false);
		}

        /// <summary>
        /// Checks the quality of the polygon.
        /// </summary>
		public bool PolygonIsOk(bool CheckCeroAndLessThanThreePoints, bool CheckColinearity, bool CheckWindowIsOuter, bool CheckWindowContainsOuterPoint)
		{
			//schauen, ob nicht zu wenige Punkte vorhanden sind
			if(CheckCeroAndLessThanThreePoints)
				if(BorderPoints.Length<3) return(false);
			//schauen, ob alle Punkte auf einer Gerade liegen
			if(CheckColinearity)
			{
				// Assumes AllPoints has at least two entries. The direction from point 0 to point
				// 1 serves as the reference line.
				Vector3 V0 = AllPoints[1].Position - AllPoints[0].Position; V0.Normalize();
				bool AllPointsAreColinear = true;
				for(int i=2;i<AllPoints.Length;i++)
				{
					Vector3 V1 = AllPoints[i].Position - AllPoints[0].Position; V1.Normalize();
					// Normalized directions are compared exactly, so a point counts as off the
					// line only if its direction from point 0 differs from the reference and from
					// its opposite.
					if(V0!=V1 && V0!=-V1)
					{
						AllPointsAreColinear = false;
						break;
					}
				}
				if(AllPointsAreColinear) return(false);
			}
			//schauen, ob das Polgon gaenzlich im Fenster enthalten ist oder voelig mit dem Fenster uebereinstimmt
			if(CheckWindowIsOuter)
			{
				if(WindowPolygons != null)
				{
					foreach(GPolygon GPg in WindowPolygons)
					{
						// Only windows with exactly as many points as the border are examined.
						// Such a window fails the polygon when each of its positions equals some
						// border position.
						if(GPg.BorderPoints.Length != BorderPoints.Length) continue;
						bool WindowLiesInBorder = true;
						foreach(JVertex V1 in GPg.BorderPoints)
						{
							bool BorderPointFoundInWindow = false;
							foreach(JVertex V2 in BorderPoints)
								if(V1.Position == V2.Position)
								{
									BorderPointFoundInWindow = true;
									break;
								}
							if(!BorderPointFoundInWindow)
							{
								WindowLiesInBorder = false;
								break;
							}
						}
						if(WindowLiesInBorder) return(false);
					}
				}
			}
			//schauen, ob der Rand einen Fenster-Punkt enthaelt
			if(CheckWindowContainsOuterPoint)
			{
				// Fails as soon as any window position equals any border position exactly.
				if(WindowPolygons != null)
				{
					foreach(GPolygon GPg in WindowPolygons)
					{
						foreach(JVertex V1 in GPg.BorderPoints)
							foreach(JVertex V2 in BorderPoints)
								if(V1.Position == V2.Position)
								{
									return(false);
								}
					}
				}
			}
			return(true);//noError=kein Fehler
		}

		public GeoObject3D ToGeoObject3D_2(WindingRule WindingRule, bool CheckCeroAndLessThanThreePoints, bool CheckColinearity, bool CheckWindowIsOuter, bool CheckWindowContainsOuterPoint)
		{
            bool CheckErrors = PolygonIsOk(CheckCeroAndLessThanThreePoints, CheckColinearity, CheckWindowIsOuter, CheckWindowContainsOuterPoint);
            if (CheckErrors == false) return new GeoObject3D("Error");

			// Re-tessellates on every call with the alternative tesselator, replacing any cached
			// result. Unlike ToGeoObject3D, no border outline is added.
			Tesselate2(WindingRule);
			ArrayList AL = TessInfo;
			IndexBuffer[] IBs = new IndexBuffer[AL.Count];
			PrimitiveTypes[] PTs = new PrimitiveTypes[AL.Count];
			for(int i=0;i<AL.Count;i++)
			{
				ArrayList L = (ArrayList)AL[i];
				PTs[i] = (PrimitiveTypes)L[0];
				int[] Is = new int[L.Count-1];
				for(int j=1;j<L.Count;j++)
				{
					Is[j-1] = (int)L[j];
				}
				IBs[i] = new IndexBuffer(Is);
			}
			GeoObject3D GeoObj = new GeoObject3D(Name, new JPoint(0, 0, 0),new Vector3(0,0,0), AllPoints, IBs, PTs, Texture);
			return GeoObj;
		}

		private void Tesselate()
		{
			ITesselator T = new JGluTesselator();
			T.InitTesselator(false);
			T.BeginPolygon();
			T.BeginContour();
			// Indices run on across contours. A 4-point border and one 3-point window give border
			// indices 0–3 and window indices 4–6, matching their positions in AllPoints.
			int Idx = 0;
			foreach(JPoint P in this.JPolygon.BorderPoints)
			{
				T.Vertex(P.x, P.y, P.z, Idx);
				Idx ++;
			}
			T.EndContour();
			if(this.WindowPolygons != null)
			{
				foreach(GPolygon GPg in this.WindowPolygons)
				{
					T.BeginContour();
					foreach(JPoint P in GPg.JPolygon.BorderPoints)
					{
						T.Vertex(P.x, P.y, P.z, Idx);
						Idx ++;
					}
					T.EndContour();
				}
			}
			T.EndPolygon();

			// Blocks by spinning until the tesselator reports completion; only then are its
			// results read.
			while (!T.TesselationFinished()) {}
			m_IsTesselated = true;
			
			TessInfo = T.TessInfo();

			// Replaces the extra points, so AllPoints grows after this call; colors or texture
			// coordinates set earlier on the old extra points are not carried over.
			AdditionalRenderPoints = T.GetAddionalRenderPoints();
		}

		private void Tesselate2(WindingRule WindingRule)
		{
			ITesselator T = new JAltTesselator();
			((JAltTesselator)T).VIdx = AllPoints.Length - AdditionalRenderPoints.Length;
			T.InitTesselator(false);
			T.SetWindingRule(WindingRule);
			T.BeginPolygon();
			T.BeginContour();
			int Idx = 0;
			foreach(JPoint P in this.JPolygon.BorderPoints)
			{
				T.Vertex(P.x, P.y, P.z, Idx);
				Idx ++;
			}
			T.EndContour();
			if(this.WindowPolygons != null)
			{
				foreach(GPolygon GPg in this.WindowPolygons)
				{
					T.BeginContour();
					foreach(JPoint P in GPg.JPolygon.BorderPoints)
					{
						T.Vertex(P.x, P.y, P.z, Idx);
						Idx ++;
					}
					T.EndContour();
				}
			}
			T.EndPolygon();
			while (!T.TesselationFinished()) {}

			m_IsTesselated = true;

			AdditionalRenderPoints = T.GetAddionalRenderPoints();
			TessInfo = T.TessInfo();
		}
		#region intern
		/// <summary>
		/// Das 3D-GeoObject zum Darstellen der Normalen im Schwerpunkt des Polgons.
		/// </summary>
		/// <param name="NLength">Laenge der Flaechennormalen</param>
		/// <returns>NGeoObj</returns>
		public GeoObject3D Normal(float NLength)
		{
			// The start point is the plain average of the border vertices, not an area-weighted
			// centroid. The line runs from there along JPolygon.N scaled by NLength.
			JPoint SchwerPunkt = new JPoint(0, 0, 0);
			foreach(JPoint P in JPolygon.BorderPoints)
			{
				SchwerPunkt.x += P.x; 
				SchwerPunkt.y += P.y;
				SchwerPunkt.z += P.z;
			}
			SchwerPunkt.x/=JPolygon.BorderPoints.Length;
			SchwerPunkt.y/=JPolygon.BorderPoints.Length;
			SchwerPunkt.z/=JPolygon.BorderPoints.Length;
			JPoint P2 = SchwerPunkt + JPolygon.N*NLength;
			GeoObject3D NGeoObj = new GeoObject3D("Normal",new JPoint[]{SchwerPunkt,
																		  P2},
														  new JColor(1, 1, 0),
														  PrimitiveTypes.LINE_STRIP);
			return NGeoObj;
		}
		#endregion
		#region Farbliche Verwaltung
		public virtual void SetColor(JColor C)
		{
			// Works because AllPoints hands out the stored vertex objects, so window vertices and
			// extra vertices are recolored too.
			foreach(JVertex P in AllPoints)
			{
				P.Color = C;
			}
		}

		public virtual void SetColors(JColor[] Cs)
		{
			// The expected count includes extra render points, so it changes once the polygon has
			// been tessellated.
			if(Cs.Length != AllPoints.Length) throw new Exception(AllPoints.Length+" Farben erwartet. ("+Cs.Length+")");
			int i = 0;
			foreach(JVertex P in AllPoints)
			{
				P.Color = Cs[i++];
			}
		}
		#endregion
		#region Texturen
		public void SetTexCoords(int idx, JPoint2D Tex)
		{
			// idx follows the AllPoints order; only the first texture coordinate set is written.
			AllPoints[idx].TextureCoords[0] = Tex;
		}
		#endregion
		#region ToString

		public override string ToString()
		{
			// Lists every point in AllPoints order, so extra render points appear too once
			// tessellated.
			string Backup = "";
			Backup += "Pg "+Name+"\r\n";
			Backup += "Points:\r\n";
			foreach(JVertex P in AllPoints)
				Backup += P+"\r\n";
			return Backup;					
		}
		#endregion
	}
}

namespace Teltatro
{
	/// <summary>
	/// 2D counterpart of GPolygon. The constructors, AllPoints ordering and lazy tessellation
	/// follow the same rules, with no normal, texture or name.
	/// </summary>
	public class GPolygon2D : GObject2D
	{
		public static bool EndTess;

		///<summary>Punkte des äußeren Randes</summary>
		public JVertex2D[] BorderPoints;
		/// <summary>
		/// Windows des Polygons
		/// </summary>
		public GPolygon2D[] WindowPolygons;
		
		/// <summary>
		/// Punkte des Polygons: Außenrand, Fenster-Ränder und zusätzliche Renderpunkte
		/// </summary>
		public JVertex2D[] AllPoints {
			get {
				ArrayList Al = new ArrayList();
				foreach(JVertex2D P in BorderPoints)
					Al.Add(P);
				if(WindowPolygons != null)
					foreach(GPolygon2D Pg in WindowPolygons)
						foreach(JVertex2D P in Pg.BorderPoints)
							Al.Add(P);
				foreach(JVertex2D P in AdditionalRenderPoints)
					Al.Add(P);
				JVertex2D[] Vs = new JVertex2D[Al.Count];
				for(int i=0;i<Al.Count;i++)
					Vs[i] = (JVertex2D)Al[i];
				return Vs;
			}
		}
		/// <summary>
		/// Liefert das Polygon mit seinen Fenstern als JPolygon2D.
		/// </summary>
		public virtual JPolygon2D JPolygon {
			get {
				JPoint2D[] BPs = new JPoint2D[BorderPoints.Length];
				for(int i=0;i<BorderPoints.Length;i++)
					BPs[i] = BorderPoints[i].Position;
				JPolygon2D MPg;
				if(WindowPolygons != null)//Polygonflaeche mit Fenstern bzw. Ausschnitten
				{
					JPolygon2D[] JPs = new JPolygon2D[WindowPolygons.Length];
					for(int i=0;i<WindowPolygons.Length;i++)
						JPs[i] = WindowPolygons[i].JPolygon;
					MPg = new JPolygon2D(BPs, JPs);
				}
				else
				{
					MPg = new JPolygon2D(BPs);
				}
				return MPg;
			}
		}

		public ArrayList TesselateIndices
		{
			get { 
				if(!m_IsTesselated) Tesselate();
				return TessInfo;
			}
		}

		/// <summary>
		/// True, wenn das Polygon bereits tesselliert ist; andernfalls false
		/// </summary>
		private bool m_IsTesselated = false;
		private ArrayList TessInfo;
		/// <summary>
		/// Punkte, die dem Polygon beim Tesselieren zur korrekten Darstellung hinzugefuegt werden
		/// </summary>
		public JVertex2D[] AdditionalRenderPoints = new JVertex2D[0];
		/// <summary>
		/// Chooses between a tessellated filled mesh and a closed outline in ToGeoObject2D.
		/// </summary>
		public bool Fill = true;

		private ArrayList BorderPointsAsDoubles = new ArrayList();
		private ArrayList IntPointers = new ArrayList();


		public GPolygon2D(JPolygon2D MPg, JColor Color)
		{
			BorderPoints = new JVertex2D[MPg.BorderPoints.Length];
			for(int i=0;i<MPg.BorderPoints.Length;i++)
			{
				BorderPoints[i] = new JVertex2D(MPg.BorderPoints[i],
					Color);
			}
			// As in GPolygon, this constructor always leaves WindowPolygons non-null.
			WindowPolygons = new GPolygon2D[MPg.WindowPolygons.Length];
			int ix = 0;
			foreach (JPolygon2D P in MPg.WindowPolygons)
			{
				GPolygon2D MP = new GPolygon2D(P, Color);
				WindowPolygons[ix] = MP;
				ix++;
			}
		}
		public GPolygon2D(JVertex2D[] Vertices, GPolygon2D[] Windows)
		{
			BorderPoints = Vertices;
			if(Windows != null)
				WindowPolygons = Windows;
		}
		#region GW-Methoden 
		public override GeoObject2D ToGeoObject2D()
		{
			if(Fill)
			{
				ArrayList AL = TesselateIndices;
				IndexBuffer[] IBs = new IndexBuffer[AL.Count];
				PrimitiveTypes[] PTs = new PrimitiveTypes[AL.Count];
				for(int i=0;i<AL.Count;i++)
				{
					ArrayList L = (ArrayList)AL[i];
					PTs[i] = (PrimitiveTypes)L[0];
					int[] Is = new int[L.Count-1];
					for(int j=1;j<L.Count;j++)
						Is[j-1] = (int)L[j];
					IBs[i] = new IndexBuffer(Is);
				}
				GeoObject2D GeoObj = new GeoObject2D("GPolygon", new JPoint2D(0, 0),0, AllPoints, IBs, PTs);
				return GeoObj;
			}
			else
			{
				// The outline covers only the outer ring; windows are not drawn. Index 0 is
				// appended to close it, so 3 points give {0, 1, 2, 0}.
				int[] Is = new int[BorderPoints.Length+1];
				for(int i=0;i<BorderPoints.Length;i++)
					Is[i] = i;
				Is[BorderPoints.Length] = 0;//Schliessen
				IndexBuffer IB = new IndexBuffer(Is);
				return new GeoObject2D("GPolygon",new JPoint2D(0, 0),0, BorderPoints, IB, PrimitiveTypes.LINE_STRIP);
			}
		}

		private void Tesselate()
		{
			ITesselator T = new JGluTesselator();
			T.InitTesselator(false);
			T.BeginPolygon();
			T.BeginContour();
			int Idx = 0;
			foreach(JPoint2D P in this.JPolygon.BorderPoints)
			{
				// Every contour is fed at z = 0, with indices running on across contours as in
				// GPolygon.
				T.Vertex(P.x, P.y, 0, Idx);
				Idx ++;
			}
			T.EndContour();
			if(this.WindowPolygons != null)
			{
				foreach(GPolygon2D GPg in this.WindowPolygons)
				{
					T.BeginContour();
					foreach(JPoint2D P in GPg.JPolygon.BorderPoints)
					{
						T.Vertex(P.x, P.y, 0, Idx);
						Idx ++;
					}
					T.EndContour();
				}
			}
			T.EndPolygon();

			while (!T.TesselationFinished()) {}
			m_IsTesselated = true;

			TessInfo = T.TessInfo();
			JVertex[] Added = T.GetAddionalRenderPoints();
			AdditionalRenderPoints = new JVertex2D[Added.Length];
			// Extra vertices come back in 3D; only x, y and the color are kept, and z is dropped.
			for(int i=0;i<Added.Length;i++)
				AdditionalRenderPoints[i] = new JVertex2D(new JPoint2D(Added[i].Position.x, Added[i].Position.y), Added[i].Color);
		}
		#endregion
	}
}

namespace Teltatro
{
	public class GSphere:GObject
	{
		#region interne Werte
		
		/// <summary>
		/// Topologische Angabe der Punkte des Ellipsoids
		/// </summary>
		private JEllipsoid JEllipsoid;

		/// <summary>
		/// 3D-Ellipsoid
		/// </summary>
		private GEllipsoid GEllipsoid;

		/// <summary>
		/// Passed straight to GEllipsoid as its two colors.
		/// </summary>
		private JColor Color1, Color2;

		/// <summary>
		/// Anzahl der Punkte
		/// </summary>
		private int nPoints;
		#endregion
		#region Properties
		
		///<summary>Topologische Angabe der Kugel; das Ellipsoid ergibt sich aus den Werten der Kugel</summary>
		public JSphere JSphere
		{
			get{return(_JSphere);}
		}
		private JSphere _JSphere = null;
		/// <summary>
		/// Texture-Bild
		/// </summary>
		public JImage Texture = null;
		public bool Fill = false;
		public bool ShowPm = true;
		
		#endregion
		public GSphere(JSphere JSphere, int nPs, JColor C1, JColor C2)
		{
			nPoints = nPs;
			Color1 = C1;
			Color2 = C2;
			this._JSphere = JSphere;
			// The three additional points lie at distance r from the center along x, z and y, in
			// that order, so every semi-axis has length r.
			this.JEllipsoid = new JEllipsoid(JSphere.Pm, JSphere.Pm + JSphere.r*new Vector3(1,0,0), JSphere.Pm + JSphere.r*new Vector3(0,0,1), JSphere.Pm + JSphere.r*new Vector3(0,1,0));
			this.GEllipsoid = new GEllipsoid(this.JEllipsoid, nPs, C1, C2);
		}
		public GeoObject3D ToGeoObject3D()
		{
			// Drawing is delegated entirely to the ellipsoid built in the constructor.
			return(GEllipsoid.ToGeoObject3D());
		}		
	}
}

namespace Teltatro
{
    public class GSurface : GObject
    {
        private JSurface Surface;
        private int nIPsU;
        private int nIPsV;
        private JColor Color;

        public GSurface(
                JSurface Surface,
                int nIPsU,
                int nIPsV,
            JColor Color)
        {
            this.Surface = Surface;
            this.nIPsU = nIPsU;
            this.nIPsV = nIPsV;
            this.Color = Color;
        }

        public GeoObject3D ToGeoObject3D()
        {
            //Indizees erzeugen
            List<int> Indizees = new List<int>();
            // Samples a grid of nIPsU by nIPsV points over the full parameter range. A point's
            // vertex index is u + v * nIPsU.
            JPoint[,] Points = Surface.getPoints(Surface.MinValueU, Surface.MaxValueU, nIPsU,
                Surface.MinValueV, Surface.MaxValueV, nIPsV);
            for (int v = 0; v < nIPsV - 1; v++)
            {
                // Each grid cell adds two triangles. With nIPsU = 3 and cell u = 0, v = 0, they
                // are (0, 1, 4) and (0, 4, 3). With fewer than two samples in either direction, no
                // triangles are made.
                for (int u = 0; u < nIPsU - 1; u++)
                {
                    Indizees.Add(u + v * nIPsU);
                    Indizees.Add(u + v * nIPsU + 1);
                    Indizees.Add(u + (v + 1) * nIPsU + 1);

                    Indizees.Add(u + v * nIPsU);
                    Indizees.Add(u + (v + 1) * nIPsU + 1);
                    Indizees.Add(u + (v + 1) * nIPsU);
                }

            }
            //3D-Punkte erzeugen
            JVertex[] VertexArray = new JVertex[nIPsU * nIPsV];
            int k = 0;
            // v outer and u inner makes k equal u + v * nIPsU, the numbering the index list above
            // relies on.
            for (int v = 0; v < nIPsV; v++)
            {
                for (int u = 0; u < nIPsU; u++)
                {
                    JVertex Vertex = new JVertex();
                    Vertex.Position = Points[u, v];
                    Vertex.Color = Color;
                    VertexArray[k] = Vertex;
                    k++;
                }
            }

            IndexBuffer IBf = new IndexBuffer(Indizees.ToArray());
            // Origin and direction are left at default, and no texture is given.
            GeoObject3D GeoObj = new GeoObject3D("Surface", new JPoint(), new Vector3(),
                VertexArray,
                    IBf,
                    PrimitiveTypes.TRIANGLES,
                null);

            return GeoObj;
        }
    }
}
