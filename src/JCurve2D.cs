using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric curve in the plane: the point F(t) for t from MinParam to MaxParam.
    /// </summary>
    public class JCurve2D
    {
        public float MinParam;
        public float MaxParam;
        private Func<float, JPoint2D> F;

        public JCurve2D(Func<float, JPoint2D> F, float MinParam, float MaxParam)
        {
            this.F = F;
            this.MinParam = MinParam;
            this.MaxParam = MaxParam;
        }

        /// <summary>
        /// n points for t from From to To, both included.
        /// </summary>
        public JPoint2D[] getPoints(float From, float To, int n)
        {
            JPoint2D[] Points = new JPoint2D[n];
            for (int i = 0; i < n; i++)
                Points[i] = F((float)(From + ((double)To - From) * i / (n - 1)));
            return Points;
        }
    }
}
