using System;

namespace Teltatro
{
    /// <summary>
    /// An ellipsoid: centre Pm and the ends P1, P2, P3 of its three half axes. The latitude runs along
    /// the P3 axis: -90 degrees is the pole opposite P3, +90 degrees the pole P3.
    /// </summary>
    [Serializable]
    public class JEllipsoid
    {
        public JPoint Pm;
        public JPoint P1;
        public JPoint P2;
        public JPoint P3;

        public JEllipsoid(JPoint Pm, JPoint P1, JPoint P2, JPoint P3)
        {
            this.Pm = Pm;
            this.P1 = P1;
            this.P2 = P2;
            this.P3 = P3;
        }

        /// <summary>
        /// The ring at LatDeg (0 degrees of the ring towards P1, 90 towards P2), or the pole at -90 / +90.
        /// </summary>
        public HorizontalEllipseResult getEllipseHorizontal(float LatDeg)
        {
            HorizontalEllipseResult Res = new HorizontalEllipseResult();
            Vector3 C = P3 - Pm;
            if (LatDeg >= 90 || LatDeg <= -90)
            {
                Res.isEllipse = false;
                Res.P = LatDeg > 0 ? P3 : Pm - C;
                return Res;
            }
            double Rad = LatDeg * Math.PI / 180.0;
            float c = (float)Math.Cos(Rad), s = (float)Math.Sin(Rad);
            JPoint Center = Pm + s * C;
            Res.isEllipse = true;
            Res.E = new JEllipse(Center, Center + c * (P1 - Pm), Center + c * (P2 - Pm));
            return Res;
        }
    }
}
