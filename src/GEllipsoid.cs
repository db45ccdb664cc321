/*
 * Builds a textured triangle mesh for a JEllipsoid. It makes nPoints rings of latitude from -90 to
 * 90 degrees, each holding nPoints vertices, so the vertex array has exactly nPoints*nPoints
 * entries. Each ring gets one colour from a two-colour ramp and texture coordinates, x falling
 * from 1 and y rising by 1/nPoints per step. Then each band between neighbouring rings is stitched
 * into triangles.
 */
using System.Collections.Generic;

namespace Teltatro {
	/// <summary>
	/// Description of GEllipsoid.
	/// </summary>
	public class GEllipsoid : GObject {
		public JEllipsoid JEllipsoid;
		private JColor Color1,Color2;
		private int nPoints;
		public JImage Texture = null;
		public bool   Fill = false;
		public bool   ShowPm = true;
		public GEllipsoid(JEllipsoid JEllipsoid,int nPs, JColor C1, JColor C2) {
			this.JEllipsoid = JEllipsoid;
			nPoints = nPs;
			Color1 = C1;
			Color2 = C2;
		}
		public GeoObject3D ToGeoObject3D() {
			JPoint pm = new JPoint();
			Vector3 rotat = new Vector3();
			int size = nPoints*nPoints;
			JVertex[] vts = new JVertex[size];
			List<float> steps = new List<float>(); 
			steps.Add(0);
			steps.Add(nPoints);
			List<JColor> colors = new List<JColor>(); 
			colors.Add(Color1);
			colors.Add(Color2);
			ColorSpace1D cps = new ColorSpace1D(steps,colors);
			int counter = 0;
			// Example: nPoints 5 gives a step of 45, so the rings lie at -90, -45, 0, 45 and 90.
			// The divisor needs nPoints of at least 2.
			float DegStep = 180f/(nPoints-1);
			float CooStep = (float)1/nPoints;
			int cst = 0;
			
			float x = 1;
			float y = 0;
			float LatDeg = -90;
			for (int lat=0; lat<nPoints; lat++) {
				JColor C = cps.GetColor((float)lat/(float)(nPoints-1));
				// These clamps stop float rounding from carrying the latitude past 90, and force
				// the last ring onto the pole exactly.
				if (LatDeg > 90) LatDeg = 90;
				if (lat == nPoints-1) LatDeg = 90;
				HorizontalEllipseResult HER = JEllipsoid.getEllipseHorizontal(LatDeg);
				// At a pole the horizontal cut is a single point. It is repeated nPoints times so
				// that every ring has the same vertex count and the index arithmetic below stays
				// valid.
				if (!HER.isEllipse) {
					x = 1;
					for (int lon=0; lon<nPoints; lon++) {
						vts[counter] = new JVertex(new JPoint(HER.P.x,HER.P.y,HER.P.z),C,new JPoint2D(x,y));
	 					counter++;
						x = x - CooStep;
	 				}
				}
				else {
	 				JPoint[] ehpts = (HER.E).getPoints(0,360,nPoints);
	 				x = 1;
	 				foreach (JPoint pt in ehpts) {
	 					vts[counter] = new JVertex(pt,C,new JPoint2D(x,y));
	 					counter++;
	 					x = x - CooStep;
	 				}
	 			}
				cst++;
				LatDeg = LatDeg + DegStep;
				y = y + CooStep;			
			}
			List<int> IndList = new List<int>();
			// Each cell between rings j and j+1 becomes two triangles. In the last column the
			// right-hand indices wrap back to column 0 to close the ring. Example with nPoints 4,
			// j 0, i 3: bL 3, bR 0, tL 7, tR 4.
			for (int j=0; j<(nPoints-1); j++) {
				for (int i=0; i<nPoints; i++) {
					int bL = (j)*nPoints+i;
					int bR = bL+1; if (i==nPoints-1) bR = (j)*nPoints;
					int tL = bL+nPoints;
					int tR = tL+1; if (i==nPoints-1) tR = (j+1)*nPoints;
					IndList.Add(bR);
					IndList.Add(tL);
					IndList.Add(bL);
					IndList.Add(bR);
					IndList.Add(tR);
					IndList.Add(tL);
				}
			}			
			IndexBuffer ib = new IndexBuffer(IndList.ToArray());
			GeoObject3D ell = new GeoObject3D("Ellipsoid",pm, rotat,vts,ib,PrimitiveTypes.TRIANGLES,Texture);
			return ell;
		}
}
}
