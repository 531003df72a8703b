/*
 * Models an array constant that keeps its element values as raw strings, along with the element
 * kind (number, string or boolean). FoundType builds its array type lazily on first access. The
 * element kind chooses the member type, and numbers become Real if any value contains a dot. The
 * index type is an integer ranged from 1 to the value count. The values round-trip through XML as
 * one semicolon-joined attribute. Validation checks each value against the member type unless the
 * elements are strings.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using System.Linq;

#region NameSpace

namespace PritaNor.Blaise.Meta.Model
{
	#region ArrayConstExpression

	/// <summary>
	/// Represents an array constant expression
	/// </summary>
	/// <remarks> 
    ///      -+--ArrayConstExpression
	/// </remarks>
	internal class ArrayConstExpression : ConstantBaseExpression, IArrayConstExpression
	{
		//Schema information
		private ConstantTypeStructure _elementStructure;

		private const string xmlElementStructure = "ElementStructure";
		private const string xmlValues = "Values";

		private List<string> _values;
		private BlaiseType _type;

		internal ArrayConstExpression()
		{
			// New instances start with string elements and an empty value list, so no type can be
			// built until values are added.
			_elementStructure = ConstantTypeStructure.String;
			_values = new List<string>();
		}

		/// <summary>
		/// Defines the type of the array elements.
		/// </summary>
		public ConstantTypeStructure ElementStructure
		{
			get { return _elementStructure; }
			set { _elementStructure = value; }
		}

		/// <summary>
		/// Returns a list with values of the array.
		/// </summary>
		public List<string> Values
		{
			get { return _values; }
		}

		/// <summary>
		/// Returns the ExpressionStructure of Statement.
		/// </summary>
		public override ExpressionStructure ExpressionStructure
		{
			get { return ExpressionStructure.Array; }
		}

		private void CreateType()
		{
			BlaiseType memberType = null;

			if (Values.Count > 0)
			{
				switch (ElementStructure)
				{
					case ConstantTypeStructure.Number:
						// Example: values "1" and "2.5" give a Real member type, while "1" and "2"
						// give an Integer member type.
						if (_values.Any(t => t.Contains("."))) // find out whether this is a Real
							memberType = MetaFactory.CreateRealType() as NumberType;
						else // or an Integer
							memberType = MetaFactory.CreateIntegerType() as NumberType;
						break;
					case ConstantTypeStructure.String:
						memberType = MetaFactory.CreateStringType() as StringType;
						break;
					case ConstantTypeStructure.Boolean:
						memberType = MetaFactory.CreateBlaiseType(TypeStructure.Boolean) as BooleanType;
						break;
				}
				// memberType stays null when ElementStructure is none of the three handled kinds.
				// _type then stays null, and FoundType tries again on the next call.
				if (memberType != null)
				{
					NumberType indexType = MetaFactory.CreateIntegerType() as NumberType;
					INumberRange range = indexType.Ranges.Add();
					// Example: with three values, the index type gets the single range 1..3.
					range.MinValue.Value = 1M;
					range.MaxValue.Value = Values.Count;
					_type = new ArrayType() { MemberType = memberType, IndexType = indexType };
				}
			}
		}

		internal override IBlaiseType FoundType
		{
			get
			{
				// Once built, _type is not rebuilt, so later changes to Values or ElementStructure
				// do not reach it.
				if (_type == null)
				{
					CreateType();
				}
				return _type;
			}
		}

    internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
    {
      return FoundType;
    }

    internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
		{
			// Example: values "1", "2" and "3" render as [1,2,3], with no spaces. Position,
			// precedence and format do not affect the output.
			builder.Append('[');
			for (int n = 0; n < Values.Count; n++)
			{
				if (n > 0)
				{
					builder.Append(',');
				}
				builder.Append(Values[n]);
			}
			builder.Append(']');
		}

		///<inheritdoc/>
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(xmlElementStructure, Enum.GetName(typeof(ConstantTypeStructure), ElementStructure));
			// ReadXmlAttributes splits this attribute on ';' to rebuild the list, so an empty list
			// is written as an empty string.
			writer.WriteAttributeString(xmlValues, string.Join(";", Values));
		}

		///<inheritdoc/>
		protected internal override void WriteTypeInformation(XmlWriter writer, IDocumentSettings settings)
		{
			writer.WriteAttributeString(XmlTypeStructureName, Enum.GetName(typeof(TypeStructure), TypeStructure.Array));
		}

		///<inheritdoc/>
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			ElementStructure = XmlMetaConvert.ToConstantTypeStructure(XmlMetaConvert.GetAttribute(reader, xmlElementStructure));
			string values = reader.GetAttribute(xmlValues);
			// A missing or empty attribute keeps the current list, which is empty on a new
			// instance.
			if (!string.IsNullOrEmpty(values))
			{
				string[] strings = values.Split(';');
				 _values = new List<string>(strings);
			}
		}

		protected internal override bool EndValidate()
		{
			// String elements are never range-checked. For other kinds, TypeInContext(null)
			// returns FoundType and triggers type creation. Each value rejected by the member type
			// adds its own "Constant out of range" error, so two bad values give two errors.
			if (ElementStructure != ConstantTypeStructure.String)
			{
				ArrayType tp = TypeInContext(null) as ArrayType;
				if (tp != null)
				{
					PritaNor.Blaise.Meta.ValueTypes.IConvertibleValueType mt = tp.MemberType as PritaNor.Blaise.Meta.ValueTypes.IConvertibleValueType;
					foreach (string val in Values)
					{
						if (!mt.IsValid(val))
						{
							ValidationError error = new ValidationError("Constant out of range.", "msgConstantOutOfRange", val);
							ValidationErrors.Add(error);
						}
					}
				}
			}
			return base.EndValidate();
		}
	}

	#endregion

}
#endregion
