using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric curve in the plane: the point F(t) for t from MinParam to MaxParam; double twin of JCurve2D.
    /// </summary>
    public class JdCurve2D
    {
        public double MinParam;
        public double MaxParam;
        private Func<double, JdPoint2D> F;

        public JdCurve2D(Func<double, JdPoint2D> F, double MinParam, double MaxParam)
        {
            this.F = F;
            this.MinParam = MinParam;
            this.MaxParam = MaxParam;
        }

        /// <summary>
        /// n points for t from From to To, both included.
        /// </summary>
        public JdPoint2D[] getPoints(double From, double To, int n)
        {
            JdPoint2D[] Points = new JdPoint2D[n];
            for (int i = 0; i < n; i++)
                Points[i] = F(From + (To - From) * i / (n - 1));
            return Points;
        }
    }
}
