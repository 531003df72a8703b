/*
 * Sorts SortRecord objects by key with ExternalSort and collects them in order from the
 * RecordSorted event. RunSort also checks that the last progress number is one less than the
 * number of events. When the input reached the chunk size, it checks that the chunk folder has
 * been removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Shared.Sort;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// Marked Serializable, because the constructor refuses types that cannot be serialized.
    /// </summary>
    [Serializable]
    public class SortRecord
    {
        public int Key { get; set; }
        public string Name { get; set; }
    }

    public class Part127_SortTests
    {
        class ByKey : IComparer<SortRecord>
        {
            public int Compare(SortRecord x, SortRecord y) { return x.Key.CompareTo(y.Key); }
        }

        static List<int> RunSort(SerializationType type, int chunkSize, int sortLimit, int[] keys, string folder)
        {
            var sort = new ExternalSort<SortRecord>(new ByKey(), folder, true, type) { MaxChunkSize = chunkSize, SortLimit = sortLimit };
            var result = new List<int>();
            var progress = new List<int>();
            sort.RecordSorted += (s, e) => { result.Add(e.SortedRecord.Key); progress.Add(e.ProgressNumber); };
            foreach (int key in keys)
                sort.AddRecord(new SortRecord { Key = key, Name = "r" + key });
            sort.Sort();
            // With no events both sides are 0. Otherwise the progress numbers run from 0, so the
            // last one is the count less one.
            Assert.Equal(progress.Count == 0 ? 0 : progress.Count - 1, progress.Count == 0 ? 0 : progress[progress.Count - 1]);
            if (keys.Length >= chunkSize)
                Assert.False(Directory.Exists(sort.ChunkDirectory));
            return result;
        }

        [Theory]
        [InlineData(SerializationType.Binary)]
        [InlineData(SerializationType.Xml)]
        public void SortsRecordsThroughChunkFilesOnDisk(SerializationType type)
        {
            int[] keys = { 9, 3, 7, 1, 8, 2, 6, 0, 5, 4, 11, 10 };
            // Twelve keys with a chunk size of 3 go through four chunks in the temp folder, once
            // for each serialization type.
            List<int> sorted = RunSort(type, 3, 0, keys, Path.GetTempPath());
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, sorted);
        }

        [Fact]
        public void SmallInputSortsInMemoryAndSortLimitStopsEarly()
        {
            // Three records under a chunk size of 100 sort with no folder given.
            Assert.Equal(new[] { 1, 2, 3 }, RunSort(SerializationType.Binary, 100, 0, new[] { 3, 1, 2 }, ""));
            // SortLimit 4 stops after four records, so only the four smallest keys, 0 to 3, of the
            // seven arrive.
            Assert.Equal(new[] { 0, 1, 2, 3 }, RunSort(SerializationType.Binary, 2, 4, new[] { 9, 3, 7, 1, 8, 2, 0 }, ""));
        }

        [Fact]
        public void RejectsTypesThatCannotBeSerialized()
        {
            // The test class itself is not Serializable, so the constructor throws.
            Assert.Throws<InvalidOperationException>(() => new ExternalSort<Part127_SortTests>(Comparer<Part127_SortTests>.Default));
        }
    }
}
