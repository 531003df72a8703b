namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>
	/// Represents baseclass for a serializable action that returns a 'VoidResponse' on execution, using a LockID.
	/// (This action must be use together with a lock).
	/// </summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.KnownType(typeof(LoadDataAction2))]
	[System.Runtime.Serialization.KnownType(typeof(SaveDataAction2))]
	[System.Runtime.Serialization.KnownType(typeof(DeleteDataAction2))]
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public abstract class VoidResponseLockAction : VoidResponseAction2, IHasLockID
	{
		/// <summary>Id of lock that must be set with an action that implements IHasLock.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LockID
		{
			// Null until set. The KnownType attributes let the serializer resolve LoadDataAction2,
			// SaveDataAction2 and DeleteDataAction2 through this base type. A subclass not listed
			// there cannot be read through it.
			get;
			set;
		}
	}
}
