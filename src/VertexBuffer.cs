/*
 * Stores a mesh's vertex data as separate flat float arrays, one per attribute (positions, RGBA
 * colors, one texture coordinate pair, normals), filled from 3D or 2D vertex arrays by the two
 * constructors. The m_3DPoints flag set there decides the position stride, 3 or 2, which every
 * later method relies on. Positions can be overwritten in place, a vertex can be searched for by
 * exact value, and 3D buffers can be turned back into vertex lists, with an optional bounding box,
 * or interleaved into one array in an OpenGL vertex format.
 */
using System;
using System.Collections.Generic;

namespace Teltatro
{
	/// <summary>
	/// Marked serializable so the whole buffer, with its public arrays and flag, can be saved and
	/// restored as one object.
	/// </summary>
	[Serializable()]
	public class VertexBuffer
	{
		/// <summary>
		/// Holds x,y,z per vertex when m_3DPoints is true, otherwise x,y; vertex i starts at i*3 or
		/// i*2.
		/// </summary>
		public float[] m_Positions;
		/// <summary>
		/// Holds r,g,b,a per vertex, so vertex i starts at i*4 in both the 2D and 3D layouts.
		/// </summary>
		public float[] m_Colors;
		/// <summary>
		/// Holds u,v per vertex, taken only from the first texture coordinate set of each source
		/// vertex.
		/// </summary>
		public float[] m_TexturCoords;
		/// <summary>
		/// Holds nx,ny,nz per vertex; for 2D buffers it is allocated at full size but never
		/// written, so it stays zero.
		/// </summary>
		public float[] m_Normals;
		/// <summary>
		/// Set only by the constructors; UpdateVertexPositions does not change it.
		/// </summary>
		public int m_nVertics;
		/// <summary>
		/// Chooses the position stride; GetVertices and GetAsJBufferObjectVertices throw when it is
		/// false.
		/// </summary>
		public bool m_3DPoints = true;

		/// <summary>
		/// Copies each vertex's position, normal, color and first texture coordinate into the flat
		/// arrays; each vertex needs at least one TextureCoords entry or indexing [0] throws.
		/// </summary>
		public VertexBuffer(JVertex[] Vertices)
		{
			int nVertices = Vertices.Length;
			m_nVertics = nVertices;
			m_Positions = new float[nVertices * 3];
			m_Colors = new float[nVertices * 4];
			m_TexturCoords = new float[nVertices * 2];
			m_Normals = new float[nVertices * 3];
			m_3DPoints = true;

			int pos = 0;
			int texCoordInx = 0;
			for (int i = 0, ip2 = 0, ic = 0; i < Vertices.Length; i++)
			{
				m_Positions[pos] = Vertices[i].Position.x;
				pos++;
				m_Positions[pos] = Vertices[i].Position.y;
				pos++;
				m_Positions[pos] = Vertices[i].Position.z;
				pos++;
				m_Normals[i * 3] = Vertices[i].Normal.x;
				m_Normals[i * 3 + 1] = Vertices[i].Normal.y;
				m_Normals[i * 3 + 2] = Vertices[i].Normal.z;
				m_Colors[i * 4] = Vertices[i].Color.Red;
				m_Colors[i * 4 + 1] = Vertices[i].Color.Green;
				m_Colors[i * 4 + 2] = Vertices[i].Color.Blue;
				m_Colors[i * 4 + 3] = Vertices[i].Color.Alpha;
				m_TexturCoords[i * 2] = Vertices[i].TextureCoords[0].x;
				m_TexturCoords[i * 2 + 1] = Vertices[i].TextureCoords[0].y;
			}
		}

		/// <summary>
		/// The 2D variant stores two floats per position and never writes m_Normals.
		/// </summary>
		public VertexBuffer(JVertex2D[] Vertices)
		{
			int nVertices = Vertices.Length;
			m_nVertics = nVertices;
			m_Positions = new float[nVertices * 2];
			m_Colors = new float[nVertices * 4];
			m_TexturCoords = new float[nVertices * 2];
			m_Normals = new float[nVertices * 3];
			m_3DPoints = false;

			int pos = 0;
			int texCoordInx = 0;
			for (int i = 0, ip2 = 0; i < Vertices.Length; i++)
			{
				m_Positions[pos] = Vertices[i].Position.x;
				pos++;
				m_Positions[pos] = Vertices[i].Position.y;
				pos++;
				m_Colors[i * 4] = Vertices[i].Color.Red;
				m_Colors[i * 4 + 1] = Vertices[i].Color.Green;
				m_Colors[i * 4 + 2] = Vertices[i].Color.Blue;
				m_Colors[i * 4 + 3] = Vertices[i].Color.Alpha;
				m_TexturCoords[i * 2] = Vertices[i].TextureCoords[0].x;
				m_TexturCoords[i * 2 + 1] = Vertices[i].TextureCoords[0].y;
			}
		}

