namespace Teltatro
{
    /// <summary>
    /// The coordinate system a 2D object is given in.
    /// </summary>
    public abstract class JCoordinateSystem
    {
    }
}
