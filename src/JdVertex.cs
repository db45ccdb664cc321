/*
 * Double-precision vertex records and a flat buffer that stores them as parallel arrays. JdVertex
 * carries a 3D position, colour, normal and one texture coordinate; JdVertex2D has a 2D position
 * and no normal. JdVertexBuffer copies either kind into separate position, colour,
 * texture-coordinate and normal arrays, recording in m_3DPoints whether positions take three or
 * two slots. After construction the positions can be rewritten in place, and the arrays can be
 * searched for an exact vertex, turned back into JdVertex objects or interleaved into GL-style
 * layouts; the last two work only on 3D buffers and throw otherwise.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;

namespace Teltatro
{
    /// <summary>
    /// Every constructor gives the vertex a one-element TextureKoords array; JdVertexBuffer reads
    /// only element 0.
    /// </summary>
    public class JdVertex
    {

        public JdPoint Position;

        public dVector3 Normal;

        public JColor Color;
        
        public JdPoint2D[] TextureKoords;

        /// <summary>
        /// Origin, white colour, normal +z and texture coordinate (0,0).
        /// </summary>
        public JdVertex()
        {
           Position = new JdPoint(0, 0, 0);
           Color = new JColor(1f, 1f, 1f);
           Normal = new dVector3(0, 0, 1);
           TextureKoords = new JdPoint2D[1];
           TextureKoords[0] = new JdPoint2D(0, 0);
        }

        /// <summary>
        /// Position and Color are stored as passed; the normal defaults to +z and the texture
        /// coordinate to (0,0).
        /// </summary>
        public JdVertex(JdPoint Position, JColor Color)
        {
            this.Position = Position;
            this.Color = Color;
            Normal = new dVector3(0, 0, 1);
            TextureKoords = new JdPoint2D[1];
            TextureKoords[0] = new JdPoint2D(0, 0);
        }

        /// <summary>
        /// Wraps the single texture coordinate in a new one-element array; the normal defaults to
        /// +z.
        /// </summary>
        public JdVertex(JdPoint Position, JColor Color, JdPoint2D TextureKoords)
        {
            this.Position = Position;
            this.Color = Color;
            Normal = new dVector3(0, 0, 1);
            this.TextureKoords = new JdPoint2D[1];
            this.TextureKoords[0]  = TextureKoords;
        }

        /// <summary>
        /// Same as the texture overload, but with the normal taken from the caller.
        /// </summary>
        public JdVertex(JdPoint Position, JColor Color, JdPoint2D TextureKoords, dVector3 Normal)
        {
            this.Position = Position;
            this.Color = Color;
            this.Normal = Normal;
            this.TextureKoords = new JdPoint2D[1];
            this.TextureKoords[0] = TextureKoords;
        }

    }

    /// <summary>
    /// Has no normal, so a buffer built from these leaves its normal array at zeros.
    /// </summary>
    public class JdVertex2D
    {

        public JdPoint2D Position;

        public JColor Color;

        public JdPoint2D[] TextureKoords;

        public JdVertex2D()
        {
            Position = new JdPoint2D(0, 0);
            Color = new JColor(1f, 1f, 1f);
            TextureKoords = new JdPoint2D[1];
            TextureKoords[0] = new JdPoint2D(0, 0);
        }

        public JdVertex2D(JdPoint2D Position, JColor Color)
        {
            this.Position = Position;
            this.Color = Color;
            TextureKoords = new JdPoint2D[1];
            TextureKoords[0] = new JdPoint2D(0, 0);
        }

        public JdVertex2D(JdPoint2D Position, JColor Color, JdPoint2D TextureKoords)
        {
            this.Position = Position;
            this.Color = Color;
            this.TextureKoords = new JdPoint2D[1];
            this.TextureKoords[0] = TextureKoords;
        }
    }

    /// <summary>
    /// One vertex's position, RGBA colour, normal and texture coordinate as separate doubles.
    /// </summary>
    public class JdBufferObjectVertex
    {
        public double PosX;
        public double PosY;
        public double PosZ;

        public double ColorR;
        public double ColorG;
        public double ColorB;
        public double ColorA;

        public double NormalX;
        public double NormalY;
        public double NormalZ;

        public double TexX;
        public double TexY;
    }

    /// <summary>
    /// Vertex i lives at m_Positions[i*3] (i*2 for a 2D buffer), m_Colors[i*4], m_TexturCoords[i*2]
    /// and m_Normals[i*3], so all four arrays must stay index-aligned when any of them is edited
    /// directly.
    /// </summary>
    [Serializable]
    public class JdVertexBuffer
    {

        public double[] m_Positions;

        /// <summary>
        /// Colours are floats while the other arrays are doubles; Contains casts its colour
        /// arguments to float before comparing.
        /// </summary>
        public float[] m_Colors;
        
        public double[] m_TexturCoords;

        public double[] m_Normals;

        /// <summary>
        /// Set only by the constructors; UpdateVertexPositions does not change it.
        /// </summary>
        public int m_nVertics;

        /// <summary>
        /// Chooses the position stride, three or two, for Contains, GetVertices,
        /// GetAsJBufferObjectVertices and ToString.
        /// </summary>
        public bool m_3DPoints = true;

        /// <summary>
        /// Fills all four arrays in one pass. Two vertices give 6 positions, 8 colours, 4 texture
        /// coordinates and 6 normals, with vertex 1's colour starting at m_Colors[4]. An empty
        /// array gives empty buffers; a vertex whose TextureKoords is empty makes the read of
        /// element 0 throw IndexOutOfRangeException.
        /// </summary>
        public JdVertexBuffer(JdVertex[] Vertices)
        {
            /* Set up for 3D points*/
            int nVertices = Vertices.Length;
            m_nVertics = nVertices;

            m_Positions =  new double[nVertices * 3];
            m_Colors = new float[nVertices * 4];
            m_TexturCoords = new double[nVertices * 2];
            m_Normals = new double[nVertices * 3];

            m_3DPoints = true;

            /* Fill buffers */

            int indB = 0;
            // Each cursor advances by its own array's stride, keeping the arrays in step per
            // vertex.
            int indC = 0;
            int indTX = 0;
            int indN = 0;

            for (int i = 0; i < nVertices; i++)
            {
                m_Positions[indB] = Vertices[i].Position.x;
                indB++;
                m_Positions[indB] = Vertices[i].Position.y;
                indB++;
                m_Positions[indB] = Vertices[i].Position.z;
                indB++;

                m_Colors[indC] = Vertices[i].Color.Red;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Green;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Blue;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Alpha;
                indC++;

                // Only TextureKoords[0] is read; a null TextureKoords throws
                // NullReferenceException here.
                m_TexturCoords[indTX] = Vertices[i].TextureKoords[0].x;
                indTX++;
                m_TexturCoords[indTX] = Vertices[i].TextureKoords[0].y;
                indTX++;

                m_Normals[indN] = Vertices[i].Normal.x;
                indN++;
                m_Normals[indN] = Vertices[i].Normal.y;
                indN++;
                m_Normals[indN] = Vertices[i].Normal.z;
                indN++;
            }
        }

        /// <summary>
        /// Positions take two slots per vertex; the normal array is still sized for three per
        /// vertex but is never filled, so every normal reads as (0,0,0).
        /// </summary>
        public JdVertexBuffer(JdVertex2D[] Vertices)
        {
             /* Set up for 2D points*/
            int nVertices = Vertices.Length;
            m_nVertics = nVertices;

            m_Positions =  new double[nVertices * 2];
            m_Colors = new float[nVertices * 4];
            m_TexturCoords = new double[nVertices * 2];
            m_Normals = new double[nVertices * 3];

            m_3DPoints = false;
            
            /* Fill buffers */

            int indB = 0;
            int indC = 0;
            int indTX = 0;

            for (int i = 0; i < nVertices; i++)
            {
                m_Positions[indB] = Vertices[i].Position.x;
                indB++;
                m_Positions[indB] = Vertices[i].Position.y;
                indB++;

                m_Colors[indC] = Vertices[i].Color.Red;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Green;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Blue;
                indC++;
                m_Colors[indC] = Vertices[i].Color.Alpha;
                indC++;

                m_TexturCoords[indTX] = Vertices[i].TextureKoords[0].x;
                indTX++;
                m_TexturCoords[indTX] = Vertices[i].TextureKoords[0].y;
                indTX++;


            }
        }

        /// <summary>
        /// Writes three slots per point from the start of m_Positions, the layout of the JdVertex
        /// constructor. A shorter array leaves the trailing positions as they were; a longer one
        /// throws IndexOutOfRangeException once it passes the end.
        /// </summary>
        public void UpdateVertexPositions(JdPoint[] NewPositions)
        {
            int ind = 0;
            for (int i = 0; i < NewPositions.Length; i++)
            {
                m_Positions[ind] = NewPositions[i].x;
                ind++;
                m_Positions[ind] = NewPositions[i].y;
                ind++;
                m_Positions[ind] = NewPositions[i].z;
                ind++;
            }
        }

        /// <summary>
        /// Two slots per point, the layout of the JdVertex2D constructor; the length rules are as
        /// in the 3D overload.
        /// </summary>
        public void UpdateVertexPositions(JdPoint2D[] NewPositions)
        {
            int ind = 0;
            for (int i = 0; i < NewPositions.Length; i++)
            {
                m_Positions[ind] = NewPositions[i].x;
                ind++;
                m_Positions[ind] = NewPositions[i].y;
                ind++;
            }
        }

        /// <summary>
        /// Returns the index of the first vertex whose position, colour and texture coordinate all
        /// equal the arguments exactly; normals are not compared. Exact equality means a position
        /// computed as 0.1+0.2 does not match a stored 0.3. Colour arguments are cast to float
        /// first, so passing 0.5 matches a stored 0.5f.
        /// </summary>
        public int Contains(double x, double y, double z,
                                        double Red, double Green, double Blue, double Alpha,
                                        double TexX, double TexY
                                    )
        {
            int PosIndex = 0;
            int ColorIndex = 0;
            int TextIndex = 0;
            int NormalIndex = 0;
                /* Comparing 3D points */
            if (this.m_3DPoints)
            {
                // The vertex count comes from the position array length, not from m_nVertics.
                int indVertices = this.m_Positions.Length / 3;
                for (int indV = 0; indV < indVertices; indV++)
                {
                    if (this.m_Positions[PosIndex] == x &&
                        this.m_Positions[PosIndex + 1] == y &&
                        this.m_Positions[PosIndex + 2] == z)
                    {
                        if (this.m_Colors[ColorIndex] == (float)Red &&
                            this.m_Colors[ColorIndex + 1] == (float)Green &&
                            this.m_Colors[ColorIndex + 2] == (float)Blue &&
                            this.m_Colors[ColorIndex + 3] == (float)Alpha)
                        {
                            if (this.m_TexturCoords[TextIndex] == TexX &&
                                this.m_TexturCoords[TextIndex + 1] == TexY)
                            {
                                // The first match wins, so with duplicate vertices the lowest
                                // index is returned.
                                return indV;
                            }
                        }
                    }
                    PosIndex += 3;
                    ColorIndex += 4;
                    TextIndex += 2;
                    NormalIndex += 3;
                }
            }
            else /* Comparing 2D points */
            {
                // In a 2D buffer the z argument is ignored.
                int indVertices = this.m_Positions.Length / 2;
                for (int indV = 0; indV < indVertices; indV++)
                {
                    if (this.m_Positions[PosIndex] == x &&
                        this.m_Positions[PosIndex + 1] == y)
                    {
                        if (this.m_Colors[ColorIndex] == (float)Red &&
                            this.m_Colors[ColorIndex + 1] == (float)Green &&
                            this.m_Colors[ColorIndex + 2] == (float)Blue &&
                            this.m_Colors[ColorIndex + 3] == (float)Alpha)
                        {
                            if (this.m_TexturCoords[TextIndex] == TexX &&
                                this.m_TexturCoords[TextIndex + 1] == TexY)
                            {
                                return indV;
                            }
                        }
                    }
                    PosIndex += 2;
                    ColorIndex += 4;
                    TextIndex += 2;
                }
            }
            // -1 signals no match.
            return -1;
        }

        /// <summary>
        /// Rebuilds one new JdVertex per stored vertex in buffer order, reading each array at its
        /// own stride; changes to the returned objects do not reach the buffer.
        /// </summary>
        public List<JdVertex>  GetVertices()
        {
            List<JdVertex> AllVertices = new List<JdVertex>();

            int PosIndex = 0;
            int ColorIndex = 0;
            int TextIndex = 0;
            int NormalIndex = 0;
            if (this.m_3DPoints)
            {
                int indVertices = this.m_Positions.Length / 3;
                for (int  indV= 0; indV< indVertices; indV++)
                {
                    JdVertex NextVertex = new JdVertex();
                    NextVertex.Position = new JdPoint(this.m_Positions[ PosIndex],this.m_Positions[ PosIndex+1],this.m_Positions[ PosIndex+2]);
                    NextVertex.Color = new JColor(this.m_Colors[ColorIndex],this.m_Colors[ColorIndex+1],this.m_Colors[ColorIndex+2],this.m_Colors[ColorIndex + 3]);
                    NextVertex.Normal = new dVector3(this.m_Normals[NormalIndex], this.m_Normals[NormalIndex + 1], this.m_Normals[NormalIndex + 2]);
                    NextVertex.TextureKoords = new JdPoint2D[]{new JdPoint2D(this.m_TexturCoords[TextIndex],this.m_TexturCoords[TextIndex+1])};


                    AllVertices.Add(NextVertex);
                    PosIndex += 3;
                    ColorIndex += 4;
                    TextIndex += 2;
                    NormalIndex += 3;
                }
            }
            else
            {
                // Only the 3D layout is supported; a 2D buffer throws.
                throw new Exception("Vertexbuffer is 2D");
            }

            return AllVertices;
        }

        /// <summary>
        /// Interleaves the arrays per vertex in the component order the GL format names:
        /// GL_T2F_C4F_N3F_V3F gives 12 values per vertex (texture 2, colour 4, normal 3, position
        /// 3), GL_C3F_V3F gives 6 and GL_V3F gives 3. Any other format returns an empty array. Two
        /// vertices with GL_C3F_V3F give 12 values, with vertex 1 starting at index 6.
        /// </summary>
        public double[] GetAsJBufferObjectVertices(int VertexFormat)
        {
            double[] RetVal = new double[0];
            int PosIndex = 0;
            int ColorIndex = 0;
            int TextIndex = 0;
            int NormalIndex = 0;
            // Pointer is the write cursor into RetVal and advances one slot per copied value.
            int Pointer = 0;
            if (this.m_3DPoints)
            {
                int indVertices = this.m_Positions.Length / 3;
                switch (VertexFormat)
                {
                    case Gl.GL_T2F_C4F_N3F_V3F:
                        RetVal = new double[indVertices * 12];
                        for (int indV = 0; indV < indVertices; indV++)
                        {
                            RetVal[Pointer] = this.m_TexturCoords[ TextIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_TexturCoords[ TextIndex + 1];
                            Pointer++;

                            RetVal[Pointer] = this.m_Colors[ ColorIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Colors[ ColorIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Colors[ ColorIndex + 2];
                            Pointer++;
                            RetVal[Pointer] = this.m_Colors[ ColorIndex + 3];
                            Pointer++;

                            RetVal[Pointer] = this.m_Normals[NormalIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Normals[NormalIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Normals[NormalIndex + 2];
                            Pointer++;

                            RetVal[Pointer] = this.m_Positions[ PosIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[ PosIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[ PosIndex + 2];
                            Pointer++;
                            PosIndex += 3;
                            ColorIndex += 4;
                            TextIndex += 2;
                            NormalIndex += 3;
                        }
                        break;

                    // Alpha is dropped: three colour values are copied, but ColorIndex still
                    // advances by four.
                    case Gl.GL_C3F_V3F:
                        RetVal = new double[indVertices * 6];
                        for (int indV = 0; indV < indVertices; indV++)
                        {
                            RetVal[Pointer] = this.m_Colors[ ColorIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Colors[ ColorIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Colors[ ColorIndex + 2];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[ PosIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[ PosIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[PosIndex + 2];
                            Pointer++;

                            PosIndex += 3;
                            ColorIndex += 4;
                            // TextIndex and NormalIndex advance even though this format skips
                            // them, so all cursors stay on the same vertex.
                            TextIndex += 2;
                            NormalIndex += 3;
                        }
                        break;

                    // Copies positions alone, three per vertex.
                    case Gl.GL_V3F:
                        RetVal = new double[indVertices * 3];
                        for (int indV = 0; indV < indVertices; indV++)
                        {
                            RetVal[Pointer] = this.m_Positions[ PosIndex];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[ PosIndex + 1];
                            Pointer++;
                            RetVal[Pointer] = this.m_Positions[PosIndex + 2];
                            Pointer++;

                            PosIndex += 3;
                            ColorIndex += 4;
                            TextIndex += 2;
                            NormalIndex += 3;
                        }
                        break;
                }
            }
            else
            {
                throw new Exception("Vertexbuffer is 2D");
            }

            return RetVal;
        }

        /// <summary>
        /// Lists the count, then each position with no separator between entries: two 3D vertices
        /// give "nVertices: 2P: (1/2/3)P: (4/5/6)". The loop bound Length-2 (Length-1 in 2D) keeps
        /// i+2 (i+1) inside the array.
        /// </summary>
        public override string ToString()
        {
            string retval="";
                if (this.m_3DPoints)
                {
                    retval += "nVertices: " + this.m_Positions.Length / 3;
                    for (int i = 0; i < this.m_Positions.Length-2; i += 3)
                    {
                        retval += "P: (" + this.m_Positions[i] + "/" +
                                           this.m_Positions[i+1]+ "/" +
                                           this.m_Positions[i+2] + ")";
                    }
                }
                else
                {
                    retval += "nVertices: " + this.m_Positions.Length / 2;
                    for (int i = 0; i < this.m_Positions.Length-1; i += 2)
                    {
                        retval += "P: (" + this.m_Positions[i] + "/" +
                                           this.m_Positions[i+1]  +")";
                    }
                }
                return retval;
        }

    }
}
