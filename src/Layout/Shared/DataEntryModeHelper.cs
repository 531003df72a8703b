using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// DataEntryModeConstants
	/// </summary>
	public static class DataEntryModeConstants
	{
		public static string SupportedModesPropertyName = "SupportedModes";
		public static string UsedResourceSetsPropertyName = "UsedResourceSets";
		/// <summary>
		/// The modes are bit values, so 1 + 2 gives 3, the set of CAPI and CASI.
		/// </summary>
		public static int DefaultDataEntryModes = (int)DataEntryMode.CAPI + (int)DataEntryMode.CASI;
	}

	/// <summary>
	/// Data Entry Mode Helper
	/// </summary>
	public static class DataEntryModeHelper
	{
		/// <summary>
		/// Returns whether a set of DataEntryModes contains a given DataEntryMode
		/// </summary>
		public static bool SupportsDataEntryMode(int dataEntryModes, DataEntryMode dataEntryMode)
		{
			// True only when every bit of the mode is present in the set. Set 5 supports CAPI (1)
			// and CADI (4) but not CASI (2).
			return (dataEntryModes & (int)dataEntryMode) == (int)dataEntryMode;
		}

		/// <summary>
		/// Returns the DataEntryModes as a comma separated string A set of DataEntryModes contains a given DataEntryMode
		/// </summary>
		public static string GetSupportedModes(int dataEntryModes)
		{
			List<DataEntryMode> dataEntryModesList = new List<DataEntryMode>();

			foreach (DataEntryMode dataEntryMode in Enum.GetValues(typeof(DataEntryMode)))
			{
				if (SupportsDataEntryMode(dataEntryModes, dataEntryMode))
				{
					dataEntryModesList.Add(dataEntryMode);
				}
			}

			// Names come in Enum.GetValues order, so set 5 gives "CAPI,CADI". A set of 0 gives an
			// empty string.
			return string.Join<DataEntryMode>(",", dataEntryModesList);
		}
	}
}
