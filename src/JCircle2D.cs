using System;

namespace Teltatro
{
    /// <summary>
    /// A circle in the plane: centre Pm, radius r; 0 degrees along +x, counter-clockwise.
    /// </summary>
    [Serializable]
    public class JCircle2D
    {
        public JPoint2D Pm;
        public float r;

        public JCircle2D(JPoint2D Pm, float r)
        {
            this.Pm = Pm;
            this.r = r;
        }

        /// <summary>
        /// n points from FromDeg to ToDeg, both included.
        /// </summary>
        public JPoint2D[] getPoints(float FromDeg, float ToDeg, int n)
        {
            JPoint2D[] Points = new JPoint2D[n];
            for (int i = 0; i < n; i++)
            {
                double Rad = (FromDeg + ((double)ToDeg - FromDeg) * i / (n - 1)) * Math.PI / 180.0;
                Points[i] = new JPoint2D(Pm.x + (float)(r * Math.Cos(Rad)), Pm.y + (float)(r * Math.Sin(Rad)));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole circle; the first and the last coincide.
        /// </summary>
        public JPoint2D[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
