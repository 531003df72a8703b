namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a category.
    /// </summary>
    public class CategoryReference : BaseCategoryReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Must match the Category case in ObjectReference.Create, which Clone uses to build
            // the copy.
            get
            {
                return ObjectKind.Category;
            }
        }
    }
}
