using System;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Expression for a field status.
	/// </summary>
	public class FieldStatusExpression : Expression, IFieldStatusExpression
	{
		#region private members 
		private FieldStatus _status;

		private const string  xmlStatus = "Status";
		#endregion     
		
		#region Expression overrides

	public override ExpressionStructure ExpressionStructure
	{
		get { return ExpressionStructure.FieldStatus; }
	}

	public override IBaseTypeName TypeName
	{
		get 
		{
			return null;
		}
	}
		#endregion Expression overrides

		#region public properties

		/// <summary>
		/// Returns the fieldstatus
		/// </summary>
		public FieldStatus Status
		{
			get { return _status; }
			internal set {_status = value; }
		}

		#endregion public properties		


		#region Constructor
		
		#region Internal constructor
		
		internal FieldStatusExpression()
		{
			// nothing yet
		}

		/// <summary>
		/// Matching ignores case. The text NONRESPONSE maps to SpecialAnswer, and any other unknown
		/// text throws.
		/// </summary>
		internal FieldStatusExpression(string fieldStatus)
		{
			if (StringComparer.OrdinalIgnoreCase.Equals(fieldStatus, "Empty"))
			{
				Status = FieldStatus.Empty;
			}
			else if (StringComparer.OrdinalIgnoreCase.Equals(fieldStatus, "NONRESPONSE"))
			{
				Status = FieldStatus.SpecialAnswer;
			}
			else if (StringComparer.OrdinalIgnoreCase.Equals(fieldStatus, "Response"))
			{
				Status = FieldStatus.Response;
			}
			else
			{
				throw new ArgumentException("unrecognized fieldstatus " + fieldStatus);
			}
		}
			
		#endregion Internal constructor
		#endregion Constructor
		
		/// <summary>
		/// Returns the textual representation of the expression.
		/// </summary>
		/// <param name="builder">The buffer to which the representation must be appended. </param>
		/// <param name="position">The position where the expression is located.</param>
		/// <param name="operatorPrecedence">The operator precedence of the expression. </param>
		public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			// Writes the enum member name, so SpecialAnswer is shown, not NONRESPONSE.
			builder.Append(Enum.GetName(typeof(FieldStatus), this.Status));
		}


    #region Serializable members
    /// <summary>
    /// Writes the attribute(s) of this object.
    /// </summary>
    /// <param name="writer">The XmlWriter to write to</param>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(xmlStatus, Enum.GetName(typeof(FieldStatus), this.Status));
    }

    /// <summary>
    /// Reads the attribute(s) of this object given an XmlReader. 
    /// </summary> 
    /// <param name="reader">The XmlReader to read from</param>
    protected override void  ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // Enum.Parse is case sensitive and throws on a missing or unknown attribute. The value must
      // be a member name as written by WriteXmlAttributes.
      Status = (FieldStatus)Enum.Parse(typeof(FieldStatus), reader.GetAttribute(FieldStatusExpression.xmlStatus));
    }
    #endregion Serializable members
    
    #region factory creation

    /// <summary>
    /// Initializes a new expression.
    /// </summary>
    protected override Expression Create()
    {
      return new FieldStatusExpression();
    }
    #endregion factory creation

		#region Internal members
		internal override void CopyTo(Expression target)
		{
			base.CopyTo (target);
			FieldStatusExpression fseTarget = target as FieldStatusExpression;
			if (fseTarget != null)
			{
				fseTarget.Status = Status;
			}
		}
		#endregion Internal members
	}
}
