using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	/// <summary>
	/// Represents the result of a server park operation.
	/// </summary>
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2013/03")]
	public class ServerParkOperationResult
	{
		/// <summary>Gets or sets an exit code. 0 means success</summary>
		[DataMember]
		public int Statuscode { get; set; }

		/// <summary>Gets or sets an message text.</summary>
		[DataMember]
		public string Message { get; set; }

		/// <summary>Gets a success exit code and appropriate message.</summary>
		public static ServerParkOperationResult OperationSuccess
		{
			// A new instance is built on every read, so callers may change it without affecting
			// others.
			get
			{
				return new ServerParkOperationResult { Statuscode = 0, Message = "Operation success" };
			}
		}

		/// <summary>Compares the status codes of two results.</summary>
		public override bool Equals(object obj)
		{
			if (obj is ServerParkOperationResult)
			{
				return ((ServerParkOperationResult)obj).Statuscode.Equals(this.Statuscode);
			}

			return false;
		}

		/// <summary>Create a hash code to represent this object</summary>
		public override int GetHashCode()
		{
			// Hash is the status code itself, consistent with Equals.
			return this.Statuscode;
		}
	}
}
