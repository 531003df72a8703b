namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that removes all server sessions information from the specified instruments.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class DeleteInstrumentSessionsAction2 : VoidResponseAction2, IDeleteInstrumentSessionsAction, IBaseAction
	{
	}
}
