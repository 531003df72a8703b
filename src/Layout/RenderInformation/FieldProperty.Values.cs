using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// The typed views on the value of a field property. Each view casts the data value to the interface of
    /// its data type, so reading or writing a view of another data type throws InvalidCastException.
    /// </summary>
    public partial class FieldProperty
    {
        #region Values

        /// <summary>
        /// Gets the value as text: the answer in the untyped notation of
        /// <see cref="PritaNor.Blaise.Data.DataValues.Convert.ToUntypedString"/> but with a string
        /// unquoted, the name of a special answer, or the empty string when unanswered.
        /// </summary>
        public string ValueAsText
        {
            get
            {
                return (this.DataType == DataType.String && this.AnswerStatus == AnswerStatus.Response) ? this.StringValue : PritaNor.Blaise.Data.DataValues.Convert.ToUntypedString(this.DataValue);
            }
        }

        /// <summary>
        /// Gets or sets the value of an integer or real property.
        /// </summary>
        public decimal DecimalValue
        {
            get { return ((IDataValue<decimal>)this.DataValue).Value; }
            set { ((IDataValue<decimal>)this.DataValue).Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of a real property.
        /// </summary>
        public decimal RealValue
        {
            get { return ((IRealValue)this.DataValue).Value; }
            set { ((IRealValue)this.DataValue).Value = value; }
        }

        /// <summary>
        /// Gets or sets the code of an enumeration property.
        /// </summary>
        public int EnumerationValue
        {
            get { return ((IEnumerationValue)this.DataValue).Value; }
            set { ((IEnumerationValue)this.DataValue).Value = value; }
        }

        /// <summary>
        /// Gets or sets the codes of a set property.
        /// </summary>
        public int[] SetValue
        {
            get { return ((ISetValue)this.DataValue).Value; }
            set { ((ISetValue)this.DataValue).Value = value; }
        }

        /// <summary>
        /// Gets or sets the text of a string property.
        /// </summary>
        public string StringValue
        {
            get { return ((IStringValue)this.DataValue).Value; }
            set { ((IStringValue)this.DataValue).Value = value; }
        }

        /// <summary>
        /// Gets the value of a date property.
        /// </summary>
        public Date DateValue
        {
            get { return new Date(((IDateValue)this.DataValue).Value); }
        }

        /// <summary>
        /// Gets the value of a time property.
        /// </summary>
        public Time TimeValue
        {
            get { return new Time(((ITimeValue)this.DataValue).Value); }
        }

        #endregion
    }
}
