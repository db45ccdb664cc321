using System;

namespace Teltatro
{
    /// <summary>
    /// Object to represent a curve in 3D space. it is a GraphicalRepresentation of a JdCurve3D
    /// </summary>
    public class GdCurve3D : GdObject
    {
        /// <summary>
        /// Intern variable for the Curve
        /// </summary>
        JdCurve3D Curve;
        /// <summary>
        /// Intern variable for the color
        /// </summary>
        JColor Color;
        /// <summary>
        /// Intern variable for the number of points that are used to represent 
        /// the curve on screen
        /// </summary>
        int nIPs = 40;
        /// <summary>
        /// Constructor for a curve
        /// </summary>
        /// <param name="Curve">JdCurve that this object has to represent</param>
        /// <param name="Color">Intern variable for the color</param>
        /// <param name="nIPs">Intern variable for the number of points that are used to represent 
        /// the curve on screen</param>
        public GdCurve3D(JdCurve3D Curve, JColor Color, int nIPs)
        {
            this.Curve = Curve;
            this.Color = Color;
            this.nIPs = nIPs;
        }
        /// <summary>
        /// Method that translates this object to geoobject
        /// </summary>
        /// <returns>Returns a geoobject based on this object</returns>
        public JdGeoObject3D TodGeoObject3D()
        {
            //Make a nIP Point curve (linestrip) with the points of this curve
            JdGeoObject3D ret = new JdGeoObject3D("Curve2D", Curve.getPoints(Curve.MinParam, Curve.MaxParam, nIPs), Color, PrimitiveTypes.LINE_STRIP);
            return ret;
        }
    }
}
