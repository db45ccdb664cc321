using System;

namespace Teltatro
{
    /// <summary>
    /// Abstract Superclass for visualisation of a 2D Object
    /// </summary>
    public abstract class GdObject2D
    {
        /// <summary>
        /// Coordinate System in which this object is represented (standard: CS_dCartesian)
        /// </summary>
        public JdCoordinateSystem CSHome = new CS_dCartesian();
        /// <summary>
        /// Default Constructor (standard: CS_dCartesian)
        /// </summary>
        protected GdObject2D() { }
        /// <summary>
        /// Method that translates this Object to a GeoObject
        /// </summary>
        /// <returns>Returns a GeoObject based on this Object</returns>
        public abstract JdGeoObject2D ToGeoObject2D();
    }
}
