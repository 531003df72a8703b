/*
 * String constant expression. The constructor accepts text that may be wrapped in single quotes,
 * strips the quotes and unescapes \' and \\. AddString escapes the value again and restores the
 * quotes. For example, 'it\'s' is stored as it's and is written back as 'it\'s'. Evaluation
 * returns the stored string, and validation only requires that a value was set.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class SerializedValue : ConstantExpression
	{
		public string ValueAsString { get; set; }
		
		public SerializedValue()
		{
		}
		
		public SerializedValue( string quotedText )
		{
			if ( !string.IsNullOrEmpty(quotedText) ) 
			{
				// The Length check keeps a lone "'" from being treated as a quoted string; that
				// text is stored unchanged, like any unquoted text.
				if ( quotedText.StartsWith("'") && quotedText.EndsWith("'") && quotedText.Length >= 2 ) 
				{
					this.ValueAsString = quotedText.Substring(1, quotedText.Length-2).Replace("\\'","'").Replace("\\\\","\\");
				}
				else
				{
					this.ValueAsString = quotedText;
				}
			}
		}
		
		
		internal override void AddString( StringBuilder builder )
		{
			builder.Append('\'');
			if ( this.ValueAsString != null ) 
			{
				// Backslashes are escaped before quotes so that the backslashes added for quotes
				// are not doubled again.
				builder.Append(this.ValueAsString.Replace("\\","\\\\").Replace("'","\\'"));
			}
			builder.Append('\'');
		}
		
		public override bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator )
		{
			type = typeof(string);
			message = null;
			// A null or empty argument to the constructor leaves ValueAsString null, which fails
			// here. A quoted empty string '' gives "", which is valid.
			if ( this.ValueAsString == null ) 
			{
				message = "SerializedValue is not specified";
			}
			return this.ValueAsString != null;
		}
		
		public override object Clone()
		{
			return new SerializedValue { ValueAsString = this.ValueAsString };
		}
		
		public override bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message )
		{
			result = this.ValueAsString;
			message = null;
			return true;
		}
		
		public override object GetValue()
		{
			return this.ValueAsString;
		}
	}
}
