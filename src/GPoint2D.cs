/*
 * Wraps one 2D point and colour. ToGeoObject2D turns them into a single-vertex POINTS object at
 * origin (0,0) with angle 0, labels it when label is set, and copies Thickness into its PointSize.
 * Unlike the 3D point, it makes no transform calls.
 */
using System;
using System.Drawing;

namespace Teltatro {
	[Serializable()]
	public class GPoint2D : GObject2D {
		public JPoint2D MPoint;
		public JColor C;
		/// <summary>
		/// Copied into PointSize on every conversion, so changing it affects only objects built
		/// afterwards.
		/// </summary>
		public int Thickness = 3;
		/// <summary>
		/// Private, so only the constructors that take a label argument can turn labelling on.
		/// </summary>
		private bool label = false;
		public GPoint2D(float x, float y, JColor C)	{
			this.MPoint = new JPoint2D(x, y);
			this.C = C;
		}
		public GPoint2D(JPoint2D MPoint, JColor C)
		{
			this.MPoint = MPoint;
			this.C = C;
		}
		public GPoint2D(JPoint2D MPoint, JColor C, bool label) {
			this.MPoint = MPoint;
			this.C = C;
			this.label = label;
		}
		public GPoint2D(JVertex2D VP, bool label) {
			this.MPoint = VP.Position;
			this.C = VP.Color;
			this.label = label;
		}
		public override GeoObject2D ToGeoObject2D() {
			JVertex2D[] Vts = new JVertex2D[1];
			Vts[0] = new JVertex2D(MPoint,C);
			GeoObject2D GO = new GeoObject2D("GPoint",new JPoint2D(0,0),0,Vts,new IndexBuffer(1),PrimitiveTypes.POINTS);
			if (label) GO.LabelAllPoints(C);
			GO.PointSize = this.Thickness;			
			return GO;
		}
	}
}
