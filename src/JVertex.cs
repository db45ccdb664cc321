
/*
 * Defines plain vertex containers: a 3D vertex with position, normal, color and texture
 * coordinates, a 2D vertex without a normal, and a flat all-float vertex record. They hold data
 * only. Their constructors fill defaults such as a white color, a +Z normal and one texture
 * coordinate at (0, 0).
 */
namespace Teltatro
{
    /// <summary>
    /// Mathematical Vertex
    /// </summary>
    public class JVertex
    {
        public JPoint Position;
        public Vector3 Normal;
        public JColor Color;
        /// <summary>
        /// Every constructor creates this array with exactly one entry, index 0.
        /// </summary>
        public JPoint2D[] TextureCoords;

        public JVertex()
        {
            Position = new JPoint(0, 0, 0);
            Color = new JColor(1, 1, 1);
            // The +Z default normal is also used by the constructors that take no normal.
            Normal = new Vector3(0, 0, 1);
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = new JPoint2D(0, 0);
        }

        public JVertex(JPoint Position, JColor Color)
        {
            this.Position = Position;
            this.Color = Color;
            this.Normal = new Vector3(0f, 0f, 1f);
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = new JPoint2D(0, 0);
        }

        public JVertex(JPoint Position, JColor Color, JPoint2D TextureKoords)
        {
            this.Position = Position;
            this.Color = Color;
            this.Normal = new Vector3(0f, 0f, 1f);
            TextureCoords = new JPoint2D[1];
            // The given coordinate becomes entry 0 of a new one-element array.
            TextureCoords[0] = TextureKoords;
        }

        public JVertex(JPoint Position, JColor Color, JPoint2D TextureKoords, Vector3 Normal)
        {
            this.Position = Position;
            this.Color = Color;
            this.Normal = Normal;
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = TextureKoords;
        }
    }

    /// <summary>
    /// Same layout as JVertex minus the normal, for positions in a plane.
    /// </summary>
    public class JVertex2D
    {
        public JPoint2D Position;
        public JColor Color;
        public JPoint2D[] TextureCoords;

        ///<summary>
        /// An 2D Vertex with texture sorrunding.
        ///</summary>
        public JVertex2D()
        {
            Position = new JPoint2D(0, 0);
            Color = new JColor(1, 1, 1);
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = new JPoint2D(0, 0);
        }

        public JVertex2D(JPoint2D Position, JColor Color)
        {
            this.Position = Position;
            this.Color = Color;
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = new JPoint2D(0, 0);
        }

        public JVertex2D(JPoint2D Position, JColor Color, JPoint2D TextureKoords)
        {
            this.Position = Position;
            this.Color = Color;
            TextureCoords = new JPoint2D[1];
            TextureCoords[0] = TextureKoords;
        }
    }

    /// <summary>
    /// All twelve fields are floats that default to 0: position, RGBA color, normal and a single
    /// texture coordinate pair.
    /// </summary>
    public class JBufferObjectVertex
    {
        public float PosX, PosY, PosZ;
        public float ColorR, ColorG, ColorB, ColorA;
        public float NormalX, NormalY, NormalZ;

        //texture coordinates
        public float TexX, TexY;

        public JBufferObjectVertex()
        {
        }
    }
}
