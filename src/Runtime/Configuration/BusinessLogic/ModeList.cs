/*
 * List of modes whose CopyFrom replaces the contents with fresh copies of each non-null mode.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
	public class ModeList : List<Mode>
	{
		public void CopyFrom(ModeList other)
		{
			Clear();
			// A null source leaves the list empty, since Clear already ran.
			if (other != null)
			{
				foreach (Mode mode in other)
				{
					if (mode != null)
					{
						Add(new Mode(mode));
					}
				}
			}
		}
	}
}
