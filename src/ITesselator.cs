using System;
using System.Collections;
using Tao.OpenGl;

namespace Teltatro
{
	/// <summary>
	/// Interface to outline Tesselators
	/// </summary>
	public interface ITesselator
	{
		/// <summary>
		/// Setzen einer Callback-Funktion für Funktion Begin
		/// </summary>
		/// <param name="BeginCallback">Aufzurfende Callbackfunktion</param>
		void SetBeginCallback(ITesselatorDelegates.DelegateBegin BeginCallback);

		/// <summary>
		/// Setzen einer Callback-Funktion für Funktion End
		/// </summary>
		/// <param name="EndCallback">Aufzurfende Callbackfunktion</param>
		void SetEndCallback(ITesselatorDelegates.DelegateEnd EndCallback);

		/// <summary>
		/// Setzen einer Callback-Funktion für Funktion Vertex
		/// </summary>
		/// <param name="VertexCallback">Aufzurfende Callbackfunktion</param>
		void SetVertexCallback(ITesselatorDelegates.DelegateVertex VertexCallback);

		/// <summary>
		/// Setzen einer Callback-Funktion für Funktion Combine
		/// </summary>
		/// <param name="CombineCallback">Aufzurfende Callbackfunktion</param>
		void SetCombineCallback(ITesselatorDelegates.DelegateCombine CombineCallback);

		/// <summary>
		/// Erzeugt einen neuen Tesselator und setzt Callbacks sofern in AddCallback/s Callbackfunktionen übergeben wurden
		/// Soll direkt gezeichnet werden RealTimte = true
		/// </summary>
		/// <param name="RealTime">Soll direkt gezeichnet werden</param>
		void InitTesselator(bool RealTime);

		/// <summary>
		/// Start der Tesselation
		/// </summary>
		void BeginPolygon();

		/// <summary>
		/// Alle folgenden Vertex-Details gehören zu einer Ecke
		/// </summary>
		void BeginContour();

		/// <summary>
		/// Details zu einem Ecke
		/// </summary>
		/// <param name="x">X-Koordinate</param>
		/// <param name="y">Y-Koordinate</param>
		/// <param name="z">Z-Koordinate</param>
		/// <param name="idx">Index aus Tabelle (Verlinkung zu JVertex)</param>
		void Vertex(double x, double y, double z, int idx);

		/// <summary>
		/// Ende einer Contour
		/// </summary>
		void EndContour();

		/// <summary>
		/// Ende der Tesselation
		/// </summary>
		void EndPolygon();

		/// <summary>
		/// Gibt an ob die (Drei-)Eckenberechnung in Apparat und Callback fertig ist
		/// </summary>
		bool TesselationFinished();

		/// <summary>
		/// Holt die bei der Tesselation entstandene Eckentabelle
		/// </summary>
		/// <returns>Liste mit TesselTri(TesselatorIndex)</returns>
		ArrayList TessInfo();

		/// <summary>
		/// Liefert neu berechnete Punkte
		/// Sollten zu alten gezählt werden mit OldJVertexCount
		/// </summary>
		JVertex[] GetAddionalRenderPoints();

		/// <summary>
		/// Setzt hat nur bei vielen Pollygonen (if else verbraten)
		/// </summary>
		/// <param name="WindingRule">Die Regel mit der bestimmt wird wann ein Poylgongebiet ist</param>
		void SetWindingRule(WindingRule WindingRule);
	}
}
