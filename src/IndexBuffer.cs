/*
 * Holds a vertex index array together with a primitive type, and derives from the array length how
 * many primitives of that type it forms. The count is worked out only when the type is set, so the
 * indices must be in place before that.
 */
using System;

namespace Teltatro
{
    [Serializable]
    public class IndexBuffer
    {
        public int[] m_Indices;
        /// <summary>
        /// Stays 0 for the constructors that take no type, and for NONE or any value not listed
        /// below.
        /// </summary>
        public int PrimitivesCount;

        /// <summary>
        /// This is the number of indices, not the number of distinct vertices; repeated indices are
        /// counted each time.
        /// </summary>
        public int nVertices { get { return m_Indices.Length; } }
        public PrimitiveTypes PrimitiveType
        {
            set
            {
                _PrimitiveType = value;
                // The array length is read only at this moment, so replacing m_Indices later
                // leaves PrimitivesCount unchanged until the type is assigned again.
                var nIndices = m_Indices.Length;
                switch (value)
                {
                    // With 10 indices: TRIANGLES gives 10/3 = 3 (the leftover index is dropped),
                    // TRIANGLE_STRIP gives 8, QUAD_STRIP gives (10-2)/2 = 4. With 0 indices the
                    // strip and fan cases give -1 or -2.
                    case PrimitiveTypes.POINTS: PrimitivesCount = nIndices; break;
                    case PrimitiveTypes.LINES: PrimitivesCount = nIndices / 2; break;
                    case PrimitiveTypes.LINE_STRIP: PrimitivesCount = nIndices - 1; break;
                    case PrimitiveTypes.LINE_LOOP: PrimitivesCount = nIndices; break;
                    case PrimitiveTypes.TRIANGLES: PrimitivesCount = nIndices / 3; break;
                    case PrimitiveTypes.TRIANGLE_FAN: PrimitivesCount = nIndices - 2; break;
                    case PrimitiveTypes.TRIANGLE_STRIP: PrimitivesCount = nIndices - 2; break;
                    case PrimitiveTypes.QUADS: PrimitivesCount = nIndices / 4; break;
                    case PrimitiveTypes.QUAD_STRIP: PrimitivesCount = (nIndices - 2) / 2; break;
                    case PrimitiveTypes.POLYGON_CONVEX: PrimitivesCount = 1; break;
                }
            }
            get { return _PrimitiveType; }
        }

        PrimitiveTypes _PrimitiveType = PrimitiveTypes.NONE;

        /// <summary>
        /// Stores the caller's array itself, so later writes to that array show up here.
        /// </summary>
        public IndexBuffer(int[] Indices)
        {
            m_Indices = Indices;
        }

        public IndexBuffer(int[] Indices, PrimitiveTypes Type)
        {
            m_Indices = Indices;
            this.PrimitiveType = Type;
        }

        /// <summary>
        /// Builds the sequence 0, 1, ..., nVertices-1, so each vertex is drawn once, in order.
        /// </summary>
        public IndexBuffer(int nVertices)
        {
            int[] Indices = new int[nVertices];
            for (int i = 0; i < nVertices; i++)
                Indices[i] = i;
            m_Indices = Indices;
        }

        /// <summary>
        /// Each index is followed by two spaces, including the last one.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            foreach (var item in m_Indices)
                str += item + "  ";
            return str;
        }
    }
}
