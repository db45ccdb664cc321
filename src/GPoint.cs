/*
 * Wraps one 3D point and colour. ToGeoObject3D turns them into a single-vertex POINTS object at
 * zero origin and rotation. It runs ObjectTransform and then WorldTransform on it, and labels the
 * point only when label is set.
 */
using System;

namespace Teltatro {
	[Serializable()]
	public class GPoint : GObject {
		public JPoint MPoint;
		public JColor C;
		public bool label = false;
		public GPoint(float x, float y, float z, JColor C)	{
			this.MPoint = new JPoint(x, y, z);
			this.C = C;
		}
		public GPoint(JPoint MPoint, JColor C)
		{
			this.MPoint = MPoint;
			this.C = C;
		}
		public GPoint(JPoint MPoint, JColor C, bool label) {
			this.MPoint = MPoint;
			this.C = C;
			this.label = label;
		}
		/// <summary>
		/// Takes both position and colour from the vertex, so one vertex can be turned back into a
		/// drawable point.
		/// </summary>
		public GPoint(JVertex VP,bool label) {
			this.MPoint = VP.Position;
			this.C = VP.Color;
			this.label = label;
		}
		public GeoObject3D ToGeoObject3D() {
			JVertex[] Vts = new JVertex[1];
			Vts[0] = new JVertex(MPoint,C);
			GeoObject3D GO = new GeoObject3D("Point",new JPoint(0,0,0),new Vector3(0,0,0),Vts,new IndexBuffer(1),PrimitiveTypes.POINTS,null);
			GO.ObjectTransform();
			GO.WorldTransform();
			if (label) GO.LabelAllPoints(C);
			return GO;
		}
	}
}
