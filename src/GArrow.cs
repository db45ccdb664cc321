/*
 * Builds a 3D arrow as one "Arrow" container object: a shaft line from Position along the
 * normalized Direction for Length, plus a tip whose shape depends on TipType. The tip's base
 * centre sits at 90% of the length. Its corners are offset from there by half of the final 10%
 * segment, turned 90 degrees. Each shaft and tip piece is converted to its own GeoObject3D and
 * attached as a sub-object. A TipType the switch does not list yields only the shaft.
 */
using System;
namespace Teltatro {
	/// <summary>
	/// Description of GArrow.
	/// </summary>
	public class GArrow : GObject {
		private JPoint Position;
		private Vector3 Direction;
		private float Length;
		private float BaseLineThickness;
		public JColor Color;
		
		private TipArrowType TipType;
		
		public GArrow(JPoint Position,Vector3 Direction,float Length,float BaseLineThickness,TipArrowType TipType,JColor Color) {
			this.Position = Position;
			this.Direction = Direction;
			this.Length = Length;
			this.BaseLineThickness = BaseLineThickness;
			this.TipType = TipType;
			this.Color = Color;
		}
		public GeoObject3D ToGeoObject3D() {
			GeoObject3D GO = new GeoObject3D("Arrow");
			JPoint p1 = Position;
			Vector3 DIR = Direction;
			// Normalizing makes Length the true shaft length whatever the magnitude of Direction,
			// so every later offset scales with Length alone.
			DIR.Normalize();
			JPoint p2 = p1 + Length * DIR;
			GLine GLT = new GLine(new JLine(p1,p2),Color);
			GeoObject3D Tbase = GLT.ToGeoObject3D();
			Tbase.LineSize = BaseLineThickness;
			
			GO.addSubObject(Tbase);
			
			// Example: with Length 10 the tip base is at 9, L has length 1 and RotDir length 0.5,
			// so p4 and p5 lie 1 unit apart across the base.
			float LengthBase = Length * 0.9f;
			JPoint p3 = p1 + LengthBase * DIR;
			Vector3 L = p2-p3;
			Vector3 L1 = p2 - p3;
			L1.Normalize();
			// Turning L 90 degrees about x gives a perpendicular offset, except when L lies on the
			// x axis, which that turn leaves unchanged. The exact comparison below sends only
			// directions precisely along plus or minus x to the y-axis turn.
			Vector3 RotDir = Vector3.TransformOrientation(L, JMatrix44.RotationRightHandDEG( new Vector3(90,0,0) ));
			if (L1 == new Vector3(-1,0,0) || L1 == new Vector3(1,0,0))
				RotDir = Vector3.TransformOrientation(L, JMatrix44.RotationRightHandDEG( new Vector3(0,90,0) ));
			RotDir = RotDir * 0.5f;
			JPoint p4 = p3+RotDir;
			JPoint p5 = p3-RotDir;

			// Lines draws the tip outline as three lines. Triangle draws one filled triangle
			// p4-p2-p5. Pyramid adds a second perpendicular offset to give four base corners whose
			// side faces meet at p2, with no base face. Cone fans triangles from a circle around
			// p3.
			switch (TipType) {
				case TipArrowType.Lines:
					GLine G1 = new GLine(new JLine(p2,p4),Color);
					GeoObject3D T = G1.ToGeoObject3D();
					T.LineSize = BaseLineThickness;
					GO.addSubObject(T);
					GLine G2 = new GLine(new JLine(p2,p5),Color);
					GeoObject3D T2 = G2.ToGeoObject3D();
					T2.LineSize = BaseLineThickness;
					GO.addSubObject(T2);
					GLine G3 = new GLine(new JLine(p4,p5),Color);
					GeoObject3D T3 = G3.ToGeoObject3D();
					T3.LineSize = BaseLineThickness;
					GO.addSubObject(T3);		
					break;
				case TipArrowType.Triangle:
					JPoint[] points = new JPoint[3];
					points[0] = p4;
					points[1] = p2;
					points[2] = p5;
					JPolygon TriangleTip1 = new JPolygon(points);
					GPolygon GTriangleTip1 = new GPolygon("TriangleTip",TriangleTip1,Color);
					GeoObject3D Triangle = GTriangleTip1.ToGeoObject3D();			
					GO.addSubObject(Triangle);
					break;
				case TipArrowType.Pyramid:
					// A turn about z leaves L unchanged when L lies on the z axis, so the test
					// below switches those directions to a turn about y.
					Vector3 L2 = Vector3.TransformOrientation(L, JMatrix44.RotationRightHandDEG( new Vector3(0,0,90) ));
					if (L1 == new Vector3(0,0,-1) || L1 == new Vector3(0,0,1))
						L2 = Vector3.TransformOrientation(L, JMatrix44.RotationRightHandDEG( new Vector3(0,90,0) ));
					L2 = L2 * 0.5f;					
					JPoint p6 = p3-L2;
					JPoint p7 = p3+L2;
					points = new JPoint[3];
					points[0] = p4;
					points[1] = p2;
					points[2] = p6;
					TriangleTip1 = new JPolygon(points);
					GTriangleTip1 = new GPolygon("TriangleTip",TriangleTip1,Color);
					Triangle = GTriangleTip1.ToGeoObject3D();			
					GO.addSubObject(Triangle);
					
					points = new JPoint[3];
					points[0] = p6;
					points[1] = p2;
					points[2] = p5;
					JPolygon TriangleTip2 = new JPolygon(points);
					GPolygon GTriangleTip2 = new GPolygon("TriangleTip2",TriangleTip2,Color);
					GeoObject3D Triangle2 = GTriangleTip2.ToGeoObject3D();			
					GO.addSubObject(Triangle2);

					points = new JPoint[3];
					points[0] = p5;
					points[1] = p2;
					points[2] = p7;
					JPolygon TriangleTip3 = new JPolygon(points);
					GPolygon GTriangleTip3 = new GPolygon("TriangleTip3",TriangleTip3,Color);
					GeoObject3D Triangle3 = GTriangleTip3.ToGeoObject3D();			
					GO.addSubObject(Triangle3);

					points = new JPoint[3];
					points[0] = p7;
					points[1] = p2;
					points[2] = p4;
					JPolygon TriangleTip4 = new JPolygon(points);
					GPolygon GTriangleTip4 = new GPolygon("TriangleTip4",TriangleTip4,Color);
					GeoObject3D Triangle4 = GTriangleTip4.ToGeoObject3D();			
					GO.addSubObject(Triangle4);
					
					break;
				case TipArrowType.Cone:
					// The cone's radius is the length of RotDir, half of L's length, so it matches
					// the other tip widths. The loop reads around[i+1] up to index 16, so the
					// circle must supply at least 17 points for 16 side triangles.
					JPoint[] around = new JCircle(p3, (float)Math.Sqrt(RotDir.x*RotDir.x + RotDir.y*RotDir.y + RotDir.z*RotDir.z), L1).getPoints360Deg(17);
					for (int i=0; i<16; i++) {
						points = new JPoint[3];
						points[0] = around[i];
						points[1] = p2;
						points[2] = around[i+1];
						GO.addSubObject(new GPolygon("ConeTip"+i, new JPolygon(points), Color).ToGeoObject3D());
					}
					break;
			}
			return GO;		
		}
	}
}
