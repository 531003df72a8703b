/*
 * PageCache is a process-wide singleton dictionary that keeps DataTables and long indexes, keyed
 * by file name plus a lookup key, with an optional language part. The getters return null on a
 * miss, and the table adders skip null tables and empty file names. MemoryCache has only an empty
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class MemoryCache
    {
        public MemoryCache()
        {
        }
    }

    public class PageCache
    {
        /// <summary>
        /// _instance is created once by its static initializer, so every caller shares one cache
        /// for all files.
        /// </summary>
        public static PageCache Instance
        {
            get
            {
                return _instance;
            }
        }

        private PageCache()
        {
            this._pageCache = new Dictionary<string, object>();
        }

        /// <summary>
        /// One dictionary holds both DataTables and boxed long indexes; the getters use as-casts,
        /// so an entry of the other kind reads as null.
        /// </summary>
        private Dictionary<string, object> _pageCache;

        private static string GetKey(string fileName, string language, string key)
        {
            // For file "a", language "en" and key "p1" this yields "a|en:p1".
            return string.Format("{0}|{1}:{2}", fileName, language, key);
        }

        private static string GetKey(string fileName, string key)
        {
            // For file "a" and key "p1" this yields "a:p1".
            return string.Format("{0}:{1}", fileName, key);
        }

        private static string GetIndexKey(string fileName, string key)
        {
            return string.Format("{0}I{1}", fileName, key);
        }

        public DataTable GetDataTable(string fileName, string language, string key)
        {
            // A null or empty file name never finds anything, matching AddDataTable, which refuses
            // to store under one.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            string bkey = GetKey(fileName, language, key);
            if (this._pageCache.ContainsKey(bkey))
            {
                return this._pageCache[bkey] as DataTable;
            }
            else
            {
                return null;
            }

        }

        public void AddDataTable(DataTable datatable, string fileName, string language, string key)
        {
            // Dictionary.Add throws ArgumentException if the same file, language and key were
            // stored before, so callers need to check GetDataTable first. Null tables and null or
            // empty file names are ignored.
            if (datatable == null || fileName == null || fileName == String.Empty)
            {
                return;
            }

            this._pageCache.Add(GetKey(fileName, language, key), datatable);
        }

        public DataTable GetDataTable(string fileName, string key)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            string bkey = GetKey(fileName, key);
            if (this._pageCache.ContainsKey(bkey))
            {
                return this._pageCache[bkey] as DataTable;
            }
            else
            {
                return null;
            }
        }

        public void Clear()
        {
            // Removes tables and indexes for every file at once.
            this._pageCache.Clear();
        }

        public void AddDataTable(DataTable datatable, string fileName, string key)
        {
            if (datatable == null || string.IsNullOrEmpty(fileName))
            {
                return;
            }

            this._pageCache.Add(GetKey(fileName, key), datatable);
        }

        public long? GetIndex(string fileName, string key) 
        {
            // Unlike the table getters, this makes no file name check; a missing key or a non-long
            // entry gives null.
            string bkey = GetIndexKey(fileName, key);
            if (this._pageCache.ContainsKey(bkey))
            {
                return this._pageCache[bkey] as long?;
            }
            else
            {
                return null;
            }

        }

        public void AddIndex(long index, string fileName, string key)
        {
            // Boxes the index as long. Adding the same file and key twice throws, and no file name
            // check is made.
            this._pageCache.Add(GetIndexKey(fileName, key), index);
        }

        static PageCache _instance = new PageCache();
    }
}
