/*
 * Parses the expression part of a SQL-like grammar into a tree of Expression, DbObject,
 * FunctionCall and related nodes, using the ANTLR runtime's recursive-descent Parser. Control runs
 * downward from expression through additiveSubExpression to subExpression, which dispatches on the
 * next token to constants, variables, functions, bracketed terms, db objects, CASE or CAST, while
 * bracketedTerm and function recurse back into expression. Every rule reads the same token stream
 * and the shared state object, where state.backtracking counts nested speculative parses and
 * state.failed reports a mismatch while speculating. Tree-building actions run only when
 * backtracking is zero, so syntactic predicates can replay these rules without creating objects.
 */
namespace PritaNor.Blaise.Data.SQLParser
{
    #region Imports from standard library

    using System.Diagnostics;
    using Antlr.Runtime; 

    #endregion

    public partial class BlaiseSQLParser : Antlr.Runtime.Parser
    {
        #region Rules

        // $ANTLR start "alias1"
        // BlaiseSQL.g:287:1: alias1 returns [Identifier value] : ( AS )? identifier ;
        // $ANTLR start "alias1"
        [GrammarRule("alias1")]
        private Identifier alias1()
        {
            EnterRule_alias1();
            // EnterRule and TraceIn get the rule's name and index; the finally block below calls
            // TraceOut and LeaveRule with the same pair, so entry and exit stay matched even when
            // a recognition exception leaves the rule.
            EnterRule("alias1", 61);
            TraceIn("alias1", 61);
            // Stays null unless the identifier is parsed outside backtracking, so callers get null
            // both after a failed match and during any speculative pass.
            Identifier value = default(Identifier);

            Identifier identifier12 = default(Identifier);


            try
            {
                // The Debug* calls report rule entry, grammar positions, decisions and
                // alternatives to the runtime's debug hooks; the outer finally pairs DebugExitRule
                // with this call whatever way the rule ends.
                DebugEnterRule(GrammarFileName, "alias1");
            	DebugLocation(287, 1);
            	try 
            	{
            	    // BlaiseSQL.g:288:2: ( ( AS )? identifier )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:289:4: ( AS )? identifier
            	    {
            	    	DebugLocation(289, 17);
            	    	// Starting at 2 means the optional AS is skipped; only an AS lookahead
            	    	// switches it to 1, so "AS x" and a bare "x" give the same Identifier.
            	    	int alt5 = 2;
            	    	try 
            	    	{
            	    	    DebugEnterSubRule(5);
            	    	    try
            	    	    {
            	    	    	DebugEnterDecision(5, decisionCanBacktrack[5]);
            	    	    	// LA(1) returns the token type of the next token without consuming
            	    	    	// it, so checking for AS here moves nothing in the input.
            	    	    	int LA5_0 = input.LA(1);

            	    	    	if ((LA5_0 == AS))
            	    	    	{
            	    	    	    alt5 = 1;
            	    	    	}
            	    	    }
            	    	    finally
            	    	    {
            	    	    	DebugExitDecision(5);
            	    	    }
            	    	    switch (alt5) 
            	    	    {
            	    	        case 1 :
            	    	            DebugEnterAlt(1);
            	    	            // BlaiseSQL.g:289:17: AS
            	    	            {
            	    	            	DebugLocation(289, 17);
            	    	            	// Match consumes the token when its type is AS; while
            	    	            	// backtracking, a different type makes the runtime set
            	    	            	// state.failed, and the rule returns its current value at
            	    	            	// once instead of throwing.
            	    	            	Match(input,AS,Follow._AS_in_alias12458); if (state.failed) return value;

            	    	            }
            	    	            break;

            	    	    }
            	    	}
            	    	finally 
            	    	{
            	    	    DebugExitSubRule(5);
            	    	}

            	    	DebugLocation(289, 21);
            	    	// PushFollow records the follow set used for error recovery while
            	    	// identifier runs, and PopFollow right after the call keeps the follow
            	    	// stack balanced for the next nested rule.
            	    	PushFollow(Follow._identifier_in_alias12466);
            	    	identifier12 = identifier();
            	    	PopFollow();
            	    	// Checking failed before using the result stops a failed speculative parse
            	    	// from matching further tokens with a half-built value.
            	    	if (state.failed) return value;
            	    	// The result is assigned only outside backtracking, so a syntactic
            	    	// predicate that replays this rule leaves value null and builds nothing.
            	    	if (state.backtracking == 0)
            	    	{
            	    	   value = identifier12; 
            	    	}

            	    }

            	}
            	finally
            	{
                    TraceOut("alias1", 61);
                    LeaveRule("alias1", 61);
                    LeaveRule_alias1();
                }
             
            	DebugLocation(290, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "alias1");
            }
            return value;
        }

        /// <summary>
        /// Conditional removes calls to these hooks at compile time unless the ANTLR_TRACE symbol
        /// is defined; since they are virtual, a subclass can override them to observe entry to and
        /// exit from alias2.
        /// </summary>
        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_alias2() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_alias2() {}

        // $ANTLR start "alias2"
        // BlaiseSQL.g:292:1: alias2 returns [Identifier value] : identifier ASSIGNEQUAL ;
        // $ANTLR start "alias2"
        [GrammarRule("alias2")]
        private Identifier alias2()
        {
            EnterRule_alias2();
            EnterRule("alias2", 62);
            TraceIn("alias2", 62);
            // Null on failure or while backtracking; otherwise the identifier parsed first in the
            // rule.
            Identifier value = default(Identifier);

            Identifier identifier13 = default(Identifier);


            try
            {
                DebugEnterRule(GrammarFileName, "alias2");
            	// Unlike alias1, the identifier here comes before its marker token, so the alias
            	// precedes the ASSIGNEQUAL that follows it in the input.
            	DebugLocation(292, 1);
            	try 
            	{
            	    // BlaiseSQL.g:293:2: ( identifier ASSIGNEQUAL )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:294:4: identifier ASSIGNEQUAL
            	    {
            	    	DebugLocation(294, 4);
            	    	PushFollow(Follow._identifier_in_alias22487);
            	    	// The identifier is parsed and stored before ASSIGNEQUAL is matched; the
            	    	// order of these two steps follows the input order and cannot be swapped.
            	    	identifier13 = identifier();
            	    	PopFollow();
            	    	if (state.failed) return value;
            	    	if (state.backtracking == 0)
            	    	{
            	    	   // The assignment happens before ASSIGNEQUAL is checked, so a
            	    	   // speculative failure on that token still returns with value untouched,
            	    	   // since this block only runs outside backtracking.
            	    	   value = identifier13; 
            	    	}
            	    	DebugLocation(294, 32);
            	    	// ASSIGNEQUAL must be present and is consumed, but it adds nothing to the
            	    	// result; only the identifier is returned.
            	    	Match(input,ASSIGNEQUAL,Follow._ASSIGNEQUAL_in_alias22493); if (state.failed) return value;

            	    }

            	}
            	finally
            	{
                    TraceOut("alias2", 62);
                    LeaveRule("alias2", 62);
                    LeaveRule_alias2();
                }
             
            	DebugLocation(295, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "alias2");
            }
            return value;
        }

