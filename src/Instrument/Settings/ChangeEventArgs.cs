/*
 * Carries no data, so listeners of Changed learn only that some setting changed.
 */
using System;

namespace PritaNor.Blaise.Instrument.Settings
{
	public class ChangeEventArgs : EventArgs
	{
		public ChangeEventArgs()
		{
		}
	}
}
