/*
 * Turns datamodel and library names into full paths and returns their prepared entities from the
 * shared cache. SearchFile looks up each name relative to the base directory set by the
 * constructor and the optional search paths. It remembers each hit and throws a translatable error
 * when nothing is found. GetDatamodel and GetLibrary then fetch through
 * CacheContext.CacheInstance, so all providers share one loaded copy per path, and they stamp the
 * resolved path on entities that accept it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Util;


namespace PritaNor.Blaise.Meta.Caching
{
    internal class MetaEntityProvider : IMetaEntityProvider
    {
        private string _path;
        /// <summary>
        /// Keyed by name alone, ignoring case, and shared by datamodel and library lookups, so a
        /// name resolved once is reused whatever search paths a later call passes.
        /// </summary>
        private Dictionary<string, string> _searchedFiles;
        private object _syncRoot;
        private IEnumerable<string> _librarySearchPaths;
        private IEnumerable<string> _datamodelSearchPaths;


        private string SearchFile(string filename, IEnumerable<string> searchPaths)
        {
            // This check runs under the lock as a fast path; the lock below repeats it before searching.
            lock (_syncRoot)
            {
                if (_searchedFiles.ContainsKey(filename))
                {
                    return _searchedFiles[filename];
                }
            }
            {
                lock (_syncRoot)
                {
                    if (_searchedFiles.ContainsKey(filename))
                    {
                        return _searchedFiles[filename];
                    }
                    else
                    {
                        var foundFile = SearchPath.SearchFile(filename, _path, searchPaths);

                        // Misses are not stored, so a later call for the same name searches again.
                        if (foundFile == null)
                        {
                            throw new  BlaiseTranslatableException(string.Format("File not found: {0}", filename), "msgFileNotFound", new object[] { filename});
                        }

                        _searchedFiles[filename] = foundFile;
                        return foundFile;
                    }
                }
            }
        }

        public MetaEntityProvider(string filename)
            : this(filename, null, null)
        {
        }

        public MetaEntityProvider(string filename, IEnumerable<string> datamodelSearchPaths, IEnumerable<string> librarySearchPaths)
        {
            // A directory such as C:\models is used as given, while C:\models\main.bdix becomes
            // C:\models; either way the directory must exist or construction fails.
            if (Directory.Exists(filename))
            {
                _path = filename;
            }
            else
            {
                _path = Path.GetDirectoryName(filename);
            }
            _datamodelSearchPaths = datamodelSearchPaths;
            _librarySearchPaths = librarySearchPaths;

            if (!Directory.Exists(_path))
            {
                throw new BlaiseTranslatableException("Path not found", "msgPathNotFound", new object[]{_path});
            }

            _syncRoot = new object();
            _searchedFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public IPreparedDatamodel GetDatamodel(string fileName)
        {
			  string filePath = SearchFile(fileName, _datamodelSearchPaths);
			  // The cache throws unless the path is rooted and the file exists; the as cast gives
			  // null when the file holds another kind of entity.
			  IPreparedDatamodel ipd = CacheContext.CacheInstance.GetMetaEntity(filePath) as IPreparedDatamodel;
			  SetFilePath(ipd, filePath);
		     return ipd; 
		  }

		  private void SetFilePath(IPreparedMetaEntity entity, string filePath) {
		       IHasFilePath hfp = entity as IHasFilePath;
		       if (hfp != null) hfp.FilePath = filePath;
		  }

        public IPreparedLibrary GetLibrary(string fileName)
        {
			   string filePath = SearchFile(fileName, _librarySearchPaths);
		      IPreparedLibrary ipl = CacheContext.CacheInstance.GetMetaEntity(filePath) as IPreparedLibrary;
		      SetFilePath(ipl, filePath);
		  	   return ipl;
		  }
    }
}
