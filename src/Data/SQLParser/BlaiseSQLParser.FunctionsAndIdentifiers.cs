/*
 * Parses SQL function calls, CASE and CAST expressions, dotted object names, string literals and
 * identifiers into the syntax-tree objects the rest of the parser consumes. Each rule peeks at the
 * next token with input.LA(1) to choose a branch, consumes tokens with Match, and calls other
 * rules between PushFollow and PopFollow. After every Match or sub-rule call, the code checks
 * state.failed and returns at once if it is set. Objects are built only when state.backtracking is
 * zero, so a speculative parse leaves the tree untouched and reports success or failure through
 * state.failed alone. The conditional EnterRule/LeaveRule pairs are empty trace hooks placed
 * between the rules.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

namespace PritaNor.Blaise.Data.SQLParser 
{
using System;
using Antlr.Runtime;
using Stack 			= System.Collections.Stack;
using IList 			= System.Collections.IList;
using ArrayList 		= System.Collections.ArrayList;


public partial class BlaiseSQLParser : Parser
{
	// $ANTLR start "genericFunction"
	[GrammarRule("genericFunction")]
	private FunctionCall genericFunction(
	)
	{
		// Stays null whenever the rule runs speculatively or fails early, so callers must rely on
		// state.failed rather than on a null check to tell whether the input matched.
		FunctionCall thisFunction = null ;

		IToken name = null;
		IExpression argument = null;
		IToken ke = null;
		IToken star = null;
		IExpression expr = null;

		try 
    	{
    		{
    		// Chooses how the function name is spelled from one token of lookahead: a plain
    		// identifier, or the LEFT or RIGHT keyword, which would otherwise not lex as
    		// identifiers. The initial value is overwritten by every case that does not throw.
    		int alt55 = 3;
    		switch ( input.LA(1) ) 
    		{
    		case NonQuotedIdentifier:
    			{
    			alt55 = 1;
    			}
    			break;
    		case LEFT:
    			{
    			alt55 = 2;
    			}
    			break;
    		case RIGHT:
    			{
    			alt55 = 3;
    			}
    			break;
    		default:
    			// While backtracking, a dead end is signalled by setting the flag and returning,
    			// not by throwing, so the enclosing speculative attempt can fall back to another
    			// alternative without unwinding an exception.
    			if ( (state.backtracking > 0) ) {state.failed = true; return thisFunction;}
    			NoViableAltException nvae_d55s0 =
    				new NoViableAltException("", 67, 0, input);

    			throw nvae_d55s0;
    		}

    		switch (alt55) 
    		{
    		    case 1 :
    		        {
    		        	name = (IToken)Match( input, NonQuotedIdentifier, Follow._NonQuotedIdentifier_in_genericFunction2989 ); if (state.failed) return thisFunction;
    		        	// Actions run only on the real parse; during backtracking no FunctionCall
    		        	// is created, which is why later actions are guarded the same way.
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// The name is kept exactly as the token text was written, so its letter
    		        	// case is whatever appeared in the query.
    		        	thisFunction = new FunctionCall(name != null ? name.Text : null);
    		        	}

    		        }
    		        break;
    		    case 2 :
    		        {
    		        	name = (IToken)Match( input, LEFT, Follow._LEFT_in_genericFunction2997 ); if (state.failed) return thisFunction;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// The name comes from the TailorUtil constant in invariant upper case, not
    		        	// from the token text, so LEFT written in any letter case yields the same
    		        	// function name.
    		        	thisFunction = new FunctionCall(TailorUtil.LEFT.ToUpperInvariant());
    		        	}

    		        }
    		        break;
    		    case 3 :
    		        {
    		        	name = (IToken)Match( input, RIGHT, Follow._RIGHT_in_genericFunction3005 ); if (state.failed) return thisFunction;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	thisFunction = new FunctionCall(TailorUtil.RIGHT.ToUpperInvariant());
    		        	}

    		        }
    		        break;

    		}

    		// An opening parenthesis is required right after the name; without it the rule fails
    		// here.
    		Match( input, LPAREN, Follow._LPAREN_in_genericFunction3012 ); if (state.failed) return thisFunction;
    		// Starts at 4, which no case handles: if the next token is in none of the sets below,
    		// nothing is parsed for the arguments and control goes straight to the closing
    		// parenthesis. For an input like "f()", the FunctionCall keeps only its name, and
    		// neither ExpressionArguments nor Star is set here.
    		int alt58 = 4;
    		switch ( input.LA(1) ) 
    		{
    		case AsciiStringLiteral:
    		case CASE:
    		case CAST:
    		case 21:
    		case 35:
    		case 45:
    		case 46:
    		case 50:
    		case Integer:
    		case Iso8601DateTime:
    		case LEFT:
    		case LPAREN:
    		case MAccessDateTime:
    		case MINUS:
    		case MINUTE:
    		case MONTH:
    		case NULL:
    		case NonQuotedIdentifier:
    		case PLACEHOLDER:
    		case PLUS:
    		case QuotedIdentifier:
    		case RIGHT:
    		case 88:
    		case 89:
    		case 95:
    		case YEAR:
    		case UnicodeStringLiteral:
    		case Variable:
    			{
    			alt58 = 1;
    			}
    			break;
    		case STAR:
    			{
    			alt58 = 2;
    			}
    			break;
    		case 4:
    		case DISTINCT:
    			{
    			alt58 = 3;
    			}
    			break;
    		}

    		switch (alt58) 
    		{
    		    case 1 :
    		        {
    		        	// PushFollow records the follow set used for error recovery inside the
    		        	// sub-rule; PopFollow must run before the failure check so the stack stays
    		        	// balanced on every path.
    		        	PushFollow(Follow._functionArgument_in_genericFunction3022);
    		        	argument = functionArgument();
    		        	PopFollow();
    		        	if (state.failed) return thisFunction;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// The first argument creates the ExpressionItem that later arguments are
    		        	// added to, so this assignment must come before the comma loop.
    		        	thisFunction.ExpressionArguments = new ExpressionItem(argument);
    		        	}
    		        	// Consumes ", argument" pairs until the next token is not a comma. For
    		        	// "f(a, b, c)" the item is created from a, and then b and c are added in
    		        	// that order.
    		        	do 
    		        	{
    		        	    int alt56 = 2;
    		        	    int LA56_0 = input.LA(1);

    		        	    if ( (LA56_0 == COMMA) )
    		        	    {
    		        	        alt56 = 1;
    		        	    }


    		        	    switch (alt56) 
    		        		{
    		        			case 1 :
    		        			    {
    		        			    	Match( input, COMMA, Follow._COMMA_in_genericFunction3031 ); if (state.failed) return thisFunction;
    		        			    	PushFollow(Follow._functionArgument_in_genericFunction3037);
    		        			    	argument = functionArgument();
    		        			    	PopFollow();
    		        			    	if (state.failed) return thisFunction;
    		        			    	if ( (state.backtracking == 0) )
    		        			    	{
    		        			    	thisFunction.ExpressionArguments.Add(new ExpressionItem(argument));
    		        			    	}

    		        			    }
    		        			    break;

    		        			default:
    		        			    goto loop56;
    		        	    }
    		        	} while (true);

    		        	loop56:
    		        		;	// Stops C# compiler whinging that label 'loop56' has no statements

    		        }
    		        break;
    		    case 2 :
    		        {
    		        	Match( input, STAR, Follow._STAR_in_genericFunction3054 ); if (state.failed) return thisFunction;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// "f(*)" sets only Star; no argument list is built.
    		        	thisFunction.Star = Wildcard.Value;
    		        	}

    		        }
    		        break;
    		    case 3 :
    		        {
    		        	// This branch is taken only for the two prefix tokens, so the error path
    		        	// below is reached only if the two lookahead checks disagree.
    		        	int alt57 = 2;
    		        	int LA57_0 = input.LA(1);

    		        	if ( (LA57_0 == 4) )
    		        	{
    		        	    alt57 = 1;
    		        	}
    		        	else if ( (LA57_0 == DISTINCT) )
    		        	{
    		        	    alt57 = 2;
    		        	}
    		        	else 
    		        	{
    		        	    if ( (state.backtracking > 0) ) {state.failed = true; return thisFunction;}
    		        	    NoViableAltException nvae_d57s0 =
    		        	        new NoViableAltException("", 69, 0, input);

    		        	    throw nvae_d57s0;
    		        	}
    		        	switch (alt57) 
    		        	{
    		        	    case 1 :
    		        	        {
    		        	        	// The first prefix is consumed with no action, so it builds
    		        	        	// the same FunctionCall as writing no prefix at all.
    		        	        	Match( input, 4, Follow._ALL_in_genericFunction3070 ); if (state.failed) return thisFunction;

    		        	        }
    		        	        break;
    		        	    case 2 :
    		        	        {
    		        	        	ke = (IToken)Match( input, DISTINCT, Follow._DISTINCT_in_genericFunction3074 ); if (state.failed) return thisFunction;
    		        	        	if ( (state.backtracking == 0) )
    		        	        	{
    		        	        	// DISTINCT is recorded only as a flag; the argument that
    		        	        	// follows is parsed independently of it.
    		        	        	thisFunction.Distinct = true;
    		        	        	}

    		        	        }
    		        	        break;

    		        	}

    		        	// After a prefix, exactly one star or one expression() is accepted, not
    		        	// functionArgument and not a comma list. For "COUNT(DISTINCT x)", Distinct
    		        	// becomes true and ExpressionArguments wraps just x.
    		        	int alt59 = 2;
    		        	int LA59_0 = input.LA(1);

    		        	if ( (LA59_0 == STAR) )
    		        	{
    		        	    alt59 = 1;
    		        	}
    		        	else if ( (LA59_0 == AsciiStringLiteral || (LA59_0 >= CASE && LA59_0 <= CAST) || LA59_0 == 35 || LA59_0 == 46 || LA59_0 == 50 || (LA59_0 >= Integer && LA59_0 <= Iso8601DateTime) || LA59_0 == LEFT || LA59_0 == LPAREN || (LA59_0 >= MAccessDateTime && LA59_0 <= MINUS) || (LA59_0 >= NULL && LA59_0 <= NonQuotedIdentifier) || (LA59_0 >= PLACEHOLDER && LA59_0 <= QuotedIdentifier) || LA59_0 == RIGHT || LA59_0 == 88 || LA59_0 == 95 || LA59_0 == UnicodeStringLiteral || LA59_0 == Variable) )
    		        	{
    		        	    alt59 = 2;
    		        	}
    		        	else 
    		        	{
    		        	    if ( (state.backtracking > 0) ) {state.failed = true; return thisFunction;}
    		        	    NoViableAltException nvae_d59s0 =
    		        	        new NoViableAltException("", 70, 0, input);

    		        	    throw nvae_d59s0;
    		        	}
    		        	switch (alt59) 
    		        	{
    		        	    case 1 :
    		        	        {
    		        	        	star = (IToken)Match( input, STAR, Follow._STAR_in_genericFunction3085 ); if (state.failed) return thisFunction;
    		        	        	if ( (state.backtracking == 0) )
    		        	        	{
    		        	        	thisFunction.Star = Wildcard.Value;
    		        	        	}

    		        	        }
    		        	        break;
    		        	    case 2 :
    		        	        {
    		        	        	{
    		        	        		PushFollow(Follow._expression_in_genericFunction3102);
    		        	        		// The extra braces hold a single call; the result is used
    		        	        		// only by the action below.
    		        	        		expr = expression();
    		        	        		PopFollow();
    		        	        		if (state.failed) return thisFunction;

    		        	        	}

    		        	        	if ( (state.backtracking == 0) )
    		        	        	{
    		        	        	// Creates a fresh ExpressionItem from the single expression,
    		        	        	// exactly as the first argument does in the unprefixed branch.
    		        	        	thisFunction.ExpressionArguments = new ExpressionItem(expr);
    		        	        	}

    		        	        }
    		        	        break;

    		        	}


    		        }
    		        break;

    		}

    		// Every branch, including the empty-argument path, ends by requiring the closing
    		// parenthesis.
    		Match( input, RPAREN, Follow._RPAREN_in_genericFunction3124 ); if (state.failed) return thisFunction;

    		}

        }
        finally 
    	{

        }
        return thisFunction;
    }

	/// <summary>
	/// The Conditional attribute removes every call to this hook at compile time unless ANTLR_TRACE
	/// is defined; the empty virtual body lets a subclass observe entry to the rule.
	/// </summary>
	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_functionArgument() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_functionArgument() { }

	// $ANTLR start "functionArgument"
	[GrammarRule("functionArgument")]
	private IExpression functionArgument(
	)
	{
		// Returns either a full expression or a date/time unit wrapped as an expression, so the
		// function-call rule can treat both kinds of argument alike.
		IExpression item = null ;

		IExpression e = default(IExpression);
		DateTimeUnit dtf = default(DateTimeUnit);

		try 
    	{
    		int alt60 = 2;
    		int LA60_0 = input.LA(1);

    		// The first set routes tokens that can start an ordinary expression to expression();
    		// the second set routes date/time unit tokens to datetimeField(); any other token is a
    		// syntax error.
    		if ( (LA60_0 == AsciiStringLiteral || (LA60_0 >= CASE && LA60_0 <= CAST) || LA60_0 == 35 || LA60_0 == 46 || LA60_0 == 50 || (LA60_0 >= Integer && LA60_0 <= Iso8601DateTime) || LA60_0 == LEFT || LA60_0 == LPAREN || (LA60_0 >= MAccessDateTime && LA60_0 <= MINUS) || (LA60_0 >= NULL && LA60_0 <= NonQuotedIdentifier) || (LA60_0 >= PLACEHOLDER && LA60_0 <= QuotedIdentifier) || LA60_0 == RIGHT || LA60_0 == 88 || LA60_0 == 95 || LA60_0 == UnicodeStringLiteral || LA60_0 == Variable) )
    		{
    		    alt60 = 1;
    		}
    		else if ( (LA60_0 == 21 || LA60_0 == HOUR || LA60_0 == MINUTE || LA60_0 == MONTH || LA60_0 == 89 || LA60_0 == YEAR) )
    		{
    		    alt60 = 2;
    		}
    		else 
    		{
    		    if ( (state.backtracking > 0) ) {state.failed = true; return item;}
    		    NoViableAltException nvae_d60s0 =
    		        new NoViableAltException("", 72, 0, input);

    		    throw nvae_d60s0;
    		}
    		switch (alt60) 
    		{
    		    case 1 :
    		        {
    		        	PushFollow(Follow._expression_in_functionArgument3143);
    		        	e = expression();
    		        	PopFollow();
    		        	if (state.failed) return item;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	item = e;
    		        	}

    		        }
    		        break;
    		    case 2 :
    		        {
    		        	PushFollow(Follow._datetimeField_in_functionArgument3154);
    		        	dtf = datetimeField();
    		        	PopFollow();
    		        	if (state.failed) return item;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// The DateTimeUnit becomes the Left side of an otherwise empty Expression,
    		        	// so callers always receive an IExpression whichever branch matched.
    		        	item = new Expression(); ((Expression)item).Left = dtf;
    		        	}

    		        }
    		        break;

    		}
    	}
    	finally 
    	{
        }
        return item;
    }

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_caseFunction() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_caseFunction() { }

	// $ANTLR start "caseFunction"
	[GrammarRule("caseFunction")]
	private CaseExpression caseFunction(
	)
	{
		// Handles both CASE forms: a value form with an operand and WHEN values, and a searched
		// form with a WHEN condition in each branch. Both take an optional ELSE and END,
		// optionally followed by CASE.
		CaseExpression item = null ;

		IExpression first = default(IExpression);
		IExpression when = default(IExpression);
		IExpression then = default(IExpression);
		IExpression condition = default(IExpression);
		IExpression else_ = default(IExpression);

		try 
    	{
    		{
    			Match( input, CASE, Follow._CASE_in_caseFunction3171 ); if (state.failed) return item;
    			if ( (state.backtracking == 0) )
    			{
    			// The CaseExpression is created as soon as CASE is consumed, because every later
    			// action adds to it.
    			item = new CaseExpression();
    			}
    			int alt63 = 2;
    			int LA63_0 = input.LA(1);

    			// An expression start right after CASE selects the value form; WHEN selects the
    			// searched form. Anything else is an error.
    			if ( (LA63_0 == AsciiStringLiteral || (LA63_0 >= CASE && LA63_0 <= CAST) || LA63_0 == 35 || LA63_0 == 46 || LA63_0 == 50 || (LA63_0 >= Integer && LA63_0 <= Iso8601DateTime) || LA63_0 == LEFT || LA63_0 == LPAREN || (LA63_0 >= MAccessDateTime && LA63_0 <= MINUS) || (LA63_0 >= NULL && LA63_0 <= NonQuotedIdentifier) || (LA63_0 >= PLACEHOLDER && LA63_0 <= QuotedIdentifier) || LA63_0 == RIGHT || LA63_0 == 88 || LA63_0 == 95 || LA63_0 == UnicodeStringLiteral || LA63_0 == Variable) )
    			{
    			    alt63 = 1;
    			}
    			else if ( (LA63_0 == WHEN) )
    			{
    			    alt63 = 2;
    			}
    			else 
    			{
    			    if ( (state.backtracking > 0) ) {state.failed = true; return item;}
    			    NoViableAltException nvae_d63s0 =
    			        new NoViableAltException("", 75, 0, input);

    			    throw nvae_d63s0;
    			}
    			switch (alt63) 
    			{
    			    case 1 :
    			        {
    			        	PushFollow(Follow._expression_in_caseFunction3183);
    			        	first = expression();
    			        	PopFollow();
    			        	if (state.failed) return item;
    			        	if ( (state.backtracking == 0) )
    			        	{
    			        	// The operand is stored in Case before any alternatives are parsed.
    			        	item.Case = first;
    			        	}
    			        	// cnt61 counts WHEN/THEN pairs so that at least one is required; it is
    			        	// checked only when the loop meets a token other than WHEN.
    			        	int cnt61 = 0;
    			        	do 
    			        	{
    			        	    int alt61 = 2;
    			        	    int LA61_0 = input.LA(1);

    			        	    if ( (LA61_0 == WHEN) )
    			        	    {
    			        	        alt61 = 1;
    			        	    }


    			        	    switch (alt61) 
    			        		{
    			        			case 1 :
    			        			    {
    			        			    	Match( input, WHEN, Follow._WHEN_in_caseFunction3192 ); if (state.failed) return item;
    			        			    	PushFollow(Follow._expression_in_caseFunction3198);
    			        			    	// In this form both the WHEN part and the THEN part
    			        			    	// are plain expressions, each paired into one
    			        			    	// CaseAlternative.
    			        			    	when = expression();
    			        			    	PopFollow();
    			        			    	if (state.failed) return item;
    			        			    	Match( input, THEN, Follow._THEN_in_caseFunction3200 ); if (state.failed) return item;
    			        			    	PushFollow(Follow._expression_in_caseFunction3206);
    			        			    	then = expression();
    			        			    	PopFollow();
    			        			    	if (state.failed) return item;
    			        			    	if ( (state.backtracking == 0) )
    			        			    	{
    			        			    	item.Add(new CaseAlternative(when, then));
    			        			    	}

    			        			    }
    			        			    break;

    			        			default:
    			        			    // A WHEN list with zero entries is an error: it fails
    			        			    // quietly when backtracking and otherwise throws
    			        			    // EarlyExitException. Once one or more pairs have been
    			        			    // read, the loop just exits.
    			        			    if ( cnt61 >= 1 ) goto loop61;
    			        			    if ( (state.backtracking > 0) ) {state.failed = true; return item;}
    			        		            EarlyExitException eee = new EarlyExitException(73, input);
    			        		            throw eee;
    			        	    }
    			        	    cnt61++;
    			        	} while (true);

    			        	loop61:
    			        		;	// Stops C# compiler whinging that label 'loop61' has no statements

    			        }
    			        break;
    			    case 2 :
    			        {
    			        	// This loop works like the value-form loop, but the WHEN part is
    			        	// parsed with searchCondition(), so each alternative holds a condition
    			        	// instead of a value.
    			        	int cnt62 = 0;
    			        	do 
    			        	{
    			        	    int alt62 = 2;
    			        	    int LA62_0 = input.LA(1);

    			        	    if ( (LA62_0 == WHEN) )
    			        	    {
    			        	        alt62 = 1;
    			        	    }


    			        	    switch (alt62) 
    			        		{
    			        			case 1 :
    			        			    {
    			        			    	Match( input, WHEN, Follow._WHEN_in_caseFunction3227 ); if (state.failed) return item;
    			        			    	PushFollow(Follow._searchCondition_in_caseFunction3233);
    			        			    	condition = searchCondition();
    			        			    	PopFollow();
    			        			    	if (state.failed) return item;
    			        			    	Match( input, THEN, Follow._THEN_in_caseFunction3235 ); if (state.failed) return item;
    			        			    	PushFollow(Follow._expression_in_caseFunction3241);
    			        			    	then = expression();
    			        			    	PopFollow();
    			        			    	if (state.failed) return item;
    			        			    	if ( (state.backtracking == 0) )
    			        			    	{
    			        			    	item.Add(new CaseAlternative(condition, then));
    			        			    	}

    			        			    }
    			        			    break;

    			        			default:
    			        			    if ( cnt62 >= 1 ) goto loop62;
    			        			    if ( (state.backtracking > 0) ) {state.failed = true; return item;}
    			        		            EarlyExitException eee = new EarlyExitException(74, input);
    			        		            throw eee;
    			        	    }
    			        	    cnt62++;
    			        	} while (true);

    			        	loop62:
    			        		;	// Stops C# compiler whinging that label 'loop62' has no statements

    			        }
    			        break;

    			}

    			// ELSE is optional; without it, item.Else is never assigned in this rule.
    			int alt64 = 2;
    			int LA64_0 = input.LA(1);

    			if ( (LA64_0 == ELSE) )
    			{
    			    alt64 = 1;
    			}
    			switch (alt64) 
    			{
    			    case 1 :
    			        {
    			        	Match( input, ELSE, Follow._ELSE_in_caseFunction3262 ); if (state.failed) return item;
    			        	PushFollow(Follow._expression_in_caseFunction3268);
    			        	else_ = expression();
    			        	PopFollow();
    			        	if (state.failed) return item;
    			        	if ( (state.backtracking == 0) )
    			        	{
    			        	item.Else = else_;
    			        	}

    			        }
    			        break;

    			}

    			// END is mandatory, and a CASE right after it is consumed and ignored, so "END"
    			// and "END CASE" give the same result.
    			Match( input, END, Follow._END_in_caseFunction3275 ); if (state.failed) return item;
    			int alt65 = 2;
    			int LA65_0 = input.LA(1);

    			if ( (LA65_0 == CASE) )
    			{
    			    alt65 = 1;
    			}
    			switch (alt65) 
    			{
    			    case 1 :
    			        {
    			        	Match( input, CASE, Follow._CASE_in_caseFunction3279 ); if (state.failed) return item;

    			        }
    			        break;

    			}


    		}

        }
        finally 
    	{

        }
        return item;
    }

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_castFunction() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_castFunction() { }

	// $ANTLR start "castFunction"
	[GrammarRule("castFunction")]
	private TypeCast castFunction(
	)
	{
		// Parses CAST(expression AS type) with an optional parenthesised precision and second
		// precision after the type name.
		TypeCast item = null ;

		IExpression expr = default(IExpression);
		string dtype = default(string);
		BlaiseSQLParser.nonNegativeInteger_return precision = default(BlaiseSQLParser.nonNegativeInteger_return);
		BlaiseSQLParser.nonNegativeInteger_return secondPrecision = default(BlaiseSQLParser.nonNegativeInteger_return);

		try 
    	{
    		{
    			Match( input, CAST, Follow._CAST_in_castFunction3298 ); if (state.failed) return item;
    			Match( input, LPAREN, Follow._LPAREN_in_castFunction3300 ); if (state.failed) return item;
    			PushFollow(Follow._expression_in_castFunction3306);
    			expr = expression();
    			PopFollow();
    			if (state.failed) return item;
    			// This token is the keyword that separates the cast operand from the target type
    			// name.
    			Match( input, 7, Follow._AS_in_castFunction3308 ); if (state.failed) return item;
    			PushFollow(Follow._typeIdentifier_in_castFunction3314);
    			dtype = typeIdentifier();
    			PopFollow();
    			if (state.failed) return item;
    			if ( (state.backtracking == 0) )
    			{
    			// The TypeCast is built from the expression and the type name before the optional
    			// precision, which is then set on it.
    			item = new TypeCast(expr, dtype);
    			}
    			// A left parenthesis right after the type name starts the precision list;
    			// otherwise the cast closes straight away.
    			int alt67 = 2;
    			int LA67_0 = input.LA(1);

    			if ( (LA67_0 == LPAREN) )
    			{
    			    alt67 = 1;
    			}
    			switch (alt67) 
    			{
    			    case 1 :
    			        {
    			        	Match( input, LPAREN, Follow._LPAREN_in_castFunction3322 ); if (state.failed) return item;
    			        	PushFollow(Follow._nonNegativeInteger_in_castFunction3328);
    			        	precision = nonNegativeInteger();
    			        	PopFollow();
    			        	if (state.failed) return item;
    			        	if ( (state.backtracking == 0) )
    			        	{
    			        	// A null return from nonNegativeInteger maps to 0, so Precision is
    			        	// always set once this branch is taken.
    			        	item.Precision = ((precision != null) ? precision.value : 0);
    			        	}
    			        	int alt66 = 2;
    			        	int LA66_0 = input.LA(1);

    			        	if ( (LA66_0 == COMMA) )
    			        	{
    			        	    alt66 = 1;
    			        	}
    			        	// The second number is optional and is read only after a comma;
    			        	// without one, SecondPrecision is never assigned here.
    			        	switch (alt66) 
    			        	{
    			        	    case 1 :
    			        	        {
    			        	        	Match( input, COMMA, Follow._COMMA_in_castFunction3334 ); if (state.failed) return item;
    			        	        	PushFollow(Follow._nonNegativeInteger_in_castFunction3340);
    			        	        	secondPrecision = nonNegativeInteger();
    			        	        	PopFollow();
    			        	        	if (state.failed) return item;
    			        	        	if ( (state.backtracking == 0) )
    			        	        	{
    			        	        	item.SecondPrecision = ((secondPrecision != null) ? secondPrecision.value : 0);
    			        	        	}

    			        	        }
    			        	        break;

    			        	}

    			        	// This closes the precision list. The outer parenthesis is matched
    			        	// separately below, so a type name followed by (10,2) gives Precision
    			        	// 10 and SecondPrecision 2 and consumes two closing parentheses in
    			        	// all.
    			        	Match( input, RPAREN, Follow._RPAREN_in_castFunction3347 ); if (state.failed) return item;

    			        }
    			        break;

    			}

    			Match( input, RPAREN, Follow._RPAREN_in_castFunction3352 ); if (state.failed) return item;

    		}

        }
        finally 
    	{

        }
        return item;
    }
 

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_dbObject() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_dbObject() { }

	// $ANTLR start "dbObject"
	[GrammarRule("dbObject")]
	private DbObject dbObject(
	)
	{
		// Builds a possibly dotted name: the first identifier becomes the root DbObject, and each
		// identifier after a dot is wrapped in its own DbObject and passed to the root's Add.
		DbObject item = null ;

		Identifier i1 = default(Identifier);
		Identifier i2 = default(Identifier);
		IToken de = null;

		try 
    	{
    		{
    			PushFollow(Follow._identifier_in_dbObject3371);
    			i1 = identifier();
    			PopFollow();
    			if (state.failed) return item;
    			if ( (state.backtracking == 0) )
    			{
    			item = new DbObject(i1);
    			}
    			// Loops while the next token is a dot, so "a.b.c" creates a root for a and then
    			// adds b and c in that order. A single identifier returns the root with nothing
    			// added.
    			do 
    			{
    			    int alt68 = 2;
    			    int LA68_0 = input.LA(1);

    			    if ( (LA68_0 == DOT) )
    			    {
    			        alt68 = 1;
    			    }


    			    switch (alt68) 
    				{
    					case 1 :
    					    {
    					    	de = (IToken)Match( input, DOT, Follow._DOT_in_dbObject3378 ); if (state.failed) return item;
    					    	PushFollow(Follow._identifier_in_dbObject3384);
    					    	i2 = identifier();
    					    	PopFollow();
    					    	if (state.failed) return item;
    					    	if ( (state.backtracking == 0) )
    					    	{
    					    	item.Add(new DbObject(i2));
    					    	}

    					    }
    					    break;

    					default:
    					    goto loop69;
    			    }
    			} while (true);

    			loop69:
    				;	// Stops C# compiler whinging that label 'loop69' has no statements

    		}

        }
        finally 
    	{

        }
        return item;
    }

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_stringLiteral() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_stringLiteral() { }

	// $ANTLR start "stringLiteral"
	[GrammarRule("stringLiteral")]
	private StringValue stringLiteral(
	)
	{
		// Joins adjacent string literals into one value, with no operator between them.
		StringValue rstr = null ;

		StringValue s1 = default(StringValue);

		try 
    	{
    		{
    			PushFollow(Follow._singleStringLiteral_in_stringLiteral3412);
    			s1 = singleStringLiteral();
    			PopFollow();
    			if (state.failed) return rstr;
    			if ( (state.backtracking == 0) )
    			{
    			rstr = s1;
    			}
    			// Keeps reading while the next token is either kind of string literal, so any
    			// number of pieces in a row is accepted.
    			do 
    			{
    			    int alt70 = 2;
    			    int LA70_0 = input.LA(1);

    			    if ( (LA70_0 == AsciiStringLiteral || LA70_0 == UnicodeStringLiteral) )
    			    {
    			        alt70 = 1;
    			    }


    			    switch (alt70) 
    				{
    					case 1 :
    					    {
    					    	PushFollow(Follow._singleStringLiteral_in_stringLiteral3422);
    					    	s1 = singleStringLiteral();
    					    	PopFollow();
    					    	if (state.failed) return rstr;
    					    	if ( (state.backtracking == 0) )
    					    	{
    					    	// Later pieces are appended onto the first piece's object, so the
    					    	// returned StringValue is that first object, extended with each
    					    	// later piece.
    					    	rstr.Append(s1);
    					    	}

    					    }
    					    break;

    					default:
    					    goto loop70;
    			    }
    			} while (true);

    			loop70:
    				;	// Stops C# compiler whinging that label 'loop70' has no statements

    		}

        }
        finally 
    	{

        }
        return rstr;
    }

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_singleStringLiteral() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_singleStringLiteral() { }

	// $ANTLR start "singleStringLiteral"
	[GrammarRule("singleStringLiteral")]
	private StringValue singleStringLiteral(
	)
	{
		// Turns one string token into a StringValue, recording which of the two literal kinds it
		// came from.
		StringValue str = null ;

		IToken u = null;
		IToken s = null;

		try 
    	{
    		int alt71 = 2;
    		int LA71_0 = input.LA(1);

    		if ( (LA71_0 == UnicodeStringLiteral) )
    		{
    		    alt71 = 1;
    		}
    		else if ( (LA71_0 == AsciiStringLiteral) )
    		{
    		    alt71 = 2;
    		}
    		else 
    		{
    		    if ( (state.backtracking > 0) ) {state.failed = true; return str;}
    		    NoViableAltException nvae_d71s0 =
    		        new NoViableAltException("", 82, 0, input);

    		    throw nvae_d71s0;
    		}
    		switch (alt71) 
    		{
    		    case 1 :
    		        {
    		        	u = (IToken)Match( input, UnicodeStringLiteral, Follow._UnicodeStringLiteral_in_singleStringLiteral3442 ); if (state.failed) return str;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	str = new StringValue(u != null ? u.Text : null);
    		        	// Only the Unicode literal kind sets QuoteType, to 'n'; the other kind
    		        	// leaves QuoteType at whatever StringValue starts with.
    		        	str.QuoteType = 'n';
    		        	}

    		        }
    		        break;
    		    case 2 :
    		        {
    		        	s = (IToken)Match( input, AsciiStringLiteral, Follow._AsciiStringLiteral_in_singleStringLiteral3449 ); if (state.failed) return str;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	str = new StringValue(s != null ? s.Text : null);
    		        	}

    		        }
    		        break;

    		}
    	}
    	finally 
    	{
        }
        return str;
    }

	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_identifier() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_identifier() { }

	// $ANTLR start "identifier"
	[GrammarRule("identifier")]
	private Identifier identifier(
	)
	{
		// Accepts a quoted or an unquoted identifier token and wraps its text in an Identifier.
		Identifier item = null ;

		IToken NonQuotedIdentifier1 = null;
		IToken QuotedIdentifier2 = null;

		try 
    	{
    		int alt72 = 2;
    		int LA72_0 = input.LA(1);

    		if ( (LA72_0 == NonQuotedIdentifier) )
    		{
    		    alt72 = 1;
    		}
    		else if ( (LA72_0 == QuotedIdentifier) )
    		{
    		    alt72 = 2;
    		}
    		else 
    		{
    		    if ( (state.backtracking > 0) ) {state.failed = true; return item;}
    		    NoViableAltException nvae_d72s0 =
    		        new NoViableAltException("", 83, 0, input);

    		    throw nvae_d72s0;
    		}
    		switch (alt72) 
    		{
    		    case 1 :
    		        {
    		        	NonQuotedIdentifier1 = (IToken)Match( input, NonQuotedIdentifier, Follow._NonQuotedIdentifier_in_identifier3466 ); if (state.failed) return item;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	// Both branches pass the raw token text to the same constructor, so only
    		        	// that text records which kind of token it was.
    		        	item = new Identifier(NonQuotedIdentifier1 != null ? NonQuotedIdentifier1.Text : null);
    		        	}

    		        }
    		        break;
    		    case 2 :
    		        {
    		        	QuotedIdentifier2 = (IToken)Match( input, QuotedIdentifier, Follow._QuotedIdentifier_in_identifier3473 ); if (state.failed) return item;
    		        	if ( (state.backtracking == 0) )
    		        	{
    		        	item = new Identifier(QuotedIdentifier2 != null ? QuotedIdentifier2.Text : null);
    		        	}

    		        }
    		        break;

    		}
    	}
    	finally 
    	{
        }
        return item;
    }

	/// <summary>
	/// The same compile-time trace hooks as the others, here for the type-name rule that
	/// castFunction calls.
	/// </summary>
	[Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_typeIdentifier() { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_typeIdentifier() { }
}
}
