#pragma warning disable 168, 219
#pragma warning disable 162

namespace PritaNor.Blaise.Data.SQLParser {

using System;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


public partial class BlaiseSQLParser : Parser {
	/// <summary>
	/// Indexed by token type, so entry n is the display name of type n; the first four entries are
	/// the runtime's reserved names for invalid, end-of-rule and the tree down/up markers, and the
	/// rest are in ordinal string order.
	/// </summary>
	internal static readonly string[] tokenNames
	
		= new string[]
			{
				"<invalid>", "<EOR>", "<DOWN>", "<UP>", "ALL", "AND", "ANY", "AS", 
				"ASC", "ASSIGNEQUAL", "AsciiStringLiteral", "AsciiStringRun", "BETWEEN", "BY", 
				"CASE", "CAST", "COLON", "COMMA", "CREATE", "CROSS", "DATABASE", "DAY", 
				"DEFAULT", "DELETE", "DESC", "DISTINCT", "DIVIDE", "DOT", "DOT_STAR", "DROP", 
				"Digit", "ELSE", "END", "ESCAPE", "EXISTS", "EXTRACT", "Exponent", "FIELDFILTER", 
				"FOR", "FROM", "FULL", "GREATERTHAN", "GREATERTHANOREQUALTO1", "GROUP", 
				"HAVING", "HOUR", "HexLiteral", "IN", "INNER", "INSERT", "INTERVAL", "INTO", 
				"IS", "Int", "Integer", "Iso8601DateTime", "JOIN", "LAST", "LEFT", "LESSTHAN", 
				"LESSTHANOREQUALTO1", "LIKE", "LIMIT", "LPAREN", "Letter", "MAccessDateTime", 
				"MINUS", "MINUTE", "MOD", "MONTH", "NOT", "NOTEQUAL1", "NOTEQUAL2", "NULL", 
				"NonQuotedIdentifier", "Number", "OFFSET", "ON", "OR", "ORDER", "ORDERBY", 
				"OUTER", "PLACEHOLDER", "PLUS", "QuotedIdentifier", "RECORDFILTER", "RIGHT", 
				"RPAREN", "Real", "SECOND", "SELECT", "SET", "SOME", "STAR", "STRCONCAT", 
				"SUBSTRING", "TABLE", "THEN", "TOP", "TRIGRAMINDEX", "UNION", "UPDATE", 
				"UnicodeStringLiteral", "UnicodeStringRun", "VALUES", "Variable", "WHEN", 
				"WHERE", "Whitespace", "WordTail", "YEAR"
			};


	/// <summary>
	/// Return scope for a rule that yields a non-negative integer; the number is left in value,
	/// next to the start and stop tokens the base scope carries.
	/// </summary>
	private sealed class nonNegativeInteger_return : ParserRuleReturnScope<IToken> {
		public int value;
	};

	/// <summary>
	/// Same shape as nonNegativeInteger_return, for an offset; value stays 0 until the rule assigns
	/// it.
	/// </summary>
	private sealed class offsetInteger_return : ParserRuleReturnScope<IToken> {
		public int value;
	};


