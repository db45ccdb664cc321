namespace Teltatro
{
	/// <summary>
	/// Verwendung PivotObject3D PlayerPosition etc.
	/// GObjects werden aber auch in verschiedene GeoObject3Ds gebrochen
	/// dient zur vereinfachten Verwendung 
	/// und vor allen Dingen zum zurückschreiben
	/// </summary>
	internal interface GObject
	{
		GeoObject3D ToGeoObject3D();
	}
}
