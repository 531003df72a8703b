namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A readonly collection of categories that represent the values
    /// that a data field for a classification or enumeration 
    /// type can assume.
    /// </summary>
    public class FieldPropertyCategoryCollection : BaseCategoryCollection<FieldPropertyCategory>
    {
        /// <summary>
        /// Categories come from the field property's value type, and only enumeration or set types
        /// yield any.
        /// </summary>
        internal FieldPropertyCategoryCollection(FieldProperty fieldProperty)
            : base(fieldProperty)
        {
        }

        protected override FieldPropertyCategory CreateItem(int code, string name)
        {
            // The owner is the field property, which the FieldPropertyCategory constructor needs
            // to look up its definition's role texts.
            return new FieldPropertyCategory(code, GetDataValueObject() as FieldProperty, name);
        }
    }
}
