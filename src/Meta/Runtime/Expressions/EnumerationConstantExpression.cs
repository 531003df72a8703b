/*
 * An enumeration constant held as its integer category code. The code is looked up by category
 * name in the enumeration type, is written to XML as an integer and is printed as a number.
 */
using System;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Model;

using RuntimeTypeName = PritaNor.Blaise.Meta.Runtime.Types.TypeName;
using IObjectScope = PritaNor.Blaise.Meta.Runtime.IObjectScope;
using Structure = PritaNor.Blaise.Meta.Model.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	public class EnumerationConstantExpression : UserTypeConstantExpression<int>, IEnumerationConstantExpression
	{
		public EnumerationConstantExpression()
		{ }
		public EnumerationConstantExpression(int value)
			: base(value)
		{ }

		#region Base members
		public override Types.TypeStructure TypeStructure
		{
			get { return Types.TypeStructure.Enumeration; }
		}
		#endregion

		#region Internal members
		internal static int ExtractEnumValue(Model.IAtomicNameExpression oldNameExpression)
		{
			// The type is unfolded to an enumeration type, and the constant's name gives the
			// category's position. The code of that category is returned, not its position: a
			// category found at position 0 with code 5 gives 5.
			IEnumerationType  enumType = TypeUtils.Unfold(oldNameExpression.BlaiseType) as IEnumerationType;
			int index = enumType.Categories.IndexOf(oldNameExpression.Name);
			return enumType.Categories[index].Code;
		}
		internal void Init(Model.IAtomicNameExpression oldNameExpression)
		{
			Value = ExtractEnumValue(oldNameExpression);
			// The type name is set only when the type is a named type; an enumeration written
			// in place has no name to convert.
			if (oldNameExpression.BlaiseType.TypeStructure == Structure.Name)
			{
				(this as ISetTypeName).SetTypeName(RuntimeTypeName.Convert(oldNameExpression.BlaiseType as INameType));
			}
		}
		internal override int ToValue(string value)
		{
			// The code is read from XML with XmlConvert, which uses a culture-independent integer
			// format.
			return XmlConvert.ToInt32(value);
		}
		internal override string ToXml(int value)
		{
			return XmlConvert.ToString(value);
		}
		public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			// Prints the numeric code, not the category name.
			builder.Append(Value);
		}

		#endregion

		#region Protected methods
		protected override Expression Create()
		{
			return new EnumerationConstantExpression();
		}
		#endregion
	}
}
