/*
 * Describes a fixed-function OpenGL surface material and applies it to the current GL context for
 * front faces. The material is a set of ambient, diffuse, specular and emission colors plus a
 * shininess exponent. The constructors or the static factory methods fill the public fields, and
 * Set then issues the glMaterial calls. Set must therefore run with a current GL context and
 * before the geometry it should affect is drawn. The factories build a fresh instance on each
 * call, so changing a returned material does not alter later ones.
 */
using System;
using Tao.OpenGl;

namespace Teltatro
{
    [Serializable]
    public class JMaterial
    {

        /// <summary>
        /// Returned by ToString, so list controls that display the object show this text; the
        /// factory methods set it to their own method name.
        /// </summary>
        public string Name = "";
        /// <summary>
        /// Default mid grey for ambient and diffuse; these two are only sent to OpenGL when
        /// UseVertexColors is false.
        /// </summary>
        public JColor AmbienteColor = new JColor(0.75f, 0.75f, 0.75f, 1f);
        public JColor DiffuseColor = new JColor(0.75f, 0.75f, 0.75f, 1f);
        public JColor SpecularColor = new JColor(1f, 1f, 1f, 1f);
        /// <summary>
        /// Stays black unless a constructor taking an EmissionColor is used; every factory method
        /// uses a byte overload, so none of their materials glow.
        /// </summary>
        public JColor EmissionColor = new JColor(0, 0, 0);
        /// <summary>
        /// Specular exponent sent with glMateriali; OpenGL accepts 0 to 128, and a higher value
        /// gives a smaller, sharper highlight.
        /// </summary>
        public int Shininess = 64;
        /// <summary>
        /// When true, Set lets the current glColor of each vertex drive ambient and diffuse instead
        /// of AmbienteColor and DiffuseColor; no constructor sets it, so callers assign it
        /// directly.
        /// </summary>
        public bool UseVertexColors = false;

        public JMaterial()
        {
        }

        /// <summary>
        /// The byte shininess widens to int, so it cannot be negative, but values from 129 to 255
        /// lie beyond the range OpenGL accepts.
        /// </summary>
        public JMaterial(JColor AmbienteColor, JColor DiffuseColor, JColor SpecularColor, byte Shininess)
        {
            this.AmbienteColor = AmbienteColor;
            this.DiffuseColor = DiffuseColor;
            this.SpecularColor = SpecularColor;
            this.Shininess = Shininess;
        }

        public JMaterial(string Name, JColor AmbienteColor, JColor DiffuseColor, JColor SpecularColor, byte Shininess)
        {
            this.Name = Name;
            this.AmbienteColor = AmbienteColor;
            this.DiffuseColor = DiffuseColor;
            this.SpecularColor = SpecularColor;
            this.Shininess = Shininess;
        }

        public JMaterial(JColor AmbienteColor, JColor DiffuseColor, JColor SpecularColor, int Shininess, JColor EmissionColor)
        {
            this.AmbienteColor = AmbienteColor;
            this.DiffuseColor = DiffuseColor;
            this.SpecularColor = SpecularColor;
            this.EmissionColor = EmissionColor;
            this.Shininess = Shininess;
        }