	/// <summary>
	/// Zero-length, so no decision is listed as able to backtrack.
	/// </summary>
	static readonly bool[] decisionCanBacktrack = new bool[0];
	/// <summary>
	/// Each of the four cases reads the next token and yields a target state of 3, 4, 5 or 6. For
	/// example, in case 0 an ASSIGNEQUAL with synpred3 true gives 4, a DOT gives 5 and a COMMA
	/// gives 3. A token matching no branch fails quietly while backtracking and throws otherwise.
	/// </summary>
	private int SpecialStateTransition45(DFA dfa, int s, IIntStream _input) //throws NoViableAltException
	{
			ITokenStream input = (ITokenStream)_input;
		int _s = s;
		switch ( s )
		{
               	case 0 : 
                   	int LA45_10 = input.LA(1);
                   	 
                   	// The index is saved before Rewind so the Seek below can return the stream to
                   	// this point, and s is reset to -1 so a token matching no branch reaches the
                   	// error path.
                   	int index45_10 = input.Index;
                   	input.Rewind();
                   	s = -1;
                   	// ASSIGNEQUAL counts only when synpred3 also holds, while DOT needs no
                   	// predicate and always leads to 5.
                   	if ( (LA45_10 == ASSIGNEQUAL) && (EvaluatePredicate(synpred3_BlaiseSQL_fragment)) ) { s = 4; }

                   	else if ( (LA45_10 == DOT) ) { s = 5; }

                   	else if ( (LA45_10 == DOT_STAR) && (EvaluatePredicate(synpred4_BlaiseSQL_fragment)) ) { s = 6; }

                   	else if ( (LA45_10 == TokenTypes.EndOfFile || LA45_10 == AS || LA45_10 == COMMA || LA45_10 == DIVIDE || LA45_10 == FROM || LA45_10 == GROUP || LA45_10 == LPAREN || LA45_10 == MINUS || LA45_10 == MOD || LA45_10 == NonQuotedIdentifier || (LA45_10 >= ORDER && LA45_10 <= ORDERBY) || (LA45_10 >= PLUS && LA45_10 <= RECORDFILTER) || LA45_10 == RPAREN || (LA45_10 >= STAR && LA45_10 <= STRCONCAT) || LA45_10 == UNION || LA45_10 == WHERE) ) { s = 3; }

                   	 
                   	// Restores the saved position whichever branch was taken, so this check
                   	// consumes no tokens.
                   	input.Seek(index45_10);
                   	// A value of -1 means nothing matched, and break leads to the failure handling
                   	// after the switch.
                   	if ( s >= 0 ) return s;
                   	break;
               	// Unlike case 0, this state has no ASSIGNEQUAL branch, and LPAREN is not among the
               	// tokens leading to 3.
               	case 1 : 
                   	int LA45_6 = input.LA(1);
                   	 
                   	int index45_6 = input.Index;
                   	input.Rewind();
                   	s = -1;
                   	if ( (LA45_6 == DOT_STAR) && (EvaluatePredicate(synpred4_BlaiseSQL_fragment)) ) { s = 6; }

                   	else if ( (LA45_6 == DOT) ) { s = 5; }

                   	else if ( (LA45_6 == TokenTypes.EndOfFile || LA45_6 == AS || LA45_6 == COMMA || LA45_6 == DIVIDE || LA45_6 == FROM || LA45_6 == GROUP || LA45_6 == MINUS || LA45_6 == MOD || LA45_6 == NonQuotedIdentifier || (LA45_6 >= ORDER && LA45_6 <= ORDERBY) || (LA45_6 >= PLUS && LA45_6 <= RECORDFILTER) || LA45_6 == RPAREN || (LA45_6 >= STAR && LA45_6 <= STRCONCAT) || LA45_6 == UNION || LA45_6 == WHERE) ) { s = 3; }

                   	 
                   	input.Seek(index45_6);
                   	if ( s >= 0 ) return s;
                   	break;
               	// Same tests as case 1, applied to the token read for this state.
               	case 2 : 
                   	int LA45_7 = input.LA(1);
                   	 
                   	int index45_7 = input.Index;
                   	input.Rewind();
                   	s = -1;
                   	if ( (LA45_7 == DOT_STAR) && (EvaluatePredicate(synpred4_BlaiseSQL_fragment)) ) { s = 6; }

                   	else if ( (LA45_7 == DOT) ) { s = 5; }

                   	else if ( (LA45_7 == TokenTypes.EndOfFile || LA45_7 == AS || LA45_7 == COMMA || LA45_7 == DIVIDE || LA45_7 == FROM || LA45_7 == GROUP || LA45_7 == MINUS || LA45_7 == MOD || LA45_7 == NonQuotedIdentifier || (LA45_7 >= ORDER && LA45_7 <= ORDERBY) || (LA45_7 >= PLUS && LA45_7 <= RECORDFILTER) || LA45_7 == RPAREN || (LA45_7 >= STAR && LA45_7 <= STRCONCAT) || LA45_7 == UNION || LA45_7 == WHERE) ) { s = 3; }

                   	 
                   	input.Seek(index45_7);
                   	if ( s >= 0 ) return s;
                   	break;
               	// Keeps case 0's ASSIGNEQUAL and synpred3 branch, but LPAREN is not among the
               	// tokens leading to 3.
               	case 3 : 
                   	int LA45_13 = input.LA(1);
                   	 
                   	int index45_13 = input.Index;
                   	input.Rewind();
                   	s = -1;
                   	if ( (LA45_13 == ASSIGNEQUAL) && (EvaluatePredicate(synpred3_BlaiseSQL_fragment)) ) { s = 4; }

                   	else if ( (LA45_13 == DOT) ) { s = 5; }

                   	else if ( (LA45_13 == DOT_STAR) && (EvaluatePredicate(synpred4_BlaiseSQL_fragment)) ) { s = 6; }

                   	else if ( (LA45_13 == TokenTypes.EndOfFile || LA45_13 == AS || LA45_13 == COMMA || LA45_13 == DIVIDE || LA45_13 == FROM || LA45_13 == GROUP || LA45_13 == MINUS || LA45_13 == MOD || LA45_13 == NonQuotedIdentifier || (LA45_13 >= ORDER && LA45_13 <= ORDERBY) || (LA45_13 >= PLUS && LA45_13 <= RECORDFILTER) || LA45_13 == RPAREN || (LA45_13 >= STAR && LA45_13 <= STRCONCAT) || LA45_13 == UNION || LA45_13 == WHERE) ) { s = 3; }

                   	 
                   	input.Seek(index45_13);
                   	if ( s >= 0 ) return s;
                   	break;
		}
		// While backtracking, a miss is reported through state.failed and -1 instead of an
		// exception, so the enclosing attempt can try another path.
		if (state.backtracking > 0) {state.failed = true; return -1;}
		// _s holds the state number as passed in, because s was overwritten inside the case.
		NoViableAltException nvae45 =
		    new NoViableAltException(dfa.Description, 45, _s, input);
		// When dfa is a DFA45, its Error override does nothing, so the thrown exception is the
		// only report.
		dfa.Error(nvae45);
		throw nvae45;
	}

