/*
 * Provides the base for parameter values that serialize to XML and can carry an array index.
 * CanBeParameterValue and Create decide support from a type's structure. Arrays recurse to their
 * member type, block, table, classification and set types are rejected, and every other structure
 * becomes a DataParameterValue. Each value is written as a ParameterValue element with its index
 * in an Index attribute, which ParameterValueAhead reads and WriteIndex writes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure.DataBlockItems
{
	/// <summary>
	/// Summary description for ParameterValue.
	/// </summary>
	internal abstract class ParameterValue : IXmlSerializable
	{
		internal const string xmlElementName = "ParameterValue";
		private const string xmlIndexName = "Index";

		/// <summary>
		/// Null for values that are not array members; ArrayParameterValue.CreateItem sets it for
		/// each member.
		/// </summary>
		private int? _index;

		#region ParameterValue Members

		public abstract bool HasValueChanged(IExpression actualValue, ICheckSettings settings);
		public abstract void Assign(IExpression actualValue, ICheckSettings settings);
		public abstract void CopyTo(IExpression target, KeepUsage keepUsage);
		public abstract void ReadXml(XmlReader reader);
		public abstract void WriteXml(XmlWriter writer);

		internal int? Index
		{
			get { return _index; }
			set { _index = value; }
		}

		#endregion

		internal static bool CanBeParameterValue(IBaseType type)
		{
			if (type != null)
			{
				switch (type.TypeStructure)
				{
					case TypeStructure.Array:
						IArrayType arrayType = type as IArrayType;
						// Nested arrays recurse down to the innermost member type, so an array of
						// sets is rejected.
						return ParameterValue.CanBeParameterValue(arrayType.MetaEntity.GetType(arrayType.MemberType));

					case TypeStructure.BlockName:
					case TypeStructure.Table:
					case TypeStructure.Classification:
					case TypeStructure.Set:
						return false;
				}
				return true;
			}
			return false;
		}

		internal static ParameterValue Create(IBaseType type)
		{
			if (type != null)
			{
				switch (type.TypeStructure)
				{
					case TypeStructure.Array:
						IArrayType arrayType = type as IArrayType;
						// Support is checked before construction, so an unsupported member type
						// gives null instead of an array value.
						if (ParameterValue.CanBeParameterValue(arrayType.MetaEntity.GetType(arrayType.MemberType)))
						{
							return new ArrayParameterValue(arrayType);
						}
						return null;
					case TypeStructure.BlockName:
					case TypeStructure.Table:
					case TypeStructure.Classification:
					case TypeStructure.Set:
						return null;
				}
				// The DataType is looked up by enum name, so every remaining TypeStructure name
				// must also exist in DataType, or Enum.Parse throws.
				return new DataParameterValue((DataType)Enum.Parse(typeof(DataType), Enum.GetName(typeof(TypeStructure), type.TypeStructure)));
			}
			return null;
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		internal static bool ParameterValueAhead(XmlReader reader, out int index)
		{
			index = -1;
			if (reader.IsStartElement(ParameterValue.xmlElementName))
			{
				// A missing Index attribute gives null here, and XmlConvert.ToInt32 then throws.
				index = XmlConvert.ToInt32(reader.GetAttribute(ParameterValue.xmlIndexName));
				return true;
			}
			return false;
		}

		protected void WriteIndex(XmlWriter writer)
		{
			// Without an index, no attribute is written.
			if (Index != null)
			{
				writer.WriteAttributeString(ParameterValue.xmlIndexName, XmlConvert.ToString((int)Index));
			}
		}

		#endregion
	}
}
