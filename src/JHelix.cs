using System;

namespace Teltatro
{
    /// <summary>
    /// A helix of radius r winding Turns times about the axis from P0 to P0+Axis, starting on the circle
    /// about P0 (0 degrees as in JCircle with the normal Axis).
    /// </summary>
    [Serializable]
    public class JHelix
    {
        public JPoint P0;
        public Vector3 Axis;
        public float r;
        public float Turns;

        public JHelix(JPoint P0, Vector3 Axis, float r, float Turns)
        {
            this.P0 = P0;
            this.Axis = Axis;
            this.r = r;
            this.Turns = Turns;
        }

        /// <summary>
        /// n points from the start to the end of the helix, both included.
        /// </summary>
        public JPoint[] getPointsFullExtend(int n)
        {
            JPoint[] Points = new JCircle(P0, r, Axis).getPoints(0, 360 * Turns, n);
            for (int i = 0; i < n; i++)
                Points[i] = Points[i] + Axis * (float)((double)i / (n - 1));
            return Points;
        }
    }
}
