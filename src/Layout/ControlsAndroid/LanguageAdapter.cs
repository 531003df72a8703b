/*
 * Binds a fixed snapshot of languages to a list or drop-down. The data is copied to an array once,
 * Count and the indexer read that array, and GetView fills a category drop-down row's description
 * view with each language's text.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	/// <summary>
	/// Lists the questionnaire languages for the language selector, one row per language showing its
	/// description (its name when it has none).
	/// </summary>
	public class LanguageAdapter : BaseAdapter<LanguageInfo>
	{
		Context _context;
		LanguageInfo[] _data;
		IBaseControl _baseControl;

		public LanguageAdapter(Context context, IEnumerable<LanguageInfo> data, IBaseControl baseControl)
		{
			_context = context;
			_baseControl = baseControl;
			// Null data gives an empty array, so Count is zero rather than failing.
			_data = data == null ? new LanguageInfo[0] : data.ToArray();
		}

		public LanguageInfo[] Values
		{
			get { return _data; }
		}

		public override int Count
		{
			get { return _data.Length; }
		}

		public override LanguageInfo this[int position]
		{
			get { return _data[position]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A recycled row is reused as it is and only a missing row is built; either kind must
			// hold a TextView tagged "description".
			if (convertView == null)
				convertView = LayoutHelper.CreateCategoryDropDownListItem();
			var txtDescription = convertView.FindViewWithTag("description") as TextView;
			var item = _data[position];
			txtDescription.Text = string.IsNullOrEmpty(item.Description) ? item.Name : item.Description;
			return convertView;
		}

		public override long GetItemId(int position)
		{
			return position;
		}
	}
}
