namespace PritaNor.Blaise.Layout.ExpressionParser{
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Shared.Parsing;
using System.Diagnostics.CodeAnalysis;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;


// $ANTLR 3.4 D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g 2015-10-07 10:35:49

/** Parser for the Blaise expression language.
*/
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public class BlaiseExpressionsParser : Parser {
    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "ESC_SEQ", "HEX_DIGIT", "ID", "INT", "K_AND", "K_DIV", "K_ELSE", "K_ENDIF", "K_FALSE", "K_IF", "K_IN", "K_MOD", "K_NOT", "K_OR", "K_THEN", "K_TRUE", "OCTAL_ESC", "STRING_SINGLEQUOTED", "S_COMMA", "S_DIVIDE", "S_DOT", "S_EQUAL", "S_GREATER", "S_GREATEREQUAL", "S_INEQUAL", "S_LESS", "S_LESSEQUAL", "S_MINUS", "S_MULT", "S_PLUS", "S_RBRACKCLOSE", "S_RBRACKOPEN", "S_SBRACKCLOSE", "S_SBRACKOPEN", "UNICODE_ESC", "WS"
    };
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

    #region Member variables and constants

	/// <summary>Parses a boolean expression.</summary>
	/// <returns>The ASTNode</returns>
	public PritaNor.Blaise.Layout.Expressions.Expression ParseBooleanExpression()
	{
		return main();
	}

	/// <summary>Parses a conditional expression.</summary>
	/// <returns>The ASTNode</returns>
	public PritaNor.Blaise.Layout.Expressions.ConditionalExpression ParseConditionalExpression()
	{
		return conditional();
	}

	/// <summary>Parses an expression.</summary>
	/// <returns>The ASTNode</returns>
	public PritaNor.Blaise.Layout.Expressions.Expression ParseExpression()
	{
		return expression();
	}

	/// <summary>Reports a recognition error as a parse/validation message.</summary>
	/// <param name="tokenNames">Token names</param>
	/// <param name="e">Exception</param>
	public override void DisplayRecognitionError(string[] tokenNames, RecognitionException e)
	{
		string msg = GetErrorMessage(e);
		if (e.Token != null) {
			ReportMessage(e.Token, msg);
			return;
		}
		ReportMessage(msg, e.Line, e.CharPositionInLine);
	}

	/// <summary>Reports the parse/validation message.</summary> 
	/// <param name="token">Source token</param>
	/// <param name="Msg">Parse/validation message</param>
	public void ReportMessage(IToken token, string Msg)
	{
		NotifyValidationMessage(new ValidationMessageEventArgs(Msg, token, MessageKind.Error));
	}

	/// <summary>Reports the parse/validation message.</summary> 
	/// <param name="msg">Parse/validation message</param>
	/// <param name="line">Line offset</param>
	/// <param name="column">Column offset</param>
	public void ReportMessage(string msg, int line, int column)
	{
		NotifyValidationMessage(new ValidationMessageEventArgs(msg, line, column, MessageKind.Error));
	}

    public event EventHandler<ValidationMessageEventArgs> ValidationMessage;

    private void NotifyValidationMessage(ValidationMessageEventArgs args) {
      if (ValidationMessage != null) {
        if (args != null && args.Token == null && args.Line < 0 && args.CharPositionInLine < 0) {
          try {
            args.Token = this.input.LT(1);
          }
          catch {
            // ignore any exception while trying to determine the source token.... 
          }
        }
        ValidationMessage(this, args);
      }
      else
        throw new ArgumentException(args.Message);
    }
    #endregion

	/// <summary>
	/// Gets tokenDisplayText
	/// </summary>
	/// <param name="id">Id</param>
	/// <returns> Returns tokenDisplayText</returns>
    public string GetTokenDisplayText(int id)
	{
		return String.Format("Token {0}", id);
	}

	private static readonly bool[] decisionCanBacktrack = new bool[0];

	// Maximale lengte van een token tekst in een foutmelding
	private const int maxTokenTextLength = 20;

	#region Get Error Messages

	/// <summary>
	/// Gets charDisplay
	/// </summary>
	/// <param name="c">Character</param>
	/// <returns> Returns charDisplay</returns>
    public static string GetCharDisplay(int c)
	{
		if (c > 1) {
			return new string((char) c, 1);
		}
		return String.Empty;
	}

	/// <summary>
	/// Gets tokenErrorDisplay
	/// </summary>
	/// <param name="t"> Token</param>
	/// <param name="c"> Character</param>
	/// <returns> Returns tokenErrorDisplay</returns>
    public static string GetTokenErrorDisplay(IToken t, int c)
	{
		if (t == null) {
			return GetCharDisplay(c);
		}

		string text = t.Text;

		if (text == null) {
			return GetCharDisplay(c);
		}

		if (text.Length > maxTokenTextLength) {
			text = text.Substring(0, maxTokenTextLength) + "...";
		}

		text = text.Replace("\n", @"\\n");
		text = text.Replace("\r", @"\\r");
		text = text.Replace("\t", @"\\t");
		text = "'" + text + "'";
        return text;
	}

	/// <summary>
	/// Gets unexpectedSymbolMessage
	/// </summary>
	/// <param name="token">Token</param>
	/// <param name="c">Character</param>
	/// <returns> Returns unexpectedSymbolMessage</returns>
	private static string GetUnexpectedSymbolMessage(IToken token, int c)
	{
        if ((token != null) && (token.Type == EOF))
            return "Incomplete expression";
        else
    		return String.Format("Unexpected symbol {0}", GetTokenErrorDisplay(token, c));
	}

	/// <summary>
	/// Gets errorMessage
    /// All Parser errors are caused by unexpected input (at least from a human
    /// point of view.)  Given a RecognitionException, this method will return
    /// the associated error message.
    /// The error message differ from the ANTLR output as it uses the original
    /// source file rather than any (translated) intermediate files.
	/// </summary>
	/// <param name="e"> Exception</param>
	/// <returns> Returns errorMessage</returns>
    public static string GetErrorMessage(RecognitionException e)
	{
		String msg = e.Message;

        if (e is NoViableAltException)
        {
				NoViableAltException noViableAltException = (NoViableAltException) e;
				msg = GetUnexpectedSymbolMessage(e.Token, noViableAltException.Character);
			}
           
		else if (e is EarlyExitException)
            {
				msg = GetUnexpectedSymbolMessage(e.Token, e.Character);
			}

		return msg;
	}
#endregion

