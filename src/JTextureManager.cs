using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Tao.OpenGl;

namespace Teltatro
{
    /// <summary>
    /// This Class holds all bound textures in a hashtable, keyed by image,
    /// together with their texture handles.
    /// 
    ///	GetJImage(Filename) loads an image from a file and holds it
    ///	in an internal hashtable.
    /// </summary>
    public class JTextureManager
    {
        private static Hashtable TextureMap = new Hashtable(); //Store JImage, Id
        private static bool multiTexture = false;
        private static int[] textureUnits = new int[1];
        private static Hashtable NameJImageTable = new Hashtable();

        public static void EnabledMultiTexture()
        {
            multiTexture = Tao.OpenGl.GlExtensionLoader.LoadExtension("GL_ARB_multitexture");
            Tao.OpenGl.Gl.glGetIntegerv(Tao.OpenGl.Gl.GL_MAX_TEXTURE_UNITS_ARB, textureUnits);
            if (!IsMultiTextureEnable()) throw new Exception("MultiTexture Not Enable");
        }

        public static bool IsMultiTextureEnable()
        {
            return (multiTexture && textureUnits[0] > 1);
        }

        /// <summary>
        /// Get a JImage instance from a file.
        /// </summary>
        /// <param name="Filename"> a relativ path to the working directory </param>
        /// <returns> the JImage from the file </returns>	
        public static JImage GetJImage(String Filename)
        {
            JFile jfile = new JFile(Filename);
            Object jimage = NameJImageTable[jfile.FullPath];
            if (jimage == null)
            {
                JImage image = new JImage(jfile.FullPath, TextureAdaptMode.SCALE_TO_NEXT_2POW, true);
                NameJImageTable[jfile.FullPath] = image;
                return image;
            }
            else return (JImage)jimage;
        }

        /// <summary>
        /// Bind the texture to the rendering context and store it temporatily
        /// </summary>
        /// <param name="Texture"></param>
        public static void LoadTexture(JImage Texture)
        {
            if (!TextureMap.Contains(Texture))
            {
                int[] id = new int[1];
                BindTexture(Texture.Bitmap, id, Texture.TextureAdaptMode, Texture.CreateMipMaps);
                TextureMap[Texture] = id[0];
            }
        }
        /// <summary>
        /// release the handle of the binded texture from the renderingContext and remove it from the hashtable.
        /// </summary>
        /// <param name="Texture"></param>
        public static void ReleaseTexture(JImage Texture)
        {
            int[] id = new int[1];
            id[0] = (int)TextureMap[Texture];
            Gl.glDeleteTextures(1, ref id[0]);
            TextureMap.Remove(Texture);
        }
        /// <summary>
        /// release the handle of each texture in the hashtable
        /// </summary>
        public static void ReleaseAllTextures()
        {
            foreach (DictionaryEntry de in TextureMap)
            {
                int[] id = new int[1];
                id[0] = (int)de.Value;
                Gl.glDeleteTextures(1, ref id[0]);
            }
            TextureMap.Clear();

        }

