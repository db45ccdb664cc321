using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric surface: the point F(u, v) for u from MinValueU to MaxValueU and v from MinValueV to MaxValueV;
    /// double twin of JSurface.
    /// </summary>
    public class JdSurface
    {
        public double MinValueU;
        public double MaxValueU;
        public double MinValueV;
        public double MaxValueV;
        private Func<double, double, JdPoint> F;

        public JdSurface(Func<double, double, JdPoint> F, double MinValueU, double MaxValueU, double MinValueV, double MaxValueV)
        {
            this.F = F;
            this.MinValueU = MinValueU;
            this.MaxValueU = MaxValueU;
            this.MinValueV = MinValueV;
            this.MaxValueV = MaxValueV;
        }

        /// <summary>
        /// The grid Points[iu, iv] = F(u, v), nU values of u from FromU to ToU and nV of v from FromV to ToV, ends included.
        /// </summary>
        public JdPoint[,] getPoints(double FromU, double ToU, int nU, double FromV, double ToV, int nV)
        {
            JdPoint[,] Points = new JdPoint[nU, nV];
            for (int iu = 0; iu < nU; iu++)
                for (int iv = 0; iv < nV; iv++)
                    Points[iu, iv] = F(FromU + (ToU - FromU) * iu / (nU - 1), FromV + (ToV - FromV) * iv / (nV - 1));
            return Points;
        }
    }
}
