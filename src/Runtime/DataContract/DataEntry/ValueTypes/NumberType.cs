using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// NumberType is abstract and holds the limits shared by integer and real fields; serialization
    /// only ever produces IntegerType or RealType.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public abstract class NumberType : ValueType
    {
        /// <summary>
        /// Maximum length of the field representation as it appears in a character based user interface.<br />
        /// If no maximum length is specified, this property will be 'null'.
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }

        /// <summary>
        /// The set of ranges that allow the field to be answered.<br />
        /// If the question can be answered with any possible value, this property will be 'null'.
        /// </summary>
        [DataMember]
        public IEnumerable<NumberRange> Ranges { get; set; }
    }
}
