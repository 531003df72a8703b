namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the text roles that are used in front office
    /// </summary>
    public static class TextRoles
    {
        /// <summary>
        /// Role of the field text
        /// </summary>
        public const string QuestionRole = "Question";

        /// <summary>
        /// Role of the description text
        /// </summary>
        public const string DescriptionRole = "Description";

        /// <summary>
        /// Role of the items tags
        /// </summary>
        public const string TagRole = "Tag";

        /// <summary>
        /// Role of the short description
        /// </summary>
        public const string ShortDescriptionRole = "ShortDescription";

        /// <summary>
        /// Role of the item category
        /// </summary>
        public const string CategoryRole = "Category";

        /// <summary>
        /// Role of the layout title
        /// </summary>
        public const string TitleRole = "Title";

        /// <summary>
        /// Role of a message
        /// </summary>
        public const string MessageRole = "Message";

        /// <summary>
        /// Role of a special answer
        /// </summary>
        public const string SpecialAnswerRole = "SpecialAnswer";

        /// <summary>
        /// Role of an item mode text
        /// </summary>
        public const string ModeRole = "Mode";

        /// <summary>
        /// Roles of text that belong to a field
        /// Every change to these roles should be reflected to the IFieldRoles.FieldRole enum
        /// </summary>
        public static readonly string[] FieldRoles = new[] { QuestionRole, DescriptionRole };

        /// <summary>
        /// Roles of text that belong to a parallel block
        /// Every change to these roles should be reflected to the IFieldRoles.ParallelRole enum
        /// </summary>
        public static readonly string[] ParallelRoles = new[] { DescriptionRole, ShortDescriptionRole };
    }
}
