/*
 * Parses the query part of the SQL dialect into a tree of QueryExpression, AliasedItem,
 * ExpressionItem and OrderExpression objects, one method per grammar rule, each reading tokens
 * from the shared input stream and state. queryExpression is the entry point here: it calls
 * subQueryExpression, which picks an ordinary SELECT query, a parenthesized nested query or a
 * FIELDFILTER table-direct form from one lookahead token, then chains UNION parts and an optional
 * ORDER BY. Each rule pushes a follow set before calling a sub-rule and pops it after. Tree
 * objects are only built when state.backtracking is zero, and a failed speculative match returns
 * early through state.failed instead of throwing.
 */
namespace PritaNor.Blaise.Data.SQLParser 
{
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;
 
using System.Diagnostics;

 public partial class BlaiseSQLParser : Parser 
{
    // $ANTLR start "columnNameList"
    // Parsing/BlaiseSQL.g:3067:1: columnNameList returns [AliasedItem expressions] : (columnItem= column ( COMMA columnItem= column )* ) ;
    [GrammarRule("columnNameList")]
    private AliasedItem columnNameList()
    {
    	// Result of the rule; it stays null when the first column fails or when the parser is
    	// backtracking, because the building actions below are skipped then.
    	AliasedItem expressions = null;

        // Receives each parsed column in turn; it is reused for every list element, so only the
        // AliasedItem built from it keeps the value.
        DbObject columnItem = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3070:3: ( (columnItem= column ( COMMA columnItem= column )* ) )
            // Parsing/BlaiseSQL.g:3071:3: (columnItem= column ( COMMA columnItem= column )* )
            {
            	// Parsing/BlaiseSQL.g:3071:3: (columnItem= column ( COMMA columnItem= column )* )
            	// Parsing/BlaiseSQL.g:3072:5: columnItem= column ( COMMA columnItem= column )*
            	{
            		// The follow set pushed here tells error recovery which tokens may come after
            		// the column; every PushFollow must be matched by the PopFollow after the
            		// call, or the follow stack gets out of step for later rules.
            		PushFollow(Follow._column_in_columnNameList674);
            		columnItem = column();

            		PopFollow();
            		// While backtracking, a failed sub-rule sets state.failed instead of throwing,
            		// so the rule must stop at once and hand the partial result up to the caller,
            		// which makes the same check.
            		if (state.failed) return expressions;

            		// Actions run only when not backtracking, so a speculative parse consumes
            		// tokens without building any tree objects.
            		if ( state.backtracking == 0 ) 
            		{ 
            		  	// The first column becomes the head of the list; each later column is
            		  	// added to this object rather than returned separately.
            		  	expressions = new AliasedItem(columnItem);
            		}


            		// Parsing/BlaiseSQL.g:3077:4: ( COMMA columnItem= column )*
            		try
            		{
            			// Repeats for each further column; the loop is left only when the next
            			// token is not a comma, and a comma must always be followed by another
            			// column.
            			while (true)
            			{
            				// Starts at 2, meaning "stop"; it is switched to 1 only if the
            				// one-token lookahead below is a comma.
            				int alt37 = 2;
            				try 
            				{
            					// Peeks at the next token without consuming it; one token is
            					// enough to decide whether the list goes on.
            					int LA37_0 = input.LA(1);

            					if ( (LA37_0 == COMMA) )
            					{
            						alt37 = 1;
            					}


            				}
            				finally 
            				{
            				}
            				// Any token other than a comma ends the list, leaving it for the
            				// calling rule to match.
            				if (alt37 != 1)
            					break;

            				// Parsing/BlaiseSQL.g:3077:5: COMMA columnItem= column
            				{
            					// Consumes the comma seen by the lookahead; if the match fails
            					// while backtracking, the list built so far is returned.
            					Match(input,COMMA,Follow._COMMA_in_columnNameList682); if (state.failed) return expressions;
            					PushFollow(Follow._column_in_columnNameList688);
            					columnItem = column();

            					PopFollow();
            					// Same early return as for the first column, so a failing later
            					// column leaves the items already added in place.
            					if (state.failed) return expressions;

            					if ( state.backtracking == 0 ) 
            					{ 
            					  	// Appends to the head built from the first column. For "a, b,
            					  	// c" the head holds a, and b and c are added in that order, so
            					  	// the result is one AliasedItem made from a with two items
            					  	// added.
            					  	expressions.Add(new AliasedItem(columnItem));
            					}


            				}
            			}

            		}
            		finally 
            		{
            		}


            	}


            }

        }
        finally 
    	{
        }
        // Null only when nothing was built, that is on failure before the head was created or
        // while backtracking.
        return expressions;
    }

    /// <summary>
    /// Calls to a method marked Conditional are left out of the build unless ANTLR_TRACE is
    /// defined, so these enter and leave hooks only matter in tracing builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_columnValueList() {}

    /// <summary>
    /// Pairs with the enter hook above; a subclass can override both to trace the column value list
    /// rule.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_columnValueList() {}