    public BlaiseExpressionsParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }

    public BlaiseExpressionsParser(ITokenStream input, RecognizerSharedState state)
		: base(input, state) {
		OnCreated();    
    }
        

    public override string[] TokenNames { get { return BlaiseExpressionsParser.tokenNames; } }
    public override string GrammarFileName { get { return "D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g"; } }


    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void OnCreated() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule(string ruleName, int ruleIndex) {}
    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule(string ruleName, int ruleIndex) {}

    #region Rules

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_main() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_main() {}

	// $ANTLR start "main"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:60:1: main returns [Expression ast] : bool_exprssn EOF ;
	/// <summary>
	/// Rewrite of the main rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("main")]
	private PritaNor.Blaise.Layout.Expressions.Expression main()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:61:2: ( bool_exprssn EOF )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:61:4: bool_exprssn EOF
    		{
    			PushFollow(Follow._bool_exprssn_in_main303);
    			PritaNor.Blaise.Layout.Expressions.Expression bool_exprssn1 = bool_exprssn();

    			PopFollow();


    			Match(input, EOF, Follow._EOF_in_main305); 


    				ast = bool_exprssn1;


    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "main"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_expression() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_expression() {}

	// $ANTLR start "expression"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:69:1: expression returns [Expression ast] : exprssn EOF ;
	/// <summary>
	/// Rewrite of the expression rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("expression")]
	private PritaNor.Blaise.Layout.Expressions.Expression expression()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:70:2: ( exprssn EOF )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:70:5: exprssn EOF
    		{
    			PushFollow(Follow._exprssn_in_expression322);
    			PritaNor.Blaise.Layout.Expressions.Expression exprssn2 = exprssn();

    			PopFollow();


    			Match(input, EOF, Follow._EOF_in_expression324); 


    				ast = exprssn2;


    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "expression"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_conditional() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_conditional() {}

	// $ANTLR start "conditional"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:78:1: conditional returns [ConditionalExpression ast] : ifthenelse EOF ;
	/// <summary>
	/// Rewrite of the conditional rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("conditional")]
	private PritaNor.Blaise.Layout.Expressions.ConditionalExpression conditional()
	{

		PritaNor.Blaise.Layout.Expressions.ConditionalExpression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:79:2: ( ifthenelse EOF )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:79:4: ifthenelse EOF
    		{
    			PushFollow(Follow._ifthenelse_in_conditional345);
    			PritaNor.Blaise.Layout.Expressions.ConditionalExpression ifthenelse3 = ifthenelse();

    			PopFollow();


    			Match(input, EOF, Follow._EOF_in_conditional347); 


    				ast = ifthenelse3;


    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "conditional"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_exprssn() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_exprssn() {}

	// $ANTLR start "exprssn"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:87:1: exprssn returns [Expression ast] : ( ifthenelse | plus );
	/// <summary>
	/// Rewrite of the exprssn rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("exprssn")]
	private PritaNor.Blaise.Layout.Expressions.Expression exprssn()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:88:4: ( ifthenelse | plus )
    		int alt1 = 2;
    		try 
    		{
    		    int LA1_0 = input.LA(1);

    		    if ( (LA1_0 == K_IF) )
    		    {
    		        alt1 = 1;
    		    }
    		    else if ( ((LA1_0 >= ID && LA1_0 <= INT) || LA1_0 == K_FALSE || LA1_0 == K_TRUE || LA1_0 == STRING_SINGLEQUOTED || LA1_0 == S_RBRACKOPEN) )
    		    {
    		        alt1 = 2;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d1s0 =
    		            new NoViableAltException("", 1, 0, input);

    		        throw nvae_d1s0;
    		    }
    		}
    		finally 
    		{
    		    // do nothing
    		}
    		switch (alt1) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:89:8: ifthenelse
    		        {
    		        	PushFollow(Follow._ifthenelse_in_exprssn368);
    		        	PritaNor.Blaise.Layout.Expressions.ConditionalExpression ifthenelse4 = ifthenelse();

    		        	PopFollow();


    		        		ast = ifthenelse4;


    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:92:8: plus
    		        {
    		        	PushFollow(Follow._plus_in_exprssn378);
    		        	PritaNor.Blaise.Layout.Expressions.Expression plus5 = plus();

    		        	PopFollow();


    		        		ast = plus5;


    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "exprssn"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_bool_expression() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_bool_expression() {}

	// $ANTLR start "bool_expression"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:99:1: bool_expression returns [Expression ast] : left= and ( K_OR right= and )* ;
	/// <summary>
	/// Rewrite of the bool_expression rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("bool_expression")]
	private PritaNor.Blaise.Layout.Expressions.Expression bool_expression()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression left = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression right = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:100:4: (left= and ( K_OR right= and )* )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:100:7: left= and ( K_OR right= and )*
    		{
    			PushFollow(Follow._and_in_bool_expression404);
    			left = and();

    			PopFollow();


    				ast = left;


    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:103:3: ( K_OR right= and )*
    			do 
    			{
    				int alt2 = 2;
    				try 
    				{
    				    int LA2_0 = input.LA(1);

    				    if ( (LA2_0 == K_OR) )
    				    {
    				        alt2 = 1;
    				    }


    				}
    				finally 
    				{
    				    // do nothing
    				}
    				switch (alt2) 
    				{
    				case 1 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:103:6: K_OR right= and
    				    {
    				    	Match(input, K_OR, Follow._K_OR_in_bool_expression411); 
    				    	PushFollow(Follow._and_in_bool_expression418);
    				    	right = and();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("OR", ast, right);


    				    }
    				    break;

    				default:
    				    goto loop2;
    				}
    			} while (true);

    			loop2:
    				;	// Stops C# compiler whiney about unreachable code

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "bool_expression"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_and() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_and() {}

	// $ANTLR start "and"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:106:1: and returns [Expression ast] : left= not ( K_AND right= not )* ;
	/// <summary>
	/// Rewrite of the and rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("and")]
	private PritaNor.Blaise.Layout.Expressions.Expression and()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression left = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression right = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:107:2: (left= not ( K_AND right= not )* )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:107:4: left= not ( K_AND right= not )*
    		{
    			PushFollow(Follow._not_in_and442);
    			left = not();

    			PopFollow();


    				ast = left;


    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:110:3: ( K_AND right= not )*
    			do 
    			{
    				int alt3 = 2;
    				try 
    				{
    				    int LA3_0 = input.LA(1);

    				    if ( (LA3_0 == K_AND) )
    				    {
    				        alt3 = 1;
    				    }


    				}
    				finally 
    				{
    				    // do nothing
    				}
    				switch (alt3) 
    				{
    				case 1 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:110:6: K_AND right= not
    				    {
    				    	Match(input, K_AND, Follow._K_AND_in_and449); 
    				    	PushFollow(Follow._not_in_and456);
    				    	right = not();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("AND", ast, right);


    				    }
    				    break;

    				default:
    				    goto loop3;
    				}
    			} while (true);

    			loop3:
    				;	// Stops C# compiler whiney about unreachable code

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "and"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_not() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_not() {}

	// $ANTLR start "not"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:112:1: not returns [Expression ast] : ( K_NOT b= basic_bool | b= basic_bool );
	/// <summary>
	/// Rewrite of the not rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("not")]
	private PritaNor.Blaise.Layout.Expressions.Expression not()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression b = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:113:4: ( K_NOT b= basic_bool | b= basic_bool )
    		int alt4 = 2;
    		try 
    		{
    		    int LA4_0 = input.LA(1);

    		    if ( (LA4_0 == K_NOT) )
    		    {
    		        alt4 = 1;
    		    }
    		    else if ( ((LA4_0 >= ID && LA4_0 <= INT) || LA4_0 == K_FALSE || LA4_0 == K_TRUE || LA4_0 == STRING_SINGLEQUOTED || LA4_0 == S_RBRACKOPEN) )
    		    {
    		        alt4 = 2;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d4s0 =
    		            new NoViableAltException("", 4, 0, input);

    		        throw nvae_d4s0;
    		    }
    		}
    		finally 
    		{
    		    // do nothing
    		}
    		switch (alt4) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:114:6: K_NOT b= basic_bool
    		        {
    		        	Match(input, K_NOT, Follow._K_NOT_in_not476); 
    		        	PushFollow(Follow._basic_bool_in_not480);
    		        	b = basic_bool();

    		        	PopFollow();


    		        		ast = new AppliedFunctionExpression("NOT", b);


    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:116:6: b= basic_bool
    		        {
    		        	PushFollow(Follow._basic_bool_in_not490);
    		        	b = basic_bool();

    		        	PopFollow();


    		        		ast = b;


    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "not"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_bool_const() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_bool_const() {}

	// $ANTLR start "bool_const"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:120:1: bool_const returns [ConstantExpression ast] : ( K_TRUE | K_FALSE );
	/// <summary>
	/// Rewrite of the bool_const rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("bool_const")]
	private PritaNor.Blaise.Layout.Expressions.ConstantExpression bool_const()
	{

		PritaNor.Blaise.Layout.Expressions.ConstantExpression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:121:4: ( K_TRUE | K_FALSE )
    		int alt5 = 2;
    		try 
    		{
    		    int LA5_0 = input.LA(1);

    		    if ( (LA5_0 == K_TRUE) )
    		    {
    		        alt5 = 1;
    		    }
    		    else if ( (LA5_0 == K_FALSE) )
    		    {
    		        alt5 = 2;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d5s0 =
    		            new NoViableAltException("", 5, 0, input);

    		        throw nvae_d5s0;
    		    }
    		}
    		finally 
    		{
    		    // do nothing
    		}
    		switch (alt5) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:122:6: K_TRUE
    		        {
    		        	Match(input, K_TRUE, Follow._K_TRUE_in_bool_const506); 

    		        		ast = new BooleanConstantExpression(true);


    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:124:6: K_FALSE
    		        {
    		        	Match(input, K_FALSE, Follow._K_FALSE_in_bool_const513); 

    		        		ast = new BooleanConstantExpression(false);


    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "bool_const"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_basic_bool() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_basic_bool() {}

	// $ANTLR start "basic_bool"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:128:1: basic_bool returns [Expression ast] : comparison ;
	/// <summary>
	/// Rewrite of the basic_bool rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("basic_bool")]
	private PritaNor.Blaise.Layout.Expressions.Expression basic_bool()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:129:4: ( comparison )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:129:6: comparison
    		{
    			PushFollow(Follow._comparison_in_basic_bool534);
    			PritaNor.Blaise.Layout.Expressions.Expression comparison6 = comparison();

    			PopFollow();


    				ast = comparison6;


    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "basic_bool"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_comparison() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_comparison() {}

	// $ANTLR start "comparison"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:134:1: comparison returns [Expression ast] : p1= plus ( relop p2= plus )? ;
	/// <summary>
	/// Rewrite of the comparison rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("comparison")]
	private PritaNor.Blaise.Layout.Expressions.Expression comparison()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression p1 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression p2 = default(PritaNor.Blaise.Layout.Expressions.Expression);

		string relop7 = default(string);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:135:4: (p1= plus ( relop p2= plus )? )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:135:6: p1= plus ( relop p2= plus )?
    		{
    			PushFollow(Follow._plus_in_comparison555);
    			p1 = plus();

    			PopFollow();


    				ast = p1;


    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:138:3: ( relop p2= plus )?
    			int alt6 = 2;
    			try 
    			{
    			    int LA6_0 = input.LA(1);

    			    if ( (LA6_0 == K_IN || (LA6_0 >= S_EQUAL && LA6_0 <= S_LESSEQUAL)) )
    			    {
    			        alt6 = 1;
    			    }
    			    else if ( (LA6_0 == EOF || LA6_0 == K_AND || (LA6_0 >= K_ELSE && LA6_0 <= K_ENDIF) || (LA6_0 >= K_OR && LA6_0 <= K_THEN) || LA6_0 == S_COMMA || LA6_0 == S_RBRACKCLOSE) )
    			    {
    			        alt6 = 2;
    			    }
    			    else 
    			    {
    			        NoViableAltException nvae_d6s0 =
    			            new NoViableAltException("", 6, 0, input);

    			        throw nvae_d6s0;
    			    }
    			}
    			finally 
    			{
    			    // do nothing
    			}
    			switch (alt6) 
    			{
    			    case 1 :
    			        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:139:6: relop p2= plus
    			        {
    			        	PushFollow(Follow._relop_in_comparison563);
    			        	relop7 = relop();

    			        	PopFollow();


    			        	PushFollow(Follow._plus_in_comparison568);
    			        	p2 = plus();

    			        	PopFollow();


    			        		ast = new AppliedFunctionExpression(relop7, p1, p2);



    			        }
    			        break;

    			}
    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "comparison"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_plus() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_plus() {}

	// $ANTLR start "plus"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:148:1: plus returns [Expression ast] : left= mul ( S_PLUS right= mul | S_MINUS right= mul )* ;
	/// <summary>
	/// Rewrite of the plus rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("plus")]
	private PritaNor.Blaise.Layout.Expressions.Expression plus()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression left = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression right = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:149:2: (left= mul ( S_PLUS right= mul | S_MINUS right= mul )* )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:149:4: left= mul ( S_PLUS right= mul | S_MINUS right= mul )*
    		{
    			PushFollow(Follow._mul_in_plus600);
    			left = mul();

    			PopFollow();


    				ast = left;


    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:152:3: ( S_PLUS right= mul | S_MINUS right= mul )*
    			do 
    			{
    				int alt7 = 3;
    				try 
    				{
    				    int LA7_0 = input.LA(1);

    				    if ( (LA7_0 == S_PLUS) )
    				    {
    				        alt7 = 1;
    				    }
    				    else if ( (LA7_0 == S_MINUS) )
    				    {
    				        alt7 = 2;
    				    }


    				}
    				finally 
    				{
    				    // do nothing
    				}
    				switch (alt7) 
    				{
    				case 1 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:152:5: S_PLUS right= mul
    				    {
    				    	Match(input, S_PLUS, Follow._S_PLUS_in_plus608); 
    				    	PushFollow(Follow._mul_in_plus612);
    				    	right = mul();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("+", ast, right);


    				    }
    				    break;
    				case 2 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:156:5: S_MINUS right= mul
    				    {
    				    	Match(input, S_MINUS, Follow._S_MINUS_in_plus619); 
    				    	PushFollow(Follow._mul_in_plus623);
    				    	right = mul();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("-", ast, right);


    				    }
    				    break;

    				default:
    				    goto loop7;
    				}
    			} while (true);

    			loop7:
    				;	// Stops C# compiler whiney about unreachable code

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "plus"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_mul() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_mul() {}

	// $ANTLR start "mul"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:164:1: mul returns [Expression ast] : left= simpleexpression ( S_MULT right= simpleexpression | K_DIV right= simpleexpression | S_DIVIDE right= simpleexpression | K_MOD right= simpleexpression )* ;
	/// <summary>
	/// Rewrite of the mul rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("mul")]
	private PritaNor.Blaise.Layout.Expressions.Expression mul()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression left = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression right = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:165:4: (left= simpleexpression ( S_MULT right= simpleexpression | K_DIV right= simpleexpression | S_DIVIDE right= simpleexpression | K_MOD right= simpleexpression )* )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:165:6: left= simpleexpression ( S_MULT right= simpleexpression | K_DIV right= simpleexpression | S_DIVIDE right= simpleexpression | K_MOD right= simpleexpression )*
    		{
    			PushFollow(Follow._simpleexpression_in_mul645);
    			left = simpleexpression();

    			PopFollow();


    				ast = left;


    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:167:9: ( S_MULT right= simpleexpression | K_DIV right= simpleexpression | S_DIVIDE right= simpleexpression | K_MOD right= simpleexpression )*
    			do 
    			{
    				int alt8 = 5;
    				try 
    				{
    				    switch ( input.LA(1) ) 
    				    {
    				    case S_MULT:
    				    	{
    				        alt8 = 1;
    				        }
    				        break;
    				    case K_DIV:
    				    	{
    				        alt8 = 2;
    				        }
    				        break;
    				    case S_DIVIDE:
    				    	{
    				        alt8 = 3;
    				        }
    				        break;
    				    case K_MOD:
    				    	{
    				        alt8 = 4;
    				        }
    				        break;

    				    }

    				}
    				finally 
    				{
    				    // do nothing
    				}
    				switch (alt8) 
    				{
    				case 1 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:167:11: S_MULT right= simpleexpression
    				    {
    				    	Match(input, S_MULT, Follow._S_MULT_in_mul654); 
    				    	PushFollow(Follow._simpleexpression_in_mul658);
    				    	right = simpleexpression();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("*", ast, right);


    				    }
    				    break;
    				case 2 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:170:11: K_DIV right= simpleexpression
    				    {
    				    	Match(input, K_DIV, Follow._K_DIV_in_mul666); 
    				    	PushFollow(Follow._simpleexpression_in_mul670);
    				    	right = simpleexpression();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("DIV", ast, right);


    				    }
    				    break;
    				case 3 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:173:11: S_DIVIDE right= simpleexpression
    				    {
    				    	Match(input, S_DIVIDE, Follow._S_DIVIDE_in_mul678); 
    				    	PushFollow(Follow._simpleexpression_in_mul682);
    				    	right = simpleexpression();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("/", ast, right);


    				    }
    				    break;
    				case 4 :
    				    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:176:11: K_MOD right= simpleexpression
    				    {
    				    	Match(input, K_MOD, Follow._K_MOD_in_mul690); 
    				    	PushFollow(Follow._simpleexpression_in_mul694);
    				    	right = simpleexpression();

    				    	PopFollow();


    				    		ast = new AppliedFunctionExpression("MOD", ast, right);


    				    }
    				    break;

    				default:
    				    goto loop8;
    				}
    			} while (true);

    			loop8:
    				;	// Stops C# compiler whiney about unreachable code

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "mul"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_arguments() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_arguments() {}

	// $ANTLR start "arguments"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:184:1: arguments returns [ExpressionCollection ast] : S_RBRACKOPEN (e1= plus ( S_COMMA e2= plus )* )? S_RBRACKCLOSE ;
	/// <summary>
	/// Rewrite of the arguments rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("arguments")]
	private PritaNor.Blaise.Layout.Expressions.ExpressionCollection arguments()
	{

		PritaNor.Blaise.Layout.Expressions.ExpressionCollection ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression e1 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression e2 = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:185:4: ( S_RBRACKOPEN (e1= plus ( S_COMMA e2= plus )* )? S_RBRACKCLOSE )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:185:7: S_RBRACKOPEN (e1= plus ( S_COMMA e2= plus )* )? S_RBRACKCLOSE
    		{
    			Match(input, S_RBRACKOPEN, Follow._S_RBRACKOPEN_in_arguments716); 
    			 ast = new ExpressionCollection(); 
    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:186:7: (e1= plus ( S_COMMA e2= plus )* )?
    			int alt10 = 2;
    			try 
    			{
    			    int LA10_0 = input.LA(1);

    			    if ( ((LA10_0 >= ID && LA10_0 <= INT) || LA10_0 == K_FALSE || LA10_0 == K_TRUE || LA10_0 == STRING_SINGLEQUOTED || LA10_0 == S_RBRACKOPEN) )
    			    {
    			        alt10 = 1;
    			    }
    			}
    			finally 
    			{
    			    // do nothing
    			}
    			switch (alt10) 
    			{
    			    case 1 :
    			        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:187:9: e1= plus ( S_COMMA e2= plus )*
    			        {
    			        	PushFollow(Follow._plus_in_arguments729);
    			        	e1 = plus();

    			        	PopFollow();


    			        		ast.Add(e1);


    			        	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:189:8: ( S_COMMA e2= plus )*
    			        	do 
    			        	{
    			        		int alt9 = 2;
    			        		try 
    			        		{
    			        		    int LA9_0 = input.LA(1);

    			        		    if ( (LA9_0 == S_COMMA) )
    			        		    {
    			        		        alt9 = 1;
    			        		    }


    			        		}
    			        		finally 
    			        		{
    			        		    // do nothing
    			        		}
    			        		switch (alt9) 
    			        		{
    			        		case 1 :
    			        		    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:189:10: S_COMMA e2= plus
    			        		    {
    			        		    	Match(input, S_COMMA, Follow._S_COMMA_in_arguments736); 
    			        		    	PushFollow(Follow._plus_in_arguments742);
    			        		    	e2 = plus();

    			        		    	PopFollow();


    			        		    		ast.Add(e2);


    			        		    }
    			        		    break;

    			        		default:
    			        		    goto loop9;
    			        		}
    			        	} while (true);

    			        	loop9:
    			        		;	// Stops C# compiler whiney about unreachable code


    			        }
    			        break;

    			}

    			Match(input, S_RBRACKCLOSE, Follow._S_RBRACKCLOSE_in_arguments758); 
    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "arguments"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_boolean_arguments() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_boolean_arguments() {}

	// $ANTLR start "boolean_arguments"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:194:1: boolean_arguments returns [ExpressionCollection ast] : S_RBRACKOPEN (e1= bool_expression ( S_COMMA e2= bool_expression )* )? S_RBRACKCLOSE ;
	/// <summary>
	/// Rewrite of the boolean_arguments rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("boolean_arguments")]
	private PritaNor.Blaise.Layout.Expressions.ExpressionCollection boolean_arguments()
	{

		PritaNor.Blaise.Layout.Expressions.ExpressionCollection ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression e1 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression e2 = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:195:4: ( S_RBRACKOPEN (e1= bool_expression ( S_COMMA e2= bool_expression )* )? S_RBRACKCLOSE )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:195:7: S_RBRACKOPEN (e1= bool_expression ( S_COMMA e2= bool_expression )* )? S_RBRACKCLOSE
    		{
    			Match(input, S_RBRACKOPEN, Follow._S_RBRACKOPEN_in_boolean_arguments774); 
    			 ast = new ExpressionCollection(); 
    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:196:7: (e1= bool_expression ( S_COMMA e2= bool_expression )* )?
    			int alt12 = 2;
    			try 
    			{
    			    int LA12_0 = input.LA(1);

    			    if ( ((LA12_0 >= ID && LA12_0 <= INT) || LA12_0 == K_FALSE || LA12_0 == K_NOT || LA12_0 == K_TRUE || LA12_0 == STRING_SINGLEQUOTED || LA12_0 == S_RBRACKOPEN) )
    			    {
    			        alt12 = 1;
    			    }
    			}
    			finally 
    			{
    			    // do nothing
    			}
    			switch (alt12) 
    			{
    			    case 1 :
    			        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:197:9: e1= bool_expression ( S_COMMA e2= bool_expression )*
    			        {
    			        	PushFollow(Follow._bool_expression_in_boolean_arguments787);
    			        	e1 = bool_expression();

    			        	PopFollow();


    			        		ast.Add(e1);


    			        	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:199:8: ( S_COMMA e2= bool_expression )*
    			        	do 
    			        	{
    			        		int alt11 = 2;
    			        		try 
    			        		{
    			        		    int LA11_0 = input.LA(1);

    			        		    if ( (LA11_0 == S_COMMA) )
    			        		    {
    			        		        alt11 = 1;
    			        		    }


    			        		}
    			        		finally 
    			        		{
    			        		    // do nothing
    			        		}
    			        		switch (alt11) 
    			        		{
    			        		case 1 :
    			        		    // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:199:10: S_COMMA e2= bool_expression
    			        		    {
    			        		    	Match(input, S_COMMA, Follow._S_COMMA_in_boolean_arguments794); 
    			        		    	PushFollow(Follow._bool_expression_in_boolean_arguments800);
    			        		    	e2 = bool_expression();

    			        		    	PopFollow();


    			        		    		ast.Add(e2);


    			        		    }
    			        		    break;

    			        		default:
    			        		    goto loop11;
    			        		}
    			        	} while (true);

    			        	loop11:
    			        		;	// Stops C# compiler whiney about unreachable code


    			        }
    			        break;

    			}

    			Match(input, S_RBRACKCLOSE, Follow._S_RBRACKCLOSE_in_boolean_arguments816); 
    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "boolean_arguments"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_nameorfun() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_nameorfun() {}

	// $ANTLR start "nameorfun"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:204:1: nameorfun returns [Expression ast] : ID (args= arguments |var= name[$ID.text] ) ;
	/// <summary>
	/// Rewrite of the nameorfun rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("nameorfun")]
	private PritaNor.Blaise.Layout.Expressions.Expression nameorfun()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		IToken ID8 = default(IToken);
		PritaNor.Blaise.Layout.Expressions.ExpressionCollection args = default(PritaNor.Blaise.Layout.Expressions.ExpressionCollection);
		PritaNor.Blaise.Layout.Expressions.NameExpression var = default(PritaNor.Blaise.Layout.Expressions.NameExpression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:205:4: ( ID (args= arguments |var= name[$ID.text] ) )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:205:6: ID (args= arguments |var= name[$ID.text] )
    		{
    			ID8=(IToken)Match(input, ID, Follow._ID_in_nameorfun838); 
    			// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:206:5: (args= arguments |var= name[$ID.text] )
    			int alt13 = 2;
    			try 
    			{
    			    int LA13_0 = input.LA(1);

    			    if ( (LA13_0 == S_RBRACKOPEN) )
    			    {
    			        alt13 = 1;
    			    }
    			    else if ( (LA13_0 == EOF || (LA13_0 >= K_AND && LA13_0 <= K_ENDIF) || (LA13_0 >= K_IN && LA13_0 <= K_MOD) || (LA13_0 >= K_OR && LA13_0 <= K_THEN) || (LA13_0 >= S_COMMA && LA13_0 <= S_RBRACKCLOSE) || (LA13_0 >= S_SBRACKCLOSE && LA13_0 <= S_SBRACKOPEN)) )
    			    {
    			        alt13 = 2;
    			    }
    			    else 
    			    {
    			        NoViableAltException nvae_d13s0 =
    			            new NoViableAltException("", 13, 0, input);

    			        throw nvae_d13s0;
    			    }
    			}
    			finally 
    			{
    			    // do nothing
    			}
    			switch (alt13) 
    			{
    			    case 1 :
    			        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:207:7: args= arguments
    			        {
    			        	PushFollow(Follow._arguments_in_nameorfun843);
    			        	args = arguments();

    			        	PopFollow();


    			        		ast = new AppliedFunctionExpression((ID8 != null ? ID8.Text : null), args);


    			        }
    			        break;
    			    case 2 :
    			        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:209:7: var= name[$ID.text]
    			        {
    			         	PushFollow(Follow._name_in_nameorfun852);
    			        	var = name((ID8 != null ? ID8.Text : null));

    			        	PopFollow();


    			        		ast = var;


    			        }
    			        break;

    			}
    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "nameorfun"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_name() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_name() {}

	// $ANTLR start "name"
	// name[string id] returns [NameExpression ast] : ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )? ( S_DOT ID (args= boolean_arguments )? ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )? )* ;
	/// <summary>
	/// Rewrite of the name rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("name")]
	private PritaNor.Blaise.Layout.Expressions.NameExpression name(string id)
	{

		PritaNor.Blaise.Layout.Expressions.NameExpression ast = null;

		IToken ID9 = default(IToken);
		PritaNor.Blaise.Layout.Expressions.Expression index = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.ExpressionCollection args = default(PritaNor.Blaise.Layout.Expressions.ExpressionCollection);


		try 
    	{
    		{
    			 ast = new AtomicNameExpression(id); 
    			// ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )?
    			int alt14 = 2;
    			try 
    			{
    			    int LA14_0 = input.LA(1);

    			    if ( (LA14_0 == S_SBRACKOPEN) )
    			    {
    			        alt14 = 1;
    			    }
    			}
    			finally 
    			{
    			    // do nothing
    			}
    			switch (alt14) 
    			{
    			    case 1 :
    			        // S_SBRACKOPEN index= plus S_SBRACKCLOSE
    			        {
    			        	Match(input, S_SBRACKOPEN, Follow._S_SBRACKOPEN_in_name885); 
    			        	PushFollow(Follow._plus_in_name889);
    			        	index = plus();

    			        	PopFollow();


    			        	Match(input, S_SBRACKCLOSE, Follow._S_SBRACKCLOSE_in_name891); 

    			        		ast = new IndexedNameExpression(ast, index);


    			        }
    			        break;

    			}

    			// ( S_DOT ID (args= boolean_arguments )? ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )? )*
    			do 
    			{
    				int alt17 = 2;
    				try 
    				{
    				    int LA17_0 = input.LA(1);

    				    if ( (LA17_0 == S_DOT) )
    				    {
    				        alt17 = 1;
    				    }


    				}
    				finally 
    				{
    				    // do nothing
    				}
    				switch (alt17) 
    				{
    				case 1 :
    				    // S_DOT ID (args= boolean_arguments )? ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )?
    				    {
    				    	Match(input, S_DOT, Follow._S_DOT_in_name901); 
    				    	ID9=(IToken)Match(input, ID, Follow._ID_in_name905); 
    				    	// (args= boolean_arguments )?
    				    	int alt15 = 2;
    				    	try 
    				    	{
    				    	    int LA15_0 = input.LA(1);

    				    	    if ( (LA15_0 == S_RBRACKOPEN) )
    				    	    {
    				    	        alt15 = 1;
    				    	    }
    				    	    else if ( (LA15_0 == EOF || (LA15_0 >= K_AND && LA15_0 <= K_ENDIF) || (LA15_0 >= K_IN && LA15_0 <= K_MOD) || (LA15_0 >= K_OR && LA15_0 <= K_THEN) || (LA15_0 >= S_COMMA && LA15_0 <= S_RBRACKCLOSE) || (LA15_0 >= S_SBRACKCLOSE && LA15_0 <= S_SBRACKOPEN)) )
    				    	    {
    				    	        alt15 = 2;
    				    	    }
    				    	    else 
    				    	    {
    				    	        NoViableAltException nvae_d15s0 =
    				    	            new NoViableAltException("", 15, 0, input);

    				    	        throw nvae_d15s0;
    				    	    }
    				    	}
    				    	finally 
    				    	{
    				    	    // do nothing
    				    	}
    				    	switch (alt15) 
    				    	{
    				    	    case 1 :
    				    	        // args= boolean_arguments
    				    	        {
    				    	        	PushFollow(Follow._boolean_arguments_in_name913);
    				    	        	args = boolean_arguments();

    				    	        	PopFollow();


    				    	        		ast = new MethodCallExpression(ast, (ID9 != null ? ID9.Text : null), args);


    				    	        }
    				    	        break;
    				    	    case 2 :
    				    	        {

    				    	        		ast = new ComposedNameExpression(ast, (ID9 != null ? ID9.Text : null));


    				    	        }
    				    	        break;

    				    	}

    				    	// ( S_SBRACKOPEN index= plus S_SBRACKCLOSE )?
    				    	int alt16 = 2;
    				    	try 
    				    	{
    				    	    int LA16_0 = input.LA(1);

    				    	    if ( (LA16_0 == S_SBRACKOPEN) )
    				    	    {
    				    	        alt16 = 1;
    				    	    }
    				    	}
    				    	finally 
    				    	{
    				    	    // do nothing
    				    	}
    				    	switch (alt16) 
    				    	{
    				    	    case 1 :
    				    	        // S_SBRACKOPEN index= plus S_SBRACKCLOSE
    				    	        {
    				    	        	Match(input, S_SBRACKOPEN, Follow._S_SBRACKOPEN_in_name928); 
    				    	        	PushFollow(Follow._plus_in_name932);
    				    	        	index = plus();

    				    	        	PopFollow();


    				    	        	Match(input, S_SBRACKCLOSE, Follow._S_SBRACKCLOSE_in_name934); 

    				    	        		ast = new IndexedNameExpression(ast, index);


    				    	        }
    				    	        break;

    				    	}
    				    }
    				    break;

    				default:
    				    goto loop17;
    				}
    			} while (true);

    			loop17:
    				;	// Stops C# compiler whiney about unreachable code

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "name"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_simpleexpression() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_simpleexpression() {}

	// $ANTLR start "simpleexpression"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:240:1: simpleexpression returns [Expression ast] : ( nameorfun | INT | STRING_SINGLEQUOTED | bool_const | S_RBRACKOPEN bool_expression S_RBRACKCLOSE );
	/// <summary>
	/// Rewrite of the simple rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("simpleexpression")]
	private PritaNor.Blaise.Layout.Expressions.Expression simpleexpression()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;

		IToken INT10 = default(IToken);
		IToken STRING_SINGLEQUOTED11 = default(IToken);
		PritaNor.Blaise.Layout.Expressions.Expression nameorfun12 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.ConstantExpression bool_const13 = default(PritaNor.Blaise.Layout.Expressions.ConstantExpression);
		PritaNor.Blaise.Layout.Expressions.Expression bool_expression14 = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:241:4: ( nameorfun | INT | STRING_SINGLEQUOTED | bool_const | S_RBRACKOPEN bool_expression S_RBRACKCLOSE )
    		int alt17 = 5;
    		try 
    		{
    		    switch ( input.LA(1) ) 
    		    {
    		    case ID:
    		    	{
    		        alt17 = 1;
    		        }
    		        break;
    		    case INT:
    		    	{
    		        alt17 = 2;
    		        }
    		        break;
    		    case STRING_SINGLEQUOTED:
    		    	{
    		        alt17 = 3;
    		        }
    		        break;
    		    case K_FALSE:
    		    case K_TRUE:
    		    	{
    		        alt17 = 4;
    		        }
    		        break;
    		    case S_RBRACKOPEN:
    		    	{
    		        alt17 = 5;
    		        }
    		        break;
    		    	default:
    		    	    NoViableAltException nvae_d17s0 =
    		    	        new NoViableAltException("", 18, 0, input);

    		    	    throw nvae_d17s0;
    		    }

    		}
    		finally 
    		{
    		    // do nothing
    		}

    		switch (alt17) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:242:5: nameorfun
    		        {
    		        	PushFollow(Follow._nameorfun_in_simpleexpression968);
    		        	nameorfun12 = nameorfun();

    		        	PopFollow();


    		        		ast = nameorfun12;


    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:245:6: INT
    		        {
    		        	INT10=(IToken)Match(input, INT, Follow._INT_in_simpleexpression979); 
    		        	 ast = new IntegerConstantExpression(int.Parse(INT10.Text)); 

    		        }
    		        break;
    		    case 3 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:246:6: STRING_SINGLEQUOTED
    		        {
    		        	STRING_SINGLEQUOTED11=(IToken)Match(input, STRING_SINGLEQUOTED, Follow._STRING_SINGLEQUOTED_in_simpleexpression990); 
    		        	 ast = new SerializedValue(STRING_SINGLEQUOTED11.Text); 

    		        }
    		        break;
    		    case 4 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:247:6: bool_const
    		        {
    		        	PushFollow(Follow._bool_const_in_simpleexpression1001);
    		        	bool_const13 = bool_const();

    		        	PopFollow();


    		        		ast = bool_const13;


    		        }
    		        break;
    		    case 5 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:250:6: S_RBRACKOPEN bool_expression S_RBRACKCLOSE
    		        {
    		        	Match(input, S_RBRACKOPEN, Follow._S_RBRACKOPEN_in_simpleexpression1009); 
    		        	PushFollow(Follow._bool_expression_in_simpleexpression1013);
    		        	bool_expression14 = bool_expression();

    		        	PopFollow();


    		        	Match(input, S_RBRACKCLOSE, Follow._S_RBRACKCLOSE_in_simpleexpression1015); 

    		        		ast = bool_expression14;


    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "simpleexpression"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_relop() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_relop() {}

	// $ANTLR start "relop"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:253:1: relop returns [string value] : ( S_EQUAL | S_GREATER | K_IN | S_INEQUAL | S_GREATEREQUAL | S_LESS | S_LESSEQUAL );
	/// <summary>
	/// Rewrite of the relop rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("relop")]
	private string relop()
	{

		string value = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:254:4: ( S_EQUAL | S_GREATER | K_IN | S_INEQUAL | S_GREATEREQUAL | S_LESS | S_LESSEQUAL )
    		int alt18 = 7;
    		try 
    		{
    		    switch ( input.LA(1) ) 
    		    {
    		    case S_EQUAL:
    		    	{
    		        alt18 = 1;
    		        }
    		        break;
    		    case S_GREATER:
    		    	{
    		        alt18 = 2;
    		        }
    		        break;
    		    case K_IN:
    		    	{
    		        alt18 = 3;
    		        }
    		        break;
    		    case S_INEQUAL:
    		    	{
    		        alt18 = 4;
    		        }
    		        break;
    		    case S_GREATEREQUAL:
    		    	{
    		        alt18 = 5;
    		        }
    		        break;
    		    case S_LESS:
    		    	{
    		        alt18 = 6;
    		        }
    		        break;
    		    case S_LESSEQUAL:
    		    	{
    		        alt18 = 7;
    		        }
    		        break;
    		    	default:
    		    	    NoViableAltException nvae_d18s0 =
    		    	        new NoViableAltException("", 19, 0, input);

    		    	    throw nvae_d18s0;
    		    }

    		}
    		finally 
    		{
    		    // do nothing
    		}

    		switch (alt18) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:255:6: S_EQUAL
    		        {
    		        	Match(input, S_EQUAL, Follow._S_EQUAL_in_relop1038); 
    		        	 value = "="; 

    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:256:10: S_GREATER
    		        {
    		        	Match(input, S_GREATER, Follow._S_GREATER_in_relop1045); 
    		        	 value = ">"; 

    		        }
    		        break;
    		    case 3 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:257:10: K_IN
    		        {
    		        	Match(input, K_IN, Follow._K_IN_in_relop1052); 
    		        	 value = "IN"; 

    		        }
    		        break;
    		    case 4 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:258:10: S_INEQUAL
    		        {
    		        	Match(input, S_INEQUAL, Follow._S_INEQUAL_in_relop1059); 
    		        	 value = "<>"; 

    		        }
    		        break;
    		    case 5 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:259:10: S_GREATEREQUAL
    		        {
    		        	Match(input, S_GREATEREQUAL, Follow._S_GREATEREQUAL_in_relop1066); 
    		        	 value = ">="; 

    		        }
    		        break;
    		    case 6 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:260:10: S_LESS
    		        {
    		        	Match(input, S_LESS, Follow._S_LESS_in_relop1073); 
    		        	 value = "<"; 

    		        }
    		        break;
    		    case 7 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:261:10: S_LESSEQUAL
    		        {
    		        	Match(input, S_LESSEQUAL, Follow._S_LESSEQUAL_in_relop1079); 
    		        	 value = "<="; 

    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return value;
    }
    // $ANTLR end "relop"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_ifthenelse() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_ifthenelse() {}

	// $ANTLR start "ifthenelse"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:267:1: ifthenelse returns [ConditionalExpression ast] : K_IF e1= bool_expression K_THEN then= exprssn K_ELSE elsee= exprssn K_ENDIF ;
	/// <summary>
	/// Rewrite of the ifthenelse rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("ifthenelse")]
	private PritaNor.Blaise.Layout.Expressions.ConditionalExpression ifthenelse()
	{

		PritaNor.Blaise.Layout.Expressions.ConditionalExpression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression e1 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression then = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression elsee = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:268:7: ( K_IF e1= bool_expression K_THEN then= exprssn K_ELSE elsee= exprssn K_ENDIF )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:268:10: K_IF e1= bool_expression K_THEN then= exprssn K_ELSE elsee= exprssn K_ENDIF
    		{
    			Match(input, K_IF, Follow._K_IF_in_ifthenelse1097); 
    			PushFollow(Follow._bool_expression_in_ifthenelse1101);
    			e1 = bool_expression();

    			PopFollow();


    			Match(input, K_THEN, Follow._K_THEN_in_ifthenelse1103); 
    			PushFollow(Follow._exprssn_in_ifthenelse1109);
    			then = exprssn();

    			PopFollow();


    			Match(input, K_ELSE, Follow._K_ELSE_in_ifthenelse1111); 
    			PushFollow(Follow._exprssn_in_ifthenelse1117);
    			elsee = exprssn();

    			PopFollow();


    			Match(input, K_ENDIF, Follow._K_ENDIF_in_ifthenelse1119); 
    			 ast = new ConditionalExpression()
    											  {
    												Condition = e1,
    												ThenValue = then,
    												ElseValue = elsee
    											  }; 

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "ifthenelse"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_bool_ifthenelse() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_bool_ifthenelse() {}

	// $ANTLR start "bool_ifthenelse"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:276:1: bool_ifthenelse returns [ConditionalExpression ast] : K_IF e1= bool_expression K_THEN then= bool_exprssn K_ELSE elsee= bool_exprssn K_ENDIF ;
	/// <summary>
	/// Rewrite of the bool_ifthenelse rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("bool_ifthenelse")]
	private PritaNor.Blaise.Layout.Expressions.ConditionalExpression bool_ifthenelse()
	{

		PritaNor.Blaise.Layout.Expressions.ConditionalExpression ast = null;

		PritaNor.Blaise.Layout.Expressions.Expression e1 = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression then = default(PritaNor.Blaise.Layout.Expressions.Expression);
		PritaNor.Blaise.Layout.Expressions.Expression elsee = default(PritaNor.Blaise.Layout.Expressions.Expression);


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:277:7: ( K_IF e1= bool_expression K_THEN then= bool_exprssn K_ELSE elsee= bool_exprssn K_ENDIF )
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:277:10: K_IF e1= bool_expression K_THEN then= bool_exprssn K_ELSE elsee= bool_exprssn K_ENDIF
    		{
    			Match(input, K_IF, Follow._K_IF_in_bool_ifthenelse1138); 
    			PushFollow(Follow._bool_expression_in_bool_ifthenelse1142);
    			e1 = bool_expression();

    			PopFollow();


    			Match(input, K_THEN, Follow._K_THEN_in_bool_ifthenelse1144); 
    			PushFollow(Follow._bool_exprssn_in_bool_ifthenelse1150);
    			then = bool_exprssn();

    			PopFollow();


    			Match(input, K_ELSE, Follow._K_ELSE_in_bool_ifthenelse1152); 
    			PushFollow(Follow._bool_exprssn_in_bool_ifthenelse1158);
    			elsee = bool_exprssn();

    			PopFollow();


    			Match(input, K_ENDIF, Follow._K_ENDIF_in_bool_ifthenelse1160); 
    			 ast = new ConditionalExpression()
    											  {
    												Condition = e1,
    												ThenValue = then,
    												ElseValue = elsee
    											  }; 

    		}

        }
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "bool_ifthenelse"

    [System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void EnterRule_bool_exprssn() {}
	[System.Diagnostics.ConditionalAttribute("ANTLR_TRACE")]
	virtual protected void LeaveRule_bool_exprssn() {}

	// $ANTLR start "bool_exprssn"
	// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:285:1: bool_exprssn returns [Expression ast] : ( bool_ifthenelse | bool_expression );
	/// <summary>
	/// Rewrite of the bool_exprssn rule
	/// </summary>
	/// <returns>The ASTNode</returns>
	[GrammarRule("bool_exprssn")]
	private PritaNor.Blaise.Layout.Expressions.Expression bool_exprssn()
	{

		PritaNor.Blaise.Layout.Expressions.Expression ast = null;


		try 
    	{
    		// D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:286:4: ( bool_ifthenelse | bool_expression )
    		int alt19 = 2;
    		try 
    		{
    		    int LA19_0 = input.LA(1);

    		    if ( (LA19_0 == K_IF) )
    		    {
    		        alt19 = 1;
    		    }
    		    else if ( ((LA19_0 >= ID && LA19_0 <= INT) || LA19_0 == K_FALSE || LA19_0 == K_NOT || LA19_0 == K_TRUE || LA19_0 == STRING_SINGLEQUOTED || LA19_0 == S_RBRACKOPEN) )
    		    {
    		        alt19 = 2;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d19s0 =
    		            new NoViableAltException("", 20, 0, input);

    		        throw nvae_d19s0;
    		    }
    		}
    		finally 
    		{
    		    // do nothing
    		}
    		switch (alt19) 
    		{
    		    case 1 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:287:8: bool_ifthenelse
    		        {
    		        	PushFollow(Follow._bool_ifthenelse_in_bool_exprssn1182);
    		        	PritaNor.Blaise.Layout.Expressions.ConditionalExpression bool_ifthenelse15 = bool_ifthenelse();

    		        	PopFollow();


    		        		ast = bool_ifthenelse15;


    		        }
    		        break;
    		    case 2 :
    		        // D:\\Software_dev\\Blaise\\CurrentVersion\\Layout.ExpressionParser\\Grammar\\BlaiseExpressions.g:290:8: bool_expression
    		        {
    		        	PushFollow(Follow._bool_expression_in_bool_exprssn1192);
    		        	PritaNor.Blaise.Layout.Expressions.Expression bool_expression16 = bool_expression();

    		        	PopFollow();


    		        		ast = bool_expression16;


    		        }
    		        break;

    		}
    	}
        catch (RecognitionException ex) 
    	{
    		 ReportError(ex); 
        	 Recover(input,ex); 
		}

        finally 
    	{
        }
        return ast;
    }
    // $ANTLR end "bool_exprssn"
    #endregion Rules

	#region Rule StartIndex Management
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotMatchKeywords", MessageId = "bool")]
	private static class Follow {
		public static readonly BitSet _bool_exprssn_in_main303 = new BitSet(new ulong[]{0x0UL});
		public static readonly BitSet _EOF_in_main305 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _exprssn_in_expression322 = new BitSet(new ulong[]{0x0UL});
		public static readonly BitSet _EOF_in_expression324 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _ifthenelse_in_conditional345 = new BitSet(new ulong[]{0x0UL});
		public static readonly BitSet _EOF_in_conditional347 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _ifthenelse_in_exprssn368 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _plus_in_exprssn378 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _and_in_bool_expression404 = new BitSet(new ulong[]{0x20002UL});
		public static readonly BitSet _K_OR_in_bool_expression411 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _and_in_bool_expression418 = new BitSet(new ulong[]{0x20002UL});
		public static readonly BitSet _not_in_and442 = new BitSet(new ulong[]{0x102UL});
		public static readonly BitSet _K_AND_in_and449 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _not_in_and456 = new BitSet(new ulong[]{0x102UL});
		public static readonly BitSet _K_NOT_in_not476 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _basic_bool_in_not480 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _basic_bool_in_not490 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _K_TRUE_in_bool_const506 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _K_FALSE_in_bool_const513 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _comparison_in_basic_bool534 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _plus_in_comparison555 = new BitSet(new ulong[]{0x7E004002UL});
		public static readonly BitSet _relop_in_comparison563 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _plus_in_comparison568 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _mul_in_plus600 = new BitSet(new ulong[]{0x280000002UL});
		public static readonly BitSet _S_PLUS_in_plus608 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _mul_in_plus612 = new BitSet(new ulong[]{0x280000002UL});
		public static readonly BitSet _S_MINUS_in_plus619 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _mul_in_plus623 = new BitSet(new ulong[]{0x280000002UL});
		public static readonly BitSet _simpleexpression_in_mul645 = new BitSet(new ulong[]{0x100808202UL});
		public static readonly BitSet _S_MULT_in_mul654 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _simpleexpression_in_mul658 = new BitSet(new ulong[]{0x100808202UL});
		public static readonly BitSet _K_DIV_in_mul666 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _simpleexpression_in_mul670 = new BitSet(new ulong[]{0x100808202UL});
		public static readonly BitSet _S_DIVIDE_in_mul678 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _simpleexpression_in_mul682 = new BitSet(new ulong[]{0x100808202UL});
		public static readonly BitSet _K_MOD_in_mul690 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _simpleexpression_in_mul694 = new BitSet(new ulong[]{0x100808202UL});
		public static readonly BitSet _S_RBRACKOPEN_in_arguments716 = new BitSet(new ulong[]{0xC002810C0UL});
		public static readonly BitSet _plus_in_arguments729 = new BitSet(new ulong[]{0x400400000UL});
		public static readonly BitSet _S_COMMA_in_arguments736 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _plus_in_arguments742 = new BitSet(new ulong[]{0x400400000UL});
		public static readonly BitSet _S_RBRACKCLOSE_in_arguments758 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_RBRACKOPEN_in_boolean_arguments774 = new BitSet(new ulong[]{0xC002910C0UL});
		public static readonly BitSet _bool_expression_in_boolean_arguments787 = new BitSet(new ulong[]{0x400400000UL});
		public static readonly BitSet _S_COMMA_in_boolean_arguments794 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _bool_expression_in_boolean_arguments800 = new BitSet(new ulong[]{0x400400000UL});
		public static readonly BitSet _S_RBRACKCLOSE_in_boolean_arguments816 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _ID_in_nameorfun838 = new BitSet(new ulong[]{0x2801000000UL});
		public static readonly BitSet _arguments_in_nameorfun843 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _name_in_nameorfun852 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_SBRACKOPEN_in_name885 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _plus_in_name889 = new BitSet(new ulong[]{0x1000000000UL});
		public static readonly BitSet _S_SBRACKCLOSE_in_name891 = new BitSet(new ulong[]{0x1000002UL});
		public static readonly BitSet _S_DOT_in_name901 = new BitSet(new ulong[]{0x40UL});
		public static readonly BitSet _ID_in_name905 = new BitSet(new ulong[]{0x2801000002UL});
		public static readonly BitSet _boolean_arguments_in_name913 = new BitSet(new ulong[]{0x2001000002UL});
		public static readonly BitSet _S_SBRACKOPEN_in_name928 = new BitSet(new ulong[]{0x8002810C0UL});
		public static readonly BitSet _plus_in_name932 = new BitSet(new ulong[]{0x1000000000UL});
		public static readonly BitSet _S_SBRACKCLOSE_in_name934 = new BitSet(new ulong[]{0x1000002UL});
		public static readonly BitSet _nameorfun_in_simpleexpression968 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _INT_in_simpleexpression979 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _STRING_SINGLEQUOTED_in_simpleexpression990 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _bool_const_in_simpleexpression1001 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_RBRACKOPEN_in_simpleexpression1009 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _bool_expression_in_simpleexpression1013 = new BitSet(new ulong[]{0x400000000UL});
		public static readonly BitSet _S_RBRACKCLOSE_in_simpleexpression1015 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_EQUAL_in_relop1038 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_GREATER_in_relop1045 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _K_IN_in_relop1052 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_INEQUAL_in_relop1059 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_GREATEREQUAL_in_relop1066 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_LESS_in_relop1073 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _S_LESSEQUAL_in_relop1079 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _K_IF_in_ifthenelse1097 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _bool_expression_in_ifthenelse1101 = new BitSet(new ulong[]{0x40000UL});
		public static readonly BitSet _K_THEN_in_ifthenelse1103 = new BitSet(new ulong[]{0x8002830C0UL});
		public static readonly BitSet _exprssn_in_ifthenelse1109 = new BitSet(new ulong[]{0x400UL});
		public static readonly BitSet _K_ELSE_in_ifthenelse1111 = new BitSet(new ulong[]{0x8002830C0UL});
		public static readonly BitSet _exprssn_in_ifthenelse1117 = new BitSet(new ulong[]{0x800UL});
		public static readonly BitSet _K_ENDIF_in_ifthenelse1119 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _K_IF_in_bool_ifthenelse1138 = new BitSet(new ulong[]{0x8002910C0UL});
		public static readonly BitSet _bool_expression_in_bool_ifthenelse1142 = new BitSet(new ulong[]{0x40000UL});
		public static readonly BitSet _K_THEN_in_bool_ifthenelse1144 = new BitSet(new ulong[]{0x8002930C0UL});
		public static readonly BitSet _bool_exprssn_in_bool_ifthenelse1150 = new BitSet(new ulong[]{0x400UL});
		public static readonly BitSet _K_ELSE_in_bool_ifthenelse1152 = new BitSet(new ulong[]{0x8002930C0UL});
		public static readonly BitSet _bool_exprssn_in_bool_ifthenelse1158 = new BitSet(new ulong[]{0x800UL});
		public static readonly BitSet _K_ENDIF_in_bool_ifthenelse1160 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _bool_ifthenelse_in_bool_exprssn1182 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _bool_expression_in_bool_exprssn1192 = new BitSet(new ulong[]{0x2UL});
	}
	#endregion Rule StartIndex Management
}
}
