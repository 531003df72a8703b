/*
 * Feeds a drop-down list with the categories of a collection plus one appended "Select a value"
 * entry. Each row is built from a layout item whose tagged description text and background follow
 * the drop-down control's settings. GetView and GetDropDownView share one row builder, and
 * GetPositionOf maps a category code back to its row index.
 */
using System;
using System.Linq;

using Android.App;
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    class CategoryAdapter : BaseAdapter<Category>
    {
        Activity _context;
        Category[] _data;
        IDropDownList _baseControl;

        Android.Graphics.Typeface _itemFont = null;

        /// <summary>
        /// baseControl must be an IDropDownList, since its Font is read here and in every row.
        /// Concat puts the extra entry last, so its position is Count - 1. With no codes,
        /// DefaultIfEmpty keeps Max from throwing on an empty sequence.
        /// </summary>
        internal CategoryAdapter(Activity context, CategoryCollection data, IBaseControl baseControl)
        {
            this._context = context;
            _baseControl = baseControl as IDropDownList;
            _itemFont = AndroidConverter.ConvertTypeface(_baseControl.Font);

            // The extra entry is kept in this adapter only, with a code one above the highest;
            // for example, codes 1 to 3 give it 4.
            this._data = data.Values.Concat(new[] { new Category(data.Keys.DefaultIfEmpty().Max() + 1, data.GetDataValueObject() as DataField, "Select a value") }).ToArray();
        }

        /// <summary>
        /// itemLayoutId is not used; rows always come from LayoutHelper.
        /// </summary>
        internal CategoryAdapter(Activity context, CategoryCollection data, int itemLayoutId, IBaseControl baseControl) :
            this(context, data, baseControl)
        { }

        public override int Count
        {
            get
            {
                // Count is zero only while _data is null; after construction it is the number of
                // categories plus one.
                if (_data == null)
                {
                    return 0;
                }
                else
                {
                    return _data.Count();
                }
            }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            return GetCategoryItemView(position, convertView, parent);
        }

        public override Android.Views.View GetDropDownView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            return GetCategoryItemView(position, convertView, parent, true);
        }

        /// <summary>
        /// convertView may be a recycled row for another position, so the text and typeface are set
        /// on every call; the row must contain a TextView tagged description.
        /// </summary>
        View GetCategoryItemView(int position, View convertView, ViewGroup parent, bool isDropDownItem = false)
        {
            Category category = _data[position];
            if (convertView == null)
            {
                convertView = LayoutHelper.CreateCategoryDropDownListItem();
            }

            TextView categoryDescription = (TextView)convertView.FindViewWithTag("description");
            AndroidConverter.SetTypeface(categoryDescription, _baseControl.Font);

            IBrush brush;
            if (_baseControl.BackgroundDefined(out brush))
            {
                AndroidConverter.SetBackground(convertView, brush);
            }

            categoryDescription.Text = category.Text;

            return convertView;
        }

        public override long GetItemId(int position)
        {
            // The id is the row position, not the category code; use GetPositionOf to go from a
            // code to a position.
            return position;
        }

        /// <summary>
        /// A linear scan returns the first match, or -1 when no category has the code; the appended
        /// entry's code, one above the highest, is found at the last position.
        /// </summary>
        internal int GetPositionOf(int code)
        {
            for (int i = 0; i < _data.Count(); i++)
            {
                if (_data[i].Code == code)
                {
                    return i;
                }
            }
            return -1;
        }

        public override Category this[int position]
        {
            get { return _data[position]; }
        }
    }
}