    // $ANTLR start "columnValueList"
    // Parsing/BlaiseSQL.g:3081:1: columnValueList returns [ExpressionItem expression] : (columnValue= columnValue ( COMMA columnValue= columnValue )* ) ;
    [GrammarRule("columnValueList")]
    private ExpressionItem columnValueList()
    {
    	// Head of the value list; it is built from the first value, and the later values are added
    	// to it.
    	ExpressionItem expression = null;

    	// Holds each value in turn; the local has the same name as the columnValue method, which
    	// is why the calls below go through this.
    	INode columnValue = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3084:3: ( (columnValue= columnValue ( COMMA columnValue= columnValue )* ) )
            // Parsing/BlaiseSQL.g:3085:3: (columnValue= columnValue ( COMMA columnValue= columnValue )* )
            {
            	// Parsing/BlaiseSQL.g:3085:3: (columnValue= columnValue ( COMMA columnValue= columnValue )* )
            	// Parsing/BlaiseSQL.g:3086:5: columnValue= columnValue ( COMMA columnValue= columnValue )*
            	{
            		PushFollow(Follow._columnValue_in_columnValueList712);
            		// The explicit this picks the method, because the unqualified name refers to
            		// the local INode variable declared above.
            		columnValue = this.columnValue();

            		PopFollow();
            		// A failed first value during backtracking returns null, since the head has
            		// not been created yet.
            		if (state.failed) return expression;

            		if ( state.backtracking == 0 ) 
            		{ 
            		  	// Wraps the first value, which may be the DEFAULT marker or an expression,
            		  	// as the head of the list.
            		  	expression = new ExpressionItem(columnValue);
            		}


            		// Parsing/BlaiseSQL.g:3089:4: ( COMMA columnValue= columnValue )*
            		try
            		{
            			// Reads ", value" pairs until the lookahead is no longer a comma.
            			while (true)
            			{
            				int alt38 = 2;
            				try 
            				{
            					int LA38_0 = input.LA(1);

            					// Only a comma continues the list; any other token ends it without
            					// being consumed.
            					if ( (LA38_0 == COMMA) )
            					{
            						alt38 = 1;
            					}


            				}
            				finally 
            				{
            				}
            				if (alt38 != 1)
            					break;

            				// Parsing/BlaiseSQL.g:3090:5: COMMA columnValue= columnValue
            				{
            					// Consumes the comma; with no value after it, the columnValue call
            					// below fails or throws.
            					Match(input,COMMA,Follow._COMMA_in_columnValueList718); if (state.failed) return expression;
            					PushFollow(Follow._columnValue_in_columnValueList724);
            					columnValue = this.columnValue();

            					PopFollow();
            					if (state.failed) return expression;

            					if ( state.backtracking == 0 ) 
            					{ 
            					  	// Each later value is wrapped in its own ExpressionItem and
            					  	// added to the head. For "1, DEFAULT, x + 1" the head wraps 1
            					  	// and gets two added items, the DEFAULT marker and the sum.
            					  	expression.Add(new ExpressionItem(columnValue));
            					}


            				}
            			}

            		}
            		finally 
            		{
            		}


            	}


            }

        }
        finally 
    	{
        }
        // Null on early failure or while backtracking, otherwise the head with every later value
        // added.
        return expression;
    }

    /// <summary>
    /// Tracing hook for the columnValue rule, kept out of the build unless ANTLR_TRACE is defined.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_columnValue() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_columnValue() {}

    // $ANTLR start "columnValue"
    // Parsing/BlaiseSQL.g:3094:1: columnValue returns [INode expression] : ( DEFAULT | expression );
    [GrammarRule("columnValue")]
    private INode columnValue()
    {
    	// Either the DEFAULT marker or the parsed expression; it stays null while backtracking,
    	// because the assignments are actions.
    	INode expression = null;

        // Receives the result of the expression rule; it is typed IExpression and is stored in the
        // INode result.
        IExpression expression2 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3097:3: ( DEFAULT | expression )
            int alt39 = 2;
            // A single lookahead token picks between the DEFAULT keyword and a general expression.
            try 
            {
                int LA39_0 = input.LA(1);

                if ( (LA39_0 == DEFAULT) )
                {
                    // The DEFAULT keyword is checked first, so it is never parsed as an
                    // expression.
                    alt39 = 1;
                }
                else if ( (LA39_0 == AsciiStringLiteral || (LA39_0 >= CASE && LA39_0 <= CAST) || LA39_0 == Integer || LA39_0 == Iso8601DateTime || LA39_0 == LPAREN || (LA39_0 >= MAccessDateTime && LA39_0 <= MINUS) || (LA39_0 >= NULL && LA39_0 <= NonQuotedIdentifier) || (LA39_0 >= PLACEHOLDER && LA39_0 <= QuotedIdentifier) || LA39_0 == Variable || LA39_0 == 35 || LA39_0 == 46 || LA39_0 == 50 || LA39_0 == 58 || LA39_0 == 86 || LA39_0 == 88 || LA39_0 == 95 || LA39_0 == 102) )
                {
                    // Chosen when the next token is in the set of tokens that can start an
                    // expression: literals, identifiers, variables, placeholders, CASE through
                    // CAST, a left parenthesis, minus, NULL, and several token types given by
                    // number.
                    alt39 = 2;
                }
                else 
                {
                    // During backtracking an unexpected token only marks failure, so the
                    // backtracking caller can try another alternative without an exception.
                    if (state.backtracking > 0) {state.failed = true; return expression;}
                    // Outside backtracking, a token that can neither be DEFAULT nor start an
                    // expression raises NoViableAltException; the 9 and 0 are this decision's
                    // number and state, and input records where parsing stopped.
                    NoViableAltException nvae_d39s0 =
                        new NoViableAltException("", 9, 0, input);

                    throw nvae_d39s0;
                }
            }
            finally 
            {
            }
            switch (alt39) 
            {
                // DEFAULT branch: the keyword is consumed and mapped to a fixed marker value
                // instead of an expression.
                case 1 :
                    // Parsing/BlaiseSQL.g:3098:3: DEFAULT
                    {
                    	Match(input,DEFAULT,Follow._DEFAULT_in_columnValue744); if (state.failed) return expression;

                    	if ( state.backtracking == 0 ) 
                    	{ 
                    	  	// DefaultValue.Value stands for the keyword in the tree, so later code
                    	  	// can tell "use the column default" apart from a real expression.
                    	  	expression = DefaultValue.Value;
                    	}


                    }
                    break;
                case 2 :
                    // Parsing/BlaiseSQL.g:3101:5: expression
                    {
                    	// Expression branch: the follow set is pushed around the call to the
                    	// expression rule, in the same way as for any sub-rule.
                    	PushFollow(Follow._expression_in_columnValue755);
                    	expression2 = this.expression();

                    	PopFollow();
                    	if (state.failed) return expression;

                    	if ( state.backtracking == 0 ) 
                    	{ 
                    		// The parsed expression is returned as it is, with no wrapper.
                    		expression = expression2;
                    	}


                    }
                    break;

            }
        }
        finally 
    	{
        }
        // Null if the branch failed during backtracking or if the parser was backtracking.
        return expression;
    }

    /// <summary>
    /// Tracing hook for queryExpression, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_queryExpression() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_queryExpression() {}

    // $ANTLR start "queryExpression"
    // Parsing/BlaiseSQL.g:3108:1: queryExpression returns [QueryExpression queryExpression] : (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* ) ( orderByClause )? ;
    [GrammarRule("queryExpression")]
    private QueryExpression queryExpression()
    {
    	// Result of the rule: the first subquery, which also receives the UNION parts and the
    	// ORDER BY.
    	QueryExpression queryExpression = null;

        QueryExpression queryExpression1 = null;
        // Holds each subquery after a UNION; it is reassigned on every pass of the loop.
        QueryExpression queryExpression2 = default(QueryExpression);

        // Result of unionOperator for the current UNION; it is copied into the All flag of the
        // subquery that follows it.
        bool unionOperator3 = default(bool);


        try 
    	{
            // Parsing/BlaiseSQL.g:3110:3: ( ( (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* ) ( orderByClause )? ) )
            // Parsing/BlaiseSQL.g:3111:3: ( (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* ) ( orderByClause )? )
            {
            	// Parsing/BlaiseSQL.g:3111:3: ( (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* ) ( orderByClause )? )
            	// Parsing/BlaiseSQL.g:3112:5: (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* ) ( orderByClause )?
            	{
            		// Parsing/BlaiseSQL.g:3112:5: (queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )* )
            		// Parsing/BlaiseSQL.g:3113:6: queryExpression1= subQueryExpression ( unionOperator queryExpression2= subQueryExpression )*
            		{
            			PushFollow(Follow._subQueryExpression_in_queryExpression776);
            			// The first operand of a possible UNION chain; it can itself be a
            			// parenthesized queryExpression, which brings this rule back in
            			// recursively.
            			queryExpression1 = subQueryExpression();

            			PopFollow();
            			if (state.failed) return queryExpression;

            			if ( state.backtracking == 0 ) 
            			{ 
            			  // The first subquery becomes the object that the whole chain hangs from,
            			  // so no separate union node is created.
            			  queryExpression = queryExpression1;
            			}


            			// Parsing/BlaiseSQL.g:3116:6: ( unionOperator queryExpression2= subQueryExpression )*
            			try
            			{
            				// Goes on for as long as the next token is UNION; the unionOperator
            				// sub-rule consumes UNION and anything that follows it.
            				while (true)
            				{
            					int alt40 = 2;
            					try 
            					{
            						int LA40_0 = input.LA(1);

            						// Only UNION starts another part; other set operators are not
            						// handled here.
            						if ( (LA40_0 == UNION) )
            						{
            							alt40 = 1;
            						}


            					}
            					finally 
            					{
            					}
            					if (alt40 != 1)
            						break;

            					// Parsing/BlaiseSQL.g:3117:7: unionOperator queryExpression2= subQueryExpression
            					{
            						PushFollow(Follow._unionOperator_in_queryExpression788);
            						// The boolean returned here is kept only for the subquery
            						// parsed right after it.
            						unionOperator3 = unionOperator();

            						PopFollow();
            						if (state.failed) return queryExpression;
            						PushFollow(Follow._subQueryExpression_in_queryExpression796);
            						queryExpression2 = subQueryExpression();

            						PopFollow();
            						if (state.failed) return queryExpression;

            						if ( state.backtracking == 0 ) 
            						{ 
            						  // The flag goes on the right-hand operand, not on the head,
            						  // so each union part carries its own setting.
            						  queryExpression2.All = unionOperator3;
            						  // Parts are added to the first query in source order. For
            						  // "q1 UNION q2 UNION q3", q1 is returned with q2 and q3
            						  // added, each with the All value of its own UNION.
            						  queryExpression.Add(queryExpression2);
            						}


            					}
            				}

            			}
            			finally 
            			{
            			}


            		}

            		// Optional ORDER BY after the whole chain; one lookahead token decides whether
            		// it is present.
            		int alt41 = 2;
            		try 
            		{
            			int LA41_0 = input.LA(1);

            			// Only ORDER starts the clause; the orderByClause rule then requires BY
            			// after it.
            			if ( (LA41_0 == ORDER) )
            			{
            				alt41 = 1;
            			}
            		}
            		finally 
            		{
            		}
            		switch (alt41) 
            		{
            			case 1 :
            			    // Parsing/BlaiseSQL.g:3123:6: orderByClause
            			    {
            			    	PushFollow(Follow._orderByClause_in_queryExpression811);
            			    	// The ordering list is parsed after all union parts, so it belongs
            			    	// to the whole chain and not to the last subquery.
            			    	OrderExpression queryExpressionst = orderByClause();

            			    	PopFollow();
            			    	if (state.failed) return queryExpression;

            			    	if ( state.backtracking == 0 ) 
            			    	{ 
            			    	  // The ordering is attached through SetOrderBy on the head query,
            			    	  // which also holds the added union parts.
            			    	  queryExpression.SetOrderBy(queryExpressionst);
            			    	}


            			    }
            			    break;

            		}


            	}


            }

        }
        finally 
    	{
        }
        // Null if the first subquery failed or the parser was backtracking; otherwise the head of
        // the chain with any union parts and ordering.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for subQueryExpression, kept out of builds without ANTLR_TRACE.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_subQueryExpression() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_subQueryExpression() {}

    // $ANTLR start "subQueryExpression"
    // Parsing/BlaiseSQL.g:3126:1: subQueryExpression returns [QueryExpression queryExpression] : ( querySpecification | LPAREN queryExpression RPAREN | tableDirectSpecification );
    [GrammarRule("subQueryExpression")]
    private QueryExpression subQueryExpression()
    {
    	// The query built by whichever of the three alternatives is taken.
    	QueryExpression queryExpression = null;

        QueryExpression querySpecification4 = null;
        QueryExpression queryExpression5 = null;
        QueryExpression tableDirectSpecification6 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3128:3: ( querySpecification | LPAREN queryExpression RPAREN | tableDirectSpecification )
            int alt42 = 3;
            try 
            {
                // One lookahead token is enough to choose the form: SELECT, a left parenthesis, or
                // TOP or FIELDFILTER.
                int LA42_0 = input.LA(1);

                if ( (LA42_0 == SELECT) )
                {
                    // SELECT starts an ordinary query specification.
                    alt42 = 1;
                }
                else if ( (LA42_0 == LPAREN) )
                {
                    // A left parenthesis starts a nested query; its contents go back through
                    // queryExpression, so unions and ordering can appear inside the parentheses.
                    alt42 = 2;
                }
                else if ( (LA42_0 == TOP || LA42_0 == FIELDFILTER) )
                {
                    // TOP or FIELDFILTER starts the table-direct form. TOP can open this form
                    // because an ordinary query's TOP comes only after SELECT, so there is no
                    // clash with the first alternative.
                    alt42 = 3;
                }
                else 
                {
                    // Any other token fails quietly while backtracking so that the caller can try
                    // other alternatives.
                    if (state.backtracking > 0) {state.failed = true; return queryExpression;}
                    // Outside backtracking the parse stops with NoViableAltException for decision
                    // 12, state 0.
                    NoViableAltException nvae_d42s0 =
                        new NoViableAltException("", 12, 0, input);

                    throw nvae_d42s0;
                }
            }
            finally 
            {
            }
            switch (alt42) 
            {
                case 1 :
                    // Parsing/BlaiseSQL.g:3129:3: querySpecification
                    {
                    	PushFollow(Follow._querySpecification_in_subQueryExpression835);
                    	querySpecification4 = querySpecification();

                    	PopFollow();
                    	if (state.failed) return queryExpression;

                    	if ( state.backtracking == 0 ) 
                    	{ 
                    		// The query specification is returned as it is built by that rule.
                    		queryExpression = querySpecification4;
                    	}


                    }
                    break;
                case 2 :
                    // Parsing/BlaiseSQL.g:3133:5: LPAREN queryExpression RPAREN
                    {
                    	// The left parenthesis is consumed before the recursive call, and the
                    	// matching right parenthesis after it.
                    	Match(input,LPAREN,Follow._LPAREN_in_subQueryExpression843); if (state.failed) return queryExpression;
                    	PushFollow(Follow._queryExpression_in_subQueryExpression849);
                    	// Recursion into the top-level rule; each nested pair of parentheses adds
                    	// one level of calls.
                    	queryExpression5 = this.queryExpression();

                    	PopFollow();
                    	if (state.failed) return queryExpression;
                    	// A missing right parenthesis fails here, or throws outside backtracking,
                    	// after the inner query has already been parsed.
                    	Match(input,RPAREN,Follow._RPAREN_in_subQueryExpression851); if (state.failed) return queryExpression;

                    	if ( state.backtracking == 0 ) 
                    	{ 
                    		// The inner query is returned without a wrapper, so "(SELECT a FROM
                    		// t)" and "SELECT a FROM t" give the same kind of object.
                    		queryExpression = queryExpression5;
                    	}


                    }
                    break;
                case 3 :
                    // Parsing/BlaiseSQL.g:3137:5: tableDirectSpecification
                    {
                    	PushFollow(Follow._tableDirectSpecification_in_subQueryExpression862);
                    	tableDirectSpecification6 = tableDirectSpecification();

                    	PopFollow();
                    	if (state.failed) return queryExpression;

                    	if ( state.backtracking == 0 ) 
                    	{ 
                    		// The table-direct form comes back as an ordinary QueryExpression, so
                    		// later code handles both forms the same way.
                    		queryExpression = tableDirectSpecification6;
                    	}


                    }
                    break;

            }
        }
        finally 
    	{
        }
        // Null while backtracking or after an early failure; otherwise the query of the chosen
        // alternative.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for tableDirectSpecification, only active in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_tableDirectSpecification() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_tableDirectSpecification() {}

    // $ANTLR start "tableDirectSpecification"
    // Parsing/BlaiseSQL.g:3140:1: tableDirectSpecification returns [QueryExpression queryExpression] : (TOP topParser= Integer )? fieldFilterClause (recordFilter= recordFilterClause )? (orderBy= tableDirectOrderByClause )? ;
    [GrammarRule("tableDirectSpecification")]
    private QueryExpression tableDirectSpecification()
    {
    	// Created by fieldFilterClause; the optional clauses after it set fields on this object.
    	QueryExpression queryExpression = null;

    	// The integer token after TOP; its text is parsed into the row limit.
    	Antlr.Runtime.IToken topParser = null;
    	QueryExpression fieldFilterClause7 = null;

    	// Search condition of the optional RECORDFILTER clause; it becomes the query's Where.
    	IExpression recordFilter = default(IExpression);

    	OrderExpression orderBy = default(OrderExpression);

    	// TOP comes before the query object exists, so the limit is kept here and applied once
    	// fieldFilterClause has created the query.
    	int? top = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3141:3: ( (TOP topParser= Integer )? fieldFilterClause (recordFilter= recordFilterClause )? (orderBy= tableDirectOrderByClause )? )
            // Parsing/BlaiseSQL.g:3142:3: (TOP topParser= Integer )? fieldFilterClause (recordFilter= recordFilterClause )? (orderBy= tableDirectOrderByClause )?
            {
            	// Parsing/BlaiseSQL.g:3142:3: (TOP topParser= Integer )?
            	int alt43 = 2;
            	try 
            	{
            		int LA43_0 = input.LA(1);

            		// TOP is optional; without it the token must be FIELDFILTER for the required
            		// clause below.
            		if ( (LA43_0 == TOP) )
            		{
            			alt43 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt43) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3142:5: TOP topParser= Integer
            		    {
            		    	Match(input,TOP,Follow._TOP_in_tableDirectSpecification882); if (state.failed) return queryExpression;
            		    	// An Integer token must follow TOP directly; otherwise the match fails
            		    	// or throws.
            		    	topParser = (Antlr.Runtime.IToken)Match(input,Integer,Follow._Integer_in_tableDirectSpecification884); if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The token text is parsed with int.Parse: "TOP 25" gives 25, and a
            		    	  // literal larger than the Int32 range makes int.Parse throw
            		    	  // OverflowException.
            		    	  top = int.Parse(topParser != null ? topParser.Text : null);
            		    	}


            		    }
            		    break;

            	}

            	PushFollow(Follow._fieldFilterClause_in_tableDirectSpecification898);
            	// The field filter is required and supplies both the new QueryExpression and its
            	// select items.
            	fieldFilterClause7 = fieldFilterClause();

            	PopFollow();
            	if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		queryExpression = fieldFilterClause7;
            		// Top is only set when a TOP clause was parsed, so without one the value set
            		// by the QueryExpression constructor stays in place.
            		if (top.HasValue)
            			queryExpression.Top = top;
            	}


            	// Parsing/BlaiseSQL.g:3153:3: (recordFilter= recordFilterClause )?
            	int alt45 = 2;
            	try 
            	{
            		int LA45_0 = input.LA(1);

            		// The record filter is optional and is recognised only by the RECORDFILTER
            		// token.
            		if ( (LA45_0 == RECORDFILTER) )
            		{
            			alt45 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt45) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3153:5: recordFilter= recordFilterClause
            		    {
            		    	PushFollow(Follow._recordFilterClause_in_tableDirectSpecification909);
            		    	recordFilter = recordFilterClause();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The record filter plays the part of a WHERE clause. "FIELDFILTER =
            		    	  // a RECORDFILTER = a > 3" gives a query with select item a and Where
            		    	  // a > 3.
            		    	  queryExpression.Where = recordFilter;
            		    	}


            		    }
            		    break;

            	}


            	// Parsing/BlaiseSQL.g:3156:3: (orderBy= tableDirectOrderByClause )?
            	int alt46 = 2;
            	try 
            	{
            		int LA46_0 = input.LA(1);

            		// This form orders with the single ORDERBY token, not the two-word ORDER BY of
            		// ordinary queries.
            		if ( (LA46_0 == ORDERBY) )
            		{
            			alt46 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt46) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3157:5: orderBy= tableDirectOrderByClause
            		    {
            		    	PushFollow(Follow._tableDirectOrderByClause_in_tableDirectSpecification923);
            		    	orderBy = tableDirectOrderByClause();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // Assigned directly to OrderBy, while the union chain uses
            		    	  // SetOrderBy; the fixed order of the clauses means that TOP,
            		    	  // FIELDFILTER, RECORDFILTER and ORDERBY can only appear in that
            		    	  // order.
            		    	  queryExpression.OrderBy = orderBy;
            		    	}


            		    }
            		    break;

            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or if the field filter failed; an early return keeps whatever
        // fields were already set.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for querySpecification, present only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_querySpecification() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_querySpecification() {}

    // $ANTLR start "querySpecification"
    // Parsing/BlaiseSQL.g:3166:1: querySpecification returns [QueryExpression queryExpression] : selectClause (from= fromClause )? ( whereClause )? ( groupByClause (having= havingClause )? )? ;
    [GrammarRule("querySpecification")]
    private QueryExpression querySpecification()
    {
    	// Created by selectClause; the FROM, WHERE, GROUP BY and HAVING parts then set fields on
    	// it.
    	QueryExpression queryExpression = null;

    	// Sources from the FROM clause, held as an AliasedItem list.
    	AliasedItem from = default(AliasedItem);

    	// Condition from HAVING; it is stored on the GroupBy object, not on the query.
    	IExpression havingItem = default(IExpression);

    	IExpression whereItem = default(IExpression);

    	GroupByClause groupByItem = default(GroupByClause);

    	// The query object returned by selectClause, which already holds the select list and the
    	// TOP, LAST, OFFSET and DISTINCT settings.
    	QueryExpression selectClause9 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3168:3: ( selectClause (from= fromClause )? ( whereClause )? ( groupByClause (having= havingClause )? )? )
            // Parsing/BlaiseSQL.g:3169:3: selectClause (from= fromClause )? ( whereClause )? ( groupByClause (having= havingClause )? )?
            {
            	PushFollow(Follow._selectClause_in_querySpecification947);
            	// SELECT is required; every other clause of this rule is optional and tested by a
            	// single lookahead token.
            	selectClause9 = selectClause();

            	PopFollow();
            	if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// Later clauses set fields on this object, so it must exist before them; while
            		// backtracking it stays null, and the actions that would use it are skipped
            		// too.
            		queryExpression = selectClause9;
            	}


            	// Parsing/BlaiseSQL.g:3171:3: (from= fromClause )?
            	int alt47 = 2;
            	try 
            	{
            		int LA47_0 = input.LA(1);

            		// FROM is optional, so a query such as "SELECT 1" parses without sources.
            		if ( (LA47_0 == FROM) )
            		{
            			alt47 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt47) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3171:5: from= fromClause
            		    {
            		    	PushFollow(Follow._fromClause_in_querySpecification958);
            		    	from = fromClause();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The parsed source list replaces the query's From.
            		    	  queryExpression.From = from;
            		    	}


            		    }
            		    break;

            	}


            	// Parsing/BlaiseSQL.g:3179:3: ( whereClause )?
            	int alt48 = 2;
            	try 
            	{
            		int LA48_0 = input.LA(1);

            		// WHERE is optional and must come after any FROM, because the checks run in a
            		// fixed order.
            		if ( (LA48_0 == WHERE) )
            		{
            			alt48 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt48) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3181:5: whereClause
            		    {
            		    	PushFollow(Follow._whereClause_in_querySpecification972);
            		    	whereItem = whereClause();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The search condition becomes the query's Where.
            		    	  queryExpression.Where = whereItem;
            		    	}


            		    }
            		    break;

            	}


            	// Parsing/BlaiseSQL.g:3188:3: ( groupByClause (having= havingClause )? )?
            	int alt50 = 2;
            	try 
            	{
            		int LA50_0 = input.LA(1);

            		// GROUP starts the grouping; HAVING is looked for only inside this branch, so
            		// a HAVING without GROUP BY is not accepted here.
            		if ( (LA50_0 == GROUP) )
            		{
            			alt50 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt50) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3190:5: groupByClause (having= havingClause )?
            		    {
            		    	PushFollow(Follow._groupByClause_in_querySpecification986);
            		    	groupByItem = groupByClause();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The GroupBy object has to be set before HAVING is parsed, because
            		    	  // the HAVING condition is stored on it.
            		    	  queryExpression.GroupBy = groupByItem;
            		    	}

            		    	// Parsing/BlaiseSQL.g:3193:3: (having= havingClause )?
            		    	int alt49 = 2;
            		    	try 
            		    	{
            		    		int LA49_0 = input.LA(1);

            		    		// HAVING is optional even when GROUP BY is present.
            		    		if ( (LA49_0 == HAVING) )
            		    		{
            		    			alt49 = 1;
            		    		}
            		    	}
            		    	finally 
            		    	{
            		    	}
            		    	switch (alt49) 
            		    	{
            		    		case 1 :
            		    		    // Parsing/BlaiseSQL.g:3195:5: having= havingClause
            		    		    {
            		    		    	PushFollow(Follow._havingClause_in_querySpecification997);
            		    		    	havingItem = havingClause();

            		    		    	PopFollow();
            		    		    	if (state.failed) return queryExpression;

            		    		    	if ( state.backtracking == 0 ) 
            		    		    	{ 
            		    		    	  // Stored on the grouping and not on the query. "SELECT a
            		    		    	  // FROM t GROUP BY a HAVING COUNT(a) > 1" gives a GroupBy
            		    		    	  // whose Having holds the comparison.
            		    		    	  queryExpression.GroupBy.Having = havingItem;
            		    		    	}


            		    		    }
            		    		    break;

            		    	}


            		    }
            		    break;

            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or when SELECT fails; otherwise the query with every clause that
        // was present.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for fieldFilterClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_fieldFilterClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_fieldFilterClause() {}

    // $ANTLR start "fieldFilterClause"
    // Parsing/BlaiseSQL.g:3202:1: fieldFilterClause returns [QueryExpression queryExpression] : FIELDFILTER^ ASSIGNEQUAL selectList ;
    [GrammarRule("fieldFilterClause")]
    private QueryExpression fieldFilterClause()
    {
    	// Created as soon as FIELDFILTER has been matched, so the table-direct form always gets a
    	// new query object.
    	QueryExpression queryExpression = null;

        AliasedItem selectList10 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3203:3: ( FIELDFILTER^ ASSIGNEQUAL selectList )
            // Parsing/BlaiseSQL.g:3204:3: FIELDFILTER^ ASSIGNEQUAL selectList
            {
            	// FIELDFILTER opens the table-direct form and is required here.
            	Match(input,FIELDFILTER,Follow._FIELDFILTER_in_fieldFilterClause1021); if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// This rule creates the query object for the table-direct form, just as
            		// selectClause does for ordinary queries.
            		queryExpression = new QueryExpression();
            	}

            	// Consumes the assignment token that comes between the keyword and the field list.
            	Match(input,9,Follow._ASSIGNEQUAL_in_fieldFilterClause1026); if (state.failed) return queryExpression;
            	PushFollow(Follow._selectList_in_fieldFilterClause1033);
            	// The same select-list rule as in SELECT, so fields can be written the same way in
            	// both forms.
            	selectList10 = selectList();

            	PopFollow();
            	if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// The field list becomes the query's select items.
            		queryExpression.SelectItems = selectList10;
            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or when the keyword did not match.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for selectClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_selectClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_selectClause() {}

    // $ANTLR start "selectClause"
    // Parsing/BlaiseSQL.g:3207:1: selectClause returns [QueryExpression queryExpression] : SELECT^ ( ALL | DISTINCT )? ( TOP Integer | LAST nonNegativeInteger )? ( OFFSET offsetInteger )? selectList ;
    [GrammarRule("selectClause")]
    private QueryExpression selectClause()
    {
    	// New query created right after SELECT; the modifiers that follow set fields on it.
    	QueryExpression queryExpression = null;

        // The Integer token after TOP; its text is parsed into Top.
        Antlr.Runtime.IToken qualifier = null;
        AliasedItem selectList11 = null;
        // Token range of the number after LAST; its text is taken from the input between the Start
        // and Stop tokens.
        BlaiseSQLParser.nonNegativeInteger_return nonNegativeInteger12 = default(BlaiseSQLParser.nonNegativeInteger_return);

        // Token range of the number after OFFSET, read the same way as LAST.
        BlaiseSQLParser.offsetInteger_return offsetInteger13 = default(BlaiseSQLParser.offsetInteger_return);


        try 
    	{
            // Parsing/BlaiseSQL.g:3208:3: ( SELECT^ ( ALL | DISTINCT )? ( TOP Integer | LAST nonNegativeInteger )? ( OFFSET offsetInteger )? selectList )
            // Parsing/BlaiseSQL.g:3210:3: SELECT^ ( ALL | DISTINCT )? ( TOP Integer | LAST nonNegativeInteger )? ( OFFSET offsetInteger )? selectList
            {
            	// SELECT must be the first token; this is the only place where an ordinary query's
            	// object is created.
            	Match(input,SELECT,Follow._SELECT_in_selectClause1050); if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// The object is created before the optional modifiers, because each of them
            		// sets a field on it.
            		queryExpression = new QueryExpression();
            	}

            	// Parsing/BlaiseSQL.g:3212:3: ( ALL | DISTINCT )?
            	int alt51 = 3;
            	try 
            	{
            		int LA51_0 = input.LA(1);

            		if ( (LA51_0 == 4) )
            		{
            			// Chosen when the lookahead is token type 4, the first alternative of this
            			// optional group.
            			alt51 = 1;
            		}
            		else if ( (LA51_0 == DISTINCT) )
            		{
            			alt51 = 2;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt51) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3212:5: ALL
            		    {
            		    	// Consumes the token without any action, so the query is built the
            		    	// same as with no keyword.
            		    	Match(input,4,Follow._ALL_in_selectClause1057); if (state.failed) return queryExpression;

            		    }
            		    break;
            		case 2 :
            		    // Parsing/BlaiseSQL.g:3213:5: DISTINCT
            		    {
            		    	Match(input,DISTINCT,Follow._DISTINCT_in_selectClause1061); if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // Only DISTINCT changes the query; with ALL or no keyword, Distinct
            		    	  // keeps its initial value.
            		    	  queryExpression.Distinct = true;
            		    	}


            		    }
            		    break;

            	}


            	// Parsing/BlaiseSQL.g:3216:3: ( TOP Integer | LAST nonNegativeInteger )?
            	int alt52 = 3;
            	try 
            	{
            		int LA52_0 = input.LA(1);

            		if ( (LA52_0 == TOP) )
            		{
            			alt52 = 1;
            		}
            		else if ( (LA52_0 == LAST) )
            		{
            			alt52 = 2;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt52) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3217:5: TOP Integer
            		    {
            		    	Match(input,TOP,Follow._TOP_in_selectClause1071); if (state.failed) return queryExpression;
            		    	qualifier = (Antlr.Runtime.IToken)Match(input,Integer,Follow._Integer_in_selectClause1073); if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // "SELECT TOP 5 a" gives Top = 5; a literal outside the Int32 range
            		    	  // makes int.Parse throw OverflowException.
            		    	  queryExpression.Top = int.Parse(qualifier != null ? qualifier.Text : null);
            		    	}


            		    }
            		    break;
            		case 2 :
            		    // Parsing/BlaiseSQL.g:3222:5: LAST nonNegativeInteger
            		    {
            		    	Match(input,LAST,Follow._LAST_in_selectClause1079); if (state.failed) return queryExpression;
            		    	PushFollow(Follow._nonNegativeInteger_in_selectClause1081);
            		    	// LAST takes its number from the nonNegativeInteger sub-rule instead
            		    	// of a single token, so the value is read from the input text the
            		    	// sub-rule covered.
            		    	nonNegativeInteger12 = nonNegativeInteger();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // The text between the sub-rule's start and stop tokens is parsed:
            		    	  // "LAST 3" gives Last = 3.
            		    	  queryExpression.Last = int.Parse(nonNegativeInteger12 != null ? input.ToString(nonNegativeInteger12.Start,nonNegativeInteger12.Stop) : null);
            		    	}


            		    }
            		    break;

            	}


            	// Parsing/BlaiseSQL.g:3226:3: ( OFFSET offsetInteger )?
            	int alt53 = 2;
            	try 
            	{
            		int LA53_0 = input.LA(1);

            		// OFFSET may follow TOP or LAST, or stand alone, and must come before the
            		// select list.
            		if ( (LA53_0 == OFFSET) )
            		{
            			alt53 = 1;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt53) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3227:5: OFFSET offsetInteger
            		    {
            		    	Match(input,OFFSET,Follow._OFFSET_in_selectClause1091); if (state.failed) return queryExpression;
            		    	PushFollow(Follow._offsetInteger_in_selectClause1093);
            		    	offsetInteger13 = offsetInteger();

            		    	PopFollow();
            		    	if (state.failed) return queryExpression;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // Parsed the same way as LAST: "SELECT TOP 5 OFFSET 10 a" gives Top
            		    	  // 5 and Offset 10.
            		    	  queryExpression.Offset = int.Parse(offsetInteger13 != null ? input.ToString(offsetInteger13.Start,offsetInteger13.Stop) : null);
            		    	}


            		    }
            		    break;

            	}

            	PushFollow(Follow._selectList_in_selectClause1105);
            	// The select list comes last; modifiers written after it are not part of this
            	// rule.
            	selectList11 = selectList();

            	PopFollow();
            	if (state.failed) return queryExpression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// Example: "SELECT DISTINCT TOP 5 OFFSET 10 a, b" ends with Distinct true, Top
            		// 5, Offset 10 and the items a and b.
            		queryExpression.SelectItems = selectList11;
            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or if SELECT did not match; an early return keeps the fields
        // already set.
        return queryExpression;
    }

    /// <summary>
    /// Tracing hook for whereClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_whereClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_whereClause() {}

    // $ANTLR start "whereClause"
    // Parsing/BlaiseSQL.g:3235:1: whereClause returns [IExpression expression] : WHERE^ searchCondition ;
    [GrammarRule("whereClause")]
    private IExpression whereClause()
    {
    	// The search condition after WHERE; the keyword itself adds nothing to the result.
    	IExpression expression = null;

        IExpression searchCondition14 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3236:3: ( WHERE^ searchCondition )
            // Parsing/BlaiseSQL.g:3237:3: WHERE^ searchCondition
            {
            	// WHERE is matched here even though querySpecification has already checked it with
            	// lookahead; the match is what consumes it.
            	Match(input,WHERE,Follow._WHERE_in_whereClause1122); if (state.failed) return expression;
            	PushFollow(Follow._searchCondition_in_whereClause1128);
            	searchCondition14 = searchCondition();

            	PopFollow();
            	if (state.failed) return expression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// The condition is returned without a wrapper; querySpecification stores it in
            		// Where.
            		expression = searchCondition14;
            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or when the condition failed.
        return expression;
    }

    /// <summary>
    /// Tracing hook for recordFilterClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_recordFilterClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_recordFilterClause() {}

    // $ANTLR start "recordFilterClause"
    // Parsing/BlaiseSQL.g:3240:1: recordFilterClause returns [IExpression expression] : RECORDFILTER^ ASSIGNEQUAL searchCondition ;
    [GrammarRule("recordFilterClause")]
    private IExpression recordFilterClause()
    {
    	// The search condition after the assignment token; tableDirectSpecification stores it in
    	// Where.
    	IExpression expression = null;

        IExpression searchCondition15 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3242:3: ( RECORDFILTER^ ASSIGNEQUAL searchCondition )
            // Parsing/BlaiseSQL.g:3243:3: RECORDFILTER^ ASSIGNEQUAL searchCondition
            {
            	Match(input,RECORDFILTER,Follow._RECORDFILTER_in_recordFilterClause1145); if (state.failed) return expression;
            	// Consumes the assignment token between RECORDFILTER and the condition, in the
            	// same way as in fieldFilterClause.
            	Match(input,9,Follow._ASSIGNEQUAL_in_recordFilterClause1148); if (state.failed) return expression;
            	PushFollow(Follow._searchCondition_in_recordFilterClause1154);
            	searchCondition15 = searchCondition();

            	PopFollow();
            	if (state.failed) return expression;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// Returns the same kind of condition as whereClause, so both query forms
            		// filter records with one expression type.
            		expression = searchCondition15;
            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or after a failed match.
        return expression;
    }

    /// <summary>
    /// Tracing hook for orderByClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_orderByClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_orderByClause() {}

    // $ANTLR start "orderByClause"
    // Parsing/BlaiseSQL.g:3246:1: orderByClause returns [OrderExpression queryExpressionst] : ORDER^ BY orderItem= orderExpression ( COMMA orderItem= orderExpression )* ;
    [GrammarRule("orderByClause")]
    private OrderExpression orderByClause()
    {
    	// Head of the ordering list; it is the first OrderExpression, and each later one is added
    	// to it.
    	OrderExpression queryExpressionst = null;

    	// Holds each parsed ordering item; only the first one becomes the head.
    	OrderExpression orderItem = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3248:3: ( ORDER^ BY orderItem= orderExpression ( COMMA orderItem= orderExpression )* )
            // Parsing/BlaiseSQL.g:3249:3: ORDER^ BY orderItem= orderExpression ( COMMA orderItem= orderExpression )*
            {
            	Match(input,ORDER,Follow._ORDER_in_orderByClause1171); if (state.failed) return queryExpressionst;
            	// ORDER must be followed by BY; the two keywords are matched separately.
            	Match(input,BY,Follow._BY_in_orderByClause1173); if (state.failed) return queryExpressionst;
            	PushFollow(Follow._orderExpression_in_orderByClause1180);
            	orderItem = orderExpression();

            	PopFollow();
            	if (state.failed) return queryExpressionst;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// The first item becomes the result; the items after it are attached to it and
            		// not returned separately.
            		queryExpressionst = orderItem;
            	}


            	// Parsing/BlaiseSQL.g:3253:3: ( COMMA orderItem= orderExpression )*
            	try
            	{
            		// Reads ", item" pairs until the next token is not a comma.
            		while (true)
            		{
            			int alt54 = 2;
            			try 
            			{
            				int LA54_0 = input.LA(1);

            				if ( (LA54_0 == COMMA) )
            				{
            					alt54 = 1;
            				}


            			}
            			finally 
            			{
            			}
            			if (alt54 != 1)
            				break;

            			// Parsing/BlaiseSQL.g:3254:5: COMMA orderItem= orderExpression
            			{
            				Match(input,COMMA,Follow._COMMA_in_orderByClause1187); if (state.failed) return queryExpressionst;
            				PushFollow(Follow._orderExpression_in_orderByClause1193);
            				orderItem = orderExpression();

            				PopFollow();
            				if (state.failed) return queryExpressionst;

            				if ( state.backtracking == 0 ) 
            				{ 
            				  // For "ORDER BY a, b DESC" the head is a, and b (with Asc false) is
            				  // added to it.
            				  queryExpressionst.Add(orderItem);
            				}


            			}
            		}

            	}
            	finally 
            	{
            	}


            }

        }
        finally 
    	{
        }
        // Null when the first item fails or while backtracking.
        return queryExpressionst;
    }

    /// <summary>
    /// Tracing hook for tableDirectOrderByClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_tableDirectOrderByClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_tableDirectOrderByClause() {}

    // $ANTLR start "tableDirectOrderByClause"
    // Parsing/BlaiseSQL.g:3257:1: tableDirectOrderByClause returns [OrderExpression queryExpressionst] : ORDERBY^ orderItem= orderExpression ( COMMA orderItem= orderExpression )* ;
    [GrammarRule("tableDirectOrderByClause")]
    private OrderExpression tableDirectOrderByClause()
    {
    	// Head of the ordering list for the table-direct form, built the same way as in
    	// orderByClause.
    	OrderExpression queryExpressionst = null;

    	OrderExpression orderItem = default(OrderExpression);


        try 
    	{
            // Parsing/BlaiseSQL.g:3258:3: ( ORDERBY^ orderItem= orderExpression ( COMMA orderItem= orderExpression )* )
            // Parsing/BlaiseSQL.g:3259:3: ORDERBY^ orderItem= orderExpression ( COMMA orderItem= orderExpression )*
            {
            	// A single ORDERBY token starts this list, unlike the ORDER BY pair of ordinary
            	// queries.
            	Match(input,ORDERBY,Follow._ORDERBY_in_tableDirectOrderByClause1214); if (state.failed) return queryExpressionst;
            	PushFollow(Follow._orderExpression_in_tableDirectOrderByClause1221);
            	orderItem = orderExpression();

            	PopFollow();
            	if (state.failed) return queryExpressionst;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// The first item becomes the head of the list.
            		queryExpressionst = orderItem;
            	}


            	// Parsing/BlaiseSQL.g:3263:3: ( COMMA orderItem= orderExpression )*
            	try
            	{
            		// Same comma-separated loop as orderByClause; it ends at the first token that
            		// is not a comma.
            		while (true)
            		{
            			int alt55 = 2;
            			try 
            			{
            				int LA55_0 = input.LA(1);

            				if ( (LA55_0 == COMMA) )
            				{
            					alt55 = 1;
            				}


            			}
            			finally 
            			{
            			}
            			if (alt55 != 1)
            				break;

            			// Parsing/BlaiseSQL.g:3264:5: COMMA orderItem= orderExpression
            			{
            				Match(input,COMMA,Follow._COMMA_in_tableDirectOrderByClause1228); if (state.failed) return queryExpressionst;
            				PushFollow(Follow._orderExpression_in_tableDirectOrderByClause1234);
            				orderItem = orderExpression();

            				PopFollow();
            				if (state.failed) return queryExpressionst;

            				if ( state.backtracking == 0 ) 
            				{ 
            				  // Later items are added to the head in source order.
            				  queryExpressionst.Add(orderItem);
            				}


            			}
            		}

            	}
            	finally 
            	{
            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or when the first item failed; the caller stores it in OrderBy.
        return queryExpressionst;
    }

    /// <summary>
    /// Tracing hook for orderExpression, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_orderExpression() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_orderExpression() {}

    // $ANTLR start "orderExpression"
    // Parsing/BlaiseSQL.g:3268:1: orderExpression returns [OrderExpression queryExpressionst] : expression ( ASC | DESC )? ;
    [GrammarRule("orderExpression")]
    private OrderExpression orderExpression()
    {
    	// Wraps one sort expression; it may be turned descending below.
    	OrderExpression queryExpressionst = null;

        IExpression expression16 = null;


        try 
    	{
            // Parsing/BlaiseSQL.g:3269:3: ( expression ( ASC | DESC )? )
            // Parsing/BlaiseSQL.g:3270:3: expression ( ASC | DESC )?
            {
            	PushFollow(Follow._expression_in_orderExpression1258);
            	// Any expression can be a sort key, not only a column name.
            	expression16 = expression();

            	PopFollow();
            	if (state.failed) return queryExpressionst;

            	if ( state.backtracking == 0 ) 
            	{ 
            		// Created before the direction keyword is read, so that DESC can change it.
            		queryExpressionst = new OrderExpression(expression16);
            	}

            	// Parsing/BlaiseSQL.g:3274:3: ( ASC | DESC )?
            	int alt56 = 3;
            	try 
            	{
            		int LA56_0 = input.LA(1);

            		if ( (LA56_0 == 8) )
            		{
            			alt56 = 1;
            		}
            		else if ( (LA56_0 == DESC) )
            		{
            			alt56 = 2;
            		}
            	}
            	finally 
            	{
            	}
            	switch (alt56) 
            	{
            		case 1 :
            		    // Parsing/BlaiseSQL.g:3275:5: ASC
            		    {
            		    	// Consumes the ascending keyword without any action, so the result is
            		    	// the same as with no keyword.
            		    	Match(input,8,Follow._ASC_in_orderExpression1265); if (state.failed) return queryExpressionst;

            		    }
            		    break;
            		case 2 :
            		    // Parsing/BlaiseSQL.g:3277:5: DESC
            		    {
            		    	Match(input,DESC,Follow._DESC_in_orderExpression1269); if (state.failed) return queryExpressionst;

            		    	if ( state.backtracking == 0 ) 
            		    	{ 
            		    	  // Only DESC changes the direction; Asc is otherwise left as the
            		    	  // OrderExpression constructor set it.
            		    	  queryExpressionst.Asc = false;
            		    	}


            		    }
            		    break;

            	}


            }

        }
        finally 
    	{
        }
        // Null while backtracking or when the expression failed.
        return queryExpressionst;
    }

    /// <summary>
    /// Tracing hooks for groupByClause, active only in ANTLR_TRACE builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
     protected virtual void EnterRule_groupByClause() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_groupByClause() {}
}
 
 
}
