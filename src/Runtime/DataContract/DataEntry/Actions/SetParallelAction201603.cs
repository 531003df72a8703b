namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the value of a parallel.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SetParallelAction201603 : PageResponseAction201603, ISetParallelAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// Only a getter is overridden, so the kind is a class constant and never a stored
			// value.
			get
			{
				return ActionType2.SetParallel;
			}
		}
		/// <summary>Name of parallel to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string ParallelName
		{
			// Null until assigned. Nothing here checks that the name matches a parallel.
			get;
			set;
		}
	}
}
