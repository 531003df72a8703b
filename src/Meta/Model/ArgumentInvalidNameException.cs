/*
 * ArgumentException subtype with the usual message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PritaNor.Blaise.Meta.Model
{
	[Serializable]
	public class ArgumentInvalidNameException : ArgumentException, ISerializable
	{
		public ArgumentInvalidNameException()
		{
		}

		public ArgumentInvalidNameException(string message)
			: base(message)
		{
		}

		protected ArgumentInvalidNameException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ArgumentInvalidNameException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The explicit ISerializable implementation only forwards to the base GetObjectData, and
		/// the link demand requires callers to hold serialization-formatter permission.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
