/*
 * Parses the quantifier of a comparison predicate, the comma-separated items of a select or
 * field-filter list, and the FROM clause with its table sources and joins, building AliasedItem
 * and Table objects from the token stream. The FROM path runs fromClause → tableSource →
 * subTableSource, then loops over joinedTable, which reads a join keyword through joinOn and a
 * right-hand side through tableSource or subTableSource; parentheses lead either to joinedTables
 * or to a subquery. All rules share the parser's input stream and its state: objects are built
 * only when state.backtracking is zero, and a failed match during a trial parse sets state.failed
 * and returns so the caller can try another alternative. Outside backtracking, a token that fits
 * no alternative raises NoViableAltException or EarlyExitException.
 */
using System.Diagnostics;
using System.Collections.Generic;
using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
using Stack = System.Collections.Stack;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;

namespace  PritaNor.Blaise.Data.SQLParser 
{
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Stack;
using IDictionary = System.Collections.IDictionary;

public partial class BlaiseSQLParser : Parser
{
    /// <summary>
    /// Reads exactly one of ALL, SOME or ANY. ALL maps to PredicateQuantifier.All, and both SOME
    /// and ANY map to PredicateQuantifier.Any. During a trial parse the result stays null even on
    /// success.
    /// </summary>
    [GrammarRule("quantifierSpec")]
    private PredicateQuantifier quantifierSpec()
    {
        PredicateQuantifier result = null;

        // The initial 3 is always overwritten by the switch below or left behind by the default
        // branch's return or throw, so it never decides anything.
        int alt48 = 3;
        switch (input.LA(1))
        {
        case ALL:
            {
            alt48 = 1;
            }
            break;
        case SOME:
            {
            alt48 = 2;
            }
            break;
        case ANY:
            {
            alt48 = 3;
            }
            break;
        default:
            // Inside a trial parse a mismatch must not throw: setting state.failed and returning
            // lets the enclosing predicate report "no match" and the caller pick another path.
            // Outside one, the exception propagates to the caller.
            if (state.backtracking > 0) {state.failed = true; return result;}
            NoViableAltException nvae =
                new NoViableAltException("", 41, 0, input);
            throw nvae;
        }

        switch (alt48) 
        {
            case 1:
                {
                Match(input,ALL,Follow._ALL_in_quantifierSpec1853); if (state.failed) return result;
                // Semantic actions are skipped while backtracking, so a speculative parse consumes
                // tokens without allocating result objects.
                if ( state.backtracking == 0 )
                {
                  result = PredicateQuantifier.All;
                }

                }
                break;
            case 2 :
                {
                Match(input,SOME,Follow._SOME_in_quantifierSpec1860); if (state.failed) return result;
                if ( state.backtracking == 0 )
                {
                  // SOME and ANY both produce PredicateQuantifier.Any.
                  result = PredicateQuantifier.Any;
                }

                }
                break;
            case 3 :
                {
                Match(input,ANY,Follow._ANY_in_quantifierSpec1867); if (state.failed) return result;
                if ( state.backtracking == 0 )
                {
                  result = PredicateQuantifier.Any;
                }

                }
                break;

        }
        return result;

    }

    
    /// <summary>
    /// Empty trace hooks. Because of the Conditional attribute, calls to them compile only when
    /// ANTLR_TRACE is defined, and a subclass can override them to log rule entry and exit.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_fieldFilterList() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_fieldFilterList() {}

