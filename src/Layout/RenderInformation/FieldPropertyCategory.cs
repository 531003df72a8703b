using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A category from a classification type or enumeration type.
    /// </summary>
    public class FieldPropertyCategory : BaseCategory
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldPropertyCategory"/> class.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        public FieldPropertyCategory(int code, FieldProperty fieldProperty, string name)
            : base(code, name, fieldProperty)
        {
           // Role texts are copied from the category definition whose name matches this category's
           // name.
           ObjectDefinitions.BaseFieldPropertyCategoryDefinitionCollection categoryDefinitions = fieldProperty.Definition.Categories;
            // When no definition matches, no role texts are copied and Text falls back to Name.
            int ix = categoryDefinitions.IndexOf(name);
            if (ix >=0)
            {
                foreach (var roleTextDefinition in categoryDefinitions[ix].RoleTexts )
                {
                    // Only role texts made of exactly one constant element are copied. Composed or
                    // non-constant texts are skipped, so for them Text stays Name.
                    if (!string.IsNullOrEmpty(roleTextDefinition.Role) && (roleTextDefinition.Elements.Count == 1))
                    {
                        TextDefinitions.ConstantTextDefinition constTextDefintition = roleTextDefinition.Elements[0] as TextDefinitions.ConstantTextDefinition;
                        if (constTextDefintition!=null)
                        {
                            // A later definition with the same role, compared case-insensitively,
                            // overwrites an earlier one.
                            RoleTexts[roleTextDefinition.Role ]= constTextDefintition.Text;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Gets the structure kind.
        /// </summary>
        [DisallowInExpression]
        public override DataKind Kind
        {
            get { return DataKind.FieldPropertyCategory; }
        }

        /// <summary>
        /// The <see cref="FieldProperty"/> to which the category of the collection is related.
        /// </summary>
        public FieldProperty FieldProperty
        {
            get { return (this.GetDataValueObject() as FieldProperty); }
        }

        #endregion
    }
}
