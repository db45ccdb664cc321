namespace Teltatro
{
	public enum OpenGLBlendingFunction
	{
		GL_ZERO = 0,	//kein Farbwert
		GL_ONE,			//alter Farbwert
		GL_SRC_COLOR,	//Farbe (Textur*Beleuchtung)
		GL_ONE_MINUS_SRC_COLOR,
		GL_DST_COLOR,	//Frambufferwert
		GL_ONE_MINUS_DST_COLOR,
		GL_SRC_ALPHA,	//Durchsichtigkeit in einer art Alphakanal
		GL_ONE_MINUS_SRC_ALPHA,
		GL_DST_ALPHA,
		GL_ONE_MINUS_DST_ALPHA,
		GL_CONSTANT_COLOR,
		GL_ONE_MINUS_CONSTANT_COLOR,
		GL_CONSTANT_ALPHA,
		GL_ONE_MINUS_CONSTANT_ALPHA,
		GL_SRC_ALPHA_SATURATE // min (1-A_src,A_dst)
	}
}
