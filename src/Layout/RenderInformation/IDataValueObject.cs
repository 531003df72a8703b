using System.Collections.Generic;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Provides Blaise data info about specific objects in a ServerResource .
    /// </summary>
    public interface IDataValueObject : IName, IDataObject
    {
        /// <summary>Provides access to the where to store/retrieve information from.</summary>
        ValueType ValueType { get; }

        /// <summary>The actual value for easier access.</summary>
        IDataValue DataValue { get; }

        /// <summary>Provides the value as text format while being aware of the datamodel dialect setting.</summary>
        string ValueAsText { get; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be 
        /// <c>Enumeration</c>. Otherwise it generates an exception.</summary>
        int EnumerationValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Integer</c> or <c>Boolean</c> (Integer type). Otherwise it generates an exception.</summary>
        int IntegerValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Datetime</c>. Otherwise it generates an exception.</summary>
        decimal DecimalValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Real</c>. Otherwise it generates an exception.</summary>
        decimal RealValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Set</c>. Otherwise it generates an exception.</summary>
        int[] SetValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>String</c>. Otherwise it generates an exception.</summary>
        string StringValue { get; set; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Datetime</c>. Otherwise it generates an exception.</summary>
        Date DateValue { get; }

        /// <summary>Provides access to the dataobject value.
        /// Getting or setting this property, <c>DataValue.DataType</c> must be
        /// <c>Datetime</c>. Otherwise it generates an exception.</summary>
        Time TimeValue { get; }

        /// <summary>Provides categories info. Returns empty list if none exist
        /// (which is normal for most fields).</summary>
        IEnumerable<BaseCategory> GetCategories();

        /// <summary>Provides info about a category based on its code. Returns <c>null</c> if the
        /// category can not be found.</summary>
        BaseCategory GetCategory(int code);
    }
}
