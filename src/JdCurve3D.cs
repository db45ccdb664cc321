using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric curve in 3D space: the point F(t) for t from MinParam to MaxParam; double twin of JCurve3D.
    /// </summary>
    public class JdCurve3D
    {
        public double MinParam;
        public double MaxParam;
        private Func<double, JdPoint> F;

        public JdCurve3D(Func<double, JdPoint> F, double MinParam, double MaxParam)
        {
            this.F = F;
            this.MinParam = MinParam;
            this.MaxParam = MaxParam;
        }

        /// <summary>
        /// n points for t from From to To, both included.
        /// </summary>
        public JdPoint[] getPoints(double From, double To, int n)
        {
            JdPoint[] Points = new JdPoint[n];
            for (int i = 0; i < n; i++)
                Points[i] = F(From + (To - From) * i / (n - 1));
            return Points;
        }
    }
}
