/*
 * Abstract base for row-reading actions; its KnownType entry lets ReadExternalRecordsAction
 * deserialize where this base is declared.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    [KnownType(typeof(ReadExternalRecordsAction))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public abstract class DataRowsResponseAction : BaseAction
    {
    }
}
