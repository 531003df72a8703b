namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Texts;
 
	/// <summary>
	/// Definition of a SpecialAnswer
	/// </summary>
	public interface ISpecialAnswerDefinition: IMetaEntityItem
	{
        /// <summary>
        /// Name of the SpecialAnswer
        /// </summary>
		string Name { get; }

        /// <summary>
        /// Returns the RoleTexts for the SpecialAnswer Definition
        /// </summary>
        ISimpleRoleTextsCollection RoleTexts { get; }
    }
}
