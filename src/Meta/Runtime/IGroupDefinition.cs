namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
	/// Definition of a group
	/// </summary>
	public interface IGroupDefinition : IObjectDefinition, IRoutePathScope, IObjectScope
    {
        /// <summary>
        /// RoleTexts for the group
        /// </summary>
        IRoleTextsCollection RoleTexts { get; }

        /// <summary>
        /// Returns the scope of the group
        /// </summary>
        IObjectScope ObjectScope { get; }
    }
}
