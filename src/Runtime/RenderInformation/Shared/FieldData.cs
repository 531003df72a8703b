namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Shared;

    /// <summary>
    /// Field data.
    /// </summary>
    internal class FieldData : IFieldData
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public IDataValue Value { get; set; }
    }
}
