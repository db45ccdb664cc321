namespace Teltatro
{
	/// <summary>
	/// Art des Nebel
	/// </summary>
	public enum FogType
	{
		Linear = 0,
		Exp,
		Exp2
	}
}
