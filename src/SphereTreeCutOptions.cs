namespace Teltatro
{
	/// <summary>
	/// Konfiguration der verschiedenen Zeichenmöglichkeiten für den SphereTree
	/// Für Begründungen und Kommentare siehe SphereTree.cs
	/// </summary>
	public enum SphereTreeCutOptions
	{
		CheckTriangles,
		RepeatLeaveSpheres,
		DontRepeat
	}
}
