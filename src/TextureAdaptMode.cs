namespace Teltatro
{
    /// <summary>
    /// How JTextureManager fits an image to a texture.
    /// </summary>
    public enum TextureAdaptMode
    {
        NONE,
        RESIZE,
        KEEP_ASPECT_RATIO_AND_RESIZE,
        SCALE_TO_NEXT_2POW
    }
}
