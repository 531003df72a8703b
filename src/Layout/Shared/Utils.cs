using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// General utilities.
	/// </summary>
	public static class Utils
	{
		#region Constants

        /// <summary>
        /// Contains a List (Array) of forbidden symbols in identifier names.
        /// </summary>
        internal readonly static char[] forbiddenIdentifierSymbols = { '~', '`', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '+', '=', '{', '[', '}', ']', '|', '\\', ':', ';', '"', '\'', '<', ',', '>', '.', '?', '/' };

        /// <summary>
        /// Contains a list (array) off whitespace symbols.
        /// </summary>
        internal readonly static char[] whitespaceSymbols = { '\t', '\n', '\v', '\f', '\r', ' ' };

		#endregion

		#region Methods

        /// <summary>
        /// Determines whether a character is part of the given set of characters.
        /// </summary>
        /// <param name="chars">List (array) of characters.</param>
        /// <param name="ch">Character to check.</param>
        /// <returns>
        /// True if the character is in the list, false otherwise.
        /// </returns>
        static private bool IsCharInArray(char[] chars, char ch)
        {
            bool found = false;

            // This is a linear scan that stops at the first match. An empty array always gives
            // false.
            for (int i = chars.GetLowerBound(0); !found && i <= chars.GetUpperBound(0); ++i)
            {
                found = ch.Equals(chars[i]);
            }
            return found;
        }

		/// <summary>
		/// Determines whether a symbol is an valid identifier symbol.
		/// </summary>
		/// <param name="symbol">The symbol.</param>
		/// <returns>
		/// True if the symbol is an valid identifier symbol, false if the symbol is not.
		/// </returns>
        private static bool IsValidIdentifierSymbol(char symbol)
        {
            // Anything outside the two lists passes, including letters of any script, digits and
            // the underscore.
            return (!IsCharInArray(whitespaceSymbols, symbol) && !IsCharInArray(forbiddenIdentifierSymbols, symbol));
        }

		/// <summary>
		/// Determines whether the specified identifier is valid.
		/// </summary>
		/// <param name="name">A local name consisting of upper case and/or lower case letters, digits and underscores. Should not start with a digit.</param>
		/// <returns>
		/// True if identifier name is valid, false if identifier name is not valid.
		/// </returns>
		/// <remarks>Please excuse the uneravenness of this method, it is in bool expression sequence inefficient.</remarks>
		/// <exclude />
		public static bool IsValidIdentifier(string name)
        {
            bool result = (!string.IsNullOrEmpty(name));
            int n;

            // The empty check must come first, because && skips the Substring once result is
            // already false. A leading digit fails, so "1Q" is rejected.
            result = result && (!int.TryParse(name.Substring(0, 1), out n));

            // The step sets result for the current character before advancing, so every character
            // is checked and the loop stops at the first invalid one. "A B" fails on the space.
            for (int i = 0; result && i < name.Length; result = IsValidIdentifierSymbol(name[i]), ++i)
            {
            }
            return result;
        }

		/// <summary>
		/// Determines whether the specified local name is valid.
		/// </summary>
		/// <param name="name">A local name consisting of a valid identifier that may be followed by a table index in square brackets..</param>
		/// <returns>
		/// True if name is valid, false if name is not valid.
		/// </returns>
		/// <remarks>Please excuse the uneravenness of this method, it is in bool expression sequence inefficient.</remarks>
		/// <exclude />
		public static bool IsValidLocalName(string name)
		{
			bool result = !string.IsNullOrEmpty(name);
			if (result)
			{
				// Only the first "[" is considered, and the part before it must be a plain
				// identifier.
				int end = name.IndexOf('[');
				if (end >= 0)
				{
					result = IsValidIdentifier(name.Substring(0, end));
					if (result)
					{
						int index;
						// Needs a closing bracket, at least one character between the brackets,
						// and a positive integer. "Person[3]" passes, while "Person[]",
						// "Person[0]" and "Person[1][2]" fail. For "A[12]", end is 1 and the index
						// text is Substring(2, 2).
						result = name.EndsWith("]") && name.Length > end + 2 && int.TryParse(name.Substring(end + 1, name.Length - end - 2), out index) && index > 0;
					}
				}
				else
				{
					result = IsValidIdentifier(name);
				}
			}
			return result;
		}

		/// <summary>
		/// Determines whether the specified field name is valid.
		/// </summary>
		/// <param name="name">A field name consisting of valid local names connected by full stops.</param>
		/// <returns>
		/// True if name is field name is valid, false if name is not valid.
		/// </returns>
		/// <remarks>Please excuse the uneravenness of this method, it is in bool expression sequence inefficient.</remarks>
		/// <exclude />
		public static bool IsValidFieldName(string name)
        {
            bool result = (!string.IsNullOrEmpty(name));

            if (result)
            {
                // Splits at the first dot and recurses on the rest, so each part of
                // "Hh.Person[2].Age" is checked. A leading, trailing or doubled dot fails.
                int end = name.IndexOf('.');
                if (end >= 0)
                {
                    result = IsValidLocalName(name.Substring(0, end));
                    result = result && name.Length > end + 1 && IsValidFieldName(name.Substring(end + 1));
                }
                else
                {
                    result = IsValidLocalName(name);
                }
            }
            return result;
        }

        /// <summary>
        /// Makes the valid identifier.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A valid identifier</returns>
		static public string MakeValidIdentifier(string name)
        {
			if (String.IsNullOrEmpty (name)) {
				return "_";
			}

			// For example, "1 a-b" becomes "_1_a_b".
			if (Char.IsDigit(name[0]))
			{
				name = "_" + name;
			}

			// Each forbidden or whitespace character becomes "_", so distinct names such as "a-b"
			// and "a+b" both give "a_b". Characters outside both lists are kept as they are.
			foreach (char forbiddenIdentifierSymbol in forbiddenIdentifierSymbols)
			{
				name = name.Replace(forbiddenIdentifierSymbol, '_');
			}

			foreach (char whiteSpaceSymbol in whitespaceSymbols)
			{
				name = name.Replace(whiteSpaceSymbol, '_');
			}

			return name;
        }
		#endregion
	}
}
