/*
 * Turns a JEllipse2D into a GeoObject2D: a filled GPolygon2D of nPoints coloured vertices when
 * Fill is set, otherwise an nPoints-point line strip at origin with angle 0. Fill defaults to off.
 */
using System.Drawing;
namespace Teltatro {
	public class GEllipse2D : GObject2D {
		public JEllipse2D JEllipse;
		private GPolygon2D GRep;
		private JColor Color;
		private int nPoints;
		public bool Fill = false;
		public bool ShowPm = true;
		public GEllipse2D(JEllipse2D JEllipse, int nPs, JColor C) {
			this.JEllipse = JEllipse;
			nPoints = nPs;
			Color = C;
		}
		public override GeoObject2D ToGeoObject2D() {
			GeoObject2D GO;
			JPoint2D[] pts;
			if (Fill) {
				// Here exactly nPoints points are sampled and all of them become vertices.
				pts = this.JEllipse.getPoints360Deg(nPoints);
				JVertex2D[] Vts = new JVertex2D[nPoints];			
				for (int i=0; i<nPoints;i++) {
					Vts[i] = new JVertex2D(pts[i],Color);
				}
				GRep = new GPolygon2D(Vts,null);
				GO = GRep.ToGeoObject2D();	
			}
			else {
				pts = this.JEllipse.getPoints(0,360,nPoints);
				GO = new GeoObject2D("GEllipse",new JPoint2D(0,0),0,pts,Color,PrimitiveTypes.LINE_STRIP);	
			}
			return GO;
		}
	}
}
