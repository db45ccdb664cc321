/*
 * Samples the 3D curve between its MinParam and MaxParam into nIPs points and returns them as a
 * single coloured line-strip GeoObject3D.
 */
namespace Teltatro {
	public class GCurve3D : GObject {
		private JCurve3D Curve;
		private JColor Color;
		private int nIPs = 40;
		public GCurve3D(JCurve3D Curve, JColor Color, int nIPs) {
			this.Curve = Curve;
			this.Color = Color;
			this.nIPs = nIPs;
		}
		public GeoObject3D ToGeoObject3D() {
			GeoObject3D GO = new GeoObject3D("Curve2D",this.Curve.getPoints(Curve.MinParam,Curve.MaxParam,nIPs),Color,PrimitiveTypes.LINE_STRIP);
			return GO;
		}
	}
}
