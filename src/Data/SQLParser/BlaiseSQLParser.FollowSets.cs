/*
 * Holds the follow sets for BlaiseSQLParser, one static ANTLR BitSet per element of each parser
 * rule, listing the token types that may come straight after that element. In the ANTLR 3 runtime
 * such a set is given to Match or pushed with PushFollow before a rule is entered. On a syntax
 * error, the recovery code unites the stacked sets to choose which tokens to skip to or which
 * missing token to assume. Each set is built from 64-bit words, where word w bit b means token
 * type 64*w+b. Bit 1 is the runtime's end-of-rule marker: the rule may end there, and the caller's
 * set then applies. No field refers to another, so the order in which they are initialized does
 * not matter.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
#pragma warning disable 219

using Antlr;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;


namespace PritaNor.Blaise.Data.SQLParser {
	public partial class BlaiseSQLParser : Parser {
		/// <summary>
		/// Private and static, so only the parser's code can reach these sets, and they exist once
		/// per process. Each name is the matched element, then "_in_", then the rule holding it,
		/// then a numeric suffix that keeps repeated elements apart, such as the ten EOF entries of
		/// statement. Static readonly fixes each reference when Follow is first used. The BitSet
		/// objects themselves are shared by every parser instance and thread, so changing one would
		/// alter recovery for every parse.
		/// </summary>
		private static class Follow {
			/// <summary>
			/// The sub-statement set has no bit set at all. Nothing inside statement is offered as
			/// a resync point before EOF, and because bit 1 is absent the rule cannot end here
			/// either.
			/// </summary>
			public static readonly BitSet _insertStatement_in_statement74 = new BitSet(new ulong[]{0x0000000000000000UL});
			/// <summary>
			/// 0x2 is bit 1 alone, so once EOF is matched the statement rule ends and recovery
			/// defers to the caller's sets. The same pair, an empty set followed by a bit-1 set,
			/// repeats for all ten statement alternatives down to dropDatabaseStatement.
			/// </summary>
			public static readonly BitSet _EOF_in_statement76 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _selectStatement_in_statement87 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement89 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _updateStatement_in_statement100 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement102 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _deleteStatement_in_statement113 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement115 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _createTableStatement_in_statement126 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement128 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dropTableStatement_in_statement139 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement141 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _createTrigramIndexStatement_in_statement152 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement154 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dropTrigramIndexStatement_in_statement165 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement167 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _createDatabaseStatement_in_statement178 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement180 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dropDatabaseStatement_in_statement191 = new BitSet(new ulong[]{0x0000000000000000UL});
			public static readonly BitSet _EOF_in_statement193 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// INSERT may be followed by word 0 bit 51 or by word 1 bits 10 and 20 (types 74 and
			/// 84). Bit 1 is absent, so the rule must go on. The set after INTO, the next field,
			/// holds only types 74 and 84: an optional element shows up as its own start type added
			/// to whatever follows it.
			/// </summary>
			public static readonly BitSet _INSERT_in_insertStatement213 = new BitSet(new ulong[]{0x0008000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _INTO_in_insertStatement219 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			/// <summary>
			/// Bit 63 alone and no bit 1: after the target object exactly one token type is
			/// acceptable, so recovery aims for that token rather than for the end of the rule.
			/// </summary>
			public static readonly BitSet _dbObject_in_insertStatement230 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LPAREN_in_insertStatement242 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000100400UL});
			/// <summary>
			/// Word 1 bit 23 is type 64+23 = 87. This one-member set follows many elements that a
			/// closing RPAREN ends, such as columnValueList, a bracketed queryExpression or
			/// searchCondition, and the subqueries inside predicate. It gives recovery a single
			/// token to wait for.
			/// </summary>
			public static readonly BitSet _columnNameList_in_insertStatement248 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_insertStatement250 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL});
			public static readonly BitSet _VALUES_in_insertStatement256 = new BitSet(new ulong[]{0x8000000000000000UL});
			/// <summary>
			/// This is the expression start set used throughout the file (0x84C440080000C400,
			/// 0x00000240815C0606) plus word 0 bit 22 only. ASSIGNEQUAL in assignment and COMMA in
			/// columnValueList share it, because a columnValue is either DEFAULT or an expression.
			/// </summary>
			public static readonly BitSet _LPAREN_in_insertStatement258 = new BitSet(new ulong[]{0x84C440080040C400UL,0x00000240815C0606UL});
			public static readonly BitSet _columnValueList_in_insertStatement264 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_insertStatement266 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _queryExpression_in_selectStatement301 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _UPDATE_in_updateStatement320 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_updateStatement330 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000008000000UL});
			public static readonly BitSet _SET_in_updateStatement336 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000100400UL});
			/// <summary>
			/// Bit 1 plus word 1 bit 43 (type 107): the update may stop after its assignments or go
			/// on to the optional whereClause, whose own set is bit 1 alone. deleteStatement's
			/// dbObject carries the same pair, and type 107 appears in querySpecification wherever
			/// a whereClause can still come.
			/// </summary>
			public static readonly BitSet _assignmentList_in_updateStatement342 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000080000000000UL});
			public static readonly BitSet _whereClause_in_updateStatement361 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DELETE_in_deleteStatement388 = new BitSet(new ulong[]{0x0000008000000000UL,0x0000000000100400UL});
			public static readonly BitSet _FROM_in_deleteStatement394 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_deleteStatement405 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000080000000000UL});
			public static readonly BitSet _whereClause_in_deleteStatement421 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After CREATE only word 1 bit 32 (type 96) is accepted here. CREATE in
			/// createTrigramIndexStatement allows type 99 instead, and in createDatabaseStatement
			/// word 0 bit 20. A set belongs to a position within one rule, not to the token, so the
			/// same keyword gets a different set in each statement form.
			/// </summary>
			public static readonly BitSet _CREATE_in_createTableStatement446 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000100000000UL});
			public static readonly BitSet _TABLE_in_createTableStatement448 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_createTableStatement459 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _CREATE_in_createTrigramIndexStatement475 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000800000000UL});
			public static readonly BitSet _TRIGRAMINDEX_in_createTrigramIndexStatement477 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000002000UL});
			public static readonly BitSet _ON_in_createTrigramIndexStatement483 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_createTrigramIndexStatement489 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DROP_in_dropTrigramIndexStatement506 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000800000000UL});
			public static readonly BitSet _TRIGRAMINDEX_in_dropTrigramIndexStatement508 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000002000UL});
			public static readonly BitSet _ON_in_dropTrigramIndexStatement514 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_dropTrigramIndexStatement520 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DROP_in_dropTableStatement537 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000100000000UL});
			public static readonly BitSet _TABLE_in_dropTableStatement539 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _dbObject_in_dropTableStatement550 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DROP_in_dropDatabaseStatement567 = new BitSet(new ulong[]{0x0000000000100000UL});
			/// <summary>
			/// DATABASE's set is bit 1 only, so both DATABASE statements end on that keyword and
			/// take no name.
			/// </summary>
			public static readonly BitSet _DATABASE_in_dropDatabaseStatement569 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _CREATE_in_createDatabaseStatement586 = new BitSet(new ulong[]{0x0000000000100000UL});
			public static readonly BitSet _DATABASE_in_createDatabaseStatement588 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Bits 1 and 17: after an assignment the list either ends or the bit-17 token starts
			/// another round. columnNameList, columnValueList, orderByClause,
			/// tableDirectOrderByClause, groupByClause, selectList, fieldFilterList and fromClause
			/// all give their repeated element this same {1, 17} set, for the first item and for
			/// each later one.
			/// </summary>
			public static readonly BitSet _assignment_in_assignmentList609 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_assignmentList615 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _assignment_in_assignmentList621 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _column_in_assignment645 = new BitSet(new ulong[]{0x0000000000000200UL});
			public static readonly BitSet _ASSIGNEQUAL_in_assignment647 = new BitSet(new ulong[]{0x84C440080040C400UL,0x00000240815C0606UL});
			public static readonly BitSet _columnValue_in_assignment653 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _column_in_columnNameList674 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_columnNameList682 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _column_in_columnNameList688 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _columnValue_in_columnValueList712 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_columnValueList718 = new BitSet(new ulong[]{0x84C440080040C400UL,0x00000240815C0606UL});
			public static readonly BitSet _columnValue_in_columnValueList724 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _DEFAULT_in_columnValue744 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _expression_in_columnValue755 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Bit 1 with word 1 bits 15 and 36 (types 79 and 100), which are the starts of a union
			/// step and of orderByClause. After the second operand the set is identical, so union
			/// steps may repeat. After orderByClause only bit 1 is left, so nothing follows the
			/// ordering.
			/// </summary>
			public static readonly BitSet _subQueryExpression_in_queryExpression776 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000001000008000UL});
			/// <summary>
			/// The start of a subQueryExpression: word 0 bits 37 and 63 with types 90 and 98. The
			/// same four members reappear after LPAREN wherever a query is required, as in EXISTS,
			/// in the quantified comparison and in a bracketed subQueryExpression.
			/// </summary>
			public static readonly BitSet _unionOperator_in_queryExpression788 = new BitSet(new ulong[]{0x8000002000000000UL,0x0000000404000000UL});
			public static readonly BitSet _subQueryExpression_in_queryExpression796 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000001000008000UL});
			public static readonly BitSet _orderByClause_in_queryExpression811 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _querySpecification_in_subQueryExpression835 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _LPAREN_in_subQueryExpression843 = new BitSet(new ulong[]{0x8000002000000000UL,0x0000000404000000UL});
			public static readonly BitSet _queryExpression_in_subQueryExpression849 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_subQueryExpression851 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _tableDirectSpecification_in_subQueryExpression862 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Word 0 bit 54 alone. After TOP here and in selectClause, after LAST and OFFSET, and
			/// inside the cast size and interval precision brackets, the set is this one type,
			/// which Integer, nonNegativeInteger and offsetInteger all match.
			/// </summary>
			public static readonly BitSet _TOP_in_tableDirectSpecification882 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _Integer_in_tableDirectSpecification884 = new BitSet(new ulong[]{0x0000002000000000UL});
			/// <summary>
			/// The table-direct clauses narrow in order. After fieldFilterClause, bit 1 and types
			/// 80 and 85 remain; after recordFilterClause only type 80 remains; after
			/// tableDirectOrderByClause only bit 1 is left. A clause can therefore only be followed
			/// by the ones that come after it.
			/// </summary>
			public static readonly BitSet _fieldFilterClause_in_tableDirectSpecification898 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000210000UL});
			public static readonly BitSet _recordFilterClause_in_tableDirectSpecification909 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000010000UL});
			public static readonly BitSet _tableDirectOrderByClause_in_tableDirectSpecification923 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Clause order for a query: after selectClause the set has word 0 bits 39 and 43 and
			/// type 107. After fromClause bit 39 is gone, and after whereClause type 107 is gone.
			/// After groupByClause, bit 43 gives way to bit 44, which no earlier set in this rule
			/// holds. After havingClause only bit 1 remains.
			/// </summary>
			public static readonly BitSet _selectClause_in_querySpecification947 = new BitSet(new ulong[]{0x0000088000000002UL,0x0000080000000000UL});
			public static readonly BitSet _fromClause_in_querySpecification958 = new BitSet(new ulong[]{0x0000080000000002UL,0x0000080000000000UL});
			public static readonly BitSet _whereClause_in_querySpecification972 = new BitSet(new ulong[]{0x0000080000000002UL});
			public static readonly BitSet _groupByClause_in_querySpecification986 = new BitSet(new ulong[]{0x0000100000000002UL});
			public static readonly BitSet _havingClause_in_querySpecification997 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _FIELDFILTER_in_fieldFilterClause1021 = new BitSet(new ulong[]{0x0000000000000200UL});
			/// <summary>
			/// The select-list start set is the expression set plus word 1 bit 29 (type 93). COMMA
			/// in selectList and in fieldFilterList use it too, since every item may start in the
			/// same ways.
			/// </summary>
			public static readonly BitSet _ASSIGNEQUAL_in_fieldFilterClause1026 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _selectList_in_fieldFilterClause1033 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After SELECT the set is the widest in selectClause. After ALL or DISTINCT (the next
			/// two fields) the only change is the loss of word 0 bits 4 and 25, so neither of those
			/// types is offered twice in a row at this point.
			/// </summary>
			public static readonly BitSet _SELECT_in_selectClause1050 = new BitSet(new ulong[]{0x86C440080200C410UL,0x00000244A15C1606UL});
			public static readonly BitSet _ALL_in_selectClause1057 = new BitSet(new ulong[]{0x86C440080000C400UL,0x00000244A15C1606UL});
			public static readonly BitSet _DISTINCT_in_selectClause1061 = new BitSet(new ulong[]{0x86C440080000C400UL,0x00000244A15C1606UL});
			public static readonly BitSet _TOP_in_selectClause1071 = new BitSet(new ulong[]{0x0040000000000000UL});
			/// <summary>
			/// After TOP n, and likewise after LAST n, word 0 bit 57 and type 98 drop out compared
			/// with the set after ALL or DISTINCT. After OFFSET n, type 76 goes too, and what
			/// remains is exactly the select-list start set.
			/// </summary>
			public static readonly BitSet _Integer_in_selectClause1073 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C1606UL});
			public static readonly BitSet _LAST_in_selectClause1079 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _nonNegativeInteger_in_selectClause1081 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C1606UL});
			public static readonly BitSet _OFFSET_in_selectClause1091 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _offsetInteger_in_selectClause1093 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _selectList_in_selectClause1105 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// The search-condition start set is the expression set plus word 0 bit 34 and word 1
			/// bit 6 (type 70). WHERE, RECORDFILTER's ASSIGNEQUAL, HAVING, OR, AND, the LPAREN of
			/// bracketedSearchCondition, ON in joinedTable and WHEN in a searched CASE all use it.
			/// </summary>
			public static readonly BitSet _WHERE_in_whereClause1122 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_whereClause1128 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _RECORDFILTER_in_recordFilterClause1145 = new BitSet(new ulong[]{0x0000000000000200UL});
			public static readonly BitSet _ASSIGNEQUAL_in_recordFilterClause1148 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_recordFilterClause1154 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// ORDER must be followed by the bit-13 token, the same one GROUP requires, before any
			/// expression.
			/// </summary>
			public static readonly BitSet _ORDER_in_orderByClause1171 = new BitSet(new ulong[]{0x0000000000002000UL});
			public static readonly BitSet _BY_in_orderByClause1173 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _orderExpression_in_orderByClause1180 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_orderByClause1187 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _orderExpression_in_orderByClause1193 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _ORDERBY_in_tableDirectOrderByClause1214 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _orderExpression_in_tableDirectOrderByClause1221 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_tableDirectOrderByClause1228 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _orderExpression_in_tableDirectOrderByClause1234 = new BitSet(new ulong[]{0x0000000000020002UL});
			/// <summary>
			/// Bits 1, 8 and 24: after the sort expression the rule may end or take one of two
			/// direction words. Each of those words has a set of bit 1 alone, so at most one
			/// direction is given.
			/// </summary>
			public static readonly BitSet _expression_in_orderExpression1258 = new BitSet(new ulong[]{0x0000000001000102UL});
			public static readonly BitSet _ASC_in_orderExpression1265 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DESC_in_orderExpression1269 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _GROUP_in_groupByClause1289 = new BitSet(new ulong[]{0x0000000000002000UL});
			/// <summary>
			/// GROUP BY's set is the expression set plus word 0 bit 4. After the optional ALL it is
			/// the plain expression set.
			/// </summary>
			public static readonly BitSet _BY_in_groupByClause1291 = new BitSet(new ulong[]{0x84C440080000C410UL,0x00000240815C0606UL});
			public static readonly BitSet _ALL_in_groupByClause1299 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_groupByClause1312 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_groupByClause1318 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_groupByClause1324 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _HAVING_in_havingClause1344 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_havingClause1350 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// The OR and AND loops follow the list pattern. Each operand is followed by bit 1 plus
			/// one more type: word 1 bit 14 here, and word 0 bit 5 in additiveSubSearchCondition.
			/// That type's own set is the full search-condition start set. The AND loop sits inside
			/// the OR loop, so AND binds tighter.
			/// </summary>
			public static readonly BitSet _additiveSubSearchCondition_in_searchCondition1371 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000004000UL});
			public static readonly BitSet _OR_in_searchCondition1379 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _additiveSubSearchCondition_in_searchCondition1385 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000004000UL});
			public static readonly BitSet _subSearchCondition_in_additiveSubSearchCondition1411 = new BitSet(new ulong[]{0x0000000000000022UL});
			public static readonly BitSet _AND_in_additiveSubSearchCondition1419 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _subSearchCondition_in_additiveSubSearchCondition1425 = new BitSet(new ulong[]{0x0000000000000022UL});
			public static readonly BitSet _LPAREN_in_bracketedSearchCondition1447 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_bracketedSearchCondition1453 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_bracketedSearchCondition1455 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After NOT the set keeps word 0 bit 34 but drops type 70 from the search-condition
			/// start set, so that type cannot come directly after NOT.
			/// </summary>
			public static readonly BitSet _NOT_in_subSearchCondition1479 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _bracketedSearchCondition_in_subSearchCondition1503 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _predicate_in_subSearchCondition1515 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// No bit 1, so a predicate cannot end after its first expression. The set gathers the
			/// starts of each continuation listed in the fields that follow: a comparison operator,
			/// IS, NOT, LIKE, BETWEEN or IN.
			/// </summary>
			public static readonly BitSet _expression_in_predicate1545 = new BitSet(new ulong[]{0x3810860000001200UL,0x00000000000001C0UL});
			/// <summary>
			/// This is the expression set plus word 0 bits 4 and 6 and type 92. Those three extra
			/// members match the number of quantifierSpec alternatives, because a quantified
			/// subquery may follow the operator.
			/// </summary>
			public static readonly BitSet _comparisonOperator_in_predicate1562 = new BitSet(new ulong[]{0x84C440080000C450UL,0x00000240915C0606UL});
			public static readonly BitSet _expression_in_predicate1584 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _quantifierSpec_in_predicate1597 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LPAREN_in_predicate1603 = new BitSet(new ulong[]{0x8000002000000000UL,0x0000000404000000UL});
			public static readonly BitSet _selectStatement_in_predicate1609 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_predicate1611 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After IS two types are allowed (70 and 73), after the optional NOT only type 73, and
			/// after NULL only bit 1, so the predicate ends there.
			/// </summary>
			public static readonly BitSet _IS_in_predicate1632 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000240UL});
			public static readonly BitSet _NOT_in_predicate1642 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000200UL});
			public static readonly BitSet _NULL_in_predicate1652 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After NOT in a predicate only three types are accepted, word 0 bits 12, 47 and 61.
			/// The negated forms that follow in this rule are LIKE, BETWEEN and IN.
			/// </summary>
			public static readonly BitSet _NOT_in_predicate1660 = new BitSet(new ulong[]{0x2000800000001000UL});
			public static readonly BitSet _LIKE_in_predicate1672 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			/// <summary>
			/// Bits 1 and 33: the LIKE pattern may end the predicate or be followed by the optional
			/// ESCAPE expression.
			/// </summary>
			public static readonly BitSet _expression_in_predicate1678 = new BitSet(new ulong[]{0x0000000200000002UL});
			public static readonly BitSet _ESCAPE_in_predicate1693 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_predicate1699 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _BETWEEN_in_predicate1717 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			/// <summary>
			/// Word 0 bit 5 alone and no bit 1: between the two bounds only that type fits, the
			/// same one that continues the AND loop in additiveSubSearchCondition.
			/// </summary>
			public static readonly BitSet _expression_in_predicate1723 = new BitSet(new ulong[]{0x0000000000000020UL});
			public static readonly BitSet _AND_in_predicate1725 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_predicate1731 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _IN_in_predicate1740 = new BitSet(new ulong[]{0x8000000000000000UL});
			/// <summary>
			/// This is the expression set united with the subquery start set (word 0 bit 37, types
			/// 90 and 98), since either a subquery or a value list may come after IN (. The LPAREN
			/// of bracketedTerm has the identical set. Each listed value is then followed by bit 17
			/// or type 87 and never bit 1, so the list must be closed.
			/// </summary>
			public static readonly BitSet _LPAREN_in_predicate1742 = new BitSet(new ulong[]{0x84C440280000C400UL,0x00000244855C0606UL});
			public static readonly BitSet _selectStatement_in_predicate1767 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _expression_in_predicate1781 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000800000UL});
			public static readonly BitSet _COMMA_in_predicate1792 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_predicate1798 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_predicate1811 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _EXISTS_in_predicate1826 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LPAREN_in_predicate1828 = new BitSet(new ulong[]{0x8000002000000000UL,0x0000000404000000UL});
			public static readonly BitSet _selectStatement_in_predicate1834 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_predicate1836 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _ALL_in_quantifierSpec1853 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _SOME_in_quantifierSpec1860 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _ANY_in_quantifierSpec1867 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _selectItem_in_fieldFilterList1888 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_fieldFilterList1896 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _selectItem_in_fieldFilterList1902 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _selectItem_in_selectList1926 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_selectList1934 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _selectItem_in_selectList1940 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _STAR_in_selectItem1960 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _alias2_in_selectItem1990 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_selectItem1996 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _tableColumns_in_selectItem2022 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _expression_in_selectItem2035 = new BitSet(new ulong[]{0x0000000000000082UL,0x0000000000100400UL});
			public static readonly BitSet _alias1_in_selectItem2048 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// The table-source start set: word 0 bits 35, 58 and 63 with types 74, 84, 86 and 95.
			/// COMMA in fromClause, JOIN after CROSS and the joinOn of joinedTable use the same
			/// set.
			/// </summary>
			public static readonly BitSet _FROM_in_fromClause2071 = new BitSet(new ulong[]{0x8400000800000000UL,0x0000000080500400UL});
			public static readonly BitSet _tableSource_in_fromClause2077 = new BitSet(new ulong[]{0x0000000000020002UL});
			public static readonly BitSet _COMMA_in_fromClause2084 = new BitSet(new ulong[]{0x8400000800000000UL,0x0000000080500400UL});
			public static readonly BitSet _tableSource_in_fromClause2090 = new BitSet(new ulong[]{0x0000000000020002UL});
			/// <summary>
			/// Bit 1 plus six types (word 0 bits 19, 40, 48, 56 and 58, and type 86), which are the
			/// starts of joinedTable. The same set after each joinedTable lets joins chain without
			/// limit.
			/// </summary>
			public static readonly BitSet _subTableSource_in_tableSource2114 = new BitSet(new ulong[]{0x0501010000080002UL,0x0000000000400000UL});
			public static readonly BitSet _joinedTable_in_tableSource2125 = new BitSet(new ulong[]{0x0501010000080002UL,0x0000000000400000UL});
			public static readonly BitSet _LPAREN_in_subTableSource2145 = new BitSet(new ulong[]{0x8400002800000000UL,0x0000000484500400UL});
			public static readonly BitSet _joinedTables_in_subTableSource2164 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_subTableSource2166 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _queryExpression_in_subTableSource2191 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			/// <summary>
			/// After a bracketed queryExpression's RPAREN there is no bit 1, so the alias that
			/// follows is required. After a function or a dbObject the same members come with bit
			/// 1, so there the alias is optional.
			/// </summary>
			public static readonly BitSet _RPAREN_in_subTableSource2193 = new BitSet(new ulong[]{0x0000000000000080UL,0x0000000000100400UL});
			public static readonly BitSet _alias1_in_subTableSource2199 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _function_in_subTableSource2234 = new BitSet(new ulong[]{0x0000000000000082UL,0x0000000000100400UL});
			public static readonly BitSet _alias1_in_subTableSource2247 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dbObject_in_subTableSource2261 = new BitSet(new ulong[]{0x0000000000000082UL,0x0000000000100400UL});
			public static readonly BitSet _alias1_in_subTableSource2273 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _INNER_in_joinOn2295 = new BitSet(new ulong[]{0x0100000000000000UL});
			/// <summary>
			/// After LEFT, RIGHT or FULL the set is bit 56 plus type 81. After INNER and after
			/// OUTER it is bit 56 alone, so type 81 is offered only after those three.
			/// </summary>
			public static readonly BitSet _LEFT_in_joinOn2302 = new BitSet(new ulong[]{0x0100000000000000UL,0x0000000000020000UL});
			public static readonly BitSet _RIGHT_in_joinOn2310 = new BitSet(new ulong[]{0x0100000000000000UL,0x0000000000020000UL});
			public static readonly BitSet _FULL_in_joinOn2318 = new BitSet(new ulong[]{0x0100000000000000UL,0x0000000000020000UL});
			public static readonly BitSet _OUTER_in_joinOn2328 = new BitSet(new ulong[]{0x0100000000000000UL});
			public static readonly BitSet _JOIN_in_joinOn2338 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _CROSS_in_joinedTable2353 = new BitSet(new ulong[]{0x0100000000000000UL});
			public static readonly BitSet _JOIN_in_joinedTable2355 = new BitSet(new ulong[]{0x8400000800000000UL,0x0000000080500400UL});
			public static readonly BitSet _subTableSource_in_joinedTable2361 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _joinOn_in_joinedTable2376 = new BitSet(new ulong[]{0x8400000800000000UL,0x0000000080500400UL});
			/// <summary>
			/// Type 77 alone, with no bit 1: the joined source must be followed by the token that
			/// ON matches. Type 77 is also the sole member listed before ON in both trigram index
			/// rules.
			/// </summary>
			public static readonly BitSet _tableSource_in_joinedTable2385 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000002000UL});
			public static readonly BitSet _ON_in_joinedTable2392 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_joinedTable2398 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Unlike the set after joinedTable, this one lacks bit 1. Inside brackets, a first
			/// subTableSource must therefore be followed by at least one join.
			/// </summary>
			public static readonly BitSet _subTableSource_in_joinedTables2423 = new BitSet(new ulong[]{0x0501010000080000UL,0x0000000000400000UL});
			public static readonly BitSet _joinedTable_in_joinedTables2435 = new BitSet(new ulong[]{0x0501010000080002UL,0x0000000000400000UL});
			public static readonly BitSet _AS_in_alias12458 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _identifier_in_alias12466 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// alias2 is an identifier that must be followed by the bit-9 token, the same type that
			/// comes after FIELDFILTER, RECORDFILTER and the column of an assignment. After alias2
			/// the selectItem continues with an expression.
			/// </summary>
			public static readonly BitSet _identifier_in_alias22487 = new BitSet(new ulong[]{0x0000000000000200UL});
			public static readonly BitSet _ASSIGNEQUAL_in_alias22493 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// tableColumns needs word 0 bit 28 after its dbObject. dbObject itself loops on bit 27
			/// and exits on bit 1, so the two use distinct types.
			/// </summary>
			public static readonly BitSet _dbObject_in_tableColumns2512 = new BitSet(new ulong[]{0x0000000010000000UL});
			public static readonly BitSet _DOT_STAR_in_tableColumns2514 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dbObject_in_column2536 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _LPAREN_in_column2545 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _column_in_column2551 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_column2553 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Bit 1 plus types 66, 83 and 94: three members for the three alternatives of
			/// additiveOperator. After the multiplicative step the set is bit 1, word 0 bit 26 and
			/// types 68 and 93, again three members for multiplicativeArithmeticOperator. Each
			/// operator's own set is the expression start set, and the multiplicative loop sits
			/// inside the additive one, so it binds tighter.
			/// </summary>
			public static readonly BitSet _additiveSubExpression_in_expression2574 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000040080004UL});
			public static readonly BitSet _additiveOperator_in_expression2585 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _additiveSubExpression_in_expression2591 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000040080004UL});
			public static readonly BitSet _subExpression_in_additiveSubExpression2616 = new BitSet(new ulong[]{0x0000000004000002UL,0x0000000020000010UL});
			public static readonly BitSet _multiplicativeArithmeticOperator_in_additiveSubExpression2627 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _subExpression_in_additiveSubExpression2633 = new BitSet(new ulong[]{0x0000000004000002UL,0x0000000020000010UL});
			public static readonly BitSet _LPAREN_in_bracketedTerm2653 = new BitSet(new ulong[]{0x84C440280000C400UL,0x00000244855C0606UL});
			public static readonly BitSet _selectStatement_in_bracketedTerm2671 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_bracketedTerm2673 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _expression_in_bracketedTerm2685 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_bracketedTerm2687 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// This is the expression set minus types 66 and 83, the two word-1 members that are
			/// also allowed after INTERVAL alongside bit 10. After one unary operator, those two
			/// types are not offered again.
			/// </summary>
			public static readonly BitSet _unaryOperator_in_subExpression2712 = new BitSet(new ulong[]{0x84C440080000C400UL,0x0000024081540602UL});
			public static readonly BitSet _constant_in_subExpression2727 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _variableReference_in_subExpression2739 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _PLACEHOLDER_in_subExpression2747 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _function_in_subExpression2768 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _bracketedTerm_in_subExpression2780 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _dbObject_in_subExpression2792 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _caseFunction_in_subExpression2838 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _castFunction_in_subExpression2850 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _Variable_in_variableReference2869 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _SUBSTRING_in_function2887 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LPAREN_in_function2891 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_function2897 = new BitSet(new ulong[]{0x0000008000000000UL});
			public static readonly BitSet _FROM_in_function2901 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_function2907 = new BitSet(new ulong[]{0x0000004000000000UL,0x0000000000800000UL});
			public static readonly BitSet _FOR_in_function2913 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_function2919 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_function2926 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _EXTRACT_in_function2931 = new BitSet(new ulong[]{0x8000000000000000UL});
			/// <summary>
			/// Six members: word 0 bits 21 and 45 and types 67, 69, 89 and 110, as many as
			/// datetimeField has alternatives. The same set follows the string inside an interval
			/// literal.
			/// </summary>
			public static readonly BitSet _LPAREN_in_function2933 = new BitSet(new ulong[]{0x0000200000200000UL,0x0000400002000028UL});
			public static readonly BitSet _datetimeField_in_function2939 = new BitSet(new ulong[]{0x0000008000000000UL});
			public static readonly BitSet _FROM_in_function2941 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_function2947 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_function2951 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _genericFunction_in_function2960 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NonQuotedIdentifier_in_genericFunction2989 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LEFT_in_genericFunction2997 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _RIGHT_in_genericFunction3005 = new BitSet(new ulong[]{0x8000000000000000UL});
			/// <summary>
			/// The widest set in the file. It holds every member of the select-list start set, word
			/// 0 bits 4 and 25, the six datetime-field types, and type 87. Type 87 also follows
			/// each argument, so the arguments may be left out entirely.
			/// </summary>
			public static readonly BitSet _LPAREN_in_genericFunction3012 = new BitSet(new ulong[]{0x84C460080220C410UL,0x00004240A3DC062EUL});
			public static readonly BitSet _functionArgument_in_genericFunction3022 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000800000UL});
			/// <summary>
			/// After COMMA the set loses type 87, type 93 and word 0 bits 4 and 25. A further
			/// argument is required, and the members that only the first position offers are gone.
			/// </summary>
			public static readonly BitSet _COMMA_in_genericFunction3031 = new BitSet(new ulong[]{0x84C460080020C400UL,0x00004240835C062EUL});
			public static readonly BitSet _functionArgument_in_genericFunction3037 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000800000UL});
			public static readonly BitSet _STAR_in_genericFunction3054 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _ALL_in_genericFunction3070 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _DISTINCT_in_genericFunction3074 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240A15C0606UL});
			public static readonly BitSet _STAR_in_genericFunction3085 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _expression_in_genericFunction3102 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_genericFunction3124 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _expression_in_functionArgument3143 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _datetimeField_in_functionArgument3154 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _CASE_in_caseFunction3171 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000640815C0606UL});
			/// <summary>
			/// After CASE's optional input expression only type 106 may follow. CASE's own set adds
			/// that same type to the expression set, so the input expression can be skipped and
			/// both CASE forms reach the WHEN branches.
			/// </summary>
			public static readonly BitSet _expression_in_caseFunction3183 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000040000000000UL});
			public static readonly BitSet _WHEN_in_caseFunction3192 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_caseFunction3198 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000200000000UL});
			public static readonly BitSet _THEN_in_caseFunction3200 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			/// <summary>
			/// After each THEN result the set holds type 106 and word 0 bits 31 and 32: another
			/// branch, ELSE or END. After the ELSE result only bit 32 remains. After END the set is
			/// bit 1 and bit 14, allowing the optional trailing CASE.
			/// </summary>
			public static readonly BitSet _expression_in_caseFunction3206 = new BitSet(new ulong[]{0x0000000180000000UL,0x0000040000000000UL});
			public static readonly BitSet _WHEN_in_caseFunction3227 = new BitSet(new ulong[]{0x84C4400C0000C400UL,0x00000240815C0646UL});
			public static readonly BitSet _searchCondition_in_caseFunction3233 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000200000000UL});
			public static readonly BitSet _THEN_in_caseFunction3235 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_caseFunction3241 = new BitSet(new ulong[]{0x0000000180000000UL,0x0000040000000000UL});
			public static readonly BitSet _ELSE_in_caseFunction3262 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_caseFunction3268 = new BitSet(new ulong[]{0x0000000100000000UL});
			public static readonly BitSet _END_in_caseFunction3275 = new BitSet(new ulong[]{0x0000000000004002UL});
			public static readonly BitSet _CASE_in_caseFunction3279 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _CAST_in_castFunction3298 = new BitSet(new ulong[]{0x8000000000000000UL});
			public static readonly BitSet _LPAREN_in_castFunction3300 = new BitSet(new ulong[]{0x84C440080000C400UL,0x00000240815C0606UL});
			public static readonly BitSet _expression_in_castFunction3306 = new BitSet(new ulong[]{0x0000000000000080UL});
			/// <summary>
			/// After AS only type 74 is accepted. identifier elsewhere accepts 74 or 84, one per
			/// alternative, but typeIdentifier has only the NonQuotedIdentifier alternative, so the
			/// second type is not taken here.
			/// </summary>
			public static readonly BitSet _AS_in_castFunction3308 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
			/// <summary>
			/// After the type name, either word 0 bit 63 opens the optional size or type 87 closes
			/// the cast; bit 1 is absent. Inside, a size is followed by bit 17 or type 87, so the
			/// second number is optional. The inner RPAREN's set is type 87, the outer closing
			/// paren.
			/// </summary>
			public static readonly BitSet _typeIdentifier_in_castFunction3314 = new BitSet(new ulong[]{0x8000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _LPAREN_in_castFunction3322 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _nonNegativeInteger_in_castFunction3328 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000800000UL});
			public static readonly BitSet _COMMA_in_castFunction3334 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _nonNegativeInteger_in_castFunction3340 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_castFunction3347 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_castFunction3352 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _identifier_in_dbObject3371 = new BitSet(new ulong[]{0x0000000008000002UL});
			public static readonly BitSet _DOT_in_dbObject3378 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000100400UL});
			public static readonly BitSet _identifier_in_dbObject3384 = new BitSet(new ulong[]{0x0000000008000002UL});
			/// <summary>
			/// Bits 1 and 10 with type 102: a stringLiteral may end or take another
			/// singleStringLiteral, whose two alternatives match these two types. Adjacent literals
			/// are therefore parsed as one stringLiteral.
			/// </summary>
			public static readonly BitSet _singleStringLiteral_in_stringLiteral3412 = new BitSet(new ulong[]{0x0000000000000402UL,0x0000004000000000UL});
			public static readonly BitSet _singleStringLiteral_in_stringLiteral3422 = new BitSet(new ulong[]{0x0000000000000402UL,0x0000004000000000UL});
			public static readonly BitSet _UnicodeStringLiteral_in_singleStringLiteral3442 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _AsciiStringLiteral_in_singleStringLiteral3449 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NonQuotedIdentifier_in_identifier3466 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _QuotedIdentifier_in_identifier3473 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NonQuotedIdentifier_in_typeIdentifier3490 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _nonNegativeInteger_in_constant3511 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _Real_in_constant3518 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NULL_in_constant3525 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _stringLiteral_in_constant3536 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _intervalLiteral_in_constant3547 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _HexLiteral_in_constant3554 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MAccessDateTime_in_constant3563 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _Iso8601DateTime_in_constant3572 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// After INTERVAL comes either the optional unaryOperator (types 66 and 83) or the
			/// string (bit 10). After the operator only bit 10 is accepted. The datetime field may
			/// then end the literal or open a bracketed precision.
			/// </summary>
			public static readonly BitSet _INTERVAL_in_intervalLiteral3596 = new BitSet(new ulong[]{0x0000000000000400UL,0x0000000000080004UL});
			public static readonly BitSet _unaryOperator_in_intervalLiteral3604 = new BitSet(new ulong[]{0x0000000000000400UL});
			public static readonly BitSet _AsciiStringLiteral_in_intervalLiteral3611 = new BitSet(new ulong[]{0x0000200000200000UL,0x0000400002000028UL});
			public static readonly BitSet _datetimeField_in_intervalLiteral3619 = new BitSet(new ulong[]{0x8000000000000002UL});
			public static readonly BitSet _LPAREN_in_intervalLiteral3625 = new BitSet(new ulong[]{0x0040000000000000UL});
			public static readonly BitSet _Integer_in_intervalLiteral3627 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
			public static readonly BitSet _RPAREN_in_intervalLiteral3631 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _Integer_in_nonNegativeInteger3649 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _Integer_in_offsetInteger3666 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _PLUS_in_unaryOperator3683 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MINUS_in_unaryOperator3690 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _PLUS_in_additiveOperator3707 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MINUS_in_additiveOperator3714 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _STRCONCAT_in_additiveOperator3721 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _STAR_in_multiplicativeArithmeticOperator3742 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DIVIDE_in_multiplicativeArithmeticOperator3749 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MOD_in_multiplicativeArithmeticOperator3756 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _ASSIGNEQUAL_in_comparisonOperator3777 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NOTEQUAL1_in_comparisonOperator3784 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _NOTEQUAL2_in_comparisonOperator3791 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _LESSTHANOREQUALTO1_in_comparisonOperator3798 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _LESSTHAN_in_comparisonOperator3805 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _GREATERTHANOREQUALTO1_in_comparisonOperator3812 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _GREATERTHAN_in_comparisonOperator3819 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Bits 1 and 4: UNION may stand alone or take ALL, whose own set is bit 1.
			/// </summary>
			public static readonly BitSet _UNION_in_unionOperator3836 = new BitSet(new ulong[]{0x0000000000000012UL});
			public static readonly BitSet _ALL_in_unionOperator3843 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _YEAR_in_datetimeField3863 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MONTH_in_datetimeField3870 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _DAY_in_datetimeField3877 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _HOUR_in_datetimeField3884 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _MINUTE_in_datetimeField3891 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _SECOND_in_datetimeField3898 = new BitSet(new ulong[]{0x0000000000000002UL});
			/// <summary>
			/// Each syntactic-predicate field has bit 1 alone. A predicate only tests whether its
			/// fragment parses, so matching ends with the fragment and nothing after it is
			/// expected.
			/// </summary>
			public static readonly BitSet _bracketedSearchCondition_in_synpred1_BlaiseSQL1491 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _selectStatement_in_synpred2_BlaiseSQL1752 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _alias2_in_synpred3_BlaiseSQL1976 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _tableColumns_in_synpred4_BlaiseSQL2013 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _joinedTables_in_synpred5_BlaiseSQL2152 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _queryExpression_in_synpred6_BlaiseSQL2175 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _function_in_synpred7_BlaiseSQL2223 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _selectStatement_in_synpred8_BlaiseSQL2658 = new BitSet(new ulong[]{0x0000000000000002UL});
			public static readonly BitSet _function_in_synpred9_BlaiseSQL2756 = new BitSet(new ulong[]{0x0000000000000002UL});
		}
	}
}
