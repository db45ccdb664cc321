/*
 * Turns a JEllipse into a GeoObject3D, the same way the 3D circle does. With the defaults, Fill
 * off and ShowPm on, the result is an nPoints-point outline with a labelled "PM " centre point
 * attached.
 */
using System.Windows.Forms;
namespace Teltatro {
	public class GEllipse : GObject {
		public JEllipse JEllipse;
		private GPolygon GRep;
		private JColor Color;
		private int nPoints;
		public bool Fill = false;
		public bool ShowPm = true;
		public GEllipse(JEllipse JEllipse, int nPs, JColor C) {
			this.JEllipse = JEllipse;
			nPoints = nPs;
			Color = C;
		}
		public GeoObject3D ToGeoObject3D() {
			GeoObject3D GO;
			JPoint[] pts;
			if (Fill) {
				// One extra point is requested and dropped, so the polygon has nPoints vertices,
				// each carrying the colour because GPolygon gets null for its last two arguments.
				pts = this.JEllipse.getPoints360Deg(nPoints+1);			
				JVertex[] Vts = new JVertex[nPoints];
				for (int i=0; i<nPoints;i++) {
					Vts[i] = new JVertex(pts[i],Color);
				}
				GRep = new GPolygon("MCircle",Vts,null,null);
				GO = GRep.ToGeoObject3D();	
			}
			else {
				pts = this.JEllipse.getPoints(0,360,nPoints);
				GO = new GeoObject3D("MCircle",pts,Color,PrimitiveTypes.LINE_STRIP);	
			}
			if (ShowPm) {
				GPoint gp = new GPoint(this.JEllipse.Pm,Color);
				GeoObject3D goPm = gp.ToGeoObject3D();
				goPm.AddTextFromVertex(0,"PM ",true,Color,10);
				GO.addSubObject(goPm);
			}
			return GO;		
		}
	}
}
