/*
 * Keeps a tree of named keys, each holding typed named values, in memory and converts it to and
 * from a binary file or stream through one shared 2048-byte buffer. Loading checks a ten-byte
 * signature, reads the title and a flag byte, then rebuilds the tree from flat records that each
 * carry a nesting level, a name and a kind byte; saving writes the same layout depth first. Path
 * methods such as OpenKey, CreateKey, DeleteKey and MoveKey walk backslash-separated names from
 * the root or from the current key. The Read and Write families act only on the current key's
 * values, and the encrypted kinds XOR value bytes with bytes derived from a password. Changes set
 * a dirty flag that Flush and OleFlush check before writing, while Save and OleSave write
 * regardless.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
    /// <summary>
    /// Holds the root key, a cursor key and one buffer with its pointer that reading and writing
    /// share. Because FBuffer, FBufferPointer and FBytesInBuffer belong to whichever load or save
    /// is running, two of them must never run at the same time on one instance.
    /// </summary>
    public class Register: IRegister
    {
        // file header
        byte[] RegisterHeader = {
                (byte)'B',(byte)'L',(byte)'A',(byte)'I',(byte)'S',(byte)'E',
                (byte)'R',(byte)'E',(byte)'G',(byte)'4' };

        /// <summary>
        /// Buffer size used by every stream helper. The integer and double readers and writers
        /// split a value at this boundary when it does not fit in what is left of the buffer.
        /// </summary>
        const int REGISTERBUFFERSIZE = 2048; // number of bytes in the buffer
        /// <summary>
        /// One array serves both directions: readers refill it from the stream when the pointer
        /// reaches the end, and writers flush it to the stream when it is full.
        /// </summary>
        byte[] FBuffer = new byte[REGISTERBUFFERSIZE];

        /// <summary>
        /// Top of the tree. Its name doubles as the register title that is stored in the header.
        /// The constructor gives it Level 0 and no parent, and loaded records of level 1 attach
        /// directly to it.
        /// </summary>
        TKey FRootKey;
        /// <summary>
        /// Cursor used by every value read, value write and DeleteValue, and as the starting point
        /// of relative paths. OpenKey moves it, CloseKey resets it to the root, Up moves it to the
        /// parent, and DeleteKey resets it when the key it points at is removed.
        /// </summary>
        TKey FCurrentKey;
        /// <summary>
        /// Offset in the buffer just after the header. ReadHeader and WriteHeader record it, and
        /// the constructor sets it back to 0 after any load.
        /// </summary>
        int FCompressPosition;


        #region// general private methods

        // #####################################################################
        //
        // General private methods
        //
        // #####################################################################

        bool ByteToBool(byte Value)
        {
            // Any non-zero byte counts as true, so a stored 2 reads back as true.
            return Value != 0;
        }

        /// <summary>
        /// Produces only 0 or 1. ReadInBoolean and DecryptBool decode these through ByteToBool.
        /// </summary>
        byte BoolToByte(bool Value)
        {
            if (Value)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }



        /// <summary>
        /// The title is not a separate field but the root key's name, which is why ReadHeader and
        /// WriteHeader read and write it in the header.
        /// </summary>
        string GetTitle()
        {
            return FRootKey.Name;
        }

        /// <summary>
        /// Marks the register dirty only on a real change, so assigning the current title again
        /// leaves Changed as it was.
        /// </summary>
        void SetTitle(string Value)
        {
            if (Value != FRootKey.Name)
            {
                FRootKey.Name = Value;
                FDirty = true;
            }
        }

        /// <summary>
        /// Reports the path of the current key as given by its FullName.
        /// </summary>
        string GetCurrentPath()
        {
            return FCurrentKey.FullName;
        }

        /// <summary>
        /// Updates the register flag and the root key's own flag together. Keys built later by
        /// CreateKey, OpenKey, MoveKey and loading receive FSorted through the TKey constructor.
        /// Keys that already exist below the root are not touched here.
        /// </summary>
        void SetSorted(bool Value)
        {
            if (Value != FSorted)
            {
                FSorted = Value;
                FRootKey.Sorted = Value; // value is inherited in createkey

                FDirty = true;
            }
        }

        /// <summary>
        /// Only changes the flag and marks the register dirty. The flag reaches the file as bit 1
        /// of the header flag byte on the next save.
        /// </summary>
        void SetCompressed(bool Value)
        {
            if (Value != FCompressed)
            {
                FCompressed = Value;
                FDirty = true;
            }
        }

        #endregion

        #region// private methods dealing with the stream
        // #####################################################################
        //
        // Private methods dealing with the stream
        //
        // #####################################################################

        void ReadBuffer(Stream stream)
        {
            // Stream.Read may return fewer than REGISTERBUFFERSIZE bytes near the end of the
            // stream. FBytesInBuffer records how many bytes are valid so EndOfFile can tell when
            // the parsed data runs out.
            FBytesInBuffer = stream.Read(FBuffer, 0, REGISTERBUFFERSIZE);
            FBufferPointer = 0;
        }

        /// <summary>
        /// Sends only the filled part, FBufferPointer bytes, and starts the buffer over. It runs
        /// each time a writer finds the buffer full, and once more at the end of WriteFileToStream
        /// for the last partial block.
        /// </summary>
        void WriteBuffer(Stream stream)
        {
            stream.Write(FBuffer, 0, FBufferPointer);
            FBufferPointer = 0;
        }

        /// <summary>
        /// Both halves are needed. The stream can be fully consumed while the last refill still
        /// holds unparsed records, so parsing ends only when the stream is at its end and the
        /// pointer has reached the valid byte count.
        /// </summary>
        bool EndOfFile(Stream stream)
        {
            return stream.Position == stream.Length && !(FBufferPointer < FBytesInBuffer);
        }

        /// <summary>
        /// Reads the signature, the title and the flags through the buffered readers.
        /// FBufferPointer must already equal REGISTERBUFFERSIZE so that the first ReadInByte
        /// triggers a refill.
        /// </summary>
        bool ReadHeader(Stream stream)
        {
            bool Result;
            byte Value;
            string S;

            // A stream of ten bytes or fewer is rejected outright, because it cannot hold the
            // signature followed by anything else.
            Result = stream.Length > 10;
            if (Result) {
                for (int I = 0; I < 10; I++) {
                    ReadInByte(stream, out Value);
                    // After a mismatch Result stays false, but the loop still consumes all ten
                    // bytes before the check below.
                    Result = Result && Value == RegisterHeader[I];
                }

                if (Result) {
                    ReadInString(stream, out S);
                    FRootKey.Name = S;
                    ReadInByte(stream, out Value);
                    // Bit 0 of the flag byte is the sorted flag and bit 1 is the compressed flag.
                    // For example, byte 3 sets both, and byte 2 sets only compressed.
                    FSorted = (Value & 1) == 1;
                    FCompressed = (Value & 2) == 2;
                    // At this point the pointer marks where the first data record begins within
                    // the current buffer.
                    FCompressPosition = FBufferPointer;
                }
            }
            return Result;
        }

        /// <summary>
        /// Mirror image of ReadHeader: the signature, then the root name as a length-prefixed
        /// string, then the flag byte. For example, a sorted, uncompressed register writes flag
        /// byte 1, and a compressed, unsorted one writes 2.
        /// </summary>
        void WriteHeader(Stream stream)
        {
            byte Value = 0;

            for (int i = 0; i < 10; i++)
            {
                WriteOutByte(stream, RegisterHeader[i]);
            }
            WriteOutString(stream,FRootKey.Name);
            if (FSorted)
            {
                Value = (byte)(Value | 1);
            }
            if (FCompressed)
            {
                Value = (byte)(Value | 2);
            }
            WriteOutByte(stream, Value);
            FCompressPosition = FBufferPointer;
        }

        /// <summary>
        /// Opens the file read-only with shared read access and passes it to ReadFileFromStream.
        /// Exceptions raised while parsing pass straight through to the caller.
        /// </summary>
        void ReadFile()
        {
            FileStream F;

            F = new FileStream(FFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            ReadFileFromStream(F);
            F.Close();
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, so the whole tree is
        /// rewritten each time. FileShare.None keeps other openers out while the bytes are written.
        /// </summary>
        void WriteFile()
        {
            FileStream F;

            if (FFileName != "")
            {
                F = new FileStream(FFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                WriteFileToStream(F);
                F.Close();
            }
            else
            {
                // This is reached only when FFileName is empty. Save, OleSave and Flush check the
                // name themselves before calling.
                throw new EInvalidFileName("No filename specified");
            }
        }

        /// <summary>
        /// Adds the parsed keys and values to whatever FRootKey already holds, keeping track of the
        /// key most recently read so that each record can be attached by its level. EWrongHeader is
        /// rethrown unchanged, and every other failure is wrapped as EUnableToReadFile.
        /// </summary>
        void ReadFileFromStream(Stream fileStream)
        {
            // Setting the pointer to the buffer size makes the first byte read call ReadBuffer, so
            // parsing starts from a fresh refill.
            FBufferPointer = REGISTERBUFFERSIZE;

            TKey Key;
            // Key is the attachment point: value records are added to it, and each key record
            // moves it to the newly created key.
            Key = FRootKey;
            try
            {
                if (ReadHeader(fileStream))
                {
                    if (FCompressed)
                    {
                        return;
                    }
                    // Each record is a 4-byte level, a length-prefixed name and a kind byte,
                    // followed by a payload that depends on the kind. Kind 0 has no payload.
                    while (!EndOfFile(fileStream))
                    {
                        int Level;
                        ReadInInteger(fileStream, out Level);
                        String Name;
                        ReadInString(fileStream, out Name);
                        byte Kind;
                        ReadInByte(fileStream,out Kind);
                        bool BoolValue;
                        int IntValue;
                        String StrValue;
                        byte ByteValue;
                        double DoubleValue;
                        switch (Kind)
                        {
                            // A key record climbs from the last key read until it reaches a key
                            // one level shallower, which becomes the parent. For example, after a
                            // level-3 key, a new level-2 key climbs 3 to 2 to 1 and attaches under
                            // that level-1 key.
                            case 0:
                                {
                                    TKey NewKey = new TKey(Name, FSorted);
                                    NewKey.Level = Level;
                                    while (Key.Level != (Level - 1))
                                    {
                                        Key = Key.Parent;
                                    }
                                    NewKey.Parent = Key;
                                    Key.Keys.AddObject(Name, NewKey);
                                    Key = NewKey;
                                    break;
                                }
                            // Value records attach to the key opened by the most recent key
                            // record. WriteOutKey therefore emits a key's values right after that
                            // key's own record and before any of its subkeys.
                            case 1:
                                {
                                    TBooleanValue BoolSomeValue = new TBooleanValue(Name);
                                    ReadInBoolean(fileStream, out BoolValue);
                                    BoolSomeValue.Value = BoolValue;

                                    Key.Values.AddObject(Name, BoolSomeValue);
                                    break;
                                }
                            case 2:
                                {
                                    TIntegerValue IntegerValue = new TIntegerValue(Name);
                                    ReadInInteger(fileStream, out IntValue);
                                    IntegerValue.Value = IntValue;
                                    Key.Values.AddObject(Name, IntegerValue);
                                    break;
                                }
                            case 3:
                                {
                                    TStringValue StrSomeValue = new TStringValue(Name);
                                    ReadInString(fileStream, out StrValue);
                                    StrSomeValue.Value = StrValue;
                                    Key.Values.AddObject(Name, StrSomeValue);
                                    break;
                                }
                            // Binary data is stored as a 4-byte count followed by exactly that
                            // many raw bytes. Len and the array length are set from the same
                            // count.
                            case 4:
                                {
                                    TBinaryDataValue BinarySomeDataValue = new TBinaryDataValue(Name);
                                    ReadInInteger(fileStream, out IntValue);
                                    BinarySomeDataValue.Len = IntValue;
                                    BinarySomeDataValue.Value = new byte[IntValue];
                                    for (int I = 0; I < IntValue; I++)
                                    {
                                        ReadInByte(fileStream, out ByteValue);
                                        BinarySomeDataValue.Value[I] = ByteValue;
                                    }
                                    Key.Values.AddObject(Name, BinarySomeDataValue);
                                    break;
                                }
                            case 5:
                                {
                                    TDoubleValue DoubleSomeValue = new TDoubleValue(Name);
                                    ReadInDouble(fileStream, out DoubleValue);
                                    DoubleSomeValue.Value = DoubleValue;
                                    Key.Values.AddObject(Name, DoubleSomeValue);
                                    break;
                                }
                            // Stays as the single encrypted byte. Decoding happens only when it is
                            // read with a password.
                            case 6:
                                {
                                    TEncryptedBooleanValue BoolSomeValue = new TEncryptedBooleanValue(Name);
                                    ReadInByte(fileStream, out ByteValue);
                                    BoolSomeValue.Value = ByteValue;
                                    Key.Values.AddObject(Name, BoolSomeValue);
                                    break;
                                }
                            // Encrypted integers have a fixed 4-byte payload with no length
                            // prefix. The bytes are written into the Value array the new object
                            // already holds.
                            case 7:
                                {
                                    TEncryptedIntegerValue EncryptedIntegerValue = new TEncryptedIntegerValue(Name);
                                    for (int I = 0; I < 4; I++)
                                    {
                                        ReadInByte(fileStream, out ByteValue);
                                        EncryptedIntegerValue.Value[I] = ByteValue;
                                    }
                                    Key.Values.AddObject(Name, EncryptedIntegerValue);
                                    break;
                                }
                            // Keeps the ciphertext bytes and their count. DecryptString turns them
                            // back into text only when ReadEncryptedString asks for it.
                            case 8:
                                {
                                    TEncryptedStringValue EncryptedStrValue = new TEncryptedStringValue(Name);
                                    ReadInInteger(fileStream, out IntValue);
                                    EncryptedStrValue.Len = IntValue;
                                    EncryptedStrValue.Value = new byte[IntValue];
                                    for (int I = 0; I < IntValue; I++)
                                    {
                                        ReadInByte(fileStream, out ByteValue);
                                        EncryptedStrValue.Value[I] = ByteValue;
                                    }
                                    Key.Values.AddObject(Name, EncryptedStrValue);
                                    break;
                                }
                            // Same layout as case 4: a count followed by that many bytes, kept
                            // encrypted.
                            case 9:
                                {
                                    TEncryptedBinaryDataValue EncryptedBinarySomeDataValue = new TEncryptedBinaryDataValue(Name);
                                    ReadInInteger(fileStream, out IntValue);
                                    EncryptedBinarySomeDataValue.Len = IntValue;
                                    EncryptedBinarySomeDataValue.Value = new byte[IntValue];
                                    for (int I = 0; I < IntValue; I++)
                                    {
                                        ReadInByte(fileStream, out ByteValue);
                                        EncryptedBinarySomeDataValue.Value[I] = ByteValue;
                                    }
                                    Key.Values.AddObject(Name, EncryptedBinarySomeDataValue);
                                    break;
                                }
                            // Fixed 8-byte payload, the encrypted bytes of a double, with no
                            // length prefix.
                            case 10:
                                {
                                    TEncryptedDoubleValue EncryptedDoubleValue = new TEncryptedDoubleValue(Name);
                                    for (int I = 0; I < 8; I++)
                                    {
                                        ReadInByte(fileStream, out ByteValue);
                                        EncryptedDoubleValue.Value[I] = ByteValue;
                                    }
                                    Key.Values.AddObject(Name, EncryptedDoubleValue);
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // This is reached for a signature mismatch and for streams of ten bytes or
                    // fewer.
                    throw new EWrongHeader("Not a registry file");
                }
            }
            catch (EWrongHeader)
            {
                throw;
            }
            catch
            {
                throw new EUnableToReadFile("Unable to read file");
            }
        }

        /// <summary>
        /// Resets the buffer pointer, writes the header and then the whole tree from the root into
        /// a MemoryStream, and flushes the final partial buffer. The in-memory result is copied
        /// into the target stream when FCompressed is false.
        /// </summary>
        void WriteFileToStream(Stream FileStream)
        {
            // since the format of a compressed file needs to have only one buffer,
            // we must construct this file in memory and _then_ write it to the
            // disk or any other stream.

            MemoryStream F;

            F = new MemoryStream();

            // Resets the pointer because a previous load may have left it anywhere, including at
            // the buffer end, and WriteBuffer writes exactly FBufferPointer bytes.
            FBufferPointer = 0;

            WriteHeader(F);
            WriteOutKey(F, FRootKey);
            // Without this final flush, the bytes written since the last full buffer, anything
            // under 2048 of them, would never reach F.
            WriteBuffer(F);

            if (!FCompressed)
            {
                F.WriteTo(FileStream);
            }
        }

        /// <summary>
        /// Writes every value of a key as a record carrying that key's level, then writes each
        /// subkey as a kind-0 record at the subkey's level and recurses into it, depth first. The
        /// root gets no key record: its values come first and are read back into FRootKey. When the
        /// register is sorted, both lists are sorted before they are written.
        /// </summary>
        void WriteOutKey(Stream stream, TKey Key)
        {
            int L;
            string S;
            byte B;

            if (FSorted)
            {
                ((TStringList)Key.Values).Sort();
            }

            for (int I = 0; I < Key.Values.Count; I++)
            {
                S = ((TValue)Key.Values.Objects(I)).Name;
                B = ((TValue)Key.Values.Objects(I)).Kind;
                // The level is written with every value record. The reader reads it but attaches
                // values to its current key, so the field only has to be present.
                WriteOutInteger(stream, Key.Level);
                WriteOutString(stream, S);
                WriteOutByte(stream, B);
                switch (B)
                {
                    case 1:
                        {
                            WriteOutBoolean(stream, ((TBooleanValue)Key.Values.Objects(I)).Value);
                            break;
                        }
                    case 2:
                        {
                            WriteOutInteger(stream, ((TIntegerValue)Key.Values.Objects(I)).Value);
                            break;
                        }
                    case 3:
                        {
                            WriteOutString(stream, ((TStringValue)Key.Values.Objects(I)).Value);
                            break;
                        }
                    // Len, not the array length, decides how many bytes are written, and
                    // ReadFileFromStream reads back exactly that many. The two must therefore
                    // agree.
                    case 4: 
                        {
                            L = ((TBinaryDataValue)Key.Values.Objects(I)).Len;
                            WriteOutInteger(stream, L);
                            for (int J = 0; J < L; J++)
                            {
                                WriteOutByte(stream, ((TBinaryDataValue)Key.Values.Objects(I)).Value[J]);
                            }
                            break;
                        }
                    case 5:
                        {
                            WriteOutDouble(stream, ((TDoubleValue)Key.Values.Objects(I)).Value);
                            break;
                        }
                    case 6:
                        {
                            WriteOutByte(stream, ((TEncryptedBooleanValue)Key.Values.Objects(I)).Value);
                            break;
                        }
                    // Exactly four bytes are written, matching the fixed read in case 7 of the
                    // reader.
                    case 7:
                        {
                            for (int K = 0; K < 4; K++)
                            {
                                WriteOutByte(stream, ((TEncryptedIntegerValue)Key.Values.Objects(I)).Value[K]);
                            }
                            break;
                        }
                    case 8:
                        {
                            L = ((TEncryptedStringValue)Key.Values.Objects(I)).Len;
                            WriteOutInteger(stream, L);
                            for (int K = 0; K < L; K++)
                            {
                                WriteOutByte(stream, ((TEncryptedStringValue)Key.Values.Objects(I)).Value[K]);
                            }
                            break;
                        }
                    case 9:
                        {
                            L = ((TEncryptedBinaryDataValue)Key.Values.Objects(I)).Len;
                            WriteOutInteger(stream, L);
                            for (int K = 0; K < L; K++)
                            {
                                WriteOutByte(stream, ((TEncryptedBinaryDataValue)Key.Values.Objects(I)).Value[K]);
                            }
                            break;
                        }
                    case 10:
                        {
                            for (int K = 0; K < 8; K++)
                            {
                                WriteOutByte(stream, ((TEncryptedDoubleValue)Key.Values.Objects(I)).Value[K]);
                            }
                            break;
                        }
                }
            }

            if (FSorted)
            {
                ((TStringList)Key.Keys).Sort();
            }
            // Each subkey is written as a kind-0 record at the subkey's own level. The recursive
            // call then writes that subkey's values before its own subkeys, giving the reader the
            // order it needs.
            for (int I = 0; I < Key.Keys.Count; I++)
            {
                S = ((TValue)Key.Keys.Objects(I)).Name;
                B = 0;
                WriteOutInteger(stream,((TKey)Key.Keys.Objects(I)).Level);
                WriteOutString(stream, S);
                WriteOutByte(stream, B);
                WriteOutKey(stream, (TKey)Key.Keys.Objects(I));
            }
        }

        /// <summary>
        /// Refills only when the pointer has reached the end of the buffer. The single byte is
        /// decoded through ByteToBool, so any non-zero byte counts as true.
        /// </summary>
        void ReadInBoolean(Stream stream, out bool Value)
        {
            if (FBufferPointer == REGISTERBUFFERSIZE)
            {
                ReadBuffer(stream);
            }
            Value = ByteToBool(FBuffer[FBufferPointer]);
            FBufferPointer++;
        }

        /// <summary>
        /// Flushes before storing when the buffer is full, so the write index never passes the last
        /// slot.
        /// </summary>
        void WriteOutBoolean(Stream stream, bool Value)
        {
            if (FBufferPointer == REGISTERBUFFERSIZE)
            {
                WriteBuffer(stream);
            }
            FBuffer[FBufferPointer] = BoolToByte(Value);
            FBufferPointer++;
        }

        /// <summary>
        /// Collects four bytes in stream order and overlays them on an int through Union4, so the
        /// byte order is the machine's own memory order. When fewer than five bytes remain, it
        /// takes what is left, refills, and takes the rest from the new buffer. For example, at
        /// pointer 2046, C is 2: A[0..1] come from 2046 and 2047, and A[2..3] come from positions 0
        /// and 1 after the refill.
        /// </summary>
        void ReadInInteger(Stream stream, out int Value)
        {
            byte[] A = new byte[4];
            Union4 U;

            if (FBufferPointer < (REGISTERBUFFERSIZE - 4))
            {
                for (int I = 0; I < 4; I++) {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
            } else
            {
                int C = REGISTERBUFFERSIZE - FBufferPointer;
                for (int I = 0; I < C; I++)
                {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
                ReadBuffer(stream);
                for (int I = C; I < 4; I++)
                {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
            }
            U = new Union4();
            U.Byte0 = A[0];
            U.Byte1 = A[1];
            U.Byte2 = A[2];
            U.Byte3 = A[3];
            Value = U.IntValue;
        }

        /// <summary>
        /// Splits the int into its in-memory bytes through Union4 and writes them in the order
        /// ReadInInteger rebuilds them. For example, 1 becomes 01 00 00 00 on a little-endian
        /// machine. A pointer of 2044 or more takes the split path, and at exactly 2044 all four
        /// bytes fit before the flush.
        /// </summary>
        void WriteOutInteger(Stream stream, int Value)
        {
            byte[] A = new byte[4];
            Union4 U = new Union4();

            U.IntValue = Value;
            A[0] = U.Byte0;
            A[1] = U.Byte1;
            A[2] = U.Byte2;
            A[3] = U.Byte3;
            
            if (FBufferPointer < (REGISTERBUFFERSIZE - 4))
            {
                for (int I = 0; I < 4; I++) {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
            } else
            {
                // first write a partial integer,
                // then write down a lot of stuff, and
                // then write the rest of the integer

                int C = REGISTERBUFFERSIZE - FBufferPointer;
                for (int I = 0; I < C; I++)
                {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
                WriteBuffer(stream);
                for (int I = C; I < 4; I++)
                {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
            }
        }

  
        /// <summary>
        /// Reads a 4-byte length and then that many single bytes, widening each byte to a char. A
        /// length of 0 gives an empty string. Only characters 0 to 255 survive a round trip through
        /// WriteOutString.
        /// </summary>
        void ReadInString(Stream stream, out string Value)
        {
            int Len;
            byte Ch;
            StringBuilder Buf;

            ReadInInteger(stream, out Len);
            
            Buf = new StringBuilder();
            Buf.Length = Len;
            for (int I = 0; I < Len; I++)
            {
                ReadInByte(stream, out Ch);
                Buf[I] = (char)Ch;
            }
            Value = Buf.ToString();
        }

        /// <summary>
        /// Writes the char count followed by one byte per char. The cast keeps only the low byte,
        /// so a character above 255 is stored as its low byte.
        /// </summary>
        void WriteOutString(Stream stream, string Value)
        {
            WriteOutInteger(stream, Value.Length);
            for (int I = 0; I < Value.Length; I++)
            {
                WriteOutByte(stream, (byte)Value[I]);
            }
        }


        /// <summary>
        /// Used for every byte-wise payload, such as names, strings and binary data. Each call
        /// checks separately for the end of the buffer, so long payloads cross refills without
        /// special handling.
        /// </summary>
        void ReadInByte(Stream stream, out byte Value)
        {
            if (FBufferPointer == REGISTERBUFFERSIZE)
            {
                ReadBuffer(stream);
            }
            Value = FBuffer[FBufferPointer];
            FBufferPointer++;
        }

        /// <summary>
        /// Write-side counterpart of ReadInByte, flushing the full buffer before it stores a byte.
        /// </summary>
        void WriteOutByte(Stream stream, byte Value)
        {
            if (FBufferPointer == REGISTERBUFFERSIZE)
            {
                WriteBuffer(stream);
            }
            FBuffer[FBufferPointer] = Value;
            FBufferPointer++;
        }


        /// <summary>
        /// Uses the same split-read scheme as ReadInInteger with eight bytes. The fast path applies
        /// while the pointer is below 2040, and otherwise the tail bytes, a refill and the
        /// remaining bytes are combined.
        /// </summary>
        void ReadInDouble(Stream stream, out double Value)
        {
            byte[] A = new byte[8];
            Union8 U = new Union8();

            if (FBufferPointer < (REGISTERBUFFERSIZE - 8))
            {
                for (int I = 0; I < 8; I++) {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
            } else
            {
                // first read a partial value,
                // then refill the buffer, and
                // then read in the rest of the value
                int C = REGISTERBUFFERSIZE - FBufferPointer;
                for (int I = 0; I < C; I++)
                {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
                ReadBuffer(stream);
                for (int I = C; I < 8; I++)
                {
                    A[I] = FBuffer[FBufferPointer];
                    FBufferPointer++;
                }
            }

            U.Byte0 = A[0];
            U.Byte1 = A[1];
            U.Byte2 = A[2];
            U.Byte3 = A[3];
            U.Byte4 = A[4];
            U.Byte5 = A[5];
            U.Byte6 = A[6];
            U.Byte7 = A[7];
            Value = U.DoubleValue;
        }

        /// <summary>
        /// Writes the double's eight in-memory bytes in the same order ReadInDouble reassembles
        /// them, splitting around a flush when fewer than nine bytes of space remain.
        /// </summary>
        void WriteOutDouble(Stream stream, double Value)
        {
            byte[] A = new byte[8];
            Union8 U = new Union8();

            U.DoubleValue = Value;
            A[0] = U.Byte0;
            A[1] = U.Byte1;
            A[2] = U.Byte2;
            A[3] = U.Byte3;
            A[4] = U.Byte4;
            A[5] = U.Byte5;
            A[6] = U.Byte6;
            A[7] = U.Byte7;

            if (FBufferPointer < (REGISTERBUFFERSIZE - 8))
            {
                for (int I = 0; I < 8; I++) {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
            } else
            {
                // first write a partial value,
                // then write down the buffer, and
                // then write the rest of the value

                int C = REGISTERBUFFERSIZE - FBufferPointer;
                for (int I = 0; I < C; I++)
                {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
                WriteBuffer(stream);
                for (int I = C; I < 8; I++)
                {
                    FBuffer[FBufferPointer] = A[I];
                    FBufferPointer++;
                }
            }
        }

        /// <summary>
        /// Overlays four byte fields on one int at offset 0. Writing either view and reading the
        /// other converts between an int and its bytes in memory order. The stream helpers and the
        /// integer cipher use it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        struct Union4
        {
            [FieldOffset(0)]public byte Byte0;
            [FieldOffset(1)]public byte Byte1;
            [FieldOffset(2)]public byte Byte2;
            [FieldOffset(3)]public byte Byte3;
            [FieldOffset(0)]public int IntValue;
        }

        /// <summary>
        /// Eight-byte counterpart of Union4 for doubles, used by the double stream helpers and by
        /// EncryptDouble and DecryptDouble.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        struct Union8
        {
            [FieldOffset(0)]public byte Byte0;
            [FieldOffset(1)]public byte Byte1;
            [FieldOffset(2)]public byte Byte2;
            [FieldOffset(3)]public byte Byte3;
            [FieldOffset(4)]public byte Byte4;
            [FieldOffset(5)]public byte Byte5;
            [FieldOffset(6)]public byte Byte6;
            [FieldOffset(7)]public byte Byte7;
            [FieldOffset(0)]public double DoubleValue;
        }

        #endregion

        #region // exporting & importing methods

        // #####################################################################
        //
        // Exporting & importing methods
        //
        // #####################################################################

        private bool ExportBool(TextWriter F, TBooleanValue Value)
        {
            return true;
        }

        private bool ExportInteger(TextWriter F, TIntegerValue Value)
        {
            return true;
        }

        private bool ExportString(TextWriter F, TStringValue Value)
        {
            return true;
        }

        private bool ExportBinaryData(TextWriter F, TBinaryDataValue Value)
        {
            return true;
        }

        private bool ExportDouble(TextWriter F, TDoubleValue Value)
        {
            return true;
        }

        private bool ExportEncryptedBool(TextWriter F, TEncryptedBooleanValue Value)
        {
            return true;
        }

        private bool ExportEncryptedInteger(TextWriter F, TEncryptedIntegerValue Value)
        {
            return true;
        }

        private bool ExportEncryptedString(TextWriter F, TEncryptedStringValue Value)
        {
            return true;
        }

        private bool ExportEncryptedBinaryData(TextWriter F, TEncryptedBinaryDataValue Value)
        {
            return true;
        }

        private bool ExportEncryptedDouble(TextWriter F, TEncryptedDoubleValue Value)
        {
            return true;
        }

        private bool ExportKey(TextWriter F, TKey Key)
        {
            return true;
        }

        string BoolToString(TBooleanValue Value)
        {
            return "";
        }

        string IntegerToString(TIntegerValue Value)
        {
            return "";
        }

        string StringToString(TStringValue Value)
        {
            return "";
        }

        string BinaryDataToString(TBinaryDataValue Value)
        {
            return "";
        }

        string DoubleToString(TDoubleValue Value)
        {
            return "";
        }

        string EncryptedBoolToString(TEncryptedBooleanValue Value)
        {
            return "";
        }

        string EncryptedIntegerToString(TEncryptedIntegerValue Value)
        {
            return "";
        }

        string EncryptedStringToString(TEncryptedStringValue Value)
        {
            return "";
        }

        string EncryptedBinaryDataToString(TEncryptedBinaryDataValue Value)
        {
            return "";
        }

        string EncryptedDoubleToString(TEncryptedDoubleValue Value)
        {
            return "";
        }

        string KeyToString(TKey Key)
        {
            return "";
        }

        string KeyToStringEx(TKey Key, string Path)
        {
            return "";
        }

        string ValueToString(string Value)
        {
            return "";
        }

        bool StringToKey(string ClipBoardText, ref int ClipBoardIndex, TKey Key, string Path)
        {
            return true;
        }

        string ConvertQuotes(string S)
        {
            return S;
        }

        #endregion
      
        #region // stream versions
        
        // #####################################################################
        //
        // Stream versions
        //
        // #####################################################################

        public void LoadFromStream(Stream stream)
        {
            // Parses into the current tree like a file load, but wraps every failure, a wrong
            // header included, as EUnableToReadStream. The dirty flag is left as it was.
            try
            {
                ReadFileFromStream(stream);
            }
            catch {
                throw new EUnableToReadStream("Unable to read stream");
            }
        }

        /// <summary>
        /// Produces the same bytes a file save would. Unlike Save it does not clear the dirty flag,
        /// so a later Flush still writes the file.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            // Every failure is wrapped as EUnableToWriteStream, whatever its cause.
            try
            {
                WriteFileToStream(stream);
            }
            catch
            {
                throw new EUnableToWriteStream("Unable to write stream");
            }
        }
        #endregion

        #region // save files

        // #####################################################################
        //
        // Save files
        //
        // #####################################################################

        public void Save()
        {
            // Writes whether or not anything changed, and clears the dirty flag only after
            // WriteFile returns. The catch wraps everything, including the EEmptyFileName raised
            // for an empty name, so callers always receive EUnableToWriteFile.
            try
            {
                if (FFileName != "")
                {
                    WriteFile();
                    FDirty = false;
                }
                else
                {
                    throw new EEmptyFileName("Filename cannot be empty");
                }
            }
            catch
            {
                throw new EUnableToWriteFile("Unable to write file");
            }
        }

        #endregion

        #region // Blaise dbase specific

        // #####################################################################
        //
        // Blaise dbase specific
        //
        // #####################################################################

        private void WriteValue(TValue Value)
        {
        }

        private bool ReadKeys(TextWriter F)
        {
            return true;
        }

        #endregion

        #region // write methods

        // #####################################################################
        //
        // Write methods
        //
        // #####################################################################

        void StoreBool(TBooleanValue Value)
        {
            // Three outcomes follow. If a boolean with this name exists, it is updated in place
            // and the register is marked dirty only when the value differs. If a value of another
            // kind has the name, it is deleted and the new object is added. If the name is
            // missing, the new object is added. B records whether the passed object must be
            // inserted.
            bool b = false;
            int i = FCurrentKey.Values.IndexOf(Value.Name);
            if (i != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(i)).Kind == 1)
                {
                    TBooleanValue V = (TBooleanValue)FCurrentKey.Values.Objects(i);
                    if (V.Value != Value.Value)
                    {
                        V.Value = Value.Value;
                        FDirty = true;
                    }
                }
                else
                {
                    // DeleteValue also marks the register dirty, so replacing a value of another
                    // kind always counts as a change.
                    DeleteValue(Value.Name);
                    b = true;
                }
            }
            else
            {
                b = true;
            }
            if (b)
            {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            }
            else
            {
                Value = null;
            }
        }

        /// <summary>
        /// Follows StoreBool for kind 2: an existing integer is patched in place, and a same-named
        /// value of any other kind is replaced by the new object.
        /// </summary>
        void StoreInteger(TIntegerValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 2) {
                    TIntegerValue V = (TIntegerValue)FCurrentKey.Values.Objects(I);
                    if (V.Value != Value.Value)
                    {
                        V.Value = Value.Value;
                        FDirty = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Follows StoreBool for kind 3. The comparison is ordinal string equality, so a change
        /// that affects only letter case still counts as a change.
        /// </summary>
        void StoreString(TStringValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 3) {
                  TStringValue V = (TStringValue)FCurrentKey.Values.Objects(I);
                    if (V.Value != Value.Value)
                    {
                        V.Value = Value.Value;
                        FDirty = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Unlike the scalar stores, a differing existing value is not patched. The old entry is
        /// deleted and the new object, with its own array, is added. Equality needs the same Len
        /// and the same bytes; for example, lengths 3 and 4 differ without any byte being compared.
        /// </summary>
        void StoreBinaryData(TBinaryDataValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 4)
                {
                    bool Same = true;
                    TBinaryDataValue V = (TBinaryDataValue)FCurrentKey.Values.Objects(I);
                    if (V.Len != Value.Len)
                    {
                        Same = false;
                    }
                    else {
                        // Same is part of the loop condition, so the scan stops at the first
                        // differing byte.
                        for (int J = 0; Same && J < Value.Len; J++)
                        {
                            Same = V.Value[J] == Value.Value[J];
                        }
                    }
                    if (!Same)
                    {
                        DeleteValue(Value.Name);
                        B = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Follows StoreBool for kind 5. Because the comparison uses !=, writing NaN over a stored
        /// NaN counts as a change and marks the register dirty.
        /// </summary>
        void StoreDouble(TDoubleValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 5)
                {
                    TDoubleValue V = (TDoubleValue)FCurrentKey.Values.Objects(I);
                    if (V.Value != Value.Value)
                    {
                        V.Value = Value.Value;
                        FDirty = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Compares the stored cipher byte, not the plain value. The same boolean written with a
        /// password of different parity therefore counts as a change.
        /// </summary>
        void StoreEncryptedBool(TEncryptedBooleanValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 6)
                {
                    TEncryptedBooleanValue V = (TEncryptedBooleanValue)FCurrentKey.Values.Objects(I);
                    if (V.Value != Value.Value)
                    {
                        V.Value = Value.Value;
                        FDirty = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// All four cipher bytes must match for the existing entry to be kept. Otherwise it is
        /// replaced by the new object, as with binary data.
        /// </summary>
        void StoreEncryptedInteger(TEncryptedIntegerValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 7)
                {
                    bool Same = true;
                    TEncryptedIntegerValue V = (TEncryptedIntegerValue)FCurrentKey.Values.Objects(I);
                    for (int
                        J = 0; Same && J < 4; J++)
                    {
                        Same = V.Value[J] == Value.Value[J];
                    }
                    if (!Same)
                    {
                        DeleteValue(Value.Name);
                        B = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Compares ciphertext: the length first, then bytes up to the first mismatch. Equal text
        /// under a different password usually differs and replaces the entry.
        /// </summary>
        void StoreEncryptedString(TEncryptedStringValue Value) {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 8)
                {
                    bool Same = true;
                    TEncryptedStringValue V = (TEncryptedStringValue)FCurrentKey.Values.Objects(I);
                    if (V.Len != Value.Len)
                    {
                        Same = false;
                    }
                    else {
                        for (int
                            J = 0; Same && J < Value.Len; J++)
                        {
                            Same = V.Value[J] == Value.Value[J];
                        }
                    }
                    if (!Same)
                    {
                        DeleteValue(Value.Name);
                        B = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Same length-then-bytes comparison as StoreBinaryData, applied to the encrypted bytes of
        /// kind 9.
        /// </summary>
        void StoreEncryptedBinaryData(TEncryptedBinaryDataValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 9)
                {
                    bool Same = true;
                    TEncryptedBinaryDataValue V = (TEncryptedBinaryDataValue)FCurrentKey.Values.Objects(I);
                    if (V.Len != Value.Len)
                    {
                        Same = false;
                    }
                    else {
                        for (int
                            J = 0; Same && J < Value.Len; J++)
                        {
                            Same = V.Value[J] == Value.Value[J];
                        }
                    }
                    if (!Same)
                    {
                        DeleteValue(Value.Name);
                        B = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Compares the eight cipher bytes of kind 10 and replaces the entry on any difference.
        /// </summary>
        void StoreEncryptedDouble(TEncryptedDoubleValue Value)
        {
            bool B = false;
            int I = FCurrentKey.Values.IndexOf(Value.Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 10)
                {
                    bool Same = true;
                    TEncryptedDoubleValue V = (TEncryptedDoubleValue)FCurrentKey.Values.Objects(I);
                    for (int
                        J = 0; Same && J < 8; J++)
                    {
                        Same = V.Value[J] == Value.Value[J];
                    }
                    if (!Same)
                    {
                        DeleteValue(Value.Name);
                        B = true;
                    }
                }
                else {
                    DeleteValue(Value.Name);
                    B = true;
                }
            } else {
                B = true;
            }
            if (B) {
                FCurrentKey.Values.AddObject(Value.Name,Value);
                FDirty = true;
            } else {
                Value = null;
            }
        }

        /// <summary>
        /// Sets the given level on the key and the next deeper levels down its whole subtree.
        /// MoveKey needs this because each saved record carries an absolute depth. For example,
        /// moving a key under a depth-2 key renumbers it to 3 and its children to 4.
        /// </summary>
        void SetLevel(TKey Key, int Level)
        {
            Key.Level = Level;
            for (int i = 0; i < Key.Keys.Count; i++)
            {
                SetLevel((TKey)Key.Keys.Objects(i), Level + 1);
            }
        }

        #endregion

        #region // constructors&destructors

        // #####################################################################
        //
        // Constructors & destructors
        //
        // #####################################################################

        public Register(String FileName)
        {
            // Starts from an empty root named Root at level 0, sorted and uncompressed, with the
            // cursor on the root. The file is loaded only if the name is non-empty and the file
            // exists, in which case the header may replace the title and flags. Otherwise the
            // register starts dirty, so the first Flush creates the file.
            try
            {
                // default settings
                FSorted = true;
                FCompressed = false;
                // don't use title, but the default

                FRootKey = new TKey("Root", FSorted);
                FRootKey.Parent = null;
                FRootKey.Level = 0;

                FCurrentKey = FRootKey;
                FFileName = FileName;
                if ((FileName != "") && File.Exists(FFileName))
                {
                    ReadFile();
                    FDirty = false;
                }
                else
                {
                    FDirty = true;
                }
                // Set after any load, so the offset ReadHeader recorded is not kept once
                // construction ends.
                FCompressPosition = 0;
            }
            catch (EWrongHeader) {
                throw;
            }
            catch {
                throw new EUnableToReadFile("Unable to read file");
            }
        }

        #endregion

        #region // public methods

        // #####################################################################
        //
        // Public methods
        //
        // #####################################################################

        public void OleSave()
        {
            // Behaves like Save: the file is written unconditionally, the dirty flag is cleared
            // only on success, and every failure is wrapped as EUnableToWriteFile.
            try
            {
                if (FFileName != "")
                {
                    WriteFile();
                    FDirty = false;
                }
                else
                {
                    throw new EEmptyFileName("Filename cannot be empty");
                }
            }
            catch
            {
                throw new EUnableToWriteFile("Unable to write file");
            }
        }

        /// <summary>
        /// Drops the current tree and builds an empty sorted, uncompressed root before checking
        /// anything, so even a failed open leaves a fresh empty register pointing at the new name.
        /// An empty name throws EEmptyFileName and a missing file throws EInvalidFileName, neither
        /// wrapped. Read failures, a wrong header included, become EUnableToReadFile.
        /// </summary>
        public void OleOpen(string FileName)
        {
            FFileName = FileName;  // assume fail...
            FRootKey = null;       // let anything depending on root fail if
                                   // there is no new filename

            // default settings
            FSorted = true;
            FCompressed = false;
            // don't use title, but the default

            FRootKey = new TKey("Root", FSorted);
            FRootKey.Parent = null;

            FCurrentKey = FRootKey;
            FFileName = FileName;

            if (FileName != "")
            {
                if (File.Exists(FileName))
                {
                    try
                    {
                        ReadFile();
                        FDirty = false;
                    }
                    catch
                    {
                        throw new EUnableToReadFile("Unable to read file");
                    }
                }
                else
                {
                    throw new EInvalidFileName("Invalid file name");
                }
            }
            else
            {
                throw new EEmptyFileName("Empty file name");
            }
        }

        /// <summary>
        /// Only clears the flag. The tree keeps its edits, so a later Flush skips writing them,
        /// while Save still writes them.
        /// </summary>
        public void CancelChanges()
        {
            FDirty = false;
        }

        /// <summary>
        /// Moves the cursor back to the root. Nothing is written to the file.
        /// </summary>
        public void CloseKey()
        {
            FCurrentKey = FRootKey;
        }
 
        /// <summary>
        /// Walks the path segment by segment from the root, when the path starts with a backslash,
        /// or else from the current key, creating each missing segment. The cursor never moves. For
        /// example, with the cursor on A, the path B\C creates A\B and A\B\C if needed and returns
        /// true whether or not they existed.
        /// </summary>
        public bool CreateKey(string Key)
        {
            bool B;
            string S;
            TKey Current;
            int J;

            // Rejects an empty path, a lone backslash and any two backslashes in a row, which
            // would produce an empty segment name. All three return false with nothing created.
            B = Key != "" && Key != "\\" && Key.Contains("\\\\") == false;
            if (B)
            {
                if (Key.StartsWith("\\"))
                {
                    // remove leading backslash since root is current
                    Current = FRootKey;
                    Key = Key.Substring(1);
                }
                else
                {
                    Current = FCurrentKey;
                }
                // A trailing separator is added so that every segment, the last one included, ends
                // at a backslash the IndexOf loop can find.
                if (!(Key.EndsWith("\\")))
                {
                    Key = Key + "\\";
                }
                int I = Key.IndexOf("\\");
                while (!(I == -1))
                {
                    S = Key.Substring(0, I);
                    Key = Key.Substring(I + 1);
                    I = Key.IndexOf("\\");
                    J = Current.Keys.IndexOf(S);

                    // create if it does not exist
                    if (J == -1)
                    {
                        // A new key gets its parent, a level one deeper than the parent, and the
                        // register's current sort flag. The register is marked dirty only when
                        // something is actually created.
                        TKey NewKey = new TKey(S, FSorted);
                        NewKey.Parent = Current;
                        NewKey.Level = Current.Level + 1;
                        Current.Keys.AddObject(S, NewKey);
                        Current = NewKey; 
                        FDirty = true;
                    }
                    else {
                        Current = (TKey)Current.Keys.Objects(J);
                    }
                }
            }
            return B;
        }

        /// <summary>
        /// Resolves the path without creating anything and returns false if any segment is missing.
        /// Removing a key also removes its whole subtree from the tree. If the cursor was on the
        /// removed key, it moves to the root.
        /// </summary>
        public bool DeleteKey(string Key)
        {
            bool B;
            TKey Current;

            // A lone backslash passes this check on purpose. After stripping it leaves an empty
            // key, which reaches the EInvalidOperation below instead of a false return.
            B = Key != "" && !(Key.Contains("\\\\"));
            if (B)
            {
                if (Key.StartsWith("\\"))
                {
                    // remove leading backslash since root is current
                    Current = FRootKey;
                    Key = Key.Substring(1);
                    B = Key != "";
                }
                else
                {
                    Current = FCurrentKey;
                }

                if (B)
                {
                    if (Key != "" && !(Key.EndsWith("\\")))
                    {
                        Key = Key + "\\";
                    }
                    int I = Key.IndexOf("\\");
                    int J;
                    string S;
                    while (!(I == -1) && B)
                    {
                        S = Key.Substring(0, I);
                        Key = Key.Substring(I + 1);
                        I = Key.IndexOf("\\");
                        J = Current.Keys.IndexOf(S);
                        B = !(J == -1);
                        if (B)
                        {
                            Current = (TKey)Current.Keys.Objects(J);
                        }
                    }
                    if (B)
                    {
                        if (Current == FCurrentKey)
                        {
                            FCurrentKey = FRootKey;
                        }
                        // The removal goes through the parent's list, looking the name up again
                        // there.
                        Current.Parent.Keys.Delete(Current.Parent.Keys.IndexOf(Current.Name));
                        Current = null;
                        FDirty = true;
                    }
                }
                else {
                    throw new EInvalidOperation("DeleteKey: Cannot delete the root key");
                }
            }
            return B;
        }

        /// <summary>
        /// Detaches the key at OldKey and reattaches it, with its subtree, under the last segment
        /// name of NewKey. Intermediate keys are created as needed, and an existing key at the
        /// destination is replaced. Each path is relative to the cursor unless it starts with a
        /// backslash. For example, moving \A\B to \C\D removes B from A, creates C if needed and
        /// stores the moved key as C\D.
        /// </summary>
        public bool MoveKey(string OldKey, string NewKey)
        {
            bool B;
            TKey Current;
            string S;

            // Both paths must be non-empty, must not be a lone backslash and must not contain two
            // backslashes in a row. Any failure returns false before anything changes.
            B = OldKey != "" && OldKey != "\\" && !OldKey.Contains("\\\\") &&
                NewKey != "" && NewKey != "\\" && !NewKey.Contains("\\\\");
            if (B)
            {
                if (OldKey.StartsWith("\\"))
                {
                    // remove leading backslash since root is current
                    Current = FRootKey;
                    OldKey = OldKey.Substring(1);
                    B = OldKey != "";
                }
                else
                {
                    Current = FCurrentKey;
                }

                if (B)
                {
                    S = "";
                    if (!OldKey.EndsWith("\\"))
                    {
                        OldKey = OldKey + "\\";
                    }
                    int I = OldKey.IndexOf("\\");
                    while (!(I == -1) && B)
                    {
                        S = OldKey.Substring(0, I);
                        OldKey = OldKey.Substring(I + 1);
                        I = OldKey.IndexOf("\\");
                        int J = Current.Keys.IndexOf(S);
                        B = !(J == -1);
                        if (B)
                        {
                            Current = (TKey)Current.Keys.Objects(J);
                        }
                    }
                    if (B)
                    {
                        // remove the key from the source
                        Current.Parent.Keys.Delete(Current.Parent.Keys.IndexOf(S));

                        FDirty = true;
                        // this can modify current (e.g. when the new key is below
                        //  the current key), so we must wait for it with looking for
                        //  the parent key until the delete statement has done its job
                        // take the last key as the new name
                        TKey NextKey;
                        if (NewKey.StartsWith("\\"))
                        {
                            // remove leading backslash since root is current
                            NextKey = FRootKey;
                            NewKey = NewKey.Substring(1);
                        }
                        else
                        {
                            NextKey = FCurrentKey;
                        }
                        if (!(NewKey.EndsWith("\\")))
                        {
                            NewKey = NewKey + "\\";
                        }
                        I = NewKey.IndexOf("\\");
                        while (!(I == -1))
                        {
                            S = NewKey.Substring(0, I);
                            NewKey = NewKey.Substring(I + 1);
                            I = NewKey.IndexOf("\\");
                            int J = NextKey.Keys.IndexOf(S);
                            // create if it does not exist
                            if (I == -1)
                            {
                                // At the final segment, a key already stored under that name is
                                // removed first, so the moved key takes its place together with
                                // its subtree.
                                if (J != -1)
                                {
                                    NextKey.Keys.Delete(J);
                                }
                                // can move the whole key
                                Current.Parent = NextKey;
                                // Renumbers the moved subtree starting one level below its new
                                // parent, so the saved records nest correctly.
                                SetLevel(Current, NextKey.Level + 1);
                                // Renaming to the final segment lets a move within the same parent
                                // act as a rename.
                                Current.Name = S;
                                NextKey.Keys.AddObject(S, Current);
                            }
                            else if (J == -1)
                            {
                                // create and continue
                                TKey NK = new TKey(S, FSorted);
                                NK.Parent = NextKey;
                                NK.Level = NextKey.Level + 1;
                                NextKey.Keys.AddObject(S, NK);
                                NextKey = NK;
                            }
                            else
                            {
                                NextKey = (TKey)NextKey.Keys.Objects(J);
                            }
                        }
                    }
                }
            }
            return B;
        }

        /// <summary>
        /// Removes a value of any kind from the current key only, and returns false when the name
        /// is absent. The Store methods call it as well, to clear a same-named value of another
        /// kind before adding the new one.
        /// </summary>
        public bool DeleteValue(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            bool B = !(I == -1);
            if (B)
            {
                FCurrentKey.Values.Delete(I);
                FDirty = true;
            }
            return B;
        }

        /// <summary>
        /// Casts the stored kind byte straight to the enum, so the result matches by number.
        /// brdUnknown is returned only when the name is missing.
        /// </summary>
        public TBlaiseRegisterDataType GetDataType(string Name)
        {
            TBlaiseRegisterDataType LResult = TBlaiseRegisterDataType.brdUnknown;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                LResult = (TBlaiseRegisterDataType)(((TValue)FCurrentKey.Values.Objects(I)).Kind);
            }
            return LResult;
        }

        /// <summary>
        /// Writes only when dirty. With no pending changes it does nothing, even without a file
        /// name. When dirty with an empty name, the EEmptyFileName is caught and rethrown as
        /// EUnableToWriteFile.
        /// </summary>
        public void Flush()
        {
            try
            {
                if (FDirty)
                {
                    if (FFileName != "")
                    {
                        WriteFile();
                        FDirty = false;
                    }
                    else
                    {
                        throw new EEmptyFileName("Filename cannot be empty");
                    }
                }
            }
            catch
            {
                throw new EUnableToWriteFile("Unable to write file");
            }
        }

        /// <summary>
        /// Like Flush, except that a dirty register with an empty file name is left dirty without
        /// raising.
        /// </summary>
        public void OleFlush()
        {
            try
            {
                if (FDirty && FFileName != "")
                {
                    WriteFile();
                    FDirty = false;
                }
            }
            catch
            {
                throw new EUnableToWriteFile("Unable to write file");
            }
        }

        /// <summary>
        /// Clears the target list first, then copies the names of the current key's direct subkeys
        /// in their stored order. Deeper levels are not included.
        /// </summary>
        public void GetKeyNames(TStrings Strings)
        {
            Strings.Clear();
            for (int i = 0; i < FCurrentKey.Keys.Count; i++)
            {
                Strings.Add(FCurrentKey.Keys[i]);
            }
        }

        /// <summary>
        /// Implemented overload method
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetKeyNames()
        {
            // Fills a TStringList through the TStrings overload and copies its items into a new
            // List<string>. The result is a snapshot that later key changes do not alter.
            var data = new PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry.TStringList();
            GetKeyNames(data);

            var keys = from key in data.Cast<Object>()
                       select key.ToString();

            return keys.ToList();
        }

        /// <summary>
        /// Implemented overload method
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public IEnumerable<string> GetKeyNames(String path)
        {
            // The cursor ends on the root whatever it was before the call, because CloseKey resets
            // it there. When the path does not resolve, OpenKey leaves the cursor unmoved, so the
            // names listed are those of the key current at the call.
            OpenKey(path, false);
            IEnumerable<String> subkeys = GetKeyNames();
            CloseKey();
            return subkeys;
        }

        /// <summary>
        /// Clears the target and copies the current key's value names in stored order, whatever
        /// their kinds.
        /// </summary>
        public void GetValueNames(TStrings Strings)
        {
            Strings.Clear();
            for (int i = 0; i < FCurrentKey.Values.Count; i++)
            {
                Strings.Add(FCurrentKey.Values[i]);
            }
        }

        /// <summary>
        /// Only the current key's direct children count.
        /// </summary>
        public bool HasSubKeys()
        {
            return FCurrentKey.Keys.Count > 0;
        }

        /// <summary>
        /// Walks the path exactly as DeleteKey does but changes nothing. An empty path, a lone
        /// backslash, two backslashes in a row or any missing segment all give false.
        /// </summary>
        public bool KeyExists(string Key)
        {
            bool B;
            string S;
            TKey Current;

            B = Key != "" && Key.Contains("\\\\") == false;
            if (B)
            {
                if (Key.StartsWith("\\"))
                {
                    // remove leading backslash since root is current
                    Current = FRootKey;
                    Key = Key.Substring(1);
                    B = Key != "";
                }
                else
                {
                    Current = FCurrentKey;
                }

                if (B)
                {
                    if (!Key.EndsWith("\\"))
                    {
                        Key = Key + "\\";
                    }
                    int I = Key.IndexOf("\\");
                    while (!(I == -1) && B)
                    {
                        S = Key.Substring(0, I);
                        Key = Key.Substring(I + 1);
                        I = Key.IndexOf("\\");
                        int J = Current.Keys.IndexOf(S);
                        B = !(J == -1);
                        if (B)
                        {
                            Current = (TKey)Current.Keys.Objects(J);
                        }
                    }
                }
            }
            return B;
        }

        /// <summary>
        /// Moves the cursor only when the whole path resolves, creating missing segments if
        /// CanCreate is true. A lone backslash leaves an empty key after stripping, so the loop is
        /// skipped and the cursor moves to the root with true. For example, OpenKey of X\Y with X
        /// missing and CanCreate false returns false and leaves the cursor in place.
        /// </summary>
        public bool OpenKey(string Key, bool CanCreate)
        {
            bool B;
            TKey Current;
            string S;

            B = Key != "" && Key.Contains("\\\\") == false;
            if (B)
            {
                if (Key.StartsWith("\\"))
                {
                    // remove leading backslash since root is current
                    Current = FRootKey;
                    Key = Key.Substring(1);
                }
                else
                {
                    Current = FCurrentKey;
                }

                if (Key != "" && !(Key.EndsWith("\\")))
                {
                    Key = Key + "\\";
                }
                int I = Key.IndexOf("\\");
                while (!(I == -1) && B)
                {
                    S = Key.Substring(0, I);
                    Key = Key.Substring(I + 1);
                    I = Key.IndexOf("\\");
                    int J = Current.Keys.IndexOf(S);

                    // something went wrong if this is the first key
                    //   and CanCreate=False.

                    // create the key if it does not exist

                    if (J == -1)
                    {
                        if (CanCreate)
                        {
                            TKey NewKey = new TKey(S, FSorted);
                            NewKey.Parent = Current;
                            NewKey.Level = Current.Level + 1;
                            Current.Keys.AddObject(S, NewKey);
                            Current = NewKey;
                            FDirty = true;
                        }
                        else
                        {
                            B = false;
                        }
                    } else {
                        Current = (TKey)Current.Keys.Objects(J);
                    }
                }
                if (B)
                {
                    FCurrentKey = Current;
                }
            }
            return B;
        }

        /// <summary>
        /// Strict reader: a missing name raises EInvalidValue, and a value of another kind raises
        /// EInvalidType. The Ex variant returns false in both cases, and the Def variant
        /// substitutes the default.
        /// </summary>
        public bool ReadBool(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            bool Result = false;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 1)
                {
                    Result = ((TBooleanValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    throw new EInvalidType(string.Format("ReadBool: {0} is not a boolean", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadBool: {0} is not a value", Name));
            }
            return Result;
        }

        /// <summary>
        /// Value is set to false before the lookup, so the out parameter has a defined value on
        /// every failing path.
        /// </summary>
        public bool ReadBoolEx(string Name, out bool Value)
        {
            bool Result = true;
            Value = false;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 1)
                {
                    Value = ((TBooleanValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// The default is used both for a missing name and for a value of another kind.
        /// </summary>
        public bool ReadBoolDef(string Name, bool Default)
        {
            bool Value;
            if (!ReadBoolEx(Name, out Value))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Strict reader for kind 2 only. No conversion is tried, so a stored double read as an
        /// integer raises EInvalidType.
        /// </summary>
        public int ReadInteger(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            int Result = 0;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 2)
                {
                    Result = ((TIntegerValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    throw new EInvalidType(string.Format("ReadInteger: {0} is not an integer", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadInteger: {0} is not a value", Name));
            }
            return Result;
        }

        /// <summary>
        /// Value is 0 on either failure, and the boolean result tells the caller whether it is
        /// real.
        /// </summary>
        public bool ReadIntegerEx(string Name, out int Value)
        {
            bool Result = true;
            Value = 0;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 2)
                {
                    Value = ((TIntegerValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public int ReadIntegerDef(string Name, int Default)
        {
            int Value;
            if (!ReadIntegerEx(Name, out Value))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Strict reader for kind 3. An encrypted string, kind 8, under the same name raises
        /// EInvalidType rather than being decrypted.
        /// </summary>
        public string ReadString(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            string Result = "";
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 3)
                {
                    Result = ((TStringValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    throw new EInvalidType(string.Format("ReadString: {0} is not a string", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadString: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadStringEx(string Name, out string Value)
        {
            bool Result = true;
            Value = "";
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 3)
                {
                    Value = ((TStringValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public string ReadStringDef(string Name, string Default)
        {
            string Value;
            if (!ReadStringEx(Name, out Value))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Copies at most BufSize bytes into the caller's buffer and returns the count. A missing
        /// name or a wrong kind returns 0 without raising, unlike the strict readers. For example,
        /// a 10-byte value with BufSize 4 fills Buffer[0..3] and returns 4. Buffer must hold at
        /// least that many bytes.
        /// </summary>
        public int ReadBinaryData(string Name, ref byte[] Buffer, int BufSize)
        {
            int Len;
            int I = FCurrentKey.Values.IndexOf(Name);
            Len = 0;
            if ((I != -1) && (((TValue)FCurrentKey.Values.Objects(I)).Kind == 4))
            {
                int Size = Math.Min(BufSize, ((TBinaryDataValue)FCurrentKey.Values.Objects(I)).Len);
                for (int J = 0; J < Size; J++)
                {
                    Buffer[J] = ((TBinaryDataValue)FCurrentKey.Values.Objects(I)).Value[J];
                }
                Len = Size;
            }
            return Len;
        }

        /// <summary>
        /// Strict reader for kind 5, with the same two exceptions as the other strict readers.
        /// </summary>
        public double ReadDouble(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            double Result = 0;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 5)
                {
                    Result = ((TDoubleValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    throw new EInvalidType(string.Format("ReadDouble: {0} is not a double", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadDouble: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadDoubleEx(string Name, out double Value)
        {
            bool Result = true;
            Value = 0;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 5)
                {
                    Value = ((TDoubleValue)FCurrentKey.Values.Objects(I)).Value;
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public double ReadDoubleDef(string Name, double Default)
        {
            double Value;
            if (!ReadDoubleEx(Name, out Value))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Decrypts with whatever password is passed. A wrong password does not raise; it simply
        /// yields a different boolean.
        /// </summary>
        public bool ReadEncryptedBool(string Name, string Password)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            bool Result = false;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 6)
                {
                    Result = DecryptBool((TEncryptedBooleanValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    throw new EInvalidType(string.Format("ReadEncryptedBool: {0} is not an encrypted boolean", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadEncryptedBool: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadEncryptedBoolEx(string Name, out bool Value, string Password)
        {
            bool Result = true;
            Value = false;
            int P = FCurrentKey.Values.IndexOf(Name);
            if (P != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(P)).Kind == 6)
                {
                    Value = DecryptBool((TEncryptedBooleanValue)FCurrentKey.Values.Objects(P), Password);
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public bool ReadEncryptedBoolDef(string Name, bool Default, string Password)
        {
            bool Value;
            if (!ReadEncryptedBoolEx(Name, out Value, Password))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Strict reader for kind 7. The result depends on the password, and a mismatched password
        /// produces a different integer without any error.
        /// </summary>
        public int ReadEncryptedInteger(string Name, string Password)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            int Result = 0;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 7)
                {
                    Result = DecryptInteger((TEncryptedIntegerValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    throw new EInvalidType(string.Format("ReadEncryptedInteger: {0} is not an encrypted integer", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadEncryptedInteger: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadEncryptedIntegerEx(string Name, out int Value, string Password)
        {
            bool Result = true;
            Value = 0;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 7)
                {
                    Value = DecryptInteger((TEncryptedIntegerValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public int ReadEncryptedIntegerDef(string Name, int Default, string Password)
        {
            int Value;
            if (!ReadEncryptedIntegerEx(Name, out Value, Password))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Strict reader for kind 8. DecryptString rebuilds the text from the stored bytes and Len
        /// using the given password.
        /// </summary>
        public string ReadEncryptedString(string Name, string Password)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            string Result = "";
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 8)
                {
                    Result = DecryptString((TEncryptedStringValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    throw new EInvalidType(string.Format("ReadEncryptedString: {0} is not an encrypted string", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadEncryptedString: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadEncryptedStringEx(string Name, out string Value, string Password)
        {
            bool Result = true;
            Value = "";
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 8)
                {
                    Value = DecryptString((TEncryptedStringValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public string ReadEncryptedStringDef(string Name, string Default, string Password)
        {
            string Value;
            if (!ReadEncryptedStringEx(Name, out Value, Password))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Unlike ReadBinaryData, a missing or mistyped value raises here. The count comes from
        /// DecryptBinaryData and is capped at BufSize.
        /// </summary>
        public int ReadEncryptedBinaryData(string Name, ref byte[] Buffer, int BufSize, string Password)
        {
            int Len;
            int I = FCurrentKey.Values.IndexOf(Name);
            Len = 0;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 9)
                {
                    Len = DecryptBinaryData((TEncryptedBinaryDataValue)FCurrentKey.Values.Objects(I), ref Buffer, BufSize, Password);
                }
                else {
                    throw new EInvalidType(string.Format("ReadEncryptedBinaryData: {0} is not an encrypted binary data value", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadEncryptedBinaryData: {0} is not a value", Name));
            }
            return Len;
        }

        /// <summary>
        /// Strict reader for kind 10. The eight stored bytes are unmasked and reinterpreted as a
        /// double.
        /// </summary>
        public double ReadEncryptedDouble(string Name, string Password)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            double Result = 0;
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 10)
                {
                    Result = DecryptDouble((TEncryptedDoubleValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    throw new EInvalidType(string.Format("ReadEncryptedDouble: {0} is not an encrypted double", Name));
                }
            } else {
                throw new EInvalidValue(string.Format("ReadEncryptedDouble: {0} is not a value", Name));
            }
            return Result;
        }

        public bool ReadEncryptedDoubleEx(string Name, out double Value, string Password)
        {
            bool Result = true;
            Value = 0;
            int I = FCurrentKey.Values.IndexOf(Name);
            if (I != -1)
            {
                if (((TValue)FCurrentKey.Values.Objects(I)).Kind == 10)
                {
                    Value = DecryptDouble((TEncryptedDoubleValue)FCurrentKey.Values.Objects(I), Password);
                }
                else {
                    Result = false;
                }
            } else {
                Result = false;
            }
            return Result;
        }

        public double ReadEncryptedDoubleDef(string Name, double Default, string Password)
        {
            double Value;
            if (!ReadEncryptedDoubleEx(Name, out Value, Password))
            {
                Value = Default;
            }
            return Value;
        }

        /// <summary>
        /// Reports a payload size by kind: 1 byte for kinds 1 and 6, 4 bytes for kinds 2 and 7, and
        /// 8 bytes for kinds 5 and 10. For a plain string it is the character count, and for plain
        /// binary data its Len. A missing name, or a kind outside the cases listed, gives -1.
        /// </summary>
        public int GetDataSize(string Name)
        {
            int I = FCurrentKey.Values.IndexOf(Name);
            int Result = -1;
            if (I != -1)
            {
                switch (((TValue)FCurrentKey.Values.Objects(I)).Kind)
                {
                    case 1:
                        {
                            Result = 1;
                            break;
                        }
                    case 2:
                        {
                            Result = 4;
                            break;
                        }
                    case 3:
                        {
                            Result = ((TStringValue)FCurrentKey.Values.Objects(I)).Value.Length;
                            break;
                        }   
                    case 4:
                        {
                            Result = ((TBinaryDataValue)FCurrentKey.Values.Objects(I)).Len;
                            break;
                        }
                    case 5:
                        {
                            Result = 8;
                            break;
                        }
                    case 6:
                        {
                            Result = 1;
                            break;
                        }
                    case 7:
                        {
                            Result = 4;
                            break;
                        }
                    case 8:
                        {
                            Result = ((TStringValue)FCurrentKey.Values.Objects(I)).Value.Length;
                            break;
                        }
                    case 9:
                        {
                            Result = ((TBinaryDataValue)FCurrentKey.Values.Objects(I)).Len;
                            break;
                        }
                    case 10:
                        {
                            Result = 8;
                            break;
                        }
                }
            }
            return Result;
        }

        public bool ValueExists(string Name)
        {
            return !(FCurrentKey.Values.IndexOf(Name) == -1);
        }

        /// <summary>
        /// Wraps the value in a new TBooleanValue and lets StoreBool choose between an in-place
        /// update, a replacement and an insertion in the current key.
        /// </summary>
        public void WriteBool(string Name, bool Value)
        {
            TBooleanValue LValue = new TBooleanValue(Name);
            LValue.Value = Value;
            StoreBool(LValue);
        }

        public void WriteInteger(string Name, int Value)
        {
            TIntegerValue LValue = new TIntegerValue(Name);
            LValue.Value = Value;
            StoreInteger(LValue);
        }

        public void WriteString(string Name, string Value)
        {
            TStringValue LValue = new TStringValue(Name);
            LValue.Value = Value;
            StoreString(LValue);
        }

        /// <summary>
        /// Copies the first BufSize bytes into a new array, so later changes to the caller's buffer
        /// do not reach the register. Buffer must hold at least BufSize bytes.
        /// </summary>
        public void WriteBinaryData(string Name, ref byte[] Buffer, int BufSize)
        {
            TBinaryDataValue LValue = new TBinaryDataValue(Name);
            LValue.Len = BufSize;
            LValue.Value = new byte[BufSize];
            for (int I = 0; I < BufSize; I++) {
                LValue.Value[I] = Buffer[I];
            }
            StoreBinaryData(LValue);
        }

        public void WriteDouble(string Name, double Value)
        {
            TDoubleValue LValue = new TDoubleValue(Name);
            LValue.Value = Value;
            StoreDouble(LValue);
        }

        /// <summary>
        /// Encrypts first, so StoreEncryptedBool compares and keeps ciphertext. The password is not
        /// stored anywhere.
        /// </summary>
        public void WriteEncryptedBool(string Name, bool Value, string Password)
        {
            StoreEncryptedBool(EncryptBool(Name, Value, Password));
        }

        public void WriteEncryptedInteger(string Name, int Value, string Password)
        {
            StoreEncryptedInteger(EncryptInteger(Name, Value, Password));
        }

        public void WriteEncryptedString(string Name, string Value, string Password)
        {
            // The string is masked by EncryptString before storage, and the new object replaces
            // the stored one if the ciphertext differs.
            StoreEncryptedString(EncryptString(Name, Value, Password));
        }

        public void WriteEncryptedBinaryData(string Name, ref byte[] Buffer, int BufSize, string Password)
        {
            StoreEncryptedBinaryData(EncryptBinaryData(Name, ref Buffer, BufSize, Password));
        }

        public void WriteEncryptedDouble(string Name, double Value, string Password)
        {
            StoreEncryptedDouble(EncryptDouble(Name, Value, Password));
        }

        /// <summary>
        /// Moves one level toward the root and returns true. At the root the cursor stays and the
        /// result is false.
        /// </summary>
        public bool Up()
        {
            bool Result = false;
            if (FCurrentKey != FRootKey)
            {
                FCurrentKey = FCurrentKey.Parent;
                Result = true;
            }
            return Result;
        }

        public bool ExportRegistry(string Key, string FileName)
        {
            return true;
        }

        public bool ImportRegistry(string FileName)
        {
            return true;
        }

        public bool CutKey()
        {
            return true;
        }

        public bool CopyKey()
        {
            return true;
        }

        public bool CutValue(string Value)
        {
            return true;
        }

        public bool CopyValue(string Value)
        {
            return true;
        }

        public bool Paste()
        {
            return true;
        }

        #endregion

        #region // encrypted read/write methods

        // #####################################################################
        //
        // Encrypted read/write methods
        //
        // #####################################################################

        TEncryptedBooleanValue EncryptBool(string Name, bool Value, string Password)
        {
            // The mask is the parity of how many password characters have an even low byte, since
            // each such character flips B. For example, a password with two even-coded characters
            // flips B twice, so B is false and the stored byte equals the plain value.
            bool B = false;
            for (int I = 0; I < Password.Length; I++)
            {
                B = B ^ ((byte)Password[I] % 2 == 0);
            }
            return new TEncryptedBooleanValue(Name) {Value = BoolToByte(Value ^ B)};
        }

        /// <summary>
        /// Recomputes the same parity mask and XORs again, which undoes EncryptBool when the same
        /// password is given.
        /// </summary>
        bool DecryptBool(TEncryptedBooleanValue Value, string Password)
        {
            bool B = false;
            for (int I = 0; I < Password.Length; I++)
            {
                B = B ^ ((byte)Password[I] % 2 == 0);
            }
            return ByteToBool(Value.Value) ^ B;
        }

        TEncryptedIntegerValue EncryptInteger(string Name, int Value, string Password)
        {
            byte[] B = new byte[4];
            Union4 U;
            for (int I = 0; I < 4; I++)
            {
                B[I] = 0;
            }
            for (int I = 0; I < Password.Length; I++)
            {
                B[I % 4] = (byte)(B[I % 4] ^ Password[I]);
            }
            TEncryptedIntegerValue Result = new TEncryptedIntegerValue(Name);

            U = new Union4();
            U.IntValue = Value;
            Result.Value[0] = (byte)(U.Byte0 ^ B[0]);
            Result.Value[1] = (byte)(U.Byte1 ^ B[1]);
            Result.Value[2] = (byte)(U.Byte2 ^ B[2]);
            Result.Value[3] = (byte)(U.Byte3 ^ B[3]);
            return Result;
        }

        /// <summary>
        /// Rebuilds the same 4-byte key. Because XOR is its own inverse, applying it to the stored
        /// bytes restores the original integer.
        /// </summary>
        int DecryptInteger(TEncryptedIntegerValue Value, string Password)
        {
            byte[] B = new byte[4];
            Union4 U;
            for (int I = 0; I < 4; I++)
            {
                B[I] = 0;
            }
            for (int I = 0; I < Password.Length; I++)
            {
                B[I % 4] = (byte)(B[I % 4] ^ Password[I]);
            }

            U = new Union4();
            U.Byte0 = (byte)(Value.Value[0] ^ B[0]);
            U.Byte1 = (byte)(Value.Value[1] ^ B[1]);
            U.Byte2 = (byte)(Value.Value[2] ^ B[2]);
            U.Byte3 = (byte)(Value.Value[3] ^ B[3]);
            return U.IntValue;
        }

        TEncryptedStringValue EncryptString(string Name, string Value, string Password)
        {
            TEncryptedStringValue Result = new TEncryptedStringValue(Name);
            // Builds a key the length of the password. When the password is longer than the value,
            // it instead folds the extra characters into a key of value length. Each character is
            // then XORed with the key, repeated cyclically. For example, a value of length 3 with
            // a password of length 5 gives a 3-byte key, with password characters 3 and 4 folded
            // into key bytes 0 and 1.
            if (Value != "")
            {
                byte[] B;
                if (Password == "")
                {
                    B = new byte[1];
                    B[0] = 0;
                }
                else if (Password.Length > Value.Length)
                {
                    B = new byte[Value.Length];
                    for (int I = 0; I < Value.Length; I++)
                    {
                        B[I] = (byte)Password[I];
                    }
                    for (int I = Value.Length; I < Password.Length; I++)
                    {
                        int K = I % Value.Length;
                        B[K] = (byte)(B[K] ^ Password[I]);
                    }
                }
                else
                {
                    B = new byte[Password.Length];
                    for (int I = 0; I < Password.Length; I++)
                    {
                        B[I] = (byte)Password[I];
                    }
                }
                int J = 0;
                int C = B.Length;
                Result.Len = Value.Length;
                Result.Value = new byte[Value.Length];
                for (int I = 0; I < Value.Length; I++)
                {
                    // Only the low byte of each XOR result is kept, so a character above 255
                    // cannot be recovered exactly.
                    Result.Value[I] = (byte)(Value[I] ^ B[J]);
                    J = (J + 1) % C;
                }
            }
            return Result;
        }
        /// <summary>
        /// Must derive the key exactly as EncryptString does. It uses the stored Len where the
        /// encryptor used the plain text length; since the two are equal, the keys match.
        /// </summary>
        string DecryptString(TEncryptedStringValue Value, String Password)
        {
            string Result = "";
            if (Value.Len > 0)
            {
                byte[] B;
                if (Password == "")
                {
                    B = new byte[1];
                    B[0] = 0;
                }
                else if (Password.Length > Value.Len)
                {
                    B = new byte[Value.Len];
                    for (int I = 0; I < Value.Len; I++)
                    {
                        B[I] = (byte)Password[I];
                    }
                    for (int I = Value.Len; I < Password.Length; I++)
                    {
                        int K = I % Value.Len;
                        B[K] = (byte)(B[K] ^ Password[I]);
                    }
                } else {
                    B = new byte[Password.Length];
                    for (int I = 0; I < Password.Length; I++)
                    {
                        B[I] = (byte)Password[I];
                    }
                }
                int J = 0;
                int C = B.Length;

                StringBuilder Str = new StringBuilder();
                Str.Length = Value.Len;
                for (int I = 0; I < Value.Len; I++)
                {
                    Str[I] = (char)(Value.Value[I] ^ B[J]);
                    J = (J + 1) % C;
                }
                Result = Str.ToString();
            }
            return Result;
        }

        TEncryptedBinaryDataValue EncryptBinaryData(string Name, ref byte[] Buffer, int BufSize, string Password)
        {
            TEncryptedBinaryDataValue Result = new TEncryptedBinaryDataValue(Name);
            Result.Len = BufSize;
            Result.Value = new byte[BufSize];
            // Uses one key byte, the XOR of the low bytes of all password characters, applied to
            // every data byte. For example, characters with codes 0x41 and 0x03 give the key 0x42.
            byte C = 0;
            for (int I = 0; I < Password.Length; I++)
            {
                C = (byte)(C ^ Password[I]);
            }

            for (int I = 0; I < BufSize; I++)
            {
                Result.Value[I] = (byte)(Buffer[I] ^ C);
            }
            return Result;
        }

        /// <summary>
        /// Recomputes the same single key byte, unmasks at most BufSize bytes into Buffer and
        /// returns how many were written.
        /// </summary>
        int DecryptBinaryData(TEncryptedBinaryDataValue EncryptedBinaryDataValue, ref byte[] Buffer, int BufSize, string Password)
        {
            byte C = 0;
            for (int I = 0; I < Password.Length; I++)
            {
                C = (byte)(C ^ Password[I]);
            }

            int Len = Math.Min(BufSize, EncryptedBinaryDataValue.Len);
            for (int I = 0; I < Len; I++)
            {
                Buffer[I] = (byte)(EncryptedBinaryDataValue.Value[I] ^ C);
            }
            return Len;
        }

        TEncryptedDoubleValue EncryptDouble(string Name, double Value, string Password)
        {
            byte[] B = new byte[8];
            Union8 U;
            for (int I = 0; I < 8; I++)
            {
                B[I] = 0;
            }
            for (int I = 0; I < Password.Length; I++)
            {
                B[I % 8] = (byte)(B[I % 8] ^ Password[I]);
            }
            TEncryptedDoubleValue Result = new TEncryptedDoubleValue(Name);

            U = new Union8();
            U.DoubleValue = Value;
            Result.Value[0] = (byte)(U.Byte0 ^ B[0]);
            Result.Value[1] = (byte)(U.Byte1 ^ B[1]);
            Result.Value[2] = (byte)(U.Byte2 ^ B[2]);
            Result.Value[3] = (byte)(U.Byte3 ^ B[3]);
            Result.Value[4] = (byte)(U.Byte4 ^ B[4]);
            Result.Value[5] = (byte)(U.Byte5 ^ B[5]);
            Result.Value[6] = (byte)(U.Byte6 ^ B[6]);
            Result.Value[7] = (byte)(U.Byte7 ^ B[7]);
            return Result;
        }

        /// <summary>
        /// Rebuilds the 8-byte key and XORs it back, turning the stored bytes into the original
        /// double.
        /// </summary>
        double DecryptDouble(TEncryptedDoubleValue Value, string Password)
        {
            byte[] B = new byte[8];
            Union8 U;
            for (int I = 0; I < 8; I++)
            {
                B[I] = 0;
            }
            for (int I = 0; I < Password.Length; I++)
            {
                B[I % 8] = (byte)(B[I % 8] ^ Password[I]);
            }

            U = new Union8();
            U.Byte0 = (byte)(Value.Value[0] ^ B[0]);
            U.Byte1 = (byte)(Value.Value[1] ^ B[1]);
            U.Byte2 = (byte)(Value.Value[2] ^ B[2]);
            U.Byte3 = (byte)(Value.Value[3] ^ B[3]);
            U.Byte4 = (byte)(Value.Value[4] ^ B[4]);
            U.Byte5 = (byte)(Value.Value[5] ^ B[5]);
            U.Byte6 = (byte)(Value.Value[6] ^ B[6]);
            U.Byte7 = (byte)(Value.Value[7] ^ B[7]);
            return U.DoubleValue;
        }
        #endregion

        #region // class properties

        // #####################################################################
        //
        // Class properties
        //
        // #####################################################################

        bool FSorted;
        /// <summary>
        /// Stored in bit 1 of the header flag byte. ReadFileFromStream and WriteFileToStream also
        /// test it.
        /// </summary>
        bool FCompressed;
        /// <summary>
        /// Path used by ReadFile and WriteFile. Save, OleSave and Flush raise when it is empty and
        /// there is something to write.
        /// </summary>
        String FFileName;
        /// <summary>
        /// Set by the methods that change the tree, the title or the flags. Cleared by a successful
        /// load, Save, OleSave, Flush, OleFlush and CancelChanges.
        /// </summary>
        bool FDirty;
        // for reading (ReadInBoolean etc.)
        int FBufferPointer;
        /// <summary>
        /// Number of valid bytes after the last refill, read only by EndOfFile.
        /// </summary>
        int FBytesInBuffer;

        public string CurrentPath
        {
            get
            {
                return GetCurrentPath();
            }
        }

        public string Title
        {
            get
            {
                return GetTitle();
            }
            set
            {
                SetTitle(value);
            }
        }

        /// <summary>
        /// Changing it affects later saves and keys created afterwards. Only the root key's own
        /// flag is updated at once.
        /// </summary>
        public bool Sorted
        {
            get
            {
                return FSorted;
            }
            set
            {
                SetSorted(value);
            }
        }

        public bool Compressed
        {
            get
            {
                return FCompressed;
            }
            set
            {
                SetCompressed(value);
            }
        }

        /// <summary>
        /// Setting it neither loads the file nor marks the register dirty. It only changes where
        /// later saves and Flush write.
        /// </summary>
        public string FileName
        {
            get
            {
                return FFileName;
            }
            set
            {
                FFileName = value;
            }
        }

        /// <summary>
        /// Read-only view of the dirty flag. It is false right after a successful load and true for
        /// a new register with no file.
        /// </summary>
        public bool Changed
        {
            get
            {
                return FDirty;
            }
        }

        #endregion
    }
}
