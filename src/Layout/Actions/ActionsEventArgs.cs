using System;

namespace PritaNor.Blaise.Layout.Actions
{
	/// <summary>
	///     Provides data for the event that is raised when an actions event is raised.
	/// </summary>
	public class ActionsEventArgs : EventArgs
	{

		ActionsEventHandler _event;

		/// <summary>
		/// The handler is required, so Event is never null.
		/// </summary>
		public ActionsEventArgs(ActionsEventHandler e)
		{
			if (e == null)
				throw new ArgumentNullException("e");
			_event = e;
		}

		public ActionsEventHandler Event
		{
			get
			{
				return _event;
			}
		}
	}
}
