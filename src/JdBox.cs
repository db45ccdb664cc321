using System;

namespace Teltatro
{
    /// <summary>
    /// An axis-parallel box from the corner left-down-front (smallest x, y, z) to right-up-back (largest),
    /// placed by the matrix M; double twin of JBox. m_Pldf and m_Prub stay untransformed; PM and the edge
    /// points follow M.
    /// </summary>
    [Serializable]
    public class JdBox
    {
        public JdPoint m_Pldf;
        public JdPoint m_Prub;
        private JdMatrix44 m_M;

        public JdBox(JdPoint Pldf, JdPoint Prub, JdMatrix44 M)
        {
            m_Pldf = Pldf;
            m_Prub = Prub;
            m_M = M;
        }

        /// <summary>
        /// The centre of the box.
        /// </summary>
        public JdPoint PM
        {
            get { return JdPoint.TransformPoint(new JdPoint((m_Pldf.x + m_Prub.x) / 2, (m_Pldf.y + m_Prub.y) / 2, (m_Pldf.z + m_Prub.z) / 2), m_M); }
        }

        /// <summary>
        /// The 8 corners: 0-3 the front face (ldf, rdf, ruf, luf), 4-7 the back face, i+4 behind i.
        /// </summary>
        public JdPoint[] GetEdgePoints()
        {
            JdPoint A = m_Pldf, B = m_Prub;
            JdPoint[] Points = new JdPoint[] {
                new JdPoint(A.x, A.y, A.z), new JdPoint(B.x, A.y, A.z), new JdPoint(B.x, B.y, A.z), new JdPoint(A.x, B.y, A.z),
                new JdPoint(A.x, A.y, B.z), new JdPoint(B.x, A.y, B.z), new JdPoint(B.x, B.y, B.z), new JdPoint(A.x, B.y, B.z) };
            for (int i = 0; i < 8; i++)
                Points[i] = JdPoint.TransformPoint(Points[i], m_M);
            return Points;
        }
    }
}
