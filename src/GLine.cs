
/*
 * Turns a JLine into a two-point line strip from P1 to P2 in colour C1.
 */
namespace Teltatro {
	public class GLine : GObject {
		public JLine MLine;
		public JColor C1;
		public JColor C2;
		public GLine(JLine MLine, JColor C1) {
			this.MLine = MLine;
			this.C1 = C1;
		}
		public GeoObject3D ToGeoObject3D() {
			string Name = "Line";
			GeoObject3D GO;
			JPoint[] pts = new JPoint[2];
			pts[0] = MLine.P1;
			pts[1] = MLine.P2;
			GO = new GeoObject3D(Name,pts,C1,PrimitiveTypes.LINE_STRIP);
			return GO;
		}
	}
}