		/// <summary>
		/// Overwrites positions from index 0 onward three floats at a time, so it matches a 3D
		/// buffer; passing fewer points than vertices leaves the rest unchanged, and passing more
		/// runs past the array end and throws.
		/// </summary>
		public void UpdateVertexPositions(JPoint[] NewPositions)
		{
			int inx = 0;
			for (int p = 0; p < NewPositions.Length; p++)
			{
				m_Positions[inx] = NewPositions[p].x;
				inx++;
				m_Positions[inx] = NewPositions[p].y;
				inx++;
				m_Positions[inx] = NewPositions[p].z;
				inx++;
			}
		}

		/// <summary>
		/// Writes two floats per point from the start, matching the 2D layout of the second
		/// constructor.
		/// </summary>
		public void UpdateVertexPositions(JPoint2D[] NewPositions)
		{
			int inx = 0;
			for (int p = 0; p < NewPositions.Length; p++)
			{
				m_Positions[inx] = NewPositions[p].x;
				inx++;
				m_Positions[inx] = NewPositions[p].y;
				inx++;
			}
		}

		//x,y,z,r,g,b,a,u,v,nx,ny,nz
		public int Contains(float x, float y, float z, float Red, float Green, float Blue, float Alpha, float TexX, float TexY, float Nx, float Ny, float Nz)
		{
			// Each offset walks its own array with its own stride; for vertex 2 of a 3D buffer
			// they are 6, 8, 4 and 6.
			int posStart = 0;
			int colStart = 0;
			int texCoordStart = 0;
			int normStart = 0;

			if (this.m_3DPoints)
			{
				
				// Compares with exact float equality, so values differing in the last bit do not
				// match.
				for (int i = 0, stop = m_Positions.Length / 3; i < stop; i++)
				{
					if (m_Positions[posStart] == x && m_Positions[posStart + 1] == y && m_Positions[posStart + 2] == z &&
						m_Colors[colStart] == Red && m_Colors[colStart + 1] == Green && m_Colors[colStart + 2] == Blue && m_Colors[colStart + 3] == Alpha &&
						m_TexturCoords[texCoordStart] == TexX && m_TexturCoords[texCoordStart + 1] == TexY &&
						m_Normals[normStart] == Nx && m_Normals[normStart + 1] == Ny && m_Normals[normStart + 2] == Nz)
					{
						// Returns the first matching index, so with duplicate vertices the lowest
						// index wins.
						return i;
					}
					posStart += 3; //x,y,z
					colStart += 4; //r,g,b,a
					texCoordStart += 2;//u,v
					normStart += 3; //nx,ny,nz
				}
			}
			else
			{
				// In 2D mode z and the normal arguments are ignored, since only x,y are stored and
				// normals are unused.
				for (int i = 0, stop = m_Positions.Length / 2; i < stop; i++)
				{
					if (m_Positions[posStart] == x && m_Positions[posStart + 1] == y &&
						m_Colors[colStart] == Red && m_Colors[colStart + 1] == Green && m_Colors[colStart + 2] == Blue && m_Colors[colStart + 3] == Alpha &&
						m_TexturCoords[texCoordStart] == TexX && m_TexturCoords[texCoordStart + 1] == TexY)
					{
						return i;
					}
					posStart += 2; //x,y
					colStart += 4; //r,g,b,a
					texCoordStart += 2;//u,v
				}
			}
			// Returned when no vertex matches, including for an empty buffer.
			return -1;
		}

