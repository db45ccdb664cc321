/*
 * Turns a JCircle into a GeoObject3D. With Fill it becomes a polygon of nPoints coloured vertices;
 * without it, an nPoints-point line strip. ShowPm attaches the centre point, labelled "PM ", as a
 * sub-object.
 */
using System.Windows.Forms;
namespace Teltatro {
	public class GCircle : GObject {
		public JCircle JCircle;
		public JColor Color;
		private GPolygon GRep;
		public int nPoints = 20;
		public bool Fill = true;
		public bool ShowPm = false;
		public GCircle(JCircle JCircle, JColor Color,int nIPs) {
			this.JCircle = JCircle;
			this.Color = Color;
			// The constructor argument replaces the default of 20, so every instance uses the
			// caller's count.
			nPoints = nIPs;
		}
		public GeoObject3D ToGeoObject3D() {
			GeoObject3D GO;
			JPoint[] pts;
			if (Fill) {			
				// One more point is requested than is kept. Only the first nPoints become
				// vertices, and the colour travels in the vertices because GPolygon gets null for
				// its last two arguments.
				pts = this.JCircle.getPoints360Deg(nPoints+1);			
				JVertex[] Vts = new JVertex[nPoints];
				for (int i=0; i<nPoints;i++) {
					Vts[i] = new JVertex(pts[i],Color);
				}
				GRep = new GPolygon("MCircle",Vts,null,null);
				GO = GRep.ToGeoObject3D();
			}
			else {
				pts = this.JCircle.getPoints(0,360,nPoints);
				GO = new GeoObject3D("MCircle",pts,Color,PrimitiveTypes.LINE_STRIP);
			}
			if (ShowPm) {
				GPoint GP = new GPoint(this.JCircle.Pm,Color);
				GeoObject3D GOPm = GP.ToGeoObject3D();
				GOPm.AddTextFromVertex(0,"PM ",true,Color,10);
				GO.addSubObject(GOPm);
			}
			return GO;
		}
	}
}