        // helper functions
        /// <summary>
        /// Converts the current Bitmap to an array of bytes with the correct
        /// OpenGL RGB Pixel format.
        /// </summary>
        /// <param name="img"></param>
        /// <param name="EmbedInQuad"> if true and img is not quad, sroll the 2D-Array to get a quad 					image and black the first part. </param>
        /// <param name="ImageWidth"> the new width of this image </param>
        /// <param name="ImageHeight"> The new heigt of this image </param>
        /// <returns> array of bytes </returns>
        private static byte[] BitmapToByteArray(Bitmap img, bool EmbedInQuad, ref int ImageWidth, ref int ImageHeight)
        {
            ImageWidth = img.Width;
            ImageHeight = img.Height;

            // Here we create a new array in memory big enough
            // to handle the entire image with RGB components.
            byte[] buffer = new byte[img.Width * img.Height * 3];


            // Since OpenGL expects our pixels to be organized into
            // rows from bottom to top (bitmaps are naturally organized
            // top to bottom), we'll use the following For..Next arrangement
            // below.
            int Index = 0;
            for (int j = img.Height - 1; j >= 0; j--)
            {
                for (int i = 0; i < img.Width; i++)
                {
                    Color color = img.GetPixel(i, j);
                    buffer[Index++] = color.R;
                    buffer[Index++] = color.G;
                    buffer[Index++] = color.B;
                }
            }//for

            if (EmbedInQuad)
            {
                if (ImageWidth > ImageHeight)
                {
                    //smaller/2 and put it in the top and bottom
                    int uh;
                    int ub;
                    int difference = (ImageWidth - ImageHeight);
                    if (JMath.IsEven(difference))
                    {
                        uh = ub = difference / 2;
                    }
                    else
                    {
                        uh = difference / 2;
                        ub = (difference / 2) + 1;
                    }
                    byte[] buff = new byte[ImageWidth * ImageWidth * 3];

                    for (Index = 0; Index < (uh * ImageWidth * 3); Index++) //upper half
                        buff[Index] = 0;
                    for (int u = 0; u < buffer.Length; u++)
                    {//picture
                        buff[Index] = buffer[u];
                        Index++;
                    }
                    for (; Index < buff.Length; Index++) //lower half
                        buff[Index] = 0;

                    ImageHeight = ImageWidth;
                    return buff;

                }
                else if (ImageHeight > ImageWidth)
                {
                    //smaller/2 and put it in the top and bottom
                    int difference = ImageHeight - ImageWidth;
                    int ul;
                    int ur;
                    if (JMath.IsEven(difference))
                    {
                        ul = ur = difference / 2;
                    }
                    else
                    {
                        ul = difference / 2;
                        ur = (difference / 2) + 1;
                    }
                    byte[] buff = new byte[ImageHeight * ImageHeight * 3];
                    int buffIndex = 0;
                    int buffiter = 0;
                    for (Index = 0; Index < (ImageHeight); Index++)
                    {
                        for (int it = 0; it < ul * 3; it++)
                        {
                            buff[buffIndex] = 0;
                            buffIndex++;
                        }

                        for (int s = 0; s < ImageWidth * 3; s++)
                        {
                            buff[buffIndex] = buffer[buffiter];
                            buffIndex++;
                            buffiter++;
                        }
                        for (int it = 0; it < ur * 3; it++)
                        {
                            buff[buffIndex] = 0;
                            buffIndex++;
                        }
                    }
                    ImageWidth = ImageHeight;
                    return buff;
                }
            }

            return buffer;
        }
        /// <summary>
        /// Converts the Bitmap to an texture with quad dimension (width&amp;height need to be the same) by 							scaling up. In most cases you will get texture distorsions.
        /// </summary>
        /// <param name="Image"> a bitmap, preferred non-quad </param>
        /// <param name="imageWidth"> the new width </param>
        /// <param name="imageHeight"> the new height </param> 
        /// <returns> the converted Bitmap </returns>
        private static Bitmap ResizeToQuad(Bitmap Image, ref int imageWidth, ref int imageHeight)
        {
            int nextPOT;
            if (Image.Width > Image.Height) nextPOT = JMath.next_2_pot(Image.Width);
            else nextPOT = JMath.next_2_pot(Image.Height);

            if (OpenGLCapabilities.GetMaxTextureSize() < nextPOT) nextPOT = OpenGLCapabilities.GetMaxTextureSize();
            Bitmap bmp = JImage.ResizePic(Image, nextPOT, nextPOT, true, Color.Black);
            imageWidth = bmp.Width;
            imageHeight = bmp.Height;
            return bmp;
        }

        /// <summary>
        /// Converts the Image to the closest next_potvalue for width and heigth
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="KeepAspectRatio"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <returns>the scaled image</returns>
        private static Bitmap ResizeToNextTwoPot(Bitmap Image, bool KeepAspectRatio, ref int imageWidth, ref int imageHeight)
        {
            Bitmap Bmp = Image;
            float Scale;
            int NewWidth, NewHeight;
            if (KeepAspectRatio)
            {
                if (Image.Width > Image.Height)
                {
                    Scale = Image.Height / (float)Image.Width;
                    NewWidth = JMath.next_2_pot(Image.Width);
                    if (OpenGLCapabilities.GetMaxTextureSize() < NewWidth) NewWidth = OpenGLCapabilities.GetMaxTextureSize();
                    NewHeight = (int)((float)NewWidth * Scale);
                    Bmp = JImage.ResizePic(Image, NewWidth, NewHeight, true, Color.Black);
                }
                else if (Image.Height > Image.Width)
                {
                    Scale = Image.Width / (float)Image.Height;
                    NewHeight = JMath.next_2_pot(Image.Height);
                    if (OpenGLCapabilities.GetMaxTextureSize() < NewHeight) NewHeight = OpenGLCapabilities.GetMaxTextureSize();
                    NewWidth = (int)((float)NewHeight * Scale);
                    Bmp = JImage.ResizePic(Image, NewWidth, NewHeight, true, Color.Black);
                }
            }
            else
            {
                NewWidth = JMath.next_2_pot(Image.Width);
                if (OpenGLCapabilities.GetMaxTextureSize() < NewWidth) NewWidth = OpenGLCapabilities.GetMaxTextureSize();
                NewHeight = JMath.next_2_pot(Image.Height);
                if (OpenGLCapabilities.GetMaxTextureSize() < NewHeight) NewHeight = OpenGLCapabilities.GetMaxTextureSize();
                Bmp = JImage.ResizePic2(Image, NewWidth, NewHeight);
            }

            imageWidth = Bmp.Width;
            imageHeight = Bmp.Height;

            return Bmp;
        }

