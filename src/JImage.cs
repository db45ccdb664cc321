using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using StbImageSharp;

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
            if (string.IsNullOrEmpty(FileName)) return;
            if (!FileName.EndsWith(".tga", System.StringComparison.OrdinalIgnoreCase)) { Bitmap = new Bitmap(FileName); return; }
            // System.Drawing reads no TGA: StbImageSharp decodes it to RGBA, the Bitmap holds BGRA
            ImageResult Tga;
            using (FileStream Stream = File.OpenRead(FileName)) Tga = ImageResult.FromStream(Stream, ColorComponents.RedGreenBlueAlpha);
            for (int i = 0; i < Tga.Data.Length; i += 4) { byte R = Tga.Data[i]; Tga.Data[i] = Tga.Data[i + 2]; Tga.Data[i + 2] = R; }
            Bitmap = new Bitmap(Tga.Width, Tga.Height, PixelFormat.Format32bppArgb);
            BitmapData Data = Bitmap.LockBits(new Rectangle(0, 0, Tga.Width, Tga.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(Tga.Data, 0, Data.Scan0, Tga.Data.Length);
            Bitmap.UnlockBits(Data);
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
