/*
 * Bit flags that combine with OR; Default (0) means no option is set.
 */
using System;

namespace PritaNor.Blaise.Data.Shared
{
	[Flags]
	public enum EditMode
	{
		Default = 0,
		Lookup = 0x01,
		Classify = 0x02,
		ShowDefault = 0x04,
		StartDefault = 0x08,
		RequestValue = 0x10,
		DontClearAnswersOnChange = 0x20,
		RerunRuleOnRevisit = 0x40
	}
}
