namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Shared;

    /// <summary>Interface class of ValidatedRouteItem extension of RouteItem (includes route status).</summary>
    public interface IValidatedFieldData : IFieldDataEx
    {
        /// <summary>Gets or sets route status.</summary>
        RouteStatus RouteStatus { get; }

        /// <summary>
        /// Gets errors for this field, including its subfields in blocks.
        /// </summary>
        IFieldErrorCollection Errors { get; }

        /// <summary>Gets the edit mode.</summary>
        EditMode EditMode { get; }

        /// <summary>Gets the lookup information.</summary>
        ILookupInformation LookupInformation { get; }

        /// <summary>Gets the variable texts.</summary>
        IVariableTextCollection VariableTexts { get; }
        
        /// <summary>Gets the category texts.</summary>
        ICategoryTextCollection CategoryTexts { get; }
    }
}
