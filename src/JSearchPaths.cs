using System.Collections.Generic;

namespace Teltatro
{
    /// <summary>
    /// Named folders in which JFile looks for files that are not found as given.
    /// </summary>
    public class JSearchPaths
    {
        internal static Dictionary<string, string> Dirs = new Dictionary<string, string>();

        /// <summary>
        /// Adds the folder under the name, or replaces the folder of that name.
        /// </summary>
        public static void AddSearchDir(string Name, string Dir)
        {
            Dirs[Name] = Dir;
        }
    }
}
