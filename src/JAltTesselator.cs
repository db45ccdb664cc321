/*
 * Tesselates polygons whose contours may cross. EndPolygon first inserts a shared new point
 * wherever two edges cross inside both, then runs GLU's tesselator on the result. GLU's begin and
 * vertex callbacks fill Tesselated and forward to the optional user callbacks. InitTesselator must
 * run first, since only it creates the delegates that EndPolygon registers with GLU; then come
 * BeginPolygon, BeginContour and Vertex per point, EndContour and EndPolygon. GLU errors are
 * gathered during the run and thrown as one exception afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tao.OpenGl;

namespace Teltatro
{
    /// <summary>
    /// Tesselator for crossing contours: splits the contours where they cross (new points numbered from VIdx on)
    /// and hands them with the winding rule to GLU's tesselator, which then needs no combine callback.
    /// </summary>
    public class JAltTesselator : ITesselator
    {
        /// <summary>
        /// Index of the first new point; if not set larger, the one after the highest index passed to Vertex
        /// </summary>
        public int VIdx = 0;

        /// <summary>
        /// Relative tolerance: it rejects nearly parallel edge pairs and crossings this close to an
        /// edge's ends, and it merges new points that lie within it times the edges' extents.
        /// </summary>
        private const double Eps = 1e-9;

        /// <summary>
        /// One ArrayList per primitive that GLU emits: element 0 is its PrimitiveTypes value, the
        /// rest are vertex indices. BeginPolygon keeps it, so results of several polygons pile up
        /// until InitTesselator.
        /// </summary>
        private ArrayList Tesselated = new ArrayList();

        private bool EndTess = false;

        private bool m_Runtime = false;

        private int m_WindingRule = Glu.GLU_TESS_WINDING_ODD;

        private int m_Error = 0;

        private List<JVertex> AdditionalRenderPoints = new List<JVertex>();

        /// <summary>
        /// One list per contour of double[3] coordinates; m_Indices mirrors it point for point with
        /// the caller's indices, and SplitAtCrossings replaces both together.
        /// </summary>
        private List<List<double[]>> m_Points = new List<List<double[]>>();

        private List<List<int>> m_Indices = new List<List<int>>();

        // the delegates handed to GLU, kept here so they are not collected during the tesselation
        private Glu.TessBeginCallback m_Begin;
        private Glu.TessVertexCallback m_Vertex;
        private Glu.TessEndCallback m_End;
        private Glu.TessErrorCallback m_ErrorCb;

        public ITesselatorDelegates.DelegateBegin BeginCallback;
        public ITesselatorDelegates.DelegateEnd EndCallback;
        public ITesselatorDelegates.DelegateVertex VertexCallback;
        public ITesselatorDelegates.DelegateCombine CombineCallback;

        public void InitTesselator(bool Runtime)
        {
            this.m_Runtime = Runtime;
            this.m_Begin = new Glu.TessBeginCallback(TessBeginCallBack);
            this.m_Vertex = new Glu.TessVertexCallback(TessVertexCallBack);
            this.m_End = new Glu.TessEndCallback(TessEndCallBack);
            this.m_ErrorCb = new Glu.TessErrorCallback(TessErrorCallBack);
            this.Tesselated = new ArrayList();
            this.AdditionalRenderPoints = new List<JVertex>();
            this.EndTess = false;
        }

        private void TessBeginCallBack(int type)
        {
            ArrayList ar = new ArrayList();
            ar.Add((PrimitiveTypes)type);
            this.Tesselated.Add(ar);
            if (this.BeginCallback != null) this.BeginCallback((PrimitiveTypes)type);
        }

        private void TessEndCallBack()
        {
            if (this.EndCallback != null) this.EndCallback();
        }

        private void TessVertexCallBack(IntPtr iPtrV)
        {
            // The data pointer GLU returns is the vertex index itself, packed into an IntPtr in
            // EndPolygon, not an address.
            int idx = iPtrV.ToInt32();
            ((ArrayList)this.Tesselated[this.Tesselated.Count - 1]).Add(idx);
            if (this.VertexCallback != null) this.VertexCallback(idx);
        }

        // Glu Errors: kept until GLU returns, an exception must not pass through GLU
        private void TessErrorCallBack(int errorCode)
        {
            if (this.m_Error == 0) this.m_Error = errorCode;
        }

        public bool TesselationFinished()
        {
            return this.EndTess;
        }

        public ArrayList TessInfo()
        {
            return this.Tesselated;
        }

        public JVertex[] GetAddionalRenderPoints()
        {
            return this.AdditionalRenderPoints.ToArray();
        }

        public void BeginPolygon()
        {
            this.m_Points = new List<List<double[]>>();
            this.m_Indices = new List<List<int>>();
            this.EndTess = false;
        }

        public void BeginContour()
        {
            this.m_Points.Add(new List<double[]>());
            this.m_Indices.Add(new List<int>());
        }

        public void Vertex(double x, double y, double z, int idx)
        {
            // Appends to the contour opened last, so BeginContour must come after BeginPolygon;
            // with no open contour the index -1 throws.
            this.m_Points[this.m_Points.Count - 1].Add(new double[] { x, y, z });
            this.m_Indices[this.m_Indices.Count - 1].Add(idx);
        }

        /// <summary>
        /// Nothing to do: the contour is closed implicitly, its last point joining its first, and
        /// Vertex would still append to it until the next BeginContour.
        /// </summary>
        public void EndContour()
        {
        }

        /// <summary>
        /// Splits the contours where they cross, then tesselates them with GLU
        /// </summary>
        public void EndPolygon()
        {
            // Because splitting comes first, GLU never meets crossing edges, so no combine
            // callback is registered with it.
            SplitAtCrossings();
            this.m_Error = 0;
            Glu.GLUtesselator Tess = Glu.gluNewTess();
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_BEGIN, this.m_Begin);
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_VERTEX, this.m_Vertex);
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_END, this.m_End);
            Glu.gluTessCallback(Tess, Glu.GLU_TESS_ERROR, this.m_ErrorCb);
            Glu.gluTessProperty(Tess, Glu.GLU_TESS_WINDING_RULE, this.m_WindingRule);
            Glu.gluTessBeginPolygon(Tess, IntPtr.Zero);
            for (int c = 0; c < this.m_Points.Count; c++)
            {
                Glu.gluTessBeginContour(Tess);
                for (int i = 0; i < this.m_Points[c].Count; i++)
                    Glu.gluTessVertex(Tess, this.m_Points[c][i], new IntPtr(this.m_Indices[c][i]));
                Glu.gluTessEndContour(Tess);
            }
            Glu.gluTessEndPolygon(Tess);
            Glu.gluDeleteTess(Tess);
            // Set before the error check, so TesselationFinished reports true even when an
            // exception follows.
            this.EndTess = true;
            if (this.m_Error != 0) throw new Exception(this.m_Error + " -> " + Glu.gluErrorString(this.m_Error));
        }

        /// <summary>
        /// Adds a new point where two edges cross inside both and puts it into both contours
        /// </summary>
        private void SplitAtCrossings()
        {
            // New indices start at VIdx or just above the highest index in use, whichever is
            // larger: with indices 0 to 7 and VIdx 0 the first new point gets 8; with VIdx 100 it
            // gets 100.
            int next = this.VIdx;
            foreach (List<int> Is in this.m_Indices)
                foreach (int i in Is)
                    if (i >= next) next = i + 1;
            // first is kept so that NewPoints[n] always has the index first + n, which the rebuild
            // below relies on.
            int first = next;

            // projection plane: drop the largest component of the contours' normals
            double nx = 0, ny = 0, nz = 0;
            // Newell's method gives each contour's area normal; absolute values are summed so
            // contours of opposite orientation do not cancel.
            foreach (List<double[]> C in this.m_Points)
            {
                double cx = 0, cy = 0, cz = 0;
                for (int i = 0; i < C.Count; i++)
                {
                    double[] p = C[i], q = C[(i + 1) % C.Count];
                    cx += (p[1] - q[1]) * (p[2] + q[2]);
                    cy += (p[2] - q[2]) * (p[0] + q[0]);
                    cz += (p[0] - q[0]) * (p[1] + q[1]);
                }
                nx += Math.Abs(cx); ny += Math.Abs(cy); nz += Math.Abs(cz);
            }
            // a and b are the kept axes: a dominant x drops x (y, z); otherwise a larger y drops y
            // (z, x); otherwise z is dropped (x, y), as also when all sums are zero.
            int a = 0, b = 1;
            if (nx > ny && nx > nz) { a = 1; b = 2; }
            else if (ny > nz) { a = 2; b = 0; }

            List<int[]> Edges = new List<int[]>();
            List<List<KeyValuePair<double, int>>> Splits = new List<List<KeyValuePair<double, int>>>();
            for (int c = 0; c < this.m_Points.Count; c++)
                for (int i = 0; i < this.m_Points[c].Count; i++)
                {
                    // Edge k runs from point i to point i + 1 of contour c, the last point back to
                    // the first; Splits[k] gathers its crossings as parameter and index.
                    Edges.Add(new int[] { c, i });
                    Splits.Add(new List<KeyValuePair<double, int>>());
                }
            List<double[]> NewPoints = new List<double[]>();

            for (int e = 0; e < Edges.Count; e++)
            {
                double[] p0 = EdgeStart(Edges[e]), p1 = EdgeEnd(Edges[e]);
                // Every pair is tested once, both within one contour and across contours;
                // neighbouring edges meet at their shared end and fail the interior test.
                for (int f = e + 1; f < Edges.Count; f++)
                {
                    double[] q0 = EdgeStart(Edges[f]), q1 = EdgeEnd(Edges[f]);
                    double dxp = p1[a] - p0[a], dyp = p1[b] - p0[b], dxq = q1[a] - q0[a], dyq = q1[b] - q0[b];
                    double d = dxp * dyq - dyp * dxq;
                    // d is the 2D cross product of the edge directions, |p||q| times the sine of
                    // their angle; nearly parallel or collinear pairs are skipped and never split.
                    if (Math.Abs(d) <= Eps * Math.Sqrt((dxp * dxp + dyp * dyp) * (dxq * dxq + dyq * dyq))) continue;
                    double wx = q0[a] - p0[a], wy = q0[b] - p0[b];
                    // t and u solve p0 + t(p1 - p0) = q0 + u(q1 - q0) by Cramer's rule. For p from
                    // (0,0) to (2,2) and q from (0,2) to (2,0): d = -8, t = u = -4 / -8 = 0.5,
                    // which gives the crossing (1,1).
                    double t = (wx * dyq - wy * dxq) / d;
                    double u = (wx * dyp - wy * dxp) / d;
                    // Only crossings strictly inside both edges count; a point that only touches
                    // another edge at one of its ends adds nothing.
                    if (t <= Eps || t >= 1 - Eps || u <= Eps || u >= 1 - Eps) continue;

                    double[] P = new double[3];
                    for (int k = 0; k < 3; k++) P[k] = p0[k] + t * (p1[k] - p0[k]);
                    // several edges crossing in one point share it
                    double tol = Eps * (Math.Abs(dxp) + Math.Abs(dyp) + Math.Abs(dxq) + Math.Abs(dyq));
                    int idx = -1;
                    for (int n = 0; n < NewPoints.Count && idx < 0; n++)
                        if (Math.Abs(NewPoints[n][a] - P[a]) + Math.Abs(NewPoints[n][b] - P[b]) <= tol) idx = first + n;
                    if (idx < 0)
                    {
                        idx = next++;
                        NewPoints.Add(P);
                        this.AdditionalRenderPoints.Add(new JVertex(new JPoint((float)P[0], (float)P[1], (float)P[2]), new JColor(1, 1, 1)));
                        // The callback runs once per new point, not again when a later pair reuses
                        // it. The weights split each edge's ends by its parameter, halved so all
                        // four add up to 1: at t = u = 0.5 each is 0.25.
                        if (this.CombineCallback != null)
                            this.CombineCallback(P,
                                new double[] { EdgeIndex(Edges[e], 0), EdgeIndex(Edges[e], 1), EdgeIndex(Edges[f], 0), EdgeIndex(Edges[f], 1) },
                                new float[] { (float)(1 - t) / 2, (float)t / 2, (float)(1 - u) / 2, (float)u / 2 },
                                new double[] { idx });
                    }
                    // The same index goes onto both edges, so both contours pass through the
                    // shared point; AddSplit ignores an index the edge already has.
                    AddSplit(Splits[e], t, idx);
                    AddSplit(Splits[f], u, idx);
                }
            }
            if (NewPoints.Count == 0) return;

            List<List<double[]>> Points = new List<List<double[]>>();
            List<List<int>> Indices = new List<List<int>>();
            int ei = 0;
            for (int c = 0; c < this.m_Points.Count; c++)
            {
                List<double[]> Ps = new List<double[]>();
                List<int> Is = new List<int>();
                // ei counts edges in the same contour-then-point order in which Edges was built,
                // so Splits[ei] belongs to the edge that starts at this point.
                for (int i = 0; i < this.m_Points[c].Count; i++, ei++)
                {
                    Ps.Add(this.m_Points[c][i]);
                    Is.Add(this.m_Indices[c][i]);
                    // Sorted by parameter, the new points follow their order along the edge:
                    // splits at t = 0.7 (index 9) and 0.2 (index 8) give point i, 8, 9, then point
                    // i + 1.
                    Splits[ei].Sort((s1, s2) => s1.Key.CompareTo(s2.Key));
                    foreach (KeyValuePair<double, int> S in Splits[ei])
                    {
                        Ps.Add(NewPoints[S.Value - first]);
                        Is.Add(S.Value);
                    }
                }
                Points.Add(Ps);
                Indices.Add(Is);
            }
            this.m_Points = Points;
            this.m_Indices = Indices;
        }

        private void AddSplit(List<KeyValuePair<double, int>> Splits, double t, int idx)
        {
            foreach (KeyValuePair<double, int> S in Splits)
                if (S.Value == idx) return;
            Splits.Add(new KeyValuePair<double, int>(t, idx));
        }

        private double[] EdgeStart(int[] Edge)
        {
            return this.m_Points[Edge[0]][Edge[1]];
        }

        private double[] EdgeEnd(int[] Edge)
        {
            List<double[]> C = this.m_Points[Edge[0]];
            return C[(Edge[1] + 1) % C.Count];
        }

        private int EdgeIndex(int[] Edge, int End)
        {
            List<int> C = this.m_Indices[Edge[0]];
            return C[(Edge[1] + End) % C.Count];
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

        /// <summary>
        /// Called for each new point with its position, the indices and weights of the two crossing edges' ends
        /// and its own index in dataOut[0]
        /// </summary>
        public void SetCombineCallback(ITesselatorDelegates.DelegateCombine CombineCallback)
        {
            this.CombineCallback = CombineCallback;
        }

        /// <summary>
        /// Sets the winding rule (GLU's default Odd if not set); applied in EndPolygon
        /// </summary>
        public void SetWindingRule(WindingRule WindingRule)
        {
            // A value outside these five cases leaves the previous rule in place.
            switch (WindingRule)
            {
                case WindingRule.Odd: this.m_WindingRule = Glu.GLU_TESS_WINDING_ODD; break;
                case WindingRule.NonZero: this.m_WindingRule = Glu.GLU_TESS_WINDING_NONZERO; break;
                case WindingRule.Positive: this.m_WindingRule = Glu.GLU_TESS_WINDING_POSITIVE; break;
                case WindingRule.Nevative: this.m_WindingRule = Glu.GLU_TESS_WINDING_NEGATIVE; break;
                case WindingRule.Abs_Geq_Two: this.m_WindingRule = Glu.GLU_TESS_WINDING_ABS_GEQ_TWO; break;
            }
        }
    }
}
