using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PritaNor.Blaise.Shared.Util
{
    public static class SearchPath
    {
        /// <summary>
        /// Looks for a file in the base folder, then in each search path (a relative search path
        /// is taken from the base folder). A rooted file name is taken as it is.
        /// </summary>
        /// <returns>full path of the first file found, null when none is found</returns>
        public static string SearchFile(string fileName, string basePath, IEnumerable<string> searchPaths = null)
        {
            var folders = new List<string> { basePath ?? string.Empty };
            if (searchPaths != null)
                folders.AddRange(searchPaths.Select(x => Path.Combine(basePath ?? string.Empty, x)));

            foreach (string folder in folders)
            {
                string candidate = Path.Combine(folder, fileName);
                if (File.Exists(candidate))
                    return Path.GetFullPath(candidate);
            }
            return null;
        }
    }
}
