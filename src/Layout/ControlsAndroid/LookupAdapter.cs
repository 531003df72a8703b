using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// List adapter for one page of lookup records: one item per data row. With check boxes (the
    /// lookup dialog) checking an item checks its list position; without them (the text box's drop
    /// down) tapping an item selects its record.
    /// </summary>
    public class LookupAdapter : BaseAdapter<IDataRow>
    {
        private Context _context;
        private ISearchResult _searchResult;
        private IDataRow[] _data;
        private string _shownFieldName;

        public event EventHandler<SelectRecordEventArgs> SelectRecord;
        public event EventHandler OnItemCheckChanged;

        /// <summary>
        /// A shown field name among the result's field names shows only that field's value per item;
        /// otherwise (null, or a key name) an item shows all values of its row.
        /// </summary>
        public LookupAdapter(Context context, ISearchResult searchResult, string shownFieldName)
        {
            _context = context;
            _searchResult = searchResult;
            _shownFieldName = shownFieldName;
            _data = (searchResult == null || searchResult.DataRows == null) ? new IDataRow[0] : searchResult.DataRows.ToArray();
            IsCheckboxVisible = true;
        }

        public bool IsCheckboxVisible { get; set; }

        public Android.Graphics.Typeface Typeface { get; set; }

        public IDataRow[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Position of this page's first record among all results, counted from one.
        /// </summary>
        public int StartIndex
        {
            get { return (_searchResult != null && _searchResult.StartIndex.HasValue) ? _searchResult.StartIndex.Value : 1; }
        }

        public override int Count
        {
            get { return _data.Length; }
        }

        public override IDataRow this[int position]
        {
            get { return _data[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView item;
            if (IsCheckboxVisible)
            {
                var checkBox = new CheckBox(_context);
                checkBox.CheckedChange += (sender, e) =>
                {
                    var list = parent as ListView;
                    if (list != null)
                    {
                        list.SetItemChecked(position, e.IsChecked);
                    }
                    if (OnItemCheckChanged != null)
                    {
                        OnItemCheckChanged(this, EventArgs.Empty);
                    }
                };
                item = checkBox;
            }
            else
            {
                item = new TextView(_context);
                item.Click += (sender, e) => RaiseSelectRecord(position);
            }
            if (Typeface != null)
            {
                item.Typeface = Typeface;
            }
            item.Text = GetItemText(_data[position]);
            return item;
        }

        private string GetItemText(IDataRow row)
        {
            string[] fieldNames = _searchResult.FieldNames == null ? new string[0] : _searchResult.FieldNames.ToArray();
            int index = Array.IndexOf(fieldNames, _shownFieldName);
            if (index >= 0)
            {
                return AndroidConverter.GetText(row.ElementAt(index));
            }
            return string.Join(" ", row.Select(value => AndroidConverter.GetText(value)));
        }

        private void RaiseSelectRecord(int position)
        {
            if (SelectRecord != null)
            {
                var eventArgs = new SelectRecordEventArgs();
                eventArgs.FieldNames = _searchResult.FieldNames;
                eventArgs.Values = _data[position].ToList();
                SelectRecord(this, eventArgs);
            }
        }

        /// <summary>
        /// The key a search for the field uses: the first key of its lookup, or null when it has none.
        /// </summary>
        public static string GetActiveSearchKey(DataField field)
        {
            if (field == null || field.LookupInformation == null || field.LookupInformation.KeyAssignments == null)
            {
                return null;
            }
            IKeyAssignment keyAssignment = field.LookupInformation.KeyAssignments.FirstOrDefault();
            return keyAssignment == null ? null : keyAssignment.KeyName;
        }

        /// <summary>
        /// The external field whose value the lookup returns into the field, or null.
        /// </summary>
        public static string GetReturnFieldName(DataField field)
        {
            if (field == null || field.LookupInformation == null)
            {
                return null;
            }
            return field.LookupInformation.ReturnField;
        }

        /// <summary>
        /// The text of the selected row's return field value, or null when the result lacks the
        /// return field.
        /// </summary>
        public static string GetReturnFieldValue(string[] fieldNames, DataField field, IDataRow selectedRow)
        {
            int index = Array.IndexOf(fieldNames, GetReturnFieldName(field));
            if (index < 0)
            {
                return null;
            }
            return AndroidConverter.GetText(selectedRow.ElementAt(index));
        }
    }
}
