/*
 * Produces an endless series of short lowercase identifiers, counting like a base-26 odometer over
 * 'a' to 'z': a, b, c, e, …, z, aa, ab, ac, ae, …. MoveNext drives the recursive NextLetter, which
 * raises the last letter and carries into earlier positions on 'z'. combine rebuilds the shared
 * _current string with one letter replaced. A letter that would become 'd' becomes 'e' when it is
 * the first character or follows an 'a'.
 */
namespace PritaNor.Blaise.Layout.InstrumentGeneration
{
    using System.Collections;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using PritaNor.Blaise.Shared.Collections;
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// Creates enumerators to return string identifiers.
    /// 
    /// </summary>
    /// <valueDescription>
    /// returns serial strings: "a", "b", .., "c"
    /// </valueDescription>
    class ShortIdEnumerator : IEnumerator<String>
    {
        /// <summary>
        /// Empty until the first MoveNext turns it into "a"; Reset puts it back to empty.
        /// </summary>
        private string _current = String.Empty;

        #region  IEnumerator Members

        public String Current
        {
            get { return _current; }
        }

        #endregion

        #region  IDisposable Members

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        #endregion

        #region  IEnumerator Members

        public bool MoveNext()
        {
            NextLetter(this._current.Length - 1, this._current);

            // The series has no end, so callers must decide themselves when to stop enumerating.
            return true;
        }

        private void NextLetter(int position, string cur)
        {
            // The carry ran past the first character, so a new 'a' is prefixed: "z" becomes "aa"
            // and "zz" becomes "aaa".
            if (position < 0)
            {
                this._current = "a" + cur;
                return;
            }
            char curletter = cur[position];
            char newletter = 'a';
            bool advance = false;
            if (curletter != 'z')
            {
                newletter = (char)(curletter + 1);
            }
            else
            {
                // 'z' wraps to the 'a' already in newletter, and the carry moves one position to
                // the left.
                advance = true;
            }
            if (newletter == 'd')
            {
                //Blaise 4.8 identifiers cannot start with letter 'd'
                if (position == 0 || cur[position - 1] == 'a')
                {
                    newletter = 'e';
                }
            }
            string newIdentifier = ShortIdEnumerator.combine(newletter, position, cur);
            if (advance)
            {
                NextLetter(position - 1, newIdentifier);
            }
            else
            {
                this._current = newIdentifier;
            }

        }

        private static string combine(char letter, int position, string cur)
        {
            // Replaces the character at position and keeps the rest of the string; for example,
            // combine('e', 1, "ac") gives "ae", and a one-letter string simply becomes the letter.
            if (position > 0 || position + 1 < cur.Length)
            {
                StringBuilder sb = new StringBuilder();
                if (position > 0)
                {
                    sb.Append(cur.Substring(0, position));
                }
                sb.Append(letter);
                if (position + 1 < cur.Length)
                {
                    sb.Append(cur.Substring(position + 1));
                }
                return sb.ToString();
            }
            return new String(letter, 1);
        }


        public void Reset()
        {
            _current = String.Empty;
        }

        #endregion
    }
}
