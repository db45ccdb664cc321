using System.IO;

namespace Teltatro
{
    /// <summary>
    /// Finds a file directly or in the JSearchPaths folders; names may use '\' or '/'.
    /// </summary>
    public class JFile
    {
        /// <summary>
        /// The full path of the file found, or "" when it is nowhere.
        /// </summary>
        public string FullPath;

        public JFile(string Name)
        {
            FullPath = FindFullFileName(Name);
        }

        public static string FindFullFileName(string Name)
        {
            if (string.IsNullOrEmpty(Name)) return "";
            string Local = ToLocal(Name);
            if (File.Exists(Local)) return Path.GetFullPath(Local);
            foreach (string Dir in JSearchPaths.Dirs.Values)
            {
                string Candidate = Path.Combine(ToLocal(Dir), Local);
                if (File.Exists(Candidate)) return Path.GetFullPath(Candidate);
            }
            return "";
        }

        /// <summary>
        /// The last name of the path: "Mauer\Mauer1_" gives "Mauer1_".
        /// </summary>
        public static string RemoveRootFromFilename(string Name)
        {
            return Path.GetFileName(ToLocal(Name));
        }

        private static string ToLocal(string Name)
        {
            return Name.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
