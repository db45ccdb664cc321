namespace Teltatro
{
    /// <summary>
    /// Cartesian coordinates (x, y).
    /// </summary>
    public class CS_Cartesian : JCoordinateSystem
    {
    }
}
