/*
 * Produces one token per mTokens call, choosing the kind from the first character: a whitespace
 * run, a word, a number, a quoted run, or an operator. All lookahead goes through Peek, which
 * lower-cases, so letter tests use lower case ('n', 'x', 'e', 't') and still match upper-case
 * source. Unknown characters throw NoViableAltException, and quotes or brackets left open at end
 * of input throw MismatchedTokenException.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Lexer of the SQL dialect that BlaiseSQLParser reads, with the parser's token types. Keywords
	/// and names are matched in any letter case; the token text keeps the casing of the source.
	/// Whitespace goes to the hidden channel.
	/// </summary>
	public class BlaiseSQLLexer : Lexer
	{
		/// <summary>
		/// A word missing from this table becomes a NonQuotedIdentifier; ORDERBY written as one
		/// word is also a keyword.
		/// </summary>
		private static readonly Dictionary<string, int> Keywords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			{ "ALL", BlaiseSQLParser.ALL }, { "AND", BlaiseSQLParser.AND }, { "ANY", BlaiseSQLParser.ANY },
			{ "AS", BlaiseSQLParser.AS }, { "ASC", BlaiseSQLParser.ASC }, { "BETWEEN", BlaiseSQLParser.BETWEEN },
			{ "BY", BlaiseSQLParser.BY }, { "CASE", BlaiseSQLParser.CASE }, { "CAST", BlaiseSQLParser.CAST },
			{ "CREATE", BlaiseSQLParser.CREATE }, { "CROSS", BlaiseSQLParser.CROSS }, { "DATABASE", BlaiseSQLParser.DATABASE },
			{ "DAY", BlaiseSQLParser.DAY }, { "DEFAULT", BlaiseSQLParser.DEFAULT }, { "DELETE", BlaiseSQLParser.DELETE },
			{ "DESC", BlaiseSQLParser.DESC }, { "DISTINCT", BlaiseSQLParser.DISTINCT }, { "DROP", BlaiseSQLParser.DROP },
			{ "ELSE", BlaiseSQLParser.ELSE }, { "END", BlaiseSQLParser.END }, { "ESCAPE", BlaiseSQLParser.ESCAPE },
			{ "EXISTS", BlaiseSQLParser.EXISTS }, { "EXTRACT", BlaiseSQLParser.EXTRACT }, { "FIELDFILTER", BlaiseSQLParser.FIELDFILTER },
			{ "FOR", BlaiseSQLParser.FOR }, { "FROM", BlaiseSQLParser.FROM }, { "FULL", BlaiseSQLParser.FULL },
			{ "GROUP", BlaiseSQLParser.GROUP }, { "HAVING", BlaiseSQLParser.HAVING }, { "HOUR", BlaiseSQLParser.HOUR },
			{ "IN", BlaiseSQLParser.IN }, { "INNER", BlaiseSQLParser.INNER }, { "INSERT", BlaiseSQLParser.INSERT },
			{ "INTERVAL", BlaiseSQLParser.INTERVAL }, { "INTO", BlaiseSQLParser.INTO }, { "IS", BlaiseSQLParser.IS },
			{ "JOIN", BlaiseSQLParser.JOIN }, { "LAST", BlaiseSQLParser.LAST }, { "LEFT", BlaiseSQLParser.LEFT },
			{ "LIKE", BlaiseSQLParser.LIKE }, { "LIMIT", BlaiseSQLParser.LIMIT }, { "MINUTE", BlaiseSQLParser.MINUTE },
			{ "MONTH", BlaiseSQLParser.MONTH }, { "NOT", BlaiseSQLParser.NOT }, { "NULL", BlaiseSQLParser.NULL },
			{ "OFFSET", BlaiseSQLParser.OFFSET }, { "ON", BlaiseSQLParser.ON }, { "OR", BlaiseSQLParser.OR },
			{ "ORDER", BlaiseSQLParser.ORDER }, { "ORDERBY", BlaiseSQLParser.ORDERBY }, { "OUTER", BlaiseSQLParser.OUTER },
			{ "RECORDFILTER", BlaiseSQLParser.RECORDFILTER }, { "RIGHT", BlaiseSQLParser.RIGHT }, { "SECOND", BlaiseSQLParser.SECOND },
			{ "SELECT", BlaiseSQLParser.SELECT }, { "SET", BlaiseSQLParser.SET }, { "SOME", BlaiseSQLParser.SOME },
			{ "SUBSTRING", BlaiseSQLParser.SUBSTRING }, { "TABLE", BlaiseSQLParser.TABLE }, { "THEN", BlaiseSQLParser.THEN },
			{ "TOP", BlaiseSQLParser.TOP }, { "TRIGRAMINDEX", BlaiseSQLParser.TRIGRAMINDEX }, { "UNION", BlaiseSQLParser.UNION },
			{ "UPDATE", BlaiseSQLParser.UPDATE }, { "VALUES", BlaiseSQLParser.VALUES }, { "WHEN", BlaiseSQLParser.WHEN },
			{ "WHERE", BlaiseSQLParser.WHERE }, { "YEAR", BlaiseSQLParser.YEAR }
		};

		public BlaiseSQLLexer()
		{
		}

		public BlaiseSQLLexer(ICharStream input)
			: base(input)
		{
		}

		public override string GrammarFileName
		{
			get
			{
				return "BlaiseSQL.g";
			}
		}

		public override void mTokens()
		{
			int c = Peek(1);

			if (char.IsWhiteSpace((char)c))
			{
				// The whole run becomes one Whitespace token.
				while (Peek(1) != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)Peek(1)))
				{
					input.Consume();
				}
				state.type = BlaiseSQLParser.Whitespace;
				state.channel = TokenChannels.Hidden;
			}
			else if (IsLetter(c))
			{
				// N'...' is a Unicode string; any other word is a keyword or a name.
				if (c == 'n' && Peek(2) == '\'')
				{
					// Consumes the n so that MatchStringRun starts on the quote; N'abc' becomes
					// one UnicodeStringLiteral, while a word like "name" takes the word path
					// below.
					input.Consume();
					MatchStringRun();
					state.type = BlaiseSQLParser.UnicodeStringLiteral;
					return;
				}
				// Names may hold letters, digits and underscores after the first letter, for
				// example col_1.
				while (IsLetter(Peek(1)) || IsDigit(Peek(1)))
				{
					input.Consume();
				}
				int keyword;
				// Text is the consumed slice; the dictionary ignores case, so "Select" and
				// "SELECT" give the same keyword.
				state.type = Keywords.TryGetValue(Text, out keyword) ? keyword : BlaiseSQLParser.NonQuotedIdentifier;
			}
			else if (IsDigit(c))
			{
				MatchNumber();
			}
			else
			{
				switch (c)
				{
					case '\'':
						// 'it''s' stays one literal; the doubled quote is handled in
						// MatchStringRun.
						MatchStringRun();
						state.type = BlaiseSQLParser.AsciiStringLiteral;
						break;
					case '[':
						// The token text keeps the brackets, and it ends at the first ']', so
						// [FORMID] is a single QuotedIdentifier.
						MatchUntil(']');
						state.type = BlaiseSQLParser.QuotedIdentifier;
						break;
					case '"':
						MatchUntil('"');
						state.type = BlaiseSQLParser.QuotedIdentifier;
						break;
					case '#':
						// The run between two hash signs, hashes included, becomes one
						// MAccessDateTime token.
						MatchUntil('#');
						state.type = BlaiseSQLParser.MAccessDateTime;
						break;
					case '@':
						// Takes "@p1" or "@name" whole, the forms BlaiseCommandBuilder generates;
						// a lone '@' still yields a Variable.
						input.Consume();
						while (IsLetter(Peek(1)) || IsDigit(Peek(1)))
						{
							input.Consume();
						}
						state.type = BlaiseSQLParser.Variable;
						break;
					case '<':
						// Takes the longest match: "<>" becomes NOTEQUAL1, "<=" becomes
						// LESSTHANOREQUALTO1, and '<' alone becomes LESSTHAN.
						input.Consume();
						if (Peek(1) == '>')
						{
							input.Consume();
							state.type = BlaiseSQLParser.NOTEQUAL1;
						}
						else if (Peek(1) == '=')
						{
							input.Consume();
							state.type = BlaiseSQLParser.LESSTHANOREQUALTO1;
						}
						else
						{
							state.type = BlaiseSQLParser.LESSTHAN;
						}
						break;
					case '>':
						input.Consume();
						if (Peek(1) == '=')
						{
							input.Consume();
							state.type = BlaiseSQLParser.GREATERTHANOREQUALTO1;
						}
						else
						{
							state.type = BlaiseSQLParser.GREATERTHAN;
						}
						break;
					case '!':
						// Matches both characters; a '!' followed by anything else fails to match.
						Match("!=");
						state.type = BlaiseSQLParser.NOTEQUAL2;
						break;
					case '|':
						Match("||");
						state.type = BlaiseSQLParser.STRCONCAT;
						break;
					case '.':
						// "t.*" yields DOT_STAR, and "t.col" yields DOT between two names.
						input.Consume();
						if (Peek(1) == '*')
						{
							input.Consume();
							state.type = BlaiseSQLParser.DOT_STAR;
						}
						else
						{
							state.type = BlaiseSQLParser.DOT;
						}
						break;
					default:
						state.type = SingleCharType(c);
						// Zero means no single-character token fits; the check runs before
						// anything is consumed.
						if (state.type == 0)
						{
							throw new NoViableAltException("", 0, 0, input);
						}
						input.Consume();
						break;
				}
			}
		}

		private static int SingleCharType(int c)
		{
			switch (c)
			{
				case '=': return BlaiseSQLParser.ASSIGNEQUAL;
				case '(': return BlaiseSQLParser.LPAREN;
				case ')': return BlaiseSQLParser.RPAREN;
				case ',': return BlaiseSQLParser.COMMA;
				case '*': return BlaiseSQLParser.STAR;
				case '/': return BlaiseSQLParser.DIVIDE;
				case '%': return BlaiseSQLParser.MOD;
				case '+': return BlaiseSQLParser.PLUS;
				case '-': return BlaiseSQLParser.MINUS;
				case ':': return BlaiseSQLParser.COLON;
				case '?': return BlaiseSQLParser.PLACEHOLDER;
				default: return 0;
			}
		}

		/// <summary>
		/// Integer, Real (1.5, 1e3, 1.5E-3), HexLiteral (0x1F) or Iso8601DateTime
		/// (2012-03-31T10:30 with optional seconds).
		/// </summary>
		private void MatchNumber()
		{
			// Needs at least one hex digit, so a bare "0x" lexes as Integer 0 followed by the word
			// x; "0X1F" is hex too, because Peek lower-cases.
			if (Peek(1) == '0' && Peek(2) == 'x' && IsHexDigit(Peek(3)))
			{
				input.Consume();
				input.Consume();
				while (IsHexDigit(Peek(1)))
				{
					input.Consume();
				}
				state.type = BlaiseSQLParser.HexLiteral;
				return;
			}
			// Checked before integers, so 2012-03-31T10:30 is not split into 2012 followed by -03.
			if (IsIso8601DateTime())
			{
				// Goes on past the checked pattern, so seconds and fractions such as 10:30:15.5
				// stay in the same token.
				while (IsDigit(Peek(1)) || Peek(1) == '-' || Peek(1) == ':' || Peek(1) == 't' || Peek(1) == '.')
				{
					input.Consume();
				}
				state.type = BlaiseSQLParser.Iso8601DateTime;
				return;
			}
			state.type = BlaiseSQLParser.Integer;
			ConsumeDigits();
			// A digit must follow the dot: "1.5" is Real, while "1." is Integer 1 followed by DOT.
			if (Peek(1) == '.' && IsDigit(Peek(2)))
			{
				input.Consume();
				ConsumeDigits();
				state.type = BlaiseSQLParser.Real;
			}
			// The exponent needs a digit, or a sign and a digit: 1e3 and 1E-3 are Real, while "1e"
			// is Integer 1 followed by the word e.
			if (Peek(1) == 'e' && (IsDigit(Peek(2)) || ((Peek(2) == '+' || Peek(2) == '-') && IsDigit(Peek(3)))))
			{
				input.Consume();
				// Steps over the sign when there is one.
				if (!IsDigit(Peek(1)))
				{
					input.Consume();
				}
				ConsumeDigits();
				state.type = BlaiseSQLParser.Real;
			}
		}

		/// <summary>Looks ahead for dddd-dd-ddTdd:dd.</summary>
		private bool IsIso8601DateTime()
		{
			// Each 'd' stands for any digit, and 't' is lower case because Peek lower-cases. This
			// only looks ahead and consumes nothing.
			const string pattern = "dddd-dd-ddtdd:dd";
			for (int i = 0; i < pattern.Length; i++)
			{
				int c = Peek(i + 1);
				if (pattern[i] == 'd' ? !IsDigit(c) : c != pattern[i])
				{
					return false;
				}
			}
			return true;
		}

		private void ConsumeDigits()
		{
			while (IsDigit(Peek(1)))
			{
				input.Consume();
			}
		}

		/// <summary>A quoted string; a doubled quote inside it stands for one quote.</summary>
		private void MatchStringRun()
		{
			// Consumes the opening quote; for N'...' the n was consumed before this call.
			Match('\'');
			while (true)
			{
				int c = Peek(1);
				if (c == CharStreamConstants.EndOfFile)
				{
					throw new MismatchedTokenException('\'', input);
				}
				input.Consume();
				if (c == '\'')
				{
					// A quote followed by another quote is an escaped pair and the run continues;
					// a lone quote closes the string.
					if (Peek(1) != '\'')
					{
						break;
					}
					input.Consume();
				}
			}
		}

		private void MatchUntil(char close)
		{
			// Consumes the opening character; for '#' and '"' the closing character is the same
			// one.
			input.Consume();
			while (Peek(1) != close)
			{
				if (Peek(1) == CharStreamConstants.EndOfFile)
				{
					throw new MismatchedTokenException(close, input);
				}
				input.Consume();
			}
			input.Consume();
		}

		/// <summary>The character ahead, lower-cased, whatever stream the lexer reads.</summary>
		private int Peek(int i)
		{
			int c = input.LA(i);
			// End of input is passed through uncast, so it never turns into a character.
			return c == CharStreamConstants.EndOfFile ? c : char.ToLowerInvariant((char)c);
		}

		private static bool IsLetter(int c)
		{
			// End of input is excluded before the cast; underscore counts as a letter, so names
			// may start with it.
			return c == '_' || (c != CharStreamConstants.EndOfFile && char.IsLetter((char)c));
		}

		private static bool IsDigit(int c)
		{
			// Only ASCII 0 to 9, unlike char.IsDigit.
			return c >= '0' && c <= '9';
		}

		private static bool IsHexDigit(int c)
		{
			// Only lower case is needed, because Peek has already lowered the character.
			return IsDigit(c) || (c >= 'a' && c <= 'f');
		}
	}
}
