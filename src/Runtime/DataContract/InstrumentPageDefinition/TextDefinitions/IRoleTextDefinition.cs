/*
 * Ties a role name to a collection of language texts returned by GetLanguageTexts.
 */
using PritaNor.Blaise.Runtime.DataContract;
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
    public interface IRoleTextDefinition
    {
        string Role { get; set; }

        IArrayOfLanguageTextDefinition GetLanguageTexts();
    }
}
