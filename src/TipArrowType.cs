namespace Teltatro
{
	/// <summary>
	/// Verschiedene Darstellungsarten für einen TipArrow
	/// </summary>
	public enum TipArrowType
	{
		Lines,
		Triangle,
		Pyramid,
		Cone
	}
}
