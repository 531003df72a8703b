/*
 * Adapter that lists the categories of a FieldPropertyCategoryCollection in its Values order, each
 * row a LayoutHelper row holding one description TextView. The base control must be an
 * IDropDownList, whose font and optional background style every row. GetView and GetDropDownView
 * share one row builder, and GetPositionOf maps a category code back to its row index.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System.Linq;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Typeface=Android.Graphics.Typeface;
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	internal class FieldPropertyCategoryAdapter : BaseAdapter<FieldPropertyCategory>
	{
		Activity _context;
		FieldPropertyCategory[] _data;
		IDropDownList _baseControl;
		private Typeface _itemFont;

		internal FieldPropertyCategoryAdapter(Activity context, FieldPropertyCategoryCollection data,
			IBaseControl baseControl)
		{
			_context = context;
			_baseControl = baseControl as IDropDownList;
			_itemFont = AndroidConverter.ConvertTypeface(_baseControl.Font);
			// The values are copied into an array, so later changes to the collection do not show
			// in this adapter.
			_data = data.Values.ToArray();
		}

		internal FieldPropertyCategoryAdapter(Activity context, FieldPropertyCategoryCollection data,
			int itemLayoutId, IBaseControl baseControl):this(context, data, baseControl){}

		#region implemented abstract members of BaseAdapter<FieldPropertyCategory>
		public override int Count
		{
			get 
			{ 
				if (_data == null) return 0;
				return _data.Count();
			}
		}

		public override FieldPropertyCategory this[int position]
		{
			get { return _data[position]; }
		}
		#endregion

		public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			return GetCategoryItemView(position, convertView, parent);
		}

		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			return GetCategoryItemView(position, convertView, parent, true);
		}

		View GetCategoryItemView(int position, View convertView, ViewGroup parent, bool isDropDownItem = false)
		{
			var item = _data[position];

			// A row view passed back by Android is reused; the text view is found by the
			// "description" tag that LayoutHelper sets.
			if (convertView == null)
				convertView = LayoutHelper.CreateCategoryDropDownListItem();
			var txtDescription = convertView.FindViewWithTag("description") as TextView;
			AndroidConverter.SetTypeface(txtDescription, _baseControl.Font, false);
            Runtime.DataContract.Layout.Types.IBrush dropDownBackground;
            // The background is set only when the base control defines one; otherwise a reused row
            // keeps whatever background it already had.
            if (_baseControl.BackgroundDefined(out dropDownBackground))
            {
                AndroidConverter.SetBackground(convertView, dropDownBackground);
            }
            txtDescription.Text = item.Text;
			return convertView;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Linear scan returning the first row whose code matches, or -1; with codes 3, 7 and 9,
		/// code 7 gives 1 and code 5 gives -1.
		/// </summary>
		internal int GetPositionOf(int code)
		{
			for (int i = 0; i < _data.Count(); i++)
			{
				if (_data[i].Code == code)
					return i;
			}
			return -1;
		}
	}
}
