using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;


namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Common base class for category and special answer.
    /// </summary>
    public abstract class BaseCategoryDefinition : ClosedAnswerOptionDefinition, IHasRoleTextDefinitions, ICategoryDefinition
    {

        /// <summary>
        /// Indicates: this category has one RoleTextDefinition, 
        /// which is not the result  of a SetRoleText expression but the original, 
        /// default text for the professions. We use it to replace it with a variable expression.
        /// We keep it, so we can create a ConstantText expression when -for instance- a value change results 
        /// in a different profession text.
        /// </summary>
        public bool HasEmptyText
        {
            // This is true only when there is exactly one element and it is a
            // ConstantTextDefinition with null or empty text. Two elements, or one variable
            // element, give false.
            get { return (Text.Elements.Count == 1 &&
                          Text.Elements[0] is ConstantTextDefinition &&
                          string.IsNullOrEmpty(((ConstantTextDefinition)Text.Elements[0]).Text)); }
        }

        /// <summary>
        /// This is true only for exactly one VariableTextDefinition element, which may later
        /// evaluate to an empty text.
        /// </summary>
        public bool CanHaveEmptyText
        {
            get { return (Text.Elements.Count == 1 &&
                          Text.Elements[0] is VariableTextDefinition); }
        }

        protected BaseCategoryDefinition()
        {
        }

        [XmlAttribute]
        public abstract int Code { get; set; }

        #region IReferencedObject Members

        protected override string DefaultRole
        {
            get { return "Category"; }
        }

        /// <summary>
        /// Needed only for matching in expressions.
        /// </summary>
        public IHasValueType GetParent()
        {
            return Parent;
        }

        #endregion
    }
}
