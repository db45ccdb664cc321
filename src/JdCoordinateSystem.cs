namespace Teltatro
{
    /// <summary>
    /// The coordinate system a double 2D object is given in, double twin of JCoordinateSystem.
    /// </summary>
    public abstract class JdCoordinateSystem
    {
    }
}
