using System;

namespace Teltatro
{
    /// <summary>
    /// A circle in the plane: centre Pm, radius r; 0 degrees along +x, counter-clockwise; double twin of JCircle2D.
    /// </summary>
    [Serializable]
    public class JdCircle2D
    {
        public JdPoint2D Pm;
        public double r;

        public JdCircle2D(JdPoint2D Pm, double r)
        {
            this.Pm = Pm;
            this.r = r;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JdPoint2D[] getPoints(double FromDeg, double ToDeg, int n)
        {
            JdPoint2D[] Points = new JdPoint2D[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + (ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                Points[i] = new JdPoint2D(Pm.x + r * Math.Cos(Rad), Pm.y + r * Math.Sin(Rad));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole circle; the first and the last coincide.
        /// </summary>
        public JdPoint2D[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
