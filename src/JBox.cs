using System;

namespace Teltatro
{
    /// <summary>
    /// An axis-parallel box from the corner left-down-front (smallest x, y, z) to right-up-back (largest),
    /// placed by the matrix M. m_Pldf and m_Prub stay untransformed; PM and the edge points follow M.
    /// </summary>
    [Serializable]
    public class JBox
    {
        public JPoint m_Pldf;
        public JPoint m_Prub;
        private JMatrix44 m_M;

        public JBox(JPoint Pldf, JPoint Prub, JMatrix44 M)
        {
            m_Pldf = Pldf;
            m_Prub = Prub;
            m_M = M;
        }

        /// <summary>
        /// The centre of the box.
        /// </summary>
        public JPoint PM
        {
            get { return JPoint.TransformPoint(new JPoint((m_Pldf.x + m_Prub.x) / 2, (m_Pldf.y + m_Prub.y) / 2, (m_Pldf.z + m_Prub.z) / 2), m_M); }
        }

        /// <summary>
        /// The 8 corners: 0-3 the front face (ldf, rdf, ruf, luf), 4-7 the back face, i+4 behind i.
        /// </summary>
        public JPoint[] GetEdgePoints()
        {
            JPoint A = m_Pldf, B = m_Prub;
            JPoint[] Points = new JPoint[] {
                new JPoint(A.x, A.y, A.z), new JPoint(B.x, A.y, A.z), new JPoint(B.x, B.y, A.z), new JPoint(A.x, B.y, A.z),
                new JPoint(A.x, A.y, B.z), new JPoint(B.x, A.y, B.z), new JPoint(B.x, B.y, B.z), new JPoint(A.x, B.y, B.z) };
            for (int i = 0; i < 8; i++)
                Points[i] = JPoint.TransformPoint(Points[i], m_M);
            return Points;
        }
    }
}
