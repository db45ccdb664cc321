namespace Teltatro
{
	/// <summary>
	/// Ein paar von den Stroffs die GLUT so benutzt
	/// </summary>
	public enum JTEXT_FONTS
	{
		GLUT_BITMAP_8_BY_13 = 0,
		GLUT_BITMAP_9_BY_15,
		GLUT_BITMAP_TIMES_ROMAN_10,
		GLUT_BITMAP_TIMES_ROMAN_24,
		GLUT_BITMAP_HELVETICA_10,
		GLUT_BITMAP_HELVETICA_12,
		GLUT_BITMAP_HELVETICA_18
	}
}
