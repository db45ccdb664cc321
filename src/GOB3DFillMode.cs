namespace Teltatro
{
	/// <summary>
	/// Verschiedene Modi um die Dreiecke/Polygone eines 3D Körpers zu rendernen
	/// </summary>
	public enum GOB3DFillMode
	{
		POINTS = 0,
		LINES,
		FILL
	}
}
