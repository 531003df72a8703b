/*
 * Shows classification items in a list, one horizontal LinearLayout per row: a 24 dp expand icon,
 * then a code text, then a header text. The constructor measures the longest code and header once
 * to derive LinearLayout weights, and CreateTextView applies them whenever GetView builds a new
 * row. GetView recycles rows through a ViewHolder kept in the view's Tag and stores the current
 * position in it on every bind. The icon's click handler reads that position, so it raises
 * OnExecuteExpand for whichever item the row currently shows.
 */
using System;
using Android.Content;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using Java.Lang;
using Android.Views;
using Android.Graphics;
using Android.Util;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class ClassificationAdapter : ArrayAdapter<ClassificationItem>
    {
        /// <summary>
        /// Raised when a row's expand icon is tapped; the event args carry the item at the row's
        /// current position, not the item the row showed when it was created.
        /// </summary>
        public event EventHandler<ClassificationItemEventArgs> OnExecuteExpand;

        public ClassificationItem[] Values;
        /// <summary>
        /// Index 0 is the icon column, 1 the code column and 2 the header column; filled in the
        /// constructor before any row is built.
        /// </summary>
        public int[] _columnWeights;
        /// <summary>
        /// Set by CalculateColumnWeigths to the sum of the uncapped column widths; it stays -1 when
        /// there are no items.
        /// </summary>
        public int _totalTextSize = -1;

        public ClassificationAdapter(Context context, ClassificationItem[] values)
            : base(context, Resource.Layout.ClassificationItem, values)
        {
            this.Values = values;
            // Must run before GetView, because CreateTextView falls back to weight 1 while
            // _columnWeights is null.
            CalculateColumnWeigths();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ClassificationItem item = Values[position];

            ViewHolder holder = null;
            if (convertView == null)
            {
                // A LinearLayout is horizontal by default, so icon, code and header sit side by
                // side.
                convertView = new LinearLayout(Helper.Context);
                holder = new ViewHolder();

                // The icon is 24 dp square, converted to pixels with the screen density; e.g.
                // density 2.0 gives 48 px each way.
                holder.ImageView.LayoutParameters = new LinearLayout.LayoutParams(System.Convert.ToInt32(24 * Helper.DisplayMetrics.Density), System.Convert.ToInt32(24 * Helper.DisplayMetrics.Density));
                ((LinearLayout)convertView).AddView(holder.ImageView);
                holder.ImageView.Tag = holder;
                holder.ImageView.Clickable = true;
                // The handler is attached once per new row but reads the position from the holder
                // on each click, so it stays correct after the row is recycled for another item.
                holder.ImageView.Click += (object s, EventArgs e) =>
                {
                    ImageView imageView = s as ImageView;
                    int p = ((ViewHolder)imageView.Tag).Position;
                    OnExecuteExpand(s, new ClassificationItemEventArgs(Values[p]));
                };

                // Indexes 1 and 2 pick the code and header weights; index 0 belongs to the icon,
                // which has a fixed width here.
                holder.TextViewCode = CreateTextView(1);
                ((LinearLayout)convertView).AddView(holder.TextViewCode);
                holder.TextViewHeader = CreateTextView(2);
                ((LinearLayout)convertView).AddView(holder.TextViewHeader);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            // Updated on every bind, including recycled rows, because the icon click handler
            // depends on it.
            holder.Position = position;

            holder.TextViewCode.Text = item.Code;
            holder.TextViewHeader.Text = item.Header;

            // Rows without children hide the icon but keep it in the layout.
            if (item.HasChildren)
            {
                holder.ImageView.SetImageResource(Resource.Drawable.Expand);
                holder.ImageView.SetVisibility(true);
            }
            else
            {
                holder.ImageView.SetVisibility(false);
            }

            return convertView;
        }

        public Typeface Typeface { get; set; }

        private TextView CreateTextView(int index)
        {
            TextView tv = new TextView(Context)
            {
                Focusable = false,
                Clickable = false,
                FocusableInTouchMode = false,
            };

            // A width of 0 with a weight makes LinearLayout split the space left after the icon in
            // proportion to the weights; e.g. weights 3 and 10 give the code column 3/13 of it.
            float weight = 1f;
            if (this.Values != null && _columnWeights != null)
            {
                weight = _columnWeights[index];
            }
            LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, weight);
            // Margins are given in raw pixels, unlike the icon size in dp and the text size in sp.
            p.LeftMargin = 5;
            p.BottomMargin = 2;
            p.TopMargin = 2;
            tv.LayoutParameters = p;
            tv.SetTextColor(Color.White);
            tv.SetTextSize(ComplexUnitType.Sp, 18);

            return tv;
        }

        /// <summary>
        /// Derives one weight per column from its longest text. With no items every weight is 4.
        /// Otherwise column 0 counts as width 1, column 1 as the longest Code and column 2 as the
        /// longest Header. Each weight is capped at 10, while the total keeps the uncapped widths.
        /// Example: codes of length 2 and 3 and a longest header of 15 give weights 1, 3 and 10 and
        /// a total of 19.
        /// </summary>
        private void CalculateColumnWeigths()
        {
            this._columnWeights = new int[3];

            if (Values == null || Values.Length == 0)
            {
                for (int index = 0; index < _columnWeights.Length; index++)
                    _columnWeights[index] = 4;
                return;
            }

            int[] maxColumnWidths = new int[3];
            for (int c = 0; c < Values.Length; c++)
            {
                for (int index = 0; index < _columnWeights.Length; index++)
                {
                    switch (index)
                    {
                        case 0:
                            maxColumnWidths[index] = 1;
                            break;
                        case 1:
                            maxColumnWidths[index] = System.Math.Max(maxColumnWidths[index], Values[c].Code.Length);
                            break;
                        default:
                            maxColumnWidths[index] = System.Math.Max(maxColumnWidths[index], Values[c].Header.Length);
                            break;
                    }
                }
            }

            int totalTextSize = 0;
            for (int index = 0; index < maxColumnWidths.Length; index++)
            {
                // The cap limits how much larger one column's weight can be than another's; the
                // running total below still adds the uncapped width.
                _columnWeights[index] = System.Math.Min(10, maxColumnWidths[index]);
                totalTextSize += maxColumnWidths[index];

                _totalTextSize = totalTextSize;
            }
        }

        /// <summary>
        /// Reports zero rows when Values is null; otherwise the array length.
        /// </summary>
        public override int Count
        {
            get
            {
                if (this.Values == null)
                    return 0;
                else
                {
                    return this.Values.GetLength(0);
                }
            }
        }
        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in an Android view's Tag, which
        /// accepts only Java objects.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ViewHolder() : base()
            {
                this.ImageView = new ImageView(Helper.Context);
                this.TextViewCode = new TextView(Helper.Context);
                this.TextViewHeader = new TextView(Helper.Context);
            }

            public int Position { get; set; }

            public ImageView ImageView { get; set; }
            public TextView TextViewCode { get; set; }
            public TextView TextViewHeader { get; set; }
        }
    }
}
