using System.Drawing;
using System.Drawing.Drawing2D;

namespace Teltatro
{
    /// <summary>
    /// An image file loaded for use as a texture.
    /// </summary>
    public class JImage
    {
        /// <summary>
        /// The loaded image; null for an empty file name.
        /// </summary>
        public Bitmap Bitmap;
        public TextureAdaptMode TextureAdaptMode;
        public bool CreateMipMaps;

        public JImage(string FileName)
            : this(FileName, TextureAdaptMode.SCALE_TO_NEXT_2POW, true)
        {
        }

        public JImage(string FileName, TextureAdaptMode TextureAdaptMode, bool CreateMipMaps)
        {
            this.TextureAdaptMode = TextureAdaptMode;
            this.CreateMipMaps = CreateMipMaps;
            if (!string.IsNullOrEmpty(FileName)) Bitmap = new Bitmap(FileName);
        }

        /// <summary>
        /// A new Width x Height image of the picture; with KeepAspectRatio the picture is scaled to
        /// fit and centred on the background colour.
        /// </summary>
        public static Bitmap ResizePic(Bitmap Picture, int Width, int Height, bool KeepAspectRatio, Color Background)
        {
            int w = Width, h = Height;
            if (KeepAspectRatio)
            {
                float Scale = System.Math.Min(Width / (float)Picture.Width, Height / (float)Picture.Height);
                w = (int)(Picture.Width * Scale);
                h = (int)(Picture.Height * Scale);
            }
            Bitmap Result = new Bitmap(Width, Height);
            using (Graphics g = Graphics.FromImage(Result))
            {
                g.Clear(Background);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(Picture, (Width - w) / 2, (Height - h) / 2, w, h);
            }
            // libgdiplus's RotateFlip (BindTexture's) leaves a bitmap drawn through Graphics as it is, but turns its Clone
            using (Result) return (Bitmap)Result.Clone();
        }

        /// <summary>
        /// A new image of the picture stretched to Width x Height.
        /// </summary>
        public static Bitmap ResizePic2(Bitmap Picture, int Width, int Height)
        {
            using (Bitmap Result = new Bitmap(Picture, Width, Height)) return (Bitmap)Result.Clone();
        }
    }
}
