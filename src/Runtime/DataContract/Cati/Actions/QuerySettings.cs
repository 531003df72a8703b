namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Query options shared by the select actions. Values left unset deserialize to null or false,
    /// and the documented defaults below rest on that.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
        public class QuerySettings
    {
        /// <summary>
        /// Defines the data that will be selected by the queries.
        /// </summary>
        [DataMember]
        public string TableName { get; set; }

        /// <summary>
        /// Column names, derivable from <see cref="IHasGetValue.GetValue(System.Guid, string, string)"/>
        /// If serialised as null, selects all columns.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IEnumerable<string> Columns { get; set; }

        /// <summary>
        /// Optional.
        /// Column name (derivable from <see cref="IHasGetValue.GetValue(System.Guid, string, string)"/>) by which to order the rows retrieved.  
        /// </summary>
        [DataMember]
        public string OrderBy { get; set; }

        /// <summary>
        /// Optional.
        /// Determines the direction of the treatment of the column specified by the property
        /// For use with the <see cref="OrderBy"/> property only.
        /// </summary>
        [DataMember]
        public bool OrderByDescending { get; set; }
 
        /// <summary>
        /// Defines the page number (n, in the case of records from (n - 1) * {<see cref="PageSize"/>} to (n * {<see cref="PageSize"/>})).
        /// 
        /// If non-positive, behaves as if 1 was supplied (first page).
        /// If assigned, <see cref="PageSize"/> must also be assigned.
        /// If serialised as null, no pagination occurs (and <see cref="PageSize"/> is ignored).
        /// </summary>
        [DataMember]
        public int? PageNumber { get; set; }

        /// <summary>
        /// Defines the number of rows per page (<see cref="PageNumber"/>.
        /// All selected results will be returned if serialised as null.
        /// Ignored unless <see cref="PageNumber"/> is also assigned.
        /// </summary>
        [DataMember]
        public int? PageSize { get; set; }
        
        /// <summary>
        /// Filter condition in the form: column,operand,value.
        /// Actual comparison is determined by operand (should be exactly the SQL operator).
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IEnumerable<string> AndFilters { get; set; }

        /// <summary>
        /// Filter condition in the form: column,operand,value.
        /// Actual comparison is determined by operand (should be exactly the SQL operator).
        /// Filters can be "OR" or "AND".
        /// With no OR filters, data returned only matches AND filters.
        /// If any OR filters, data returned matches either AND filters or matches OR filters.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IEnumerable<string> OrFilters { get; set; }
    }
}
