/*
 * Stores a single scalar parameter value, created from a data type, and keeps it in step with an
 * expression. GetCoreDataValue extracts a value from the expression, either from a value owner
 * using the settings or from a convertible container. HasValueChanged compares against that value,
 * and Assign copies it in or clears the stored value when none is found. CopyTo writes the stored
 * value into a non-dummy named data object and can mark it kept. XML holds the value only when it
 * is not empty.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure.DataBlockItems
{
	/// <summary>
	/// Summary description for DataParameterValue.
	/// </summary>
	internal class DataParameterValue: ParameterValue
	{
		private IDataValue _value;

		internal DataParameterValue(DataType dataType)
		{
			_value = ValueFactory.CreateValue(dataType);
		}

		private static ICoreDataValue GetCoreDataValue(IExpression value, ICheckSettings settings)
		{
			// Value owners are tried before convertible containers; a null expression, or one of
			// neither kind, gives null.
			if (value != null)
			{
				IDataValueOwner dataObject = value as IDataValueOwner;
				if (dataObject != null)
				{
					return dataObject.GetValue(settings);
				}

				IConvertToCoreDataValue dataContainer = value as IConvertToCoreDataValue;
				if (dataContainer != null)
				{
					return dataContainer.ToCoreDataValue();
				}
			}
			return null;
		}

		#region ParameterValue Members

		public override bool HasValueChanged(IExpression actualValue, ICheckSettings settings)
		{
			ICoreDataValue value = GetCoreDataValue(actualValue, settings);
			// An expression with no obtainable value always counts as changed.
			return value == null || !_value.Equals(value);
		}

		public override void Assign(IExpression actualValue, ICheckSettings settings)
		{
			ICoreDataValue value = GetCoreDataValue(actualValue, settings);
			if (value != null)
			{
				_value.Assign(value);
			}
			else
			{
				_value.Clear();
			}
		}

		public override void CopyTo(IExpression target, KeepUsage keepUsage)
		{
			// Only named data objects that are not dummies receive the value.
			if (target != null && target.ExpressionKind == ExpressionKind.NamedDataObject && (target as INamedDataObject).ObjectKind != NamedDataObjectKind.Dummy)
			{
				IDataValueOwner field = target as IDataValueOwner;
				if (field != null)
				{
					field.Assign(_value);
					if (keepUsage != KeepUsage.None)
					{
						ISupportKeep keepTarget = target as ISupportKeep;
						if (keepTarget != null)
						{
							// Keep is called with null for any keep usage other than None, so the
							// specific usage is not passed on.
							keepTarget.Keep(null);
						}
					}
				}
			}
		}

		#endregion

		#region IXmlSerializable Members

		public override void ReadXml(XmlReader reader)
		{
			// IsEmptyElement is captured before ReadStartElement moves the reader, so a
			// self-closing element skips ReadEndElement.
			bool isEmpty = reader.IsEmptyElement;
			if (reader.IsStartElement(ParameterValue.xmlElementName))
			{
				reader.ReadStartElement(ParameterValue.xmlElementName);
				DataConvert.ReadXml(reader, _value, true);
				if (!isEmpty)
				{
					reader.ReadEndElement();
				}
			}
			else
			{
				// A missing element means an empty value, which matches WriteXml writing nothing
				// for an empty value.
				_value.Clear();
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			if (_value.AnswerStatus != AnswerStatus.Empty)
			{
				writer.WriteStartElement(ParameterValue.xmlElementName);
				WriteIndex(writer);
				DataConvert.WriteXml(writer, _value, false, true);
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}
