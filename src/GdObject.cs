namespace Teltatro
{
	/// <summary>
	/// Zum Zeichen von Objekten gedacht 3D
	/// </summary>
	internal interface GdObject
	{
		JdGeoObject3D TodGeoObject3D();
	}
}
