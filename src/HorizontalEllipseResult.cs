namespace Teltatro
{
    /// <summary>
    /// The ring of an ellipsoid at one latitude: the ellipse E, or (isEllipse false) the pole P.
    /// </summary>
    public struct HorizontalEllipseResult
    {
        public bool isEllipse;
        public JPoint P;
        public JEllipse E;
    }
}
