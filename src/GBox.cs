/*
 * Converts a JBox into a GeoObject3D. When Fill is set, the box's eight edge points become
 * coloured vertices drawn as six quads. Otherwise an empty "Box" container is returned. ShowPm
 * adds the box's PM point as a labelled sub-object.
 */
namespace Teltatro {
	/// <summary>
	/// Description of GBox.
	/// </summary>
	public class GBox : GObject {
		public JBox JBox;
		public JColor Color;
		public bool Fill = true;
		public bool ShowPm = false;
		public GBox(JBox JBox,JColor Color) {
			this.JBox = JBox;
			this.Color = Color;
		}
		public GeoObject3D ToGeoObject3D() {
			GeoObject3D GO = new GeoObject3D("Box");
			if (Fill) {
				JPoint[] pts = this.JBox.GetEdgePoints();
				JVertex[] Vts = new JVertex[8];
				for (int i=0; i<8;i++) {
					Vts[i] = new JVertex(pts[i],Color);
				}
				// Each group of four indices forms one quad, six faces in all, so the order in
				// which GetEdgePoints returns the corners decides whether the faces come out as
				// the box's sides.
				int[] Ind = {0, 1, 2, 3,  7, 6, 5, 4,  1, 2, 6, 5,  0, 4, 7, 3,  0, 4, 5, 1,  2, 6,7, 3};
				GO = new GeoObject3D("Box",new JPoint(),new Vector3(),Vts,new IndexBuffer(Ind),PrimitiveTypes.QUADS,null);
			}
			if (ShowPm) {
				GPoint gp = new GPoint(this.JBox.PM,Color);
				GeoObject3D goPm = gp.ToGeoObject3D();
				goPm.AddTextFromVertex(0,"PM ",true,Color,10);
				GO.addSubObject(goPm);
			}
			return GO;
		}
	}
}
