/*
 * Sorts more records than are held in memory at once. AddRecord buffers records, and whenever the
 * buffer reaches MaxChunkSize it sorts the buffer and writes it to numbered chunk files in a
 * per-instance temporary folder. Sort then either raises RecordSorted straight from the sorted
 * buffer, or merges the chunk files with the leftover buffer. The merge repeatedly peeks at every
 * head, emits the smallest and advances its source. ProgressCount is shared by both paths and
 * checked against SortLimit to stop early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PritaNor.Blaise.Shared.Sort
{
    public class ExternalSort<T> where T : new()
    {
        public delegate void RecordSortedEventHandler(object sender, RecordSortedEventArgs<T> e);
        public event RecordSortedEventHandler RecordSorted;

        readonly List<ChunkFile<T>> _chunkFiles = new List<ChunkFile<T>>();

        public ExternalSort(IComparer<T> comparer, string temporaryPath = "", bool autoRemoveFiles = true, SerializationType serType = SerializationType.Binary)
        {
            // The check is made whichever SerializationType is later chosen.
            if (typeof(T).IsSerializable == false)
            {
                throw new InvalidOperationException("A serializable Type is required.");
            }

            this.MaxChunkSize = 100000; //default
            this.SortLimit = 0; //default
            this.CurrentChunk = new List<T>();
            this.Comparer = comparer;

            // Each instance gets its own GUID-named folder, so sorts sharing temporaryPath write
            // separate chunk files; an empty temporaryPath switches to the system temp directory.
            ChunkDirectory = Path.Combine(temporaryPath, Guid.NewGuid().ToString());
            try
            {
                if (string.IsNullOrEmpty(temporaryPath))
                {
                    ChunkDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                }

                if (!Directory.Exists(ChunkDirectory))
                {
                    Directory.CreateDirectory(ChunkDirectory);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not create a chunkdirectory to store the sorted chunks. See inner exception for details.", ex);
            }

            this._autoRemoveFiles = autoRemoveFiles;
            this._serializer = new Serializer(serType, typeof(T));

            ProgressCount = 0;
        }

        private IComparer<T> Comparer { get; set; }
        private List<T> CurrentChunk { get; set; }
        private int ProgressCount { get; set; }
        public int TotalRecords { get; private set; }
        public string ChunkDirectory { get; set; }
        public int MaxChunkSize { get; set; }
        public int SortLimit { get; set; }

        private bool _autoRemoveFiles { get; set; }
        private ISerializer _serializer { get; set; }

 
       
        public void AddRecord(T record)
        {
            CurrentChunk.Add(record);
            TotalRecords++;

            // With the default 100000, adding 250000 records flushes at the 100000th and 200000th,
            // leaving 50000 in the buffer for Sort to merge.
            if (CurrentChunk.Count >= MaxChunkSize)
            {
                FlushCurrentChunk();
            }
        }

        private void FlushCurrentChunk()
        {
            // The chunk number is the current count of chunks, so files are numbered 0, 1, 2 in
            // creation order.
            ChunkFile<T> chunkFile = new ChunkFile<T>(_chunkFiles.Count, ChunkDirectory, _serializer);

            //sort this chunk before flushing it to disk
            CurrentChunk.Sort(Comparer);

            using (FileStream chunkStream = new FileStream(chunkFile.LengthFileName, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter lengthWriter = new BinaryWriter(chunkStream);
                using (FileStream stream = new FileStream(chunkFile.FileName, FileMode.Create, FileAccess.Write))
                {
                    int lastStreampos = 0;
                    foreach (T item in CurrentChunk)
                    {
                        _serializer.Serialize(stream, item);
                        // A record's length is the growth of the data file since the previous
                        // record. For example, file lengths 120 then 215 store 120 and 95, which
                        // ChunkFile.ReadNext uses to cut records apart.
                        int LengthofLast = (int)stream.Length - lastStreampos;
                        lengthWriter.Write(LengthofLast);
                        lastStreampos = (int)stream.Length;
                    }
                }
            }

            _chunkFiles.Add(chunkFile);
            CurrentChunk.Clear();

        }

        public void Sort()
        {
            //sort the current chunk
            CurrentChunk.Sort(Comparer);

            //hmm... we haven't actually seen a LOT of data. Let's not
            //create chunkfiles and do IO - it'd be a hell of a lot
            //faster just to iterate through the current (sorted) chunk.
            if (TotalRecords < MaxChunkSize)
            {
                foreach (T item in CurrentChunk)
                {
                    OnRecordSorted(new RecordSortedEventArgs<T>(item, ProgressCount));

                    if (SortLimitReached())
                    {
                        return;
                    }
                }

                return;
            }

            //initialize files
            _chunkFiles.ForEach(cf => cf.OpenStreams());

            // Each pass emits one record, so the loop runs once per record until every chunk is
            // exhausted and the buffer is empty, or until the limit stops it.
            while (_chunkFiles.Where(cf => cf.Exhausted == false).Any() || CurrentChunk.Count > 0)
            {
                ExternalSortSlice<T> slice = new ExternalSortSlice<T>(Comparer);
                // ToList takes a snapshot, since ReadNext can set Exhausted on a chunk during the
                // pass.
                foreach (ChunkFile<T> cf in _chunkFiles.Where(cf => cf.Exhausted == false).ToList())
                {
                    //peek at the next items
                    T item = cf.ReadNext(true);

                    // A null record, or the default(T) returned by a chunk that runs out during
                    // this pass, is skipped.
                    if (cf.Exhausted == false && item != null)
                    {
                        slice.Add(item, cf);
                    }
                }

                if (CurrentChunk.Count > 0)
                {
                    // The buffer was sorted at the start of Sort, so its first element is its
                    // smallest; a null source marks it as the in-memory entry.
                    slice.Add(CurrentChunk[0], null);
                }

                // GetFirst keeps the first of equal items, so ties go to the lower-numbered chunk
                // file and then to the buffer.
                ExternalSortSliceItem<T> sliceItem = slice.GetFirst();
                if (sliceItem != null)
                {
                    if (sliceItem.Source == null)
                    {
                        CurrentChunk.RemoveAt(0);
                    }
                    else
                        //advance the current marker of the slice.Source chunk
                        //this effectively removes sliceItem.Item from the chunk
                        //because the ReadNext method uses the current Chunk.pos
                        //as the point to read from.
                        //We only need do this though when we're dealing with a 
                        //chunk rather than the in-memory current chunk
                        sliceItem.Source.ReadNext(false);

                    OnRecordSorted(new RecordSortedEventArgs<T>(sliceItem.Item, ProgressCount));
                }

                // With SortLimit 5, five records are emitted and the loop breaks; streams are
                // still closed and files removed below.
                if (SortLimitReached())
                {
                    break;
                }
            }

            // Streams are closed first so no chunk file is held open when the folder is deleted.
            _chunkFiles.ForEach(cf => cf.CloseStreams());

            if (_autoRemoveFiles)
            {
                RemoveChunkFiles();
            }
        }

        private bool SortLimitReached()
        {
            if (SortLimit == 0) //there is no limit
            {
                return false;
            }
            else
            {
                // Checked after each emitted record, so exactly SortLimit records are raised when
                // enough exist.
                return ProgressCount >= SortLimit;
            }
        }

        private void RemoveChunkFiles()
        {
            // The recursive delete removes the GUID folder made in the constructor together with
            // every chunk and length file.
            Directory.Delete(ChunkDirectory, true);
        }

        protected virtual void OnRecordSorted(RecordSortedEventArgs<T> e)
        {
            // The event args were built from the old value, so the first record carries
            // ProgressNumber 0 while SortLimitReached sees the updated count.
            ProgressCount++;
            if (this.RecordSorted != null)
            {
                RecordSorted(this, e);
            }
        }
    }
}
