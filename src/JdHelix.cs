using System;

namespace Teltatro
{
    /// <summary>
    /// A helix of radius r winding Turns times about the axis from P0 to P0+Axis, starting on the circle
    /// about P0 (0 degrees as in JdCircle with the normal Axis); double twin of JHelix.
    /// </summary>
    [Serializable]
    public class JdHelix
    {
        public JdPoint P0;
        public dVector3 Axis;
        public double r;
        public double Turns;

        public JdHelix(JdPoint P0, dVector3 Axis, double r, double Turns)
        {
            this.P0 = P0;
            this.Axis = Axis;
            this.r = r;
            this.Turns = Turns;
        }

        /// <summary>
        /// n points from the start to the end of the helix, both included.
        /// </summary>
        public JdPoint[] getPointsFullExtend(int n)
        {
            JdPoint[] Points = new JdCircle(P0, r, Axis).getPoints(0, 360 * Turns, n);
            for (int i = 0; i < n; i++)
                Points[i] = Points[i] + Axis * ((double)i / (n - 1));
            return Points;
        }
    }
}
