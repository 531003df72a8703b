/*
 * Base for ranges of enumeration codes used in set expressions. Instances are made by kind: from
 * XML the kind comes from an attribute of a range element, and the model conversion reads the
 * codes out of enumeration constants.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using RangeKind = PritaNor.Blaise.Meta.Runtime.Types.RangeKind;
using Structure = PritaNor.Blaise.Meta.Model.TypeStructure;
using RangeStructure = PritaNor.Blaise.Meta.Model.ExpressionStructure;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	abstract class EnumRange : Range<int>, IEnumRange
	{
		private PreparedMetaEntity _metaEntity;

		#region Internal methods
		/// <summary>
		/// Subclasses append their codes for the given enumeration type; EnumRangeCollection.ToSet
		/// calls this for each range.
		/// </summary>
		internal abstract void AddElements(List<int> result, IEnumerationType enumType);
		#endregion

		#region Public properties
		public virtual PreparedMetaEntity MetaEntity
		{
			get { return _metaEntity; }
			internal set { _metaEntity = value; }
		}
		#endregion

		#region Internal properties
		/// <summary>
		/// Null when MetaEntity is not a PreparedDatamodel.
		/// </summary>
		internal PreparedDatamodel Datamodel { get { return MetaEntity as PreparedDatamodel; } }
		IBasePreparedMetaEntity IMetaEntityItem.MetaEntity { get { return MetaEntity; } }
		#endregion

		#region Internal class methods
		/// <summary>
		/// Only Simple and MinMaxRange exist here; any other kind throws ArgumentException.
		/// </summary>
		internal static EnumRange Create(RangeKind kind)
		{
			switch (kind)
			{
				case RangeKind.Simple:
					return new SimpleEnumRange();
				case RangeKind.MinMaxRange:
					return new MinMaxEnumRange();
				default:
					throw new ArgumentException("Unexpected enum RangeKind");
			}
		}
		#endregion

		#region Internal GetRange methods
		internal static EnumRange EnumRangeAhead(XmlReader reader)
		{
			// Returns null when the reader is not at a range element, so the caller can see that
			// no range follows.
			if (reader.IsStartElement(xmlRange))
			{
				return EnumRange.Create(
					(RangeKind)Enum.Parse(typeof(RangeKind), reader.GetAttribute(xmlKind)));
			}
			return null;
		}
		#endregion
		#region Internal convert methods
		internal static int ExtractEnumValue(Model.IExpression oldValue, BasePreparedMetaEntity metaEntity, IObjectScope scope)
		{
			// Converts the model expression in full and requires the result's defined expression
			// to be an enumeration constant; its code is returned.
			EnumerationConstantExpression enumConstant =
				Expression.Convert(oldValue, metaEntity, scope).DefinedExpression as EnumerationConstantExpression;
			if (enumConstant == null)
			{
				throw new ArgumentException("A enumconstant is expected ");
			}
			else
			{
				return enumConstant.Value;
			}
		}

		#endregion

		#region Base methods
		internal override BaseRange Create()
		{
			// A new empty range of the same kind as this one.
			return Create(this.Kind);
		}
		#endregion
	}
}
