using System;

namespace Teltatro
{
    /// <summary>
    /// A parametric surface: the point F(u, v) for u from MinValueU to MaxValueU and v from MinValueV to MaxValueV.
    /// </summary>
    public class JSurface
    {
        public float MinValueU;
        public float MaxValueU;
        public float MinValueV;
        public float MaxValueV;
        private Func<float, float, JPoint> F;

        public JSurface(Func<float, float, JPoint> F, float MinValueU, float MaxValueU, float MinValueV, float MaxValueV)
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
        public JPoint[,] getPoints(float FromU, float ToU, int nU, float FromV, float ToV, int nV)
        {
            JPoint[,] Points = new JPoint[nU, nV];
            for (int iu = 0; iu < nU; iu++)
                for (int iv = 0; iv < nV; iv++)
                    Points[iu, iv] = F((float)(FromU + ((double)ToU - FromU) * iu / (nU - 1)), (float)(FromV + ((double)ToV - FromV) * iv / (nV - 1)));
            return Points;
        }
    }
}
