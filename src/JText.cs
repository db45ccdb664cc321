/*
 * Draws a single line of bitmap text with GLUT at either a 3D point or a 2D position. An instance
 * stores the text, position, color and font, and the constructor chosen decides whether is3D is
 * set. Render then sets the color, then the raster position, then draws the glyphs. The two static
 * Render overloads do the same for one-off text without creating an object.
 */
using System;

namespace Teltatro
{
    /// <summary>
    /// A simple Text-3D/2D object.
    /// </summary>
    [Serializable]
    public class JText
    {
        public string Text;
        /// <summary>
        /// Each constructor sets only one of Position and Position2D; is3D tells Render which to
        /// use.
        /// </summary>
        public JPoint Position;
        public JPoint2D Position2D;
        public bool is3D;
        public JTEXT_FONTS Font;
        /// <summary>
        /// Only Red, Green and Blue are used when drawing; any alpha in the color is ignored.
        /// </summary>
        public JColor Color;

        public JText(string Text, JPoint Position, JColor Color, JTEXT_FONTS Font)
        {
            this.Text = Text;
            this.Position = Position;
            this.Color = Color;
            this.Font = Font;
            this.is3D = true;
        }

        public JText(string Text, JPoint2D Position2D, JColor Color, JTEXT_FONTS Font)
        {
            this.Text = Text;
            this.Position2D = Position2D;
            this.Color = Color;
            this.Font = Font;
            this.is3D = false;
        }

        public void Render()
        {
            // The color must be set before the raster position, because OpenGL latches the current
            // color into the raster color when glRasterPos is called; reversing the two steps
            // would draw with the previous color.
            Tao.OpenGl.Gl.glColor3f(Color.Red, Color.Green, Color.Blue);

            // The 2D branch uses glRasterPos2f, which sets z to 0 and w to 1 and still passes
            // through the current matrices, so 2D text lands at the given pixel only under a
            // matching orthographic projection.
            if (is3D)
            {
                // w is 1, so the point is an ordinary position transformed by the current
                // modelview and projection; if it lands outside the viewport the raster position
                // is invalid and no text appears.
                float[] vec = { Position.x, Position.y, Position.z, 1f };
                Tao.OpenGl.Gl.glRasterPos4fv(vec);
            }
            else
                Tao.OpenGl.Gl.glRasterPos2f(Position2D.x, Position2D.y);

            // Each case passes the matching GLUT font to glutBitmapString, which draws the
            // characters and advances the raster position after each glyph. A font value without a
            // case draws nothing, though color and raster position were already changed.
            switch (Font)
            {
                case JTEXT_FONTS.GLUT_BITMAP_8_BY_13:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_8_BY_13, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_9_BY_15:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_9_BY_15, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_24:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_24, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_12:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_12, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_18:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_18, Text);
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Same steps as the instance Render in its 3D branch, taking its values as arguments.
        /// </summary>
        public static void Render(string Text, JPoint Position, JColor Color, JTEXT_FONTS Font)
        {
            Tao.OpenGl.Gl.glColor3f(Color.Red, Color.Green, Color.Blue);

            float[] vec = { Position.x, Position.y, Position.z, 1f };
            Tao.OpenGl.Gl.glRasterPos4fv(vec);

            // A new font needs a case added here, in the other static overload and in the instance
            // Render, since the three switches are separate copies.
            switch (Font)
            {
                case JTEXT_FONTS.GLUT_BITMAP_8_BY_13:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_8_BY_13, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_9_BY_15:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_9_BY_15, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_24:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_24, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_12:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_12, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_18:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_18, Text);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 2D counterpart of the static overload above; the position goes straight to
        /// glRasterPos2f.
        /// </summary>
        public static void Render(string Text, JPoint2D Position2D, JColor Color, JTEXT_FONTS Font)
        {
            Tao.OpenGl.Gl.glColor3f(Color.Red, Color.Green, Color.Blue);
            Tao.OpenGl.Gl.glRasterPos2f(Position2D.x, Position2D.y);

            switch (Font)
            {
                case JTEXT_FONTS.GLUT_BITMAP_8_BY_13:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_8_BY_13, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_9_BY_15:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_9_BY_15, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_TIMES_ROMAN_24:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_TIMES_ROMAN_24, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_10, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_12:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_12, Text);
                    break;
                case JTEXT_FONTS.GLUT_BITMAP_HELVETICA_18:
                    Tao.FreeGlut.Glut.glutBitmapString(Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_18, Text);
                    break;
                default:
                    break;
            }
        }
    }
}
