namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a field name.
    /// </summary>
    public interface IHasFieldName
    {
        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        string FieldName
        {
            // Implemented by field, category, field property and special answer references so
            // callers can read the field name without knowing the concrete kind.
            get;
            set;
        }
    }
}
