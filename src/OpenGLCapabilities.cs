/*
 * Static wrappers, each reading one limit or state value from the current OpenGL context through a
 * glGet call and returning it. GetReport joins many of these values into grouped multi-line text,
 * and ShowReport displays that text. Nothing is cached, so every call asks the driver again and
 * needs a context that is current on the calling thread.
 */
using System;
using System.Windows.Forms;
using Tao.OpenGl;

namespace Teltatro
{
	/// <summary>
	/// Gets specific information about the capabilities of the graphics card.
	/// </summary>
	
	public class OpenGLCapabilities
	{
		/// <summary>
		/// Two ints are needed because the query writes both the maximum width (index 0) and the
		/// maximum height (index 1).
		/// </summary>
		public static int[] GetMaxViewPortDimensions()
		{
			int[] sizes = new int[2];
			Gl.glGetIntegerv(Gl.GL_MAX_VIEWPORT_DIMS, sizes);

			return sizes;
		}

		public static int GetMaxElementsVertices()
		{
			int[] sizes = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_ELEMENTS_VERTICES, sizes);

			return sizes[0];
		}

		public static int GetMaxElementsIndices()
		{
			int[] sizes = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_ELEMENTS_INDICES, sizes);

			return sizes[0];
		}

		/// <summary>
		/// Reports whether the context's pixel format has separate left and right buffers for
		/// stereo.
		/// </summary>
		public static bool GetStereoBufferAvailable()
		{
			bool[] availeble = new bool[1];
			Gl.glGetBooleanv(Gl.GL_STEREO, availeble);

			return availeble[0];
		}
		
		public static string GetExtentions()
		{
			// The driver returns every extension name in one space-separated string, and each
			// piece goes on its own line. If the string ends in a space, the last piece is empty
			// and adds one blank line.
			string sExtensions = Gl.glGetString( Gl.GL_EXTENSIONS );
			string[] sSplitString = sExtensions.Split(new char[]{' '});
			string sExtensionString="";
			for(int i=0; i<sSplitString.Length; i++)
			{
				sExtensionString += sSplitString[i] + Environment.NewLine;
			}
			return sExtensionString;
		}

		public static int GetMaxTextureSize()
		{
			int[] texSize = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_TEXTURE_SIZE, texSize);
			return texSize[0];
		}

		/// <summary>
		/// Reading GL_TEXTURE_3D through glGetBooleanv returns the glEnable switch, so this tells
		/// whether 3D texturing is turned on now, not whether the card supports it.
		/// </summary>
		public static bool Get3DTextureEnabled()
		{
			bool[] enabled = new bool[1];
			Gl.glGetBooleanv(Gl.GL_TEXTURE_3D, enabled);
			return enabled[0];
		}

		public static int GetMax3DTextureSize()
		{
			int[] texSize = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_3D_TEXTURE_SIZE, texSize);
			return texSize[0];
		}

		/// <summary>
		/// Like Get3DTextureEnabled, this reads the current on/off state of cube-map texturing.
		/// </summary>
		public static bool GetCubTextureEnabled()
		{
			bool[] enabled = new bool[1];
			Gl.glGetBooleanv(Gl.GL_TEXTURE_CUBE_MAP, enabled);
			return enabled[0];
		}

		public static int GetMaxTextureUnits()
		{
			int[] texSize = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_TEXTURE_UNITS, texSize);
			return texSize[0];
		}

		/// <summary>
		/// GL_POINT_SIZE_RANGE writes two floats, minimum then maximum, so the array needs two
		/// slots even though only one is returned.
		/// </summary>
		public static float GetMinPointSize()
		{
			float[] size = new float[2];
			Gl.glGetFloatv(Gl.GL_POINT_SIZE_RANGE, size);
			return size[0];
		}

		public static float GetMaxPointSize()
		{
			float[] size = new float[2];
			Gl.glGetFloatv(Gl.GL_POINT_SIZE_RANGE, size);
			return size[1];
		}

		public static float GetPointSizeIncrement()
		{
			float[] size = new float[1];
			Gl.glGetFloatv(Gl.GL_POINT_SIZE_GRANULARITY, size);
			return size[0];
		}

		/// <summary>
		/// As with points, the range query fills in the minimum and the maximum; this method and
		/// GetMaxLineSize differ only in the index they read.
		/// </summary>
		public static float GetMinLineSize()
		{
			float[] size = new float[2];
			Gl.glGetFloatv(Gl.GL_LINE_WIDTH_RANGE, size);
			return size[0];
		}

		public static float GetMaxLineSize()
		{
			float[] size = new float[2];
			Gl.glGetFloatv(Gl.GL_LINE_WIDTH_RANGE, size);
			return size[1];
		}

		public static float GetLineWidthGranularity()
		{
			float[] granu = new float[1];
			Gl.glGetFloatv(Gl.GL_LINE_WIDTH_GRANULARITY, granu);
			return granu[0];
		}

		public static int GetMaxLights()
		{
			int[] lights = new int[1];
			Gl.glGetIntegerv(Gl.GL_MAX_LIGHTS, lights);
			return lights[0];
		}

		public static int GetStencilBufferSize()
		{
			int[] bits = new int[1];
			Gl.glGetIntegerv(Gl.GL_STENCIL_BITS, bits);
			return bits[0];
		}

		/// <summary>
		/// Each channel's bit count comes from its own query, and the result is ordered red, green,
		/// blue, alpha.
		/// </summary>
		public static int[] GetAccumulationBufferSize()
		{
			int[] r = new int[1];
			int[] g = new int[1];
			int[] b = new int[1];
			int[] a = new int[1];
			Gl.glGetIntegerv(Gl.GL_ACCUM_RED_BITS, r);
			Gl.glGetIntegerv(Gl.GL_ACCUM_GREEN_BITS, g);
			Gl.glGetIntegerv(Gl.GL_ACCUM_BLUE_BITS, b);
			Gl.glGetIntegerv(Gl.GL_ACCUM_ALPHA_BITS, a);
			int[] result = {r[0], g[0], b[0], a[0]};
			return result;
		}
		
		/// <summary>
		/// Builds the text in a fixed order of groups separated by blank lines. Each getter is
		/// called at this moment, and GetMaxViewPortDimensions is called twice, once for each
		/// printed index.
		/// </summary>
		public static string GetReport()
		{
			string report = "";

			//ViewPort
			report += "MaxViewPortDimensions: " + OpenGLCapabilities.GetMaxViewPortDimensions()[0] + "/" + OpenGLCapabilities.GetMaxViewPortDimensions()[1] + Environment.NewLine;

			//Elemt
			report += "MaxElementsVertices: " + GetMaxElementsVertices() + Environment.NewLine;
			report += "MaxElementsIndices: " + GetMaxElementsIndices() + Environment.NewLine;

			//StereoBuffer
			report += "GetStereoBufferAvailable: " + GetStereoBufferAvailable().ToString() + Environment.NewLine;

			report+= Environment.NewLine;

			//Texturen
			report += "MaxTextureSize: " + GetMaxTextureSize() + Environment.NewLine;
			report += "3DTextureEnabled: "+ Get3DTextureEnabled() + Environment.NewLine;
			report += "Max3DTextureSize: "+ GetMax3DTextureSize() + Environment.NewLine;
			report += "CubTextureEnabled: " + GetCubTextureEnabled() + Environment.NewLine;
			report += "MaxTextureUnits: "+ GetMaxTextureUnits() + Environment.NewLine;

			report += Environment.NewLine;
			
			//Licht
			report += "MaxLights: " + GetMaxLights() + Environment.NewLine;
			
			report += Environment.NewLine;

			//Renderingswerte
			report += "PointSizeRange: " + GetMinPointSize() + " - " + GetMaxPointSize() + Environment.NewLine;
			report += "LineSizeRange: " + GetMinLineSize() + " - " + GetMaxLineSize() + Environment.NewLine;

			report += Environment.NewLine;
			
			//Buffer
			report += "StencilBufferBits: " + GetStencilBufferSize() + Environment.NewLine;
			int[] ac = GetAccumulationBufferSize();
			// Only red, green and blue are printed; ac[3] is read but not shown.
			report += "AccumulationBufferBits: r:" + ac[0] + " g:" + ac[1] + " b:" + ac[2] + Environment.NewLine;

			return report;
		}

		public static void ShowReport()
		{
			// MessageBox.Show blocks until the user closes the box.
			MessageBox.Show(GetReport());
		}
	}
}
