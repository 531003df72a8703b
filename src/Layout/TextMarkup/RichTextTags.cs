/*
 * Checks the tag syntax of the text markup. GetTag cuts the text of one tag out of a string,
 * reading up to the first '>' not hidden by quotes or a backslash. IsValidTag splits such text
 * into a lowercased identifier, an opening and closing flag pair, and a case-insensitive attribute
 * dictionary. Each whitespace-separated attribute goes through IsValidAttribute, which divides key
 * from value at the first unquoted '='. IsValidValue then strips the quotes from the value and
 * resolves its backslash escapes. Identifiers are checked by IsValidIdentifier against the two
 * symbol tables.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public static class RichTextTags
    {
        /// <summary>
        /// None of these characters may appear anywhere in an identifier. Letters, underscores and
        /// any symbol not listed are allowed, and digits are allowed except in the first position.
        /// </summary>
        internal static readonly char[] forbiddenIdentifierSymbols = new char[]
        {
            '~', '`', '!', '@', '#', '$','%',
            '^', '&', '*', '(', ')', '-', '+', '=',
            '{', '[', '}', ']', '|', '\\', ':', ';',
            '"', '\'', '<', ',', '>', '.', '?', '/'
        };

        internal static readonly char[] whitespaceSymbols = new char[]
        {
            '\t', '\n', '\v', '\f', '\r', ' '
        };

        /// <summary>
        /// Linear scan that stops at the first match. It returns false for an empty array.
        /// </summary>
        private static bool IsCharInArray(char[] chars, char ch)
        {
            bool result = false;
            for (int i = chars.GetLowerBound(0); (!result && (i <= chars.GetUpperBound(0))); i++)
            {
                result = ch.Equals(chars[i]);
            }
            return result;
        }

        private static bool IsValidIdentifierSymbol(char symbol)
        {
            return (!IsCharInArray(whitespaceSymbols, symbol) && !IsCharInArray(forbiddenIdentifierSymbols, symbol));
        }

        /// <summary>
        /// A valid identifier is non-null and non-empty, does not start with a digit, and contains
        /// no whitespace or forbidden symbol. The digit test parses the first character as an
        /// integer. For example, font2 passes, while 2font and font-size fail.
        /// </summary>
        public static bool IsValidIdentifier(string name)
        {
            bool result = ((name != null) && (name.Length > 0));
            int dummy;
            result = result && !Int32.TryParse(name.Substring(0, 1), out dummy);
            for (int i = 0; result && (i < name.Length); i++)
                result = IsValidIdentifierSymbol(name[i]);
            return result;
        }

        /// <summary>
        /// Accepts a value in one of three forms and puts it in result with quotes removed and
        /// escapes resolved; result is empty on failure. A backslash makes the next character
        /// literal and disappears itself. A quoted value must end with the same quote, may freely
        /// contain the other kind of quote, and may contain its own quote only when escaped. An
        /// unquoted value may contain neither quote unless it is escaped. Null or empty input
        /// fails.
        /// </summary>
        private static bool IsValidValue(string value, out string result)
        {
            result = "";
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            if (value.StartsWith("\""))
            {
                if (!value.EndsWith("\""))
                {
                    return false;
                }
                else
                {
                    // The loop stops before the closing quote, so 'it\'s' gives it's. A backslash
                    // right before the closing quote fails, because escaping that quote leaves the
                    // value unterminated.
                    for (int startIndex = 1; startIndex < value.Length - 1; startIndex++)
                    {
                        char c = value[startIndex];
                        if (c == '\\')
                        {
                            startIndex++;
                            if (startIndex < value.Length - 1)
                            {
                                c = value[startIndex];
                                result += c;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (c == '"')
                        {
                            return false;
                        }
                        else
                        {
                            result += c;
                        }
                    }
                }
            }
            else if (value.StartsWith("'"))
            {
                if (!value.EndsWith("'"))
                {
                    return false;
                }
                else
                {
                    for (int startIndex = 1; startIndex < value.Length - 1; startIndex++)
                    {
                        char c = value[startIndex];
                        if (c == '\\')
                        {
                            startIndex++;
                            if (startIndex < value.Length - 1)
                            {
                                c = value[startIndex];
                                result += c;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (c == '\'')
                        {
                            return false;
                        }
                        else
                        {
                            result += c;
                        }
                    }
                }
            }
            else
            {
                // The unquoted form scans every character. A backslash as the last character
                // fails, since it escapes nothing.
                for (int startIndex = 0; startIndex < value.Length; startIndex++)
                {
                    char c = value[startIndex];
                    if (c == '\\')
                    {
                        startIndex++;
                        if (startIndex < value.Length)
                        {
                            c = value[startIndex];
                            result += c;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (c == '"')
                    {
                        return false;
                    }
                    else if (c == '\'')
                    {
                        return false;
                    }
                    else
                    {
                        result += c;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Characters before the first unquoted '=' form the key, which must be a valid identifier.
        /// A quote or backslash in the key fails, and so does a second '=' outside quotes.
        /// Everything after the '=', quotes and backslashes included, is copied raw into value and
        /// then checked and unescaped by IsValidValue. For example, color='red' yields the key
        /// color and the value red.
        /// </summary>
        private static bool IsValidAttribute(string attribute, out string key, out string value)
        {
            int i = 0;
            key = "";
            value = null;

            bool left_squote_found = false;
            bool left_dquote_found = false;
            bool equal_sign_found = false;

            while (i < attribute.Length)
            {
                char c = attribute[i];

                // Escape pairs are kept whole so an escaped quote neither opens nor closes a
                // quoted section here. IsValidValue removes the backslash later.
                if (c == '\\')
                {
                    if (equal_sign_found)
                    {
                        if (value == null)
                        {
                            value = "";
                        }
                        value += c;
                        i++;
                        if (i < attribute.Length)
                        {
                            c = attribute[i];
                            value += c;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (left_squote_found)
                {
                    // Inside quotes every character, including '=', belongs to the value until the
                    // matching quote.
                    value += c;
                    if (c == '\'')
                    {
                        left_squote_found = false;
                    }
                }
                else if (left_dquote_found)
                {
                    value += c;
                    if (c == '"')
                    {
                        left_dquote_found = false;
                    }
                }
                else if (c == '=')
                {
                    if (!equal_sign_found)
                    {
                        if (IsValidIdentifier(key))
                        {
                            equal_sign_found = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (c == '\'')
                {
                    if (equal_sign_found)
                    {
                        left_squote_found = true;
                        if (value == null)
                        {
                            value = "";
                        }
                        value += c;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (c == '"')
                {
                    if (equal_sign_found)
                    {
                        left_dquote_found = true;
                        if (value == null)
                        {
                            value = "";
                        }
                        value += c;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (equal_sign_found)
                {
                    if (value == null)
                    {
                        value = "";
                    }
                    value += c;
                }
                else
                {
                    key += c;
                }
                i++;
            }

            // An attribute without '=' fails. A bare key= leaves value null, which IsValidValue
            // rejects.
            if ((equal_sign_found)  && IsValidValue(value, out value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The text starts at the identifier or at a leading '/', because a '&lt;' left in the
        /// identifier is a forbidden symbol. b&gt; gives isOpeningTag true and isClosingTag false,
        /// /b&gt; gives false and true, and b/&gt; or b /&gt; gives true and true. With
        /// expectedEndTag set, success needs a closing or self-closing tag whose lowercased
        /// identifier equals it, so an expectedEndTag with capitals never matches. Without it,
        /// success means an identifier was found. On failure, attributes may be null.
        /// </summary>
        public static bool IsValidTag(string tag, string expectedEndTag, out string identifier, out Dictionary<string, string> attributes, out bool isOpeningTag, out bool isClosingTag)
        {
            int i = 0;
            identifier = "";
            attributes = null;
            bool identifier_found = false;
            bool right_angular_bracket_found = false;
            string attribute = "";
            isOpeningTag = true;
            isClosingTag = false;
            
            bool left_squote_found = false;
            bool left_dquote_found = false;
            
            // Scanning stops after the first '>' outside quotes, and any text after it is ignored.
            while (i < tag.Length && !right_angular_bracket_found)
            {
                char c = tag[i];

                // Backslash pairs pass into the attribute untouched for IsValidAttribute to
                // interpret. A backslash before the identifier is complete fails.
                if (c == '\\')
                {
                    if (identifier_found)
                    {
                        attribute += c;
                        i++;
                        if (i < tag.Length)
                        {
                            c = tag[i];
                            attribute += c;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (left_squote_found)
                {
                    attribute += c;
                    if (c == '\'')
                    {
                        left_squote_found = false;
                    }
                }
                else if (left_dquote_found)
                {
                    attribute += c;
                    if (c == '"')
                    {
                        left_dquote_found = false;
                    }
                }
                else if (IsCharInArray(whitespaceSymbols, c) || (c == '>'))
                {
                    // Whitespace or '>' ends the current word. The first word is checked as the
                    // identifier and each later non-empty word as an attribute. Leading whitespace
                    // leaves the identifier empty and fails, while repeated whitespace later
                    // yields empty words, which are skipped.
                    if (identifier_found)
                    {
                        if (!String.IsNullOrEmpty(attribute))
                        {
                            string key = "";
                            string value = "";
                            if (IsValidAttribute(attribute, out key, out value))
                            {
                                if (attributes == null)
                                {
                                    attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                                }
                                // Keys compare case-insensitively and the first occurrence wins,
                                // so a color=red COLOR=blue> keeps color mapped to red.
                                if (!attributes.ContainsKey(key))
                                {
                                    attributes.Add(key, value);
                                }
                            }
                            else
                            {
                                return false;
                            }
                            attribute = "";
                        }
                    }
                    else
                    {
                        if (IsValidIdentifier(identifier))
                        {
                            identifier_found = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    if (c == '>')
                    {
                        right_angular_bracket_found = true;
                    }
                }
                else if (c == '\'')
                {
                    if (identifier_found)
                    {
                        attribute += c;
                        left_squote_found = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (c == '"')
                {
                    if (identifier_found)
                    {
                        attribute += c;
                        left_dquote_found = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (c == '/')
                {
                    // Inside an unquoted attribute value a slash is kept unless it closes the tag,
                    // as in src=a/b/>.
                    if (identifier_found && (attribute.IndexOf('=') >= 0) && (i + 1 < tag.Length) && (tag[i + 1] != '>'))
                    {
                        attribute += c;
                    }
                    else if (isClosingTag)
                    {
                        // Any further '/' after the first one fails, except a slash kept inside a
                        // value as described above.
                        return false;
                    }
                    else if (identifier_found)
                    {
                        isClosingTag = true;
                    }
                    else
                    {
                        // A '/' before any identifier character marks an end tag such as /b>. One
                        // that follows identifier characters, as in br/>, marks a self-closing tag
                        // and leaves isOpeningTag true.
                        if (identifier == "")
                        {
                            isOpeningTag = false;
                        }
                        isClosingTag = true;
                    }
                }
                else if (identifier_found)
                {
                    attribute += c;
                }
                else
                {
                    identifier += c;
                }
                ++i;
            }

            // End tags may not carry attributes.
            if (!isOpeningTag && (attributes != null))
            {
                return false;
            }

            // The identifier is returned in lower case for comparison. An empty dictionary
            // replaces null, so callers can read attributes after success.
            identifier = identifier.ToLower();
            if (attributes == null)
            {
                attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            if (identifier_found && !String.IsNullOrEmpty(expectedEndTag))
            {
                return isClosingTag && expectedEndTag.Equals(identifier);
            }
            else
            {
                return identifier_found;
            }
        }

        /// <summary>
        /// Copies characters from s, starting at index, into tag up to and including the first
        /// '&gt;' that is outside quotes and not escaped, leaving index just past it. For s =
        /// &lt;b&gt;x and index 1, tag becomes b&gt; and index becomes 3. The method returns false
        /// if s ends first or ends with a lone backslash. In that case index is at the end of s and
        /// tag holds the partial text.
        /// </summary>
        public static bool GetTag(string s, ref int index, out string tag)
        {
            tag = "";
            bool right_angular_bracket_found = false;

            bool left_squote_found = false;
            bool left_dquote_found = false;
            while (index < s.Length && !right_angular_bracket_found)
            {
                char c = s[index];
                // Escape pairs are copied whole, so an escaped quote or '>' neither toggles
                // quoting nor ends the tag.
                if (c == '\\')
                {
                    tag += c;
                    index++;
                    if (index < s.Length)
                    {
                        c = s[index];
                        tag += c;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (left_squote_found)
                {
                    if (c == '\'')
                    {
                        left_squote_found = false;
                    }
                    tag += c;
                }
                else if (left_dquote_found)
                {
                    if (c == '"')
                    {
                        left_dquote_found = false;
                    }
                    tag += c;
                }
                else
                {
                    // A '>' inside quotes belongs to a value, as in title='a>b'>, and does not end
                    // the tag.
                    if (c == '>')
                    {
                        right_angular_bracket_found = true;
                    }
                    else if (c == '\'')
                    {
                        left_squote_found = true;
                    }
                    else if (c == '"')
                    {
                        left_dquote_found = true;
                    }
                    tag += c;
                }
                index++;
            }
            return right_angular_bracket_found;
        }
    }
}
