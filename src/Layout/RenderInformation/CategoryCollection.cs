using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A readonly collection of categories that represent the values
    /// that a data field for a classification or enumeration 
    /// type can assume.
    /// </summary>
    public class CategoryCollection : BaseCategoryCollection<Category>
    {
        internal CategoryCollection(DataField field) : base(field)
        {
         }

        protected override Category CreateItem(int code, string name)
        {
            // Every category gets the collection's own field as owner, so Category.Field points
            // back to that field.
            return new Category(code, GetDataValueObject() as DataField, name);
        }
    }
}
