namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;

    using PritaNor.Blaise.Data.Shared;

    /// <summary>
    /// The key assignment.
    /// </summary>
    internal class KeyAssignment : IKeyAssignment
    {
        /// <summary>
        /// Gets or sets the name of the key.
        /// </summary>
        /// <value>
        /// The name of the key.
        /// </value>
        public string KeyName { get; set; }

        /// <summary>
        /// Gets or sets the start value fields.
        /// </summary>
        /// <value>
        /// The start value fields.
        /// </value>
        public IEnumerable<IFieldData> StartValueFields { get; set; }
    }
}
