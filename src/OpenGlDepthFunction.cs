/*
 * Eight depth comparisons, 0 to 7, in OpenGL's constant order.
 */
namespace Teltatro
{
	/// <summary>
	/// Depth-test functions
	/// </summary>
	public enum OpenGlDepthFunction
	{
		GL_NEVER = 0,
		GL_LESS,
		GL_EQUAL,
		GL_LEQUAL,
		GL_GREATER,
		GL_NOTEQUAL,
		GL_GEQUAL,
		GL_ALWAYS = 7
	}
}
