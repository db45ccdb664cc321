
/*
 * Abstract base for the 2D shape wrappers: each one implements ToGeoObject2D, and each instance
 * starts with its own Cartesian CSHome.
 */
namespace Teltatro {
	public abstract class GObject2D {
		public abstract GeoObject2D ToGeoObject2D();
		public JCoordinateSystem CSHome = new CS_Cartesian();
		protected GObject2D() {
		}
	}
}
