namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that removes all server sessions information from the specified instruments.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class DeleteInstrumentSessionsAction : VoidResponseAction, IDeleteInstrumentSessionsAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			// Always returns DeleteInstrumentSessions, whatever value arrived on the wire.
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.DeleteInstrumentSessions;
			}
			// Gives the serializer a target for this DataMember, which it needs to read the member
			// back. Any incoming value is dropped, so the getter stays constant.
			set
			{
			}
		}
	}
}
