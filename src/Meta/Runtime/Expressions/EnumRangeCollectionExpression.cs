/*
 * A set-of-enumeration expression that holds code ranges and a type name. It finds the enumeration
 * type from the set type when the ranges are first read and prints itself as a bracketed list of
 * category names or codes. It is built from model set elements and saves and loads its base data,
 * ranges and type name to XML in one order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using CmExpressionStructure = PritaNor.Blaise.Meta.Model.ExpressionStructure;
using CmISetExpression = PritaNor.Blaise.Meta.Model.ISetExpression;
using CmIExpression = PritaNor.Blaise.Meta.Model.IExpression;
using CmIRangeExpression = PritaNor.Blaise.Meta.Model.IRangeExpression;

using ICategoryCollection = PritaNor.Blaise.Meta.Runtime.Types.ICategoryCollection;
using IEnumType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
using IRangeCollection = PritaNor.Blaise.Meta.Runtime.Types.IRangeCollection;
using RangeKind = PritaNor.Blaise.Meta.Runtime.Types.RangeKind;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	class EnumRangeCollectionExpression : RangeCollectionExpression, IEnumRangeCollectionExpression, ISetTypeName
	{
		EnumRangeCollection _ranges;
		Types.BaseTypeName _typeName;
		#region Constructors
		internal EnumRangeCollectionExpression()
		{
			_ranges = new EnumRangeCollection();
		}
		#endregion
		#region Public properties
		public IEnumRangeCollection Ranges
		{
			get
			{
				// The lookup runs only while no enumeration type is known and the type name is a
				// set type. Any exception is swallowed, so the ranges are still returned and the
				// lookup is tried again on the next access.
				if ((_ranges.EnumType == null) && (MetaEntity != null) && (TypeName != null)
							&& (TypeName.TypeStructure == Types.TypeStructure.Set))
				{
					try
					{
						Types.ISetType setType = MetaEntity.GetType(TypeName) as Types.ISetType;
						if ((setType != null) && (setType.MemberType != null))
						{
							_ranges.EnumType = MetaEntity.GetType(setType.MemberType) as Types.IEnumerationType;
						}
					}
					catch
					{ }
				}
				return _ranges;
			}
		}
		public override Types.IBaseTypeName TypeName
		{
			get
			{
				return _typeName;
			}
		}
		void ISetTypeName.SetTypeName(Types.IBaseTypeName value)
		{
			// A value that is not a BaseTypeName is stored as null.
			_typeName = value as Types.BaseTypeName;
		}
		#endregion
		#region Base properties
		public override RangeCollectionKind Kind
		{
			get { return RangeCollectionKind.Enumeration; }
		}
		#endregion
		public override IRangeCollection GetRangeCollection()
		{
			return Ranges;
		}
		#region Protected class methods
		/// <summary>
		/// Gives the name of the category with this code, or the code's digits when there are no
		/// categories or no match; code 3 with no category gives "3".
		/// </summary>
		internal string GetCodeName(int code, ICategoryCollection categories)
		{
			if (categories != null)
			{
				int index = categories.IndexOf(code);
				if (index > -1)
				{
					return categories[index].Name;
				}
			}
			return code.ToString();
		}
		#endregion

		#region Base methods
		public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			builder.Append('[');
			IEnumType enumType = (Ranges as EnumRangeCollection).EnumType;
			ICategoryCollection categories = null;
			if (enumType != null)
			{
				categories = enumType.Categories;
			}
			// For a simple range with code 1 and a min-max range from 2 to 4, without an
			// enumeration type, the text is "[1, 2..4]".
			for (int rangeNumber = 0; rangeNumber < Ranges.Count; rangeNumber++)
			{
				IEnumRange range = Ranges[rangeNumber];
				if (rangeNumber > 0)
				{
					builder.Append(", ");
				}
				switch (range.Kind)
				{
					case RangeKind.Simple:
						builder.Append(GetCodeName((range as ISimpleEnumRange).Value, categories));
						break;
					case RangeKind.MinMaxRange:
						builder.Append(GetCodeName((range as IMinMaxEnumRange).MinValue, categories));
						builder.Append("..");
						builder.Append(GetCodeName((range as IMinMaxEnumRange).MaxValue, categories));
						break;
				}
			}
			builder.Append(']');
		}
		#endregion
		#region Internal methods
		internal void Init(CmISetExpression oldSet)
		{
			foreach (CmIExpression element in oldSet.Elements)
			{
				// Each model element becomes one range; MetaEntity and ObjectScope are passed on,
				// so they need to be set before Init.
				_ranges.Add(ConvertRange(element, this.MetaEntity, this.ObjectScope));
			}
		}
		#endregion
		#region Convert methods
		internal static EnumRange ConvertRange(CmIExpression oldRange,
												BasePreparedMetaEntity metaEntity, IObjectScope scope)
		{
			// A simple element gives a single code and a range element gives a min and max code;
			// any other structure throws ArgumentException.
			switch (oldRange.ExpressionStructure)
			{
				case CmExpressionStructure.Simple:
					return new SimpleEnumRange()
											{
												Value = EnumRange.ExtractEnumValue(oldRange, metaEntity, scope)
											};
				case CmExpressionStructure.Range:
					CmIRangeExpression rangeExpression = oldRange as CmIRangeExpression;
					return new MinMaxEnumRange()
										{
											MinValue = EnumRange.ExtractEnumValue(rangeExpression.MinValue, metaEntity, scope),
											MaxValue = EnumRange.ExtractEnumValue(rangeExpression.MaxValue, metaEntity, scope)
										};
				default:
					throw new ArgumentException("Unexpected set element " + oldRange.ToString());
			}
		}
		#endregion
		#region Load/Save methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The write order here must match the read order in ReadXmlElements: base data, then
			// ranges, then type name.
			base.WriteXmlElements(writer);
			_ranges.WriteXml(writer);
			_typeName.WriteXml(writer);
		}
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_ranges.ReadXml(reader);
			_typeName = Types.BaseTypeName.ReadTypeName(reader);
		}
		#endregion
		#region Protected methods
		protected override Expression Create()
		{
			return new EnumRangeCollectionExpression();
		}
		internal override void CopyTo(Expression target)
		{
			EnumRangeCollectionExpression target2 = target as EnumRangeCollectionExpression;
			if (target2 != null)
			{
				// Ranges are copied as clones into the target, while the target gets the same type
				// name object.
				_ranges.CopyTo(target2.Ranges as EnumRangeCollection);
				(target2 as ISetTypeName).SetTypeName(TypeName);
			}
		}
		#endregion
	}
}