		/// <summary>
		/// Rebuilds one JVertex per stored vertex, each with a new single-element TextureCoords
		/// array, reading the arrays with the same strides the 3D constructor used.
		/// </summary>
		public List<JVertex> GetVertices()
		{
			List<JVertex> AllVertices = new List<JVertex>();
			int posStart = 0;
			int colStart = 0;
			int texCoordStart = 0;
			int normStart = 0;

			if (this.m_3DPoints)
			{
				int stop = this.m_Positions.Length / 3;
				for (int i = 0; i < stop; i++)
				{
					JVertex NextVertex = new JVertex();
					//Add
					NextVertex.Position = new JPoint(m_Positions[posStart], m_Positions[posStart + 1], m_Positions[posStart + 2]);
					NextVertex.Color = new JColor(m_Colors[colStart], m_Colors[colStart + 1], m_Colors[colStart + 2], m_Colors[colStart + 3]);
					NextVertex.Normal = new Vector3(m_Normals[normStart], m_Normals[normStart + 1], m_Normals[normStart + 2]);
					NextVertex.TextureCoords = new JPoint2D[] { new JPoint2D(m_TexturCoords[texCoordStart], m_TexturCoords[texCoordStart + 1]) };
					AllVertices.Add(NextVertex);

					posStart += 3; //x,y,z
					colStart += 4;//r,g,b,a
					texCoordStart += 2;//u,v
					normStart += 3; //nx,ny,nz
				}
			}
			else
			{
				throw new Exception("Vertexbuffer is 2D");
			}
			return AllVertices;
		}

		/// <summary>
		/// Same rebuild as GetVertices, but also passes each coordinate to a per-axis MinCheck and
		/// MaxCheck and writes the resulting corners to Min and Max.
		/// </summary>
		public List<JVertex> GetVertices(ref JPoint Min, ref JPoint Max)
		{
			////checking the bounding box
			MinCheck mCheckX = new MinCheck();
			MinCheck mCheckY = new MinCheck();
			MinCheck mCheckZ = new MinCheck();

			MaxCheck MCheckX = new MaxCheck();
			MaxCheck MCheckY = new MaxCheck();
			MaxCheck MCheckZ = new MaxCheck();


			List<JVertex> AllVertices = new List<JVertex>();
			int posStart = 0;
			int colStart = 0;
			int texCoordStart = 0;
			int normStart = 0;

			if (this.m_3DPoints)
			{
				int stop = this.m_Positions.Length / 3;
				for (int i = 0; i < stop; i++)
				{
					JVertex NextVertex = new JVertex();
					//Add
					NextVertex.Position = new JPoint(m_Positions[posStart], m_Positions[posStart + 1], m_Positions[posStart + 2]);
					NextVertex.Color = new JColor(m_Colors[colStart], m_Colors[colStart + 1], m_Colors[colStart + 2], m_Colors[colStart + 3]);
					NextVertex.Normal = new Vector3(m_Normals[normStart], m_Normals[normStart + 1], m_Normals[normStart + 2]);
					NextVertex.TextureCoords = new JPoint2D[] { new JPoint2D(m_TexturCoords[texCoordStart], m_TexturCoords[texCoordStart + 1]) };
					
					//checking now the bounding box
					mCheckX.Check(NextVertex.Position.x);
					mCheckY.Check(NextVertex.Position.y);
					mCheckZ.Check(NextVertex.Position.z);

					MCheckX.Check(NextVertex.Position.x);
					MCheckY.Check(NextVertex.Position.y);
					MCheckZ.Check(NextVertex.Position.z);
					
					AllVertices.Add(NextVertex);
					posStart += 3;//x,y,z
					colStart += 4;//r,g,b,a
					texCoordStart += 2;//u,v
					normStart += 3; //nx,ny,nz
				}
			}
			else
			{
				throw new Exception("Vertexbuffer is 2D");
			}

			//Setting the Min and the Max here
			Min = new JPoint((float)mCheckX.GetMinVal(), (float)mCheckY.GetMinVal(), (float)mCheckZ.GetMinVal());
			Max = new JPoint((float)MCheckX.GetMaxVal(), (float)MCheckY.GetMaxVal(), (float)MCheckZ.GetMaxVal());
			return AllVertices;
		}

