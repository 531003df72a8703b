namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using System.Collections.Generic;
    using PritaNor.Blaise.Data.Shared;

    /// <summary>
    /// The i validated field collection.
    /// </summary>
    public interface IValidatedFieldCollection : IEnumerable<IValidatedFieldData>
    {
        /// <summary>The get data fields.</summary>
        /// <returns>The <see cref="IEnumerable"/>.</returns>
        IEnumerable<IFieldData> GetDataFields();
    }
}