	/// <summary>
	/// Its tables are unpacked once when the class is initialised, shared by every instance, and
	/// handed to the base fields in the constructor.
	/// </summary>
	private class DFA45 : DFA
	{
		private const string DFA45_eotS =
			"\t\uFFFF";
		private const string DFA45_eofS =
			"";
		private const string DFA45_minS =
			"";
		private const string DFA45_maxS =
			"";
		private const string DFA45_acceptS =
			"";
		private const string DFA45_specialS =
			"";
		private static readonly string[] DFA45_transitionS =
			{
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				""
			};

		private static readonly short[] DFA45_eot = DFA.UnpackEncodedString(DFA45_eotS);
		private static readonly short[] DFA45_eof = DFA.UnpackEncodedString(DFA45_eofS);
		private static readonly char[] DFA45_min = DFA.UnpackEncodedStringToUnsignedChars(DFA45_minS);
		private static readonly char[] DFA45_max = DFA.UnpackEncodedStringToUnsignedChars(DFA45_maxS);
		private static readonly short[] DFA45_accept = DFA.UnpackEncodedString(DFA45_acceptS);
		private static readonly short[] DFA45_special = DFA.UnpackEncodedString(DFA45_specialS);
		private static readonly short[][] DFA45_transition;

		/// <summary>
		/// Builds one transition row for each entry of DFA45_transitionS, nine here.
		/// </summary>
		static DFA45()
		{
			int numStates = DFA45_transitionS.Length;
			DFA45_transition = new short[numStates][];
			for ( int i=0; i < numStates; i++ )
			{
				DFA45_transition[i] = DFA.UnpackEncodedString(DFA45_transitionS[i]);
			}
		}

		/// <summary>
		/// The handler goes to the base constructor, and the static tables are assigned to the base
		/// fields without copying.
		/// </summary>
		public DFA45( BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition )
			: base(specialStateTransition)
		{
			this.recognizer = recognizer;
			this.decisionNumber = 45;
			this.eot = DFA45_eot;
			this.eof = DFA45_eof;
			this.min = DFA45_min;
			this.max = DFA45_max;
			this.accept = DFA45_accept;
			this.special = DFA45_special;
			this.transition = DFA45_transition;
		}

		/// <summary>
		/// This text goes into the NoViableAltException built in SpecialStateTransition45, and its
		/// three alternatives line up with the values 1, 2 and 3 that Predict returns.
		/// </summary>
		public override string Description { get { return "428:4: ( ( alias2 )=> (a= alias2 e= expression ) | ( tableColumns )=>t= tableColumns |e= expression (a= alias1 )? )"; } }

		/// <summary>
		/// Left empty, so reporting a no-viable-alternative error has no side effect here.
		/// </summary>
		public override void Error(NoViableAltException nvae)
		{
		}

		// The state tables above are empty, so the decision is taken as its description reads: the
		// syntactic predicates in order, else the last alternative.
		public override int Predict(IIntStream input)
		{
			// The recognizer given to the constructor must be a BlaiseSQLParser, or this cast
			// throws InvalidCastException.
			BlaiseSQLParser parser = (BlaiseSQLParser)recognizer;
			// synpred3 is tried first, so if both predicates would hold, 1 is returned and
			// synpred4 is never evaluated.
			if (parser.EvaluatePredicate(parser.synpred3_BlaiseSQL_fragment)) return 1;
			if (parser.EvaluatePredicate(parser.synpred4_BlaiseSQL_fragment)) return 2;
			// Reached when neither predicate holds; this picks the plain expression with an
			// optional alias, so Predict never reports a failure itself.
			return 3;
		}
	}
}
}
#pragma warning restore 162
#pragma warning restore 168
