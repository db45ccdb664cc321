/*
 * Wraps the GLU tesselator through Tao to split polygons into primitives that refer to the
 * caller's vertices by index. A caller runs InitTesselator, then optionally SetWindingRule and the
 * Set*Callback methods, then BeginPolygon, BeginContour, Vertex for each point, EndContour and
 * EndPolygon, and GLU calls back during EndPolygon. Each begin callback appends a list holding the
 * GL primitive type, the vertex callbacks append indices to it, and the end callback moves tidx on
 * to the next list. Vertices that GLU creates where edges cross get fresh indices after the
 * highest given one and are kept in AdditionalRenderPoints, and each callback is also passed on to
 * the caller's delegates.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;
using System.Collections;
using System.Runtime.InteropServices;
namespace Teltatro
{
    /// <summary>
    /// Delegate types through which the GLU callbacks are passed on; DelegateVertex and
    /// DelegateCombine deal in the caller's vertex indices.
    /// </summary>
    public class ITesselatorDelegates
    {
        public delegate void DelegateBegin(PrimitiveTypes Type);
        public delegate void DelegateEnd();
        public delegate void DelegateVertex(int idx);
        public delegate void DelegateCombine(double[] coordinates, double[] vertexData, float[] weight, double[] dataOut);
    }

    public class JGluTesselator : ITesselator
    {
        /// <summary>
        /// One ArrayList per primitive: element 0 is the GL primitive type as an int, and the rest
        /// are vertex indices in the order GLU emits them, e.g. {GL_TRIANGLES, 0, 1, 2, 2, 1, 3}.
        /// </summary>
        private ArrayList Tesselated = new ArrayList();

        /// <summary>
        /// Index into Tesselated of the primitive being filled; it rises by one at each end
        /// callback, so it equals the number of primitives already ended.
        /// </summary>
        private int tidx = 0;

        /// <summary>
        /// True once EndPolygon has run or GLU has ended a primitive; InitTesselator resets it.
        /// </summary>
        private bool EndTess = false;

        private bool m_Runtime = false;

        /// <summary>
        /// Vertices made by the combine callback, in the order of the indices they were given.
        /// </summary>
        private List<JVertex> AdditionalRenderPoints = new List<JVertex>();

        /// <summary>
        /// Native tesselator handle; its default value means none has been created yet, which
        /// InitTesselator and the finalizer test before deleting.
        /// </summary>
        private Glu.GLUtesselator Tess;

        // GLU's combine callback with the sizes of its arrays, which Mono needs and Tao's combine delegates lack;
        // kept in m_Combine so that it is not collected while GLU may call it
        private delegate void TessCombine([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] coordinates, [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] IntPtr[] vertexData,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] float[] weight, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] IntPtr[] dataOut);
        [DllImport("libGLU.so.1", EntryPoint = "gluTessCallback")]
        private static extern void gluTessCallback(Glu.GLUtesselator tess, int which, TessCombine func);
        private TessCombine m_Combine;

        // index of the next combined vertex: one after the highest index passed to Vertex
        private int NextIdx = 0;

        /// <summary>
        /// Optional caller delegates; any left null are skipped.
        /// </summary>
        public ITesselatorDelegates.DelegateBegin BeginCallback;
        public ITesselatorDelegates.DelegateEnd EndCallback;
        public ITesselatorDelegates.DelegateVertex VertexCallback;
        public ITesselatorDelegates.DelegateCombine CombineCallback;

        public void InitTesselator(bool Runtime)
        {
            this.m_Runtime = Runtime;
            /// Creates the tesselator, deleting the one of an earlier InitTesselator, and starts empty
            if (!Tess.Equals(new Glu.GLUtesselator())) Glu.gluDeleteTess(Tess);
            Tess = Glu.gluNewTess();
            this.Tesselated = new ArrayList();
            this.tidx = 0;
            this.AdditionalRenderPoints = new List<JVertex>();
            this.NextIdx = 0;

            /// Set the callbacks
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_BEGIN, new Glu.TessBeginCallback(TessBeginCallBack));
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_VERTEX, new Glu.TessVertexCallback(TessVertexCallBack));
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_END, new Glu.TessEndCallback(TessEndCallBack));
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_ERROR, new Glu.TessErrorCallback(TessErrorCallBack));
            gluTessCallback(Tess, Glu.GLU_TESS_COMBINE, this.m_Combine = new TessCombine(TessCombineCallBack));

            this.EndTess = false;

        }

        /// <summary>
        /// Frees the native tesselator when the object is collected, if one was created.
        /// </summary>
        ~JGluTesselator()
        {
            if (!Tess.Equals(new Glu.GLUtesselator())) Glu.gluDeleteTess(Tess);
        }


        /// <summary>
        /// The list for the primitive is started before forwarding, so the vertex callbacks that
        /// follow find a list at tidx; GL types with no case below still start a list but reach no
        /// BeginCallback.
        /// </summary>
        private void TessBeginCallBack(int type)
        {
            ArrayList ar = new ArrayList();
            ar.Add(type);
            this.Tesselated.Add(ar);
            if (this.BeginCallback != null)
            {
                switch (type)
                {
                    case Gl.GL_POINTS: this.BeginCallback(PrimitiveTypes.POINTS); break;
                    case Gl.GL_LINES: this.BeginCallback(PrimitiveTypes.LINES); break;
                    case Gl.GL_LINE_LOOP: this.BeginCallback(PrimitiveTypes.LINE_LOOP); break;
                    case Gl.GL_LINE_STRIP: this.BeginCallback(PrimitiveTypes.LINE_STRIP); break;
                    case Gl.GL_TRIANGLES: this.BeginCallback(PrimitiveTypes.TRIANGLES); break;
                    case Gl.GL_TRIANGLE_STRIP: this.BeginCallback(PrimitiveTypes.TRIANGLE_STRIP); break;
                    case Gl.GL_TRIANGLE_FAN: this.BeginCallback(PrimitiveTypes.TRIANGLE_FAN); break;
                    case Gl.GL_QUADS: this.BeginCallback(PrimitiveTypes.QUADS); break;
                    case Gl.GL_QUAD_STRIP: this.BeginCallback(PrimitiveTypes.QUAD_STRIP); break;
                    case Gl.GL_POLYGON: this.BeginCallback(PrimitiveTypes.POLYGON_CONVEX); break;
                    case 10: this.BeginCallback(PrimitiveTypes.NONE); break;
                }
            }
        }

        /// <summary>
        /// Closes the current primitive by moving tidx past its list, so the list of the next begin
        /// callback is the one filled next.
        /// </summary>
        private void TessEndCallBack()
        {
            this.tidx++;
            this.EndTess = true;
            if (this.EndCallback != null) this.EndCallback();
        }

        private void TessEdgeFlagCallBack(int flag)
        {

        }

        // Gets called for every vertex -> Saves the id of the vertex in the current list
        private void TessVertexCallBack(System.IntPtr iPtrV)
        {
            // The list of the latest begin callback, since tidx counts the primitives already
            // ended.
            ArrayList ar = (ArrayList)Tesselated[this.tidx];
             // The pointer value is the index given to Vertex or set by the combine callback, not
             // an address.
             int idx = iPtrV.ToInt32();
            ar.Add(idx);
            if (this.VertexCallback != null)  this.VertexCallback(idx);
        }

        // Glu Errors
       private void TessErrorCallBack(int errorCode)
        {
            string strError = Glu.gluErrorString(errorCode);
            throw new Exception(errorCode + " -> " + strError); 
        }

        // GLU's new vertex where edges cross or vertices meet: it gets the next index, which GLU hands to the vertex callback
        private void TessCombineCallBack(double[] coordinates, IntPtr[] vertexData, float[] weight, IntPtr[] dataOut)
        {
            // Only the coordinates reach the new vertex; the values 1 make its colour white
            // (1,1,1), whatever the colours of the vertices it is made from.
            double[] NewData = new double[7];
            NewData[0] = coordinates[0];
            NewData[1] = coordinates[1];
            NewData[2] = coordinates[2];
            NewData[3] = 1;
            NewData[4] = 1;
            NewData[5] = 1;
            NewData[6] = 1;


            // Gives the new vertex the next free index and advances it: after Vertex calls with
            // indices 0 to 4, the first combined vertex is 5 and the next is 6, matching
            // AdditionalRenderPoints[0] and [1].
            dataOut[0] = new IntPtr(this.NextIdx++);
            JVertex v = new JVertex(new JPoint((float)coordinates[0], (float)coordinates[1], (float)coordinates[2]), new JColor((float)NewData[3], (float)NewData[4], (float)NewData[5]));
            this.AdditionalRenderPoints.Add(v);
            // The caller gets the four source indices and the new index converted to doubles.
            if (this.CombineCallback != null)
                this.CombineCallback(coordinates, new double[] { vertexData[0].ToInt32(), vertexData[1].ToInt32(), vertexData[2].ToInt32(), vertexData[3].ToInt32() }, weight, new double[] { dataOut[0].ToInt32() });
        }

		/// <summary>
		/// True after EndPolygon until the next InitTesselator.
		/// </summary>
		public bool TesselationFinished()
        {
			return this.EndTess;
		}

        /// <summary>
        /// Returns the live list; a later InitTesselator starts a new one and leaves the returned
        /// list unchanged.
        /// </summary>
        public ArrayList TessInfo()
        {
			return this.Tesselated;
		}

        /// <summary>
        /// A copy of the combined vertices; entry k has the index of the first combined vertex plus
        /// k.
        /// </summary>
        public JVertex[] GetAddionalRenderPoints()
        {
            return this.AdditionalRenderPoints.ToArray();
        }

        /// <summary>
        /// No polygon data is passed, so the registered callbacks take no per-polygon argument.
        /// </summary>
        public void BeginPolygon()
        {
            Glu.gluTessBeginPolygon(this.Tess, IntPtr.Zero);
        }

        public void BeginContour()
        {
            Glu.gluTessBeginContour(this.Tess);
        }

        /// <summary>
        /// idx is the caller's index for the point; it comes back through the vertex callback and
        /// TessInfo.
        /// </summary>
        public void Vertex(double x, double y, double z, int idx)
        {
            // Keeps NextIdx above every index used so far, so combined indices don't collide with
            // them: indices 3, 7 and 2 give NextIdx 8.
            if (idx >= this.NextIdx) this.NextIdx = idx + 1;
            // The index travels as the pointer value of GLU's vertex data.
            Glu.gluTessVertex(this.Tess, new double[] { x, y, z }, new IntPtr(idx));
        }

        public void EndContour()
        {
            Glu.gluTessEndContour(this.Tess);
        }

        /// <summary>
        /// GLU runs the begin, vertex, combine and end callbacks inside this call, so Tesselated
        /// and AdditionalRenderPoints are complete when it returns.
        /// </summary>
        public void EndPolygon()
        {
            Glu.gluTessEndPolygon(this.Tess);
            this.EndTess = true;
        }

        public void SetBeginCallback(ITesselatorDelegates.DelegateBegin BeginCallback)
        {
            this.BeginCallback = BeginCallback;
        }

        public void SetEndCallback(ITesselatorDelegates.DelegateEnd EndCallback)
        {
            this.EndCallback = EndCallback;
        }

        public void SetVertexCallback(ITesselatorDelegates.DelegateVertex VertexCallback)
        {
            this.VertexCallback = VertexCallback;
        }

        public void SetCombineCallback(ITesselatorDelegates.DelegateCombine CombineCallback)
        {
            this.CombineCallback = CombineCallback;
        }

        /// <summary>
        /// Values with no case leave the tesselator's current winding rule as it is.
        /// </summary>
        public void SetWindingRule(WindingRule WindingRule)
        {
            switch (WindingRule)
            {
                case WindingRule.Abs_Geq_Two:
                    {
                        Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, Glu.GLU_TESS_WINDING_ABS_GEQ_TWO);
                        break;
                    }
                case WindingRule.Nevative:
                    {
                        Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, Glu.GLU_TESS_WINDING_NEGATIVE);
                        break;
                    }
                case WindingRule.NonZero:
                    {
                        Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, Glu.GLU_TESS_WINDING_NONZERO);
                        break;
                    }
                case WindingRule.Odd:
                    {
                        Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, Glu.GLU_TESS_WINDING_ODD);
                        break;
                    }
                case WindingRule.Positive:
                    {
                        Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, Glu.GLU_TESS_WINDING_POSITIVE);
                        break;
                    }
            }
        }

    }
}
