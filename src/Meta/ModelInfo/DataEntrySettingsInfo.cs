/*
 * Pairs a data entry settings name with its text content, and provides a list type of them that
 * only this assembly can create.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class DataEntrySettingsInfo
	{
		public DataEntrySettingsInfo()
		{
		}
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

	private string _name;
	private string _content;
}

public class DataEntrySettingsInfoCollection : List<DataEntrySettingsInfo>, IDataEntrySettingsInfoCollection
	{
		internal DataEntrySettingsInfoCollection()
		{
		}
	}
}
