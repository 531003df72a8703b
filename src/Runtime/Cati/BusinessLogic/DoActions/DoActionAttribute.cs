using System;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	/// <summary>
	/// Marks a do-action class with the action kind that CatiActionCreator creates it for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class DoActionAttribute : Attribute
	{
		public DoActionAttribute(ActionResponseActionKind actionKind)
		{
			this.ActionKind = actionKind;
		}

		public ActionResponseActionKind ActionKind { get; private set; }
	}
}
