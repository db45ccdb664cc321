namespace Teltatro
{
	/// <summary>
	/// Modi fuer den Nebel
	/// </summary>
	public enum FogMode
	{
		On = 0,
		Off,
		Random
	}
}
