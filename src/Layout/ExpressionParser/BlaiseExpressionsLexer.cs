namespace  PritaNor.Blaise.Layout.ExpressionParser 
{
using System;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;



[System.CodeDom.Compiler.GeneratedCodeAttribute("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public class BlaiseExpressionsLexer : Antlr.Runtime.Lexer {
	public const int EOF=-1;
	public const int ESC_SEQ=4;
	public const int HEX_DIGIT=5;
	public const int ID=6;
	public const int INT=7;
	public const int K_AND=8;
	public const int K_DIV=9;
	public const int K_ELSE=10;
	public const int K_ENDIF=11;
	public const int K_FALSE=12;
	public const int K_IF=13;
	public const int K_IN=14;
	public const int K_MOD=15;
	public const int K_NOT=16;
	public const int K_OR=17;
	public const int K_THEN=18;
	public const int K_TRUE=19;
	public const int OCTAL_ESC=20;
	public const int STRING_SINGLEQUOTED=21;
	public const int S_COMMA=22;
	public const int S_DIVIDE=23;
	public const int S_DOT=24;
	public const int S_EQUAL=25;
	public const int S_GREATER=26;
	public const int S_GREATEREQUAL=27;
	public const int S_INEQUAL=28;
	public const int S_LESS=29;
	public const int S_LESSEQUAL=30;
	public const int S_MINUS=31;
	public const int S_MULT=32;
	public const int S_PLUS=33;
	public const int S_RBRACKCLOSE=34;
	public const int S_RBRACKOPEN=35;
	public const int S_SBRACKCLOSE=36;
	public const int S_SBRACKOPEN=37;
	public const int UNICODE_ESC=38;
	public const int WS=39;

	public override void DisplayRecognitionError(string[] tokenNames, RecognitionException e) {
		string errorMessage = BlaiseExpressionsParser.GetErrorMessage(e);
	     	ReportMessage(errorMessage, e.Line, e.CharPositionInLine);
		                                                                                    
	}


	public event EventHandler<PritaNor.Blaise.Shared.Parsing.ValidationMessageEventArgs> ValidationMessage;
	
	public void ReportMessage(string msg, int line, int column) {
	    if (ValidationMessage == null) {    
	        throw new ArgumentException(msg);
	    } else {
	       ValidationMessage(this, new PritaNor.Blaise.Shared.Parsing.ValidationMessageEventArgs(msg, line, column));
	    }
	} 

	public BlaiseExpressionsLexer() {}
	public BlaiseExpressionsLexer(ICharStream input)
		: this(input, new RecognizerSharedState()) {
	}
	public BlaiseExpressionsLexer(ICharStream input, RecognizerSharedState state)
		: base(input, state) {
	}

	public override string GrammarFileName { get { return "D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g"; } }

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void OnCreated() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule(string ruleName, int ruleIndex) {
	}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule(string ruleName, int ruleIndex) {
	}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_AND() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_AND() {}

	// $ANTLR start "K_AND"
	[GrammarRule("K_AND")]
	private void mK_AND()
	{
		try
		{
			int _type = K_AND;
			int _channel = TokenChannels.Default;


			    // Expressions.g:417:7: ('a' 'n' 'd' )
			    // Expressions.g:417:9: 'a' 'n' 'd'
{
			Match("and"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_AND"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_DIV() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_DIV() {}

	// $ANTLR start "K_DIV"
	[GrammarRule("K_DIV")]
	private void mK_DIV()
	{
		try
		{
			int _type = K_DIV;
			int _channel = TokenChannels.Default;


			    // Expressions.g:428:7: ('d' 'i' 'v' )
			    // Expressions.g:428:9: 'd' 'i' 'v'
{
			Match("div"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_DIV"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_ELSE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_ELSE() {}

	// $ANTLR start "K_ELSE"
	[GrammarRule("K_ELSE")]
	private void mK_ELSE()
	{
		try
		{
			int _type = K_ELSE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:438:7: ( 'e' 'l' 's' 'e' )
			    // Expressions.g:438:9: 'e' 'l' 's' 'e'
{
			Match("else"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_ELSE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_ENDIF() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_ENDIF() {}

	// $ANTLR start "K_ENDIF"
	[GrammarRule("K_ENDIF")]
	private void mK_ENDIF()
	{
		try
		{
			int _type = K_ENDIF;
			int _channel = TokenChannels.Default;


			    // Expressions.g:448:8: ('e' 'n' 'd' 'i' 'f' )
			    // Expressions.g:448:10: 'e' 'n' 'd' 'i' 'f'
{
			Match("endif"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_ENDIF"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_FALSE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_FALSE() {}

	// $ANTLR start "K_FALSE"
	[GrammarRule("K_FALSE")]
	private void mK_FALSE()
	{
		try
		{
			int _type = K_FALSE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:458:8: ('f' 'a' 'l' 's' 'e' )
			    // Expressions.g:458:10: 'f' 'a' 'l' 's' 'e'
{
			Match("false"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_FALSE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_IF() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_IF() {}

	// $ANTLR start "K_IF"
	[GrammarRule("K_IF")]
	private void mK_IF()
	{
		try
		{
			int _type = K_IF;
			int _channel = TokenChannels.Default;


			    // Expressions.g:469:7: ('i' 'f' )
			    // Expressions.g:469:9: 'i' 'f'
{
			Match("if"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_IF"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_IN() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_IN() {}

	// $ANTLR start "K_IN"
	[GrammarRule("K_IN")]
	private void mK_IN()
	{
		try
		{
			int _type = K_IN;
			int _channel = TokenChannels.Default;


			    // Expressions.g:479:7: ('i' 'n' )
			    // Expressions.g:479:9: 'i' 'n'
{
			Match("in"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_IN"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_MOD() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_MOD() {}

	// $ANTLR start "K_MOD"
	[GrammarRule("K_MOD")]
	private void mK_MOD()
	{
		try
		{
			int _type = K_MOD;
			int _channel = TokenChannels.Default;


			    // Expressions.g:489:7: ( 'm' 'o' 'd' )
			    // Expressions.g:489:9: 'm' 'o' 'd'
{
			Match("mod"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_MOD"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_NOT() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_NOT() {}

	// $ANTLR start "K_NOT"
	[GrammarRule("K_NOT")]
	private void mK_NOT()
	{
		try
		{
			int _type = K_NOT;
			int _channel = TokenChannels.Default;


			    // Expressions.g:499:7: ( 'n' 'o' 't' )
			    // Expressions.g:499:9: 'n' 'o' 't'
{
			Match("not"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_NOT"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_OR() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_OR() {}

	// $ANTLR start "K_OR"
	[GrammarRule("K_OR")]
	private void mK_OR()
	{
		try
		{
			int _type = K_OR;
			int _channel = TokenChannels.Default;


			    // Expressions.g:509:7: ( 'o' 'r' )
			    // Expressions.g:509:9: 'o' 'r'
{
			Match("or"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_OR"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_THEN() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_THEN() {}

	// $ANTLR start "K_THEN"
	[GrammarRule("K_THEN")]
	private void mK_THEN()
	{
		try
		{
			int _type = K_THEN;
			int _channel = TokenChannels.Default;


			    // Expressions.g:518:8: ( 't' 'h' 'e' 'n' )
			    // Expressions.g:518:10: 't' 'h' 'e' 'n'
{
			Match("then"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_THEN"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_K_TRUE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_K_TRUE() {}

	// $ANTLR start "K_TRUE"
	[GrammarRule("K_TRUE")]
	private void mK_TRUE()
	{
		try
		{
			int _type = K_TRUE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:529:8: ('t' 'r' 'u' 'e' )
			    // Expressions.g:529:10: 't' 'r' 'u' 'e'
{
			Match("true"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "K_TRUE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_COMMA() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_COMMA() {}

	// $ANTLR start "S_COMMA"
	[GrammarRule("S_COMMA")]
	private void mS_COMMA()
	{
		try
		{
			int _type = S_COMMA;
			int _channel = TokenChannels.Default;


			    // Expressions.g:542:9: ( ',' )
			    // Expressions.g:542:11: ','
{
			Match(','); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_COMMA"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_DIVIDE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_DIVIDE() {}

	// $ANTLR start "S_DIVIDE"
	[GrammarRule("S_DIVIDE")]
	private void mS_DIVIDE()
	{
		try
		{
			int _type = S_DIVIDE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:551:9: ( '/' )
			    // Expressions.g:551:11: '/'
{
			Match('/'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_DIVIDE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_DOT() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_DOT() {}

	// $ANTLR start "S_DOT"
	[GrammarRule("S_DOT")]
	private void mS_DOT()
	{
		try
		{
			int _type = S_DOT;
			int _channel = TokenChannels.Default;


			    // Expressions.g:560:7: ( '.' )
			    // Expressions.g:560:9: '.'
{
			Match('.'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_DOT"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_EQUAL() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_EQUAL() {}

	// $ANTLR start "S_EQUAL"
	[GrammarRule("S_EQUAL")]
	private void mS_EQUAL()
	{
		try
		{
			int _type = S_EQUAL;
			int _channel = TokenChannels.Default;


			    // Expressions.g:569:9: ( '=' )
			    // Expressions.g:569:11: '='
{
			Match('='); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_EQUAL"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_GREATER() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_GREATER() {}

	// $ANTLR start "S_GREATER"
	[GrammarRule("S_GREATER")]
	private void mS_GREATER()
	{
		try
		{
			int _type = S_GREATER;
			int _channel = TokenChannels.Default;


			    // Expressions.g:578:11: ( '>' )
			    // Expressions.g:578:13: '>'
{
			Match('>'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_GREATER"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_GREATEREQUAL() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_GREATEREQUAL() {}

	// $ANTLR start "S_GREATEREQUAL"
	[GrammarRule("S_GREATEREQUAL")]
	private void mS_GREATEREQUAL()
	{
		try
		{
			int _type = S_GREATEREQUAL;
			int _channel = TokenChannels.Default;


			    // Expressions.g:587:15: ( '>=' )
			    // Expressions.g:587:17: '>='
{
			Match(">="); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_GREATEREQUAL"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_INEQUAL() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_INEQUAL() {}

	// $ANTLR start "S_INEQUAL"
	[GrammarRule("S_INEQUAL")]
	private void mS_INEQUAL()
	{
		try
		{
			int _type = S_INEQUAL;
			int _channel = TokenChannels.Default;


			    // Expressions.g:596:11: ( '<>' )
			    // Expressions.g:596:13: '<>'
{
			Match("<>"); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_INEQUAL"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_LESS() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_LESS() {}

	// $ANTLR start "S_LESS"
	[GrammarRule("S_LESS")]
	private void mS_LESS()
	{
		try
		{
			int _type = S_LESS;
			int _channel = TokenChannels.Default;


			    // Expressions.g:605:9: ( '<' )
			    // Expressions.g:605:11: '<'
{
			Match('<'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_LESS"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_LESSEQUAL() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_LESSEQUAL() {}

	// $ANTLR start "S_LESSEQUAL"
	[GrammarRule("S_LESSEQUAL")]
	private void mS_LESSEQUAL()
	{
		try
		{
			int _type = S_LESSEQUAL;
			int _channel = TokenChannels.Default;


			    // Expressions.g:614:12: ( '<=' )
			    // Expressions.g:614:14: '<='
{
			Match("<="); 



}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_LESSEQUAL"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_MINUS() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_MINUS() {}

	// $ANTLR start "S_MINUS"
	[GrammarRule("S_MINUS")]
	private void mS_MINUS()
	{
		try
		{
			int _type = S_MINUS;
			int _channel = TokenChannels.Default;


			    // Expressions.g:623:9: ( '-' )
			    // Expressions.g:623:11: '-'
{
			Match('-'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_MINUS"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_MULT() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_MULT() {}

	// $ANTLR start "S_MULT"
	[GrammarRule("S_MULT")]
	private void mS_MULT()
	{
		try
		{
			int _type = S_MULT;
			int _channel = TokenChannels.Default;


			    // Expressions.g:632:8: ( '*' )
			    // Expressions.g:632:10: '*'
{
			Match('*'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_MULT"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_PLUS() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_PLUS() {}

	// $ANTLR start "S_PLUS"
	[GrammarRule("S_PLUS")]
	private void mS_PLUS()
	{
		try
		{
			int _type = S_PLUS;
			int _channel = TokenChannels.Default;


			    // Expressions.g:641:8: ( '+' )
			    // Expressions.g:641:10: '+'
{
			Match('+'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_PLUS"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_RBRACKCLOSE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_RBRACKCLOSE() {}

	// $ANTLR start "S_RBRACKCLOSE"
	[GrammarRule("S_RBRACKCLOSE")]
	private void mS_RBRACKCLOSE()
	{
		try
		{
			int _type = S_RBRACKCLOSE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:650:12: ( ')' )
			    // Expressions.g:650:14: ')'
{
			Match(')'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_RBRACKCLOSE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_RBRACKOPEN() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_RBRACKOPEN() {}

	// $ANTLR start "S_RBRACKOPEN"
	[GrammarRule("S_RBRACKOPEN")]
	private void mS_RBRACKOPEN()
	{
		try
		{
			int _type = S_RBRACKOPEN;
			int _channel = TokenChannels.Default;


			    // Expressions.g:659:11: ( '(' )
			    // Expressions.g:659:13: '('
{
			Match('('); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_RBRACKOPEN"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_SBRACKCLOSE() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_SBRACKCLOSE() {}

	// $ANTLR start "S_SBRACKCLOSE"
	[GrammarRule("S_SBRACKCLOSE")]
	private void mS_SBRACKCLOSE()
	{
		try
		{
			int _type = S_SBRACKCLOSE;
			int _channel = TokenChannels.Default;


			    // Expressions.g:668:12: ( ']' )
			    // Expressions.g:668:14: ']'
{
			Match(']'); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_SBRACKCLOSE"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_S_SBRACKOPEN() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_S_SBRACKOPEN() {}

	// $ANTLR start "S_SBRACKOPEN"
	[GrammarRule("S_SBRACKOPEN")]
	private void mS_SBRACKOPEN()
	{
		try
		{
			int _type = S_SBRACKOPEN;
			int _channel = TokenChannels.Default;


			    // Expressions.g:677:11: ( '[' )
			    // Expressions.g:677:13: '['
{
			Match('['); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "S_SBRACKOPEN"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_ID() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_ID() {}

	// $ANTLR start "ID"
	[GrammarRule("ID")]
	private void mID()
	{
		try
		{
			int _type = ID;
			int _channel = TokenChannels.Default;


			    // Expressions.g:686:7: ( ('a' .. 'z' | 'A' .. 'Z' | '_') ( 'a' .. 'z' | 'A' .. 'Z' | '_' | '0' .. '9' )* )
			    // Expressions.g:686:9: ('a' .. 'z' | 'A' .. 'Z' | '_') ( 'a' .. 'z' | 'A' .. 'Z' | '_' | '0' .. '9' )*
{
			if ((input.LA(1) >= 'A' && input.LA(1) <= 'Z')||input.LA(1)=='_'||(input.LA(1) >= 'a' && input.LA(1) <= 'z'))
			{
				input.Consume();
			}
			else
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;}

			    // Expressions.g:687:7: ( 'a' .. 'z' | 'A' .. 'Z' | '_' | '0' .. '9' )*
			    do 
			    {
			        int alt1 = 2;
			        int LA1_0 = input.LA(1);

			        if (((LA1_0 >= '0' && LA1_0 <= '9')||(LA1_0 >= 'A' && LA1_0 <= 'Z')||LA1_0=='_'||(LA1_0 >= 'a' && LA1_0 <= 'z')))
			        {
			            alt1 = 1;
			        }


			        switch (alt1) 
			    	{
			    		case 1:
			    		    // Expressions.g:
			    		    {
			    		    if ((input.LA(1) >= '0' && input.LA(1) <= '9')||(input.LA(1) >= 'A' && input.LA(1) <= 'Z')||input.LA(1)=='_'||(input.LA(1) >= 'a' && input.LA(1) <= 'z'))
			    		    {
			    		        input.Consume();
			    		    }
			    		    else
			    		    {
			    		        MismatchedSetException mse = new MismatchedSetException(null,input);
			    		        Recover(mse);
			    		        throw mse;}


			    		    }
			    		    break;

			    	    default:
			    		    goto loop1;
			        }
	} while (true);

	loop1:
		;	// Stops C# compiler whinging that label 'loop1' has no statements


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "ID"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_INT() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_INT() {}

	// $ANTLR start "INT"
	[GrammarRule("INT")]
	private void mINT()
	{
		try
		{
			int _type = INT;
			int _channel = TokenChannels.Default;


			    // Expressions.g:696:7: ( ( '0' .. '9' )+ )
			    // Expressions.g:696:9: ( '0' .. '9' )+
			    {
			    // Expressions.g:696:9: ( '0' .. '9' )+
			    int cnt2 = 0;
			    do 
			    {
			        int alt2 = 2;
			        int LA2_0 = input.LA(1);

			        if (((LA2_0 >= '0' && LA2_0 <= '9')))
			        {
			            alt2 = 1;
			        }


			        switch (alt2) 
			    	{
			    		case 1:
			    		    // Expressions.g:
			    		    {
			    		    if ((input.LA(1) >= '0' && input.LA(1) <= '9'))
			    		    {
			    		        input.Consume();
			    		    }
			    		    else
			    		    {
			    		        MismatchedSetException mse = new MismatchedSetException(null,input);
			    		        Recover(mse);
			    		        throw mse;}


			    		    }
			    		    break;

			    		default:
			    		    if (cnt2 >= 1) 
			    				goto loop2;

			    			EarlyExitException eee2 = new EarlyExitException(2, input);
			    			throw eee2;
			        }
			        cnt2++;
			    } while (true);

			    loop2:
			    	;	// Stops C# compiler whinging that label 'loop2' has no statements


			    }



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "INT"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_WS() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_WS() {}

	// $ANTLR start "WS"
	[GrammarRule("WS")]
	private void mWS()
	{
		try
		{
			int _type = WS;
			int _channel = TokenChannels.Default;


			    // Expressions.g:702:7: ( (' '|'\\r'|'\\t'|'\\n') )
			    // Expressions.g:702:9: (' '|'\\r'|'\\t'|'\\n')
{
			if ((input.LA(1) >= '\t' && input.LA(1) <= '\n')||input.LA(1)=='\r'||input.LA(1)==' ')
			{
				input.Consume();
			}
			else
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;}

			      _channel=Hidden; 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "WS"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_HEX_DIGIT() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_HEX_DIGIT() {}

	// $ANTLR start "HEX_DIGIT"
	[GrammarRule("HEX_DIGIT")]
	private void mHEX_DIGIT()
	{
		try
		{
			// Expressions.g:707:10: ( ('0' .. '9' | 'a' .. 'f' | 'A' .. 'F') )
			// Expressions.g:707:12: ('0' .. '9' | 'a' .. 'f' | 'A' .. 'F')
			{
			if ((input.LA(1) >= '0' && input.LA(1) <= '9')||(input.LA(1) >= 'A' && input.LA(1) <= 'F')||(input.LA(1) >= 'a' && input.LA(1) <= 'f'))
			{
				input.Consume();
			}
			else
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;}


			}

		}
		finally 	{
		}
	}
	// $ANTLR end "HEX_DIGIT"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_ESC_SEQ() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_ESC_SEQ() {}

	// $ANTLR start "ESC_SEQ"
	[GrammarRule("ESC_SEQ")]
	private void mESC_SEQ()
	{
		try
		{
			// Expressions.g:711:6: ( '\\\\' ('b'|'t'|'n'|'f'|'r'|'\\\"'|'\\''|'\\\\') | UNICODE_ESC | OCTAL_ESC )
			int alt3 = 3;
			{
			int LA3_0 = input.LA(1);
			if ((LA3_0 == '\\'))
			{
				switch (input.LA(2))
				{
				case '\"':
				case '\'':
				case '\\':
				case 'b':
				case 'f':
				case 'n':
				case 'r':
				case 't':
					{
					alt3 = 1;
					}
					break;
				case 'u':
					{
					alt3 = 2;
					}
					break;
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
					{
					alt3 = 3;
					}
					break;
				default:
					{
						NoViableAltException nvaeMark = 
							new NoViableAltException("", 3, 1, input);
						throw nvaeMark;
					}
				}
			}
			else
			{
				NoViableAltException nvaeMark =
					new NoViableAltException("", 3, 0, input);
				throw nvaeMark;
			}
			}
			switch (alt3) 
			{
			case 1:
			    // Expressions.g:711:8: '\\\\' ('b'|'t'|'n'|'f'|'r'|'\\\"'|'\\''|'\\\\')
			    {
			    Match('\\'); 
			    if (input.LA(1) == '\"' || input.LA(1) == '\'' || input.LA(1) == '\\' || input.LA(1) == 'b' || input.LA(1) == 'f' || input.LA(1) == 'n' || input.LA(1) == 'r' || input.LA(1) == 't')
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}


			    }
			    break;
			case 2:
			    // Expressions.g:712:9: UNICODE_ESC
			    {
			    	mUNICODE_ESC(); 
			    }
			    break;
			case 3:
			    // Expressions.g:713:9: OCTAL_ESC
			    {
			    	mOCTAL_ESC(); 
			    }
			    break;

			}
		}
		finally 	{
		}
	}
	// $ANTLR end "ESC_SEQ"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_OCTAL_ESC() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_OCTAL_ESC() {}

	// $ANTLR start "OCTAL_ESC"
	[GrammarRule("OCTAL_ESC")]
	private void mOCTAL_ESC()
	{
		try
		{
			int alt4 = 3;
			{
			int LA4_0 = input.LA(1);
			if ((LA4_0 == '\\'))
			{
				int LA4_1 = input.LA(2);
				if (((LA4_1 >= '0' && LA4_1 <= '3')))
				{
					int LA4_2 = input.LA(3);
					if (((LA4_2 >= '0' && LA4_2 <= '7')))
					{
						int LA4_4 = input.LA(4);
						if (((LA4_4 >= '0' && LA4_4 <= '7')))
						{
							alt4 = 1;
						}
						else
						{
							alt4 = 2;
						}
					}
					else
					{
						alt4 = 3;
					}
				}
				else if (((LA4_1 >= '4' && LA4_1 <= '7')))
				{
					int LA4_3 = input.LA(3);
					if (((LA4_3 >= '0' && LA4_3 <= '7')))
					{
						alt4 = 2;
					}
					else
					{
						alt4 = 3;
					}
				}
				else
				{
					NoViableAltException nvaeMark =
						new NoViableAltException("", 4, 1, input);
					throw nvaeMark;
				}
			}
			else
			{
				NoViableAltException nvaeMark =
					new NoViableAltException("", 4, 0, input);
				throw nvaeMark;
			}
			}
			switch (alt4) 
			{
			case 1:
			    // Expressions.g:717:6: '\\\\' ( '0' .. '3' ) ( '0' .. '7' ) ( '0' .. '7' )
			    {
			    Match('\\'); 
			    if ((input.LA(1) >= '0' && input.LA(1) <= '3'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}

			    if ((input.LA(1) >= '0' && input.LA(1) <= '7'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}

			    if ((input.LA(1) >= '0' && input.LA(1) <= '7'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}


			    }
			    break;
			case 2:
			    // Expressions.g:719:9: '\\\\' ( '0' .. '7' ) ( '0' .. '7' )
			    {
			    Match('\\'); 
			    if ((input.LA(1) >= '0' && input.LA(1) <= '7'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}

			    if ((input.LA(1) >= '0' && input.LA(1) <= '7'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}


			    }
			    break;
			case 3:
			    // Expressions.g:721:9: '\\\\' ( '0' .. '7' )
			    {
			    Match('\\'); 
			    if ((input.LA(1) >= '0' && input.LA(1) <= '7'))
			    {
			        input.Consume();
			    }
			    else
			    {
			        MismatchedSetException mse = new MismatchedSetException(null,input);
			        Recover(mse);
			        throw mse;}


			    }
			    break;

			}
		}
		finally 	{
		}
	}
	// $ANTLR end "OCTAL_ESC"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_UNICODE_ESC() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_UNICODE_ESC() {}

	// $ANTLR start "UNICODE_ESC"
	[GrammarRule("UNICODE_ESC")]
	private void mUNICODE_ESC()
	{
		try
		{
			// Expressions.g:725:2: ( '\\\\' 'u' HEX_DIGIT HEX_DIGIT HEX_DIGIT HEX_DIGIT )
			// Expressions.g:725:6: '\\\\' 'u' HEX_DIGIT HEX_DIGIT HEX_DIGIT HEX_DIGIT
			{
			Match('\\'); 
			Match('u'); 
			mHEX_DIGIT(); 
			mHEX_DIGIT(); 
			mHEX_DIGIT(); 
			mHEX_DIGIT(); 

			}

		}
		finally 	{
		}
	}
	// $ANTLR end "UNICODE_ESC"

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void EnterRule_STRING_SINGLEQUOTED() {}

	[System.Diagnostics.Conditional("ANTLR_TRACE")]
	protected virtual void LeaveRule_STRING_SINGLEQUOTED() {}

	// $ANTLR start "STRING_SINGLEQUOTED"
	[GrammarRule("STRING_SINGLEQUOTED")]
	private void mSTRING_SINGLEQUOTED()
	{
		try
		{
			int _type = STRING_SINGLEQUOTED;
			int _channel = TokenChannels.Default;


			    // Expressions.g:729:7: ( '\\'' ( '\\\\' . |~ ( '\\\\' | '\\'' ) )* '\\'' )
			    // Expressions.g:729:9: '\\'' ( '\\\\' . |~ ( '\\\\' | '\\'' ) )* '\\''
{
			Match('\''); 
			// Expressions.g:730:7: ( '\\\\' . |~ ( '\\\\' | '\\'' ) )*
			do 
			{
			    int alt5 = 3;
			    int LA5_0 = input.LA(1);

			    if ((LA5_0 == '\\'))
			    {
			        alt5 = 1;
			    }
			    else if (((LA5_0 >= '\u0000' && LA5_0 <= '&')||(LA5_0 >= '(' && LA5_0 <= '[')||(LA5_0 >= ']' && LA5_0 <= '\uFFFF')))
			    {
			        alt5 = 2;
			    }

			    switch (alt5) 
				{
				case 1:
				    // Expressions.g:730:9: '\\\\' .
				    {
				    Match('\\'); 
				    input.Consume();
				    }
				    break;
				case 2:
				    // Expressions.g:731:9: ~ ( '\\\\' | '\\'' )
				    {
				    input.Consume();
				    }
				    break;

				default:
				    goto loop5;
				}
			} while (true);

			loop5:
				;	// Stops C# compiler whinging that label 'loop5' has no statements

			Match('\''); 


}



			    state.type = _type;
			    state.channel = _channel;
			    
			}
		finally 	{
		}
	}
	// $ANTLR end "STRING_SINGLEQUOTED"

	public override void mTokens() {
		// Expressions.g:1:8: ( K_AND | K_DIV | K_ELSE | K_ENDIF | K_FALSE | K_IF | K_IN | K_MOD | K_NOT | K_OR | K_THEN | K_TRUE | S_COMMA | S_DIVIDE | S_DOT | S_EQUAL | S_GREATER | S_GREATEREQUAL | S_INEQUAL | S_LESS | S_LESSEQUAL | S_MINUS | S_MULT | S_PLUS | S_RBRACKCLOSE | S_RBRACKOPEN | S_SBRACKCLOSE | S_SBRACKOPEN | ID | INT | WS | STRING_SINGLEQUOTED )
		int alt6 = 32;
		try 
		{
		    alt6 = dfa6.Predict(input);
		}
		catch (NoViableAltException)
		{
		    throw;
		}
		switch (alt6) 
		{
			case 1:
			    // Expressions.g:1:10: K_AND
			    {
			    	mK_AND(); 
			    }
			    break;
			case 2:
			    // Expressions.g:1:16: K_DIV
			    {
			    	mK_DIV(); 
			    }
			    break;
			case 3:
			    // Expressions.g:1:22: K_ELSE
			    {
			    	mK_ELSE(); 
			    }
			    break;
			case 4:
			    // Expressions.g:1:29: K_ENDIF
			    {
			    	mK_ENDIF(); 
			    }
			    break;
			case 5:
			    // Expressions.g:1:37: K_FALSE
			    {
			    	mK_FALSE(); 
			    }
			    break;
			case 6:
			    // Expressions.g:1:45: K_IF
			    {
			    	mK_IF(); 
			    }
			    break;
			case 7:
			    // Expressions.g:1:50: K_IN
			    {
			    	mK_IN(); 
			    }
			    break;
			case 8:
			    // Expressions.g:1:55: K_MOD
			    {
			    	mK_MOD(); 
			    }
			    break;
			case 9:
			    // Expressions.g:1:61: K_NOT
			    {
			    	mK_NOT(); 
			    }
			    break;
			case 10:
			    // Expressions.g:1:67: K_OR
			    {
			    	mK_OR(); 
			    }
			    break;
			case 11:
			    // Expressions.g:1:72: K_THEN
			    {
			    	mK_THEN(); 
			    }
			    break;
			case 12:
			    // Expressions.g:1:79: K_TRUE
			    {
			    	mK_TRUE(); 
			    }
			    break;
			case 13:
			    // Expressions.g:1:86: S_COMMA
			    {
			    	mS_COMMA(); 
			    }
			    break;
			case 14:
			    // Expressions.g:1:94: S_DIVIDE
			    {
			    	mS_DIVIDE(); 
			    }
			    break;
			case 15:
			    // Expressions.g:1:103: S_DOT
			    {
			    	mS_DOT(); 
			    }
			    break;
			case 16:
			    // Expressions.g:1:109: S_EQUAL
			    {
			    	mS_EQUAL(); 
			    }
			    break;
			case 17:
			    // Expressions.g:1:117: S_GREATER
			    {
			    	mS_GREATER(); 
			    }
			    break;
			case 18:
			    // Expressions.g:1:127: S_GREATEREQUAL
			    {
			    	mS_GREATEREQUAL(); 
			    }
			    break;
			case 19:
			    // Expressions.g:1:142: S_INEQUAL
			    {
			    	mS_INEQUAL(); 
			    }
			    break;
			case 20:
			    // Expressions.g:1:152: S_LESS
			    {
			    	mS_LESS(); 
			    }
			    break;
			case 21:
			    // Expressions.g:1:159: S_LESSEQUAL
			    {
			    	mS_LESSEQUAL(); 
			    }
			    break;
			case 22:
			    // Expressions.g:1:171: S_MINUS
			    {
			    	mS_MINUS(); 
			    }
			    break;
			case 23:
			    // Expressions.g:1:179: S_MULT
			    {
			    	mS_MULT(); 
			    }
			    break;
			case 24:
			    // Expressions.g:1:186: S_PLUS
			    {
			    	mS_PLUS(); 
			    }
			    break;
			case 25:
			    // Expressions.g:1:193: S_RBRACKCLOSE
			    {
			    	mS_RBRACKCLOSE(); 
			    }
			    break;
			case 26:
			    // Expressions.g:1:207: S_RBRACKOPEN
			    {
			    	mS_RBRACKOPEN(); 
			    }
			    break;
			case 27:
			    // Expressions.g:1:220: S_SBRACKCLOSE
			    {
			    	mS_SBRACKCLOSE(); 
			    }
			    break;
			case 28:
			    // Expressions.g:1:234: S_SBRACKOPEN
			    {
			    	mS_SBRACKOPEN(); 
			    }
			    break;
			case 29:
			    // Expressions.g:1:247: ID
			    {
			    	mID(); 
			    }
			    break;
			case 30:
			    // Expressions.g:1:250: INT
			    {
			    	mINT(); 
			    }
			    break;
			case 31:
			    // Expressions.g:1:254: WS
			    {
			    	mWS(); 
			    }
			    break;
			case 32:
			    // Expressions.g:1:257: STRING_SINGLEQUOTED
			    {
			    	mSTRING_SINGLEQUOTED(); 
			    }
			    break;

		}
	}


	protected override void InitDFAs()
	{
		base.InitDFAs();
		dfa6 = new DFA6(this);
	}


    private DFA6 dfa6;
	static readonly bool[] decisionCanBacktrack = new bool[0];

	private class DFA6 : DFA
	{
		const string DFA6_eotS =
		    "";
		const string DFA6_eofS =
		    "H\uffff";
		const string DFA6_minS =
		    "";
		const string DFA6_maxS =
		    "";
		const string DFA6_acceptS =
		    "";
		const string DFA6_specialS =
			"H\uffff}>";
		static readonly string[] DFA6_transitionS =
			{
			    "",
			    "\u0001\u001B",
			    "\u0001\u001C",
			    "",
			    "\u0001\u001F",
			    "",
			    "\u0001\"",
			    "\u0001#",
			    "\u0001$",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "\u0001\'",
			    "\u0001*\u0001)",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "\u0001,",
			    "\u0001-",
			    "\u0001.",
			    "\u0001/",
			    "\u00010",
			    "",
			    "",
			    "\u00013",
			    "\u00014",
			    "",
			    "\u00016",
			    "\u00017",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "\u0001:",
			    "\u0001;",
			    "\u0001<",
			    "",
			    "",
			    "",
			    "",
			    "",
			    "\u0001?",
			    "\u0001@",
			    "",
			    "",
			    "",
			    "\u0001B",
			    "\u0001C",
			    "",
			    "",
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

		static readonly short[] DFA6_eot = DFA.UnpackEncodedString(DFA6_eotS);
		static readonly short[] DFA6_eof = DFA.UnpackEncodedString(DFA6_eofS);
		static readonly char[] DFA6_min = DFA.UnpackEncodedStringToUnsignedChars(DFA6_minS);
		static readonly char[] DFA6_max = DFA.UnpackEncodedStringToUnsignedChars(DFA6_maxS);
		static readonly short[] DFA6_accept = DFA.UnpackEncodedString(DFA6_acceptS);
		static readonly short[] DFA6_special = DFA.UnpackEncodedString(DFA6_specialS);
		static readonly short[][] DFA6_transition;

		static DFA6()
		{
			int numStates = DFA6_transitionS.Length;
			DFA6_transition = new short[numStates][];
			for ( int i=0; i < numStates; i++ )
			{
				DFA6_transition[i] = DFA.UnpackEncodedString(DFA6_transitionS[i]);
			}
		}

		public DFA6(BaseRecognizer recognizer)
		{
			this.recognizer = recognizer;
			this.decisionNumber = 6;
			this.eot = DFA6_eot;
			this.eof = DFA6_eof;
			this.min = DFA6_min;
			this.max = DFA6_max;
			this.accept = DFA6_accept;
			this.special = DFA6_special;
			this.transition = DFA6_transition;
		}
		public override string Description { get { return "1:1: Tokens : ( K_AND | K_DIV | K_ELSE | K_ENDIF | K_FALSE | K_IF | K_IN | K_MOD | K_NOT | K_OR | K_THEN | K_TRUE | S_COMMA | S_DIVIDE | S_DOT | S_EQUAL | S_GREATER | S_GREATEREQUAL | S_INEQUAL | S_LESS | S_LESSEQUAL | S_MINUS | S_MULT | S_PLUS | S_RBRACKCLOSE | S_RBRACKOPEN | S_SBRACKCLOSE | S_SBRACKOPEN | ID | INT | WS | STRING_SINGLEQUOTED );"; } }

		public override void Error(NoViableAltException nvae)
		{
		}

		// The packed prediction tables of this decision are empty, so the alternative is chosen
		// here from the lookahead: the longest identifier wins over a keyword it starts with.
		static readonly string[] keywords = { "and", "div", "else", "endif", "false", "if", "in", "mod", "not", "or", "then", "true" };
		const string symbols = ",/.=><-*+)(][";

		public override int Predict(IIntStream input)
		{
			int c = input.LA(1);
			if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_')
			{
				System.Text.StringBuilder word = new System.Text.StringBuilder();
				for (int i = 1; (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_'; c = input.LA(++i))
				{
					word.Append((char)c);
				}
				int keyword = System.Array.IndexOf(keywords, word.ToString());
				return keyword >= 0 ? keyword + 1 : 29;
			}
			if (c == '>' && input.LA(2) == '=')
				return 18;
			if (c == '<' && input.LA(2) == '>')
				return 19;
			if (c == '<' && input.LA(2) == '=')
				return 21;
			int symbol = symbols.IndexOf((char)c);
			if (c >= 0 && symbol >= 0)
				return new[] { 13, 14, 15, 16, 17, 20, 22, 23, 24, 25, 26, 27, 28 }[symbol];
			if (c >= '0' && c <= '9')
				return 30;
			if (c == '\t' || c == '\n' || c == '\r' || c == ' ')
				return 31;
			if (c == '\'')
				return 32;
			NoViableAltException nvae = new NoViableAltException(Description, 6, 0, input);
			Error(nvae);
			throw nvae;
		}
	}


}
}
