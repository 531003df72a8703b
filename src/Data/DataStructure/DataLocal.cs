/*
 * Holds one rule-local value, created at construction from the unfolded type and reused for the
 * object's whole life. Reads go through IDataValueOwner. Writes go through the range-guarded
 * Assign, which the ISupportAssign path also uses after taking the source object's value. XML
 * output writes the base parts first and then the value element, and reading follows the same
 * order. Nothing is written while the value is empty.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;

using Types = PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Statements;


namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// A local variable of the rules that holds one value, with no route status or failed checks,
    /// and is written only when answered.
    /// </summary>
    internal class DataLocal : Local, IDataValueOwner, ISupportAssign, ISupportEquals
    {
        private IDataValue _value;

        internal DataLocal(ILocalDefinition definition, IBaseType unfoldedType) : base(definition)
        {
            // Only value types are accepted, so a type that is not an IValueType makes the
            // constructor throw ArgumentException.
            IValueType valueType = unfoldedType as IValueType;

            if (valueType == null)
                throw new ArgumentException("Datafield should have a value type");

            // The field is set only here, so Value, GetValue, Clear and InitCheck all work on this
            // same instance.
            _value = DataFactory.CreateDataValue(valueType);
        }
                
        public IDataValue Value
        {
            get { return _value; }
        }

        #region ISupportValue Members
        IDataValue IDataValueOwner.GetValue(ICheckSettings settings)
        {
            return _value;
        }

        /// <summary>
        /// An out-of-range value reports failure instead of throwing; other exceptions still
        /// propagate.
        /// </summary>
        bool IDataValueOwner.Assign(ICoreDataValue value)
        {
            try
            {
                _value.Assign(value);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }
        #endregion

        public void Clear()
        {
            // This only marks the answer status as Empty, while InitCheck calls the value's own
            // Clear.
            _value.AnswerStatus = AnswerStatus.Empty;
        }

        #region ISupportAssign Members
        /// <summary>
        /// Keep usage is ignored, since locals have no route status to keep.
        /// </summary>
        bool ISupportAssign.Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            IDataValueOwner sourceValue = source as IDataValueOwner;
            // If the source does not own a value, this returns false without touching this local.
            // Otherwise the result is that of the range-guarded Assign above.
            return sourceValue != null && ((IDataValueOwner)this).Assign(sourceValue.GetValue(settings));
        }
        #endregion

        public DataType GetDataType()
        {
            return _value.DataType;
        }

        #region ISupportEquals Members
        bool ISupportEquals.Equals(IDataObject source, ICheckSettings settings)
        {
            IDataValueOwner sourceValue = source as IDataValueOwner;
            // Only the values are compared. A source that owns no value is never equal to this
            // local.
            return sourceValue != null && Value.Equals(sourceValue.GetValue(settings));
        }
        #endregion

        #region IXmlSerializable Members

        protected internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

        }

        protected internal override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // The value element comes after the base elements, and ReadXmlElements reads it in
            // that same order, so the two must stay in step.
            DataConvert.WriteXml(writer, _value, false, true);
        }

        protected internal override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            DataConvert.ReadXml(reader, _value, true);

        }

        public  override void WriteXml(XmlWriter writer)
        {
            // An unanswered local writes nothing at all, not even its enclosing element.
            if(_value.AnswerStatus != AnswerStatus.Empty)
                base.WriteXml(writer);
        }

        #endregion

        /// <summary>
        /// Each check run starts with an empty value.
        /// </summary>
        protected internal override  void InitCheck()
        {
            _value.Clear();
        }


    }
}