    /// <summary>
    /// Parses one or more select items separated by commas. The first item becomes the result, and
    /// each later item is appended to it with Add, so "a, b AS x, *" yields the AliasedItem for a
    /// with two further items attached.
    /// </summary>
    [GrammarRule("fieldFilterList")]
    private AliasedItem fieldFilterList()
    {
        AliasedItem value = null;

        AliasedItem a = default(AliasedItem);

        AliasedItem b = default(AliasedItem);

        // The follow set is pushed around the sub-rule call so that error recovery inside
        // selectItem knows which tokens may legally follow it here.
        PushFollow(Follow._selectItem_in_fieldFilterList1888);
        a = selectItem();
        PopFollow();
        // A failure in the nested rule during a trial parse unwinds immediately, returning
        // whatever value holds at this point.
        if (state.failed) return value;
        if ( state.backtracking == 0 ) 
        {
          value = a;
        }
        while (true) 
        {
            // 2 means "stop looping". Only a COMMA as the next token selects another round, so any
            // other token ends the list without being consumed.
            int alt56 = 2;
            try 
            {
                int LA56_0 = input.LA(1);

                if ( (LA56_0 == COMMA) )
                {
                    alt56 = 1;
                }
            }
            finally 
            {
                // Sits in a finally block, so it runs even if reading the lookahead throws.
                DebugExitSubRule(56);
            }

            if (alt56 != 1) break;

            Match(input,COMMA,Follow._COMMA_in_fieldFilterList1896); if (state.failed) return value;
            PushFollow(Follow._selectItem_in_fieldFilterList1902);
            b = selectItem();
            PopFollow();
            if (state.failed) return value;
            if ( state.backtracking == 0 ) 
            {
               // Later items are merged into the first one rather than collected in a separate
               // list, so the caller receives a single AliasedItem.
               value.Add(b); 
            }
        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_selectList() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_selectList() {}

    /// <summary>
    /// Accepts the same shape as fieldFilterList: selectItem, then zero or more COMMA selectItem
    /// pairs, each appended to the first. It differs only in the follow sets it pushes, which tie
    /// error recovery to the select-list position.
    /// </summary>
    [GrammarRule("selectList")]
    private AliasedItem selectList()
    {
        AliasedItem value = null;

        AliasedItem a = default(AliasedItem);

        AliasedItem b = default(AliasedItem);

        PushFollow(Follow._selectItem_in_selectList1926);
        a = selectItem();
        PopFollow();
        if (state.failed) return value;
        if ( state.backtracking == 0 ) 
        {
          value = a;
        }
        while (true) 
        {
            int alt57 = 2;
            try 
            {
                int LA57_0 = input.LA(1);

                if ( (LA57_0 == COMMA) )
                {
                    alt57 = 1;
                }
            }
            finally 
            {
                DebugExitSubRule(57);
            }

            // The loop ends on the first token that is not a comma, for example FROM after "SELECT
            // a, b".
            if (alt57 != 1) break;

            Match(input,COMMA,Follow._COMMA_in_selectList1934); if (state.failed) return value;
            PushFollow(Follow._selectItem_in_selectList1940);
            b = selectItem();
            PopFollow();
            if (state.failed) return value;
            if ( state.backtracking == 0 ) 
            {
               value.Add(b); 
            }
        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_selectItem() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_selectItem() {}

    /// <summary>
    /// Parses one select item: a bare STAR becomes a Wildcard item. Anything that can start an
    /// expression is then split three ways: an alias2 followed by an expression, a tableColumns
    /// form, or an expression with an optional trailing alias1.
    /// </summary>
    [GrammarRule("selectItem")]
    private AliasedItem selectItem()
    {
        AliasedItem value = null;

        Identifier a = default(Identifier);

        IExpression b = default(IExpression);

        TableWildcard c = default(TableWildcard);

        IExpression d = default(IExpression);

        Identifier e = default(Identifier);

        // The default 2 is overwritten by every branch below that does not return or throw.
        int alt59 = 2;
        int LA59_0 = input.LA(1);

        // A STAR in first position is taken as the whole-row wildcard before any expression
        // handling is tried.
        if ( (LA59_0 == STAR) )
        {
            alt59 = 1;
        }
        else if ( (LA59_0 == AsciiStringLiteral || (LA59_0 >= CASE && LA59_0 <= CAST) || LA59_0 == EXTRACT || LA59_0 == HexLiteral || LA59_0 == 50 || (LA59_0 >= Integer && LA59_0 <= Iso8601DateTime) || LA59_0 == LEFT || LA59_0 == LPAREN || (LA59_0 >= MAccessDateTime && LA59_0 <= MINUS) || (LA59_0 >= NULL && LA59_0 <= NonQuotedIdentifier) || (LA59_0 >= PLACEHOLDER && LA59_0 <= QuotedIdentifier) || LA59_0 == RIGHT || LA59_0 == 88 || LA59_0 == SUBSTRING || LA59_0 == 102 || LA59_0 == Variable) )
        {
            alt59 = 2;
        }
        else 
        {
            // An unexpected first token, such as a keyword that cannot start an expression, fails
            // here without consuming anything.
            if ( state.backtracking > 0 ) {state.failed = true; return value;}
            NoViableAltException nvae =
                new NoViableAltException("", 46, 0, input);

            throw nvae;
        }
        switch (alt59) 
        {
            case 1 :
                {
                    Match(input,STAR,Follow._STAR_in_selectItem1960); if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                      value = new AliasedItem(Wildcard.Value);
                    }

                }
                break;
            case 2 :
                {
                    int alt58 = 3;
                    try 
                    {
                        // The first token alone cannot separate the three expression-like forms,
                        // so the dfa45 predictor inspects as many tokens as it needs. Its
                        // NoViableAltException is reported to the debug hook and rethrown
                        // unchanged.
                        alt58 = dfa45.Predict(input);
                    }
                    catch (NoViableAltException nvae) 
                    {
                        DebugRecognitionException(nvae);
                        throw;
                    }
                    finally
                    {
                        DebugExitSubRule(58);
                    }
                    switch (alt58) 
                    {
                        case 1 :
                            {
                                PushFollow(Follow._alias2_in_selectItem1990);
                                a = alias2();
                                PopFollow();
                                if (state.failed) return value;
                                PushFollow(Follow._expression_in_selectItem1996);
                                b = expression();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                  // The alias is read before the expression in this form but
                                  // attached only after the AliasedItem exists.
                                  value = new AliasedItem(b);
                                          value.Alias = a;
                                }

                            }
                            break;
                        case 2 :
                            {
                                PushFollow(Follow._tableColumns_in_selectItem2022);
                                c = tableColumns();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                  value = new AliasedItem(c);
                                }

                            }
                            break;
                        case 3 :
                            {
                                PushFollow(Follow._expression_in_selectItem2035);
                                d = expression();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                   // The item is created before the optional alias is parsed, so
                                   // the alias branch below can set Alias on an existing object.
                                   value = new AliasedItem(d); 
                                }
                                int alt60 = 2;
                                try 
                                {
                                    int LA60_0 = input.LA(1);

                                    // Only QuotedIdentifier, NonQuotedIdentifier or AS can start
                                    // an alias. "price AS p" and "price p" both take an alias,
                                    // while "price, qty" leaves Alias unset because the COMMA does
                                    // not match.
                                    if ( (LA60_0 == QuotedIdentifier || LA60_0 == NonQuotedIdentifier || LA60_0 == AS) )
                                    {
                                        alt60 = 1;
                                    }
                                }
                                finally 
                                {
                                    DebugExitSubRule(60);
                                }
                                switch (alt60) 
                                {
                                    case 1 :
                                        {
                                            PushFollow(Follow._alias1_in_selectItem2048);
                                            e = alias1();
                                            PopFollow();
                                            if (state.failed) return value;
                                            if ( state.backtracking == 0 ) 
                                            {
                                              value.Alias = e;
                                            }

                                        }
                                        break;

                                }

                            }
                            break;

                    }

                }
                break;

        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_fromClause() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_fromClause() {}

    /// <summary>
    /// Requires the FROM keyword, then one or more comma-separated table sources. Each source is
    /// wrapped in an AliasedItem and added to the first one. For "FROM t1, t2 JOIN t3 ON c" the
    /// result is AliasedItem(t1) with AliasedItem(t2) added, and t3 hangs off t2 as a join.
    /// </summary>
    [GrammarRule("fromClause")]
    private AliasedItem fromClause()
    {
        AliasedItem value = null;

        Table a = default(Table);

        Table b = default(Table);

        // FROM is matched here rather than by the caller, so this rule must be entered with FROM
        // as the next token.
        Match(input,FROM,Follow._FROM_in_fromClause2071); if (state.failed) return value;
        PushFollow(Follow._tableSource_in_fromClause2077);
        a = tableSource();
        PopFollow();
        if (state.failed) return value;
        if ( state.backtracking == 0 ) 
        {
          value = new AliasedItem(a);
        }
        while (true) 
        {
            int alt61 = 2;
            try 
            {
                int LA61_0 = input.LA(1);

                if ( (LA61_0 == COMMA) )
                {
                    alt61 = 1;
                }
            }
            finally 
            {
                DebugExitSubRule(61);
            }

            if (alt61 != 1) break;

            Match(input,COMMA,Follow._COMMA_in_fromClause2084); if (state.failed) return value;
            PushFollow(Follow._tableSource_in_fromClause2090);
            b = tableSource();
            PopFollow();
            if (state.failed) return value;
            if ( state.backtracking == 0 ) 
            {
              // Later sources are wrapped in their own AliasedItem before being added, matching
              // how the first source is wrapped.
              value.Add(new AliasedItem(b));
            }
        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_tableSource() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_tableSource() {}

    /// <summary>
    /// Parses a base source and then every join that directly follows it, appending each joined
    /// Table to the base with Add. For "a JOIN b ON x JOIN c ON y" the right side b stops at ON,
    /// the condition x is read, and the loop then attaches "c ON y" to a as well. For "a JOIN b
    /// JOIN c ON p ON q", c nests under b.
    /// </summary>
    [GrammarRule("tableSource")]
    private Table tableSource()
    {
        Table value = null;

        Table a = default(Table);

        Table b = default(Table);

        PushFollow(Follow._subTableSource_in_tableSource2114);
        a = subTableSource();
        PopFollow();
        if (state.failed) return value;
        if ( state.backtracking == 0 ) 
        {
          value = a;
        }
        while (true) 
        {
            int alt62 = 2;
            try 
            {
                int LA62_0 = input.LA(1);

                // These six tokens are the only ones that can start joinedTable. A join on the
                // right side of an ON-join is therefore absorbed by the inner tableSource call
                // before ON is matched.
                if ( (LA62_0 == CROSS || LA62_0 == FULL || LA62_0 == INNER || LA62_0 == JOIN || LA62_0 == LEFT || LA62_0 == RIGHT) )
                {
                    alt62 = 1;
                }
            }
            finally 
            {
                DebugExitSubRule(62);
            }

            if (alt62 != 1) break;

            PushFollow(Follow._joinedTable_in_tableSource2125);
            b = joinedTable();
            PopFollow();
            if (state.failed) return value;
            if ( state.backtracking == 0 ) 
            {
               // The joined table carries its own JoinType and JoinCondition; here it is only
               // appended to the base table.
               value.Add(b); 
            }
        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_subTableSource() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_subTableSource() {}

    /// <summary>
    /// Parses a single table reference without trailing joins. A parenthesised group becomes a
    /// bracketed join group or an aliased subquery, a function call becomes a Table over the call
    /// expression, and a plain name becomes a Table over a dbObject. The last two may carry an
    /// optional alias.
    /// </summary>
    [GrammarRule("subTableSource")]
    private Table subTableSource()
    {
        Table value = null;

        Table a = default(Table);

        QueryExpression c = default(QueryExpression);

        Identifier d = default(Identifier);

        IExpression b = default(IExpression);

        DbObject f = default(DbObject);

        int alt66 = 3;
        switch (input.LA(1))
        {
        case LPAREN:
            {
            alt66 = 1;
            }
            break;
        // SUBSTRING, EXTRACT, LEFT and RIGHT can only begin a function call here. synpred7 runs a
        // trial parse of the function form, and if that trial fails the whole rule fails.
        case SUBSTRING:
        case EXTRACT:
        case LEFT:
        case RIGHT:
            {
            if ( (EvaluatePredicate(synpred7_BlaiseSQL_fragment)) )
            {
                alt66 = 2;
            }
            else 
            {
                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                throw new NoViableAltException("", 52, 0, input);
            }
            }
            break;
        case NonQuotedIdentifier:
            {
            // A bare identifier needs the second token. LPAREN together with a successful synpred7
            // trial means a function call such as "f(1)". A token that can end or continue a table
            // name means a dbObject: DOT, an alias, a join keyword, a clause keyword such as WHERE
            // or GROUP, COMMA, RPAREN or EOF.
            int LA66_4 = input.LA(2);

            if ( (LA66_4 == LPAREN && EvaluatePredicate(synpred7_BlaiseSQL_fragment)) )
            {
                alt66 = 2;
            }
            else if ( (LA66_4 == EOF || LA66_4 == AS || LA66_4 == COMMA || LA66_4 == CROSS || LA66_4 == DOT || LA66_4 == FULL || LA66_4 == GROUP || LA66_4 == INNER || LA66_4 == JOIN || LA66_4 == LEFT || LA66_4 == NonQuotedIdentifier || LA66_4 == ON || LA66_4 == ORDER || LA66_4 == QuotedIdentifier || (LA66_4 >= RIGHT && LA66_4 <= RPAREN) || LA66_4 == UNION || LA66_4 == WHERE) )
            {
                alt66 = 3;
            }
            else 
            {
                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                throw new NoViableAltException("", 52, 4, input);
            }
            }
            break;
        // A quoted identifier is always treated as a database object name, never as a function.
        case QuotedIdentifier:
            {
            alt66 = 3;
            }
            break;
        default:
            if ( state.backtracking > 0 ) {state.failed = true; return value;}
            throw new NoViableAltException("", 52, 0, input);
        }

        switch (alt66) 
        {
            case 1 :
                {
                    Match(input,LPAREN,Follow._LPAREN_in_subTableSource2145); if (state.failed) return value;
                    // After the opening parenthesis the parser must decide between a parenthesised
                    // join group (synpred5) and a subquery (synpred6). The following branches
                    // narrow this by the first token inside.
                    int alt63 = 2;
                    try 
                    {
                        switch (input.LA(1)) 
                        {
                        case LPAREN:
                            {
                            // A second LPAREN fits both forms, so the join-group trial runs first
                            // and the subquery trial is tried only if that fails. Reordering the
                            // two would change which reading wins when both parse.
                            if ( (EvaluatePredicate(synpred5_BlaiseSQL_fragment)) )
                            {
                                alt63 = 1;
                            }
                            else if ( (EvaluatePredicate(synpred6_BlaiseSQL_fragment)) ) 
                            {
                                alt63 = 2;
                            }
                            else 
                            {
                                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                                throw new NoViableAltException("", 49, 1, input);
                            }
                            }
                            break;
                        case SUBSTRING:
                        case EXTRACT:
                        case NonQuotedIdentifier:
                        case LEFT:
                        case RIGHT:
                        // Name-like tokens inside the parentheses can only start a join group; the
                        // subquery form is not considered for them.
                        case QuotedIdentifier:
                            {
                            if ( (EvaluatePredicate(synpred5_BlaiseSQL_fragment)) )
                            {
                                alt63 = 1;
                            }
                            else 
                            {
                                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                                throw new NoViableAltException("", 49, 0, input);
                            }
                            }
                            break;
                        case SELECT:
                        case TOP:
                        // SELECT, TOP and FIELDFILTER can only start a query expression, so only
                        // the subquery trial is run.
                        case FIELDFILTER:
                            {
                            if ( (EvaluatePredicate(synpred6_BlaiseSQL_fragment)) )
                            {
                                alt63 = 2;
                            }
                            else 
                            {
                                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                                throw new NoViableAltException("", 49, 0, input);
                            }
                            }
                            break;
                        default:
                            if ( state.backtracking > 0 ) {state.failed = true; return value;}
                            throw new NoViableAltException("", 49, 0, input);
                        }

                    }
                    finally 
                    {
                        DebugExitSubRule(63);
                    }
                    switch (alt63) 
                    {
                        case 1 :
                            {
                                PushFollow(Follow._joinedTables_in_subTableSource2164);
                                a = joinedTables();
                                PopFollow();
                                if (state.failed) return value;
                                Match(input,RPAREN,Follow._RPAREN_in_subTableSource2166); if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                    // A join group such as "(a JOIN b ON x)" is wrapped in a
                                    // BracketedExpression and takes no alias in this rule.
                                    value = new Table(new BracketedExpression(a)); 
                                }

                            }
                            break;
                        case 2 :
                            {
                                PushFollow(Follow._queryExpression_in_subTableSource2191);
                                c = queryExpression();
                                PopFollow();
                                if (state.failed) return value;
                                Match(input,RPAREN,Follow._RPAREN_in_subTableSource2193); if (state.failed) return value;
                                // After a subquery's closing parenthesis alias1 is called
                                // unconditionally, so "(SELECT ...)" without an alias fails here.
                                PushFollow(Follow._alias1_in_subTableSource2199);
                                d = alias1();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                  // Spaced is set on the subquery's bracket only; the join-group
                                  // bracket above keeps its default.
                                  BracketedExpression be = new BracketedExpression(c); be.Spaced = true; value = new Table(be); value.Alias = d; 
                                }

                            }
                            break;

                    }

                }
                break;
            case 2 :
                {
                    PushFollow(Follow._function_in_subTableSource2234);
                    b = function();
                    PopFollow();
                    if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                       value = new Table(b); 
                    }
                    // The alias after a function source is optional. Only an identifier token or
                    // AS starts it, so "f(1) AS t" and "f(1) t" both set Alias.
                    int alt68 = 2;
                    try 
                    {
                        int LA68_0 = input.LA(1);

                        if ( (LA68_0 == QuotedIdentifier || LA68_0 == NonQuotedIdentifier || LA68_0 == AS) )
                        {
                            alt68 = 1;
                        }
                    }
                    finally 
                    {
                        DebugExitSubRule(68);
                    }
                    switch (alt68) 
                    {
                        case 1 :
                            {
                                PushFollow(Follow._alias1_in_subTableSource2247);
                                d = alias1();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                   value.Alias = d; 
                                }

                            }
                            break;

                    }

                }
                break;
            case 3 :
                {
                    PushFollow(Follow._dbObject_in_subTableSource2261);
                    f = dbObject();
                    PopFollow();
                    if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                       // The Table is created before the optional alias so the alias branch can
                       // set Alias on it.
                       value = new Table(f); 
                    }
                    int alt69 = 2;
                    try 
                    {
                        int LA69_0 = input.LA(1);

                        // Same optional-alias rule as after a function: QuotedIdentifier,
                        // NonQuotedIdentifier or AS.
                        if ( (LA69_0 == QuotedIdentifier || LA69_0 == NonQuotedIdentifier || LA69_0 == AS) )
                        {
                            alt69 = 1;
                        }
                    }
                    finally 
                    {
                        DebugExitSubRule(69);
                    }
                    switch (alt69) 
                    {
                        case 1 :
                            {
                                PushFollow(Follow._alias1_in_subTableSource2273);
                                d = alias1();
                                PopFollow();
                                if (state.failed) return value;
                                if ( state.backtracking == 0 ) 
                                {
                                   value.Alias = d; 
                                }

                            }
                            break;

                    }

                }
                break;

        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_joinOn() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_joinOn() {}

    /// <summary>
    /// Reads the join keyword sequence ending in JOIN. It returns Join.Left, Join.Right or
    /// Join.Full for those prefixes, each optionally followed by OUTER. It returns null for "INNER
    /// JOIN" and for a bare "JOIN"; joinedTable turns that null into Join.Inner.
    /// </summary>
    [GrammarRule("joinOn")]
    private Join joinOn()
    {
        Join value = null;

        // 3 means no prefix, so neither branch runs and control goes straight to matching JOIN.
        // Any token other than INNER, FULL, LEFT or RIGHT leaves this default in place.
        int alt72 = 3;
        try 
        {
            int LA72_0 = input.LA(1);

            if ( (LA72_0 == INNER) )
            {
                alt72 = 1;
            }
            else if ( (LA72_0 == FULL || LA72_0 == LEFT || LA72_0 == RIGHT) )
            {
                alt72 = 2;
            }
        }
        finally 
        {
            DebugExitSubRule(72);
        }
        switch (alt72) 
        {
            case 1 :
                {
                    // INNER produces no value; the null result is what signals an inner join to
                    // the caller.
                    Match(input,INNER,Follow._INNER_in_joinOn2295); if (state.failed) return value;

                }
                break;
            case 2 :
                {
                    int alt70 = 3;
                    switch (input.LA(1)) 
                    {
                    case LEFT:
                        {
                        alt70 = 1;
                        }
                        break;
                    case RIGHT:
                        {
                        alt70 = 2;
                        }
                        break;
                    case FULL:
                        {
                        alt70 = 3;
                        }
                        break;
                    default:
                        if ( state.backtracking > 0 ) {state.failed = true; return value;}
                        NoViableAltException nvae =
                            new NoViableAltException("", 53, 0, input);

                        throw nvae;
                    }
                    switch (alt70) 
                    {
                        case 1 :
                            {
                                Match(input,LEFT,Follow._LEFT_in_joinOn2302); if (state.failed) return value;
                                if ( state.backtracking == 0 )
                                {
                                  value = Join.Left;
                                }

                            }
                            break;
                        case 2 :
                            {
                                Match(input,RIGHT,Follow._RIGHT_in_joinOn2310); if (state.failed) return value;
                                if ( state.backtracking == 0 )
                                {
                                  value = Join.Right;
                                }

                            }
                            break;
                        case 3 :
                            {
                                Match(input,FULL,Follow._FULL_in_joinOn2318); if (state.failed) return value;
                                if ( state.backtracking == 0 )
                                {
                                  value = Join.Full;
                                }

                            }
                            break;

                    }

                    // OUTER is optional and is checked only after LEFT, RIGHT or FULL, so "INNER
                    // OUTER JOIN" is rejected at the JOIN match below.
                    int alt71 = 2;
                    try 
                    {
                        int LA71_0 = input.LA(1);

                        if ( (LA71_0 == OUTER) )
                        {
                            alt71 = 1;
                        }
                    }
                    finally 
                    {
                        DebugExitSubRule(71);
                    }
                    switch (alt71) 
                    {
                        case 1 :
                            {
                                Match(input,OUTER,Follow._OUTER_in_joinOn2328); if (state.failed) return value;

                            }
                            break;

                    }

                }
                break;

        }

        // Every path ends by consuming JOIN, so "LEFT OUTER" without JOIN fails here.
        Match(input,JOIN,Follow._JOIN_in_joinOn2338); if (state.failed) return value;

        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_joinedTable() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_joinedTable() {}

    /// <summary>
    /// Parses one join clause and returns the right-hand table itself, marked with JoinType and,
    /// for ON-joins, JoinCondition; no separate join node is created. CROSS JOIN takes a single
    /// subTableSource and no ON. The other kinds take joinOn, a full tableSource and "ON
    /// searchCondition".
    /// </summary>
    [GrammarRule("joinedTable")]
    private Table joinedTable()
    {
        Table value = null;

        Table b = default(Table);

        Join c = default(Join);

        IExpression d = default(IExpression);

        int alt74 = 2;
        int LA74_0 = input.LA(1);

        if ( (LA74_0 == CROSS) )
        {
            alt74 = 1;
        }
        else if ( (LA74_0 == FULL || LA74_0 == INNER || LA74_0 == JOIN || LA74_0 == LEFT || LA74_0 == RIGHT) )
        {
            alt74 = 2;
        }
        else 
        {
            // Reached only when the next token cannot start a join.
            if ( state.backtracking > 0 ) {state.failed = true; return value;}
            NoViableAltException nvae =
                new NoViableAltException("", 56, 0, input);

            throw nvae;
        }
        switch (alt74) 
        {
            case 1 :
                {
                    // CROSS must be followed directly by JOIN.
                    Match(input,CROSS,Follow._CROSS_in_joinedTable2353); if (state.failed) return value;
                    Match(input,JOIN,Follow._JOIN_in_joinedTable2355); if (state.failed) return value;
                    PushFollow(Follow._subTableSource_in_joinedTable2361);
                    // The cross join's right side is a subTableSource, so it does not swallow
                    // later joins; those are picked up by the caller's loop and attached to the
                    // outer base table.
                    b = subTableSource();
                    PopFollow();
                    if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                      value = b;
                              value.JoinType = Join.Cross;
                    }

                }
                break;
            case 2 :
                {
                    PushFollow(Follow._joinOn_in_joinedTable2376);
                    c = joinOn();
                    PopFollow();
                    if (state.failed) return value;
                    PushFollow(Follow._tableSource_in_joinedTable2385);
                    // The right side is a full tableSource, so nested joins before ON are consumed
                    // here. In "a LEFT JOIN b JOIN c ON p ON q", c with condition p attaches to b,
                    // and q becomes b's condition.
                    b = tableSource();
                    PopFollow();
                    if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                      value = b; 
                      // joinOn returns null for INNER and bare JOIN, so both become Join.Inner.
                      // For "LEFT OUTER JOIN t ON x" the value is Join.Left.
                      value.JoinType = c == null ? Join.Inner : c;
                    }
                    // ON is required for every non-cross join. It is matched after the right
                    // side's own joins, which ties each ON to the nearest unclosed join.
                    Match(input,ON,Follow._ON_in_joinedTable2392); if (state.failed) return value;
                    PushFollow(Follow._searchCondition_in_joinedTable2398);
                    d = searchCondition();
                    PopFollow();
                    if (state.failed) return value;
                    if ( state.backtracking == 0 ) 
                    {
                        // The condition is attached to the right-hand table, the same object whose
                        // JoinType was set above.
                        value.JoinCondition = d;
                    }

                }
                break;

        }
        return value;

    }

    
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_joinedTables() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_joinedTables() {}

    /// <summary>
    /// Parses a base source followed by at least one join, appending each joined table to the base.
    /// This is the content of a parenthesised join group, so "(a JOIN b ON x)" is accepted here
    /// while "(a)" alone is not.
    /// </summary>
    [GrammarRule("joinedTables")]
    private Table joinedTables()
    {
        Table value = null;

        Table a = default(Table);

        Table b = default(Table);

        PushFollow(Follow._subTableSource_in_joinedTables2423);
        a = subTableSource();
        PopFollow();
        if (state.failed) return value;
        if ( state.backtracking == 0 ) 
        {
          value = a;
        }
        // cnt75 counts the joins read; the loop may exit only once it is at least one.
        int cnt75 = 0;
        while (true) 
        {
            int alt75 = 2;
            try 
            {
                int LA75_0 = input.LA(1);

                if ( (LA75_0 == CROSS || LA75_0 == FULL || LA75_0 == INNER || LA75_0 == JOIN || LA75_0 == LEFT || LA75_0 == RIGHT) )
                {
                    alt75 = 1;
                }
            }
            finally 
            {
                DebugExitSubRule(75);
            }

            if (alt75 != 1)
            {
                // With one or more joins read, a non-join token ends the group normally. With
                // none, the rule fails: silently during a trial parse, or with EarlyExitException
                // otherwise.
                if ( cnt75 >= 1 ) break;
                if ( state.backtracking > 0 ) {state.failed = true; return value;}
                EarlyExitException eee = new EarlyExitException( 57, input );
                throw eee;
            }

            PushFollow(Follow._joinedTable_in_joinedTables2435);
            b = joinedTable();
            PopFollow();
            if (state.failed) return value;
            if ( state.backtracking == 0 ) 
            {
               // Each join is appended to the first table, giving the same flat shape that
               // tableSource builds.
               value.Add(b); 
            }
            cnt75++;
        }
        return value;

    }

    
    /// <summary>
    /// Trace hooks for alias1, present only in builds that define ANTLR_TRACE.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_alias1() {}
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_alias1() {}

}
}