        private static void BindTexture(Bitmap img, int[] TextureHandle, TextureAdaptMode AdeptMode, bool BuildMipMaps)
        {
            int Width = img.Width;
            int Height = img.Height;

            Bitmap bmp = null;

            switch (AdeptMode)
            {
                case TextureAdaptMode.NONE:
                    bmp = (Bitmap)img.Clone();
                    break;
                case TextureAdaptMode.KEEP_ASPECT_RATIO_AND_RESIZE:
                    bmp = ResizeToQuad(img, ref Width, ref Height);
                    break;
                case TextureAdaptMode.RESIZE:
                    bmp = ResizeToQuad(img, ref Width, ref Height);
                    break;
                case TextureAdaptMode.SCALE_TO_NEXT_2POW:
                    bmp = ResizeToNextTwoPot(img, false, ref Width, ref Height);
                    break;
                default:
                    break;
            }

            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

            Rectangle ImageRectangle = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(ImageRectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            Gl.glGenTextures(1, TextureHandle);						// Create The Texture

            // Typical Texture Generation Using Data From The Bitmap
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, TextureHandle[0]);					// Bind The Texture To The Context
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexEnvi(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_MODULATE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
            if (BuildMipMaps)
            {
                Glu.gluBuild2DMipmaps(Gl.GL_TEXTURE_2D, Gl.GL_RGBA, Width, Height, Gl.GL_BGRA_EXT, Gl.GL_UNSIGNED_BYTE, bmpData.Scan0);

            }
            else
            {
                Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGBA, Width, Height, 0, Gl.GL_BGRA_EXT, Gl.GL_UNSIGNED_BYTE, bmpData.Scan0);
            }
            if (bmp != null)
            {
                bmp.UnlockBits(bmpData);
                bmp.Dispose();
            }

        }

        /// <summary>
        /// Skybox texture loader method placed here because of insufficent visibility elsewhere.
        /// </summary>
        /// <param name="SkyboxImages"></param>
        public static void LoadSkybox(JImage[] SkyboxImages)
        {
            Gl.glEnable(Gl.GL_TEXTURE_CUBE_MAP_ARB);

            //Texture always need min mag filtering
            Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
            Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
            Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_R, Gl.GL_REPEAT);


            int[] FaceTargets = { Gl.GL_TEXTURE_CUBE_MAP_POSITIVE_X_ARB, Gl.GL_TEXTURE_CUBE_MAP_NEGATIVE_X_ARB, Gl.GL_TEXTURE_CUBE_MAP_POSITIVE_Y_ARB, Gl.GL_TEXTURE_CUBE_MAP_NEGATIVE_Y_ARB, Gl.GL_TEXTURE_CUBE_MAP_POSITIVE_Z_ARB, Gl.GL_TEXTURE_CUBE_MAP_NEGATIVE_Z_ARB };
            int[] CubeMapId = new int[1];

            Gl.glGenTextures(1, CubeMapId);
            for (int i = 0; i < 6; i++)
            {
                int ImageWidth = SkyboxImages[i].Bitmap.Width;
                int ImageHeight = SkyboxImages[i].Bitmap.Height;

                TextureMap[SkyboxImages[i]] = CubeMapId[0];
                Gl.glBindTexture(Gl.GL_TEXTURE_CUBE_MAP_ARB, CubeMapId[0]);

                //Texture always need min mag filtering
                Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
                Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
                Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
                Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
                Gl.glTexParameteri(Gl.GL_TEXTURE_CUBE_MAP_ARB, Gl.GL_TEXTURE_WRAP_R, Gl.GL_REPEAT);
                byte[] buff = BitmapToByteArray(SkyboxImages[i].Bitmap, false, ref ImageWidth, ref ImageHeight);
                if (SkyboxImages[i].CreateMipMaps)
                    //load texture image		
                    Glu.gluBuild2DMipmaps(FaceTargets[i], Gl.GL_RGB, ImageWidth, ImageHeight, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, buff);
                else Gl.glTexImage2D(FaceTargets[i], 0, Gl.GL_RGB, ImageWidth, ImageHeight, 0, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, buff);

            }
        }

        /// <summary>
        /// Sets the current to be renderd texture for a renderer to one from the Manager.
        /// </summary>
        /// <param name="Texture"></param>
        public static void setTexture(JImage Texture)
        {
            try
            {
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, (int)TextureMap[Texture]);
            }
            catch (Exception)
            {
                //Texture not yet loaded --> Loads it and then binds it.
                LoadTexture(Texture);
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, (int)TextureMap[Texture]);
            }
        }
    }
}
