using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A category from a classification type, enumeration type or  member type of a set type.
    /// </summary>
    public class Category : BaseCategory
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="Category"/> class.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        internal Category(int code, DataField field, string name)
            : base(code, name, field)
        {

        }

        /// <summary>
        /// Gets the structure kind.
        /// </summary>
        [DisallowInExpression]
        public override DataKind Kind
        {
            // Marks the category as belonging to a data field, as opposed to a field property.
            get { return DataKind.Category; }
        }

        /// <summary>
        /// The <see cref="DataField"/> to which the category of the collection is related.
        /// </summary>
        public DataField Field
        {
            // This is null whenever the owner is not a DataField. CategoryCollection passes its
            // field as owner.
            get { return (this.GetDataValueObject() as DataField); }
        }
    }
}
