using System;

namespace Teltatro
{
    /// <summary>
    /// An ellipse in the plane: centre Pm, half axis a along x and b along y; 0 degrees along +x, counter-clockwise;
    /// double twin of JEllipse2D.
    /// </summary>
    [Serializable]
    public class JdEllipse2D
    {
        public JdPoint2D Pm;
        public double a;
        public double b;

        public JdEllipse2D(JdPoint2D Pm, double a, double b)
        {
            this.Pm = Pm;
            this.a = a;
            this.b = b;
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
                Points[i] = new JdPoint2D(Pm.x + a * Math.Cos(Rad), Pm.y + b * Math.Sin(Rad));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole ellipse; the first and the last coincide.
        /// </summary>
        public JdPoint2D[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
