/*
 * Samples the curve from its MinParam to its MaxParam into nIPs points and returns them as one
 * coloured line strip. The result sits at origin with angle 0, so the sampled points stay where
 * the curve puts them.
 */
namespace Teltatro {
	/// <summary>
	/// Description of GCurve2D.
	/// </summary>
	public class GCurve2D : GObject2D {
		private JCurve2D Curve;
		private JColor Color;
		private int nIPs = 40;
		public GCurve2D(JCurve2D Curve, JColor Color, int nIPs) {
			this.Curve = Curve;
			this.Color = Color;
			this.nIPs = nIPs;
		}
		public override GeoObject2D ToGeoObject2D() {
			GeoObject2D GO = new GeoObject2D("Curve2D",new JPoint2D(),0,this.Curve.getPoints(Curve.MinParam,Curve.MaxParam,nIPs),Color,PrimitiveTypes.LINE_STRIP);
			return GO;
		}
	}
}
