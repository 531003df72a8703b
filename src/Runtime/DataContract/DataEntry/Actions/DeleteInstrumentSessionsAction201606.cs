namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that removes all server sessions information from the specified instruments.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class DeleteInstrumentSessionsAction201606 : VoidResponseAction201606, IDeleteInstrumentSessionsAction, IBaseAction
	{
	}
}
