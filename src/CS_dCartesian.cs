namespace Teltatro
{
    /// <summary>
    /// Cartesian coordinates (x, y), double twin of CS_Cartesian.
    /// </summary>
    public class CS_dCartesian : JdCoordinateSystem
    {
    }
}
