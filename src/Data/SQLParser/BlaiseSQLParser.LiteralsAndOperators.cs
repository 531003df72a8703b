/*
 * Turns single tokens, or short token runs, into leaf values and operator markers for the parser's
 * larger rules, and holds the syntactic predicates those rules use to look ahead. Each rule peeks
 * at the next token with input.LA(1) and consumes it with Match. It builds its result only when
 * state.backtracking is zero, so during a predicate run it consumes the same tokens but returns
 * null, false or a bare return object. A failed match sets state.failed and the rule returns at
 * once, and every caller checks that flag after each sub-rule. EvaluatePredicate runs a fragment
 * one backtracking level deeper and rewinds the input afterwards, so predicates only look ahead.
 */
namespace PritaNor.Blaise.Data.SQLParser
{

using System;
using System.Globalization;
using Antlr.Runtime;

/// <summary>
/// The small rules of the grammar: literals, operators, date-time fields and type names, and the
/// syntactic predicates with which the rules in the other parts look ahead by backtracking.
/// </summary>
public partial class BlaiseSQLParser : Parser
{
	// $ANTLR start "constant"
	// constant returns [INode value] : ( nonNegativeInteger | Real | NULL | stringLiteral | intervalLiteral | HexLiteral | MAccessDateTime | Iso8601DateTime );
	[GrammarRule("constant")]
	private INode constant()
	{
		// Stays null while backtracking or after a failed match, because every branch below
		// assigns it only at backtracking level zero.
		INode value = null;

		BlaiseSQLParser.nonNegativeInteger_return i = null;
		StringValue s = null;
		IntervalValue iv = null;
		IToken t = null;

		// One token of lookahead picks the branch; both string-literal token kinds share the
		// stringLiteral branch, and an INTERVAL keyword hands the rest of the literal to
		// intervalLiteral.
		switch (input.LA(1))
		{
		case Integer:
			PushFollow(Follow._nonNegativeInteger_in_constant3511);
			i = nonNegativeInteger();
			PopFollow();
			if (state.failed) return value;
			if (state.backtracking == 0)
			{
				// nonNegativeInteger creates its return object before matching, so i is not null
				// here, and a failed match has already returned above.
				value = new IntegerValue(i.value);
			}
			break;
		case Real:
			t = (IToken)Match(input, Real, Follow._Real_in_constant3518); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = new DoubleValue(DoubleValue.Parse(t.Text));
			}
			break;
		case NULL:
			Match(input, NULL, Follow._NULL_in_constant3525); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = NullValue.Value;
			}
			break;
		case AsciiStringLiteral:
		case UnicodeStringLiteral:
			PushFollow(Follow._stringLiteral_in_constant3536);
			s = stringLiteral();
			PopFollow();
			if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = s;
			}
			break;
		case INTERVAL:
			PushFollow(Follow._intervalLiteral_in_constant3547);
			iv = intervalLiteral();
			PopFollow();
			if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = iv;
			}
			break;
		case HexLiteral:
			t = (IToken)Match(input, HexLiteral, Follow._HexLiteral_in_constant3554); if (state.failed) return value;
			// Substring(2) drops the two-character prefix and the rest is read as hexadecimal, so
			// 0x1F gives 1F, which is 31; at most eight digits fit, FFFFFFFF reads as -1, and a
			// longer run throws OverflowException.
			if (state.backtracking == 0)
			{
				// 0x1F: the digits after the prefix, read as hexadecimal.
				value = new IntegerValue(int.Parse(t.Text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
			}
			break;
		case MAccessDateTime:
			t = (IToken)Match(input, MAccessDateTime, Follow._MAccessDateTime_in_constant3563); if (state.failed) return value;
			// Trim('#') strips every leading and trailing hash before DateTime.Parse reads the
			// rest under the invariant culture; text that is not a date throws FormatException.
			if (state.backtracking == 0)
			{
				// #2012-03-31 10:30:00#: the text between the hashes.
				value = new DateTimeValue(DateTime.Parse(t.Text.Trim('#'), CultureInfo.InvariantCulture));
			}
			break;
		case Iso8601DateTime:
			t = (IToken)Match(input, Iso8601DateTime, Follow._Iso8601DateTime_in_constant3572); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				// RoundtripKind keeps the zone the text states: a trailing Z gives a UTC value, no
				// zone gives Unspecified, and an explicit offset is converted to local time.
				value = new DateTimeValue(DateTime.Parse(t.Text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
			}
			break;
		default:
			// While backtracking, an unexpected token only marks the rule failed so the enclosing
			// predicate reports no match; at level zero it is a syntax error.
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 70, 0, input);
		}
		return value;
	}
	// $ANTLR end "constant"

	// $ANTLR start "intervalLiteral"
	// intervalLiteral returns [IntervalValue value] : INTERVAL ( unaryOperator )? AsciiStringLiteral datetimeField ( LPAREN Integer RPAREN )? ;
	[GrammarRule("intervalLiteral")]
	private IntervalValue intervalLiteral()
	{
		IntervalValue value = null;

		ExpressionOperator sign = null;
		IToken s = null;
		DateTimeUnit unit = null;
		IToken p = null;

		Match(input, INTERVAL, Follow._INTERVAL_in_intervalLiteral3596); if (state.failed) return value;
		// The sign is optional; without PLUS or MINUS, sign stays null and so does the interval's
		// Operator.
		if (input.LA(1) == PLUS || input.LA(1) == MINUS)
		{
			PushFollow(Follow._unaryOperator_in_intervalLiteral3604);
			sign = unaryOperator();
			PopFollow();
			if (state.failed) return value;
		}
		// The amount must be an ASCII string literal, and its token text is wrapped in a
		// StringValue without further parsing.
		s = (IToken)Match(input, AsciiStringLiteral, Follow._AsciiStringLiteral_in_intervalLiteral3611); if (state.failed) return value;
		PushFollow(Follow._datetimeField_in_intervalLiteral3619);
		unit = datetimeField();
		PopFollow();
		if (state.failed) return value;
		// The value is built before the optional precision is read, so the branch below can set
		// Precision on the same object; INTERVAL '5' DAY (3) gives unit Day and Precision 3.
		if (state.backtracking == 0)
		{
			value = new IntervalValue(new StringValue(s.Text), unit);
			value.Operator = sign;
		}
		if (input.LA(1) == LPAREN)
		{
			Match(input, LPAREN, Follow._LPAREN_in_intervalLiteral3625); if (state.failed) return value;
			p = (IToken)Match(input, Integer, Follow._Integer_in_intervalLiteral3627); if (state.failed) return value;
			Match(input, RPAREN, Follow._RPAREN_in_intervalLiteral3631); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				// Guarded like the construction above, so value is never null here; int.Parse
				// throws OverflowException for digits beyond int.MaxValue.
				value.Precision = int.Parse(p.Text, CultureInfo.InvariantCulture);
			}
		}
		return value;
	}
	// $ANTLR end "intervalLiteral"

	// $ANTLR start "typeIdentifier"
	// typeIdentifier returns [string value] : NonQuotedIdentifier ;
	[GrammarRule("typeIdentifier")]
	private string typeIdentifier()
	{
		string value = null;

		// Only a non-quoted identifier is accepted, and its text is returned exactly as written.
		IToken t = (IToken)Match(input, NonQuotedIdentifier, Follow._NonQuotedIdentifier_in_typeIdentifier3490); if (state.failed) return value;
		if (state.backtracking == 0)
		{
			value = t.Text;
		}
		return value;
	}
	// $ANTLR end "typeIdentifier"

	// $ANTLR start "nonNegativeInteger"
	// nonNegativeInteger returns [int value] : Integer ;
	[GrammarRule("nonNegativeInteger")]
	private BlaiseSQLParser.nonNegativeInteger_return nonNegativeInteger()
	{
		BlaiseSQLParser.nonNegativeInteger_return retval = new BlaiseSQLParser.nonNegativeInteger_return();
		// Start is the first token of the rule, and Stop, taken with LT(-1) after the match, is
		// the last token consumed; both are recorded even during backtracking.
		retval.Start = input.LT(1);

		IToken t = (IToken)Match(input, Integer, Follow._Integer_in_nonNegativeInteger3649); if (state.failed) return retval;
		if (state.backtracking == 0)
		{
			// Parsed with the invariant culture; 2147483648 or more throws OverflowException.
			retval.value = int.Parse(t.Text, CultureInfo.InvariantCulture);
		}
		retval.Stop = input.LT(-1);
		return retval;
	}
	// $ANTLR end "nonNegativeInteger"

	// $ANTLR start "offsetInteger"
	// offsetInteger returns [int value] : Integer ;
	[GrammarRule("offsetInteger")]
	private BlaiseSQLParser.offsetInteger_return offsetInteger()
	{
		// Reads one Integer exactly as nonNegativeInteger does; only the return type differs.
		BlaiseSQLParser.offsetInteger_return retval = new BlaiseSQLParser.offsetInteger_return();
		retval.Start = input.LT(1);

		IToken t = (IToken)Match(input, Integer, Follow._Integer_in_offsetInteger3666); if (state.failed) return retval;
		if (state.backtracking == 0)
		{
			retval.value = int.Parse(t.Text, CultureInfo.InvariantCulture);
		}
		retval.Stop = input.LT(-1);
		return retval;
	}
	// $ANTLR end "offsetInteger"

	// $ANTLR start "unionOperator"
	// unionOperator returns [bool all] : UNION ( ALL )? ;
	[GrammarRule("unionOperator")]
	private bool unionOperator()
	{
		// False for UNION alone and true for UNION ALL; while backtracking it stays false even
		// when ALL is consumed.
		bool all = false;

		Match(input, UNION, Follow._UNION_in_unionOperator3836); if (state.failed) return all;
		if (input.LA(1) == ALL)
		{
			Match(input, ALL, Follow._ALL_in_unionOperator3843); if (state.failed) return all;
			if (state.backtracking == 0)
			{
				all = true;
			}
		}
		return all;
	}
	// $ANTLR end "unionOperator"

	// $ANTLR start "unaryOperator"
	// unaryOperator returns [ExpressionOperator value] : ( PLUS | MINUS );
	[GrammarRule("unaryOperator")]
	private ExpressionOperator unaryOperator()
	{
		ExpressionOperator value = null;

		// Maps PLUS and MINUS to the Plus and Minus markers; intervalLiteral calls this only after
		// checking for one of the two.
		switch (input.LA(1))
		{
		case PLUS:
			Match(input, PLUS, Follow._PLUS_in_unaryOperator3683); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Plus;
			}
			break;
		case MINUS:
			Match(input, MINUS, Follow._MINUS_in_unaryOperator3690); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Minus;
			}
			break;
		default:
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 79, 0, input);
		}
		return value;
	}
	// $ANTLR end "unaryOperator"

	// $ANTLR start "additiveOperator"
	// additiveOperator returns [ExpressionOperator value] : ( PLUS | MINUS | STRCONCAT );
	[GrammarRule("additiveOperator")]
	private ExpressionOperator additiveOperator()
	{
		ExpressionOperator value = null;

		// STRCONCAT is handled beside PLUS and MINUS, so concatenation is parsed at the same level
		// as addition and subtraction and maps to Concat.
		switch (input.LA(1))
		{
		case PLUS:
			Match(input, PLUS, Follow._PLUS_in_additiveOperator3707); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Plus;
			}
			break;
		case MINUS:
			Match(input, MINUS, Follow._MINUS_in_additiveOperator3714); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Minus;
			}
			break;
		case STRCONCAT:
			Match(input, STRCONCAT, Follow._STRCONCAT_in_additiveOperator3721); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Concat;
			}
			break;
		default:
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 80, 0, input);
		}
		return value;
	}
	// $ANTLR end "additiveOperator"

	// $ANTLR start "multiplicativeArithmeticOperator"
	// multiplicativeArithmeticOperator returns [ExpressionOperator value] : ( STAR | DIVIDE | MOD );
	[GrammarRule("multiplicativeArithmeticOperator")]
	private ExpressionOperator multiplicativeArithmeticOperator()
	{
		ExpressionOperator value = null;

		// STAR, DIVIDE and MOD map to Multiply, Divide and Modulo; any other token fails while
		// backtracking and throws NoViableAltException otherwise.
		switch (input.LA(1))
		{
		case STAR:
			Match(input, STAR, Follow._STAR_in_multiplicativeArithmeticOperator3742); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Multiply;
			}
			break;
		case DIVIDE:
			Match(input, DIVIDE, Follow._DIVIDE_in_multiplicativeArithmeticOperator3749); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Divide;
			}
			break;
		case MOD:
			Match(input, MOD, Follow._MOD_in_multiplicativeArithmeticOperator3756); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Modulo;
			}
			break;
		default:
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 81, 0, input);
		}
		return value;
	}
	// $ANTLR end "multiplicativeArithmeticOperator"

	// $ANTLR start "comparisonOperator"
	// comparisonOperator returns [ExpressionOperator value] : ( ASSIGNEQUAL | NOTEQUAL1 | NOTEQUAL2 | LESSTHANOREQUALTO1 | LESSTHAN | GREATERTHANOREQUALTO1 | GREATERTHAN );
	[GrammarRule("comparisonOperator")]
	private ExpressionOperator comparisonOperator()
	{
		ExpressionOperator value = null;

		// Seven tokens yield six operators: NOTEQUAL1 and NOTEQUAL2 both become NotEqual, so the
		// tree does not record which spelling appeared.
		switch (input.LA(1))
		{
		case ASSIGNEQUAL:
			Match(input, ASSIGNEQUAL, Follow._ASSIGNEQUAL_in_comparisonOperator3777); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Equal;
			}
			break;
		case NOTEQUAL1:
			Match(input, NOTEQUAL1, Follow._NOTEQUAL1_in_comparisonOperator3784); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.NotEqual;
			}
			break;
		case NOTEQUAL2:
			Match(input, NOTEQUAL2, Follow._NOTEQUAL2_in_comparisonOperator3791); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.NotEqual;
			}
			break;
		case LESSTHANOREQUALTO1:
			Match(input, LESSTHANOREQUALTO1, Follow._LESSTHANOREQUALTO1_in_comparisonOperator3798); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.LessOrEqual;
			}
			break;
		case LESSTHAN:
			Match(input, LESSTHAN, Follow._LESSTHAN_in_comparisonOperator3805); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Less;
			}
			break;
		case GREATERTHANOREQUALTO1:
			Match(input, GREATERTHANOREQUALTO1, Follow._GREATERTHANOREQUALTO1_in_comparisonOperator3812); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.GreaterOrEqual;
			}
			break;
		case GREATERTHAN:
			Match(input, GREATERTHAN, Follow._GREATERTHAN_in_comparisonOperator3819); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = ExpressionOperator.Greater;
			}
			break;
		default:
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 82, 0, input);
		}
		return value;
	}
	// $ANTLR end "comparisonOperator"

	// $ANTLR start "datetimeField"
	// datetimeField returns [DateTimeUnit value] : ( YEAR | MONTH | DAY | HOUR | MINUTE | SECOND );
	[GrammarRule("datetimeField")]
	private DateTimeUnit datetimeField()
	{
		DateTimeUnit value = null;

		// Returns one of the six shared DateTimeUnit instances, so every occurrence of the same
		// field yields the same object.
		switch (input.LA(1))
		{
		case YEAR:
			Match(input, YEAR, Follow._YEAR_in_datetimeField3863); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Year;
			}
			break;
		case MONTH:
			Match(input, MONTH, Follow._MONTH_in_datetimeField3870); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Month;
			}
			break;
		case DAY:
			Match(input, DAY, Follow._DAY_in_datetimeField3877); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Day;
			}
			break;
		case HOUR:
			Match(input, HOUR, Follow._HOUR_in_datetimeField3884); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Hour;
			}
			break;
		case MINUTE:
			Match(input, MINUTE, Follow._MINUTE_in_datetimeField3891); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Minute;
			}
			break;
		case SECOND:
			Match(input, SECOND, Follow._SECOND_in_datetimeField3898); if (state.failed) return value;
			if (state.backtracking == 0)
			{
				value = DateTimeUnit.Second;
			}
			break;
		default:
			if (state.backtracking > 0) { state.failed = true; return value; }
			throw new NoViableAltException("", 84, 0, input);
		}
		return value;
	}
	// $ANTLR end "datetimeField"

	protected override void InitDFAs()
	{
		// The base tables are set up first; dfa45 is then built with SpecialStateTransition45 as
		// the callback for its special states.
		base.InitDFAs();
		dfa45 = new DFA45(this, SpecialStateTransition45);
	}

	// The syntactic predicates: each fragment parses what its predicate looks for, with no actions
	// (they run while backtracking), and EvaluatePredicate tells whether it matched.
	private void synpred1_BlaiseSQL_fragment()
	{
		PushFollow(Follow._bracketedSearchCondition_in_synpred1_BlaiseSQL1491);
		this.bracketedSearchCondition();
		PopFollow();
	}

	/// <summary>
	/// Looks for a whole selectStatement, as synpred8 does; the two serve different decisions in
	/// the larger rules.
	/// </summary>
	private void synpred2_BlaiseSQL_fragment()
	{
		PushFollow(Follow._selectStatement_in_synpred2_BlaiseSQL1752);
		this.selectStatement();
		PopFollow();
	}

	private void synpred3_BlaiseSQL_fragment()
	{
		PushFollow(Follow._alias2_in_synpred3_BlaiseSQL1976);
		this.alias2();
		PopFollow();
	}

	private void synpred4_BlaiseSQL_fragment()
	{
		PushFollow(Follow._tableColumns_in_synpred4_BlaiseSQL2013);
		this.tableColumns();
		PopFollow();
	}

	private void synpred5_BlaiseSQL_fragment()
	{
		PushFollow(Follow._joinedTables_in_synpred5_BlaiseSQL2152);
		this.joinedTables();
		PopFollow();
	}

	private void synpred6_BlaiseSQL_fragment()
	{
		PushFollow(Follow._queryExpression_in_synpred6_BlaiseSQL2175);
		this.queryExpression();
		PopFollow();
	}

	private void synpred7_BlaiseSQL_fragment()
	{
		PushFollow(Follow._function_in_synpred7_BlaiseSQL2223);
		this.function();
		PopFollow();
	}

	private void synpred8_BlaiseSQL_fragment()
	{
		PushFollow(Follow._selectStatement_in_synpred8_BlaiseSQL2658);
		this.selectStatement();
		PopFollow();
	}

	/// <summary>
	/// The same function check as synpred7, used at another decision.
	/// </summary>
	private void synpred9_BlaiseSQL_fragment()
	{
		PushFollow(Follow._function_in_synpred9_BlaiseSQL2756);
		this.function();
		PopFollow();
	}

	/// <summary>
	/// Runs a predicate fragment with backtracking on, then rewinds the input, so the fragment
	/// only looks ahead; true when it matched.
	/// </summary>
	private bool EvaluatePredicate(Action fragment)
	{
		bool success = false;
		// Raising the level turns off the actions in every rule the fragment calls, and levels
		// nest when a predicate runs inside another one.
		state.backtracking++;
		// Mark saves the position, so Rewind below undoes every token the fragment consumed,
		// whether it matched or not.
		int start = input.Mark();
		try
		{
			fragment();
		}
		catch (RecognitionException)
		{
			// A rule that throws instead of setting the flag also counts as no match.
			state.failed = true;
		}
		success = !state.failed;
		// Rewinding, lowering the level and clearing the flag put the caller back exactly where it
		// stood, so a failed look-ahead does not leave a pending failure in the real parse.
		input.Rewind(start);
		state.backtracking--;
		state.failed = false;
		return success;
	}
}
}
