/*
 * Draws a parallel-tabs strip as a row of equal-width tab outlines with centred captions, one tab
 * per rich-text item of the control. The active tab is the one whose name matches the page's
 * current parallel name; it is drawn open at the bottom. The other tabs are shorter closed boxes.
 * DrawPath both marks each tab as active or not and stores its rectangle, so it must run, through
 * RenderBorder, before RenderText uses those rectangles.
 */
using System.Collections.Generic;
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using SizeF = System.Drawing.SizeF;
using Rectangle = iTextSharp.text.Rectangle;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfParallelTabsControl : PdfBaseControl<IParallelTabs>
    {
        #region Fields
        /// <summary>
        /// Filled by the constructor; Rectangle and IsActive stay unset until DrawPath runs.
        /// </summary>
        private List<PdfTabButton> _tabButtons;

        private const float MinTabWidth = 50;
        #endregion

        #region Constructor

        public PdfParallelTabsControl(IParallelTabs control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            CreateTabButtons();
        }
        #endregion

        #region Class
        /// <summary>
        /// Per-tab state: the name and caption phrase come from the item, and the rectangle and
        /// active flag come from DrawPath.
        /// </summary>
        public class PdfTabButton
        {
            public string Name { get; set; }
            public Rectangle Rectangle { get; set; }
            public Phrase Text { get; set; }
            public bool IsActive { get; set; }
        }

        #endregion

        #region Methods

        private void CreateTabButtons()
        {
            _tabButtons = new List<PdfTabButton>();

            // A null or empty item array leaves the list empty.
            var items = Runtime.DataEntry.Shared.ControlFactory.GetRichTextItems(Control);

            if (items != null && items.Length > 0)
            {
                foreach (var item in items)
                {
                    var text = TextAdapter.CreatePhrase(item.GetText(), Control.Font, PdfCreator);
                    _tabButtons.Add(new PdfTabButton() {Name = item.Name, Text = text});
                }
            }
        }

        public virtual List<PdfTabButton> TabButtons
        {
            get { return _tabButtons; }
        }

        #endregion

        #region Overrides

        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var intrinsicSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            // The strip is never less than 25 points high.
            intrinsicSize.Height = System.Math.Max(25f, intrinsicSize.Height);

            return intrinsicSize;
        }

        public override void DrawPath()
        {
            Content.NewPath();
            // Example: a width of 300 with three tabs gives 100 points each, so the second tab
            // spans Left + 100 to Left + 200.
            var tabWidth = BoundingBox.Width / TabButtons.Count;
            for (var i = 0; i < TabButtons.Count; i++)
            {
                var left = i * tabWidth;
                //Mark the tab as active or not if it is, we don't add the bottom part of the rectangle, this to create that active tab looks with the panels
                TabButtons[i].IsActive = IsActiveTab(TabButtons[i].Name);
                var rectangle = new Rectangle(BoundingBox.Left + left, BoundingBox.Bottom, BoundingBox.Left + left + tabWidth, BoundingBox.Top);
                TabButtons[i].Rectangle = rectangle;
                if (TabButtons[i].IsActive)
                {
                    Content.MoveTo(rectangle.Left, rectangle.Bottom);
                    Content.LineTo(rectangle.Left, rectangle.Top);
                    Content.LineTo(rectangle.Right, rectangle.Top);
                    Content.LineTo(rectangle.Right, rectangle.Bottom);
                }
                else
                {
                    // Inactive tabs keep their bottom edge and lose 5 points at the top, but are
                    // never less than 5 high; a 25-point strip gives 20-point tabs.
                    Content.Rectangle(rectangle.Left, rectangle.Bottom, rectangle.Width, System.Math.Max(5, rectangle.Height - 5));
                }
            }
            Content.ClosePath();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();
        }

        public override void RenderText()
        {
            foreach (var tabButton in TabButtons)
            {
                TextAdapter.RenderTextAligned(Content, tabButton.Text, tabButton.Rectangle, HorizontalAlignment.Center, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
            }
        }

        #endregion

        /// <summary>
        /// False when the page, its state or its layout model state is missing; otherwise an
        /// ordinal string comparison with the tab name.
        /// </summary>
        public virtual bool IsActiveTab(string tabName)
        {
            if (Page == null || Page.State == null || Page.State.LayoutModelState == null)
                return false;
            return Page.State.LayoutModelState.ParallelName == tabName;
        }
    }
}
