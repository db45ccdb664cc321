namespace Teltatro
{
	/// <summary>
	/// Stores the calculations for polygon areas
	/// </summary>
	public enum WindingRule
	{
		Odd,
		NonZero,
		Positive,
		Nevative, 
		Abs_Geq_Two
	}
}
