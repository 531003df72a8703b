namespace  PritaNor.Blaise.Data.SQLParser 
{
	using System;
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable  	= System.Collections.Hashtable;

	using System.CodeDom.Compiler;

	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
	[System.CLSCompliant(false)]
	public partial class BlaiseSQLParser : Parser 
	{
		public const int EOF = -1;
		public const int ALL = 4;
		public const int AND = 5;
		public const int ANY = 6;
		public const int AS = 7;
		public const int ASC = 8;
		public const int ASSIGNEQUAL = 9;
		public const int AsciiStringLiteral = 10;
		public const int AsciiStringRun = 11;
		public const int BETWEEN = 12;
		public const int BY = 13;
		public const int CASE = 14;
		public const int CAST = 15;
		public const int COLON = 16;
		public const int COMMA = 17;
		public const int CREATE = 18;
		public const int CROSS = 19;
		public const int DATABASE = 20;
		public const int DAY = 21;
		public const int DEFAULT = 22;
		public const int DELETE = 23;
		public const int DESC = 24;
		public const int DISTINCT = 25;
		public const int DIVIDE = 26;
		public const int DOT = 27;
		public const int DOT_STAR = 28;
		public const int DROP = 29;
		public const int Digit = 30;
		public const int ELSE = 31;
		public const int END = 32;
		public const int ESCAPE = 33;
		public const int EXISTS = 34;
		public const int EXTRACT = 35;
		public const int Exponent = 36;
		public const int FIELDFILTER = 37;
		public const int FOR = 38;
		public const int FROM = 39;
		public const int FULL = 40;
		public const int GREATERTHAN = 41;
		public const int GREATERTHANOREQUALTO1 = 42;
		public const int GROUP = 43;
		public const int HAVING = 44;
		public const int HOUR = 45;
		public const int HexLiteral = 46;
		public const int IN = 47;
		public const int INNER = 48;
		public const int INSERT = 49;
		public const int INTERVAL = 50;
		public const int INTO = 51;
		public const int IS = 52;
		public const int Int = 53;
		public const int Integer = 54;
		public const int Iso8601DateTime = 55;
		public const int JOIN = 56;
		public const int LAST = 57;
		public const int LEFT = 58;
		public const int LESSTHAN = 59;
		public const int LESSTHANOREQUALTO1 = 60;
		public const int LIKE = 61;
		public const int LIMIT = 62;
		public const int LPAREN = 63;
		public const int Letter = 64;
		public const int MAccessDateTime = 65;
		public const int MINUS = 66;
		public const int MINUTE = 67;
		public const int MOD = 68;
		public const int MONTH = 69;
		public const int NOT = 70;
		public const int NOTEQUAL1 = 71;
		public const int NOTEQUAL2 = 72;
		public const int NULL = 73;
		public const int NonQuotedIdentifier = 74;
		public const int Number = 75;
		public const int OFFSET = 76;
		public const int ON = 77;
		public const int OR = 78;
		public const int ORDER = 79;
		public const int ORDERBY = 80;
		public const int OUTER = 81;
		public const int PLACEHOLDER = 82;
		public const int PLUS = 83;
		public const int QuotedIdentifier = 84;
		public const int RECORDFILTER = 85;
		public const int RIGHT = 86;
		public const int RPAREN = 87;
		public const int Real = 88;
		public const int SECOND = 89;
		public const int SELECT = 90;
		public const int SET = 91;
		public const int SOME = 92;
		public const int STAR = 93;
		public const int STRCONCAT = 94;
		public const int SUBSTRING = 95;
		public const int TABLE = 96;
		public const int THEN = 97;
		public const int TOP = 98;
		public const int TRIGRAMINDEX = 99;
		public const int UNION = 100;
		public const int UPDATE = 101;
		public const int UnicodeStringLiteral = 102;
		public const int UnicodeStringRun = 103;
		public const int VALUES = 104;
		public const int Variable = 105;
		public const int WHEN = 106;
		public const int WHERE = 107;
		public const int Whitespace = 108;
		public const int WordTail = 109;
		public const int YEAR = 110;

		private DFA45 dfa45;

		// rules

		public BlaiseSQLParser(ITokenStream input)
			: this(input, new RecognizerSharedState()) 
		{
		}

		public BlaiseSQLParser(ITokenStream input, RecognizerSharedState state)
			: base(input, state) 
		{
			OnCreated();
		}
			
		public override string[] TokenNames { get { return BlaiseSQLParser.tokenNames; } }
		public override string GrammarFileName { get { return "C:\\Development\\Blaise\\CurrentVersion\\Data.SQLParser\\Grammar\\BlaiseSQL.g"; } }


		public IStatement ParseStatement()
		{
			return statement();
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void OnCreated() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule(string ruleName, int ruleIndex) {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule(string ruleName, int ruleIndex) {}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_statement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_statement() {}

		// $ANTLR start "statement"
		// DataManager.g:54:1: statement returns [IStatement value] : ( insertStatement | selectStatement | updateStatement | deleteStatement | createTableStatement | dropTableStatement | createTrigramIndexStatement | dropTrigramIndexStatement | createDatabaseStatement | dropDatabaseStatement );
		[GrammarRule("statement")]
		private IStatement statement()
		{
		    EnterRule_statement();
		    IStatement value = default(IStatement); // Initialize value
		    
		    InsertStatement insertStatement1 = default(InsertStatement);
		    
		    SelectStatement selectStatement2 = default(SelectStatement);
		    
		    UpdateStatement updateStatement3 = default(UpdateStatement);
		    
		    DeleteStatement deleteStatement4 = default(DeleteStatement);
		    
		    CreateTableStatement createTableStatement5 = default(CreateTableStatement);
		    
		    DropTableStatement dropTableStatement6 = default(DropTableStatement);
		    
		    CreateTrigramIndexStatement createTrigramIndexStatement7 = default(CreateTrigramIndexStatement);
		    
		    DropTrigramIndexStatement dropTrigramIndexStatement8 = default(DropTrigramIndexStatement);
		    
		    CreateDatabaseStatement createDatabaseStatement9 = default(CreateDatabaseStatement);
		    
		    DropDatabaseStatement dropDatabaseStatement10 = default(DropDatabaseStatement);

		    try 
		    {
		        // DataManager.g:55:3: ( insertStatement | selectStatement | updateStatement | deleteStatement | createTableStatement | dropTableStatement | createTrigramIndexStatement | dropTrigramIndexStatement | createDatabaseStatement | dropDatabaseStatement )
		        int alt1 = 10;
		        switch ( input.LA(1) ) 
		        {
		        	case INSERT:
		        		{
		        		alt1 = 1;
		        		}
		        		break;
		        	case FIELDFILTER:
		        	case LPAREN:
		        	case SELECT:
		        	case TOP:
		        		{
		        		alt1 = 2;
		        		}
		        		break;
		        	case UPDATE:
		        		{
		        		alt1 = 3;
		        		}
		        		break;
		        	case DELETE:
		        		{
		        		alt1 = 4;
		        		}
		        		break;
		        	case CREATE:
		        		{
		        		switch ( input.LA(2) ) 
		        		{
		        		case TABLE:
		        			{
		        			alt1 = 5;
		        			}
		        			break;
		        		case TRIGRAMINDEX:
		        			{
		        			alt1 = 7;
		        			}
		        			break;
		        		case DATABASE:
		        			{
		        			alt1 = 9;
		        			}
		        			break;
		        		default:
		        		    if ( state.backtracking > 0 ) {state.failed = true; return value;}
		        		    NoViableAltException nvae_d1s1 =
		        		        new NoViableAltException("", 1, 5, input);

		        		    throw nvae_d1s1;
		        		}

		        		}
		        		break;
		        	case DROP:
		        		{
		        		switch ( input.LA(2) ) 
		        		{
		        		case TABLE:
		        			{
		        			alt1 = 6;
		        			}
		        			break;
		        		case TRIGRAMINDEX:
		        			{
		        			alt1 = 8;
		        			}
		        			break;
		        		case DATABASE:
		        			{
		        			alt1 = 10;
		        			}
		        			break;
		        		default:
		        		    if ( state.backtracking > 0 ) {state.failed = true; return value;}
		        		    NoViableAltException nvae_d1s2 =
		        		        new NoViableAltException("", 1, 6, input);

		        		    throw nvae_d1s2;
		        		}

		        		}
		        		break;
		        	default:
		        	    if ( state.backtracking > 0 ) {state.failed = true; return value;}
		        	    NoViableAltException nvae_d1s0 =
		        	        new NoViableAltException("", 1, 0, input);

		        	    throw nvae_d1s0;
		        }

		        switch (alt1) 
		        {
		            case 1 :
		                // DataManager.g:55:5: insertStatement
		                {
		                	PushFollow(Follow._insertStatement_in_statement74);
		                	insertStatement1 = insertStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement76); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = insertStatement1;
		                	}
		                }
		                break;
		            case 2 :
		                // DataManager.g:56:5: selectStatement
		                {
		                	PushFollow(Follow._selectStatement_in_statement87);
		                	selectStatement2 = selectStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement89); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = selectStatement2;
		                	}
		                }
		                break;
		            case 3 :
		                // DataManager.g:57:5: updateStatement
		                {
		                	PushFollow(Follow._updateStatement_in_statement100);
		                	updateStatement3 = updateStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement102); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = updateStatement3;
		                	}
		                }
		                break;
		            case 4 :
		                // DataManager.g:59:5: deleteStatement
		                {
		                	PushFollow(Follow._deleteStatement_in_statement113);
		                	deleteStatement4 = deleteStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement115); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = deleteStatement4;
		                	}
		                }
		                break;
		            case 5 :
		                // DataManager.g:61:5: createTableStatement
		                {
		                	PushFollow(Follow._createTableStatement_in_statement126);
		                	createTableStatement5 = createTableStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement128); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = createTableStatement5;
		                	}
		                }
		                break;
		            case 6 :
		                // DataManager.g:62:5: dropTableStatement
		                {
		                	PushFollow(Follow._dropTableStatement_in_statement139);
		                	dropTableStatement6 = dropTableStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement141); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = dropTableStatement6;
		                	}
		                }
		                break;
		            case 7 :
		                // DataManager.g:64:5: createTrigramIndexStatement
		                {
		                	PushFollow(Follow._createTrigramIndexStatement_in_statement152);
		                	createTrigramIndexStatement7 = createTrigramIndexStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement154); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = createTrigramIndexStatement7;
		                	}
		                }
		                break;
		            case 8 :
		                // DataManager.g:65:5: dropTrigramIndexStatement
		                {
		                	PushFollow(Follow._dropTrigramIndexStatement_in_statement165);
		                	dropTrigramIndexStatement8 = dropTrigramIndexStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement167); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = dropTrigramIndexStatement8;
		                	}
		                }
		                break;
		            case 9 :
		                // DataManager.g:67:5: createDatabaseStatement
		                {
		                	PushFollow(Follow._createDatabaseStatement_in_statement178);
		                	createDatabaseStatement9 = createDatabaseStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement180); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = createDatabaseStatement9;
		                	}
		                }
		                break;
		            case 10 :
		                // DataManager.g:68:5: dropDatabaseStatement
		                {
		                	PushFollow(Follow._dropDatabaseStatement_in_statement191);
		                	dropDatabaseStatement10 = dropDatabaseStatement();
		                	PopFollow();
		                	if (state.failed) return value;
		                	Match(input, EOF, Follow._EOF_in_statement193); if (state.failed) return value;
		                	if ( state.backtracking == 0 )
		                	{
		                	   value = dropDatabaseStatement10;
		                	}
		                }
		                break;

		        }
		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_statement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_insertStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_insertStatement() {}

		// $ANTLR start "insertStatement"
		// DataManager.g:72:1: insertStatement returns [InsertStatement value] : INSERT ( INTO )? dbObject LPAREN columnNameList RPAREN VALUES LPAREN columnValueList RPAREN ;
		[GrammarRule("insertStatement")]
		private InsertStatement insertStatement()
		{
		    EnterRule_insertStatement();
		    InsertStatement value = default(InsertStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);
		    
		    AliasedItem columnNameList2 = default(AliasedItem);
		    
		    ExpressionItem columnValueList3 = default(ExpressionItem);

		    try 
		    {
		        // DataManager.g:73:3: ( INSERT ( INTO )? dbObject LPAREN columnNameList RPAREN VALUES LPAREN columnValueList RPAREN )
		        // DataManager.g:73:6: INSERT ( INTO )? dbObject LPAREN columnNameList RPAREN VALUES LPAREN columnValueList RPAREN
		        {
		        	Match(input,INSERT,Follow._INSERT_in_insertStatement213); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	  	value = new InsertStatement();
		        	}
		        	// DataManager.g:74:6: ( INTO )?
		        	int alt2 = 2;
		        	try 
		        	{
		        		int LA2_1 = input.LA(1);

		        		if ( (LA2_1 == INTO) )
		        		{
		        		    alt2 = 1;
		        		}
		        	}
		        	finally 
		        	{
		        	}
		        	switch (alt2) 
		        	{
		        	    case 1 :
		        	        // DataManager.g:74:7: INTO
		        	        {
		        	        	Match(input,INTO,Follow._INTO_in_insertStatement219); if (state.failed) return value;

		        	        }
		        	        break;

		        	}

		        	PushFollow(Follow._dbObject_in_insertStatement230);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Table = dbObject1;
		        	}
		        	Match(input,LPAREN,Follow._LPAREN_in_insertStatement242); if (state.failed) return value;
		        	PushFollow(Follow._columnNameList_in_insertStatement248);
		        	columnNameList2 = columnNameList();
		        	PopFollow();
		        	if (state.failed) return value;
		        	Match(input,RPAREN,Follow._RPAREN_in_insertStatement250); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.ColumnNames = columnNameList2;
		        	}
		        	Match(input,VALUES,Follow._VALUES_in_insertStatement256); if (state.failed) return value;
		        	Match(input,LPAREN,Follow._LPAREN_in_insertStatement258); if (state.failed) return value;
		        	PushFollow(Follow._columnValueList_in_insertStatement264);
		        	columnValueList3 = columnValueList();
		        	PopFollow();
		        	if (state.failed) return value;
		        	Match(input,RPAREN,Follow._RPAREN_in_insertStatement266); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.ColumnValues = columnValueList3;
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_insertStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_selectStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_selectStatement() {}

		// $ANTLR start "selectStatement"
		// DataManager.g:78:1: selectStatement returns [SelectStatement value] : queryExpression ;
		[GrammarRule("selectStatement")]
		private SelectStatement selectStatement()
		{
		    EnterRule_selectStatement();
		    SelectStatement value = default(SelectStatement); // Initialize value
		    
		    QueryExpression queryExpression1 = default(QueryExpression);

		    try 
		    {
		        // DataManager.g:79:3: ( queryExpression )
		        // DataManager.g:79:6: queryExpression
		        {
		        	PushFollow(Follow._queryExpression_in_selectStatement301);
		        	queryExpression1 = queryExpression();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	  	value = new SelectStatement(queryExpression1);
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_selectStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_updateStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_updateStatement() {}

		// $ANTLR start "updateStatement"
		// DataManager.g:83:1: updateStatement returns [UpdateStatement value] : UPDATE dbObject SET assignmentList ( whereClause )? ;
		[GrammarRule("updateStatement")]
		private UpdateStatement updateStatement()
		{
		    EnterRule_updateStatement();
		    UpdateStatement value = default(UpdateStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);
		    
		    Assignment assignmentList2 = default(Assignment);
		    
		    IExpression whereClause3 = default(IExpression);

		    try 
		    {
		        // DataManager.g:84:3: ( UPDATE dbObject SET assignmentList ( whereClause )? )
		        // DataManager.g:84:7: UPDATE dbObject SET assignmentList ( whereClause )?
		        {
		        	Match(input,UPDATE,Follow._UPDATE_in_updateStatement320); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	  	value = new UpdateStatement();
		        	}
		        	PushFollow(Follow._dbObject_in_updateStatement330);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Table = dbObject1;
		        	}
		        	Match(input,SET,Follow._SET_in_updateStatement336); if (state.failed) return value;
		        	PushFollow(Follow._assignmentList_in_updateStatement342);
		        	assignmentList2 = assignmentList();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Assignments = assignmentList2;
		        	}
		        	// DataManager.g:87:7: ( whereClause )?
		        	int alt3 = 2;
		        	try 
		        	{
		        		int LA3_1 = input.LA(1);

		        		if ( (LA3_1 == WHERE) )
		        		{
		        		    alt3 = 1;
		        		}
		        	}
		        	finally 
		        	{
		        	}
		        	switch (alt3) 
		        	{
		        	    case 1 :
		        	        // DataManager.g:87:8: whereClause
		        	        {
		        	        	PushFollow(Follow._whereClause_in_updateStatement361);
		        	        	whereClause3 = whereClause();
		        	        	PopFollow();
		        	        	if (state.failed) return value;
		        	        	if ( state.backtracking == 0 )
		        	        	{
		        	        	   value.Where = whereClause3;
		        	        	}

		        	        }
		        	        break;

		        	}


		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_updateStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_deleteStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_deleteStatement() {}

		// $ANTLR start "deleteStatement"
		// DataManager.g:92:1: deleteStatement returns [DeleteStatement value] : DELETE ( FROM )? dbObject ( whereClause )? ;
		[GrammarRule("deleteStatement")]
		private DeleteStatement deleteStatement()
		{
		    EnterRule_deleteStatement();
		    DeleteStatement value = default(DeleteStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);
		    
		    IExpression whereClause2 = default(IExpression);

		    try 
		    {
		        // DataManager.g:93:3: ( DELETE ( FROM )? dbObject ( whereClause )? )
		        // DataManager.g:93:6: DELETE ( FROM )? dbObject ( whereClause )?
		        {
		        	Match(input,DELETE,Follow._DELETE_in_deleteStatement388); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	  	value = new DeleteStatement();
		        	}
		        	// DataManager.g:94:3: ( FROM )?
		        	int alt4 = 2;
		        	try 
		        	{
		        		int LA4_1 = input.LA(1);

		        		if ( (LA4_1 == FROM) )
		        		{
		        		    alt4 = 1;
		        		}
		        	}
		        	finally 
		        	{
		        	}
		        	switch (alt4) 
		        	{
		        	    case 1 :
		        	        // DataManager.g:94:4: FROM
		        	        {
		        	        	Match(input,FROM,Follow._FROM_in_deleteStatement394); if (state.failed) return value;

		        	        }
		        	        break;

		        	}

		        	PushFollow(Follow._dbObject_in_deleteStatement405);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Table = dbObject1;
		        	}
		        	// DataManager.g:97:7: ( whereClause )?
		        	int alt5 = 2;
		        	try 
		        	{
		        		int LA5_1 = input.LA(1);

		        		if ( (LA5_1 == WHERE) )
		        		{
		        		    alt5 = 1;
		        		}
		        	}
		        	finally 
		        	{
		        	}
		        	switch (alt5) 
		        	{
		        	    case 1 :
		        	        // DataManager.g:97:8: whereClause
		        	        {
		        	        	PushFollow(Follow._whereClause_in_deleteStatement421);
		        	        	whereClause2 = whereClause();
		        	        	PopFollow();
		        	        	if (state.failed) return value;
		        	        	if ( state.backtracking == 0 )
		        	        	{
		        	        	   value.Where = whereClause2;
		        	        	}

		        	        }
		        	        break;

		        	}


		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_deleteStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_createTableStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_createTableStatement() {}

		// $ANTLR start "createTableStatement"
		// DataManager.g:100:1: createTableStatement returns [CreateTableStatement value] : CREATE TABLE dbObject ;
		[GrammarRule("createTableStatement")]
		private CreateTableStatement createTableStatement()
		{
		    EnterRule_createTableStatement();
		    CreateTableStatement value = default(CreateTableStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);

		    try 
		    {
		        // DataManager.g:102:3: ( CREATE TABLE dbObject )
		        // DataManager.g:102:6: CREATE TABLE dbObject
		        {
		        	Match(input,CREATE,Follow._CREATE_in_createTableStatement446); if (state.failed) return value;
		        	Match(input,TABLE,Follow._TABLE_in_createTableStatement448); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	  	value = new CreateTableStatement();
		        	}
		        	PushFollow(Follow._dbObject_in_createTableStatement459);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Table = dbObject1;
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_createTableStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_createTrigramIndexStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_createTrigramIndexStatement() {}

		// $ANTLR start "createTrigramIndexStatement"
		// DataManager.g:106:1: createTrigramIndexStatement returns [CreateTrigramIndexStatement value] : CREATE TRIGRAMINDEX ON dbObject ;
		[GrammarRule("createTrigramIndexStatement")]
		private CreateTrigramIndexStatement createTrigramIndexStatement()
		{
		    EnterRule_createTrigramIndexStatement();
		    CreateTrigramIndexStatement value = default(CreateTrigramIndexStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);

		    try 
		    {
		        // DataManager.g:108:3: ( CREATE TRIGRAMINDEX ON dbObject )
		        // DataManager.g:108:6: CREATE TRIGRAMINDEX ON dbObject
		        {
		        	Match(input,CREATE,Follow._CREATE_in_createTrigramIndexStatement475); if (state.failed) return value;
		        	Match(input,TRIGRAMINDEX,Follow._TRIGRAMINDEX_in_createTrigramIndexStatement477); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new CreateTrigramIndexStatement();
		        	}
		        	Match(input,ON,Follow._ON_in_createTrigramIndexStatement483); if (state.failed) return value;
		        	PushFollow(Follow._dbObject_in_createTrigramIndexStatement489);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.KeyName = dbObject1;
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_createTrigramIndexStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_dropTrigramIndexStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_dropTrigramIndexStatement() {}

		// $ANTLR start "dropTrigramIndexStatement"
		// DataManager.g:112:1: dropTrigramIndexStatement returns [DropTrigramIndexStatement value] : DROP TRIGRAMINDEX ON dbObject ;
		[GrammarRule("dropTrigramIndexStatement")]
		private DropTrigramIndexStatement dropTrigramIndexStatement()
		{
		    EnterRule_dropTrigramIndexStatement();
		    DropTrigramIndexStatement value = default(DropTrigramIndexStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);

		    try 
		    {
		        // DataManager.g:114:2: ( DROP TRIGRAMINDEX ON dbObject )
		        // DataManager.g:114:4: DROP TRIGRAMINDEX ON dbObject
		        {
		        	Match(input,DROP,Follow._DROP_in_dropTrigramIndexStatement506); if (state.failed) return value;
		        	Match(input,TRIGRAMINDEX,Follow._TRIGRAMINDEX_in_dropTrigramIndexStatement508); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new DropTrigramIndexStatement();
		        	}
		        	Match(input,ON,Follow._ON_in_dropTrigramIndexStatement514); if (state.failed) return value;
		        	PushFollow(Follow._dbObject_in_dropTrigramIndexStatement520);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.KeyName = dbObject1;
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_dropTrigramIndexStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_dropTableStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_dropTableStatement() {}

		// $ANTLR start "dropTableStatement"
		// DataManager.g:118:1: dropTableStatement returns [DropTableStatement value] : DROP TABLE dbObject ;
		[GrammarRule("dropTableStatement")]
		private DropTableStatement dropTableStatement()
		{
		    EnterRule_dropTableStatement();
		    DropTableStatement value = default(DropTableStatement); // Initialize value
		    
		    DbObject dbObject1 = default(DbObject);

		    try 
		    {
		        // DataManager.g:119:2: ( DROP TABLE dbObject )
		        // DataManager.g:119:4: DROP TABLE dbObject
		        {
		        	Match(input,DROP,Follow._DROP_in_dropTableStatement537); if (state.failed) return value;
		        	Match(input,TABLE,Follow._TABLE_in_dropTableStatement539); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new DropTableStatement();
		        	}
		        	PushFollow(Follow._dbObject_in_dropTableStatement550);
		        	dbObject1 = dbObject();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value.Table = dbObject1;
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_dropTableStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_dropDatabaseStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_dropDatabaseStatement() {}

		// $ANTLR start "dropDatabaseStatement"
		// DataManager.g:122:1: dropDatabaseStatement returns [DropDatabaseStatement value] : DROP DATABASE ;
		[GrammarRule("dropDatabaseStatement")]
		private DropDatabaseStatement dropDatabaseStatement()
		{
		    EnterRule_dropDatabaseStatement();
		    DropDatabaseStatement value = default(DropDatabaseStatement); // Initialize value
		    
		    
		    try 
		    {
		        // DataManager.g:123:2: ( DROP DATABASE )
		        // DataManager.g:123:4: DROP DATABASE
		        {
		        	Match(input,DROP,Follow._DROP_in_dropDatabaseStatement567); if (state.failed) return value;
		        	Match(input,DATABASE,Follow._DATABASE_in_dropDatabaseStatement569); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new DropDatabaseStatement();
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_dropDatabaseStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_createDatabaseStatement() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_createDatabaseStatement() {}

		// $ANTLR start "createDatabaseStatement"
		// DataManager.g:127:1: createDatabaseStatement returns [CreateDatabaseStatement value] : CREATE DATABASE ;
		[GrammarRule("createDatabaseStatement")]
		private CreateDatabaseStatement createDatabaseStatement()
		{
		    EnterRule_createDatabaseStatement();
		    CreateDatabaseStatement value = default(CreateDatabaseStatement); // Initialize value
		    
		    
		    try 
		    {
		        // DataManager.g:128:2: ( CREATE DATABASE )
		        // DataManager.g:128:4: CREATE DATABASE
		        {
		        	Match(input,CREATE,Follow._CREATE_in_createDatabaseStatement586); if (state.failed) return value;
		        	Match(input,DATABASE,Follow._DATABASE_in_createDatabaseStatement588); if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new CreateDatabaseStatement();
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_createDatabaseStatement();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_assignmentList() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_assignmentList() {}

		// $ANTLR start "assignmentList"
		// DataManager.g:175:1: assignmentList returns [Assignment value] : assignment ( COMMA assignment )* ;
		[GrammarRule("assignmentList")]
		private Assignment assignmentList()
		{
		    EnterRule_assignmentList();
		    Assignment value = default(Assignment); // Initialize value
		    
		    Assignment assignment1 = default(Assignment);

		    try 
		    {
		        // DataManager.g:176:3: ( assignment ( COMMA assignment )* )
		        // DataManager.g:176:6: assignment ( COMMA assignment )*
		        {
		        	PushFollow(Follow._assignment_in_assignmentList609);
		        	assignment1 = assignment();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = assignment1;
		        	}
		        	// DataManager.g:177:6: ( COMMA assignment )*
		        	try 
		        	{
		        		while ( true )
		        		{
		        			int alt6 = 2;
		        			try 
		        			{
		        				int LA6_1 = input.LA(1);

		        				if ( (LA6_1 == COMMA) )
		        				{
		        				    alt6 = 1;
		        				}


		        			}
		        			finally 
		        			{
		        			}

		        			if ( alt6 != 1 )
		        			    break;

		        			// DataManager.g:177:7: COMMA assignment
		        			Match(input,COMMA,Follow._COMMA_in_assignmentList615); if (state.failed) return value;
		        			PushFollow(Follow._assignment_in_assignmentList621);
		        			assignment1 = assignment();
		        			PopFollow();
		        			if (state.failed) return value;
		        			if ( state.backtracking == 0 )
		        			{
		        			   value.Add(assignment1);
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
		        	// do for sure before leaving
		            LeaveRule_assignmentList();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_assignment() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_assignment() {}

		// $ANTLR start "assignment"
		// DataManager.g:180:1: assignment returns [Assignment value] : column ASSIGNEQUAL columnValue ;
		[GrammarRule("assignment")]
		private Assignment assignment()
		{
		    EnterRule_assignment();
		    Assignment value = default(Assignment); // Initialize value
		    
		    DbObject column1 = default(DbObject);
		    
		    INode columnValue2 = default(INode);

		    try 
		    {
		        // DataManager.g:181:3: ( column ASSIGNEQUAL columnValue )
		        // DataManager.g:181:6: column ASSIGNEQUAL columnValue
		        {
		        	PushFollow(Follow._column_in_assignment645);
		        	column1 = column();
		        	PopFollow();
		        	if (state.failed) return value;
		        	Match(input,ASSIGNEQUAL,Follow._ASSIGNEQUAL_in_assignment647); if (state.failed) return value;
		        	PushFollow(Follow._columnValue_in_assignment653);
		        	columnValue2 = columnValue();
		        	PopFollow();
		        	if (state.failed) return value;
		        	if ( state.backtracking == 0 )
		        	{
		        	   value = new Assignment(column1, columnValue2);
		        	}

		        }

		    }
		    	
		    	finally 
		    	{
		        	// do for sure before leaving
		            LeaveRule_assignment();
		    	}
		    	return value;
		}

		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_columnNameList() {}
		[System.Diagnostics.Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_columnNameList() {}
	}
}
