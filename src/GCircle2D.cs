/*
 * Turns a JCircle2D into a GeoObject2D: a filled GPolygon2D when Fill is set, otherwise a line
 * strip. Both sample nPoints points around the circle, and the outline object sits at origin (0,0)
 * with angle 0, so its points are used as given.
 */
using System.Drawing;

namespace Teltatro {
	public class GCircle2D : GObject2D {
		public JCircle2D JCircle;
		public JColor Color;
		private GPolygon2D GRep;
		public int nPoints = 20;
		public bool Fill = true;
		public bool ShowPm = false;
		public GCircle2D(JCircle2D JCircle, JColor Color, int nIPs) {
			this.JCircle = JCircle;
			this.Color = Color;
			nPoints = nIPs;
		}
		public override GeoObject2D ToGeoObject2D() {
			GeoObject2D GO;
			JPoint2D[] pts;
			if (Fill) {
				// Unlike the 3D circle, exactly nPoints points are requested here and all of them
				// become vertices.
				pts = this.JCircle.getPoints360Deg(nPoints);
				JVertex2D[] Vts = new JVertex2D[nPoints];			
				for (int i=0; i<nPoints;i++) {
					Vts[i] = new JVertex2D(pts[i],Color);
				}
				GRep = new GPolygon2D(Vts,null);
				GO = GRep.ToGeoObject2D();
			}
			else {
				pts = this.JCircle.getPoints(0,360,nPoints);
				GO = new GeoObject2D("GCircle",new JPoint2D(0,0),0,pts,Color,PrimitiveTypes.LINE_STRIP);
			}
			return GO;
		}
	}
}
