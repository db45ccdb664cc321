using System;

namespace Teltatro
{
    /// <summary>
    /// A colour with red, green, blue and alpha from 0 to 1.
    /// </summary>
    [Serializable]
    public struct JColor
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;

        private static Random Rand = new Random();

        public JColor(float Red, float Green, float Blue)
            : this(Red, Green, Blue, 1f)
        {
        }

        public JColor(float Red, float Green, float Blue, float Alpha)
        {
            this.Red = Red;
            this.Green = Green;
            this.Blue = Blue;
            this.Alpha = Alpha;
        }

        /// <summary>
        /// An opaque colour with random red, green and blue.
        /// </summary>
        public static JColor RandomColor()
        {
            return new JColor((float)Rand.NextDouble(), (float)Rand.NextDouble(), (float)Rand.NextDouble());
        }

        /// <summary>
        /// The four components in the order OpenGL takes them: red, green, blue, alpha.
        /// </summary>
        public static implicit operator float[](JColor C)
        {
            return new float[] { C.Red, C.Green, C.Blue, C.Alpha };
        }

        public static implicit operator JColor(System.Drawing.Color C)
        {
            return new JColor(C.R / 255f, C.G / 255f, C.B / 255f, C.A / 255f);
        }

        public override string ToString()
        {
            return "(" + Red + "/" + Green + "/" + Blue + "/" + Alpha + ")";
        }
    }
}