		/// <summary>
		/// Interleaves the separate arrays into one array in the layout named by the OpenGL
		/// constant; any other format value leaves the initial zero-length array to be returned.
		/// </summary>
		public float[] GetAsJBufferObjectVertices(int VertexFormat)// GL_V3F GL_C3F_V3F GL_T2F_C4F_N3F_V3F
		{
			float[] OutBuffer = new float[0];
			int posStart = 0;
			int colStart = 0;
			int texCoordStart = 0;
			int normStart = 0;
			int inx = 0;
			
			if (this.m_3DPoints)
			{
				
				int amount = this.m_Positions.Length / 3;
				
				switch (VertexFormat)
				{
					// Twelve floats per vertex in the order u,v,r,g,b,a,nx,ny,nz,x,y,z, so vertex
					// 2 starts at index 24.
					case Tao.OpenGl.Gl.GL_T2F_C4F_N3F_V3F://12 "Seiten" des Buffers belegt

						OutBuffer = new float[amount * 12];
						for (int i = 0; i < amount; i++)
						{
							OutBuffer[inx++] = m_TexturCoords[texCoordStart];
							OutBuffer[inx++] = m_TexturCoords[texCoordStart + 1];
							OutBuffer[inx++] = m_Colors[colStart];
							OutBuffer[inx++] = m_Colors[colStart + 1];
							OutBuffer[inx++] = m_Colors[colStart + 2];
							OutBuffer[inx++] = m_Colors[colStart + 3];
							OutBuffer[inx++] = m_Normals[normStart];
							OutBuffer[inx++] = m_Normals[normStart + 1];
							OutBuffer[inx++] = m_Normals[normStart + 2];
							OutBuffer[inx] = m_Positions[posStart];//Pos.x
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 1];//Pos.y
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 2];//Pos.z
							inx++;
							posStart += 3; //x,y,z
							colStart += 4; //r,g,b,a
							texCoordStart += 2;//u,v
							normStart += 3; //nx,ny,nz
						}
						break;
					// Copies only r,g,b; alpha is skipped because colStart still advances by 4
					// while the output holds 6 floats per vertex.
					case Tao.OpenGl.Gl.GL_C3F_V3F:
						OutBuffer = new float[amount * 6];
						for (int i = 0; i < amount; i++) 
						{
							OutBuffer[inx++] = m_Colors[colStart];
							OutBuffer[inx++] = m_Colors[colStart + 1];
							OutBuffer[inx++] = m_Colors[colStart + 2];
							OutBuffer[inx] = m_Positions[posStart];//Pos.x
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 1];//Pos.y
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 2];//Pos.z
							inx++;
							posStart += 3; //x,y,z
							colStart += 4; //r,g,b,a
							texCoordStart += 2;//u,v
							normStart += 3; //nx,ny,nz
						}
						break;
					// Positions only; the other offsets still advance but are not read.
					case Tao.OpenGl.Gl.GL_V3F:
						OutBuffer = new float[amount * 3];
						for (int i = 0; i < amount; i++) 
						{
							OutBuffer[inx] = m_Positions[posStart];//Pos.x
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 1];//Pos.y
							inx++;
							OutBuffer[inx] = m_Positions[posStart + 2];//Pos.z
							inx++;
							posStart += 3; //x,y,z
							colStart += 4; //r,g,b,a
							texCoordStart += 2;//u,v
							normStart += 3; //nx,ny,nz
						}
						break;
				}
			}
			else
			{
				throw new Exception("Vertexbuffer is 2D");
			}
			return OutBuffer;
		}

		/// <summary>
		/// Lists the vertex count and then each position, using the stride chosen by m_3DPoints;
		/// for 2D the loop bound Length-1 keeps i+1 inside the array.
		/// </summary>
		public override string ToString()
		{
			string ret = "";
			if (!this.m_3DPoints)
			{
				ret += "nVertices: " + m_Positions.Length / (2);
				for (int i = 0; i < (m_Positions.Length) - 1; i += 2)
				{
					ret += "P: (" + m_Positions[i] + "/" + m_Positions[i + 1] + ")";
				}
			}
			else
			{
				ret += "nVertices: " + m_Positions.Length / (3);
				// Length-2 keeps i+2 in range; with 6 floats, i takes the values 0 and 3 and both
				// vertices are printed.
				for (int i = 0; i < (m_Positions.Length) - 2; i += 3)
				{
					ret += "P: (" + m_Positions[i] + "/" + m_Positions[i + 1] + "/" + m_Positions[i + 2] + ")";
				}
			}
			return ret;
		}
	}
}