        /// <summary>
        /// Trace hooks for tableColumns, kept out of the build unless ANTLR_TRACE is defined and
        /// overridable by a subclass.
        /// </summary>
        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_tableColumns() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_tableColumns() {}

        // $ANTLR start "tableColumns"
        // BlaiseSQL.g:308:1: tableColumns returns [TableWildcard value] : dbObject DOT_STAR ;
        // $ANTLR start "tableColumns"
        [GrammarRule("tableColumns")]
        private TableWildcard tableColumns()
        {
            EnterRule_tableColumns();
            EnterRule("tableColumns", 69);
            TraceIn("tableColumns", 69);
            // Null unless both dbObject and DOT_STAR were matched outside backtracking.
            TableWildcard value = default(TableWildcard);

            DbObject dbObject14 = default(DbObject);


            try
            {
                DebugEnterRule(GrammarFileName, "tableColumns");
            	DebugLocation(308, 1);
            	try 
            	{
            	    // BlaiseSQL.g:309:2: ( dbObject DOT_STAR )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:310:4: dbObject DOT_STAR
            	    {
            	    	DebugLocation(310, 4);
            	    	PushFollow(Follow._dbObject_in_tableColumns2512);
            	    	// The qualifier comes from dbObject, so whatever forms that rule accepts
            	    	// can come before DOT_STAR.
            	    	dbObject14 = dbObject();
            	    	PopFollow();
            	    	if (state.failed) return value;
            	    	DebugLocation(310, 15);
            	    	// DOT_STAR is matched before any object is built, so a TableWildcard is
            	    	// never made around a qualifier that lacks it.
            	    	Match(input,DOT_STAR,Follow._DOT_STAR_in_tableColumns2514); if (state.failed) return value;
            	    	DebugLocation(311, 4);
            	    	if ( (state.backtracking==0) )
            	    	{
            	    	   // The TableWildcard wraps the parsed DbObject as its qualifier; no
            	    	   // other state is taken from the tokens.
            	    	   value = new TableWildcard(dbObject14); 
            	    	}

            	    }

            	}
            	finally
            	{
                    TraceOut("tableColumns", 69);
                    LeaveRule("tableColumns", 69);
                    LeaveRule_tableColumns();
                }
             
            	DebugLocation(313, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "tableColumns");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_column() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_column() {}

        // $ANTLR start "column"
        // BlaiseSQL.g:315:1: column returns [DbObject obj] : (dbObject | LPAREN column RPAREN );
        // $ANTLR start "column"
        [GrammarRule("column")]
        private DbObject column()
        {
            // column accepts a db object either bare or inside any number of LPAREN ... RPAREN
            // pairs and returns the db object itself.
            EnterRule_column();
            EnterRule("column", 71);
            TraceIn("column", 71);
            // Null while backtracking or on failure; otherwise the innermost DbObject.
            DbObject obj = default(DbObject);

            DbObject dbObject15 = default(DbObject);

            DbObject column16 = default(DbObject);


            try
            {
                DebugEnterRule(GrammarFileName, "column");
            	DebugLocation(315, 1);
            	try 
            	{
            	    // BlaiseSQL.g:317:5: (dbObject | LPAREN column RPAREN )
            	    int alt12 = 2;
            	    try { DebugEnterDecision(12, decisionCanBacktrack[12]);
            	    int LA12_0 = input.LA(1);

            	    // One token of lookahead is enough here: either identifier kind starts the
            	    // plain db object, and LPAREN starts the bracketed recursive form.
            	    if ((LA12_0 == NonQuotedIdentifier || LA12_0 == QuotedIdentifier))
            	    {
            	        alt12 = 1;
            	    }
            	    else if ((LA12_0 == LPAREN))
            	    {
            	        alt12 = 2;
            	    }
            	    else 
            	    {
            	        // While speculating, a token that fits neither alternative sets
            	        // state.failed and returns, so the enclosing predicate just sees a failed
            	        // attempt.
            	        if ( state.backtracking > 0 ) {state.failed = true; return obj;}
            	        // Outside backtracking the same case raises a NoViableAltException, after
            	        // it is passed to the debug hook.
            	        NoViableAltException nvae_d12s0 =
            	            new NoViableAltException("", 59, 0, input);

            	        DebugRecognitionException(nvae_d12s0);
            	        throw nvae_d12s0;
            	    }
            	    } finally { DebugExitDecision(12); }
            	    switch (alt12) 
            	    {
            	        case 1 :
            	            DebugEnterAlt(1);
            	            // BlaiseSQL.g:318:7: dbObject
            	            {
            	            	DebugLocation(318, 7);
            	            	PushFollow(Follow._dbObject_in_column2536);
            	            	// The DbObject from dbObject is returned as is, without a wrapper
            	            	// node.
            	            	dbObject15 = dbObject();
            	            	PopFollow();
            	            	if (state.failed) return obj;
            	            	if (state.backtracking == 0)
            	            	{
            	            	   obj = dbObject15; 
            	            	}

            	            }
            	            break;
            	        case 2 :
            	            DebugEnterAlt(2);
            	            // BlaiseSQL.g:319:7: LPAREN column RPAREN
            	            {
            	            	DebugLocation(319, 7);
            	            	// Each recursion level consumes one LPAREN here and its RPAREN
            	            	// below, so the brackets must balance around the inner column.
            	            	Match(input,LPAREN,Follow._LPAREN_in_column2545); if (state.failed) return obj;
            	            	DebugLocation(319, 14);
            	            	PushFollow(Follow._column_in_column2551);
            	            	// The recursive call returns the inner DbObject; for "((c))" the
            	            	// rule recurses twice and returns the same DbObject as for "c",
            	            	// and the brackets are not kept in the result.
            	            	column16 = column();
            	            	PopFollow();
            	            	if (state.failed) return obj;
            	            	DebugLocation(319, 21);
            	            	// RPAREN is matched after the inner column; if it is missing while
            	            	// backtracking, failed is set and the inner object is not passed
            	            	// up.
            	            	Match(input,RPAREN,Follow._RPAREN_in_column2553); if (state.failed) return obj;
            	            	if (state.backtracking == 0)
            	            	{
            	            	   obj = column16; 
            	            	}

            	            }
            	            break;

            	    }
            	}
            	finally
            	{
                    TraceOut("column", 71);
                    LeaveRule("column", 71);
                    LeaveRule_column();
                }
             
            	DebugLocation(321, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "column");
            }
            return obj;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_expression() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_expression() {}

        // $ANTLR start "expression"
        // BlaiseSQL.g:335:1: expression returns [IExpression value] : a= additiveSubExpression (b= additiveOperator c= additiveSubExpression )* ;
        // $ANTLR start "expression"
        [GrammarRule("expression")]
        private IExpression expression()
        {
            // expression builds a left-nested chain of additive operators over operands from
            // additiveSubExpression, which gives multiplicative operators the tighter binding.
            EnterRule_expression();
            EnterRule("expression", 74);
            TraceIn("expression", 74);
            // Holds the tree built so far; after each loop pass it is the left operand of the next
            // operator.
            IExpression value = default(IExpression);

            // a is the first operand, b the operator and c each later operand; b and c are
            // overwritten on every loop pass.
            IExpression a = default(IExpression);

            ExpressionOperator b = default(ExpressionOperator);

            IExpression c = default(IExpression);


            try
            {
                DebugEnterRule(GrammarFileName, "expression");
            	DebugLocation(335, 1);
            	try 
            	{
            	    // BlaiseSQL.g:337:2: (a= additiveSubExpression (b= additiveOperator c= additiveSubExpression )* )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:337:5: a= additiveSubExpression (b= additiveOperator c= additiveSubExpression )*
            	    {
            	    	DebugLocation(337, 6);
            	    	PushFollow(Follow._additiveSubExpression_in_expression2574);
            	    	// The first operand is mandatory; only later operands are optional.
            	    	a = additiveSubExpression();
            	    	PopFollow();
            	    	if (state.failed) return value;
            	    	if (state.backtracking == 0)
            	    	{
            	    	   // A lone operand is returned unwrapped, so an input with no additive
            	    	   // operator yields exactly what additiveSubExpression produced.
            	    	   value = a; 
            	    	}
            	    	DebugLocation(338, 3);
            	    	// BlaiseSQL.g:338:3: (b= additiveOperator c= additiveSubExpression )*
            	    	try
            	    	{
            	    	    DebugEnterSubRule(13);
            	    	    // The loop runs zero or more times and stops on the first token that
            	    	    // is not an additive operator, leaving that token unconsumed for the
            	    	    // caller.
            	    	    while (true)
            	    	    {
            	    	        int alt13 = 2;
            	    	        try
            	    	        {
            	    	        	DebugEnterDecision(13, decisionCanBacktrack[13]);
            	    	        	int LA13_0 = input.LA(1);

            	    	        	// Only MINUS, PLUS and STRCONCAT continue the chain; any other
            	    	        	// token, including end of input, ends it.
            	    	        	if ((LA13_0 == MINUS || LA13_0 == PLUS || LA13_0 == STRCONCAT))
            	    	        	{
            	    	        	    alt13 = 1;
            	    	        	}


            	    	        }
            	    	        finally
            	    	        {
            	    	        	DebugExitDecision(13);
            	    	        }
            	    	        if (alt13 != 1)
            	    	        {
            	    	            break;
            	    	        }

            	    	        DebugEnterAlt(1);
            	    	        // BlaiseSQL.g:338:5: b= additiveOperator c= additiveSubExpression
            	    	        {
            	    	        	DebugLocation(338, 6);
            	    	        	PushFollow(Follow._additiveOperator_in_expression2585);
            	    	        	// additiveOperator turns the operator token into the
            	    	        	// ExpressionOperator stored in the new node.
            	    	        	b = additiveOperator();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	DebugLocation(338, 29);
            	    	        	PushFollow(Follow._additiveSubExpression_in_expression2591);
            	    	        	// The right operand is parsed through additiveSubExpression,
            	    	        	// so "a + b * c" has its multiplication grouped before the
            	    	        	// addition node is built.
            	    	        	c = additiveSubExpression();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // Wrapping the current value as Left builds
            	    	        	   // left-associative trees: "a - b + c" yields
            	    	        	   // Expression(Expression(a, -, b), +, c), with a, b and c
            	    	        	   // standing for their operand nodes.
            	    	        	   value = new Expression((INode)value, b, (INode)c); 
            	    	        	}

            	    	        }
            	    	    }

            	    	}
            	    	finally 
            	    	{
            	    	    DebugExitSubRule(13);
            	    	}


            	    }

            	}
            	finally
            	{
                    TraceOut("expression", 74);
                    LeaveRule("expression", 74);
                    LeaveRule_expression();
                }
             
            	DebugLocation(341, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "expression");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_additiveSubExpression() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_additiveSubExpression() {}

        // $ANTLR start "additiveSubExpression"
        // BlaiseSQL.g:360:1: additiveSubExpression returns [IExpression value] : a= subExpression (b= multiplicativeArithmeticOperator c= subExpression )* ;
        // $ANTLR start "additiveSubExpression"
        [GrammarRule("additiveSubExpression")]
        private IExpression additiveSubExpression()
        {
            // additiveSubExpression does the same left-nested chaining as expression, but for
            // multiplicative operators over subExpression operands.
            EnterRule_additiveSubExpression();
            EnterRule("additiveSubExpression", 78);
            TraceIn("additiveSubExpression", 78);
            // Holds the product chain built so far and becomes the left operand of each new node.
            IExpression value = default(IExpression);

            IExpression a = default(IExpression);

            ExpressionOperator b = default(ExpressionOperator);

            IExpression c = default(IExpression);


            try
            {
                DebugEnterRule(GrammarFileName, "additiveSubExpression");
            	DebugLocation(360, 1);
            	try 
            	{
            	    // BlaiseSQL.g:362:2: (a= subExpression (b= multiplicativeArithmeticOperator c= subExpression )* )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:362:5: a= subExpression (b= multiplicativeArithmeticOperator c= subExpression )*
            	    {
            	    	DebugLocation(362, 6);
            	    	PushFollow(Follow._subExpression_in_additiveSubExpression2616);
            	    	// The first subExpression is required; its node, wrapped or not, becomes
            	    	// the starting value.
            	    	a = subExpression();
            	    	PopFollow();
            	    	if (state.failed) return value;
            	    	if (state.backtracking == 0)
            	    	{
            	    	   // With no multiplicative operator following, the first operand is
            	    	   // returned unwrapped.
            	    	   value = a; 
            	    	}
            	    	DebugLocation(363, 3);
            	    	// BlaiseSQL.g:363:3: (b= multiplicativeArithmeticOperator c= subExpression )*
            	    	try
            	    	{
            	    	    DebugEnterSubRule(14);
            	    	    // The loop ends on the first token outside the three listed types,
            	    	    // leaving that token for the caller, which may be the additive loop in
            	    	    // expression.
            	    	    while (true)
            	    	    {
            	    	        int alt14 = 2;
            	    	        try
            	    	        {
            	    	        	DebugEnterDecision(14, decisionCanBacktrack[14]);
            	    	        	int LA14_0 = input.LA(1);

            	    	        	// DIVIDE, STAR and token type 68 continue the chain; the
            	    	        	// operator node itself comes from
            	    	        	// multiplicativeArithmeticOperator.
            	    	        	if ((LA14_0 == DIVIDE || LA14_0 == 68 || LA14_0 == STAR))
            	    	        	{
            	    	        	    alt14 = 1;
            	    	        	}


            	    	        }
            	    	        finally
            	    	        {
            	    	        	DebugExitDecision(14);
            	    	        }
            	    	        if (alt14 != 1)
            	    	        {
            	    	            break;
            	    	        }

            	    	        DebugEnterAlt(1);
            	    	        // BlaiseSQL.g:363:5: b= multiplicativeArithmeticOperator c= subExpression
            	    	        {
            	    	        	DebugLocation(363, 6);
            	    	        	PushFollow(Follow._multiplicativeArithmeticOperator_in_additiveSubExpression2627);
            	    	        	// The operator is parsed before the right operand, so b always
            	    	        	// holds the operator between value and c.
            	    	        	b = multiplicativeArithmeticOperator();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	DebugLocation(363, 39);
            	    	        	PushFollow(Follow._subExpression_in_additiveSubExpression2633);
            	    	        	c = subExpression();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // The chain is left-associative: "a * b / c" yields
            	    	        	   // Expression(Expression(a, *, b), /, c).
            	    	        	   value = new Expression((INode)value, b, (INode)c); 
            	    	        	}

            	    	        }
            	    	    }

            	    	}
            	    	finally 
            	    	{
            	    	    DebugExitSubRule(14);
            	    	}


            	    }

            	}
            	finally
            	{
                    TraceOut("additiveSubExpression", 78);
                    LeaveRule("additiveSubExpression", 78);
                    LeaveRule_additiveSubExpression();
                }
             
            	DebugLocation(365, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "additiveSubExpression");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_bracketedTerm() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_bracketedTerm() {}

        // $ANTLR start "bracketedTerm"
        // BlaiseSQL.g:379:1: bracketedTerm returns [IExpression value] : LPAREN ( ( selectStatement RPAREN )=> a= selectStatement RPAREN | b= expression RPAREN ) ;
        // $ANTLR start "bracketedTerm"
        [GrammarRule("bracketedTerm")]
        private IExpression bracketedTerm()
        {
            // bracketedTerm parses what follows an opening LPAREN: either a subquery or an
            // ordinary expression, each closed by RPAREN.
            EnterRule_bracketedTerm();
            EnterRule("bracketedTerm", 81);
            TraceIn("bracketedTerm", 81);
            // Null while backtracking or on failure; otherwise a BracketedExpression for a
            // subquery or the inner expression as is.
            IExpression value = default(IExpression);

            // a holds the subquery and b the expression; only one of them is filled, according to
            // the chosen alternative.
            SelectStatement a = default(SelectStatement);

            IExpression b = default(IExpression);


            try
            {
                DebugEnterRule(GrammarFileName, "bracketedTerm");
            	DebugLocation(379, 1);
            	try 
            	{
            	    // BlaiseSQL.g:381:2: LPAREN ( ( selectStatement RPAREN )=> a= selectStatement RPAREN | b= expression RPAREN )
            	    DebugEnterAlt(1);
            	    {
            	    	DebugLocation(381, 2);
            	    	// LPAREN is consumed before the alternatives are chosen, so both
            	    	// alternatives start right after it and only need their own RPAREN.
            	    	Match(input,LPAREN,Follow._LPAREN_in_bracketedTerm2653); if (state.failed) return value;

            	    	// 1 picks the subquery alternative and 2 the expression; every branch
            	    	// below sets it or reports that no alternative fits.
            	    	int alt15 = 2;
            	    	try { DebugEnterSubRule(15);
            	    	try { DebugEnterDecision(15, decisionCanBacktrack[15]);
            	    	int LA15_0 = input.LA(1);

            	    	// SELECT picks the subquery only if synpred8, a speculative parse of
            	    	// selectStatement followed by RPAREN, succeeds; the runtime rewinds the
            	    	// input after such a predicate, so no tokens are lost by trying.
            	    	if ((LA15_0 == SELECT) && (EvaluatePredicate(synpred8_BlaiseSQL_fragment)))
            	    	{
            	    	    alt15 = 1;
            	    	}
            	    	else if ((LA15_0 == LPAREN))
            	    	{
            	    	    // A second LPAREN alone cannot tell a bracketed subquery from a
            	    	    // bracketed expression, so the predicate decides: success picks the
            	    	    // subquery, failure falls back to the expression.
            	    	    int LA15_1 = input.LA(2);

            	    	    if ((EvaluatePredicate(synpred8_BlaiseSQL_fragment)))
            	    	    {
            	    	        alt15 = 1;
            	    	    }
            	    	    else
            	    	    {
            	    	        alt15 = 2;
            	    	    }
            	    	}
            	    	else if ((LA15_0 == TOP) && (EvaluatePredicate(synpred8_BlaiseSQL_fragment)))
            	    	{
            	    	    // TOP, like SELECT, is taken as the start of a subquery only when the
            	    	    // speculative parse succeeds.
            	    	    alt15 = 1;
            	    	}
            	    	else if ((LA15_0 == FIELDFILTER) && (EvaluatePredicate(synpred8_BlaiseSQL_fragment)))
            	    	{
            	    	    // FIELDFILTER is handled the same way as SELECT and TOP.
            	    	    alt15 = 1;
            	    	}
            	    	else if ((LA15_0 == AsciiStringLiteral || (LA15_0 >= CASE && LA15_0 <= CAST) || LA15_0 == EXTRACT || LA15_0 == 46 || LA15_0 == 50 || (LA15_0 >= Integer && LA15_0 <= Iso8601DateTime) || LA15_0 == LEFT || (LA15_0 >= MAccessDateTime && LA15_0 <= MINUS) || (LA15_0 >= NULL && LA15_0 <= NonQuotedIdentifier) || (LA15_0 >= PLACEHOLDER && LA15_0 <= QuotedIdentifier) || LA15_0 == RIGHT || LA15_0 == 88 || LA15_0 == SUBSTRING || LA15_0 == UnicodeStringLiteral || LA15_0 == Variable))
            	    	{
            	    	    // These token types can start an expression, so they go straight to
            	    	    // the expression alternative without a predicate.
            	    	    alt15 = 2;
            	    	}
            	    	else 
            	    	{
            	    	    // While speculating, an unusable first token sets failed instead of
            	    	    // throwing, so an enclosing predicate fails quietly.
            	    	    if ( state.backtracking > 0 ) {state.failed = true; return value;}
            	    	    NoViableAltException nvae_d15s0 =
            	    	        new NoViableAltException("", 62, 0, input);

            	    	    DebugRecognitionException(nvae_d15s0);
            	    	    throw nvae_d15s0;
            	    	}
            	    	} finally { DebugExitDecision(15); }
            	    	switch (alt15) 
            	    	{
            	    	    case 1 :
            	    	        DebugEnterAlt(1);
            	    	        // BlaiseSQL.g:382:4: ( selectStatement RPAREN )=> a= selectStatement RPAREN
            	    	        {
            	    	        	DebugLocation(383, 25);
            	    	        	PushFollow(Follow._selectStatement_in_bracketedTerm2671);
            	    	        	// The subquery is parsed for real now; the predicate run
            	    	        	// earlier consumed nothing.
            	    	        	a = selectStatement();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	DebugLocation(383, 46);
            	    	        	Match(input,RPAREN,Follow._RPAREN_in_bracketedTerm2673); if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // A subquery is wrapped in a BracketedExpression, so the
            	    	        	   // tree keeps a separate node for the brackets around it.
            	    	        	   value = new BracketedExpression(a); 
            	    	        	}
            	    	        	DebugLocation(384, 5);
            	    	        	// Spaced is set on every bracketed subquery and on no plain
            	    	        	// bracketed expression; the cast holds because value was just
            	    	        	// made a BracketedExpression.
            	    	        	if ( (state.backtracking==0) )
            	    	        	{
            	    	        	   ((BracketedExpression)value).Spaced = true; 
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 2 :
            	    	        DebugEnterAlt(2);
            	    	        // BlaiseSQL.g:386:4: b= expression RPAREN
            	    	        {
            	    	        	DebugLocation(386, 17);
            	    	        	PushFollow(Follow._expression_in_bracketedTerm2685);
            	    	        	// The inner expression starts a fresh additive chain, so
            	    	        	// operators outside the brackets cannot reach into it.
            	    	        	b = expression();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	DebugLocation(386, 29);
            	    	        	Match(input,RPAREN,Follow._RPAREN_in_bracketedTerm2687); if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // No bracket node is made for an ordinary expression;
            	    	        	   // grouping shows only through tree nesting, so "(a + b) *
            	    	        	   // c" becomes a multiplication whose left operand is the
            	    	        	   // addition node.
            	    	        	   value = b; 
            	    	        	}

            	    	        }
            	    	        break;

            	    	}
            	    	} finally { DebugExitSubRule(15); }

            	    }
            	}
            	finally
            	{
                    TraceOut("bracketedTerm", 81);
                    LeaveRule("bracketedTerm", 81);
                    LeaveRule_bracketedTerm();
                }
             
            	DebugLocation(388, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "bracketedTerm");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_subExpression() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_subExpression() {}

        // $ANTLR start "subExpression"
        // BlaiseSQL.g:398:1: subExpression returns [IExpression value] : ( unaryOperator )? (a= constant | a= variableReference | PLACEHOLDER | a= function | b= bracketedTerm | a= dbObject | a= caseFunction |a= castFunction );
        // $ANTLR start "subExpression"
        [GrammarRule("subExpression")]
        private IExpression subExpression()
        {
            // subExpression parses one operand with an optional leading sign and decides, for each
            // kind of operand, whether to wrap it in an Expression or return it directly.
            EnterRule_subExpression();
            EnterRule("subExpression", 85);
            TraceIn("subExpression", 85);
            // Null until a sign or an operand is seen; a sign turns it into an Expression before
            // the operand is parsed.
            IExpression value = default(IExpression);

            ExpressionOperator unaryOperator17 = default(ExpressionOperator);

            // a is typed as INode because it takes both constants and function results before they
            // are attached as Right.
            INode a = default(INode);

            Variable variableReference18 = default(Variable);

            IExpression b = default(IExpression);

            IExpression function19 = default(IExpression);

            IExpression bracketedTerm20 = default(IExpression);

            DbObject dbObject21 = default(DbObject);

            CaseExpression caseFunction22 = default(CaseExpression);

            TypeCast castFunction23 = default(TypeCast);


            try
            {
                DebugEnterRule(GrammarFileName, "subExpression");
            	DebugLocation(398, 1);
            	try 
            	{
            	    // BlaiseSQL.g:400:2: ( ( unaryOperator )? (a= constant | a= variableReference | PLACEHOLDER | a= function | b= bracketedTerm | a= dbObject | a= caseFunction |a= castFunction ) )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:402:3: ( unaryOperator )? (a= constant | a= variableReference | PLACEHOLDER | a= function | b= bracketedTerm | a= dbObject | a= caseFunction |a= castFunction )
            	    {
            	    	// BlaiseSQL.g:402:3: ( unaryOperator )?
            	    	int alt16 = 2;
            	    	try { DebugEnterSubRule(16);
            	    	try { DebugEnterDecision(16, decisionCanBacktrack[16]);
            	    	int LA16_0 = input.LA(1);

            	    	// Only MINUS or PLUS can start the optional sign; any other token leaves
            	    	// value null for the operand step.
            	    	if ((LA16_0 == MINUS || LA16_0 == PLUS))
            	    	{
            	    	    alt16 = 1;
            	    	}
            	    	} finally { DebugExitDecision(16); }
            	    	switch (alt16) 
            	    	{
            	    	    case 1 :
            	    	        DebugEnterAlt(1);
            	    	        // BlaiseSQL.g:402:5: unaryOperator
            	    	        {
            	    	        	DebugLocation(402, 5);
            	    	        	PushFollow(Follow._unaryOperator_in_subExpression2712);
            	    	        	unaryOperator17 = unaryOperator();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // With a sign, value becomes an Expression with only
            	    	        	   // Operator set and no Left; the operand parsed below
            	    	        	   // becomes its Right, so "-x" gives Expression{Operator =
            	    	        	   // minus, Right = x}.
            	    	        	   value = new Expression();   ((Expression)value).Operator = unaryOperator17; 
            	    	        	}

            	    	        }
            	    	        break;

            	    	}
            	    	} finally { DebugExitSubRule(16); }

            	    	// BlaiseSQL.g:403:3: (a= constant | a= variableReference | PLACEHOLDER | a= function | b= bracketedTerm | a= dbObject | a= caseFunction |a= castFunction )
            	    	int alt17 = 8;
            	    	// One of eight operand kinds must follow the optional sign; with no match
            	    	// the rule fails or throws below.
            	    	try { DebugEnterSubRule(17);
            	    	try { DebugEnterDecision(17, decisionCanBacktrack[17]);
            	    	int LA17_0 = input.LA(1);

            	    	// Literal token types, including NULL and the listed numeric token types,
            	    	// all go to constant.
            	    	if ((LA17_0 == AsciiStringLiteral || LA17_0 == 46 || LA17_0 == 50 || (LA17_0 >= Integer && LA17_0 <= Iso8601DateTime) || LA17_0 == MAccessDateTime || LA17_0 == NULL || LA17_0 == 88 || LA17_0 == UnicodeStringLiteral))
            	    	{
            	    	    alt17 = 1;
            	    	}
            	    	else if ((LA17_0 == Variable))
            	    	{
            	    	    // A Variable token goes to variableReference; a PLACEHOLDER token is
            	    	    // handled in place without a sub-rule.
            	    	    alt17 = 2;
            	    	}
            	    	else if ((LA17_0 == PLACEHOLDER))
            	    	{
            	    	    alt17 = 3;
            	    	}
            	    	else if ((LA17_0 == SUBSTRING) && (EvaluatePredicate(synpred9_BlaiseSQL_fragment)))
            	    	{
            	    	    // SUBSTRING is treated as a function only if synpred9 passes; if it
            	    	    // fails, SUBSTRING matches none of the later tests and ends in the
            	    	    // no-viable-alternative branch.
            	    	    alt17 = 4;
            	    	}
            	    	else if ((LA17_0 == EXTRACT) && (EvaluatePredicate(synpred9_BlaiseSQL_fragment)))
            	    	{
            	    	    alt17 = 4;
            	    	}
            	    	else if ((LA17_0 == NonQuotedIdentifier))
            	    	{
            	    	    // A NonQuotedIdentifier needs a second token of lookahead: LPAREN,
            	    	    // with synpred9 passing, means a function call, and a token from the
            	    	    // listed set means a plain db object.
            	    	    int LA17_6 = input.LA(2);

            	    	    if ((LA17_6 == LPAREN) && (EvaluatePredicate(synpred9_BlaiseSQL_fragment)))
            	    	    {
            	    	        alt17 = 4;
            	    	    }
            	    	    else if ((LA17_6 == -1 || LA17_6 == 5 || (LA17_6 >= 7 && LA17_6 <= 9) || LA17_6 == 12 || LA17_6 == 17 || LA17_6 == 19 || LA17_6 == 24 || (LA17_6 >= DIVIDE && LA17_6 <= DOT) || (LA17_6 >= ELSE && LA17_6 <= ESCAPE) || (LA17_6 >= FOR && LA17_6 <= HAVING) || (LA17_6 >= IN && LA17_6 <= INNER) || LA17_6 == 52 || LA17_6 == 56 || (LA17_6 >= LEFT && LA17_6 <= LIKE) || LA17_6 == MINUS || LA17_6 == 68 || (LA17_6 >= NOT && LA17_6 <= NOTEQUAL2) || LA17_6 == NonQuotedIdentifier || (LA17_6 >= ON && LA17_6 <= ORDERBY) || (LA17_6 >= PLUS && LA17_6 <= RPAREN) || (LA17_6 >= STAR && LA17_6 <= STRCONCAT) || LA17_6 == 97 || LA17_6 == 100 || (LA17_6 >= WHEN && LA17_6 <= WHERE)))
            	    	    {
            	    	        // The listed set covers tokens that can follow a column reference,
            	    	        // such as operators, keywords, RPAREN and end of input (-1), so
            	    	        // the identifier is read as a db object.
            	    	        alt17 = 6;
            	    	    }
            	    	    else 
            	    	    {
            	    	        // An identifier followed by a token outside both sets cannot be an
            	    	        // operand; when speculating this only marks failure.
            	    	        if ( state.backtracking > 0 ) {state.failed = true; return value;}
            	    	        NoViableAltException nvae_d17s6 =
            	    	            new NoViableAltException("", 64, 6, input);

            	    	        DebugRecognitionException(nvae_d17s6);
            	    	        throw nvae_d17s6;
            	    	    }
            	    	}
            	    	else if ((LA17_0 == LEFT) && (EvaluatePredicate(synpred9_BlaiseSQL_fragment)))
            	    	{
            	    	    // LEFT and RIGHT can name functions, but only when the predicate
            	    	    // confirms a function parse at this position.
            	    	    alt17 = 4;
            	    	}
            	    	else if ((LA17_0 == RIGHT) && (EvaluatePredicate(synpred9_BlaiseSQL_fragment)))
            	    	{
            	    	    alt17 = 4;
            	    	}
            	    	else if ((LA17_0 == LPAREN))
            	    	{
            	    	    // LPAREN hands the whole bracketed form, including its opening token,
            	    	    // to bracketedTerm.
            	    	    alt17 = 5;
            	    	}
            	    	else if ((LA17_0 == QuotedIdentifier))
            	    	{
            	    	    // A QuotedIdentifier is always a db object here; only non-quoted names
            	    	    // can start a function call.
            	    	    alt17 = 6;
            	    	}
            	    	else if ((LA17_0 == CASE))
            	    	{
            	    	    alt17 = 7;
            	    	}
            	    	else if ((LA17_0 == CAST))
            	    	{
            	    	    alt17 = 8;
            	    	}
            	    	else 
            	    	{
            	    	    if ( state.backtracking > 0 ) {state.failed = true; return value;}
            	    	    NoViableAltException nvae_d17s0 =
            	    	        new NoViableAltException("", 64, 0, input);

            	    	    DebugRecognitionException(nvae_d17s0);
            	    	    throw nvae_d17s0;
            	    	}
            	    	} finally { DebugExitDecision(17); }
            	    	switch (alt17) 
            	    	{
            	    	    case 1 :
            	    	        DebugEnterAlt(1);
            	    	        // BlaiseSQL.g:404:5: a= constant
            	    	        {
            	    	        	DebugLocation(404, 6);
            	    	        	PushFollow(Follow._constant_in_subExpression2727);
            	    	        	a = constant();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // Without a sign the constant is still wrapped in a new
            	    	        	   // Expression with only Right set, so "5" yields
            	    	        	   // Expression{Right = 5}, not the bare constant.
            	    	        	   if (value == null)
            	    	        	   		value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = a;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 2 :
            	    	        DebugEnterAlt(2);
            	    	        // BlaiseSQL.g:410:5: a= variableReference
            	    	        {
            	    	        	DebugLocation(410, 6);
            	    	        	PushFollow(Follow._variableReference_in_subExpression2739);
            	    	        	variableReference18 = variableReference();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // Variables follow the same rule as constants: always held
            	    	        	   // as the Right of an Expression, whether signed or not.
            	    	        	   if (value == null)
            	    	        	   		value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = variableReference18;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 3 :
            	    	        DebugEnterAlt(3);
            	    	        // BlaiseSQL.g:416:5: PLACEHOLDER
            	    	        {
            	    	        	DebugLocation(416, 5);
            	    	        	Match(input,PLACEHOLDER,Follow._PLACEHOLDER_in_subExpression2747); if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   if (value == null)
            	    	        	   		value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = Placeholder.Value;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 4 :
            	    	        DebugEnterAlt(4);
            	    	        // BlaiseSQL.g:422:5: a= function
            	    	        {
            	    	        	DebugLocation(422, 6);
            	    	        	PushFollow(Follow._function_in_subExpression2768);
            	    	        	function19 = function();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // The function result is stored in a, then wrapped or
            	    	        	   // attached as Right like a constant.
            	    	        	   a = function19; 
            	    	        	   if (value == null)
            	    	        	   		value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = a;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 5 :
            	    	        DebugEnterAlt(5);
            	    	        // BlaiseSQL.g:430:5: b= bracketedTerm
            	    	        {
            	    	        	DebugLocation(430, 6);
            	    	        	PushFollow(Follow._bracketedTerm_in_subExpression2780);
            	    	        	bracketedTerm20 = bracketedTerm();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // A bracketed term is returned directly when unsigned, so
            	    	        	   // subqueries and bracketed expressions are not
            	    	        	   // double-wrapped; the cast in the else branch holds because
            	    	        	   // only the sign step makes value non-null, and it makes an
            	    	        	   // Expression.
            	    	        	   if (value == null)
            	    	        			 value = bracketedTerm20;
            	    	        		else
            	    	        		 	 ((Expression)(value)).Right = bracketedTerm20;
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 6 :
            	    	        DebugEnterAlt(6);
            	    	        // BlaiseSQL.g:436:5: a= dbObject
            	    	        {
            	    	        	DebugLocation(436, 6);
            	    	        	PushFollow(Follow._dbObject_in_subExpression2792);
            	    	        	dbObject21 = dbObject();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // A db object operand is always wrapped as the Right of an
            	    	        	   // Expression, the same as constants.
            	    	        	   if (value == null)
            	    	        	   			value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = dbObject21;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 7 :
            	    	        DebugEnterAlt(7);
            	    	        // BlaiseSQL.g:448:5: a= caseFunction
            	    	        {
            	    	        	DebugLocation(448, 6);
            	    	        	PushFollow(Follow._caseFunction_in_subExpression2838);
            	    	        	caseFunction22 = caseFunction();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // A CASE expression is wrapped the same way; only bracketed
            	    	        	   // terms and casts skip the wrapper.
            	    	        	   if (value == null)
            	    	        	   			value = new Expression();  
            	    	        	   
            	    	        	   ((Expression)value).Right = caseFunction22;
            	    	        	   
            	    	        	}

            	    	        }
            	    	        break;
            	    	    case 8 :
            	    	        DebugEnterAlt(8);
            	    	        // BlaiseSQL.g:454:5: a= castFunction
            	    	        {
            	    	        	DebugLocation(454, 6);
            	    	        	PushFollow(Follow._castFunction_in_subExpression2850);
            	    	        	castFunction23 = castFunction();
            	    	        	PopFollow();
            	    	        	if (state.failed) return value;
            	    	        	if (state.backtracking == 0)
            	    	        	{
            	    	        	   // An unsigned TypeCast is returned as the operand itself;
            	    	        	   // with a sign it becomes the Right of the sign's
            	    	        	   // Expression.
            	    	        	   if (value == null)
            	    	        	   			value = castFunction23;
            	    	        	   		else
            	    	        	   			((Expression)value).Right = castFunction23;
            	    	        	}

            	    	        }
            	    	        break;

            	    	}
            	    	} finally { DebugExitSubRule(17); }


            	    }

            	}
            	finally
            	{
                    TraceOut("subExpression", 85);
                    LeaveRule("subExpression", 85);
                    LeaveRule_subExpression();
                }
             
            	DebugLocation(459, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "subExpression");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_variableReference() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_variableReference() {}

        // $ANTLR start "variableReference"
        // BlaiseSQL.g:469:1: variableReference returns [Variable value] : Variable ;
        // $ANTLR start "variableReference"
        [GrammarRule("variableReference")]
        private Variable variableReference()
        {
            EnterRule_variableReference();
            EnterRule("variableReference", 90);
            TraceIn("variableReference", 90);
            // Null while backtracking or on failure; otherwise a Variable built from the token's
            // text.
            Variable value = default(Variable);

            Antlr.Runtime.IToken Variable24 = default(Antlr.Runtime.IToken);

            try
            {
                DebugEnterRule(GrammarFileName, "variableReference");
            	DebugLocation(469, 1);
            	try 
            	{
            	    // BlaiseSQL.g:470:2: ( Variable )
            	    DebugEnterAlt(1);
            	    // BlaiseSQL.g:471:3: Variable
            	    {
            	    	DebugLocation(471, 3);
            	    	// Match returns the consumed token, so its text is read from the object
            	    	// Match hands back rather than from the stream.
            	    	Variable24=(Antlr.Runtime.IToken)Match(input,Variable,Follow._Variable_in_variableReference2869); if (state.failed) return value;
            	    	if (state.backtracking == 0)
            	    	{
            	    	   // The Variable gets the raw token text unchanged, or null when no token
            	    	   // object came back.
            	    	   value = new Variable(Variable24 != null ? Variable24.Text : null); 
            	    	}

            	    }

            	}
            	finally
            	{
                    TraceOut("variableReference", 90);
                    LeaveRule("variableReference", 90);
                    LeaveRule_variableReference();
                }
             
            	DebugLocation(472, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "variableReference");
            }
            return value;
        }

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_function() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_function() {}

        // $ANTLR start "function"
        // BlaiseSQL.g:474:1: function returns [IExpression value] : ( SUBSTRING LPAREN a= expression FROM b= expression ( FOR c= expression )? RPAREN | EXTRACT LPAREN a= datetimeField FROM b= expression RPAREN |a= genericFunction );
        // $ANTLR start "function"
        [GrammarRule("function")]
        private IExpression function()
        {
            // function parses SUBSTRING, EXTRACT or a generic call and returns the node for it;
            // subExpression only calls it after synpred9 has confirmed a function.
            EnterRule_function();
            EnterRule("function", 92);
            TraceIn("function", 92);
            // Holds a FunctionCall for SUBSTRING, an ExtractFunction for EXTRACT, or the generic
            // call's FunctionCall.
            IExpression value = default(IExpression);

            IExpression a = default(IExpression);

            IExpression b = default(IExpression);

            IExpression c = default(IExpression);

            DateTimeUnit datetimeField25 = default(DateTimeUnit);

            FunctionCall genericFunction26 = default(FunctionCall);


            try
            {
                DebugEnterRule(GrammarFileName, "function");
            	DebugLocation(474, 1);
            	try 
            	{
            	    // BlaiseSQL.g:476:2: ( SUBSTRING LPAREN a= expression FROM b= expression ( FOR c= expression )? RPAREN | EXTRACT LPAREN a= datetimeField FROM b= expression RPAREN |a= genericFunction )
            	    int alt19 = 3;
            	    try { DebugEnterDecision(19, decisionCanBacktrack[19]);
            	    // Only the first token is used to choose, with no predicate; LEFT, RIGHT and
            	    // NonQuotedIdentifier all go to genericFunction.
            	    switch (input.LA(1)) 
            	    {
            	    case SUBSTRING:
            	    	{
            	        alt19 = 1;
            	        }
            	        break;
            	    case EXTRACT:
            	    	{
            	        alt19 = 2;
            	        }
            	        break;
            	    case LEFT:
            	    case NonQuotedIdentifier:
            	    case RIGHT:
            	    	{
            	        alt19 = 3;
            	        }
            	        break;
            	    	default:
            	    	    // Any other first token fails quietly while speculating and throws
            	    	    // NoViableAltException otherwise.
            	    	    if ( state.backtracking > 0 ) {state.failed = true; return value;}
            	    	    NoViableAltException nvae_d19s0 =
            	    	        new NoViableAltException("", 66, 0, input);

            	    	    DebugRecognitionException(nvae_d19s0);
            	    	    throw nvae_d19s0;
            	    }

            	    } finally { DebugExitDecision(19); }
            	    switch (alt19) 
            	    {
            	        case 1 :
            	            DebugEnterAlt(1);
            	            // BlaiseSQL.g:477:4: SUBSTRING LPAREN a= expression FROM b= expression ( FOR c= expression )? RPAREN
            	            {
            	            	DebugLocation(477, 4);
            	            	Match(input,SUBSTRING,Follow._SUBSTRING_in_function2887); if (state.failed) return value;
            	            	DebugLocation(478, 3);
            	            	if ( (state.backtracking==0) )
            	            	{
            	            	   // The FunctionCall is created as soon as SUBSTRING is matched,
            	            	   // named by TailorUtil.SUBSTRING, and later steps fill in its
            	            	   // arguments.
            	            	   value = new FunctionCall(TailorUtil.SUBSTRING); 
            	            	}
            	            	DebugLocation(479, 4);
            	            	Match(input,LPAREN,Follow._LPAREN_in_function2891); if (state.failed) return value;
            	            	DebugLocation(480, 5);
            	            	PushFollow(Follow._expression_in_function2897);
            	            	// The string argument is a full expression, so operators and
            	            	// nested calls are allowed inside it.
            	            	a = expression();
            	            	PopFollow();
            	            	if (state.failed) return value;
            	            	DebugLocation(481, 6);
            	            	if ( (state.backtracking==0) )
            	            	{
            	            	   ((FunctionCall)value).ExpressionArguments = new ExpressionItem(a); 
            	            	}
            	            	DebugLocation(482, 4);
            	            	// FROM separates the first two arguments and is consumed, but not
            	            	// stored; only argument positions carry meaning in the result.
            	            	Match(input,FROM,Follow._FROM_in_function2901); if (state.failed) return value;
            	            	DebugLocation(483, 8);
            	            	PushFollow(Follow._expression_in_function2907);
            	            	b = expression();
            	            	PopFollow();
            	            	if (state.failed) return value;
            	            	DebugLocation(484, 8);
            	            	if ( (state.backtracking==0) )
            	            	{
            	            	   ((FunctionCall)value).ExpressionArguments.Add(new ExpressionItem(b)); 
            	            	}
            	            	DebugLocation(485, 4);
            	            	// BlaiseSQL.g:486:4: ( FOR c= expression )?
            	            	int alt18 = 2;
            	            	try { DebugEnterSubRule(18);
            	            	try { DebugEnterDecision(18, decisionCanBacktrack[18]);
            	            	int LA18_0 = input.LA(1);

            	            	// FOR is optional: "SUBSTRING(s FROM 2 FOR 3)" yields arguments
            	            	// [s, 2, 3], and "SUBSTRING(s FROM 2)" yields [s, 2].
            	            	if ((LA18_0 == FOR))
            	            	{
            	            	    alt18 = 1;
            	            	}
            	            	} finally { DebugExitDecision(18); }
            	            	switch (alt18) 
            	            	{
            	            	    case 1 :
            	            	        DebugEnterAlt(1);
            	            	        // BlaiseSQL.g:487:5: FOR c= expression
            	            	        {
            	            	        	DebugLocation(487, 5);
            	            	        	Match(input,FOR,Follow._FOR_in_function2913); if (state.failed) return value;
            	            	        	DebugLocation(488, 7);
            	            	        	PushFollow(Follow._expression_in_function2919);
            	            	        	c = expression();
            	            	        	PopFollow();
            	            	        	if (state.failed) return value;
            	            	        	DebugLocation(489, 8);
            	            	        	if ( (state.backtracking==0) )
            	            	        	{
            	            	        	   ((FunctionCall)value).ExpressionArguments.Add(new ExpressionItem(c)); 
            	            	        	}

            	            	        }
            	            	        break;

            	            	}
            	            	} finally { DebugExitSubRule(18); }

            	            	DebugLocation(491, 4);
            	            	// The closing RPAREN is matched last; the FunctionCall is already
            	            	// complete by this point.
            	            	Match(input,RPAREN,Follow._RPAREN_in_function2926); if (state.failed) return value;

            	            }
            	            break;
            	        case 2 :
            	            DebugEnterAlt(2);
            	            // BlaiseSQL.g:494:4: EXTRACT LPAREN a= datetimeField FROM b= expression RPAREN
            	            {
            	            	DebugLocation(494, 4);
            	            	Match(input,EXTRACT,Follow._EXTRACT_in_function2931); if (state.failed) return value;
            	            	DebugLocation(495, 4);
            	            	Match(input,LPAREN,Follow._LPAREN_in_function2933); if (state.failed) return value;
            	            	DebugLocation(497, 5);
            	            	PushFollow(Follow._datetimeField_in_function2939);
            	            	// datetimeField gives the DateTimeUnit to extract, read before the
            	            	// FROM keyword.
            	            	datetimeField25 = datetimeField();
            	            	PopFollow();
            	            	if (state.failed) return value;
            	            	DebugLocation(498, 4);
            	            	Match(input,FROM,Follow._FROM_in_function2941); if (state.failed) return value;
            	            	DebugLocation(499, 8);
            	            	PushFollow(Follow._expression_in_function2947);
            	            	b = expression();
            	            	PopFollow();
            	            	if (state.failed) return value;
            	            	DebugLocation(500, 4);
            	            	if ( (state.backtracking==0) )
            	            	{
            	            	   // EXTRACT yields an ExtractFunction from the unit and the
            	            	   // source expression rather than a FunctionCall; it is built
            	            	   // before the closing RPAREN is matched.
            	            	   value = new ExtractFunction(datetimeField25, b); 
            	            	}
            	            	DebugLocation(501, 4);
            	            	Match(input,RPAREN,Follow._RPAREN_in_function2951); if (state.failed) return value;

            	            }
            	            break;
            	        case 3 :
            	            DebugEnterAlt(3);
            	            // BlaiseSQL.g:503:4: a= genericFunction
            	            {
            	            	DebugLocation(503, 6);
            	            	PushFollow(Follow._genericFunction_in_function2960);
            	            	genericFunction26 = genericFunction();
            	            	PopFollow();
            	            	if (state.failed) return value;
            	            	if (state.backtracking == 0)
            	            	{
            	            	   // The generic call's FunctionCall is passed up unchanged.
            	            	   value = genericFunction26; 
            	            	}

            	            }
            	            break;

            	    }
            	}
            	finally
            	{
                    TraceOut("function", 92);
                    LeaveRule("function", 92);
                    LeaveRule_function();
                }
             
            	DebugLocation(505, 1);
            }
            finally
            {
                DebugExitRule(GrammarFileName, "function");
            }
            return value;
        }

        /// <summary>
        /// Trace hooks for genericFunction, removed from calls unless ANTLR_TRACE is defined and
        /// overridable by a subclass.
        /// </summary>
        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_genericFunction() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_genericFunction() {}
        #endregion

    }
}
