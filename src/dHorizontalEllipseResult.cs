namespace Teltatro
{
    /// <summary>
    /// The ring of an ellipsoid at one latitude: the ellipse E, or (isEllipse false) the pole P;
    /// double twin of HorizontalEllipseResult.
    /// </summary>
    public struct dHorizontalEllipseResult
    {
        public bool isEllipse;
        public JdPoint P;
        public JdEllipse E;
    }
}
