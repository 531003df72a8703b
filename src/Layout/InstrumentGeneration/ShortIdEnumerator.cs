/*
 * Generates an endless series of short lowercase ids, counting like an odometer over 'a' to 'z':
 * the last letter advances, a 'z' wraps to 'a' and carries left, and a carry past the front
 * prepends an 'a'. A 'd' is skipped in the first position or after an 'a', giving a, b, c, e, …,
 * z, aa, ab, ac, ae. Reset returns to empty, so the next MoveNext yields "a".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace PritaNor.Blaise.Layout.InstrumentGeneration 
{
    internal class ShortIdEnumerator : IEnumerator<string>
    {
        private string _current = string.Empty;
        public string Current { get { return _current; } }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            NextLetter(_current.Length - 1, _current);
            return true;
        }

        private void NextLetter(int position, string cur)
        {
            if (position < 0)
            {
                _current = "a" + cur;
                return;
            }
            var letter = cur[position];
            var nextLetter = 'a';
            var proceed = letter == 'z';
            if (letter != 'z') nextLetter = (char)(letter + 1);
            if (nextLetter == 'd')
            {
                // Example: "ac" becomes "ae" and "c" becomes "e", while "bc" becomes "bd".
                if (position == 0 || cur[position-1] == 'a') nextLetter = 'e';
            }
            var next = combine(nextLetter, position, cur);
            if(proceed) NextLetter(position - 1, next);
            else _current = next;
        }

        private static string combine(char letter, int position, string cur)
        {
            // Rebuilds cur with the letter at position replaced; a one-letter string needs no
            // splicing.
            if (position > 0 || position + 1 < cur.Length)
            {
                var sb = new StringBuilder();
                if (position > 0) sb.Append(cur.Substring(0, position));
                sb.Append(letter);
                if (position + 1 < cur.Length) sb.Append(cur.Substring(position + 1));
                return sb.ToString();
            }
            return new string(letter, 1);
        }

        public void Reset()
        {
            _current = string.Empty;
        }
    }
}
