using System;
using System.IO;

namespace Teltatro
{
    /// <summary>
    /// Logging of the library: LOG writes to the console and/or to the file Teltatro.log in the
    /// working directory, as WriteToConsole and WriteToFile say.
    /// </summary>
    public class J
    {
        public static bool Inited = false;
        public static bool WriteToFile = false;
        public static bool WriteToConsole = false;

        private const string LogFile = "Teltatro.log";

        public static void LOG(object Message)
        {
            string Line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + Message;
            if (WriteToConsole) Console.WriteLine(Line);
            if (WriteToFile) File.AppendAllText(LogFile, Line + Environment.NewLine);
        }
    }
}
