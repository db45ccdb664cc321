/*
 * Samples the helix over its full extent into nPoints points, 30 by default, and returns them as
 * one C1-coloured line-strip GeoObject3D.
 */
namespace Teltatro
{
	public class GHelix : GObject
	{
		public JHelix MHelix;
		public JColor C1;
		public int nPoints = 30;
		public GHelix(JHelix MHelix, JColor C1)
		{
			this.MHelix = MHelix;
			this.C1 = C1;
		}
		public GeoObject3D ToGeoObject3D() {
			JPoint[] points = MHelix.getPointsFullExtend(nPoints);
			GeoObject3D helix = new GeoObject3D("Helix",points, C1, PrimitiveTypes.LINE_STRIP);
			
			return helix;
		}
}
}
