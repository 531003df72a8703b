/*
 * Finds where one value in key text ends. Values are split by a comma by default, or by any
 * supplied separator char. A value that starts with a single quote ends at a closing quote
 * preceded by an even number of backslashes. GetValueSeparatorIndex drives the scan, using the
 * other helpers.
 */
using System;

namespace PritaNor.Blaise.Data.Shared
{
	public static class KeyUtils
	{
		/// <summary>
		/// Counts the backslashes running backwards from index. For the characters a b \ \ ' and
		/// index 3 it returns 2, stopping at b.
		/// </summary>
		public static int GetEscapeCount(string text, int index)
		{
			int result = 0;
			while (index >= result && text[index - result] == '\\')
			{
				result++; 
			}

			return result;
		}

		/// <summary>
		/// Returns the first position at or after start that holds a separator. It returns -1 when
		/// there is none, or when text is null or empty, separators is null or start is negative.
		/// </summary>
		public static int FirstSeparatorIndex(string text, int start, char[] separators)
		{
			if (separators != null && !String.IsNullOrEmpty(text) && start >= 0)
			{
				while (start < text.Length)
				{
					if (IsSeparator(text[start], separators))
					{
						return start;
					}
					start += 1;
				}
			}
			return -1;
		}

		public static bool IsSeparator(char ch, char[] separators)
		{
			if (separators != null)
			{
				foreach (char separator in separators)
				{
					if (ch.CompareTo(separator) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		public static int GetValueSeparatorIndex(string text, int startIndex)
		{
			return GetValueSeparatorIndex(text, startIndex, new char[] { ','});
		}

		/// <summary>
		/// Returns the separator that ends the value at startIndex, after skipping leading white
		/// space. It returns text.Length if the value runs to the end, and 0 if text is null or
		/// empty or nothing follows the white space.
		/// </summary>
		public static int GetValueSeparatorIndex(string text, int startIndex, char[] separators)
		{
			int index = SkipWhiteSpace(text, startIndex);
			if (!String.IsNullOrEmpty(text) && text.Length > index)
			{
				int separatorIndex;
				if (text[index] == '\'')
				{
					separatorIndex = index;
					do 
					{
						if (separatorIndex + 1 >= text.Length) 
						{
							separatorIndex = -1;
						} 
						else
						{
							separatorIndex = text.IndexOf('\'', separatorIndex + 1);
						}

						if (separatorIndex > 0)
						{
							// The quote closes the value when it directly follows the opening one
							// (an empty value) or has an even run of backslashes before it. In
							// 'a\\',b the quote at 4 closes, so the comma at 5 is returned.
							if (separatorIndex == index + 1 || ((GetEscapeCount(text, separatorIndex - 1)) % 2) == 0)
							{ // it's not an escaped quote
								separatorIndex = SkipWhiteSpace(text, separatorIndex + 1);
								// If no separator follows, the loop searches on for a later quote
								// from this position.
								if (text.Length > separatorIndex && IsSeparator(text[separatorIndex], separators))
								{
									return separatorIndex;
								}
							}
						}
					} while (separatorIndex >= 0);
				} 
				else
				{
					separatorIndex = FirstSeparatorIndex(text, index, separators);
					if (separatorIndex >= 0)
					{
						return separatorIndex;
					}
				}
				// An unclosed quote or a missing separator means the value runs to the end of the
				// text.
				return text.Length;
			}
			return 0;
		}

		/// <summary>
		/// Returns the first non-white-space index at or after startIndex, or text.Length if only
		/// white space remains. It returns startIndex unchanged when text is null or empty or
		/// startIndex is already at or past the end.
		/// </summary>
		public static int SkipWhiteSpace(string text, int startIndex)
		{
			int index = startIndex;
			if (!String.IsNullOrEmpty(text) && text.Length > startIndex)
			{
				while (index < text.Length && String.IsNullOrWhiteSpace(text.Substring(index, 1)))
				{
					index++;
				}

			}
			return index;
		}
	}
}
