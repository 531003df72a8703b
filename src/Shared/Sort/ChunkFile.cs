/*
 * Reads back one sorted chunk: a data file of serialized records, plus a length file holding one
 * Int32 byte count per record in the same order. OpenStreams must run before ReadNext, and
 * CloseStreams after. ReadNext walks both files in step from the saved ChunkPosition and
 * LengthPosition. It caches a peeked record until a consuming read takes it, and sets Exhausted
 * once the length file has no entries left.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Shared.Sort
{
    internal class ChunkFile<T>
    {
        private ISerializer Serializer { get; set; }
        public ChunkFile(int number, string directory, ISerializer serializer)
        {
            ChunkNumber = number;
            Directory = directory;
            this.Serializer = serializer;
            Exhausted = false;
        }
        private int ChunkNumber { get; set; }

        public string FileName
        {
            // Chunk number 3 maps to chunk3.bin inside Directory, and its lengths go to
            // chunk3_length.bin.
            get { return Path.Combine(Directory, string.Format("chunk{0}.bin", ChunkNumber)); }
        }

        public string LengthFileName
        {
            get { return Path.Combine(Directory, string.Format("chunk{0}_length.bin", ChunkNumber)); }
        }
             
        private string Directory { get; set; }

        public void OpenStreams()
        {
            _chunkFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            _chunkFileLengthStream = new FileStream(LengthFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public void CloseStreams()
        {
            _chunkFileStream.Close();
            _chunkFileLengthStream.Close();
        }
           	
        private T NextItem { get; set; }
        private bool _hasNextItem;
        public T ReadNext(bool peekOnly)
        {
            // Once exhausted, every call returns default(T) without touching the streams.
            if (Exhausted)
            {
                return default(T);
            }

            // A flag rather than a null check, so for value types a default record is not taken
            // as a cached peek.
            if (peekOnly && _hasNextItem)
            {
                //we've already peeked at this.
                return NextItem;
            }

            // Both streams are repositioned on every read, because a peek reads past the record
            // without saving positions; only a consuming read moves the markers forward.
            _chunkFileStream.Seek(ChunkPosition, SeekOrigin.Begin);
            _chunkFileLengthStream.Seek(LengthPosition, SeekOrigin.Begin);

            //get the length of the last item to read
            BinaryReader reader = new BinaryReader(_chunkFileLengthStream);
            // The length file drives the read. For stored lengths 120 and 95, the first read takes
            // data bytes 0 to 119 and a consuming read leaves ChunkPosition at 120 and
            // LengthPosition at 4.
            while (_chunkFileLengthStream.Position < _chunkFileLengthStream.Length)
            {
                int currentItemLength = reader.ReadInt32();
                byte[] buffer = new byte[currentItemLength];

                _chunkFileStream.Read(buffer, 0, currentItemLength);

                MemoryStream stream = new MemoryStream(buffer);
                T nextItem = (T)this.Serializer.Deserialize(stream);

                NextItem = nextItem;
                // A consuming read clears the flag, so the next peek deserializes the following
                // record instead of returning the cached one.
                _hasNextItem = peekOnly;

                if (!peekOnly)
                {
                    ChunkPosition = (int)_chunkFileStream.Position;
                    LengthPosition = (int)_chunkFileLengthStream.Position;
                    NextItem = default(T);
                }

                return nextItem;
            }

            // Reached only when no length entry remains, so a chunk becomes exhausted on the first
            // read after its last record.
            this.Exhausted = true;
            return default(T);
        }

        public bool Exhausted { get; private set; }

        public int ChunkPosition { get; set; }
        public int LengthPosition { get; set; }
        private FileStream _chunkFileStream { get; set; }
        private FileStream _chunkFileLengthStream { get; set; }
    }
}
