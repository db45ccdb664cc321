namespace Teltatro
{
	/// <summary>
	/// Use to enable stencil
	/// </summary>
	public enum OpenGLStencilFunction
	{
		/// <summary>
		/// Nie damit ein schablonenablehnung wird wenn sichtbar
		/// </summary>
		GL_NEVER = 0,

		/// <summary>
		/// Renderung nur in der außerhalb der Schabluone wird wenn Sichtbar
		/// </summary>
		GL_LESS,

		GL_LEQUAL,

		GL_GREATER,

		GL_GEQUAL,

		GL_EQUAL,

		GL_NOTEQUAL,

		/// <summary>
		/// Nur in der Schablone sichtbares wird gerendert
		/// </summary>
		GL_ALWAYS = 7
	}

	public enum OpenGLStencilOP
	{
		GL_KEEP = 0,
		GL_ZERO,
		GL_REPLACE,
		GL_INCR,
		GL_INCR_WRAP,
		GL_DECR,
		GL_DECR_WRAP,
		GL_INVERT
	}
}
