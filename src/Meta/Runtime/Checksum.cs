using System;
using System.Linq;
using System.Text;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// class to create compatible checksum for multi platform
    /// </summary>
    public class Checksum
    {
        /// <summary>
        /// the number of 32 bits integers
        /// </summary>
        private const int checksize = 3;

        /// <summary>
        /// calulated checksum
        /// </summary>
        private uint[] _check;

        /// <summary>
        /// Zeroing an array
        /// </summary>
        /// <param name="array">array of integers</param>
        private static void InitArray(uint[] array)
        {
            for (int counter = array.GetLowerBound(0); counter <= array.GetUpperBound(0); counter++)
                array[counter] = 0;
        }

        /// <summary>
        /// Resetting the total checksum to zero
        /// </summary>
        public void Init()
        {
            InitArray(_check);
        }

        /// <summary>
        /// constructor to be used from within assembly
        /// </summary>
        internal Checksum()
        {
            // The state is three 32-bit words (96 bits) and starts at zero.
            _check = new uint[checksize];
        }

        /// <summary>
        /// ovveride for convenient viewing (debuging)
        /// </summary>
        /// <returns>String with decimal digits of the checksum</returns>
        public override string ToString()
        {
            StringBuilder signature = new StringBuilder();

            for (int counter = _check.GetLowerBound(0); counter <= _check.GetUpperBound(0); counter++)
            {
                signature.Append(_check[counter]);

                if (counter < _check.GetUpperBound(0))
                    signature.Append('.');
            }

            return signature.ToString();
        }

        #region Shifting

        /// <summary>
        /// Shift value 8 bits to the right
        /// </summary>
        /// <param name="value">Value to be shifted</param>
        /// <returns>Value shifted 8 bits to the right</returns>
        private static uint ShiftByteRight(uint value)
        {
            return value >> 8;
        }

        /// <summary>
        /// Shifting value one bit to the left
        /// </summary>
        /// <param name="value">value to be shifted</param>
        /// <returns>Value shifted one bit to the left</returns>
        private static uint ShiftBitLeft(uint value)
        {
            return value << 1;
        }

        /// <summary>
        /// Moving value 24 bits to the left (shift fith up)
        /// </summary>
        /// <param name="value">value to move</param>
        /// <returns>value moved 24 bits to the left</returns>
        private static uint HighInt(byte value)
        {
            return ((uint)(value)) << 24;
        }

        /// <summary>
        /// Low integer of the value
        /// </summary>
        /// <param name="value">value to be converted</param>
        /// <returns>Low byte of the value</returns>
        private static byte Low(uint value)
        {
            return (byte)(value & 0xFF);
        }

        /// <summary>
        /// Moving the total value to the right
        /// </summary>
        private void MoveByteRight()
        {
            // pick the 8 low order bits of overall value -> main value will be int
            byte Remainder = Checksum.Low(_check[2]);

            // sequential position from array with int values (left most to right)
            // do a for loop from 0 tot 2
            for (int counter = 0; counter < checksize; counter++)
            {
                // get the low of next byte
                byte NextRemainder = Checksum.Low(_check[counter]);

                // for each position: change the position to the remainder from the pref, bitshift to the right to 8 positions
                _check[counter] = Checksum.HighInt(Remainder) | Checksum.ShiftByteRight(_check[counter]);

                // set the last remainder to this one
                Remainder = NextRemainder;
            }
        }

        #endregion

        #region Helper subs

        /// <summary>
        /// Moving the highest bit of an integer to the right
        /// </summary>
        /// <param name="value">value to move</param>
        /// <returns>value with highest bit moved to the right</returns>
        private static byte HighestBit(uint value)
        {
            // Returns the top bit as 0 or 1. For example, 0x80000000 gives 1.
            return (byte)(value >> (sizeof(uint) * 8 - 1));
        }

        #endregion

        /// <summary>
        /// Moving the overall checksum to the left
        /// </summary>
        private void MoveBitLeft()
        {
            // get the high order of the checksize-1 (largest position index of the long-check)
            byte Rest = Checksum.HighestBit(_check[(checksize - 1)]);

            // go to the elements
            for (int counter = 0; counter <= (checksize - 1); counter++)
            {
                // low order remains same -> but bit has moved one position
                byte NextRest = Checksum.HighestBit(_check[counter]);

                // do the actual move 
                _check[counter] = Checksum.ShiftBitLeft(_check[counter]) | Rest;

                // next rest
                Rest = NextRest;
            }
        }

        /// <summary>
        /// Converting next 32 bit value for checksumming
        /// </summary>
        /// <param name="value">value to combine with the running checksum</param>
        public void Next(uint value)
        {
            Next(new uint[] { value });
        }

        public void Next(uint[] value)
        {
            // Each value is mixed in only after the rotations, so the same values in a different
            // order give a different checksum.
            MoveByteRight();

            MoveBitLeft();

            // Only the first three words of the input are used. A shorter array XORs only the
            // leading words; for example, a single uint affects only word 0.
            for (int counter = Math.Max(0, value.GetLowerBound(0)); counter <= Math.Min(checksize - 1, value.GetUpperBound(0)); counter++)
                _check[counter] = _check[counter] ^ value[counter];
        }

        public void Next(bool value)
        {
            if (value)
                Next((uint)1);
            else
                Next((uint)0);
        }


        #region string manipulation

        private static uint ShiftCharLeft(char value, int shiftcount)
        {
            // eerste shift is 0? gewoon return
            if (shiftcount == 0)
                return (uint)value;

            // shift 1 -> shift 2 * 8; shift 2 -> shift 4 * 8: shift 3 -> shift 6 * 8
            return ((uint)value) << (shiftcount * 2 * 8);
        }

        private static void SetChar(uint[] array, char c, int index)
        {
            int ArrayIndex = index / 2;
            int shiftindex = index % 2;

            array[ArrayIndex] = array[ArrayIndex] | ShiftCharLeft(c, shiftindex);
        }

        /// <summary>
        /// convert string to an array of unsigned integers
        /// </summary>
        /// <param name="value">input string to be copied to array of unsigned integers</param>
        /// <returns>array of integers with the next 6 string characters to be used in the exor checksum processing</returns>
        private static uint[] GetCheckArray(string value, ref int start)
        {
            // dividing string value -> 
            //	every 2 chars one uint
            if (start < value.Length)
            {
                // 6 chars (three uints) are used in generating the key
                int end = Math.Min((start + 6), value.Length);
                // Rounding up gives one word per two characters. For example, 5 remaining
                // characters give 3 words, with the last word holding only one character.
                uint[] array = new uint[((end - start) + 1) / 2];

                // init
                InitArray(array);

                // copy chars in valid positions
                for (int counter = start; counter < end; counter++)
                    SetChar(array, value[counter], counter - start);

                // next start
                start = end;

                return array;
            }
            else
                return new uint[0];
        }

        /// <summary>
        /// Converting the characters of a string for checksumming
        /// </summary>
        /// <param name="value">value as string, processed 6 characters at a time</param>
        public void Next(string value)
        {
            // number starting at index 0 processing 6 chars at the time
            int start = 0;

            // write all string to upper case
            string v = value.ToUpperInvariant();

            // Long strings are hashed in chunks of six characters, each a separate Next step. An
            // empty string adds nothing, so it hashes the same as no call at all.
            while (start < v.Length)
            {
                // get uints from string
                uint[] array = GetCheckArray(v, ref start);

                // next
                Next(array);
            }

        }


        #endregion

    }
}
