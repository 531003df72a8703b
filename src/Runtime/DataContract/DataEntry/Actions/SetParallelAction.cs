namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the value of a parallel.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetParallelAction : PageResponseAction, ISetParallelAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			// Always returns SetParallel, whatever value arrived on the wire.
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetParallel;
			}
			// Gives the serializer a target for this DataMember. Any incoming value is dropped, so
			// the getter stays constant.
			set
			{
			}
		}
		/// <summary>Name of parallel to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string ParallelName
		{
			get;
			set;
		}
	}
}
