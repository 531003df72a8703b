using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    /// <summary>
    /// Specifies that the actual object IHasRoleTextsDefinitions. 
    /// QuestionDefinition always has. DataDefinition does not.
    /// </summary>
    public interface IHasRoleTextDefinitions
    {
        /// <summary>
        /// These are the role texts of the definition. The role lookups are callable from
        /// expressions.
        /// </summary>
        RoleTextDefinitionCollection RoleTexts
        {
            get;
        }
        [AllowInExpression]
        bool HasRoleText(string role);
        [AllowInExpression]
        BaseTextDefinition GetRoleText(string role);
    }
}