        public JMaterial(string Name, JColor AmbienteColor, JColor DiffuseColor, JColor SpecularColor, int Shininess, JColor EmissionColor)
        {
            this.Name = Name;
            this.AmbienteColor = AmbienteColor;
            this.DiffuseColor = DiffuseColor;
            this.SpecularColor = SpecularColor;
            this.EmissionColor = EmissionColor;
            this.Shininess = Shininess;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Writes only the front-face material, so back faces lit with two-sided lighting keep
        /// their earlier material. Specular, shininess and emission are sent in both branches.
        /// </summary>
        public void Set()
        {
            if (UseVertexColors)
            {
                // With GL_COLOR_MATERIAL on, the front ambient and diffuse follow the current
                // color from glColor, so per-vertex colors tint lit surfaces.
                Gl.glEnable(Gl.GL_COLOR_MATERIAL);
                Gl.glColorMaterial(Gl.GL_FRONT, Gl.GL_AMBIENT_AND_DIFFUSE);

            }
            else
            {
                // Disabling color tracking first keeps a later glColor call from overwriting the
                // ambient and diffuse values set just below.
                Gl.glDisable(Gl.GL_COLOR_MATERIAL);
                Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_AMBIENT, (float[])AmbienteColor);
                Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_DIFFUSE, (float[])DiffuseColor);
            }
            Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_SPECULAR, (float[])SpecularColor);
            Gl.glMateriali(Gl.GL_FRONT, Gl.GL_SHININESS, Shininess);
            // Emission is added regardless of lights, so a nonblack value brightens the surface
            // even with no light shining on it.
            Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_EMISSION, (float[])EmissionColor);
        }

        #region Predefined Materials

        /// <summary>
        /// Familay ambiente colors
        /// </summary>
        #region GemsAmbiente
        public static JMaterial Jade()
        {
            // Gem materials use alpha below 1; in fixed-function lighting the lit alpha comes from
            // the diffuse alpha, so Jade shows 0.9 opacity only when blending is enabled.
            return new JMaterial("Jade", new JColor(0.14f, 0.22f, 0.16f, 0.9f), new JColor(0.54f, 0.89f, 0.63f, 0.9f), new JColor(0.32f, 0.32f, 0.32f, 0.9f), (byte)13);
        }
        public static JMaterial Obsidian()
        {
            return new JMaterial("Obsidian", new JColor(0.05f, 0.05f, 0.07f, 0.8f), new JColor(0.18f, 0.17f, 0.23f, 0.8f), new JColor(0.33f, 0.33f, 0.35f, 0.8f), (byte)38);
        }
        public static JMaterial Pearl()
        {
            return new JMaterial("Pearl", new JColor(0.25f, 0.21f, 0.21f, 0.9f), new JColor(0.99f, 0.83f, 0.83f, 0.9f), new JColor(0.3f, 0.3f, 0.3f, 0.9f), (byte)11);
        }
        public static JMaterial Ruby()
        {
            return new JMaterial("Ruby", new JColor(0.17f, 0.01f, 0.01f, 0.5f), new JColor(0.61f, 0.04f, 0.04f, 0.5f), new JColor(0.73f, 0.63f, 0.63f, 0.5f), (byte)77);
        }
        public static JMaterial EmeraldGreen()
        {
            return new JMaterial("EmeraldGreen", new JColor(0.02f, 0.17f, 0.02f, 0.5f), new JColor(0.08f, 0.61f, 0.08f, 0.5f), new JColor(0.63f, 0.73f, 0.63f, 0.5f), (byte)77);
        }
        public static JMaterial Turquoise()
        {
            return new JMaterial("Turquoise", new JColor(0.1f, 0.19f, 0.17f, 0.8f), new JColor(0.4f, 0.74f, 0.69f, 0.8f), new JColor(0.3f, 0.31f, 0.31f, 0.8f), (byte)13);
        }
        #endregion //GemsAmbiente

        /// <summary>
        /// Families plastic
        /// </summary>
        #region Plastic
        public static JMaterial BlackRubber()
        {
            return new JMaterial("BlackRubber", new JColor(0.02f, 0.02f, 0.02f, 1), new JColor(0.01f, 0.01f, 0.01f, 1), new JColor(0.4f, 0.4f, 0.4f, 1), (byte)10);
        }
        public static JMaterial BlackPlastic()
        {
            return new JMaterial("BlackPlastic", new JColor(0, 0, 0f, 1), new JColor(0.01f, 0.01f, 0.01f, 1f), new JColor(0.5f, 0.5f, 0.5f, 1f), (byte)32);
        }
        #endregion //Families plastic

        /// <summary>
        /// Familay copper material
         /// </summary>
        #region Copper
        public static JMaterial Bronze()
        {
            return new JMaterial("Bronze", new JColor(0.21f, 0.13f, 0.05f, 1), new JColor(0.71f, 0.43f, 0.18f, 1), new JColor(0.39f, 0.27f, 0.17f, 1), (byte)26);
        }

        public static JMaterial Bronze_polished()
        {
            return new JMaterial("Bronze_polished", new JColor(0.25f, 0.15f, 0.06f, 1), new JColor(0.4f, 0.24f, 0.1f, 1), new JColor(0.77f, 0.46f, 0.2f, 1), (byte)77);
        }


        public static JMaterial Chrome()
        {
            return new JMaterial("Chrome", new JColor(0.25f, 0.25f, 0.25f, 1), new JColor(0.4f, 0.4f, 0.4f, 1), new JColor(0.77f, 0.77f, 0.77f, 1), (byte)77);
        }
        #endregion //Copper

        /// <summary>
        /// Familay Gold
        /// </summary>
        #region Gold
        public static JMaterial Gold()
        {
            return new JMaterial("Gold", new JColor(0.25f, 0.2f, 0.07f, 1), new JColor(0.75f, 0.61f, 0.23f, 1), new JColor(0.63f, 0.65f, 0.37f, 1), (byte)51);
        }
        public static JMaterial Gold_polished()
        {
            return new JMaterial("Gold_polished", new JColor(0.25f, 0.22f, 0.06f, 1), new JColor(0.35f, 0.31f, 0.09f, 1), new JColor(0.8f, 0.72f, 0.21f, 1), (byte)83);

        }
        #endregion //Gold

        /// <summary>
        /// Familay copper
        /// </summary>
        #region copper
        public static JMaterial Copper()
        {
            return new JMaterial("Copper", new JColor(0.19f, 0.07f, 0.02f, 1), new JColor(0.7f, 0.27f, 0.08f, 1), new JColor(0.26f, 0.14f, 0.09f, 1), (byte)13);
        }
        public static JMaterial Copper_polished()
        {
            return new JMaterial("Copper_polished", new JColor(0.23f, 0.09f, 0.03f, 1), new JColor(0.55f, 0.21f, 0.07f, 1), new JColor(0.58f, 0.22f, 0.07f, 1), (byte)51);

        }
        #endregion //Cooper

        /// <summary>
        /// Families metal
        /// </summary>
        #region metal
        public static JMaterial Brass()
        {
            return new JMaterial("Brass", new JColor(0.33f, 0.22f, 0.03f, 1), new JColor(0.78f, 0.57f, 0.11f, 1), new JColor(0.99f, 0.94f, 0.81f, 1), (byte)28);
        }
        public static JMaterial Silver()
        {
            // Silver uses the same 0.51 grey for diffuse and specular, while Silver_polished
            // lowers diffuse to 0.28 and raises specular to 0.77 with shininess 90 for a
            // mirror-like look.
            return new JMaterial("Silver", new JColor(0.19f, 0.19f, 0.19f, 1), new JColor(0.51f, 0.51f, 0.51f, 1), new JColor(0.51f, 0.51f, 0.51f, 1), (byte)51);
        }
        public static JMaterial Silver_polished()
        {
            return new JMaterial("Silver_polished", new JColor(0.23f, 0.23f, 0.23f, 1), new JColor(0.28f, 0.28f, 0.28f, 1), new JColor(0.77f, 0.77f, 0.77f, 1), (byte)90);

        }
        public static JMaterial Tin()
        {
            // Tin has a bluish diffuse and specular tint (blue 0.54 and 0.52) with shininess 10,
            // the widest highlight in the metal group.
            return new JMaterial("Tin", new JColor(0.11f, 0.06f, 0.11f, 1), new JColor(0.43f, 0.47f, 0.54f, 1), new JColor(0.33f, 0.33f, 0.52f, 1), (byte)10);
        }
        #endregion //metal
        #endregion //Predefined Materials
    }

   
}
