/*
 * Single-method source of the current DateTime for time-dependent code.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
	public interface IClock
	{
		DateTime GetCurrent();
	}
}
