/*
 * Checks three basics of Teltatro: logging goes to the console and to Teltatro.log as the two
 * write switches say, SkyBoxInfo resolves a name through a registered search folder to six side
 * files or one shared image, and JImage loads a bitmap and resizes it. Each test instance gets its
 * own temporary folder, which is made when the field is initialised and deleted with its contents
 * in Dispose. The logging test saves and restores the switches, the console writer and the log
 * file, because these are shared process state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Teltatro.Tests
{
    public class BasicsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into a fresh folder; the
        /// GUID keeps it apart from folders left by other runs.
        /// </summary>
        readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TeltatroBasics_" + Guid.NewGuid())).FullName;

        /// <summary>
        /// The delete is recursive so that it also removes the sub folder and the files that the
        /// skybox and image tests write.
        /// </summary>
        public void Dispose() => Directory.Delete(Dir, true);

        [Fact]
        public void LogWritesToTheConsoleAndTheFileAsTheSwitchesSay()
        {
            // The two switches are saved so that the finally block can put back whatever was set
            // before this test ran.
            bool ToConsole = J.WriteToConsole, ToFile = J.WriteToFile;
            TextWriter Out = Console.Out;
            string Log = Path.GetFullPath("Teltatro.log");
            // Any earlier log text is kept so that only this test's own output is checked and the
            // file can be restored afterwards.
            string Before = File.Exists(Log) ? File.ReadAllText(Log) : null;
            var Screen = new StringWriter();
            try
            {
                // Redirecting Console.Out lets the test read the console output from Screen.
                Console.SetOut(Screen);
                J.WriteToConsole = true; J.WriteToFile = false; J.LOG("on screen");
                J.WriteToConsole = false; J.WriteToFile = true; J.LOG("in file");
                J.WriteToFile = false; J.LOG("nowhere");
                // Only the text after the old length is this test's output; if there was no
                // earlier file, the whole file is.
                string Written = File.ReadAllText(Log).Substring(Before == null ? 0 : Before.Length);

                Assert.Contains("on screen", Screen.ToString());
                Assert.DoesNotContain("in file", Screen.ToString());
                Assert.Contains("in file", Written);
                Assert.DoesNotContain("on screen", Written);
                // With both switches off, the third message must appear in neither place.
                Assert.DoesNotContain("nowhere", Screen.ToString() + Written);
            }
            finally
            {
                Console.SetOut(Out);
                J.WriteToConsole = ToConsole; J.WriteToFile = ToFile;
                // A log file that did not exist before is deleted; otherwise its earlier content
                // is written back.
                if (Before == null) File.Delete(Log); else File.WriteAllText(Log, Before);
            }
        }

        [Fact]
        public void SkyBoxInfoFindsAnImageOrASetOfSixInASearchFolder()
        {
            // The six empty side files make a set and one.jpg is a single image; their contents
            // are never read here.
            Directory.CreateDirectory(Path.Combine(Dir, "sub"));
            foreach (string Side in new[] { "rt", "lf", "ft", "bk", "up", "dn" })
                File.WriteAllText(Path.Combine(Dir, "sub", "box_" + Side + ".tga"), "");
            File.WriteAllText(Path.Combine(Dir, "sub", "one.jpg"), "");
            // Registers Dir as a search folder under a test key, so that the relative names below
            // resolve inside it.
            JSearchPaths.AddSearchDir("BasicsTests", Dir);

            // A name ending in box_ is matched as the prefix of the six side files; Right, Left,
            // Front, Back, Top and Floor are expected to take the rt, lf, ft, bk, up and dn files.
            var Set = new SkyBoxInfo("sub\\box_", false, 1, 1);
            string P = Path.Combine(Dir, "sub", "box_");
            Assert.True(Set.Exists);
            Assert.Equal("box_", Set.Name);
            Assert.Equal(new[] { P + "rt.tga", P + "lf.tga", P + "ft.tga", P + "bk.tga", P + "up.tga", P + "dn.tga" },
                new[] { Set.Right, Set.Left, Set.Front, Set.Back, Set.Top, Set.Floor });

            string One = Path.Combine(Dir, "sub", "one.jpg");
            // A single image with false as the second argument is used for all six sides.
            var Box = new SkyBoxInfo("sub\\one.jpg", false, 1, 1);
            Assert.All(new[] { Box.Right, Box.Left, Box.Front, Box.Back, Box.Top, Box.Floor }, f => Assert.Equal(One, f));
            // With true, the image is expected only as the floor, and the top is left empty.
            var Floor = new SkyBoxInfo("sub\\one.jpg", true, 1, 1);
            Assert.Equal(One, Floor.Floor);
            Assert.Equal("", Floor.Top);

            // A prefix with no matching files leaves Exists false.
            Assert.False(new SkyBoxInfo("sub\\nowhere_", false, 1, 1).Exists);
        }

        [Fact]
        public void JImageLoadsAFileAndResizesItToTheAskedSize()
        {
            // An empty file name gives a JImage whose Bitmap is null.
            Assert.Null(new JImage("").Bitmap);
            string File_ = Path.Combine(Dir, "red.bmp");
            using (var B = new Bitmap(4, 2))
            {
                using (var g = Graphics.FromImage(B)) g.Clear(Color.Red);
                B.Save(File_, ImageFormat.Bmp);
            }
            Bitmap Red = new JImage(File_).Bitmap;
            Assert.Equal(new Size(4, 2), Red.Size);

            // 4x2 into 8x8 keeping the aspect ratio: an 8x4 picture in the middle, the background above and below.
            Bitmap Kept = JImage.ResizePic(Red, 8, 8, true, Color.Blue);
            Assert.Equal(new Size(8, 8), Kept.Size);
            Assert.Equal(Color.Blue.ToArgb(), Kept.GetPixel(4, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), Kept.GetPixel(4, 4).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), Kept.GetPixel(4, 7).ToArgb());
            // Without keeping the ratio, the picture is stretched over all of 8x8, so row 1, which
            // was background in the kept case, is now red.
            Assert.Equal(Color.Red.ToArgb(), JImage.ResizePic(Red, 8, 8, false, Color.Blue).GetPixel(4, 1).ToArgb());
            // ResizePic2 is expected to return exactly the asked size, 16x3, even though this
            // changes the ratio from 2:1 to 16:3.
            Assert.Equal(new Size(16, 3), JImage.ResizePic2(Red, 16, 3).Size);
        }
    }
}
