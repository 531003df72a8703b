/*
 * Parses the grouping and filtering parts of a SQL-like query into expression objects: GROUP BY
 * lists, HAVING conditions, and boolean search conditions built from OR, AND, NOT, parentheses and
 * predicates. Control descends from searchCondition to additiveSubSearchCondition to
 * subSearchCondition, then to either bracketedSearchCondition or predicate, and bracketed
 * conditions recurse back into searchCondition. That layering makes OR bind loosest, AND tighter,
 * and NOT apply to a single operand. Each method looks one token ahead in the shared input stream
 * to pick a branch, consumes tokens with Match, and builds result objects only when
 * state.backtracking is zero. When a match fails with state.failed set, the method returns
 * whatever it has built so far, often null, so callers check state.failed after every call.
 */
namespace PritaNor.Blaise.Data. SQLParser {

using System;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;



public partial class BlaiseSQLParser : Parser
{
	// $ANTLR start "groupByClause"
	[GrammarRule("groupByClause")]
	private GroupByClause groupByClause()
	{

		// Stays null until both keywords are matched outside a speculative parse, so an early
		// return from either Match hands the caller null.
		GroupByClause clause = null;
		IExpression e = null;

		try
		{
		    {
		    	// GROUP and BY must be consecutive tokens; the clause object is created only after
		    	// both have matched.
		    	Match(input,GROUP,Follow._GROUP_in_groupByClause1289); if (state.failed) return clause;
		    	Match(input,BY,Follow._BY_in_groupByClause1291); if (state.failed) return clause;
		    	if ( state.backtracking == 0 )
		    	{
		    	  // Created only when not backtracking; during a speculative parse clause stays
		    	  // null, and the later assignments to All and Expression are skipped by the same
		    	  // guard, so no null dereference occurs.
		    	  clause = new GroupByClause();
		    	}
		    	// An optional ALL directly after GROUP BY sets the All flag; any other token
		    	// leaves alt278 at 2 and the switch does nothing.
		    	int alt278 = 2;
		    	int LA278_0 = input.LA(1);

		    	if ( (LA278_0 == ALL) )
		    	{
		    	    alt278 = 1;
		    	}
		    	switch (alt278)
		    	{
		    	    case 1 :
		    	        {
		    	        	Match(input,ALL,Follow._ALL_in_groupByClause1299); if (state.failed) return clause;
		    	        	if ( state.backtracking == 0 )
		    	        	{
		    	        	  clause.All = true;
		    	        	}

		    	        }
		    	        break;

		    	}

		    	// The first grouping expression becomes the head ExpressionItem, and later ones
		    	// are chained onto it with Add, so "GROUP BY a, b, c" gives one item for a with b
		    	// and then c appended in order.
		    	PushFollow(Follow._expression_in_groupByClause1312);
		    	e = expression();
		    	PopFollow();
		    	if (state.failed) return clause;
		    	if ( state.backtracking == 0 )
		    	{
		    	  clause.Expression = new ExpressionItem(e);
		    	}
		    	// Repeats while the next token is a comma; the first other token leaves the loop
		    	// through the label and stays unconsumed, so the caller can match what follows,
		    	// such as HAVING.
		    	do
		    	{
		    	    int alt279 = 2;
		    	    int LA279_0 = input.LA(1);

		    	    if ( (LA279_0 == COMMA) )
		    	    {
		    	        alt279 = 1;
		    	    }


		    	    switch (alt279)
		    		{
		    			case 1 :
		    			    {
		    			    	Match(input,COMMA,Follow._COMMA_in_groupByClause1318); if (state.failed) return clause;
		    			    	PushFollow(Follow._expression_in_groupByClause1324);
		    			    	e = expression();
		    			    	PopFollow();
		    			    	if (state.failed) return clause;
		    			    	if ( state.backtracking == 0 )
		    			    	{
		    			    	  clause.Expression.Add(new ExpressionItem(e));
		    			    	}

		    			    }
		    			    break;

		    			default:
		    			    goto loop279;

		    	    }
		    	} while (true);

		    	loop279:
		    		;	// Stops C# compiler whining that label 'loop279' has no statements

		    }

		}
		finally
		{
		}
		// Null only when a speculative parse ran or a match failed before the clause was created.
		return clause;
	}
	// $ANTLR end "groupByClause"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_havingClause() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_havingClause() {}
	// $ANTLR start "havingClause"
	[GrammarRule("havingClause")]
	private IExpression havingClause()
	{

		IExpression expression = null;
		IExpression sub = null;

		try
		{
		    {
		    	// HAVING is followed by a full search condition, so it accepts the same OR, AND,
		    	// NOT and predicate forms as any other condition.
		    	Match(input,HAVING,Follow._HAVING_in_havingClause1344); if (state.failed) return expression;
		    	PushFollow(Follow._searchCondition_in_havingClause1350);
		    	sub = searchCondition();
		    	PopFollow();
		    	if (state.failed) return expression;
		    	if ( state.backtracking == 0 )
		    	{
		    	  // The condition is returned as it is, with no wrapper node, so nothing in the
		    	  // result marks it as coming from HAVING.
		    	  expression = sub;
		    	}

		    }

		}
		finally
		{
		}
		return expression;
	}
	// $ANTLR end "havingClause"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_searchCondition() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_searchCondition() {}
	// $ANTLR start "searchCondition"
	[GrammarRule("searchCondition")]
	private IExpression searchCondition()
	{

		IExpression condition = null;
		IExpression lhs = null;
		IExpression rhs = null;

		try
		{
		    {
		    	// Each operand is an AND-level group, which makes OR the loosest operator: "a AND
		    	// b OR c" parses as (a AND b) OR c.
		    	PushFollow(Follow._additiveSubSearchCondition_in_searchCondition1371);
		    	lhs = additiveSubSearchCondition();
		    	PopFollow();
		    	if (state.failed) return condition;
		    	if ( state.backtracking == 0 )
		    	{
		    	  condition = lhs;
		    	}
		    	// Each further OR folds the tree built so far into the left side, giving left
		    	// association: "a OR b OR c" becomes Expression(Expression(a, Or, b), Or, c).
		    	do
		    	{
		    	    int alt280 = 2;
		    	    int LA280_0 = input.LA(1);

		    	    if ( (LA280_0 == OR) )
		    	    {
		    	        alt280 = 1;
		    	    }


		    	    switch (alt280)
		    		{
		    			case 1 :
		    			    {
		    			    	Match(input,OR,Follow._OR_in_searchCondition1379); if (state.failed) return condition;
		    			    	PushFollow(Follow._additiveSubSearchCondition_in_searchCondition1385);
		    			    	rhs = additiveSubSearchCondition();
		    			    	PopFollow();
		    			    	if (state.failed) return condition;
		    			    	if ( state.backtracking == 0 )
		    			    	{
		    			    	  condition = new Expression(condition, ExpressionOperator.Or, rhs);
		    			    	}

		    			    }
		    			    break;

		    			default:
		    			    goto loop280;

		    	    }
		    	} while (true);

		    	loop280:
		    		;	// Stops C# compiler whining that label 'loop280' has no statements

		    }

		}
		finally
		{
		}
		return condition;
	}
	// $ANTLR end "searchCondition"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_additiveSubSearchCondition() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_additiveSubSearchCondition() {}
	// $ANTLR start "additiveSubSearchCondition"
	[GrammarRule("additiveSubSearchCondition")]
	private IExpression additiveSubSearchCondition()
	{

		IExpression expression = null;
		IExpression lhs = null;
		IExpression rhs = null;

		try
		{
		    {
		    	// Operands are single, possibly negated sub-conditions, so AND binds tighter than
		    	// OR and a NOT covers only the operand right after it.
		    	PushFollow(Follow._subSearchCondition_in_additiveSubSearchCondition1411);
		    	lhs = subSearchCondition();
		    	PopFollow();
		    	if (state.failed) return expression;
		    	if ( state.backtracking == 0 )
		    	{
		    	  expression = lhs;
		    	}
		    	// Folds left in the same way as the OR loop. The AND inside BETWEEN is consumed by
		    	// predicate, so for "x BETWEEN 1 AND 5 AND y = 2" this loop only sees the second
		    	// AND and builds And(Between(x, 1..5), y = 2).
		    	do
		    	{
		    	    int alt281 = 2;
		    	    int LA281_0 = input.LA(1);

		    	    if ( (LA281_0 == AND) )
		    	    {
		    	        alt281 = 1;
		    	    }


		    	    switch (alt281)
		    		{
		    			case 1 :
		    			    {
		    			    	Match(input,AND,Follow._AND_in_additiveSubSearchCondition1419); if (state.failed) return expression;
		    			    	PushFollow(Follow._subSearchCondition_in_additiveSubSearchCondition1425);
		    			    	rhs = subSearchCondition();
		    			    	PopFollow();
		    			    	if (state.failed) return expression;
		    			    	if ( state.backtracking == 0 )
		    			    	{
		    			    	  expression = new Expression(expression, ExpressionOperator.And, rhs);
		    			    	}

		    			    }
		    			    break;

		    			default:
		    			    goto loop281;

		    	    }
		    	} while (true);

		    	loop281:
		    		;	// Stops C# compiler whining that label 'loop281' has no statements

		    }

		}
		finally
		{
		}
		return expression;
	}
	// $ANTLR end "additiveSubSearchCondition"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_bracketedSearchCondition() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_bracketedSearchCondition() {}
	// $ANTLR start "bracketedSearchCondition"
	[GrammarRule("bracketedSearchCondition")]
	private IExpression bracketedSearchCondition()
	{

		IExpression condition = null;
		IExpression c = null;

		try
		{
		    {
		    	// The parentheses enclose a whole search condition, which restarts at the OR
		    	// level, so conditions can nest to any depth through recursion.
		    	Match(input,LPAREN,Follow._LPAREN_in_bracketedSearchCondition1447); if (state.failed) return condition;
		    	PushFollow(Follow._searchCondition_in_bracketedSearchCondition1453);
		    	c = searchCondition();
		    	PopFollow();
		    	if (state.failed) return condition;
		    	Match(input,RPAREN,Follow._RPAREN_in_bracketedSearchCondition1455); if (state.failed) return condition;
		    	if ( state.backtracking == 0 )
		    	{
		    	  // Marks the object returned by searchCondition as bracketed instead of wrapping
		    	  // it; in "(a OR b) AND c" the left side of the And node is the Or node itself,
		    	  // with IsBracketed set to true.
		    	  condition = c;condition.IsBracketed = true;
		    	}

		    }

		}
		finally
		{
		}
		return condition;
	}
	// $ANTLR end "bracketedSearchCondition"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_subSearchCondition() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_subSearchCondition() {}
	// $ANTLR start "subSearchCondition"
	[GrammarRule("subSearchCondition")]
	private IExpression subSearchCondition()
	{

		IExpression expression = null;
		IExpression bracketedSearchCondition4 = null;
		IExpression predicate5 = null;


		    // Records one leading NOT before a bracketed condition or a predicate; the NOT is
		    // turned into a wrapper node only after the operand has been parsed.
		    bool hasNot = false;

		try
		{
		    int alt282 = 2;
		    int LA282_0 = input.LA(1);

		    if ( (LA282_0 == NOT) )
		    {
		        alt282 = 1;
		    }
		    switch (alt282)
		    {
		        case 1 :
		            {
		            	Match(input,NOT,Follow._NOT_in_subSearchCondition1479); if (state.failed) return expression;
		            	if ( state.backtracking == 0 )
		            	{
		            	  hasNot = true;
		            	}

		            }
		            break;

		    }

		    // A left parenthesis is ambiguous here, since it can open a bracketed search condition
		    // or begin a value expression inside a predicate such as "(a + b) > 1".
		    // EvaluatePredicate runs a speculative parse, and the bracketed branch is taken only
		    // when that parse succeeds; otherwise the predicate branch is used.
		    int alt284 = 2;
		    int LA284_0 = input.LA(1);

		    if ( (LA284_0 == LPAREN) )
		    {
		        if ( (EvaluatePredicate(synpred1_BlaiseSQL_fragment)) )
		        {
		            alt284 = 1;
		        }
		        else
		        {
		            alt284 = 2;
		        }
		    }
		    else if ( (LA284_0 == AsciiStringLiteral || (LA284_0 >= CASE && LA284_0 <= CAST) || (LA284_0 >= EXISTS && LA284_0 <= EXTRACT) || LA284_0 == 46 || LA284_0 == 50 || (LA284_0 >= Integer && LA284_0 <= Iso8601DateTime) || LA284_0 == LEFT || (LA284_0 >= MAccessDateTime && LA284_0 <= MINUS) || (LA284_0 >= NULL && LA284_0 <= NonQuotedIdentifier) || (LA284_0 >= PLACEHOLDER && LA284_0 <= QuotedIdentifier) || LA284_0 == 86 || LA284_0 == 88 || LA284_0 == 95 || LA284_0 == 102 || LA284_0 == Variable) )
		    {
		        alt284 = 2;
		    }
		    else
		    {
		        // While backtracking, an unexpected token only marks failure so the enclosing
		        // speculative parse can try another path; outside backtracking the error is
		        // thrown.
		        if ( state.backtracking > 0 ) {state.failed = true; return expression;}
		        NoViableAltException nvae_d284s0 =
		            new NoViableAltException("", 31, 0, input);

		        throw nvae_d284s0;
		    }
		    switch (alt284)
		    {
		        case 1 :
		            {
		            	PushFollow(Follow._bracketedSearchCondition_in_subSearchCondition1503);
		            	bracketedSearchCondition4 = bracketedSearchCondition();
		            	PopFollow();
		            	if (state.failed) return expression;
		            	if ( state.backtracking == 0 )
		            	{
		            	  // With NOT, the result is a new node whose Operator is Not, whose Left
		            	  // is unset and whose Right is the operand; "NOT (a OR b)" thus gives a
		            	  // Not node with the bracketed Or node on its right.
		            	  if (!hasNot)
		            	      expression = bracketedSearchCondition4;
		            	  else
		            	  {
		            	      Expression NotExpression = new Expression();
		            	      NotExpression.Operator = ExpressionOperator.Not;
		            	      NotExpression.Right = bracketedSearchCondition4;
		            	      expression = NotExpression;
		            	  }
		            	}

		            }
		            break;
		        case 2 :
		            {
		            	PushFollow(Follow._predicate_in_subSearchCondition1515);
		            	predicate5 = predicate();
		            	PopFollow();
		            	if (state.failed) return expression;
		            	if ( state.backtracking == 0 )
		            	{
		            	   // Negation is built the same way as for the bracketed branch, with the
		            	   // predicate as the sole Right operand of a Not node.
		            	   if (!hasNot)
		            	       expression = predicate5;
		            	   else
		            	   {
		            	       Expression NotExpression = new Expression();
		            	       NotExpression.Operator = ExpressionOperator.Not;
		            	       NotExpression.Right = predicate5;
		            	       expression = NotExpression;
		            	   }
		            	}

		            }
		            break;

		    }
		}
		finally
		{
		}
		return expression;
	}
	// $ANTLR end "subSearchCondition"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_predicate() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_predicate() {}
	// $ANTLR start "predicate"
	[GrammarRule("predicate")]
	private IExpression predicate()
	{

		IExpression expression = null;
		IExpression e = null;
		ExpressionItem items = null;

		ExpressionOperator o = null;
		IExpression c = null;

		PredicateQuantifier qspec = null;

		SelectStatement s = null;

		IExpression lw = null;
		IExpression up = null;

		IExpression l = null;
		IExpression rl = null;

		IExpression pat = null;
		IExpression esc = null;



		// Tracks a NOT placed between the left operand and LIKE, BETWEEN or IN, as in "x NOT IN
		// (1, 2)"; this is separate from the leading NOT handled in subSearchCondition.
		bool hasNot = false;


		try
		{
		    // EXISTS is the only token that starts the second alternative; every other predicate
		    // opens with a value expression. Unlike in subSearchCondition, a left parenthesis here
		    // goes straight to the expression branch.
		    int alt291 = 2;
		    int LA291_0 = input.LA(1);

		    if ( (LA291_0 == AsciiStringLiteral || (LA291_0 >= CASE && LA291_0 <= CAST) || LA291_0 == EXTRACT || LA291_0 == 46 || LA291_0 == 50 || (LA291_0 >= Integer && LA291_0 <= Iso8601DateTime) || LA291_0 == LEFT || LA291_0 == LPAREN || (LA291_0 >= MAccessDateTime && LA291_0 <= MINUS) || (LA291_0 >= NULL && LA291_0 <= NonQuotedIdentifier) || (LA291_0 >= PLACEHOLDER && LA291_0 <= QuotedIdentifier) || LA291_0 == 86 || LA291_0 == 88 || LA291_0 == 95 || LA291_0 == 102 || LA291_0 == Variable) )
		    {
		        alt291 = 1;
		    }
		    else if ( (LA291_0 == EXISTS) )
		    {
		        alt291 = 2;
		    }
		    else
		    {
		        if ( state.backtracking > 0 ) {state.failed = true; return expression;}
		        NoViableAltException nvae_d291s0 =
		            new NoViableAltException("", 40, 0, input);

		        throw nvae_d291s0;
		    }
		    switch (alt291)
		    {
		        case 1 :
		            {
		            	PushFollow(Follow._expression_in_predicate1545);
		            	e = this.expression();
		            	PopFollow();
		            	if (state.failed) return expression;
		            	// The token after the left operand selects the predicate form: a
		            	// comparison operator, IS, or one of BETWEEN, IN, LIKE and NOT. Any other
		            	// token fails the rule.
		            	int alt290 = 3;
		            	switch (input.LA(1))
		            	{
		            	case 9:
		            	case 41:
		            	case GREATERTHANOREQUALTO1:
		            	case 59:
		            	case 60:
		            	case 71:
		            	case 72:
		            		{
		            	    alt290 = 1;
		            	    }
		            		break;
		            	case IS:
		            		{
		            	    alt290 = 2;
		            	    }
		            		break;
		            	case BETWEEN:
		            	case IN:
		            	case LIKE:
		            	case NOT:
		            		{
		            	    alt290 = 3;
		            	    }
		            		break;
		            	default:
		            	    if (state.backtracking > 0) {state.failed = true; return expression;}
		            	    NoViableAltException nvae_d290s0 =
		            	        new NoViableAltException("", 39, 0, input);

		            	    throw nvae_d290s0;
		            	}

		            	switch (alt290)
		            	{
		            	    case 1 :
		            	        {
		            	        	PushFollow(Follow._comparisonOperator_in_predicate1562);
		            	        	o = comparisonOperator();
		            	        	PopFollow();
		            	        	if (state.failed) return expression;
		            	        	// After the comparison operator, ALL, ANY or SOME lead to a
		            	        	// quantified subquery; any token that can start an expression
		            	        	// leads to a plain binary comparison.
		            	        	int alt285 = 2;
		            	        	int LA285_0 = input.LA(1);

		            	        	if ( (LA285_0 == AsciiStringLiteral || (LA285_0 >= CASE && LA285_0 <= CAST) || LA285_0 == EXTRACT || LA285_0 == 46 || LA285_0 == 50 || (LA285_0 >= Integer && LA285_0 <= Iso8601DateTime) || LA285_0 == LEFT || LA285_0 == LPAREN || (LA285_0 >= MAccessDateTime && LA285_0 <= MINUS) || (LA285_0 >= NULL && LA285_0 <= NonQuotedIdentifier) || (LA285_0 >= PLACEHOLDER && LA285_0 <= QuotedIdentifier) || LA285_0 == 86 || LA285_0 == 88 || LA285_0 == 95 || LA285_0 == 102 || LA285_0 == Variable) )
		            	        	{
		            	        	    alt285 = 1;
		            	        	}
		            	        	else if ( (LA285_0 == ALL || LA285_0 == ANY || LA285_0 == SOME) )
		            	        	{
		            	        	    alt285 = 2;
		            	        	}
		            	        	else
		            	        	{
		            	        	    if ( state.backtracking > 0 ) {state.failed = true; return expression;}
		            	        	    NoViableAltException nvae_d285s0 =
		            	        	        new NoViableAltException("", 32, 0, input);

		            	        	    throw nvae_d285s0;
		            	        	}
		            	        	switch (alt285)
		            	        	{
		            	        	    case 1 :
		            	        	        {
		            	        	        	PushFollow(Follow._expression_in_predicate1584);
		            	        	        	c = this.expression();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	                      // For "a > 5" this gives Left a, the operator
		            	        	                      // returned by comparisonOperator, and Right 5.
		            	        	                      expression = new Expression(e, o, c);
		            	        	        	}

		            	        	        }
		            	        	        break;
		            	        	    case 2 :
		            	        	        {
		            	        	        	PushFollow(Follow._quantifierSpec_in_predicate1597);
		            	        	        	qspec = quantifierSpec();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	Match(input,LPAREN,Follow._LPAREN_in_predicate1603); if (state.failed) return expression;
		            	        	        	PushFollow(Follow._selectStatement_in_predicate1609);
		            	        	        	s = selectStatement();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	Match(input,RPAREN,Follow._RPAREN_in_predicate1611); if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	  // The subquery is wrapped in a BracketedExpression
		            	        	        	  // with Spaced set, and the quantifier is kept as its
		            	        	        	  // own part of PredicateExpression, as in "x = ANY
		            	        	        	  // (SELECT ...)".
		            	        	        	  BracketedExpression SelectExpression = new BracketedExpression(s); SelectExpression.Spaced = true;
		            	        	        						   expression = new PredicateExpression(e, o, qspec, SelectExpression);
		            	        	        	}

		            	        	        }
		            	        	        break;

		            	        	}


		            	        }
		            	        break;
		            	    case 2 :
		            	        {
		            	        	Match(input,IS,Follow._IS_in_predicate1632); if (state.failed) return expression;
		            	        	if ( state.backtracking == 0 )
		            	        	{
		            	        	   // The node is created as IsNull before any NOT is seen and
		            	        	   // switched to IsNotNull if NOT follows, so both forms share
		            	        	   // one object that has only a Left operand. The NULL keyword
		            	        	   // is matched after the node exists.
		            	        	   expression = new Expression(); 
		            	        	                                    ((Expression)expression).Left = e; 
		            	        	                                    ((Expression)expression).Operator = ExpressionOperator.IsNull; 
		            	        	}
		            	        	int alt286 = 2;
		            	        	int LA286_0 = input.LA(1);

		            	        	if ( (LA286_0 == NOT) )
		            	        	{
		            	        	    alt286 = 1;
		            	        	}
		            	        	switch (alt286)
		            	        	{
		            	        	    case 1 :
		            	        	        {
		            	        	        	Match(input,NOT,Follow._NOT_in_predicate1642); if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	  ((Expression)expression).Operator = ExpressionOperator.IsNotNull;
		            	               			}

		            	        	        }
		            	        	        break;

		            	        	}

		            	        	Match(input,NULL,Follow._NULL_in_predicate1652); if (state.failed) return expression;

		            	        }
		            	        break;
		            	    case 3 :
		            	        {
		            	        	// A NOT here negates the LIKE, BETWEEN or IN that follows; how
		            	        	// it is applied differs by form.
		            	        	int alt287 = 2;
		            	        	int LA287_0 = input.LA(1);

		            	        	if ( (LA287_0 == NOT) )
		            	        	{
		            	        	    alt287 = 1;
		            	        	}
		            	        	switch (alt287)
		            	        	{
		            	        	    case 1 :
		            	        	        {
		            	        	        	Match(input,NOT,Follow._NOT_in_predicate1660); if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	  hasNot = true;
		            	        	        	}

		            	        	        }
		            	        	        break;

		            	        	}

		            	        	// NOT has already been consumed, so after "x NOT" only LIKE,
		            	        	// BETWEEN or IN are accepted; anything else fails while
		            	        	// backtracking or throws otherwise.
		            	        	int alt292 = 3;
		            	        	try {
		            	        		switch (this.input.LA(1)) {
		            	        		case LIKE:
		            	        			{
		            	        		    alt292 = 1;
		            	        		    }
		            	        			break;
		            	        		case BETWEEN:
		            	        			{
		            	        		    alt292 = 2;
		            	        		    }
		            	        			break;
		            	        		case IN:
		            	        			{
		            	        		    alt292 = 3;
		            	        		    }
		            	        			break;
		            	        		default:
		            	        		    if (state.backtracking > 0) {state.failed = true; return expression;}
		            	        		    NoViableAltException nvae_d292s0 =
		            	        		        new NoViableAltException("", 38, 0, input);

		            	        		    throw nvae_d292s0;
		            	        		}

		            	        	} finally
		            	        	{
		            	        	}
		            	        	switch (alt292)
		            	        	{
		            	        	    case 1 :
		            	        	        {
		            	        	        	Match(input,LIKE,Follow._LIKE_in_predicate1672); if (state.failed) return expression;
		            	        	        	PushFollow(Follow._expression_in_predicate1678);
		            	        	        	pat = this.expression();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	  // The pattern is wrapped in a PatternExpression
		            	        	        	  // first so an optional ESCAPE expression can be
		            	        	        	  // attached to it before it becomes the right
		            	        	        	  // operand.
		            	        	        	  expression = new PatternExpression(pat);
		            	        	        	}
		            	        	        	int alt288 = 2;
		            	        	        	int LA288_0 = input.LA(1);

		            	        	        	if ( (LA288_0 == ESCAPE) )
		            	        	        	{
		            	        	        	    alt288 = 1;
		            	        	        	}
		            	        	        	switch (alt288)
		            	        	        	{
		            	        	        	    case 1 :
		            	        	        	        {
		            	        	        	        	Match(input,ESCAPE,Follow._ESCAPE_in_predicate1693); if (state.failed) return expression;
		            	        	        	        	PushFollow(Follow._expression_in_predicate1699);
		            	        	        	        	esc = this.expression();
		            	        	        	        	PopFollow();
		            	        	        	        	if (state.failed) return expression;
		            	        	        	        	if ( state.backtracking == 0 )
		            	        	        	        	{
		            	        	        	        	  ((PatternExpression)expression).Escape = esc;
		            	        	        	        	}

		            	        	        	        }
		            	        	        	        break;

		            	        	        	}

		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	   
		            	        	        	                   // NOT LIKE uses its own NotLike operator, whereas
		            	        	        	                   // NOT BETWEEN is built as a Not wrapper node.
		            	        	        	                   if (!hasNot) 
		            	        	        	                       expression = new Expression(e, ExpressionOperator.Like, expression); 
		            	        	        	                   else 
		            	        	        	                   	expression = new Expression(e, ExpressionOperator.NotLike, expression);
		            	        	        	                    
		            	        	        	}

		            	        	        }
		            	        	        break;
		            	        	    case 2 :
		            	        	        {
		            	        	        	// Consumes the AND between the bounds here, so the
		            	        	        	// AND loop in additiveSubSearchCondition never
		            	        	        	// treats it as a logical AND.
		            	        	        	Match(input,BETWEEN,Follow._BETWEEN_in_predicate1717); if (state.failed) return expression;
		            	        	        	PushFollow(Follow._expression_in_predicate1723);
		            	        	        	lw = this.expression();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	Match(input,AND,Follow._AND_in_predicate1725); if (state.failed) return expression;
		            	        	        	PushFollow(Follow._expression_in_predicate1731);
		            	        	        	up = this.expression();
		            	        	        	PopFollow();
		            	        	        	if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	   
		            	        	        	                   // The bounds are stored as Range(lw, up) on the
		            	        	        	                   // right side; for "x BETWEEN 1 AND 5" this is
		            	        	        	                   // Expression(x, Between, Range(1, 5)). With NOT, the
		            	        	        	                   // whole node becomes the Right of a Not node.
		            	        	        	                   Expression BetweenExpression = new Expression(e, ExpressionOperator.Between, new Range(lw, up));
		            	        	        	                   if (!hasNot)
		            	        	        	                       expression = BetweenExpression;
		            	        	        	                   else {
		            	        	        	                       expression = new Expression();
		            	        	        	                       ((Expression)expression).Operator = ExpressionOperator.Not;
		            	        	        	                       ((Expression)expression).Right = BetweenExpression;	 
		            	        	        	                   }
		            	        	        	                    
		            	        	        	}

		            	        	        }
		            	        	        break;
		            	        	    case 3 :
		            	        	        {
		            	        	        	Match(input,IN,Follow._IN_in_predicate1740); if (state.failed) return expression;
		            	        	        	Match(input,LPAREN,Follow._LPAREN_in_predicate1742); if (state.failed) return expression;
		            	        	        	// Inside IN (...), a token that may begin a
		            	        	        	// subquery, or an ambiguous left parenthesis, leads
		            	        	        	// to the subquery branch only when the speculative
		            	        	        	// synpred2 parse succeeds; tokens that start a value
		            	        	        	// lead to a list of values.
		            	        	        	int alt289 = 2;
		            	        	        	int LA289_0 = input.LA(1);

		            	        	        	if ( (LA289_0 == SELECT) && (EvaluatePredicate(synpred2_BlaiseSQL_fragment)) )
		            	        	        	{
		            	        	        	    alt289 = 1;
		            	        	        	}
		            	        	        	else if ( (LA289_0 == LPAREN) )
		            	        	        	{
		            	        	        	    if ( (EvaluatePredicate(synpred2_BlaiseSQL_fragment)) )
		            	        	        	    {
		            	        	        	        alt289 = 1;
		            	        	        	    }
		            	        	        	    else
		            	        	        	    {
		            	        	        	        alt289 = 2;
		            	        	        	    }
		            	        	        	}
		            	        	        	else if ( (LA289_0 == TOP) && (EvaluatePredicate(synpred2_BlaiseSQL_fragment)) )
		            	        	        	{
		            	        	        	    alt289 = 1;
		            	        	        	}
		            	        	        	else if ( (LA289_0 == FIELDFILTER) && (EvaluatePredicate(synpred2_BlaiseSQL_fragment)) )
		            	        	        	{
		            	        	        	    alt289 = 1;
		            	        	        	}
		            	        	        	else if ( (LA289_0 == AsciiStringLiteral || (LA289_0 >= CASE && LA289_0 <= CAST) || LA289_0 == EXTRACT || LA289_0 == 46 || LA289_0 == 50 || (LA289_0 >= Integer && LA289_0 <= Iso8601DateTime) || LA289_0 == LEFT || (LA289_0 >= MAccessDateTime && LA289_0 <= MINUS) || (LA289_0 >= NULL && LA289_0 <= NonQuotedIdentifier) || (LA289_0 >= PLACEHOLDER && LA289_0 <= QuotedIdentifier) || LA289_0 == 86 || LA289_0 == 88 || LA289_0 == 95 || LA289_0 == 102 || LA289_0 == Variable) )
		            	        	        	{
		            	        	        	    alt289 = 2;
		            	        	        	}
		            	        	        	else
		            	        	        	{
		            	        	        	    if ( state.backtracking > 0 ) {state.failed = true; return expression;}
		            	        	        	    NoViableAltException nvae_d289s0 =
		            	        	        	        new NoViableAltException("", 37, 0, input);

		            	        	        	    throw nvae_d289s0;
		            	        	        	}
		            	        	        	switch (alt289)
		            	        	        	{
		            	        	        	    case 1 :
		            	        	        	        {
		            	        	        	        	PushFollow(Follow._selectStatement_in_predicate1767);
		            	        	        	        	s = selectStatement();
		            	        	        	        	PopFollow();
		            	        	        	        	if (state.failed) return expression;
		            	        	        	        	if ( state.backtracking == 0 )
		            	        	        	        	{
		            	        	        	        	   // The parsed statement itself is the right operand,
		            	        	        	        	   // not wrapped in a BracketedExpression as it is for
		            	        	        	        	   // quantified comparisons.
		            	        	        	        	   expression = new Expression(e, hasNot ? ExpressionOperator.NotIn : ExpressionOperator.In, s); 
		            	        	        	        	}

		            	        	        	        }
		            	        	        	        break;
		            	        	        	    case 2 :
		            	        	        	        {
		            	        	        	        	PushFollow(Follow._expression_in_predicate1781);
		            	        	        	        	l = this.expression();
		            	        	        	        	PopFollow();
		            	        	        	        	if (state.failed) return expression;
		            	        	        	        	if ( state.backtracking == 0 )
		            	        	        	        	{
		            	        	        	        	 // The value list is chained like the GROUP BY list:
		            	        	        	        	 // "IN (1, 2, 3)" gives an item for 1 with 2 and 3
		            	        	        	        	 // added in order.
		            	        	        	        	 items = new ExpressionItem(l); 
		            	        	        	        	}
		            	        	        	        	do
		            	        	        	        	{
		            	        	        	        	    int alt281 = 2;
		            	        	        	        	    int LA281_0 = input.LA(1);

		            	        	        	        	    if ( (LA281_0 == COMMA) )
		            	        	        	        	    {
		            	        	        	        	        alt281 = 1;
		            	        	        	        	    }


		            	        	        	        	    switch (alt281)
		            	        	        	        		{
		            	        	        	        			case 1 :
		            	        	        	        			    {
		            	        	        	        			    	Match(input,COMMA,Follow._COMMA_in_predicate1792); if (state.failed) return expression;
		            	        	        	        			    	PushFollow(Follow._expression_in_predicate1798);
		            	        	        	        			    	rl = this.expression();
		            	        	        	        			    	PopFollow();
		            	        	        	        			    	if (state.failed) return expression;
		            	        	        	        			    	if ( state.backtracking == 0 )
		            	        	        	        			    	{
		            	        	        	        			    	 items.Add(new ExpressionItem(rl)); 
		            	        	         			    	}

		            	        	        	        			    }
		            	        	        	        			    break;

		            	        	        	        			default:
		            	        	        	        			    goto loop281;

		            	        	        	        	    }
		            	        	        	        	} while (true);

		            	        	        	        	loop281:
		            	        	        	        		;	// Stops C# compiler whining that label 'loop281' has no statements

		            	        	        	        }
		            	        	        	        break;

		            	        	        	}

		            	        	        	// Both forms share the closing parenthesis. Only the
		            	        	        	// list form leaves expression null at this point, so
		            	        	        	// the null test keeps the subquery node from being
		            	        	        	// replaced, and a list becomes Expression(e, In or
		            	        	        	// NotIn, items).
		            	        	        	Match(input,RPAREN,Follow._RPAREN_in_predicate1811); if (state.failed) return expression;
		            	        	        	if ( state.backtracking == 0 )
		            	        	        	{
		            	        	        	   if (expression == null) 
		            	        	        	   {
		            	        	        	       expression = new Expression(e, hasNot ? ExpressionOperator.NotIn : ExpressionOperator.In, items); 
		            	        	        	   }
		            	        	        	}

		            	        	        }
		            	        	        break;

		            	        	}


		            	        }
		            	        break;

		            	}


		            }
		            break;
		        case 2 :
		            {
		            	// EXISTS must be followed by a parenthesised statement; the result has
		            	// Operator Exists, no Left, and the parsed statement as Right.
		            	Match(input,EXISTS,Follow._EXISTS_in_predicate1826); if (state.failed) return expression;
		            	Match(input,LPAREN,Follow._LPAREN_in_predicate1828); if (state.failed) return expression;
		            	PushFollow(Follow._selectStatement_in_predicate1834);
		            	s = selectStatement();
		            	PopFollow();
		            	if (state.failed) return expression;
		            	Match(input,RPAREN,Follow._RPAREN_in_predicate1836); if (state.failed) return expression;
		            	if ( state.backtracking == 0 )
		            	{
		            	  expression = new Expression();expression.Operator =  ExpressionOperator.Exists;((Expression)expression).Right = s;
		            	}

		            }
		            break;

		    }
		}
		finally
		{
		}
		// Null only when a speculative parse ran or a match failed before the node was built;
		// callers rely on state.failed rather than on this value to detect errors.
		return expression;
	}
	// $ANTLR end "predicate"

	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void EnterRule_quantifierSpec() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	protected virtual void LeaveRule_quantifierSpec() {}

}
}
