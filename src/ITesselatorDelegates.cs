using System;
using MathLibrary;

namespace Teltatro
{
	/// <summary>
	/// Delegate referer for outline Tesselators
	/// </summary>
	public class ITesselatorDelegates
	{
		//Wird nach BeginPolygon aufgrufen
		/// <param name="Begin">GLU_LINE_LOOP, GLU_LINE_STRIP, GLU_TRIANGLE_STRIP,GLU_TRIANGLE_FAN,GL__TRIANGLES</param>
		public delegate void DelegateBegin(PrimitiveTypes Begin);

		public delegate void DelegateEnd();

		/// <param name="v">x in v[0], y in v[1], z in v[2]</param>
		public delegate void DelegateVertex(double[] v);

		/// <param name="vIn">Eingabeparameter (x 0,y 1, z 2)</param>
		/// <param name="VertexData">4 Referenzen zu VertexDaten</param>
		/// <param name="Weight">Aktuelle werte für den Weight der VertexDaten</param>
		/// <returns>Koordinaten des neu erzeugten Punktes</returns>
		public delegate double[] DelegateCombine(double[] vIn, JVertex[] VertexData, float[] Weight);
	}
}
