/*
 * Keeps a list of FileIndexInfo entries for each file name, compared ignoring case. It hands out
 * file indices from one counter shared across all names, so indices are unique and rise in the
 * order AddFileIndexInfo is called. FindFileIndex maps a position in a named file back to one of
 * those indices through that file's list.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class SourceFileInfoCollection
    {
        /// <summary>
        /// Starts at -1, so the first index handed out is 0.
        /// </summary>
        private int _sourceFileIndex;
        private System.Collections.Generic.Dictionary<string, FileIndexInfoCollection> _dictionary;

        public SourceFileInfoCollection()
        {
            _sourceFileIndex = -1;
            _dictionary = new System.Collections.Generic.Dictionary<string, FileIndexInfoCollection>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates and stores an empty list the first time a name is seen.
        /// </summary>
        private FileIndexInfoCollection GetFileInfoCollection(string fileName)
        {
            if (_dictionary.ContainsKey(fileName))
            {
                return _dictionary[fileName];
            }
            else
            {
                FileIndexInfoCollection collection = new FileIndexInfoCollection();
                _dictionary.Add(fileName, collection);
                return collection;
            }
        }

        /// <summary>
        /// An unknown name adds no entry here and yields -1.
        /// </summary>
        public int FindFileIndex(int line, int charPositionInLine, string fileName)
        {
            if (_dictionary.ContainsKey(fileName))
                return _dictionary[fileName].FindFileIndex(line, charPositionInLine);
            else
                return -1;
        }

        /// <summary>
        /// The new entry's Line and CharPositionInLine start at 0 for the caller to set. Entries
        /// for one file need to be added in position order, because FindFileIndex scans them in
        /// that order.
        /// </summary>
        public FileIndexInfo AddFileIndexInfo(string fileName)
        {
            FileIndexInfoCollection list = this.GetFileInfoCollection(fileName);
            _sourceFileIndex++;
            FileIndexInfo info = new FileIndexInfo(_sourceFileIndex);
            list.Add(info);
            return info;
        }
    }
}
