namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the value of a parallel.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetParallelAction201606 : PageResponseAction201606, ISetParallelAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			// ActionType3, because an override keeps the base property's type and
			// PageResponseAction201606 uses ActionType3.
			get
			{
				return ActionType3.SetParallel;
			}
		}
		/// <summary>Name of parallel to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string ParallelName
		{
			// Null until assigned; nothing here checks it.
			get;
			set;
		}
	}
}
