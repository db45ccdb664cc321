using System;

namespace Teltatro
{
    /// <summary>
    /// An ellipse in the plane: centre Pm, half axis a along x and b along y; 0 degrees along +x, counter-clockwise.
    /// </summary>
    [Serializable]
    public class JEllipse2D
    {
        public JPoint2D Pm;
        public float a;
        public float b;

        public JEllipse2D(JPoint2D Pm, float a, float b)
        {
            this.Pm = Pm;
            this.a = a;
            this.b = b;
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
                Points[i] = new JPoint2D(Pm.x + (float)(a * Math.Cos(Rad)), Pm.y + (float)(b * Math.Sin(Rad)));
            }
            return Points;
        }

        /// <summary>
        /// n points around the whole ellipse; the first and the last coincide.
        /// </summary>
        public JPoint2D[] getPoints360Deg(int n)
        {
            return getPoints(0, 360, n);
        }
    }
}
