namespace Teltatro
{
	/// <summary>
	/// Different Types of Polygons
	/// </summary>
	public enum PrimitiveTypes
	{
		POINTS = 0,
		LINES = 1,
		LINE_LOOP = 2,
		LINE_STRIP = 3, 
		TRIANGLES = 4,
		TRIANGLE_STRIP = 5,
		TRIANGLE_FAN = 6,
		QUADS = 7,
		QUAD_STRIP = 8,
		POLYGON_CONVEX = 9,
		NONE = 10 //für externe Verwendung von zB Stencil Buffer oder einer 3d Orbitkugel etc.
	}
}
