// Stand-in for Tao.FreeGlut, written for this project: the handful of members that Teltatro calls
// (glutInit, glutBitmapString and the seven GLUT_BITMAP_* font handles). Debian's Tao.FreeGlut fixes
// the font handles to the small Windows font ids, which the freeglut of this host does not know;
// here each handle is the address of freeglut's own exported font symbol, and the calls hand on to
// the machine's freeglut (libglut.so.3.12).
using System;
using System.Runtime.InteropServices;

namespace Tao.FreeGlut
{
    public static class Glut
    {
        private const string FreeGlutLib = "libglut.so.3.12";

        public static readonly IntPtr GLUT_BITMAP_8_BY_13 = FontHandle("glutBitmap8By13");
        public static readonly IntPtr GLUT_BITMAP_9_BY_15 = FontHandle("glutBitmap9By15");
        public static readonly IntPtr GLUT_BITMAP_TIMES_ROMAN_10 = FontHandle("glutBitmapTimesRoman10");
        public static readonly IntPtr GLUT_BITMAP_TIMES_ROMAN_24 = FontHandle("glutBitmapTimesRoman24");
        public static readonly IntPtr GLUT_BITMAP_HELVETICA_10 = FontHandle("glutBitmapHelvetica10");
        public static readonly IntPtr GLUT_BITMAP_HELVETICA_12 = FontHandle("glutBitmapHelvetica12");
        public static readonly IntPtr GLUT_BITMAP_HELVETICA_18 = FontHandle("glutBitmapHelvetica18");

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string name);

        [DllImport(FreeGlutLib, EntryPoint = "glutInit")]
        private static extern void glutInitNative(ref int argc, string[] argv);

        [DllImport(FreeGlutLib, EntryPoint = "glutBitmapString")]
        private static extern void glutBitmapStringNative(IntPtr font, byte[] text);

        private static IntPtr FontHandle(string symbol)
        {
            // RTLD_NOW: the library stays loaded, so the symbol's address stays valid.
            return dlsym(dlopen(FreeGlutLib, 2), symbol);
        }

        public static void glutInit()
        {
            int argc = 1;
            glutInitNative(ref argc, new string[] { "Teltatro", null });
        }

        public static void glutBitmapString(IntPtr font, string text)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes((text ?? "") + "\0");
            glutBitmapStringNative(font, bytes);
        }
    }
}
