using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric curve in 3D space: the point F(t) for t from MinParam to MaxParam.
    /// </summary>
    public class JCurve3D
    {
        public float MinParam;
        public float MaxParam;
        private Func<float, JPoint> F;

        public JCurve3D(Func<float, JPoint> F, float MinParam, float MaxParam)
        {
            this.F = F;
            this.MinParam = MinParam;
            this.MaxParam = MaxParam;
        }

        /// <summary>
        /// n points for t from From to To, both included.
        /// </summary>
        public JPoint[] getPoints(float From, float To, int n)
        {
            JPoint[] Points = new JPoint[n];
            for (int i = 0; i < n; i++)
                Points[i] = F((float)(From + ((double)To - From) * i / (n - 1)));
            return Points;
        }
    }
}
