/*
 * Accumulates a checksum in three 32-bit words. Every Next overload ends in Next(uint[]), which
 * rotates the whole state by one byte and then by one bit across the three words, and then XORs up
 * to three input words into it. Strings are upper-cased and fed in chunks of six characters packed
 * two per word, and booleans go in as 1 or 0. ToString gives the words in decimal joined by dots,
 * and Init zeroes the state so one instance can be reused; since each update builds on the
 * previous state, the order of calls determines the result.
 */
using System.Text;

namespace PritaNor.Blaise.Meta.Model
{
    internal class Checksum
    {
        /// <summary>
        /// Number of 32-bit words in the state; MoveByteRight and MoveBitLeft read word 2 directly,
        /// so they rely on exactly this size.
        /// </summary>
        const int checksize = 3;

        uint[] _check;

        static void InitArray(uint[] array)
        {
            for (int i = array.GetLowerBound(0); i <= array.GetUpperBound(0); i++)
                array[i] = 0;
        }

        public void Init()
        {
            InitArray(_check);
        }

        /// <summary>
        /// The new array starts as all zeros, so Init is only needed to reset an instance that has
        /// already been fed values.
        /// </summary>
        internal Checksum()
        {
            _check = new uint[checksize];
        }

        public override string ToString()
        {
            StringBuilder S = new StringBuilder();
            // Words are written in decimal from index 0 upward with dots between them; after Init
            // and Next(1) the result is "1.0.0".
            for (int i = _check.GetLowerBound(0); i <= _check.GetUpperBound(0); i++)
            {
                S.Append(_check[i]);
                if (i < _check.GetUpperBound(0))
                    S.Append('.');
            }
            return S.ToString();
        }

        // Screen.asm ChecksumShiftUnsignedByteRight
        static uint ShiftByteRight(uint value)
        {
            return value >> 8;
        }

        // Screen.asm ChecksumShiftUnsignedIntegerLeft
        static uint ShiftBitLeft(uint value)
        {
            return value << 1;
        }

        // Screen.asm getshiftedint
        static uint HighInt(byte value)
        {
            return ((uint)value) << 24;
        }

        // Screen.asm Low()
        static byte Low(uint value)
        {
            return (byte)(value & 0xff);
        }

        // Screen.asm MoveArrayBytesPlus1
        void MoveByteRight()
        {
            // Works as a ring: the low byte of each word becomes the top byte of the next word,
            // and the low byte of word 2 wraps into the top of word 0; s keeps the old low byte
            // before the word is overwritten.
            byte t = Low(_check[2]);
            for (int i = 0; i < checksize; i++)
            {
                byte s = Low(_check[i]);
                _check[i] = HighInt(t) | ShiftByteRight(_check[i]);
                t = s;
            }
        }

        // Screen.asm HighestBit()
        static byte HighestBit(uint value)
        {
            return (byte)(value >> 31);
        }

        // Screen.asm MoveArrayBitsPlus1
        void MoveBitLeft()
        {
            // Same ring as MoveByteRight, but one bit the other way: the top bit of each word
            // enters bit 0 of the next word, and the top bit of word 2 wraps into word 0.
            byte t = HighestBit(_check[2]);
            for (int i = 0; i < checksize; ++i)
            {
                byte s = HighestBit(_check[i]);
                _check[i] = ShiftBitLeft(_check[i]) | t;
                t = s;
            }
        }

        public void Next(uint value)
        {
            Next(new uint[] { value });
        }

        // Update normal checksum
        public void Next(uint[] value)
        {
            // The state is rotated before mixing, so feeding the same values in another order, or
            // feeding a zero, still changes the result.
            MoveByteRight();
            MoveBitLeft();

            // Only indexes 0 to 2 are mixed; extra input words are ignored, and a shorter array
            // leaves the remaining words as rotated.
            for (int i = System.Math.Max(0, value.GetLowerBound(0)); i <= System.Math.Min(checksize - 1, value.GetUpperBound(0)); i++)
            {
                _check[i] = _check[i] ^ value[i];
            }
        }

        public void Next(bool value)
        {
            if (value)
                Next(1);
            else
                Next(0);
        }

        static uint ShiftCharLeft(char value, int shiftcount)
        {
            // Index 0 keeps the character in the low 16 bits of the word and index 1 moves it to
            // the high 16 bits.
            if (shiftcount == 0)
                return value;
            else
                return ((uint)value) << (shiftcount * 2 * 8);	// 2 bytes per shiftcount
        }

        static void SetChar(uint[] array, char c, int index)
        {
            int arrayindex = index / 2;
            // although the new value is UTF-8, the checksumming still allows only ISO8859 chars
            //  so the highest bits will always be zero
            int valueindex = index % 2;
            array[arrayindex] = array[arrayindex] | ShiftCharLeft(c, valueindex);
        }

        static uint[] GetCheckArray(string value, ref int start)
        {
            if (start < value.Length)
            {
                // Takes at most six characters per call and packs two per word, so a 5-character
                // tail gives (5+1)/2 = 3 words with the last high half zero; start is advanced
                // past the characters taken.
                int end = System.Math.Min(start + 6, value.Length);
                uint[] result = new uint[(end - start + 1) / 2];
                InitArray(result);
                for (int i = start; i < end; i++)
                    SetChar(result, value[i], i - start);
                start = end;
                return result;
            }
            else
                return new uint[0];
        }

        public void Next(string value)
        {
            int start = 0;
            // Upper-casing makes the checksum case-insensitive; an empty string makes no call to
            // Next and leaves the state unrotated.
            string uc = value.ToUpper();
            while (start < uc.Length)
            {
                Next(GetCheckArray(uc, ref start));
            }
        }
    }
}
