/*
 * Builds the runtime data objects of a record (records, values, fields, locals and parameters)
 * from datamodel metadata. Each overload chain narrows to one method that switches on the type's
 * structure and constructs the matching concrete class. Value creation defaults to checking the
 * value and to no special-answer collection. When no type is passed, field and local creation look
 * it up by type name through the definition's meta entity. A missing type yields null, while a
 * structure the switch does not list raises ArgumentException.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure {
	public static class DataFactory {
		/// <summary>
		/// Without the flag, the caller always gets the hierarchical record.
		/// </summary>
		public static IDataRecord GetDataRecord(IPreparedDatamodel datamodel) {
			return GetDataRecord(datamodel, false);
		}

		/// <summary>
		/// Only an explicit true gives a FlatDataRecord. Otherwise the record is hierarchical and
		/// uses AllowEditFirstMode.
		/// </summary>
		public static IDataRecord GetDataRecord(IPreparedDatamodel datamodel, bool mustBeFlat) {
			if (mustBeFlat)
				return new FlatDataRecord(datamodel);
			return new HierarchicalDataRecord(datamodel, DataEntryBehaviour.AllowEditFirstMode);
		}

		public static IDataValue CreateDataValue(IValueType valueType) {
			return CreateDataValue(valueType, true);
		}

		/// <summary>
		/// Builds a value from the bare DataType enum using parameterless constructors, so no value
		/// type is attached. Any DataType outside these eight cases throws ArgumentException.
		/// </summary>
		internal static NotifyOutOfRangeDataValue CreateNotifyChangeDataValue(Meta.ValueTypes.DataType typeStructure) {
			switch (typeStructure) {
				case Meta.ValueTypes.DataType.Date:
					return new DateValue();
				case Meta.ValueTypes.DataType.Time:
					return new TimeValue();
				case Meta.ValueTypes.DataType.Integer:
					return new IntegerValue();
				case Meta.ValueTypes.DataType.Enumeration:
					return new EnumerationValue();
				case Meta.ValueTypes.DataType.Set:
					return new SetValue();
				case Meta.ValueTypes.DataType.Classification:
					return new ClassificationValue();
				case Meta.ValueTypes.DataType.String:
					return new StringValue();
				case Meta.ValueTypes.DataType.Real:
					return new RealValue();
				default:
					throw new ArgumentException("Invalid typeStructure");
			}
		}

		public static IDataValue CreateDataValue(Meta.ValueTypes.DataType typeStructure) {
			return CreateNotifyChangeDataValue(typeStructure);
		}

		internal static NotifyOutOfRangeDataValue CreateNotifyChangeDataValue(IValueType valueType) {
			return CreateNotifyChangeDataValue(valueType, true);
		}

		internal static NotifyOutOfRangeDataValue CreateNotifyChangeDataValue(IValueType valueType, ISpecialAnswerCollection allowedSpecialAnswers) {
			return CreateNotifyChangeDataValue(valueType, true, allowedSpecialAnswers);
		}

		internal static NotifyOutOfRangeDataValue CreateNotifyChangeDataValue(IValueType valueType, bool checkValue) {
			return CreateNotifyChangeDataValue(valueType, checkValue, null);
		}

		/// <summary>
		/// Every IValueType-based overload ends here. The value type is cast with "as" to the
		/// interface that matches its TypeStructure, so the cast and the case must agree. A null
		/// valueType throws ArgumentException rather than ArgumentNullException. Structures such as
		/// BlockName and Array reach the default case and throw. allowedSpecialAnswers may be null,
		/// which is what the two- and three-argument overloads pass.
		/// </summary>
		internal static NotifyOutOfRangeDataValue CreateNotifyChangeDataValue(IValueType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers) {
			if (valueType == null) 
				throw new ArgumentException("Invalid type");
			switch (valueType.TypeStructure) {
				case TypeStructure.Date:
					return new DateValue(valueType as IDateType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Time:
					return new TimeValue(valueType as ITimeType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Real:
					return new RealValue(valueType as IRealType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Enumeration:
					return new EnumerationValue(valueType as IEnumerationType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Integer:
					return new IntegerValue(valueType as IIntegerType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Set:
					return new SetValue(valueType as ISetType, checkValue, allowedSpecialAnswers);
				case TypeStructure.Classification:
					return new ClassificationValue(valueType as IClassificationType, checkValue, allowedSpecialAnswers);
				case TypeStructure.String:
					return new StringValue(valueType as IStringType, checkValue, allowedSpecialAnswers);
				default:
					throw new ArgumentException("Invalid type");
			}
		}

		public static IDataValue CreateDataValue(IValueType valueType, bool checkValue) {
			return CreateNotifyChangeDataValue(valueType, checkValue);
		}

		internal static Field CreateField(string parentName, IFieldDefinition definition) {
			if (definition == null)
				return null;
			// A null definition returns null instead of throwing. The type is resolved by name
			// through the definition's meta entity, and if that lookup gives null the next
			// overload also returns null.
			return CreateField(parentName, definition, definition.MetaEntity.GetType(definition.TypeName));
		}

		internal static Field CreateField(string parentName, IFieldDefinition definition, IBaseType type) {
			// The definition's own name becomes the field's atomic name.
			return CreateField(parentName, definition, type, definition.Name);
		}
		
		/// <summary>
		/// The eight scalar structures all produce a DataField, a block type produces a BlockField
		/// and an array type produces an ArrayField. Any other structure throws. A null type
		/// returns null before the switch is reached.
		/// </summary>
		public static Field CreateField(string parentName, IFieldInformation definition, IBaseType type, string atomicName) {
			if (type == null)
				return null;
			switch (type.TypeStructure) {
				case TypeStructure.String:
				case TypeStructure.Real:
				case TypeStructure.Integer:
				case TypeStructure.Date:
				case TypeStructure.Time:
				case TypeStructure.Enumeration:
				case TypeStructure.Classification:
				case TypeStructure.Set:
					return new DataField(parentName, definition, type as IValueType, atomicName);
				case TypeStructure.BlockName:
					var blockType = type as IBlockType;
					return new BlockField(parentName, definition, blockType, atomicName);
				case TypeStructure.Array:
					return new ArrayField(parentName, definition, type as IArrayType, atomicName);
				default:
					throw new ArgumentException("Unallowed fieldtype");
			}
		}
		
		/// <summary>
		/// Unlike CreateField, a null definition throws ArgumentNullException here. A type that
		/// cannot be resolved still makes the next overload return null.
		/// </summary>
		internal static Local CreateLocal(ILocalDefinition definition) {
			if (definition != null) 
				return CreateLocal(definition, definition.MetaEntity.GetType(definition.TypeName));
			throw new ArgumentNullException("definition");
		}

		/// <summary>
		/// Locals have no block case, so a BlockName type falls to default and throws. Scalar
		/// locals receive the untyped IBaseType, while array locals get it cast to IArrayType.
		/// </summary>
		internal static Local CreateLocal(ILocalDefinition definition, IBaseType type) {
			if (type == null)
				return null;
			switch (type.TypeStructure) {
				case TypeStructure.String:
				case TypeStructure.Real:
				case TypeStructure.Integer:
				case TypeStructure.Date:
				case TypeStructure.Time:
				case TypeStructure.Enumeration:
				case TypeStructure.Classification:
				case TypeStructure.Set:
					return new DataLocal(definition, type);				
				case TypeStructure.Array:
					return new ArrayLocal(definition, type as IArrayType);
				default:
					throw new ArgumentException("Unallowed localtype");
			}
		}

		/// <summary>
		/// Parameters need no type dispatch and are built directly from their definition.
		/// </summary>
		internal static Parameter CreateParameter(IParameterDefinition definition) {
			if (definition != null) 
				return new Parameter(definition);
			throw new ArgumentNullException("definition");
		}
	}
}
