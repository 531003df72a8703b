namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a field property.
    /// </summary>
    public interface IHasFieldPropertyName
    {
        /// <summary>
        /// Gets or sets the name of the field property.
        /// </summary>
        /// <value>The name of the field property.</value>
        string FieldPropertyName
        {
            // Implemented by FieldPropertyReference and FieldPropertyCategoryReference so either
            // can be handled uniformly.
            get;
            set;
        }
    }
}
