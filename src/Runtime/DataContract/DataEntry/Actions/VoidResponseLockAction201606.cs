namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>
	/// Represents baseclass for a serializable action that returns a 'VoidResponse' on execution, using a LockID.
	/// (This action must be use together with a lock).
	/// </summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.KnownType(typeof(SaveDataAction201606))]
	[System.Runtime.Serialization.KnownType(typeof(DeleteDataAction201606))]
	[System.Runtime.Serialization.KnownType(typeof(LoadDataAction201606))]
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public abstract class VoidResponseLockAction201606 : VoidResponseAction201606, IHasLockID
	{
		/// <summary>Id of lock that must be set with an action that implements IHasLock.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LockID
		{
			// Null until set. The KnownType attributes let the serializer resolve the three 201606
			// data actions through this base type. A subclass not listed there cannot be read
			// through it.
			get;
			set;
		}
	}
}
