namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;

    using Blaise.Data.Shared;
    
    /// <summary>
    /// The lookup information.
    /// </summary>
    internal class LookupInformation : ILookupInformation
    {
        /// <summary>
        /// Gets or sets the key assignments.
        /// </summary>
        /// <value>
        /// The key assignments.
        /// </value>
        public IEnumerable<IKeyAssignment> KeyAssignments { get; set; }

        /// <summary>
        /// Gets or sets the name of the return field.
        /// </summary>
        /// <value>
        /// The name of the return field.
        /// </value>
        public string ReturnField { get; set; }

        /// <summary>
        /// Gets or sets the name of the used datamodel file.
        /// </summary>
        /// <value>
        /// The name of the used datamodel file.
        /// </value>
        public string UsedDatamodelFileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the external data file.
        /// </summary>
        /// <value>
        /// The name of the external data file.
        /// </value>
        public string ExternalDataFileName { get; set; }

        /// <summary>
        /// Gets or sets the field filter.
        /// </summary>
        /// <value>
        /// The field filter.
        /// </value>
        public IEnumerable<string> FieldFilter { get; set; }
    }
}
