
/*
 * Turns a JLine2D into a two-point line-strip GeoObject2D from P1 to P2 in colour C1. It is placed
 * at origin (0,0) with angle 0, so the endpoints are used as given.
 */
namespace Teltatro {
	public class GLine2D : GObject2D {
		public JLine2D MLine;
		public JColor C1;
		public JColor C2;
		public GLine2D(JLine2D MLine, JColor C1) {
			this.MLine = MLine;
			this.C1 = C1;
		}
		public override GeoObject2D ToGeoObject2D() {
			string Name = "GLine";
			JPoint2D P0 = new JPoint2D(0,0);
			float Ang = 0;
			GeoObject2D GO;
			JPoint2D[] pts = new JPoint2D[2];
			pts[0] = MLine.P1;
			pts[1] = MLine.P2;
			GO = new GeoObject2D(Name,P0,Ang,pts,C1,PrimitiveTypes.LINE_STRIP);
			return GO;
		}
	}
}
