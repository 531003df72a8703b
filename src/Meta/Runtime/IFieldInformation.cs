namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Model;
    using IRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleTextsCollection;

    /// <summary>
	/// Object information for a field of a datamodel
	/// </summary>
	public interface IFieldInformation: ITypedObjectInformation, IMetaEntityScopeItem
    {
        /// <summary>
        /// Is the field required
        /// </summary>
        bool IsRequired { get; }

        /// <summary>
        /// Kind of field
        /// </summary>
        FieldKind FieldKind { get; }

        /// <summary>
        /// Collection of special answer settings
        /// </summary>
        ISpecialAnswerCollection SpecialAnswerSettings { get;}

        /// <summary>
        /// Collection of role texts
        /// </summary>
        IRoleTextsCollection RoleTexts { get;}
        
        /// <summary>
        /// Collection of category texts
        /// </summary>
        ICategoryTextsCollection CategoryTexts { get;}

        /// <summary>
        /// Tag of the field
        /// </summary>
        string Tag { get; }

        /// <summary>
        /// Indicates if this field was genrated
        /// </summary>
        bool IsGenerated { get;}

        /// <summary>
        /// ID of the field
        /// </summary>
        int ID { get; }
 
    }
}
